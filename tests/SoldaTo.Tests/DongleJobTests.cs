/*
 * Runs scanning, flashing and CSDI settings against a StandIn. Scanning must list three devices in
 * a fixed order, with their firmware and nRF versions, and discard one other device. Flash runs
 * FlasherLogic on the first scanned device, once or several times. It waits on an AutoResetEvent
 * so that each run ends before the next begins, and returns every stage result in order. The
 * settings test reads CSDI settings, flips them through CSDISettingsControl, writes them and reads
 * them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Bled112Transport;
using HexLib;
using HexLib.Binary;
using MelvoTo;
using SoldaTo.Settings;
using Xunit;

namespace SoldaTo.Tests
{
    public class DongleJobTests
    {
        [Fact]
        public void ScanFindsTheSupportedDevicesWithTheirFirmwareAndDiscardsTheOther()
        {
            using (var dongle = new StandIn())
            {
                BLEDevice[] devices = dongle.Scan();

                // The three devices line up index by index across these assertions; the device
                // named Phone 7 lands in DiscardedDevices instead.
                Assert.Equal(new[] { "Pribezo 104233", "CS-DI (00:07:80:11:22:02)", "CS-DI (00:07:80:11:22:03)" }, devices.Select(d => d.DisplayName));
                Assert.Equal(new[] { "Alarm 161218", "CSDI 161102", "bootloader" }, devices.Select(d => d.FirmwareDescription));
                Assert.Equal(new[] { "2.1", "1.4", "1.4" }, devices.Select(d => d.NRFVersion.ToString()));
                Assert.Equal(new[] { DeviceType.PRIBEZO, DeviceType.CSDI, DeviceType.CSDI }, devices.Select(d => d.DeviceType).ToArray());
                Assert.True(devices[2].BootloaderMode);
                Assert.Equal("Phone 7", dongle.Manager.DiscardedDevices.Items.Single().Name);

                // The port fails while a device is read: a port error; reattached, scanned and stopped: none.
                var portErrors = new List<bool>();
                dongle.Manager.DiscoveryTaskFinishedEvent += (sender, e) => portErrors.Add(e.SerialPortError);
                // Cleared first, so that the wait below sees only devices found by this new scan.
                dongle.Manager.DiscoveredDevices.ClearWithEvents();
                Assert.True(dongle.Manager.StartScanning());
                Assert.True(SpinWait.SpinUntil(() => dongle.Manager.DiscoveredDevices.Items.Count > 0, 10000));
                // Closing the port while discovery is still running makes the discovery task
                // finish with SerialPortError true, which becomes the first entry of portErrors.
                dongle.Manager.Port.Close();
                Assert.True(dongle.Manager.DiscoveryFinishTask.Wait(10000));
                // The port must be reattached before StartScanning can succeed again. A scan
                // stopped at once then finishes with SerialPortError false.
                Assert.True(dongle.Manager.AttachSerialPort());
                Assert.True(dongle.Manager.StartScanning());
                dongle.Manager.StopScanning();
                Assert.True(dongle.Manager.DiscoveryFinishTask.Wait(5000));
                Assert.Equal(new[] { true, false }, portErrors);
            }
        }

        /// <summary>Flashes the file into the Pribezo, as many times as asked (Retry runs it again).</summary>
        private static List<Tuple<FlasherLogicStage, bool, FlasherLogicFinishReason>> Flash(string file, int runs = 1)
        {
            // Stage entries record reason, which stays Unknown because nothing reassigns it; only
            // the Finished entry carries the real reason, taken from FinishedEvent.
            var stages = new List<Tuple<FlasherLogicStage, bool, FlasherLogicFinishReason>>();
            var finished = new AutoResetEvent(false);
            var reason = FlasherLogicFinishReason.Unknown;
            using (var dongle = new StandIn())
            {
                BLEDevice pribezo = dongle.Scan()[0];
                // The false argument skips the check of declared record lengths, which FromFile
                // otherwise makes the parse fail on.
                var binaries = IntelHexBinaries.FromIntelHexParser(IntelHexParser.FromFile(file, false));
                // Merges the 16-byte data records into larger blocks; 512 bytes, for example,
                // become records of 240, 240 and 32 bytes.
                binaries.CompactRecordsWithMaximumBlockSize();

                var logic = new FlasherLogic(EnvironmentInfo.Version);
                logic.StageFinishedEvent += (sender, e) => stages.Add(Tuple.Create(e.Stage, e.Success, reason));
                logic.FinishedEvent += (sender, e) => { stages.Add(Tuple.Create(FlasherLogicStage.Finished, true, e.FinishReason)); finished.Set(); };
                for (int i = 0; i < runs; i++)
                {
                    logic.RunFlashingTask(pribezo, binaries);
                    // Each run gets up to 90 s. The same logic object and handlers serve every
                    // run, so stages grows across runs.
                    Assert.True(finished.WaitOne(90000));
                    // Flashing is checked 100 ms after FinishedEvent and must be false before the
                    // next run starts.
                    Thread.Sleep(100);
                    Assert.False(logic.Flashing);
                }
            }
            return stages;
        }

        [Fact]
        public void FlashingAGoodFileFinishesEveryStage()
        {
            // 600 bytes of pattern data instead of the default 96, with a CRC record that matches
            // them.
            var stages = Flash(FirmwareFiles.Firmware(size: 600));

            Assert.Equal(new[] { FlasherLogicStage.JumpToBootloader, FlasherLogicStage.EraseFlash, FlasherLogicStage.WriteData, FlasherLogicStage.WriteCRC, FlasherLogicStage.Reboot, FlasherLogicStage.Finished }, stages.Select(s => s.Item1).ToArray());
            Assert.True(stages.All(s => s.Item2));
            Assert.Equal(FlasherLogicFinishReason.Success, stages.Last().Item3);
        }

        [Fact]
        public void FlashingAFileWithAWrongCRCFailsAtTheCRCStageAgainOnRetry()
        {
            // crcOffset 1 makes the CRC record one more than the data's CRC16. The second run
            // checks that running again fails the same way.
            var stages = Flash(FirmwareFiles.Firmware(crcOffset: 1), 2);

            var failures = stages.Where(s => !s.Item2).Select(s => s.Item1).ToArray();
            Assert.Equal(new[] { FlasherLogicStage.WriteCRC, FlasherLogicStage.WriteCRC }, failures);
            Assert.Equal(new[] { FlasherLogicFinishReason.Error, FlasherLogicFinishReason.Error }, stages.Where(s => s.Item1 == FlasherLogicStage.Finished).Select(s => s.Item3).ToArray());
        }

        [Fact]
        public void CSDISettingsAreReadWrittenAndReadBack()
        {
            using (var dongle = new StandIn())
            {
                // Index 1 is the first CS-DI device, whose firmware description is CSDI 161102.
                BLEDevice csdi = dongle.Scan()[1];

                var io = new SettingsIO(csdi);
                Assert.True(io.ReadRevision());
                // The parser is chosen from the device and the revision just read, so ReadRevision
                // must come first; ReadSettings then fills io.Data with parser.DataSize bytes.
                var parser = (CSDISettingsParser)SettingsSupport.ParserForDevice(csdi, io.Revision);
                Assert.True(io.ReadSettings(parser.DataSize));
                parser.ParseData(io.Data);
                Assert.True(parser.Info.SlaveMode);
                Assert.False(parser.Info.ESB);
                Assert.True(parser.Info.AdditionalParam);

                var control = new CSDISettingsControl();
                control.SetupParser(parser);
                control.UpdateUI();
                // Each button selects the opposite of the value read above (slave to master, ESB
                // off to on, additional on to off), so the write changes every field.
                foreach (string radio in new[] { "radioModeMaster", "radioEsbOn", "radioAddOff" })
                    SoldaToTests.Get<System.Windows.Forms.RadioButton>(control, radio).Checked = true;
                // Copies the control's choices into parser.Data, which WriteSettings then sends;
                // STMReset follows before the settings are read back.
                control.UpdateParser();
                Assert.True(io.WriteSettings(parser.Data));
                Assert.True(io.Client.STMReset());

                Assert.True(io.ReadSettings(parser.DataSize));
                Assert.Equal(new byte[] { 0, 2, 1, 2 }, io.Data);

                // A reply awaited with StartWaitForReply is reported; a write waits for its own completion.
                BLEDevice device = io.Client.Device;
                device.StartWaitForReply();
                Assert.True(device.WriteTx(UARTEmulatorCommandEncoder.Encode(new IGLARFGetStateCommand())));
                Assert.True(SpinWait.SpinUntil(device.ReplyHasBeenReceived, 2000));
                byte[] reply;
                Assert.True(device.WriteAttributeAndWaitForNotification(device.TxCharacteristicHandle, UARTEmulatorCommandEncoder.Encode(new IGLARFGetDescriptionCommand()), out reply));
                Assert.Equal("CSDI", IGLARFGetDescriptionReply.FromData(UARTEmulatorCommandEncoder.Decode(reply)).FirmwareInfo);
                // With a zero timeout, the same WriteTx that succeeded above returns false.
                device.OperationTimeout = 0;
                Assert.False(device.WriteTx(UARTEmulatorCommandEncoder.Encode(new IGLARFGetStateCommand())));
                io.Client.Device.Disconnect();
            }
        }
    }
}
