/*
 * Stand-in for the BLED112 dongle and the BLE devices it reaches (a device host, not to be had
 * here). It speaks BGAPI on standard input and output; socat links it to a pty that the program
 * opens as the dongle's serial port (usage: DongleStandIn.exe PORTNAME). While it runs, the
 * dongle is plugged in: the USB enumeration entry that BLESerialPortInfo reads is in the
 * registry (Mono's emulated one, MONO_REGISTRY_PATH), and it is removed when the stand-in ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using Mono.Unix;
using Mono.Unix.Native;

namespace DongleStandIn
{
    /// <summary>
    /// Plays the BLED112 dongle over standard input and output. Main first writes the dongle's USB
    /// entry and then feeds each input byte to Dongle. Dongle assembles BGAPI commands and answers
    /// them. Background threads send scan reports and spaced device notifications. Unplug removes
    /// the entry and exits, either when input ends or when SIGTERM, SIGINT or SIGHUP arrives.
    /// </summary>
    public static class Program
    {
        private const string UsbKey = @"SYSTEM\CurrentControlSet\Enum\USB";
        private const string DongleKey = @"VID_2458&PID_0001";

        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "/dev/ttyACM0";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UsbKey + @"\" + DongleKey + @"\1"))
            {
                key.SetValue("FriendlyName", "Bluegiga Bluetooth Low Energy (" + port + ")");
                using (RegistryKey parameters = key.CreateSubKey("Device Parameters"))
                    parameters.SetValue("PortName", port);
            }
            // Mono keeps key names in lower case, so its GetSubKeyNames never lists "Device Parameters"
            // as Windows does; a link under that name, to the key itself, makes it list it.
            Syscall.symlink("device parameters", ParametersLink);

            var dongle = new Dongle(Console.OpenStandardOutput(), Devices.Create());
            var signals = new Thread(() =>
            {
                UnixSignal.WaitAny(new[] { new UnixSignal(Signum.SIGTERM), new UnixSignal(Signum.SIGINT), new UnixSignal(Signum.SIGHUP) });
                Unplug();
            });
            signals.IsBackground = true;
            signals.Start();

            Stream input = Console.OpenStandardInput();
            int b;
            while ((b = input.ReadByte()) >= 0)
                dongle.Receive((byte)b);
            Unplug();
        }

        private static readonly string ParametersLink = Path.Combine(
            Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") ?? "/etc/mono/registry", "LocalMachine",
            (UsbKey + @"\" + DongleKey + @"\1").ToLower().Replace('\\', '/'), "Device Parameters");

        /// <summary>Removes the dongle's key (its folder: Mono's DeleteSubKeyTree trips on the link).</summary>
        private static void Unplug()
        {
            lock (ParametersLink)
            {
                File.Delete(ParametersLink);
                Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(ParametersLink)), true);
                Environment.Exit(0);
            }
        }
    }

    /// <summary>The dongle: BGAPI commands in, responses and events out.</summary>
    public sealed class Dongle
    {
        private const byte ConnectionHandle = 0;

        private readonly Stream output;
        private readonly List<Device> devices;
        private readonly List<byte> packet = new List<byte>();
        private readonly BlockingCollection<Tuple<int, byte[]>> delayed = new BlockingCollection<Tuple<int, byte[]>>();
        private readonly Random random = new Random();
        private volatile bool scanning;
        private Device connected;

        public Dongle(Stream output, List<Device> devices)
        {
            this.output = output;
            this.devices = devices;
            foreach (Device device in devices)
                device.Notify = Notify;
            Start(ScanLoop);
            Start(() =>
            {
                foreach (Tuple<int, byte[]> item in delayed.GetConsumingEnumerable())
                {
                    Thread.Sleep(item.Item1);
                    Send(item.Item2);
                }
            });
        }

        private static void Start(ThreadStart loop)
        {
            var thread = new Thread(loop);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Receive(byte b)
        {
            packet.Add(b);
            if (packet.Count < 4 || packet.Count < 4 + (((packet[0] & 0x07) << 8) | packet[1]))
                return;
            byte[] command = packet.ToArray();
            packet.Clear();
            Execute(command[2], command[3], command.Skip(4).ToArray());
        }

        private void Execute(byte cls, byte id, byte[] p)
        {
            switch ((cls << 8) | id)
            {
                case 0x0001: // system_hello
                    Send(Packet(0, 0, 1));
                    break;
                case 0x0602: // gap_discover
                    Send(Packet(0, 6, 2, 0, 0));
                    scanning = true;
                    break;
                case 0x0604: // gap_end_procedure
                    Send(Packet(0, 6, 4, 0, 0));
                    scanning = false;
                    break;
                // A real dongle sends the connection status event only once the link is made, and
                // for an address it cannot reach it sends none until the procedure is ended. Here
                // the event follows the response at once, and an unknown address gets no event at
                // all.
                case 0x0603: // gap_connect_direct
                    scanning = false;
                    Send(Packet(0, 6, 3, 0, 0, ConnectionHandle));
                    connected = devices.FirstOrDefault(d => d.Address.SequenceEqual(p.Take(6)));
                    if (connected != null)
                        Send(Packet(0x80, 3, 0, Join(new byte[] { ConnectionHandle, 0x05 }, connected.Address, new byte[] { 0 }, p.Skip(9).Take(2).ToArray(), p.Skip(11).ToArray(), new byte[] { 0xFF })));
                    break;
                case 0x0300: // connection_disconnect
                    Send(Packet(0, 3, 0, p[0], 0, 0));
                    connected = null;
                    Send(Packet(0x80, 3, 4, p[0], 0x16, 0x02));
                    break;
                // The same two groups come back whatever handle range and UUID the command
                // carries. A real dongle reports the groups that the connected device holds.
                case 0x0401: // attclient_read_by_group_type
                    Send(Packet(0, 4, 1, p[0], 0, 0));
                    Send(Packet(0x80, 4, 2, Join(new byte[] { p[0], 0x01, 0x00, 0x07, 0x00, 2, 0x00, 0x18 })));
                    Send(Packet(0x80, 4, 2, Join(new byte[] { p[0], 0x10, 0x00, 0x20, 0x00, 16 }, Device.ServiceUUID)));
                    Send(Packet(0x80, 4, 1, p[0], 0, 0, 0xFF, 0xFF));
                    break;
                case 0x0403: // attclient_find_information
                    Send(Packet(0, 4, 3, p[0], 0, 0));
                    foreach (KeyValuePair<ushort, byte[]> attribute in Device.Attributes.Where(a => a.Key >= BitConverter.ToUInt16(p, 1) && a.Key <= BitConverter.ToUInt16(p, 3)))
                        Send(Packet(0x80, 4, 4, Join(new[] { p[0] }, BitConverter.GetBytes(attribute.Key), new[] { (byte)attribute.Value.Length }, attribute.Value)));
                    Send(Packet(0x80, 4, 1, p[0], 0, 0, p[3], p[4]));
                    break;
                case 0x0405: // attclient_attribute_write
                    Send(Packet(0, 4, 5, p[0], 0, 0));
                    Send(Packet(0x80, 4, 1, p[0], 0, 0, p[1], p[2]));
                    if (connected != null && BitConverter.ToUInt16(p, 1) == Device.TxHandle)
                        connected.Write(p.Skip(4).Take(p[3]).ToArray());
                    break;
                default:
                    Console.Error.WriteLine("dongle stand-in: command {0}/{1} not handled", cls, id);
                    break;
            }
        }

        /// <summary>A device's reply: attribute value notifications on RX, spaced like a radio.</summary>
        private void Notify(Device device, List<byte[]> notifications)
        {
            int delay = 40;
            foreach (byte[] value in notifications)
            {
                if (device == connected)
                    delayed.Add(Tuple.Create(delay, Packet(0x80, 4, 5, Join(new byte[] { ConnectionHandle }, BitConverter.GetBytes(Device.RxHandle), new byte[] { 1, (byte)value.Length }, value))));
                delay = 150;
            }
        }

        private void ScanLoop()
        {
            while (true)
            {
                Thread.Sleep(250);
                if (!scanning)
                    continue;
                foreach (Device device in devices)
                {
                    byte[] name = System.Text.Encoding.UTF8.GetBytes(device.Name);
                    byte[] data = Join(new byte[] { 2, 0x01, 0x06, (byte)(name.Length + 1), 0x09 }, name);
                    sbyte rssi = (sbyte)(device.RSSI + random.Next(-2, 3));
                    Send(Packet(0x80, 6, 0, Join(new byte[] { (byte)rssi, 0 }, device.Address, new byte[] { 0, 0xFF, (byte)data.Length }, data)));
                }
            }
        }

        private void Send(byte[] bytes)
        {
            lock (output)
            {
                output.Write(bytes, 0, bytes.Length);
                output.Flush();
            }
        }

        public static byte[] Join(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        private static byte[] Packet(byte type, byte cls, byte id, params byte[] payload)
        {
            return Join(new[] { (byte)(type | (payload.Length >> 8)), (byte)payload.Length, cls, id }, payload);
        }
    }
}
