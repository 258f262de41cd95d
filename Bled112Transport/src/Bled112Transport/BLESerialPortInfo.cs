/*
 * Finds serial ports that belong to the dongle. It walks the USB device entries in the Windows
 * registry, matches each FriendlyName against DeviceFrendlyNames, and keeps only ports whose
 * Device Parameters\PortName is currently reported by SerialPort.GetPortNames.
 * DetectFirstFreeBluetoothDevice then tries to open each candidate exclusively through CreateFile
 * and returns the first one that opens, telling apart "no dongle present" from "every dongle in
 * use".
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32.SafeHandles;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Bled112Transport
{
    public sealed class BLESerialPortInfo
    {
        /// <summary>
        /// Matched as case-sensitive substrings of the registry FriendlyName.
        /// </summary>
        static readonly string[] DeviceFrendlyNames = new string[] 
        { 
            "Bluegiga Bluetooth Low Energy"
        };

        /// <summary>
        /// Returns a SafeFileHandle, so a successfully opened port handle can be released with
        /// Close.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern SafeFileHandle CreateFile(
          String lpFileName,
          Int32 dwDesiredAccess,
          Int32 dwShareMode,
          IntPtr securityAttrs,
          Int32 dwCreationDisposition,
          Int32 dwFlagsAndAttributes,
          IntPtr hTemplateFile);

        public string Name { get; private set; }
        public string Description { get; private set; }

        public BLESerialPortInfo(string name, string description )
        {
            this.Name = name;
            this.Description = description;
        }

        /// <summary>
        /// Lets lists bound to these objects display the friendly name.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// The registry layout is Enum\USB\&lt;vendor and product id&gt;\&lt;instance&gt;, with the
        /// COM name under the instance's Device Parameters key.
        /// </summary>
        public static List<BLESerialPortInfo> GetPorts()
        {
            List<BLESerialPortInfo> resultInformation = new List<BLESerialPortInfo>();
            string[] portsFromSerial = SerialPort.GetPortNames();

            RegistryKey usbBaseKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\", false);

            foreach (var vendorAndProductId in usbBaseKey.GetSubKeyNames())
            {
                var usbKey = usbBaseKey.OpenSubKey(vendorAndProductId, false);
                foreach (var instance in usbKey.GetSubKeyNames())
                {
                    var instanceKey = usbKey.OpenSubKey(instance, false);

                    // Each value's presence is checked before GetValue, so missing entries are
                    // skipped instead of producing null.
                    if (instanceKey.GetValueNames().Contains("FriendlyName"))
                    {
                        string frendlyName = instanceKey.GetValue("FriendlyName").ToString();

                        foreach (string name in DeviceFrendlyNames)
                        {
                            if (frendlyName.Contains(name))
                            {
                                //если существует раздел реестра 'Device Parameters' и в нём содержится 
                                //запись "PortName", которая находится среди портов в системе
                                if (instanceKey.GetSubKeyNames().Contains("Device Parameters")) 
                                {
                                    RegistryKey portKey = instanceKey.OpenSubKey("Device Parameters", false);

                                    if (portKey.GetValueNames().Contains("PortName"))
                                    {
                                        string portName = portKey.GetValue("PortName").ToString();
                                        // Keeps only ports the system reports right now, dropping
                                        // registry entries for dongles that are not attached.
                                        if (portsFromSerial.Contains(portName))
                                        {
                                            resultInformation.Add(new BLESerialPortInfo(portName, frendlyName));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return resultInformation;
        }

        public enum DetectFirstFreeBluetoothDeviceResult
        {
            DongleDetected,
            DongleNotFound,
            DongleIsBusy,
            UndefinedResult
        }

        /// <summary>
        /// Returns null with DongleNotFound when no candidate exists, or with DongleIsBusy when
        /// every candidate failed to open. UndefinedResult is never produced here.
        /// </summary>
        public static BLESerialPortInfo DetectFirstFreeBluetoothDevice(out DetectFirstFreeBluetoothDeviceResult result)
        {
            List<BLESerialPortInfo> ports = GetPorts();

            if (ports.Count == 0)
            {
                result = DetectFirstFreeBluetoothDeviceResult.DongleNotFound;
                return null;
            }

            int GENERIC_WRITE = unchecked((int)0x40000000);
            int GENERIC_READ = unchecked((int)0x80000000);
            int OPEN_EXISTING = 3;
            int FILE_FLAG_OVERLAPPED = 0x40000000;

            foreach (BLESerialPortInfo info in ports)
            {
                // Share mode 0 asks for exclusive access, so a port already held by another
                // process gives an invalid handle. The \\.\ prefix opens the port through the
                // Win32 device namespace.
                SafeFileHandle handle = CreateFile(@"\\.\" + info.Name, GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, FILE_FLAG_OVERLAPPED, IntPtr.Zero);

                if (handle.IsInvalid)
                {
                    handle.Close();
                    continue;
                }

                // Closed right away so the port is free for a later SerialPort.Open.
                handle.Close();

                result = DetectFirstFreeBluetoothDeviceResult.DongleDetected;
                return info;
            }

            result = DetectFirstFreeBluetoothDeviceResult.DongleIsBusy;
            return null;
        }

    }
}
