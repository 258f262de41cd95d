/*
 * Builds Intel HEX firmware files for the tests. Pattern makes deterministic data, and StmInfo and
 * Descriptor make the meta and descriptor blocks. Records lays these out as records behind an
 * extended linear address record. Firmware joins them with a CRC record derived from CRC16 of the
 * data, and Save writes the records to a new temp file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HexLib;
using HexLib.Binary;
using MelvoTo;

namespace SoldaTo.Tests
{
    /// <summary>Builds the firmware files that the tests read.</summary>
    public static class FirmwareFiles
    {
        /// <summary>
        /// BitConverter uses the machine's byte order, so on a little-endian host these are the
        /// bytes DD CC BB AA.
        /// </summary>
        public static readonly byte[] Preamble = BitConverter.GetBytes(0xAABBCCDDu);

        public static byte[] Pattern(int count, int seed = 1)
        {
            // Byte i is i * 7 + seed, cut to 8 bits. With seed 1 the bytes run 1, 8, 15, and i =
            // 37 gives 260, which becomes 4.
            return Enumerable.Range(0, count).Select(i => (byte)(i * 7 + seed)).ToArray();
        }

        /// <summary>STM information of revision 1: 32 bytes, little-endian fields.</summary>
        public static byte[] StmInfo(DeviceType type, NumericVersion flasherMin, NumericVersion nrfMin)
        {
            var data = new List<byte>(Preamble) { 1 };
            data.AddRange(BitConverter.GetBytes((ushort)256));
            data.AddRange(new byte[] { 0x18, 0x12, 0x16, 0 });
            data.AddRange(flasherMin.toByteArray());
            data.AddRange(nrfMin.toByteArray());
            data.AddRange(BitConverter.GetBytes(0x08004000u));
            data.AddRange(BitConverter.GetBytes(0x08004400u));
            data.Add((byte)type);
            data.AddRange(BitConverter.GetBytes(5u));
            return data.ToArray();
        }

        public static byte[] Descriptor(string name)
        {
            // The preamble fills bytes 0 to 3, byte 4 stays zero and the name starts at byte 5.
            // "Descriptor" ends at byte 14 and zeros pad the rest; a name longer than 17 bytes
            // does not fit and makes CopyTo throw.
            var data = new byte[22];
            Preamble.CopyTo(data, 0);
            System.Text.Encoding.ASCII.GetBytes(name).CopyTo(data, 5);
            return data;
        }

        /// <summary>
        /// Data records (16 bytes each) at address, under an extended address record; then the
        /// CRC record, meta and descriptor records when given, and the end record.
        /// </summary>
        public static List<IntelHexRecord> Records(uint address, byte[] data, ushort? crc = null, byte[] meta = null, byte[] descriptor = null)
        {
            var records = new List<IntelHexRecord> { new IntelHexExtendedLinearAddressRecord(address.HIWORD()) };
            for (int i = 0; i < data.Length; i += 16)
                records.Add(new IntelHexDataRecord((ushort)(address.LOWORD() + i), data.SubArray(i, 16)));
            if (crc.HasValue)
                records.Add(new IntelHexCRCRecord(crc.Value));
            if (meta != null)
                records.AddRange(IntelHexRecordFactory.MetainformationRecordsFromData(meta));
            if (descriptor != null)
                records.AddRange(IntelHexRecordFactory.DescriptorInfoRecordsFromData(descriptor));
            records.Add(new IntelHexEndOfFileRecord());
            return records;
        }

        /// <summary>A Pribezo firmware file whose CRC record matches its data, unless crcOffset.</summary>
        public static string Firmware(DeviceType type = DeviceType.PRIBEZO, int crcOffset = 0, int size = 96)
        {
            byte[] data = Pattern(size);
            // The sum is cut back to 16 bits, so an offset that carries past 0xFFFF wraps around.
            ushort crc = (ushort)(HexLib.CRC.CRCCalculator.CRC16(data) + crcOffset);
            var meta = StmInfo(type, new NumericVersion(1, 0), new NumericVersion(1, 0));
            // Written as extended address 0x0801 with data records from offset 0x0000.
            return Save(Records(0x08010000, data, crc, meta, Descriptor("Descriptor")));
        }

        public static string Save(List<IntelHexRecord> records)
        {
            // A new GUID name per call keeps parallel tests from sharing a file; the files are not
            // deleted here.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".hex");
            new IntelHexParser(records).SaveAs(path);
            return path;
        }
    }
}
