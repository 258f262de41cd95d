/*
 * Checks the parsers for the info blocks stored in firmware images. It covers the STM info block
 * in revisions 0 and 1, the NRF public and private sections, the bootloader block, the car
 * descriptor and the settings section, plus NumericVersion ordering and reading. Each parse goes
 * through a real file: test records are saved with FirmwareFiles and read back by IntelHexParser.
 * Round-trip checks compare the bytes a parser writes back with the bytes it was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HexLib;
using MelvoTo;
using Xunit;

namespace SoldaTo.Tests
{
    public class MelvoToTests
    {
        private static IntelHexParser Parse(List<IntelHexRecord> records)
        {
            // Saving first and parsing the file means each test also runs the Intel HEX reader
            // rather than handing records over in memory.
            return IntelHexParser.FromFile(FirmwareFiles.Save(records));
        }

        [Fact]
        public void StmInformationOfEncryptedAndOriginalFiles()
        {
            byte[] info = FirmwareFiles.StmInfo(DeviceType.CSDI, new NumericVersion(1, 2), new NumericVersion(3, 4));

            // The STM info block follows a 16-byte image at 0x08010000, and ParseSelective still
            // finds it there and reports revision 1 with all fields of the block.
            STMInfoParser encrypted = STMFirmwareInfoFactory.ParseSelective(Parse(FirmwareFiles.Records(0x08010000, new byte[16], 1, info)));
            Assert.Equal(1, encrypted.Revision);
            Assert.Equal(DeviceType.CSDI, encrypted.Info.DeviceType);
            Assert.Equal(new DateTime(2026, 12, 18), encrypted.Info.Version.Date);
            Assert.Equal("161218", encrypted.Info.Version.ToString());
            Assert.Equal(new NumericVersion(1, 2), encrypted.Info.FlasherMinVersion);
            Assert.Equal(new NumericVersion(3, 4), encrypted.Info.NRFMinVersion);
            Assert.Equal(0x08004400u, encrypted.Info.SettingsPageAddress);
            Assert.Equal(5u, encrypted.Info.Flags);

            // Byte 4 is the revision byte: a revision-0 block is the first 27 bytes with that byte
            // cleared, placed at the factory's fixed address.
            byte[] rev0 = info.Take(27).ToArray();
            rev0[4] = 0;
            STMInfoParser original = STMFirmwareInfoFactory.ParseSelective(Parse(FirmwareFiles.Records(STMFirmwareInfoFactory.Address, rev0)));
            Assert.Equal(0, original.Info.Revision);
            // The bytes were built for CSDI, but the revision-0 reading reports PRIBEZO.
            Assert.Equal(DeviceType.PRIBEZO, original.Info.DeviceType);
            Assert.Equal(0x08004000u, original.Info.PinPageAddress);

            // Thirty-one bytes are too few for a revision-1 block, and the revision value 2 is
            // refused outright.
            Assert.Null(STMFirmwareInfoFactory.FromData(info.Take(31).ToArray()));
            info[4] = 2;
            Assert.Null(STMFirmwareInfoFactory.FromData(info));
            // ParseEncryptedFile throws ArgumentException when given a plain revision-0 file at
            // address 0.
            Assert.Throws<ArgumentException>(() => STMFirmwareInfoFactory.ParseEncryptedFile(Parse(FirmwareFiles.Records(0, rev0))));
        }

        [Fact]
        public void NrfInformationIsReadAndWrittenBack()
        {
            var time = new FlashingDateTime(new DateTime(2026, 12, 18, 10, 15, 0)).toByteArray();
            var publicRev1 = new List<byte> { 1 };
            publicRev1.AddRange(StringInfo.FromString("Pribezo").toByteArray());
            publicRev1.AddRange(StringInfo.FromString("12345").toByteArray());
            publicRev1.AddRange(new NumericVersion(2, 1).toByteArray());
            publicRev1.AddRange(time);
            publicRev1.AddRange(new NumericVersion(1, 0).toByteArray());
            // The device type, the bytes 1, 0, 0, 0, 3 and a final 4 close the revision-1 public
            // section; MaxTagsCount reads back as 4.
            publicRev1.AddRange(new byte[] { (byte)DeviceType.TAG, 1, 0, 0, 0, 3, 4 });
            byte[] secret = StringInfo.FromString("9876").toByteArray();
            var records = FirmwareFiles.Records(NRFFirmwareInfoFactory.PublicSectionAddress, publicRev1.ToArray());
            // Skip(1) drops the first record built for the private section and Take(2) keeps the
            // next two. Inserting them before the final record keeps the file's last record at the
            // end.
            records.InsertRange(records.Count - 1, FirmwareFiles.Records(NRFFirmwareInfoFactory.PrivateSectionAddress, secret).Skip(1).Take(2));

            NRFInfoParser rev1 = NRFFirmwareInfoFactory.ParseOriginalFile(Parse(records));

            Assert.Equal("Pribezo", rev1.Info.Name.Text);
            Assert.Equal(new DateTime(2026, 12, 18, 10, 15, 0), rev1.Info.FlashingTime.Value);
            Assert.Equal(DeviceType.TAG, rev1.Info.DeviceType);
            Assert.Equal(4, rev1.Info.MaxTagsCount);
            // PublicData and PrivateData must rebuild exactly the bytes that went in, so the
            // sections can be written back unchanged.
            Assert.Equal(publicRev1, rev1.PublicData());
            Assert.Equal(secret, rev1.PrivateData());

            var publicRev0 = new List<byte> { 0 };
            // In revision 0 there is no private section. The secret code sits inline after the
            // first 34 bytes that follow the revision byte, and the remaining 26 bytes come after
            // it.
            publicRev0.AddRange(publicRev1.Skip(1).Take(34));
            publicRev0.AddRange(secret);
            publicRev0.AddRange(publicRev1.Skip(35).Take(26));
            NRFInfoParser rev0 = NRFFirmwareInfoFactory.ParseOriginalFile(Parse(FirmwareFiles.Records(NRFFirmwareInfoFactory.PublicSectionAddress, publicRev0.ToArray())));
            Assert.Equal("9876", rev0.Info.SecretCode.Text);
            Assert.Equal(publicRev0, rev0.PublicData());
        }

        [Fact]
        public void BootloaderInformationIsReadAndWrittenBack()
        {
            var data = new List<byte> { 0 };
            data.AddRange(new NumericVersion(3, 7).toByteArray());
            data.AddRange(new FlashingDateTime(new DateTime(2025, 1, 2, 3, 4, 5)).toByteArray());
            // The baudrate is stored with BitConverter, which is little-endian on the usual
            // platforms.
            data.AddRange(BitConverter.GetBytes(115200u));

            BootloaderInfoParser parser = BootloaderInfoFactory.ParseOriginalFile(Parse(FirmwareFiles.Records(BootloaderInfoFactory.Address, data.ToArray())));

            Assert.Equal(new NumericVersion(3, 7), parser.Info.Version);
            Assert.Equal(115200u, parser.Info.Baudrate);
            Assert.Equal(data, parser.Data());
            Assert.Equal(new DateTime(2025, 1, 2, 3, 4, 5), BootloaderInfoFactory.FromData(data.ToArray()).FlashingTime.Value);
            data[0] = 1;
            // A revision byte of 1 makes FromData return null for this bootloader block.
            Assert.Null(BootloaderInfoFactory.FromData(data.ToArray()));
        }

        [Fact]
        public void CarDescriptorFromDescriptorRecordsOrImage()
        {
            byte[] descriptor = FirmwareFiles.Descriptor("  Car 7  ");

            // The name is trimmed of the padding spaces, and a descriptor cut to 21 bytes is
            // refused.
            Assert.Equal("Car 7", CarDescriptorInfoFactory.ParseData(descriptor).Name);
            Assert.Equal("Car 7", CarDescriptorInfoFactory.ParseSelective(Parse(FirmwareFiles.Records(CarDescriptorInfoFactory.Address, descriptor))).Info.Name);
            byte[] info = FirmwareFiles.StmInfo(DeviceType.CSDI, new NumericVersion(1, 0), new NumericVersion(1, 0));
            // The descriptor is also found when it follows the info block in an image starting at
            // address 0.
            Assert.Equal("Car 7", CarDescriptorInfoFactory.ParseSelective(Parse(FirmwareFiles.Records(0, new byte[16], 1, info, descriptor))).Info.Name);
            Assert.Null(CarDescriptorInfoFactory.ParseData(descriptor.Take(21).ToArray()));
        }

        [Fact]
        public void SettingsSectionRecordsFromCodes()
        {
            // The address is split into an extended-linear-address record with the high word
            // 0x0800 and a data record at 0xC000.
            List<IntelHexRecord> records = new SettingsSection(0x0800C000, "12345", "0042").toHexRecordsList();

            Assert.Equal(0x0800, ((IntelHexExtendedLinearAddressRecord)records[0]).AddressHiWord);
            var data = (IntelHexDataRecord)records[1];
            Assert.Equal(0xC000, data.Address);
            // Each decimal code is packed two digits per byte from the right and stored low byte
            // first. "12345" becomes 01 23 45 and then 0x45, 0x23, 0x01, 0x00; "0042" becomes
            // 0x42, 0, 0, 0.
            Assert.Equal(new byte[] { 0x45, 0x23, 0x01, 0x00, 0x42, 0x00, 0x00, 0x00 }, data.Data);
            // A four-digit first code and a code with a letter both throw ArgumentException.
            Assert.Throws<ArgumentException>(() => new SettingsSection(0, "1234", "0042").toHexRecordsList());
            Assert.Throws<ArgumentException>(() => new SettingsSection(0, "12a45", "0042").toHexRecordsList());
        }

        [Fact]
        public void VersionsCompareByMajorThenMinor()
        {
            Assert.True(new NumericVersion(1, 9) < new NumericVersion(2, 0));
            Assert.True(new NumericVersion(2, 1) > new NumericVersion(2, 0));
            Assert.True(new NumericVersion(2, 0) >= new NumericVersion(2, 0));
            // Reading 4 bytes from offset 1 takes 1, 2 as the big-endian major 0x0102 and 0, 3 as
            // the minor 3; with 2 bytes, each part is one byte.
            Assert.Equal(new NumericVersion(0x0102, 3), NumericVersion.FromBluetoothData(new byte[] { 9, 1, 2, 0, 3 }, 1, 4));
            Assert.Equal(new NumericVersion(1, 2), NumericVersion.FromBluetoothData(new byte[] { 1, 2 }, 0, 2));
            // Asking for 4 bytes from a 3-byte array returns null instead of throwing.
            Assert.Null(NumericVersion.FromHexData(new byte[] { 1, 2, 3 }, 0, 4));
        }
    }
}
