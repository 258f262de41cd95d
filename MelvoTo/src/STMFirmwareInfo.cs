/*
 * Decodes the STM firmware metadata block: memory size, firmware version, minimum flasher and NRF
 * versions, the pin and settings page addresses, and, from revision 1 on, device type and flags.
 * For an unencrypted HEX image, the factory has HeaderParser.ParseDescription validate the header
 * at Address and return the revision, then slices that revision's DataSize bytes. For an encrypted
 * file, it uses the parser's metainformation bytes and requires their length to equal DataSize
 * exactly. The chosen revision parser stores the raw bytes and fills a new STMFirmwareInfo.
 * FromData applies the same checks to a raw array and returns null on failure.
 */
using System;
using HexLib;
using HexLib.Binary;

namespace MelvoTo
{
    public class STMFirmwareInfo
    {
        public byte Revision { get; protected internal set; }
        public ushort MemorySize { get; protected internal set; }
        public STMFirmwareVersion Version { get; protected internal set; }
        public NumericVersion FlasherMinVersion { get; protected internal set; }
        public NumericVersion NRFMinVersion { get; protected internal set; }
        public UInt32 PinPageAddress { get; protected internal set; }
        public UInt32 SettingsPageAddress { get; protected internal set; }
        public DeviceType DeviceType { get; protected internal set; }
        public UInt32 Flags { get; protected internal set; }

        internal STMFirmwareInfo()
        { }
    }

    /// <summary>
    /// Data keeps the raw bytes that Info was decoded from.
    /// </summary>
    public abstract class STMInfoParser
    {
        public abstract byte Revision { get; }
        public abstract int DataSize { get; }
        public byte[] Data {get; protected set;}
        protected abstract void parseData(byte[] data);

        public STMFirmwareInfo Info { get; set; }

        /// <summary>
        /// Stores the raw bytes and creates a new Info before the subclass decodes.
        /// </summary>
        public void ParseData(byte[] data)
        {
            Data = data;
            Info = new STMFirmwareInfo();
            parseData(data);
        }
        
    }

    public class STMinfoParserRev0 : STMInfoParser
    {
        public override byte Revision { get { return 0; } }
        /// <summary>
        /// Revision 0 is 27 bytes and ends with the settings page address.
        /// </summary>
        public override int DataSize { get { return 27; } }
        internal STMinfoParserRev0()
        { }

        protected override void parseData(byte[] data)
        {
            // Decoding starts at the header's revision offset; bytes before it are HeaderParser's
            // concern.
            int pos = HeaderParser.RevisionPos;
            Info.Revision = data[pos];
            pos++;
            // Multi-byte integers in this block are read with BitConverter, in host byte order.
            Info.MemorySize = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // STMFirmwareVersion has its own fixed size, which advances pos.
            Info.Version = STMFirmwareVersion.FromHexData(data, pos);
            pos += STMFirmwareVersion.DataSize;
            Info.FlasherMinVersion = NumericVersion.FromHexData(data, pos, NumericVersion.DataSize);
            pos += NumericVersion.DataSize;
            Info.NRFMinVersion = NumericVersion.FromHexData(data, pos, NumericVersion.DataSize);
            pos += NumericVersion.DataSize;
            Info.PinPageAddress = BitConverter.ToUInt32(data, pos);
            pos += 4;
            Info.SettingsPageAddress = BitConverter.ToUInt32(data, pos);
            // Revision 0 has no device type or flags, so they default to PRIBEZO and 0.
            Info.DeviceType = DeviceType.PRIBEZO;
            Info.Flags = 0;
        }
    }

    public class STMinfoParserRev1 : STMInfoParser
    {
        public override byte Revision { get { return 1; } }
        /// <summary>
        /// 32 = the 27 bytes of revision 0 + 1 device-type byte + 4 flag bytes.
        /// </summary>
        public override int DataSize { get { return 32; } }
        internal STMinfoParserRev1()
        { }

