/*
 * Builds one in-memory hex image from two parsed files. Data and extended address records of the
 * first come before those of the second. In stm mode the first file's 12-byte CRC section is
 * removed, the start address comes from the first file instead of the second, and a fresh CRC
 * section computed over the second file alone is appended, with null returned if it cannot be
 * built.
 */
using HexLib.Binary;
using System;
using System.Collections.Generic;

namespace HexLib
{
    public static class MergeLogic
    {
        public const ushort crcAddressHi = 2048;
        public const ushort crcAddressLow = 0x2000 + 0x1000;
        public const int crcSectionSize = 12;

        public static IntelHexParser MergeHexFiles(IntelHexParser first, IntelHexParser second, Boolean stm)
        {
            if (first == null || second == null) return null;

            List<IntelHexRecord> records = new List<IntelHexRecord>();

            ParserRoutine.AddDataRecords(records, first);
            if (stm) ParserRoutine.RemoveCRCDataSection(records);
            ParserRoutine.AddDataRecords(records, second);

            IntelHexParser startAddressOwnerParser = stm ? first : second;

            IntelHexStartLinearAddressRecord startLinearAddressRecord = ParserRoutine.GetStartAddressRecord(startAddressOwnerParser);
            if (startLinearAddressRecord != null)
            {
                records.Add(startLinearAddressRecord);
            }

            if (stm)
            {
                List<IntelHexRecord> crcCheckSumRecords = ParserRoutine.GenerateCRCDataSection(second);

                if (crcCheckSumRecords != null)
                    records.AddRange(crcCheckSumRecords);
                else
                    return null; //Creating crc sum is failed!
            }

            records.Add(new IntelHexEndOfFileRecord());

            return new IntelHexParser(records);
        }
    }
}
