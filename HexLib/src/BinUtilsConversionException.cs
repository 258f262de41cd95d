/*
 * Exception type that the hex-string-to-byte-array conversion throws on odd-length input.
 */
using System;

namespace HexLib {
    public class BinUtilsConversionException : Exception {
        public BinUtilsConversionException(String info) : base(info) { }
    }
}
