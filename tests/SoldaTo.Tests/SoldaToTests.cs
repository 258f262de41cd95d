/*
 * Drives the main form on a fresh STA thread through TestHost, using the emulated registry in
 * which no dongle is plugged in. The tests read the form's private controls by reflection. One
 * test checks the start-up page and title, and the other feeds firmware files to the file chooser
 * and checks the validity flag and the message shown for each case. Tests run one at a time, since
 * they share the registry setting and the form state.
 */
using System.Reflection;
using System.Windows.Forms;
using MelvoTo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SoldaTo.Tests
{
    public class SoldaToTests
    {
        public static T Get<T>(object owner, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            FieldInfo field = owner.GetType().GetField(name, flags);
            // Fields are tried first and properties second. A name matching neither makes
            // GetProperty return null, so the call throws NullReferenceException.
            return (T)(field != null ? field.GetValue(owner) : owner.GetType().GetProperty(name, flags).GetValue(owner));
        }

        [Fact]
        public void StartsOnTheDongleErrorPageWhenNoDongleIsPlugged()
        {
            TestHost.OnNewThread(() =>
            {
                var form = new frmMain();
                // With no dongle in the registry copy, the wizard opens on the BLE error page.
                Assert.Equal((int)WizardPage.PageBleDeviceError, Get<WizardPagesControl.WizardPages>(form, "wizard").SelectedIndex);
                Assert.Equal("Bluetooth dongle not found. Plug in the BLED112 dongle.", Get<Label>(form, "lblBleDeviceError").Text);
                Assert.StartsWith("SoldaTo v1.0", form.Text);
            });
        }

        [Fact]
        public void FirmwareFilesAreCheckedWhenChosen()
        {
            TestHost.OnNewThread(() =>
            {
                var form = new frmMain();
                var chooser = Get<FileChooserUI>(form, "FileChooser");
                var info = Get<Label>(form, "lblChooseFirmwareInfo");

                Assert.True(chooser.OpenFile(FirmwareFiles.Firmware(DeviceType.CSDI)));
                Assert.True(chooser.Valid);
                Assert.Equal("Firmware for CS-DI, version 161218, Descriptor.", info.Text);
                Assert.Equal(0x08010000u, chooser.Binaries.StartAddress);

                Assert.True(chooser.OpenFile(FirmwareFiles.Firmware((DeviceType)13)));
                // Device type 13 has no display name, so the text keeps an empty slot but the file
                // is still accepted.
                Assert.Equal("Firmware for , version 161218, Descriptor.", info.Text);

                string broken = FirmwareFiles.Firmware();
                var lines = System.IO.File.ReadAllLines(broken);
                lines[3] = lines[3].Substring(0, lines[3].Length - 1) + "0";
                System.IO.File.WriteAllLines(broken, lines);
                chooser.OpenFile(broken);
                Assert.False(chooser.Valid);
                Assert.Equal("Can't read the firmware file: error in line 4.", info.Text);

                chooser.OpenFile(FirmwareFiles.Save(FirmwareFiles.Records(0x08010000, FirmwareFiles.Pattern(32))));
                Assert.False(chooser.Valid);
                Assert.Equal("The firmware file has no CRC record.", info.Text);

                var tooNew = FirmwareFiles.StmInfo(DeviceType.PRIBEZO, new NumericVersion(9, 0), new NumericVersion(1, 0));
                // A minimum flasher version of 9.0 is newer than the program, so the file is
                // refused with that version in the text.
                chooser.OpenFile(FirmwareFiles.Save(FirmwareFiles.Records(0x08010000, FirmwareFiles.Pattern(32), 1, tooNew)));
                Assert.False(chooser.Valid);
                Assert.Equal("The firmware needs flasher version 9.0 or newer.", info.Text);
            });
        }
    }
}
