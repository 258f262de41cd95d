/*
 * Tests HexLib and MergeLogic on files and record lists built by FirmwareFiles. The tests cover
 * record parsing and line-for-line rewriting, error reporting, and the optional length check. They
 * also cover binary images with gap fill, slices and CRCs, record compacting and splitting, and
 * merging an STM and an nRF file with a generated CRC section.
 */
using System.IO;
using System.Linq;
using HexLib;
using HexLib.Binary;
using HexLib.CRC;
using Xunit;

namespace SoldaTo.Tests
{
    public class HexLibTests
    {
        [Fact]
        public void ReadsEveryRecordTypeAndWritesTheFileBackLineForLine()
        {
            var records = FirmwareFiles.Records(0x08000000, FirmwareFiles.Pattern(20), 0x1234, new byte[] { 1, 2, 3 }, new byte[] { 4, 5 });
            // Inserted just before the end-of-file record, so the end record stays last.
            records.Insert(records.Count - 1, new IntelHexStartLinearAddressRecord(0x08000101));
            string path = FirmwareFiles.Save(records);

            IntelHexParser parser = IntelHexParser.FromFile(path);

            Assert.NotNull(parser);
            Assert.True(parser.IsEncriptedFirmware);
            Assert.Equal(new byte[] { 1, 2, 3 }, parser.GetMetainformationData());
            Assert.Equal(new byte[] { 4, 5 }, parser.GetDescriptorData());
            string copy = path + ".copy";
            parser.SaveAs(copy);
            Assert.Equal(File.ReadAllLines(path), File.ReadAllLines(copy));
            Assert.Equal(":0400000508000101ED", File.ReadAllLines(path)[6]);
        }

        [Fact]
        public void BadLinesAreReportedWithTheirNumbers()
        {
            string path = FirmwareFiles.Save(FirmwareFiles.Records(0, FirmwareFiles.Pattern(16)));
            var lines = File.ReadAllLines(path).ToList();
            lines.Insert(1, ":0200000400FFFF");      // checksum
            lines.Insert(2, ":02000009AABB99");      // unsupported type
            lines.Insert(3, "0200000400FFFB");       // no colon
            File.WriteAllLines(path, lines);

            var parser = new IntelHexParser();
            Assert.False(parser.Parse(path));
            Assert.Equal(new[] { 2, 3, 4 }, parser.ErrorLines.Select(e => e.LineNumber));
            Assert.Null(IntelHexParser.FromFile(path));

            lines.RemoveRange(1, 3);
            lines.RemoveAt(lines.Count - 1);         // no end-of-file record
            File.WriteAllLines(path, lines);
            Assert.Null(IntelHexParser.FromFile(path));
        }

        [Fact]
        public void DeclaredLengthIsCheckedOnlyWhenAsked()
        {
            string path = Path.GetTempFileName();
            // The record declares 4 data bytes but carries only 01 02 03; its checksum 0x100 - (04
            // + 01 + 02 + 03) = 0xF6 is right.
            File.WriteAllLines(path, new[] { ":04000000010203F6", ":00000001FF" });

            Assert.Null(IntelHexParser.FromFile(path));
            IntelHexParser lenient = IntelHexParser.FromFile(path, false);
            var binaries = IntelHexBinaries.FromIntelHexParser(lenient);
            Assert.False(binaries.ValidRecordsList);
            Assert.Throws<IntelHexBinariesOperationNotAllowedWithInvalidRecordsListException>(() => binaries.ConvertToBin());
        }

