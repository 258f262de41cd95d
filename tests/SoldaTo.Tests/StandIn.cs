using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Bled112Transport;
using Xunit;

namespace SoldaTo.Tests
{
    /// <summary>
    /// The dongle stand-in on a pty (socat), and the program's BLEManager on that serial line, set
    /// up as frmMain sets it up. The test process needs the host glue preloaded (README).
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Process socat;

        public BLEManager Manager { get; private set; }

        public StandIn()
        {
            string port = Path.Combine(Path.GetTempPath(), "soldato-" + Guid.NewGuid().ToString("N"));
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DongleStandIn.exe");
            var start = new ProcessStartInfo("socat", string.Format("pty,raw,echo=0,link={0} \"EXEC:mono {1} {0}\"", port, exe));
            start.UseShellExecute = false;
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = port + "-registry";
            socat = Process.Start(start);
            for (int i = 0; i < 100 && !File.Exists(port); i++)
                Thread.Sleep(50);

            DeviceNameChecker.SupportedDeviceFilter = SupportedDevices.Types;
            Manager = new BLEManager(EnvironmentInfo.Version, "");
            Manager.DeviceFoundEvent += (sender, e) => Manager.DiscoveredDevices.Items.Add(e.Device);
            Assert.True(Manager.AttachSerialPort(port));
        }

        /// <summary>Scans until the three supported devices are read and the other one discarded.</summary>
        public BLEDevice[] Scan()
        {
            Assert.True(Manager.StartScanning());
            for (int i = 0; i < 300; i++)
            {
                lock (Manager.DevicesLockObject)
                    if (Manager.DiscardedDevices.Items.Count == 1 && Manager.DiscoveredDevices.Items.Count(d => d.InformationReceived) == 3)
                        break;
                Thread.Sleep(100);
            }
            Manager.StopScanning();
            Manager.DiscoveryFinishTask.Wait(5000);
            return Manager.DiscoveredDevices.Items.OrderBy(d => d.AddressString).ToArray();
        }

        public void Dispose()
        {
            Manager.Port.Close();
            socat.Kill();
            socat.WaitForExit();
        }
    }
}
