/*
 * Reads and writes the bootloader description block kept at a fixed flash address in a firmware
 * image. BootloaderInfoFactory turns an Intel HEX parser into a binary image and reads the one
 * byte at Address as the structure revision. It then picks the parser for that revision, slices
 * exactly that parser's DataSize bytes and has it fill a fresh BootloaderInfo. The same parser can
 * turn the filled info back into bytes with Data(). FromData runs the revision and size checks on
 * a raw array and returns null instead of throwing.
 */
using System;
using System.Text;
using HexLib;
using HexLib.Binary;

namespace MelvoTo
{
	/// <summary>
	/// Holds the decoded block; setters other than FlashingTime are protected internal, so outside
	/// this assembly only the parsers' output fills them.
	/// </summary>
	public class BootloaderInfo
	{
        public byte Revision { get; protected internal set;}
		public NumericVersion Version { get; protected internal set; }
		public FlashingDateTime FlashingTime { get; set; }
		public uint Baudrate { get; protected internal set; }

        internal BootloaderInfo()
        { }
	}

    public abstract class BootloaderInfoParser
    {
        public abstract byte Revision{ get; }
        public abstract int DataSize { get; }
        protected abstract void parseData(byte[] data);
        public BootloaderInfo Info {get; set;}

        /// <summary>
        /// Info is replaced with a new object before the subclass hook runs, so a reused parser
        /// never keeps fields from an earlier parse.
        /// </summary>
        public void ParseData(byte[] data)
        {
            Info = new BootloaderInfo();
            parseData(data);
        }

        /// <summary>
        /// Serializes whatever Info currently holds, so Info must be set first, by ParseData or by
        /// assignment.
        /// </summary>
        public abstract byte[] Data();
    }

    public class BootloaderInfoParserRev0 : BootloaderInfoParser
    {
        public override byte Revision { get { return 0; } }
        /// <summary>
        /// 27 bytes in all: the revision byte, the numeric version, the 18-byte flashing time and
        /// the 4-byte baudrate.
        /// </summary>
        public override int DataSize { get { return 27; } }
        internal BootloaderInfoParserRev0()
        { }

        protected override void parseData(byte[] data)
        {
            int pos = 0;
            Info.Revision = data[pos];
            pos++;
            // pos is 1 at this point, so the fixed offset 1 is the same as pos.
            Info.Version = NumericVersion.FromHexData(data, 1, NumericVersion.DataSize);
            pos += NumericVersion.DataSize;
            // FromByteArray returns null when the 18 characters don't match its pattern, so
            // FlashingTime may be null after a parse.
            Info.FlashingTime = FlashingDateTime.FromByteArray(data, pos);
            pos += FlashingDateTime.DataSize;
            // BitConverter reads the four bytes in host byte order.
            Info.Baudrate = BitConverter.ToUInt32(data, pos);
        }

        public override byte[] Data()
        {
            int pos = 0;
            byte[] data = new byte[DataSize];
            // Each SetDataEx result is stored in pos and used as the offset of the next field, so
            // the write order here must match the read order in parseData.
            pos = data.SetDataEx(pos, Info.Revision);
            pos = data.SetDataEx(pos, Info.Version.toByteArray());
            pos = data.SetDataEx(pos, Info.FlashingTime.toByteArray());
            pos = data.SetDataEx(pos, BitConverter.GetBytes(Info.Baudrate));
            return data;
        }
    }

    public static class BootloaderInfoFactory
    {

        public const byte MaxSupportedRevision = 0;
        public const uint Address = 0x08002C00;



        /// <summary>
        /// Throws ArgumentException at the first failed step. The revision byte is read on its own
        /// first because the length of the full slice depends on which parser it selects.
        /// </summary>
        public static BootloaderInfoParser ParseOriginalFile(IntelHexParser parser)
        {
            if (!parser.Valid || parser.IsEncriptedFirmware)
                throw new ArgumentException("Input file is not valid HEX file (or encrypted)");

            var binaries = IntelHexBinaries.FromIntelHexParser(parser);
            if (binaries == null)
                throw new ArgumentException("Can't convert HEX to binaries");

            byte[] revisionData;
            if (!binaries.GetBinarySlice(Address, 1, out revisionData))
                throw new ArgumentException("Can't get structure revision data");

            // Any revision other than 0 makes ParserForRevision throw, so there is no separate
            // MaxSupportedRevision check on this path.
            var parserInstance = ParserForRevision(revisionData[0]);

            byte[] data;
            if (!binaries.GetBinarySlice(Address, parserInstance.DataSize, out data))
                throw new ArgumentException("Can't get description structure data");

            parserInstance.ParseData(data);
            return parserInstance;
        }

        public static BootloaderInfo FromData(byte[] data)
        {
            try {
                if (data == null || data.Length == 0)
                    throw new ArgumentException("Can't get structure revision data");
                byte revision = data[0];
                // Checked before the size, so a revision above 0 fails here rather than in
                // ParserForRevision; either way the catch turns it into null.
                if (revision > MaxSupportedRevision)
                    throw new ArgumentException(string.Format(
                        "Invalid structure revision: {0}",
                        revision.ToString()));

                var parserInstance = ParserForRevision(revision);
                // The length must be exactly DataSize: a 28-byte array for revision 0 is rejected,
                // not truncated.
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

        /// <summary>
        /// Maps a revision byte to a new parser instance, so each call returns an object with its
        /// own Info.
        /// </summary>
        private static BootloaderInfoParser ParserForRevision(byte revision)
        {
            switch (revision)
            {
                case 0: return new BootloaderInfoParserRev0();

                default:
                    throw new ArgumentException(string.Format(
                        "Parser not implemented for revision: {0}",
                        revision.ToString()));
            }
        }
    }
}
