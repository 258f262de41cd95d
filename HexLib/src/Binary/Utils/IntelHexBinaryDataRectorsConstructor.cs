/*
 * Merges binary data records whose addresses run on without gaps into one byte buffer, then cuts
 * that buffer into new records of bounded size. A constructor is seeded from one record, and
 * TryAppendRecord extends it only while each following record starts exactly at
 * NextExpectedAddress. ToRecordList cuts chunks of a caller-given size and first requires declared
 * and actual lengths to match. ToMaxBlockRecordList cuts fixed 240-byte chunks and puts any bytes
 * held beyond the declared length into the last record.
 */
using HexLib.Binary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HexLib.Binary.Utils {
    /// <summary>
    /// Carries both sizes so a caller can see how far the merged buffer and its declared length
    /// differ.
    /// </summary>
    public class IntelHexBinaryDataRectorsConstructorToRecordListException : Exception {
        public int DeclaredDataSize { get; private set; }
        public int ActualDataSize { get; private set; }

        public IntelHexBinaryDataRectorsConstructorToRecordListException(int declaredDataSize, int actualDataSize) : base(string.Format("Can't conver to to custom size records list when declared data size ({0}) is not equals to actual data size ({1})", declaredDataSize, actualDataSize)) {
            this.DeclaredDataSize = declaredDataSize;
            this.ActualDataSize = actualDataSize;
        }
    }

    public class IntelHexBinaryDataRectorsConstructor {
        /// <summary>
        /// Address of data
        /// </summary>
        public uint StartAddress { get; private set; }

        /// <summary>
        /// List of converted records
        /// </summary>
        public List<byte> Data { get; private set; }
        /// <summary>
        /// Sum of RecordLengths
        /// </summary>
        public int DeclaredDataLength { get; private set; }

        /// <summary>
        /// Address just past the declared data; e.g. start 0x1000 with 32 declared bytes gives
        /// 0x1020, which a following record must have to be appended.
        /// </summary>
        public uint NextExpectedAddress {
            get {
                return StartAddress + (uint)DeclaredDataLength;
            }
        }

        public bool ValidDataLength {
            get {
                return Data.Count == DeclaredDataLength;
            }
        }

        /// <summary>
        /// Copies the record's bytes into a new list, so later appends never alter the seed
        /// record's array.
        /// </summary>
        public IntelHexBinaryDataRectorsConstructor(IntelHexBinaryDataRecord record) {
            this.StartAddress = record.Address;
            this.Data = new List<byte>(record.Data);
            this.DeclaredDataLength = record.DeclaredDataLength;
        }

        /// <summary>
        /// A record whose own lengths disagree is still appended, but it makes ValidDataLength
        /// false, so every later call returns false and the caller starts a new constructor.
        /// </summary>
        public bool TryAppendRecord(IntelHexBinaryDataRecord record) {
            if (!ValidDataLength) {
                return false;
            }

            if (record.Address == this.NextExpectedAddress) {
                this.Data.AddRange(record.Data);
                this.DeclaredDataLength += record.DeclaredDataLength;
                return true;
            }

            return false;
        }

        public List<IntelHexBinaryDataRecord> ToRecordList(byte maximumRecordDataLength) {
            if (!this.ValidDataLength) {
                throw new IntelHexBinaryDataRectorsConstructorToRecordListException(this.DeclaredDataLength, this.Data.Count);
            }

            List<IntelHexBinaryDataRecord> result = new List<IntelHexBinaryDataRecord>();

            uint address = this.StartAddress;
            // Example: 100 bytes with a maximum of 32 give records at start, +32 and +64, then a
            // 4-byte record at +96; a maximum of zero throws DivideByZeroException.
            int arraysCount = this.DeclaredDataLength / maximumRecordDataLength;
            int lastArrayLength = this.DeclaredDataLength % maximumRecordDataLength;

            for (int i = 0; i < arraysCount; i++) {
                byte[] array = (from x in this.Data.Skip(i * maximumRecordDataLength).Take(maximumRecordDataLength) select x).ToArray<byte>();
                // This constructor sets the declared length to the chunk size, so every output
                // record is internally consistent.
                result.Add(new IntelHexBinaryDataRecord(address, array));
                address += maximumRecordDataLength;
            }

            if (lastArrayLength > 0) {
                byte[] array = (from x in this.Data.Skip(arraysCount * maximumRecordDataLength).Take(lastArrayLength) select x).ToArray<byte>();
                result.Add(new IntelHexBinaryDataRecord(address, array));
            }

            return result;
        }

        public List<IntelHexBinaryDataRecord> ToMaxBlockRecordList() {
            List<IntelHexBinaryDataRecord> result = new List<IntelHexBinaryDataRecord>();

            uint address = this.StartAddress;
            int arraysCount = this.DeclaredDataLength / 240;
            int lastArrayLength = this.DeclaredDataLength % 240;
            // Bytes held beyond the declared total; these are kept rather than rejected.
            int lastArrayAdditionalLength = this.Data.Count - this.DeclaredDataLength;

            for (int i = 0; i < arraysCount; i++) {
                byte[] array = (from x in this.Data.Skip(i * 240).Take(240) select x).ToArray<byte>();
                result.Add(new IntelHexBinaryDataRecord(address, array));
                address += 240;
            }

            // Example: 500 declared and 503 held bytes give two 240-byte records, then 20 declared
            // plus 3 extra bytes at start+480.
            if ((lastArrayLength + lastArrayAdditionalLength) > 0) {
                List<byte> lastArray = new List<byte>();
                lastArray.AddRange((from x in this.Data.Skip(arraysCount * 240).Take(lastArrayLength) select x).ToArray<byte>());
                lastArray.AddRange((from x in this.Data.Skip(this.DeclaredDataLength).Take(lastArrayAdditionalLength) select x).ToArray<byte>());
                result.Add(new IntelHexBinaryDataRecord(address, lastArray.ToArray()));
            }

            return result;
        }
    }
}
