using System;

namespace HexLib {
    public abstract class IntelHexRecord {
        public abstract string ToHexString();

        public override string ToString() {
            return ToHexString();
        }
    }

    /// <summary>
    /// Data record of Intel HEX file
    /// "Address - Data" pair
    /// </summary>
    public sealed class IntelHexDataRecord : IntelHexRecord {
        public UInt16 Address { get; private set; }
        public Byte[] Data { get; private set; }
        public Byte DeclaredDataLength { get; private set; }

        public bool ValidDataLength {
            get {
                return Data.Length == DeclaredDataLength;
            }
        }

        /// <summary>
        /// Creates new data record
        /// </summary>
        /// <param name="address">Data address</param>
        /// <param name="data">Data array</param>
        public IntelHexDataRecord(UInt16 address, Byte[] data) {
            if (data.Length > 255) {
                throw new ArgumentException("data size must be less or equal 255");
            }
            Address = address;
            Data = data;
            DeclaredDataLength = (Byte)data.Length;
        }

        /// <summary>
        /// Creates new data record
        /// </summary>
        /// <param name="address">Data address</param>
        /// <param name="declaredDataLength">Declared length of data</param>
        /// <param name="data">Data array</param>
        public IntelHexDataRecord(UInt16 address, Byte declaredDataLength, Byte[] data) {
            if (data.Length > 255) {
                throw new ArgumentException("data size must be less or equal 255");
            }
            Address = address;
            Data = data;
            DeclaredDataLength = declaredDataLength;
        }

        public override string ToHexString() {
            string partialString = string.Format("{0}{1}00{2}", BinUtils.toHexString(DeclaredDataLength), BinUtils.toHexString(Address), BinUtils.toHexString(Data));

            return string.Format(":{0}{1}", partialString, BinUtils.toHexString(BinUtils.Checksum(partialString)));
        }
    }

    /// <summary>
    /// End record of Intel HEX file
    /// Last line in hex file
    /// </summary>
    public sealed class IntelHexEndOfFileRecord : IntelHexRecord {

        /// <summary>
        /// Creates new end record
        /// </summary>
        public IntelHexEndOfFileRecord() { }

        public override string ToHexString() {
            return ":00000001FF";
        }
    }

    /// <summary>
    /// Extended linear address record
    /// Extends address of data in DataRecord
    /// </summary>
    public sealed class IntelHexExtendedLinearAddressRecord : IntelHexRecord {

        public UInt16 AddressHiWord { get; private set; }

        /// <summary>
        /// Creates new ExtendedLinearAddress record
        /// AddressHiWord is high 16 bits of new Address
        /// </summary>
        /// <param name="addressHiWord">High word of new address</param>
        public IntelHexExtendedLinearAddressRecord(UInt16 addressHiWord) {
            AddressHiWord = addressHiWord;
        }

        public override string ToHexString() {
            string partialString = string.Format("02000004{0}", BinUtils.toHexString(AddressHiWord));
            return string.Format(":{0}{1}", partialString, BinUtils.toHexString(BinUtils.Checksum(partialString)));
        }
    }

    /// <summary>
    /// Start linear address record
    /// Determines start address of program in the file
    /// </summary>
    public sealed class IntelHexStartLinearAddressRecord : IntelHexRecord {
        public UInt32 StartAddress {
            get;
            private set;
        }

        /// <summary>
        /// Creates StartLinearAddress record, where startAddress is pragram start address
        /// </summary>
        /// <param name="startAddress">Program start address</param>
        public IntelHexStartLinearAddressRecord(UInt32 startAddress) {
            StartAddress = startAddress;
        }

        public override string ToHexString() {
            string partialString = string.Format("04000005{0}", BinUtils.toHexString(StartAddress));
            return string.Format(":{0}{1}", partialString, BinUtils.toHexString(BinUtils.Checksum(partialString)));
        }
    }

    public sealed class IntelHexCRCRecord : IntelHexRecord {
        public UInt16 CRC { get; private set; }

        public IntelHexCRCRecord(UInt16 crc) {
            this.CRC = crc;
        }

        public override string ToHexString() {
            string partialString = string.Format("02000006{0}", BinUtils.toHexString(this.CRC));
            return string.Format(":{0}{1}", partialString, BinUtils.toHexString(BinUtils.Checksum(partialString)));
        }
    }



    public sealed class IntelHexMetainformationRecord : IntelHexRecord {
        public byte[] Data { get; private set; }

        public IntelHexMetainformationRecord(byte[] data) {
            if (data.Length > 255) {
                throw new ArgumentException("data size must be less or equal 255");
            }
            Data = data;
        }

        public override string ToHexString() {
            string partialString = string.Format("{0}{1}07{2}", BinUtils.toHexString((byte)Data.Length), BinUtils.toHexString((ushort)0), BinUtils.toHexString(Data));

            return string.Format(":{0}{1}", partialString, BinUtils.toHexString(BinUtils.Checksum(partialString)));
        }
    }

    public sealed class IntelHexDescriptorInfoRecord : IntelHexRecord {
        public byte[] Data { get; private set; }

        public IntelHexDescriptorInfoRecord(byte[] data) {
            if (data.Length > 255) {
                throw new ArgumentException("data size must be less or equal 255");
            }
            Data = data;
        }

        public override string ToHexString() {
            string partialString = string.Format("{0}{1}08{2}", BinUtils.toHexString((byte)Data.Length), BinUtils.toHexString((ushort)0), BinUtils.toHexString(Data));

            return string.Format(":{0}{1}", partialString, BinUtils.toHexString(BinUtils.Checksum(partialString)));
        }
    }

    /// <summary>
    /// Base error of hex string parsing
    /// </summary>
    public class IntelHexRecordParserException : Exception {
        public IntelHexRecordParserException(string message)
            : base(message) {
        }
    }

    /// <summary>
    /// Hex string prefix error
    /// </summary>
    public class IntelHexRecordParserPrefixException : IntelHexRecordParserException {
        public IntelHexRecordParserPrefixException()
            : base("Hex string must be started with \":\"") {
        }
    }

    /// <summary>
    /// Hex string length is less than 11
    /// </summary>
    public class IntelHexRecordParserMinLengthException : IntelHexRecordParserException {
        public IntelHexRecordParserMinLengthException()
            : base("Hex string length must be more or equal to 11") {
        }
    }

    /// <summary>
    /// Hex string length is more than 521
    /// </summary>
    public class IntelHexRecordParserMaxLengthException : IntelHexRecordParserException {
        public IntelHexRecordParserMaxLengthException()
            : base("Hex string length must be less or equal to 521") {
        }
    }

    /// <summary>
    /// Hex string length byte does not fit to actual record length
    /// </summary>
    public class IntelHexRecordParserLengthByteException : IntelHexRecordParserException {
        public IntelHexRecordParserLengthByteException()
            : base("Data length byte does not conform to full record length") {
        }
    }

}