        [Fact]
        public void BinaryImageSlicesAndCRC()
        {
            var records = FirmwareFiles.Records(0x1000, FirmwareFiles.Pattern(32));
            // Index 3 puts it after the data records at 0x1000 and 0x1010, which leaves the gap
            // 0x1020 to 0x102F.
            records.Insert(3, new IntelHexDataRecord(0x1030, new byte[] { 9, 9 }));
            var binaries = IntelHexBinaries.FromIntelHexRecordsList(records);

            Assert.Equal(0x1000u, binaries.StartAddress);
            Assert.Equal(0x1031u, binaries.EndAddress);
            byte[] bin = binaries.ConvertToBin();
            // The image runs from 0x1000 to 0x1031 inclusive, 0x32 bytes, and the gap is filled
            // with 0xFF.
            Assert.Equal(0x32, bin.Length);
            Assert.Equal(0xFF, bin[0x20]);
            Assert.Equal(CRCCalculator.CRC16(bin), binaries.CalculateCRC());
            Assert.True(binaries.CRCCalculated);

            byte[] slice;
            Assert.True(binaries.GetBinarySlice(0x100E, 4, out slice));
            Assert.Equal(FirmwareFiles.Pattern(32).Skip(14).Take(4), slice);
            // 0x101E plus 4 runs into the gap, so the result is false, yet the slice still holds
            // the two real bytes followed by the 0xFF fill.
            Assert.False(binaries.GetBinarySlice(0x101E, 4, out slice));
            Assert.Equal(new byte[] { bin[30], bin[31], 0xFF, 0xFF }, slice);

            var intervals = new CRCIntervals();
            intervals.Items.Add(new CRCInterval(0x1030, 0x1031));
            Assert.Equal((ushort)0xFFEE, binaries.CalculateCRC(intervals));
            Assert.Null(IntelHexBinaries.FromIntelHexRecordsList(records.Take(records.Count - 1).ToList()));
        }

        [Fact]
        public void RecordsAreCompactedAndSplit()
        {
            var binaries = IntelHexBinaries.FromIntelHexRecordsList(FirmwareFiles.Records(0x2000, FirmwareFiles.Pattern(512)));

            binaries.CompactRecordsWithMaximumBlockSize();
            // The second record starts at 0x2000 + 240 = 0x20F0.
            Assert.Equal(new[] { 240, 240, 32 }, binaries.Records.Select(r => r.Data.Length));
            Assert.Equal(0x20F0u, binaries.Records[1].Address);

            binaries.CompactRecordsWithMaximumDataLength(100);
            Assert.Equal(new[] { 100, 100, 100, 100, 100, 12 }, binaries.Records.Select(r => r.Data.Length));

            binaries.ReduceRecordMaximumDataLength(64);
            // Each 100-byte record splits into 64 and 36 bytes, which gives 10 records, and the
            // 12-byte record gives one more; record 2 starts at 0x2000 + 100 = 0x2064.
            Assert.Equal(11, binaries.Records.Count);
            Assert.Equal(0x2064u, binaries.Records[2].Address);
            Assert.Equal(FirmwareFiles.Pattern(512), binaries.ConvertToBin());
        }

        [Fact]
        public void MergesStmAndNrfFilesWithAGeneratedCRCSection()
        {
            var stm = new IntelHexParser(FirmwareFiles.Records(0x08000000, FirmwareFiles.Pattern(16)));
            stm.Records.Insert(1, new IntelHexExtendedLinearAddressRecord(MergeLogic.crcAddressHi));
            stm.Records.Insert(2, new IntelHexDataRecord(MergeLogic.crcAddressLow, new byte[12]));
            stm.Records.Insert(3, new IntelHexExtendedLinearAddressRecord(0x0800));
            // The STM records now run: extended 0x0800, extended crcAddressHi, 12 zero bytes at
            // crcAddressLow, extended 0x0800 again, the data, the start record and the end record.
            stm.Records.Insert(stm.Records.Count - 1, new IntelHexStartLinearAddressRecord(0x08000004));
            var nrf = new IntelHexParser(FirmwareFiles.Records(0x00018000, FirmwareFiles.Pattern(32, 3)));

            IntelHexParser merged = MergeLogic.MergeHexFiles(stm, nrf, true);

            var crcRecord = merged.Records.OfType<IntelHexDataRecord>().Single(r => r.Address == MergeLogic.crcAddressLow);
            var nrfBinaries = IntelHexBinaries.FromIntelHexParser(nrf);
            ushort crc = nrfBinaries.CalculateCRC();
            // The generated section holds the nRF start 0x00018000 and end 0x0001801F as
            // little-endian words, then the nRF image CRC low byte first, then two zero bytes.
            Assert.Equal(new byte[] { 0x00, 0x80, 0x01, 0x00, 0x1F, 0x80, 0x01, 0x00, (byte)crc, (byte)(crc >> 8), 0, 0 }, crcRecord.Data);
            Assert.Single(merged.Records.OfType<IntelHexStartLinearAddressRecord>());
            Assert.Equal(16 + 32, merged.Records.OfType<IntelHexDataRecord>().Where(r => r != crcRecord).Sum(r => r.Data.Length));
            Assert.IsType<IntelHexEndOfFileRecord>(merged.Records.Last());
            Assert.Null(MergeLogic.MergeHexFiles(stm, null, false));
        }
    }
}
