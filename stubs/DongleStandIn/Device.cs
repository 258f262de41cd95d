/*
 * Part of the dongle stand-in: the BLE devices it reaches, each with its own state. A device takes
 * the IGLARF frames written to its TX characteristic and answers each command from that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bled112Transport;
using CuckooStuffingLib;
using HexLib.CRC;

namespace DongleStandIn
{
    /// <summary>
    /// Devices.Create builds four Device objects. Each device collects the bytes written to it
    /// until a frame closes, unstuffs the frame, and answers the command from its own fields:
    /// versions, description, state, flash writes kept in a byte dictionary, a CRC-16 over a flash
    /// range in which unwritten bytes count as 0xFF, and reads and writes of its Settings bytes.
    /// The Bootloader flag decides whether some commands get an answer at all, and FullReset clears
    /// it only after the last WriteCRC matched. Replies are stuffed, wrapped in zero bytes, and
    /// handed to Notify in chunks of at most 20 bytes, so Notify must be set before a device gets a
    /// command it answers.
    /// </summary>
    public static class Devices
    {
        public static List<Device> Create()
        {
            return new List<Device>
            {
                new Device("Pribezo 104233", 0x01, -60, new DateTime(2026, 12, 18), "Alarm", new byte[] { 2, 1 }),
                new Device("CS-DI", 0x02, -75, new DateTime(2026, 11, 2), "CSDI", new byte[] { 1, 4 }) { Settings = new byte[] { 0, 1, 2, 1 } },
                new Device("CS-DI", 0x03, -85, new DateTime(2026, 10, 5), "CSDI", new byte[] { 1, 4 }) { Bootloader = true },
                new Device("Phone 7", 0x04, -50, new DateTime(2026, 1, 1), "Phone", new byte[] { 3, 0 }),
            };
        }
    }

    public sealed class Device
    {
        public const ushort TxHandle = 0x12;
        public const ushort RxHandle = 0x14;
        public const ushort ConfigHandle = 0x15;

        public static readonly byte[] ServiceUUID = UUID.ServiceUUID;

        /// <summary>The UART service's attributes: handle and type.</summary>
        public static readonly SortedDictionary<ushort, byte[]> Attributes = new SortedDictionary<ushort, byte[]>
        {
            { 0x10, new byte[] { 0x00, 0x28 } },
            { 0x11, new byte[] { 0x03, 0x28 } },
            { TxHandle, UUID.TxCharacteristicUUID },
            { 0x13, new byte[] { 0x03, 0x28 } },
            { RxHandle, UUID.RxCharacteristicUUID },
            { ConfigHandle, UUID.InitCharacteristicUUID },
        };

        private const byte Android = 4;

        public string Name { get; private set; }
        public byte[] Address { get; private set; }
        public sbyte RSSI { get; private set; }
        public bool Bootloader { get; set; }
        public byte[] Settings { get; set; }
        public Action<Device, List<byte[]>> Notify { get; set; }

        private readonly DateTime stmVersion;
        private readonly string description;
        private readonly byte[] nrfVersion;
        private readonly byte[] minFlasherVersion = { 0, 1, 0, 0 };
        private readonly byte[] bootloaderVersion = { 0, 1, 0, 2 };
        private readonly Dictionary<uint, byte> flash = new Dictionary<uint, byte>();
        private StuffedRepliesDecoder frame = new StuffedRepliesDecoder();
        private bool flashChecked;
        private ushort writeCommands;
        private byte[] lastCRC = new byte[4];

        public Device(string name, byte id, sbyte rssi, DateTime stmVersion, string description, byte[] nrfVersion)
        {
            Name = name;
            Address = new byte[] { id, 0x22, 0x11, 0x80, 0x07, 0x00 };
            RSSI = rssi;
            this.stmVersion = stmVersion;
            this.description = description;
            this.nrfVersion = new byte[] { 0, nrfVersion[0], 0, nrfVersion[1] };
        }

        /// <summary>Bytes written to TX: a zero closes a frame, which is unstuffed and answered.</summary>
        public void Write(byte[] data)
        {
            if (!frame.ParseData(data))
                return;
            byte[] command = frame.UnstuffedData;
            frame = new StuffedRepliesDecoder();
            if (command.Length >= 3)
                Answer(command[1], (IGLARFCommandType)command[2], command.Skip(3).ToArray());
        }

        private void Answer(byte node, IGLARFCommandType type, byte[] p)
        {
            byte[] reply = Reply(type, p);
            if (reply == null)
                return;
            byte[] stuffed = CuckooStuff.Stuff(Dongle.Join(new[] { node, Android, (byte)type }, reply));
            byte[] framed = Dongle.Join(new byte[] { 0 }, stuffed, new byte[] { 0 });
            Notify(this, Enumerable.Range(0, (framed.Length + 19) / 20).Select(i => framed.Skip(i * 20).Take(20).ToArray()).ToList());
        }

        /// <summary>The reply's payload after the header; null when the device does not answer.</summary>
        private byte[] Reply(IGLARFCommandType type, byte[] p)
        {
            switch (type)
            {
                case IGLARFCommandType.GetVersion:
                    if (p[0] == (byte)IGLARFGetVersionCommandTarget.STMFirmware)
                        return Bootloader ? null : new byte[] { p[0], 0, Bcd(stmVersion.Year - 2010), Bcd(stmVersion.Month), Bcd(stmVersion.Day) };
                    return Dongle.Join(new[] { p[0] }, p[0] == (byte)IGLARFGetVersionCommandTarget.NRFFirmware ? nrfVersion : bootloaderVersion);
                case IGLARFCommandType.GetDescription:
                    return Bootloader ? null : Dongle.Join(new[] { (byte)description.Length }, System.Text.Encoding.ASCII.GetBytes(description));
                case IGLARFCommandType.GetState:
                    return new byte[] { (byte)(Bootloader ? 1 : 0), 1 };
                case IGLARFCommandType.JumpToBootloader:
                    Bootloader = true;
                    return new byte[0];
                case IGLARFCommandType.EraseFlash:
                    if (Bootloader)
                    {
                        flash.Clear();
                        flashChecked = false;
                        writeCommands = 0;
                    }
                    return new[] { (byte)(Bootloader ? 1 : 0) };
                case IGLARFCommandType.WriteFlash:
                    uint address = HexLib.BinUtils.UInt32FromByteArray(p, 0);
                    for (int i = 0; i < p[4] && 5 + i < p.Length; i++)
                        flash[address + (uint)i] = p[5 + i];
                    writeCommands++;
                    return HexLib.BinUtils.toByteArray(writeCommands);
                case IGLARFCommandType.WriteCRC:
                    uint start = HexLib.BinUtils.UInt32FromByteArray(p, 0);
                    uint end = HexLib.BinUtils.UInt32FromByteArray(p, 4);
                    byte[] image = new byte[end - start + 1];
                    for (uint a = start; a <= end; a++)
                        image[a - start] = flash.ContainsKey(a) ? flash[a] : (byte)0xFF;
                    ushort calculated = CRCCalculator.CRC16(image);
                    flashChecked = HexLib.BinUtils.UInt16FromByteArray(p, 8) == calculated;
                    lastCRC = Dongle.Join(p.Skip(8).Take(2).ToArray(), HexLib.BinUtils.toByteArray(calculated));
                    return lastCRC;
                case IGLARFCommandType.CheckCRC:
                    return lastCRC;
                case IGLARFCommandType.FullReset:
                    if (flashChecked)
                        Bootloader = false;
                    return new byte[0];
                case IGLARFCommandType.STMReset:
                    return new byte[0];
                case IGLARFCommandType.SetProtocolVersion:
                    return minFlasherVersion;
                case IGLARFCommandType.ReadSection:
                    if (Settings == null || Bootloader)
                        return null;
                    return Settings.Skip(HexLib.BinUtils.UInt16FromByteArray(p, 1)).Take(p[3]).ToArray();
                case IGLARFCommandType.WriteSection:
                    if (Settings == null || Bootloader)
                        return null;
                    Array.Copy(p, 4, Settings, HexLib.BinUtils.UInt16FromByteArray(p, 1), p[3]);
                    return new byte[] { 1 };
            }
            return null;
        }

        private static byte Bcd(int value)
        {
            return (byte)(value / 10 * 16 + value % 10);
        }
    }
}
