/*
 * Connects a Bluegiga dongle on a serial port to device discovery. Received bytes are fed one at a
 * time to BGLib, which raises scan-response events. Each new advertiser whose name passes
 * DeviceNameChecker is queued in WaitingForAnalyzeDevices and mirrored in
 * WaitingForAnalyzeDevicesCopy. StartScanning clears the lists, starts a worker task and sends a
 * GAP discover command. The worker takes queued devices one at a time, connects, finds the UART
 * service and reads version details through IGLARFClient. StopScanning cancels the worker. A
 * continuation then sends GAP end procedure (unless the port failed), clears DiscoveryMode and
 * raises DiscoveryTaskFinishedEvent.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.IO.Ports;
using Bluegiga;

using MelvoTo;

namespace Bled112Transport
{
    public sealed class BLEManagerPortErrorEventArgs : EventArgs
    {
        public String ErrorMessage { get; private set; }

        public BLEManagerPortErrorEventArgs(String message)
        {
            ErrorMessage = message;
        }
    }

    /// <summary>
    /// SerialPortError is true when the scan could not be shut down or ended because of a port
    /// failure.
    /// </summary>
    public sealed class BLEManagerDiscoveryTaskFinishedEventArgs : EventArgs
    {
        public bool SerialPortError { get; private set; }

        public BLEManagerDiscoveryTaskFinishedEventArgs(bool serialPortError)
        {
            SerialPortError = serialPortError;
        }

        public BLEManagerDiscoveryTaskFinishedEventArgs()
            : this(false)
        {
            ;
        }
    }

    public sealed class BLEManager
    {
        public BGLib BGLib { get; private set; }

        public SerialPort Port { get; private set; }

        public event EventHandler<BLEDeviceEventArgs> DeviceFoundEvent;

        /// <summary>
        /// A public delegate field rather than an event, so outside code can also replace or invoke
        /// it.
        /// </summary>
        public EventHandler<BLEManagerDiscoveryTaskFinishedEventArgs> DiscoveryTaskFinishedEvent;

        private readonly object _DiscoveryModeLocker = new object();

        bool _DiscoveryMode;
        /// <summary>
        /// Read by the serial event thread, the worker and the continuation, so every access goes
        /// through the monitor.
        /// </summary>
        public bool DiscoveryMode
        {
            get
            {
                bool lockTaken = false;
                bool output;
                try
                {
                    Monitor.Enter(_DiscoveryModeLocker, ref lockTaken);
                    output = _DiscoveryMode;
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(_DiscoveryModeLocker);
                }
                
                return output;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(_DiscoveryModeLocker, ref lockTaken);
                    _DiscoveryMode = value;
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(_DiscoveryModeLocker);
                }
            }
        }

        /// <summary>
        /// Taken by the scan handler and by the worker whenever it changes CurrentDevice or the
        /// copy list, so a device is never seen as unknown while it moves from the queue to
        /// analysis.
        /// </summary>
        public readonly Object DevicesLockObject = new Object();

        public BLEDeviceBlockingList WaitingForAnalyzeDevices { get; private set; }

        /// <summary>
        /// Used only for duplicate checks in the scan handler. The worker removes a device from it
        /// at the moment it takes that device from the queue.
        /// </summary>
        public BLEDeviceList WaitingForAnalyzeDevicesCopy { get; private set; }

        public BLEDeviceList DiscoveredDevices { get; private set; }
        public BLEDeviceList DiscardedDevices { get; private set; }
        public BLEDeviceList ProcessedWithErrorDevices { get; private set; }

        /// <summary>
        /// The device under analysis. It is compared in the scan handler so that its own scan
        /// responses do not queue it again.
        /// </summary>
        BLEDevice CurrentDevice { get; set; }

        public MelvoTo.NumericVersion FlasherVersion { get; private set; }

        CancellationTokenSource DiscoveryCancel { get; set; }

        public Task DiscoveryLogicTask { get; private set; }

        public Task DiscoveryFinishTask { get; private set; }

        /// <summary>
        /// Filled by the worker from DiscoverService and read by the finishing continuation to
        /// choose between a port-error finish and a normal finish.
        /// </summary>
        private BLEServiceEnumerator.ErrorType DiscoveryError;

        public BLEManager(MelvoTo.NumericVersion flasherVersion, String portName = "")
        {
            BGLib = new BGLib();
            BGLib.BLEEventGAPScanResponse += new Bluegiga.BLE.Events.GAP.ScanResponseEventHandler(GAPScanResponseEvent);
            Port = new SerialPort();
            // An empty name leaves SerialPort's default port name in place.
            if (portName != "")
            {
                Port.PortName = portName;
            }
            // 115200 baud, 8 data bits, no parity, one stop bit, with RTS/CTS flow control.
            Port.Handshake = Handshake.RequestToSend;
            Port.BaudRate = 115200;
            Port.DataBits = 8;
            Port.StopBits = StopBits.One;
            Port.Parity = Parity.None;
            Port.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);
            DiscoveryMode = false;
            WaitingForAnalyzeDevices = new BLEDeviceBlockingList();
            WaitingForAnalyzeDevicesCopy = new BLEDeviceList();
            DiscoveredDevices = new BLEDeviceList();
            DiscardedDevices = new BLEDeviceList();
            ProcessedWithErrorDevices = new BLEDeviceList();
            FlasherVersion = flasherVersion;
        }

        /// <summary>
        /// Any exception from the write, such as a closed port, becomes false.
        /// </summary>
        public Boolean SendCommand(Byte[] command)
        {
            try
            {
                BGLib.SendCommand(Port, command);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True means only that the hello command was written, not that the dongle replied.
        /// </summary>
        public Boolean PingDevice()
        {
            return SendCommand(BGLib.BLECommandSystemHello());
        }

        public Boolean StartScanning()
        {
            if (DiscoveryMode)
            {
                return false;
            }
            else if (!Port.IsOpen)
            {
                return false;
            }

            // DiscoveredDevices is kept, so devices found earlier are not analyzed again and keep
            // getting RSSI and name updates.
            WaitingForAnalyzeDevicesCopy.Clear();
            WaitingForAnalyzeDevices.ClearWithEvents();
            DiscardedDevices.ClearWithEvents();
            ProcessedWithErrorDevices.ClearWithEvents();

            // Must be true before the worker runs, because the worker and the requeue handler both
            // check it.
            DiscoveryMode = true;
            DiscoveryError = BLEServiceEnumerator.ErrorType.NoError;
            // A fresh source each run, since a cancelled CancellationTokenSource cannot be reset.
            DiscoveryCancel = new CancellationTokenSource();
            DiscoveryLogicTask = new Task(()=>DiscoveryImplementation());
            // Runs after the worker exits by cancellation or by a port-error return. After a port
            // error it skips end procedure and reports SerialPortError true. Otherwise it reports
            // true only if end procedure could not be sent.
            DiscoveryFinishTask = DiscoveryLogicTask.ContinueWith((t)=>
                {
                    if (DiscoveryError == BLEServiceEnumerator.ErrorType.PortError)
                    {
                        DiscoveryMode = false;
                        DiscoveryTaskFinishedEvent.SafeInvoke(this,new BLEManagerDiscoveryTaskFinishedEventArgs(true));
                        return;
                    }

                    Boolean res = SendCommand(BGLib.BLECommandGAPEndProcedure());

                    DiscoveryMode = false;

                    DiscoveryTaskFinishedEvent.SafeInvoke(this,new BLEManagerDiscoveryTaskFinishedEventArgs(!res));
                });
            DiscoveryLogicTask.Start();

            // If this send fails, the already started worker is cancelled, so the continuation
            // still runs and raises the finished event.
            if (SendCommand(BGLib.BLECommandGAPDiscover(2)))
            {
                return true;
            }

            DiscoveryCancel.Cancel();
            return false;
        }

        /// <summary>
        /// Only signals cancellation. The worker sees it in Take, so a device already being
        /// analyzed is finished first, and cleanup happens in the continuation.
        /// </summary>
        public void StopScanning()
        {
            if (Port.IsOpen && DiscoveryMode)
            {
                DiscoveryCancel.Cancel();
            }
        }

        public Boolean AttachSerialPort()
        {
            return AttachSerialPort(Port.PortName);
        }

        /// <summary>
        /// The port is closed before renaming, because SerialPort rejects a PortName change while
        /// open. On failure it returns false, possibly with the port left closed.
        /// </summary>
        public Boolean AttachSerialPort(String portName)
        {
            try
            {
                if (Port.IsOpen)
                {
                    Port.Close();
                }

                Port.PortName = portName;
                Port.Open();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on SerialPort's event thread. Every byte currently buffered is read and parsed in
        /// order, and BGLib raises its events from these Parse calls.
        /// </summary>
        void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            if (Port == null)
                return;

            Byte[] data = new Byte[Port.BytesToRead];
            Port.Read(data, 0, data.Length);

            for (int i = 0; i < data.Length; i++)
            {
                BGLib.Parse(data[i]);
            }
        }

        /// <summary>
        /// Known addresses, whether queued, discovered, discarded or under analysis, fall through
        /// the empty branches and are ignored here.
        /// </summary>
        void GAPScanResponseEvent(object sender, Bluegiga.BLE.Events.GAP.ScanResponseEventArgs e)
        {
            lock (DevicesLockObject)
            {
                if (WaitingForAnalyzeDevicesCopy.Exists(e.sender))
                {
                    ;
                }
                else if (DiscoveredDevices.Exists(e.sender))
                {
                    ;
                }
                else if (DiscardedDevices.Exists(e.sender))
                {
                    ;
                }
                else
                {
                    if ((CurrentDevice != null) && (CurrentDevice.CompareAddress(e.sender)))
                    {
                        ;
                    }
                    else
                    {
                        // новое

                        string devicename = BLEScanResponseDataParser.GetDeviceName(e.data);

                        // This constructor call receives the RSSI from the scan response and the
                        // manager itself.
                        BLEDevice device = new BLEDevice(e.sender, devicename, e.rssi, this);

                        //Начало анализа имени устройства
                        if(!DeviceNameChecker.computeDeviceName(device))
                        {
                            DiscardedDevices.Add(device);
                            return;
                        }
                        //Конец анализа

                        device.DeviceAppearedEvent += (d, arg) =>
                                                          {
                                                              if (DiscoveryMode)
                                                              {
                                                                  WaitingForAnalyzeDevices.Add(device);
                                                              }
                                                          };

                        WaitingForAnalyzeDevicesCopy.Add(device);
                        // The copy is added first, under the same lock, so the next response from
                        // this address is already treated as known.
                        WaitingForAnalyzeDevices.Add(device);
                    }
                }
            }

            // Outside the lock. For devices already discovered, every scan response refreshes the
            // RSSI, and the name is overwritten whenever the parsed name differs.
            BLEDevice exist_device = DiscoveredDevices.FindByAddress(e.sender);

            if (exist_device != null)
            {
                exist_device.UpdateRSSI(e.rssi);

                string devicename = BLEScanResponseDataParser.GetDeviceName(e.data);

                if (!exist_device.Name.Equals(devicename))
                {
                    exist_device.Name = devicename;
                }
            }
        }

        void DiscoveryImplementation()
        {
            while (!WaitingForAnalyzeDevices.Items.IsCompleted)
            {
                BLEDevice waitDevice;
                try
                {
                    // Blocks until a device is queued. Cancellation throws
                    // OperationCanceledException, which ends the loop.
                    waitDevice = WaitingForAnalyzeDevices.Items.Take(DiscoveryCancel.Token);

                    bool lockTaken = false;
                    try
                    {
                        Monitor.Enter(DevicesLockObject, ref lockTaken);

                        CurrentDevice = waitDevice;
                        WaitingForAnalyzeDevicesCopy.Items.Remove(waitDevice);
                    }
                    finally
                    {
                        if (lockTaken)
                            Monitor.Exit(DevicesLockObject);
                    }
                }
                catch (OperationCanceledException)
                {
                    break;
                }

                CurrentDevice.Connect(10, 60, 100, 0);

                // A device whose service was found earlier skips enumeration and DeviceFoundEvent
                // and only has its information read again.
                if (CurrentDevice.ServiceDescovered)
                {
                    CurrentDevice.InitUART();

                    IGLARFClient client = new IGLARFClient(CurrentDevice, FlasherVersion, 200, 50);
                    ReadDeviceInfo(client);
                }
                else if (CurrentDevice.DiscoverService(out DiscoveryError))
                {
                    DeviceFoundEvent.SafeInvoke(this, new BLEDeviceEventArgs(CurrentDevice));

                    CurrentDevice.InitUART();

                    IGLARFClient client = new IGLARFClient(CurrentDevice, FlasherVersion, 200, 50);
                    ReadDeviceInfo(client);
                }
                else
                {
                    // A port failure ends the worker at once, without disconnecting and with
                    // CurrentDevice still set. The continuation then reports SerialPortError.
                    if (DiscoveryError == BLEServiceEnumerator.ErrorType.PortError)
                    {
                        return;
                    }

                    // A disconnect during discovery gets one retry: the first time the device is
                    // recorded and requeued, the second time it is discarded. Timeouts, and runs
                    // that end without finding the service, are discarded directly.
                    if (DiscoveryError == BLEServiceEnumerator.ErrorType.DisconnectError)
                    {
                        if (!ProcessedWithErrorDevices.Exists(CurrentDevice))
                        {
                            ProcessedWithErrorDevices.Add(CurrentDevice);
                            WaitingForAnalyzeDevices.Add(CurrentDevice);
                        }
                        else
                        {
                            DiscardedDevices.Add(CurrentDevice);
                        }
                    }
                    else
                    {
                        DiscardedDevices.Add(CurrentDevice);
                    }
                }

                CurrentDevice.Disconnect();

                {
                    bool lockTaken = false;
                    try
                    {
                        Monitor.Enter(DevicesLockObject, ref lockTaken);
                        CurrentDevice = null;
                    }
                    finally
                    {
                        if (lockTaken)
                            Monitor.Exit(DevicesLockObject);                    
                    }
                }

                // When the queue is empty and scanning is still on, discovery is started again. If
                // that send fails, the failure is recorded as a port error and the worker stops.
                if (WaitingForAnalyzeDevices.Items.Count == 0)
                {
                    if (DiscoveryMode)
                    {
                        if (!SendCommand(BGLib.BLECommandGAPDiscover(2)))
                        {
                            DiscoveryError = BLEServiceEnumerator.ErrorType.PortError;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queries the device in a fixed order with 50 ms pauses between requests: protocol
        /// version, then nRF version, then STM version or device state. Each answer is stored on
        /// client.Device only if its query succeeded.
        /// </summary>
        private void ReadDeviceInfo(IGLARFClient client)
        {
            STMFirmwareVersion stmVersion = null;

            NumericVersion minSupportedVersion;
            if (client.SetProtocolVersion(FlasherVersion,out minSupportedVersion))
            {
                client.Device.MinSupportedFlasherVersion = minSupportedVersion;
            }
            TaskUtils.Delay(50).Wait();

            NumericVersion nrfVersion;
            if (client.GetNRFVersion(out nrfVersion))
            {
                client.Device.NRFVersion = nrfVersion;
            }
            TaskUtils.Delay(50).Wait();


            if (client.GetSTMVersion(out stmVersion))
            {
                client.Device.InformationReceived = true;

                client.Device.FirmwareDescription = stmVersion.ToString();

                TaskUtils.Delay(50).Wait();

                string description;
                if (client.GetDescription(out description) && (description != String.Empty))
                {
                    // For example, description text "X" and an STM version printing as "1.2" give
                    // "X 1.2".
                    client.Device.FirmwareDescription = String.Format("{0} {1}", description,stmVersion);
                }

            }
            else
            {
                Boolean bootloader;
                Boolean canReflash;

                // Reached only when the STM version query fails. If the state is read but the
                // device is not in bootloader mode, FirmwareDescription is left unchanged.
                if (client.GetState(out bootloader, out canReflash))
                {
                    client.Device.InformationReceived = true;

                    if (bootloader)
                    {
                        client.Device.BootloaderMode = true;

                        client.Device.FirmwareDescription = "bootloader";
                    }
                }
                else
                {
                    client.Device.FirmwareDescription = "n/a";
                }
            }
        }
    }

    /// <summary>
    /// Walks advertising data as length-prefixed records: a length byte L, a type byte, then L-1
    /// data bytes. It returns the first record of type 0x09, the Bluetooth Complete Local Name, as
    /// UTF-8. For example, {02,01,06,05,09,'A','B','C','D'} skips the flags record, moves i from 0
    /// to 3, then reads 4 bytes from index 5 and returns "ABCD".
    /// </summary>
    public static class BLEScanResponseDataParser
    {
        const Byte NameAttributeFlag = 0x09;
        public static String GetDeviceName(Byte[] data)
        {
            if (data.Length == 0) return "";
            int i = 0;
            while (i < data.Length)
            {
                int attr_len = data[i];
                // A record that runs past the end of the data, or a length byte with no type byte
                // after it, makes the whole result empty.
                if (i + attr_len + 1 > data.Length || i + 1 >= data.Length)
                {
                    return "";
                }

                if (data[i + 1] == NameAttributeFlag)
                {
                    byte[] str = data.Skip(i + 2).Take(attr_len - 1).ToArray();
                    try
                    {
                        return System.Text.Encoding.UTF8.GetString(str, 0, str.Length);                    
                    }
                    catch (Exception)
                    {
                        return "";
                    }
                }


                // Skips the length byte plus L bytes to reach the next record's length byte.
                i += attr_len + 1;
            }

            return "";
        }
    }
}
