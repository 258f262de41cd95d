using HexLib.Binary.Utils;
using HexLib.CRC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HexLib.Binary {
    public class IntelHexBinariesOperationNotAllowedWithInvalidRecordsListException : Exception {
        public IntelHexBinariesOperationNotAllowedWithInvalidRecordsListException() : base("Operation not allowed when records list contains invalid records") { }
    }

    public class IntelHexBinariesHexToBinException : Exception {
        public IntelHexBinaryDataRecord Record { get; private set; }
        public int RecordIndex { get; private set; }
        public uint LowerAddress { get; private set; }
        public int FirmwareSize { get; private set; }

        public IntelHexBinariesHexToBinException(IntelHexBinaryDataRecord record, int recordIndex, uint lowerAddress, int firmwareSize) : base(string.Format("Error processing record {0} with address 0x{1}", recordIndex, record.Address.ToString("X8"))) {
            this.Record = record;
            this.RecordIndex = recordIndex;
            this.LowerAddress = lowerAddress;
            this.FirmwareSize = firmwareSize;
        }
    }

    public class IntelHexBinaries {
        /// <summary>
        /// List of data records
        /// </summary>
        public List<IntelHexBinaryDataRecord> Records { get; private set; }

        /// <summary>
        /// false if list contains records with data.Length != record.Length
        /// </summary>
        public bool ValidRecordsList { get; private
            set; }

        /// <summary>
        /// Minimal data address in Hex
        /// </summary>
        public uint StartAddress { get; private set; }

        /// <summary>
        /// Maximum data address in Hex
        /// </summary>
        public uint EndAddress { get; private set; }

        /// <summary>
        /// true if hexfile contains "StartLinearAddress" line
        /// </summary>
        public bool RunAddressDefined { get; private
            set; }
        public uint RunAddress { get; private set; }

        /// <summary>
        /// true if hexfile contains CRC parameter
        /// </summary>
        public bool CRCDefined { get; private set; }

        /// <summary>
        /// true if CRC was calculated in program
        /// </summary>
        public bool CRCCalculated { get; private set; }
        public ushort CRC { get; private set; }

        /// <summary>
        /// EndAddress - StartAddress + 1
        /// </summary>
        public int FirmwareSize {
            get {
                return (int)this.EndAddress - (int)this.StartAddress + 1;
            }
        }

        /// <summary>
        /// Restores IntelHexBinaries object from IntelHexParser object
        /// </summary>
        /// <param name="parser">IntelHexParser object</param>
        /// <returns>IntelHexBianries object</returns>
        public static IntelHexBinaries FromIntelHexParser(IntelHexParser parser) {
            return FromIntelHexRecordsList(parser.Records);
        }

        /// <summary>
        /// Restores IntelHexBinaries ojbect from IntelHexRecords list
        /// </summary>
        /// <param name="records">List of IntelHexRecords</param>
        /// <returns>IntelHexBianries object</returns>
        public static IntelHexBinaries FromIntelHexRecordsList(List<IntelHexRecord> records) {
            IntelHexBinaries result = new IntelHexBinaries();

            uint baseAddress = 0;

            foreach (IntelHexRecord record in records) {
                // Data record
                if (record as IntelHexDataRecord != null) {
                    IntelHexDataRecord dataRecord = record as IntelHexDataRecord;

                    if (!dataRecord.ValidDataLength) {
                        result.ValidRecordsList = false;
                    }

                    IntelHexBinaryDataRecord binDataRecord = new IntelHexBinaryDataRecord(baseAddress + dataRecord.Address, dataRecord.DeclaredDataLength, dataRecord.Data);
                    result.Records.Add(binDataRecord);

                    if (binDataRecord.Address < result.StartAddress) {
                        result.StartAddress = binDataRecord.Address;
                    }

                    uint endAddress = binDataRecord.Address + binDataRecord.DeclaredDataLength - 1;
                    if (endAddress > result.EndAddress) {
                        result.EndAddress = endAddress;
                    }

                    continue;
                }

                // ExtendedLinearAddress;
                if (record as IntelHexExtendedLinearAddressRecord != null) {
                    IntelHexExtendedLinearAddressRecord addressExtensionRecord = record as IntelHexExtendedLinearAddressRecord;
                    baseAddress = (uint)(addressExtensionRecord.AddressHiWord << 16);
                    continue;
                }

                // StartLinearAdress
                if (record as IntelHexStartLinearAddressRecord != null) {
                    IntelHexStartLinearAddressRecord runAddressRecord = record as IntelHexStartLinearAddressRecord;
                    result.RunAddress = runAddressRecord.StartAddress;
                    result.RunAddressDefined = true;
                    continue;
                }

                // CRCRecord
                if (record as IntelHexCRCRecord != null) {
                    IntelHexCRCRecord crcRecord = record as IntelHexCRCRecord;
                    result.CRC = crcRecord.CRC;
                    result.CRCDefined = true;
                    continue;
                }

                // End of records list
                if (record as IntelHexEndOfFileRecord != null) {
                    return result;
                }

                continue;
            }

            return null;
        }

        /// <summary>
        /// Recreates records list with records maximum data length less or equal maximumDataLength
        /// </summary>
        /// <param name="maximumDataLength">Maximum data length</param>
        public void ReduceRecordMaximumDataLength(int maximumDataLength) {
            if (!ValidRecordsList) {
                throw new IntelHexBinariesOperationNotAllowedWithInvalidRecordsListException();
            }

            List<IntelHexBinaryDataRecord> newRecords = new List<IntelHexBinaryDataRecord>();

            foreach (IntelHexBinaryDataRecord record in Records) {
                if (record.Data.Length <= maximumDataLength) {
                    newRecords.Add(record);
                }
                else {
                    int arraysCount = record.Data.Length / maximumDataLength;
                    int lastArrayLength = record.Data.Length % maximumDataLength;

                    uint offset = record.Address;

                    for (int i = 0; i < arraysCount; i++) {
                        byte[] data = (from x in record.Data.Skip(i * maximumDataLength).Take(maximumDataLength) select x).ToArray<byte>();
                        newRecords.Add(new IntelHexBinaryDataRecord(offset, data));
                        offset += (uint)maximumDataLength;
                    }
                    if (lastArrayLength > 0) {
                        byte[] data = (from x in record.Data.Skip(arraysCount * maximumDataLength).Take(lastArrayLength) select x).ToArray<byte>();
                        newRecords.Add(new IntelHexBinaryDataRecord(offset, data));
                    }
                }
            }

            this.Records = newRecords;
        }

        /// <summary>
        /// Recreates records list with more little records.
        /// Performanes only for sorted by address (ascending) record list
        /// </summary>
        /// <param name="maximumDataLength">Maximum data length</param>
        public void CompactRecordsWithMaximumDataLength(byte maximumDataLength) {
            if (!ValidRecordsList) {
                throw new IntelHexBinariesOperationNotAllowedWithInvalidRecordsListException();
            }

            if (Records.Count == 0) {
                return;
            }

            List<IntelHexBinaryDataRecord> newRecords = new List<IntelHexBinaryDataRecord>();

            List<IntelHexBinaryDataRectorsConstructor> constructors = new List<IntelHexBinaryDataRectorsConstructor>();
            IntelHexBinaryDataRectorsConstructor currentConstructor = new IntelHexBinaryDataRectorsConstructor(Records[0]);
            constructors.Add(currentConstructor);

            for (int i = 1; i < Records.Count; i++) {
                if (!currentConstructor.TryAppendRecord(Records[i])) {
                    currentConstructor = new IntelHexBinaryDataRectorsConstructor(Records[i]);
                    constructors.Add(currentConstructor);
                }
            }

            for (int i = 0; i < constructors.Count; i++) {
                newRecords.AddRange(constructors[i].ToRecordList(maximumDataLength));
            }

            Records = newRecords;
        }

        /// <summary>
        /// Recreates records list with more little records. Records can has different length like in HCT
        /// Performanes only for sorted by address (ascending) record list
        /// </summary>
        public void CompactRecordsWithMaximumBlockSize() {
            if (Records.Count == 0) {
                return;
            }

            List<IntelHexBinaryDataRecord> newRecords = new List<IntelHexBinaryDataRecord>();

            List<IntelHexBinaryDataRectorsConstructor> constructors = new List<IntelHexBinaryDataRectorsConstructor>();
            IntelHexBinaryDataRectorsConstructor currentConstructor = new IntelHexBinaryDataRectorsConstructor(Records[0]);
            constructors.Add(currentConstructor);

            for (int i = 1; i < Records.Count; i++) {
                if (!currentConstructor.TryAppendRecord(Records[i])) {
                    currentConstructor = new IntelHexBinaryDataRectorsConstructor(Records[i]);
                    constructors.Add(currentConstructor);
                }
            }

            for (int i = 0; i < constructors.Count; i++) {
                newRecords.AddRange(constructors[i].ToMaxBlockRecordList());
            }

            Records = newRecords;
        }

        /// <summary>
        /// Exports data to binary array
        /// </summary>
        /// <param name="lowerAddress">Lower address of firmware</param>
        /// <param name="firmwareSize">Firmware size</param>
        /// <returns>Binary array</returns>
        public byte[] ConvertToBin(uint lowerAddress, int firmwareSize) {
            if (!ValidRecordsList) {
                throw new IntelHexBinariesOperationNotAllowedWithInvalidRecordsListException();
            }

            byte[] result = BinUtils.FirmwareArray(firmwareSize);

            IntelHexBinaryDataRecord record = null;
            for (int i = 0; i < Records.Count; i++) {
                record = Records[i];

                // Record address is lower than base value
                if (record.Address < lowerAddress) {
                    throw new IntelHexBinariesHexToBinException(record, i, lowerAddress, firmwareSize);
                }

                // Record end address is bigger than base + size
                if (record.Address + record.Data.Length > lowerAddress + firmwareSize) {
                    throw new IntelHexBinariesHexToBinException(record, i, lowerAddress, firmwareSize);
                }

                uint offset = record.Address - lowerAddress;
                for (int j = 0; j < record.DeclaredDataLength; j++) {
                    result[offset + j] = record.Data[j];
                }
            }

            return result;
        }

        /// <summary>
        /// Exports data falls in interval between lowerAddress and lowerAddress + size - 1
        /// </summary>
        /// <param name="lowerAddress">Start of interval</param>
        /// <param name="size">Size of interval</param>
        /// <param name="data">Out exported binary data, 0xFF if missing</param>
        /// <returns>is data was entirely filled</returns>
        public bool GetBinarySlice(uint lowerAddress, int size, out byte[] data) {
            if (size == 0) {
                data = new byte[0];
                return true;
            }

            if (!ValidRecordsList) {
                throw new IntelHexBinariesOperationNotAllowedWithInvalidRecordsListException();
            }

            IntelHexBinaryDataRecord record = null;
            byte[] result = BinUtils.FirmwareArray(size);
            int filledBytesCount = 0;

            for (int i = 0; i < Records.Count; i++) {
                record = Records[i];

                // Record overlaps requested interval
                if ((record.Address + record.Data.Length) > lowerAddress && (record.Address <= lowerAddress + size)) {
                    long offset = (long)record.Address - (long)lowerAddress;
                    long fillLength = (size - offset) > record.Data.Length ? record.Data.Length : (size - offset);
                    long localOffset = offset < 0 ? Math.Abs(offset) : 0;
                    for (int j = (int)localOffset; j < fillLength; j++) {
                        result[offset + j] = record.Data[j];
                        filledBytesCount++;
                    }
                }
            }

            data = result;
            return filledBytesCount == size;
        }
        /// <summary>
        /// Modifies data falls in interval between lowerAddress and lowerAddress + size - 1
        /// </summary>
        /// <param name="lowerAddress">Start of interval</param>
        /// <param name="data">Data to modify, data.Length = size of interval</param>
        /// <returns></returns>
        public bool UpdateBinarySlice(uint lowerAddress, byte[] data)
        {
            if (!ValidRecordsList)
            {
                throw new IntelHexBinariesOperationNotAllowedWithInvalidRecordsListException();
            }

            IntelHexBinaryDataRecord record = null;
            int size = data.Length;
            int filledBytesCount = 0;

            for (int i = 0; i < Records.Count; i++)
            {
                record = Records[i];

                // Record overlaps requested interval
                if ((record.Address + record.Data.Length) > lowerAddress && (record.Address <= lowerAddress + size))
                {
                    long offset = (long)record.Address - (long)lowerAddress;
                    long fillLength = (size - offset) > record.Data.Length ? record.Data.Length : (size - offset);
                    long localOffset = offset < 0 ? Math.Abs(offset) : 0;
                    for (int j = (int)localOffset; j < fillLength; j++)
                    {
                        record.Data[j] = data[offset + j];
                        filledBytesCount++;
                    }
                }
            }

            return filledBytesCount == data.Length;
        }

        /// <summary>
        /// Exports data
        /// Start address of data = StartAddress property
        /// End address of data = EndAddress property
        /// </summary>
        /// <param name="firmwareSize">Firmware size</param>
        /// <returns>Binary array</returns>
        public byte[] ConvertToBin(int firmwareSize) {
            return ConvertToBin(StartAddress, firmwareSize);
        }

        /// <summary>
        /// Exports data
        /// Start address of data = StartAddress property
        /// End address of data = EndAddress property
        /// </summary>
        /// <returns>Binary array</returns>
        public byte[] ConvertToBin() {
            return ConvertToBin(StartAddress, FirmwareSize);
        }

        /// <summary>
        /// Calculates CRC of data in bin file
        /// </summary>
        /// <returns></returns>
        public ushort CalculateCRC() {
            CRC = CRCCalculator.CRC16(ConvertToBin());
            CRCCalculated = true;
            return CRC;
        }

        /// <summary>
        /// Calculates CRC of data in bin file
        /// </summary>
        /// <param name="intervals">Intervals of addresses for calculation</param>
        /// <returns></returns>
        public ushort CalculateCRC(CRCIntervals intervals) {
            CRC = CRCCalculator.SelectiveCRC16(ConvertToBin(), StartAddress, intervals);
            CRCCalculated = true;
            return CRC;
        }

        /// <summary>
        /// Creates empty object
        /// </summary>
        private IntelHexBinaries() {
            this.Records = new List<IntelHexBinaryDataRecord>();
            this.ValidRecordsList = true;
            this.StartAddress = UInt32.MaxValue;
            this.EndAddress = 0;
            this.RunAddress = 0x00000000;
            this.CRC = 0x0000;
            this.RunAddressDefined = false;
            this.CRCDefined = false;
            this.CRCCalculated = false;
        }
    }

    /// <summary>
    /// Data record with absolute 32-bit address
    /// </summary>
    public class IntelHexBinaryDataRecord {

        /// <summary>
        /// Address of data
        /// </summary>
        public uint Address { get; private set; }

        /// <summary>
        /// Address of data in bytes
        /// </summary>
        public byte[] AddressData {
            get {
                return BinUtils.toByteArray(Address);
            }
        }

        /// <summary>
        /// Data
        /// </summary>
        public byte[] Data { get; private set; }

        /// <summary>
        /// Content of length byte in intelhex format
        /// </summary>
        public byte DeclaredDataLength { get; private set; }

        /// <summary>
        /// DeclaredDataLength is equals to actual data length
        /// </summary>
        public bool ValidDataLength {
            get {
                return Data.Length == DeclaredDataLength;
            }
        }

        /// <summary>
        /// Creates Binary data record
        /// </summary>
        /// <param name="address">Data address</param>
        /// <param name="data">Data</param>
        public IntelHexBinaryDataRecord(uint address, byte[] data) {
            Address = address;
            Data = data;
            DeclaredDataLength = (byte)Data.Length;
        }

        /// <summary>
        /// Creates Binary data record
        /// </summary>
        /// <param name="address">Data address</param>
        /// <param name="declaredDataLength">Declared data length</param>
        /// <param name="data">Data</param>
        public IntelHexBinaryDataRecord(uint address, byte declaredDataLength, byte[] data) {
            Address = address;
            Data = data;
            DeclaredDataLength = declaredDataLength;
        }
    }
}
