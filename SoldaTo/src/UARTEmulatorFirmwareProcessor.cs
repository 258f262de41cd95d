/*
 * Turns an Intel HEX firmware image into device packets. Each data record becomes a write-flash
 * command, encoded by UARTEmulatorCommandEncoder and split by HexLib.BinUtils.SplitByteList using
 * maximumPacketLength. Commands keeps one entry per record, in record order.
 */
using System.Collections.Generic;
using HexLib;
using Bled112Transport;
using HexLib.Binary;

namespace SoldaTo
{
    public class UARTEmulatorFirmwareProcessor
    {
        public IntelHexBinaries FirmwareBinaries { get; private set; }
        public IGLARFNode Destanation { get; private set; }

        public List<Command> Commands { get; private set; }
        public List<byte[]> PlainPackets { get; private set; }

        public UARTEmulatorFirmwareProcessor(
            IGLARFNode destanation, IntelHexBinaries firmwareBinaries, byte maximumPacketLength)
        {
            FirmwareBinaries = firmwareBinaries;
            Destanation = destanation;

            Commands = new List<Command>();
            PlainPackets = new List<byte[]>();

            foreach (var record in firmwareBinaries.Records)
            {
                var command = new Command(destanation, record, maximumPacketLength);
                Commands.Add(command);
                // AddRange keeps each command's packets together, so sending PlainPackets in order
                // replays every command whole.
                PlainPackets.AddRange(command.Packets);
            }
        }

        public class Command
        {
            public List<byte[]> Packets { get; private set; }
            public byte[] Data { get; private set; }

            public Command(IGLARFNode destanation, IntelHexBinaryDataRecord record, byte maximumPacketLength)
            {
                // The command carries the record's address, its declared data length and its data
                // bytes.
                Data = UARTEmulatorCommandEncoder.Encode(
                        new IGLARFWriteFlashCommand(record.Address, record.DeclaredDataLength, record.Data) );

                Packets = HexLib.BinUtils.SplitByteList(Data, maximumPacketLength);
            }
        }
    }
}
