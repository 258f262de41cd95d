/*
 * Turns a single Intel HEX text line into a typed record object, and splits raw byte blocks into
 * metainformation or descriptor records. FromString hands the line to parseRecord, which checks
 * prefix, length, checksum and type and throws on any failure. FromString catches every such
 * exception and reports it as null, so callers see only a record or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace HexLib
{
    public sealed class IntelHexRecordFactory
    {
        private enum SupportedRecordTypes : byte
        {
            DataRecord = 0,
            EndOfFileRecord = 1,
            ExtendedLinearAddressRecord = 4,
            StartLinearAddressRecord = 5,
            CRCRecord = 6,
            MetainformationRecord = 7,
            DescriptorInfoRecord = 8
        }

        /// <summary>
        /// A minimal line is ':' plus ten hex digits for length, two address bytes, type and
        /// checksum; the 521-character maximum allows 520 hex digits, i.e. 260 bytes, so at most
        /// 255 data bytes.
        /// </summary>
        private const int MinimumHexStringLength = 11;
        private const int MaximumHexStringLength = 9 + 512;

        private const int LenByte = 0;
        private const int FirstAddressByte = 1;
        private const int TypeByte = 3;
        private const int FirstDataByte = 4;
        private const int SystemBytesAroundDataBytesCount = 5;

        /// <summary>
        /// Returns null on any parse failure, an unsupported type, or a supported type whose
        /// address or data size does not fit its fixed form; for example ':00000001FF' yields an
        /// end-of-file record because type 1, address 0 and no data all match.
        /// </summary>
        public static IntelHexRecord FromString(string hexLine, bool checkDataPacketsSize = true)
        {
            byte dataLength;
            ushort address;
            byte type;
            byte[] data;

            try
            {
                parseRecord(hexLine, out dataLength, out address, out type, out data);

                // Data records skip the general length check below and the address and size rules
                // further down, and may keep a declared length that differs from the actual data
                // when the check is turned off.
                if (type == (byte)SupportedRecordTypes.DataRecord)
                {
                    // Some chip's firmwares have already been compiled with the old checksum algorithm
                    // For such firmware it is necessary to miss the check packet lengths with receiving from parser

                    if (checkDataPacketsSize && data.Length != dataLength)
                    {
                        throw new IntelHexRecordParserLengthByteException();
                    }

                    // Return here right away to escape from check data length
                    return new IntelHexDataRecord(address, dataLength, data);
                }

                if (data.Length != dataLength)
                {
                    throw new IntelHexRecordParserLengthByteException();
                }
            }
            catch
            {
                return null;
            }

            // Address-only types are accepted only with address 0 and an exact payload size;
            // metainformation and descriptor records take any address and size.
            if (type == (byte)SupportedRecordTypes.EndOfFileRecord && address == 0 && data.Length == 0)
                return new IntelHexEndOfFileRecord();
            else if (type == (byte)SupportedRecordTypes.ExtendedLinearAddressRecord && address == 0 && data.Length == 2)
                return new IntelHexExtendedLinearAddressRecord(BinUtils.UInt16FromByteArray(data));
            else if (type == (byte)SupportedRecordTypes.StartLinearAddressRecord && address == 0 && data.Length == 4)
                return new IntelHexStartLinearAddressRecord(BinUtils.UInt32FromByteArray(data));
            else if (type == (byte)SupportedRecordTypes.CRCRecord && address == 0 && data.Length == 2)
                return new IntelHexCRCRecord(BinUtils.UInt16FromByteArray(data));
            else if (type == (byte)SupportedRecordTypes.MetainformationRecord)
                return new IntelHexMetainformationRecord(data);
            else if (type == (byte)SupportedRecordTypes.DescriptorInfoRecord)
                return new IntelHexDescriptorInfoRecord(data);

            return null;
        }

        private static void parseRecord(string hexLine, out byte dataLength, out ushort address, out byte type, out byte[] data)
        {
            string hexLineTrimmed = hexLine.Trim();
            // An empty or whitespace-only line throws here on indexing, which FromString also
            // turns into null.
            if (hexLineTrimmed[0] != ':')
                throw new IntelHexRecordParserPrefixException();

            if (hexLineTrimmed.Length < MinimumHexStringLength)
                throw new IntelHexRecordParserMinLengthException();

            if (hexLineTrimmed.Length > MaximumHexStringLength)
                throw new IntelHexRecordParserMaxLengthException();

            // Drops the ':' and converts the hex digits to bytes, so arr holds length, address,
            // type, data and checksum in that order.
            byte[] arr = BinUtils.BytesFromHexString(hexLineTrimmed.Remove(0, 1));

            // Checksum
            int recordLen = arr.Length;
            // The last byte is the stored checksum, compared against a value computed over all
            // bytes before it.
            byte cs = arr[recordLen - 1];
            byte cs_calculated = BinUtils.Checksum(arr, recordLen - 1);
            if (cs != cs_calculated)
                throw new IntelHexRecordParserChecksumException(cs, cs_calculated);

            // Type
            type = arr[TypeByte];
            if (!Enum.IsDefined(typeof(SupportedRecordTypes), type))
                throw new IntelHexRecordParserUnsupportedTypeException(type);

            dataLength = arr[LenByte];
            address = BinUtils.UInt16FromByteArray(arr, FirstAddressByte);
            // Takes recordLen - 5 bytes starting at index 4; with ':00000001FF', recordLen is 5
            // and data is empty.
            data = arr.SubArray(FirstDataByte, recordLen - SystemBytesAroundDataBytesCount);
        }

        /// <summary>
        /// Splits data into consecutive records of 16 bytes, the last holding the remainder: 40
        /// bytes give 16, 16 and 8; an empty array gives an empty list.
        /// </summary>
        public static List<IntelHexMetainformationRecord> MetainformationRecordsFromData(byte[] data)
        {
            var records = new List<IntelHexMetainformationRecord>();

            for (int i = 0; i < data.Length; )
            {
                int count = (i + 16 < data.Length) ? 16 : data.Length - i;
                records.Add(new IntelHexMetainformationRecord(data.Skip(i).Take(count).ToArray()));
                i += count;
            }

            return records;
        }

        /// <summary>
        /// Same 16-byte chunking as MetainformationRecordsFromData, producing descriptor records
        /// instead.
        /// </summary>
        public static List<IntelHexDescriptorInfoRecord> DescriptorInfoRecordsFromData(byte[] data)
        {
            var records = new List<IntelHexDescriptorInfoRecord>();

            for (int i = 0; i < data.Length;)
            {
                int count = (i + 16 < data.Length) ? 16 : data.Length - i;
                records.Add(new IntelHexDescriptorInfoRecord(data.Skip(i).Take(count).ToArray()));
                i += count;
            }

            return records;
        }
    }
}