        protected override void parseData(byte[] data)
        {
            int pos = HeaderParser.RevisionPos;
            Info.Revision = data[pos];
            pos++;
            Info.MemorySize = BitConverter.ToUInt16(data, pos);
            pos += 2;
            Info.Version = STMFirmwareVersion.FromHexData(data, pos);
            pos += STMFirmwareVersion.DataSize;
            Info.FlasherMinVersion = NumericVersion.FromHexData(data, pos, NumericVersion.DataSize);
            pos += NumericVersion.DataSize;
            Info.NRFMinVersion = NumericVersion.FromHexData(data, pos, NumericVersion.DataSize);
            pos += NumericVersion.DataSize;
            Info.PinPageAddress = BitConverter.ToUInt32(data, pos);
            pos += 4;
            Info.SettingsPageAddress = BitConverter.ToUInt32(data, pos);
            pos += 4;
            // Any byte value is cast straight to DeviceType.
            Info.DeviceType = (DeviceType)data[pos];
            pos ++;
            Info.Flags = BitConverter.ToUInt32(data, pos);
        }
    }

    public static class STMFirmwareInfoFactory
    {

        public const byte MaxSupportedRevision = 1;
        public const uint Address = 0x08003500;



        /// <summary>
        /// Throws ArgumentException for an invalid or encrypted input, a failed conversion or a
        /// short slice; the revision limit is enforced inside HeaderParser.ParseDescription.
        /// </summary>
        public static STMInfoParser ParseOriginalFile(IntelHexParser parser)
        {
            if (!parser.Valid || parser.IsEncriptedFirmware)
                throw new ArgumentException("Input file is not valid HEX file (or encrypted)");

            var binaries = IntelHexBinaries.FromIntelHexParser(parser);
            if (binaries == null)
                throw new ArgumentException("Can't convert HEX to binaries");

            byte revision = HeaderParser.ParseDescription(MaxSupportedRevision, Address, binaries);

            var parserInstance = ParserForRevision(revision);
            byte[] data;
            if (!binaries.GetBinarySlice(Address, parserInstance.DataSize, out data))
                throw new ArgumentException("Can't get description structure data");

            parserInstance.ParseData(data);
            return parserInstance;
        }

        public static STMInfoParser ParseEncryptedFile(IntelHexParser parser)
        {
            if (!parser.IsEncriptedFirmware)
                throw new ArgumentException("Firmware file is not encrypted");

            // For encrypted firmware, the block comes from the parser's metainformation rather
            // than from Address, so the exact length check below is the only size check.
            var data = parser.GetMetainformationData();
            byte revision = HeaderParser.ParseHeader(MaxSupportedRevision, data);

            var parserInstance = ParserForRevision(revision);
            if (data.Length != parserInstance.DataSize)
                throw new ArgumentException(string.Format(
                    "Invalid structure data size ({0} instead of {1})",
                    data.Length.ToString(),
                    parserInstance.DataSize.ToString()));

            parserInstance.ParseData(data);
            return parserInstance;
        }

        /// <summary>
        /// Routes by the encryption flag, so callers can pass either kind of file.
        /// </summary>
        public static STMInfoParser ParseSelective(IntelHexParser parser)
        {
            if (parser.IsEncriptedFirmware)
                return ParseEncryptedFile(parser);
            return ParseOriginalFile(parser);
        }

        /// <summary>
        /// Null data, an unsupported revision or a length other than 27 or 32 (by revision) all end
        /// in the catch and return null.
        /// </summary>
        public static STMFirmwareInfo FromData(byte[] data)
        {
            try {
                byte revision = HeaderParser.ParseHeader(MaxSupportedRevision, data);

                var parserInstance = ParserForRevision(revision);
                if (data.Length != parserInstance.DataSize)
                    throw new ArgumentException(string.Format(
                        "Invalid structure data size ({0} instead of {1})",
                        data.Length.ToString(),
                        parserInstance.DataSize.ToString()));

                parserInstance.ParseData(data);
                return parserInstance.Info;
            }
            catch {
                return null;
            }

        }

        private static STMInfoParser ParserForRevision(byte revision)
        {
            switch (revision)
            {
                case 0: return new STMinfoParserRev0();
                case 1: return new STMinfoParserRev1();

                default:
                    throw new ArgumentException(string.Format(
						"Parser not implemented for revision: {0}", 
						revision.ToString()));
            }
        }
    }
}
