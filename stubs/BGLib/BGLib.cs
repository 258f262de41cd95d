/*
 * Stand-in for Bluegiga's BGLib (the BLED112 dongle's BGAPI library; no registry serves it), with
 * only the members that Bled112Transport calls. The BLECommand* methods build BGAPI command
 * packets, SendCommand writes them to the serial port, and Parse assembles the incoming bytes into
 * packets and raises the events below with their fields. Under Mono, whose SerialPort never raises
 * DataReceived, the first SendCommand on a port starts a watcher that raises it while bytes wait.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using Bluegiga.BLE.Events.ATTClient;
using Bluegiga.BLE.Events.Connection;
using Bluegiga.BLE.Events.GAP;

namespace Bluegiga
{
    public class BGLib
    {
        public event ScanResponseEventHandler BLEEventGAPScanResponse;
        public event StatusEventHandler BLEEventConnectionStatus;
        public event DisconnectedEventHandler BLEEventConnectionDisconnected;
        public event AttributeValueEventHandler BLEEventATTClientAttributeValue;
        public event ProcedureCompletedEventHandler BLEEventATTClientProcedureCompleted;
        public event GroupFoundEventHandler BLEEventATTClientGroupFound;
        public event FindInformationFoundEventHandler BLEEventATTClientFindInformationFound;

        private readonly List<byte> packet = new List<byte>();
        private static readonly HashSet<SerialPort> watchedPorts = new HashSet<SerialPort>();

        public void SendCommand(SerialPort port, byte[] command)
        {
            port.Write(command, 0, command.Length);
            if (Type.GetType("Mono.Runtime") != null)
                WatchPort(port);
        }

        public void Parse(byte ch)
        {
            packet.Add(ch);
            if (packet.Count < 4 || packet.Count < 4 + (((packet[0] & 0x07) << 8) | packet[1]))
                return;
            byte[] p = packet.ToArray();
            packet.Clear();
            // Only event packets, with the high bit set and the four bits below it clear, reach
            // RaiseEvent; responses to commands are dropped. Bluegiga's BGLib raises a BLEResponse
            // event for those.
            if ((p[0] & 0x80) != 0 && (p[0] & 0x78) == 0)
                RaiseEvent(p[2], p[3], new Reader(p));
        }

        private void RaiseEvent(byte cls, byte id, Reader r)
        {
            // Seven event kinds are handled here, and any other event is dropped without notice.
            // The library has an event for each BGAPI event.
            switch ((cls << 8) | id)
            {
                case 0x0300:
                    if (BLEEventConnectionStatus != null)
                        BLEEventConnectionStatus(this, new StatusEventArgs(r.U8(), r.U8(), r.Bytes(6), r.U8(), r.U16(), r.U16(), r.U16(), r.U8()));
                    break;
                case 0x0304:
                    if (BLEEventConnectionDisconnected != null)
                        BLEEventConnectionDisconnected(this, new DisconnectedEventArgs(r.U8(), r.U16()));
                    break;
                case 0x0401:
                    if (BLEEventATTClientProcedureCompleted != null)
                        BLEEventATTClientProcedureCompleted(this, new ProcedureCompletedEventArgs(r.U8(), r.U16(), r.U16()));
                    break;
                case 0x0402:
                    if (BLEEventATTClientGroupFound != null)
                        BLEEventATTClientGroupFound(this, new GroupFoundEventArgs(r.U8(), r.U16(), r.U16(), r.Array()));
                    break;
                case 0x0404:
                    if (BLEEventATTClientFindInformationFound != null)
                        BLEEventATTClientFindInformationFound(this, new FindInformationFoundEventArgs(r.U8(), r.U16(), r.Array()));
                    break;
                case 0x0405:
                    if (BLEEventATTClientAttributeValue != null)
                        BLEEventATTClientAttributeValue(this, new AttributeValueEventArgs(r.U8(), r.U16(), r.U8(), r.Array()));
                    break;
                case 0x0600:
                    if (BLEEventGAPScanResponse != null)
                        BLEEventGAPScanResponse(this, new ScanResponseEventArgs((sbyte)r.U8(), r.U8(), r.Bytes(6), r.U8(), r.U8(), r.Array()));
                    break;
            }
        }

        public byte[] BLECommandSystemHello() { return Command(0, 1); }
        public byte[] BLECommandGAPDiscover(byte mode) { return Command(6, 2, mode); }
        public byte[] BLECommandGAPEndProcedure() { return Command(6, 4); }

        public byte[] BLECommandGAPConnectDirect(byte[] address, byte addr_type, UInt16 conn_interval_min, UInt16 conn_interval_max, UInt16 timeout, UInt16 latency)
        {
            var payload = new List<byte>(address);
            payload.Add(addr_type);
            foreach (UInt16 value in new[] { conn_interval_min, conn_interval_max, timeout, latency })
                payload.AddRange(BitConverter.GetBytes(value));
            return Command(6, 3, payload.ToArray());
        }

        public byte[] BLECommandConnectionDisconnect(byte connection) { return Command(3, 0, connection); }

        public byte[] BLECommandATTClientReadByGroupType(byte connection, UInt16 start, UInt16 end, byte[] uuid)
        {
            return Command(4, 1, Join(new[] { connection }, BitConverter.GetBytes(start), BitConverter.GetBytes(end), new[] { (byte)uuid.Length }, uuid));
        }

        public byte[] BLECommandATTClientFindInformation(byte connection, UInt16 start, UInt16 end)
        {
            return Command(4, 3, Join(new[] { connection }, BitConverter.GetBytes(start), BitConverter.GetBytes(end)));
        }

        public byte[] BLECommandATTClientReadByHandle(byte connection, UInt16 chrhandle)
        {
            return Command(4, 4, Join(new[] { connection }, BitConverter.GetBytes(chrhandle)));
        }

        public byte[] BLECommandATTClientAttributeWrite(byte connection, UInt16 atthandle, byte[] data)
        {
            return Command(4, 5, Join(new[] { connection }, BitConverter.GetBytes(atthandle), new[] { (byte)data.Length }, data));
        }

        public byte[] BLECommandATTClientWriteCommand(byte connection, UInt16 atthandle, byte[] data)
        {
            return Command(4, 6, Join(new[] { connection }, BitConverter.GetBytes(atthandle), new[] { (byte)data.Length }, data));
        }

        private static byte[] Join(params byte[][] parts)
        {
            var all = new List<byte>();
            foreach (byte[] part in parts)
                all.AddRange(part);
            return all.ToArray();
        }

        private static byte[] Command(byte cls, byte id, params byte[] payload)
        {
            return Join(new[] { (byte)((payload.Length >> 8) & 0x07), (byte)payload.Length, cls, id }, payload);
        }

        private static void WatchPort(SerialPort port)
        {
            lock (watchedPorts)
            {
                if (!watchedPorts.Add(port))
                    return;
            }
            MethodInfo raise = typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(SerialDataReceivedEventArgs) }, null);
            object args = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { SerialData.Chars }, null);
            var watcher = new Thread(() =>
            {
                while (true)
                {
                    try
                    {
                        if (port.IsOpen && port.BytesToRead > 0)
                        {
                            raise.Invoke(port, new[] { args });
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    Thread.Sleep(2);
                }
            });
            watcher.IsBackground = true;
            watcher.Start();
        }

        private sealed class Reader
        {
            private readonly byte[] data;
            private int pos = 4;

            public Reader(byte[] data) { this.data = data; }

            public byte U8() { return data[pos++]; }

            public UInt16 U16()
            {
                pos += 2;
                return BitConverter.ToUInt16(data, pos - 2);
            }

            public byte[] Bytes(int count)
            {
                byte[] result = new byte[count];
                Buffer.BlockCopy(data, pos, result, 0, count);
                pos += count;
                return result;
            }

            public byte[] Array() { return Bytes(U8()); }
        }
    }
}

namespace Bluegiga.BLE.Events.GAP
{
    public class ScanResponseEventArgs : global::System.EventArgs
    {
        public readonly sbyte rssi;
        public readonly byte packet_type;
        public readonly byte[] sender;
        public readonly byte address_type;
        public readonly byte bond;
        public readonly byte[] data;

        public ScanResponseEventArgs(sbyte rssi, byte packet_type, byte[] sender, byte address_type, byte bond, byte[] data)
        {
            this.rssi = rssi;
            this.packet_type = packet_type;
            this.sender = sender;
            this.address_type = address_type;
            this.bond = bond;
            this.data = data;
        }
    }
}

namespace Bluegiga.BLE.Events.Connection
{
    public class StatusEventArgs : global::System.EventArgs
    {
        public readonly byte connection;
        public readonly byte flags;
        public readonly byte[] address;
        public readonly byte address_type;
        public readonly UInt16 conn_interval;
        public readonly UInt16 timeout;
        public readonly UInt16 latency;
        public readonly byte bonding;

        public StatusEventArgs(byte connection, byte flags, byte[] address, byte address_type, UInt16 conn_interval, UInt16 timeout, UInt16 latency, byte bonding)
        {
            this.connection = connection;
            this.flags = flags;
            this.address = address;
            this.address_type = address_type;
            this.conn_interval = conn_interval;
            this.timeout = timeout;
            this.latency = latency;
            this.bonding = bonding;
        }
    }

    public class DisconnectedEventArgs : global::System.EventArgs
    {
        public readonly byte connection;
        public readonly UInt16 reason;

        public DisconnectedEventArgs(byte connection, UInt16 reason)
        {
            this.connection = connection;
            this.reason = reason;
        }
    }
}

namespace Bluegiga.BLE.Events.ATTClient
{
    public class ProcedureCompletedEventArgs : global::System.EventArgs
    {
        public readonly byte connection;
        public readonly UInt16 result;
        public readonly UInt16 chrhandle;

        public ProcedureCompletedEventArgs(byte connection, UInt16 result, UInt16 chrhandle)
        {
            this.connection = connection;
            this.result = result;
            this.chrhandle = chrhandle;
        }
    }

    public class GroupFoundEventArgs : global::System.EventArgs
    {
        public readonly byte connection;
        public readonly UInt16 start;
        public readonly UInt16 end;
        public readonly byte[] uuid;

        public GroupFoundEventArgs(byte connection, UInt16 start, UInt16 end, byte[] uuid)
        {
            this.connection = connection;
            this.start = start;
            this.end = end;
            this.uuid = uuid;
        }
    }

    public class FindInformationFoundEventArgs : global::System.EventArgs
    {
        public readonly byte connection;
        public readonly UInt16 chrhandle;
        public readonly byte[] uuid;

        public FindInformationFoundEventArgs(byte connection, UInt16 chrhandle, byte[] uuid)
        {
            this.connection = connection;
            this.chrhandle = chrhandle;
            this.uuid = uuid;
        }
    }

    public class AttributeValueEventArgs : global::System.EventArgs
    {
        public readonly byte connection;
        public readonly UInt16 atthandle;
        public readonly byte type;
        public readonly byte[] value;

        public AttributeValueEventArgs(byte connection, UInt16 atthandle, byte type, byte[] value)
        {
            this.connection = connection;
            this.atthandle = atthandle;
            this.type = type;
            this.value = value;
        }
    }
}
