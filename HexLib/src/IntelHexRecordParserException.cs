/*
 * Exceptions thrown by the record parser, with messages showing byte values in hex;
 * IntelHexRecordFactory.FromString catches them and returns null, so the messages do not reach its
 * callers.
 */
using System;

namespace HexLib
{
    public class IntelHexRecordParserChecksumException : IntelHexRecordParserException
    {
        public IntelHexRecordParserChecksumException(byte declared, byte calculated)
              : base(String.Format("Checksum mismatch: declared: 0x{0}, calculated: 0x{1}", BinUtils.toHexString(declared), BinUtils.toHexString(calculated)))
        {
        }
    }

    public class IntelHexRecordParserUnsupportedTypeException : IntelHexRecordParserException
    {
        public IntelHexRecordParserUnsupportedTypeException(byte type)
              : base(String.Format("Unsupported record type: 0x{0}", BinUtils.toHexString(type)))
        {
        }
    }
}
