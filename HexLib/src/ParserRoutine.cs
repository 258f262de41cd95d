/*
 * Record-level helpers used when merging hex images: they scan a parser's records, copy or remove
 * records in a list being assembled, and build the 12-byte CRC section. The removal methods stop
 * after the first match and report whether anything was removed.
 */
using HexLib.Binary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HexLib
{
    public static class ParserRoutine
    {
       
        /// <summary>
        /// Together these place the CRC section at linear address (0x0800 &lt;&lt; 16) + 0x3000 =
        /// 0x08003000, 12 bytes long.
        /// </summary>
        public  const UInt16 CRCAddressHi =2048;
        public  const UInt16 CRCAddressLow =(0x2000+0x1000);
        public  const int CRCSectionSize=12;

        public static Boolean IsEncriptedFirmware(IntelHexParser parser)
        {
            foreach (IntelHexRecord record in parser.Records)
            {
                if (record is IntelHexCRCRecord)
                {
                    return true;
                }
            }
            return false;
        }

        public static IntelHexStartLinearAddressRecord GetStartAddressRecord(IntelHexParser parser)
        {
            foreach (IntelHexRecord record in parser.Records)
            {
                if (record is IntelHexStartLinearAddressRecord)
                {
                    return (record as IntelHexStartLinearAddressRecord);
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps only data and extended linear address records, in their order, so each data record
        /// still follows the address record that sets its upper 16 bits; start address, end-of-file
        /// and custom records are dropped.
        /// </summary>
        public static void AddDataRecords(List<IntelHexRecord> records, IntelHexParser parser)
        {
            foreach (IntelHexRecord record in parser.Records)
            {
                if (record is IntelHexDataRecord || record is IntelHexExtendedLinearAddressRecord)
                {
                    records.Add(record);
                }
            }
        }

        public static Boolean RemoveEndOfFileRecord(List<IntelHexRecord> records)
        {
            for (int i = 0; i < records.Count; i++)
            {
                IntelHexEndOfFileRecord record = records[i] as IntelHexEndOfFileRecord;
                if (record != null)
                {
                    records.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches only on the 16-bit record address and the data length; the extended address in
        /// effect is not considered, so any 12-byte data record at offset 0x3000 counts.
        /// </summary>
        public static Boolean RemoveCRCDataSection(List<IntelHexRecord> records)
        {
            for (int i = 0; i < records.Count; i++)
            {
                IntelHexDataRecord record = records[i] as IntelHexDataRecord;
                if (record != null)
                {
                    if (record.Address == CRCAddressLow)
                    {
                        if (record.Data.Length == CRCSectionSize)
                        {
                            records.RemoveAt(i);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null if IntelHexBinaries cannot be built from the parser; otherwise two records:
        /// the extended address record and a 12-byte data record holding start address, end address
        /// and CRC, four bytes each.
        /// </summary>
        public static List<IntelHexRecord> GenerateCRCDataSection(IntelHexParser parser)
        {
            IntelHexBinaries bin;

            try
            {
                bin = IntelHexBinaries.FromIntelHexParser(parser);

            }
            catch (Exception)
            {
                return null;
            }

            byte[] startAddress = new byte[4];
            byte[] endAddress = new byte[4];
            byte[] crc = new byte[4];

            BinUtils.toByteArray(bin.StartAddress, ref startAddress, 0);
            BinUtils.toByteArray(bin.EndAddress, ref endAddress, 0);
            BinUtils.toByteArray(bin.CalculateCRC(), ref crc, 0);

            // Reverses the byte order of both addresses as produced by toByteArray; the CRC is not
            // reversed, only its first two bytes are swapped below.
            Array.Reverse(startAddress);
            Array.Reverse(endAddress);

            var tmp = crc[0];
            crc[0] = crc[1];
            crc[1] = tmp;

            var crcData = new byte[CRCSectionSize];

            Buffer.BlockCopy(startAddress, 0, crcData, 0, 4);
            Buffer.BlockCopy(endAddress, 0, crcData, 4, 4);
            Buffer.BlockCopy(crc, 0, crcData, 8, 4);

            return new List<IntelHexRecord>()
            {
                new IntelHexExtendedLinearAddressRecord(CRCAddressHi),
                new IntelHexDataRecord(CRCAddressLow, crcData)
            };
        }
    }
}
