/*
 * Reads and writes the NRF firmware description, which is split into a public section at
 * PublicSectionAddress and a private section 0x100 bytes above it. The factory reads the revision
 * byte at the public address, picks a revision parser and slices both sections at that parser's
 * sizes. NRFInfoParser.ParseData then fills a new NRFFirmwareInfo from the public section and,
 * when one is given, the private section. Revision 0 keeps the secret code in the public section
 * and has no private data, while revision 1 moves it to the private section and adds device type,
 * flags and count fields. PublicData and PrivateData write the sections back in the same layouts.
 */
using System;
using System.Text;
using HexLib;
using HexLib.Binary;

namespace MelvoTo
{
	/// <summary>
	/// Depending on the revision, SecretCode comes from the public or the private section; revision
	/// 0 fills the newer fields with fixed defaults.
	/// </summary>
	public class NRFFirmwareInfo
	{
	    public byte Revision { get; protected internal set; }
		public StringInfo Name { get; set; }
		public StringInfo OpenCode { get; set; }
		public NumericVersion Version { get; protected internal set; }
		public FlashingDateTime FlashingTime { get; set; }
		public NumericVersion MinPCVersion { get; protected internal set; }
	    public DeviceType DeviceType { get; set; }
        public UInt32 Flags { get; set; }
        public byte MaxPhonesCount { get; set; }
        public byte MaxTagsCount { get; set; }
        public StringInfo SecretCode { get; set; }

        internal NRFFirmwareInfo()
        { }
	}

    public abstract class NRFInfoParser
    {
        public abstract byte Revision { get; }
        public abstract int PublicSectionSize { get; }
        public abstract int PrivateSectionSize { get; }
        protected abstract void ParsePublicSection(byte[] publicSection);
        protected abstract void ParsePrivateSection(byte[] privateSection);
        public NRFFirmwareInfo Info { get; set; }

        /// <summary>
        /// Info.Revision comes from the parser's own constant, not from the data. A null
        /// privateSection skips the private decode, leaving SecretCode unset for revision 1.
        /// </summary>
        public void ParseData(byte[] publicSection, byte[] privateSection)
        {
            Info = new NRFFirmwareInfo();
            Info.Revision = Revision;
            ParsePublicSection(publicSection);
            if (privateSection != null)
                 ParsePrivateSection(privateSection);
        }

        public abstract byte[] PublicData();
        public abstract byte[] PrivateData();
    }

    public class NRFinfoParserRev0 : NRFInfoParser
    {
        public override byte Revision { get { return 0; } }
        /// <summary>
        /// 78 public bytes and no private section, because the secret code lives in the public
        /// section.
        /// </summary>
        public override int PublicSectionSize { get { return 78; } }
        public override int PrivateSectionSize { get { return 0; } }
        internal NRFinfoParserRev0()
        { }

        protected override void ParsePublicSection(byte[] data)
        {
            // Starts at 1 to skip the revision byte; its value is already known from the parser
            // type.
            int pos = 1;
            Info.Name = StringInfo.FromByteArray(data, pos);
            pos += StringInfo.DataSize;
            Info.OpenCode = StringInfo.FromByteArray(data, pos);
            pos += StringInfo.DataSize;
            // Revision 0 is the only layout that reads the secret code from the public section.
            Info.SecretCode = StringInfo.FromByteArray(data, pos);
            pos += StringInfo.DataSize;
            Info.Version = NumericVersion.FromHexData(data, pos, NumericVersion.DataSize);
            pos += NumericVersion.DataSize;
            Info.FlashingTime = FlashingDateTime.FromByteArray(data, pos);
            pos += FlashingDateTime.DataSize;
            Info.MinPCVersion = NumericVersion.FromHexData(data, pos, NumericVersion.DataSize);
            // Revision 0 has none of these fields, so they get fixed defaults: PRIBEZO, no flags,
            // one phone and no tags.
            Info.DeviceType = DeviceType.PRIBEZO;
            Info.Flags = 0;
            Info.MaxPhonesCount = 1;
            Info.MaxTagsCount = 0;
        }

        protected override void ParsePrivateSection(byte[] data)
        {}

        public override byte[] PublicData()
        {
            int pos = 0;
		    byte[] data = new byte[PublicSectionSize];
            pos = data.SetDataEx(pos, Info.Revision);
            pos = data.SetDataEx(pos, Info.Name.toByteArray());
            // These fields are written with an explicit width, StringInfo.DataSize or
            // FlashingDateTime.DataSize, so the field that follows keeps its fixed offset.
            pos = data.SetDataExNullable(pos, Info.OpenCode.toByteArray(), StringInfo.DataSize);
            pos = data.SetDataExNullable(pos, Info.SecretCode.toByteArray(), StringInfo.DataSize);
            pos = data.SetDataEx(pos, Info.Version.toByteArray());
            pos = data.SetDataExNullable(pos, Info.FlashingTime.toByteArray(), FlashingDateTime.DataSize);
            pos = data.SetDataEx(pos, Info.MinPCVersion.toByteArray());
			return data;
        }

        /// <summary>
        /// Revision 0 has no private section, so this is empty.
        /// </summary>
        public override byte[] PrivateData()
        { return new byte[0]; }
    }

	public class NRFinfoParserRev1 : NRFInfoParser
	{
        public override byte Revision { get { return 1; } }
        public override int PublicSectionSize { get { return 68; } }
        /// <summary>
        /// The 17-byte private section holds only the secret code.
        /// </summary>
        public override int PrivateSectionSize { get { return 17; } }
	    internal NRFinfoParserRev1()
        {}

        protected override void ParsePublicSection(byte[] data)
        {
            int pos = 1;
            Info.Name = StringInfo.FromByteArray(data, pos);
            pos += StringInfo.DataSize;
            Info.OpenCode = StringInfo.FromByteArray(data, pos);
            pos += StringInfo.DataSize;
            Info.Version = NumericVersion.FromHexData(data, pos, NumericVersion.DataSize);
            pos += NumericVersion.DataSize;
            Info.FlashingTime = FlashingDateTime.FromByteArray(data, pos);
            pos += FlashingDateTime.DataSize;
            Info.MinPCVersion = NumericVersion.FromHexData(data, pos, NumericVersion.DataSize);
            pos += NumericVersion.DataSize;
            // The byte is cast straight to DeviceType, so any value 0-255 is accepted.
            Info.DeviceType = (DeviceType)data[pos];
            pos++;
            // Flags take four bytes in host byte order, followed by one byte each for the phone
            // and tag counts.
            Info.Flags = BitConverter.ToUInt32(data, pos);
            pos+=4;
            Info.MaxPhonesCount = data[pos];
            pos++;
            Info.MaxTagsCount = data[pos];
        }

        protected override void ParsePrivateSection(byte[] data)
        {
            // The secret code starts at offset 0 of the private section.
            Info.SecretCode = StringInfo.FromByteArray(data, 0);
        }

		public override byte[] PublicData ()
		{
		    int pos = 0;
		    byte[] data = new byte[PublicSectionSize];
            pos = data.SetDataEx(pos, Info.Revision);
            pos = data.SetDataEx(pos, Info.Name.toByteArray());
            // Unlike revision 0, the secret code is left out here and written by PrivateData
            // instead.
            pos = data.SetDataEx(pos, Info.OpenCode.toByteArray());
            pos = data.SetDataEx(pos, Info.Version.toByteArray());
            pos = data.SetDataEx(pos, Info.FlashingTime.toByteArray());
            pos = data.SetDataEx(pos, Info.MinPCVersion.toByteArray());
            pos = data.SetDataEx(pos, (byte)Info.DeviceType);
            pos = data.SetDataEx(pos, BitConverter.GetBytes(Info.Flags));
            pos = data.SetDataEx(pos, Info.MaxPhonesCount);
            pos = data.SetDataEx(pos, Info.MaxTagsCount);
            return data;
		}

        public override byte[] PrivateData()
        {
            return Info.SecretCode.toByteArray();            
        }
	}

    public class NRFFirmwareInfoFactory
    {

        public const byte MaxSupportedRevision = 1;
        public const uint PublicSectionAddress = 0x1F800;//0x20000 - 2 * 1024;
        /// <summary>
        /// Private section sits 0x100 (256) bytes above the public section.
        /// </summary>
        public const uint PrivateSectionAddress = 0x1F900;



        /// <summary>
        /// Every failed step throws ArgumentException. The revision byte is read alone first
        /// because both slice lengths depend on the parser it selects.
        /// </summary>
        public static NRFInfoParser ParseOriginalFile(IntelHexParser parser)
        {
            if (!parser.Valid || parser.IsEncriptedFirmware)
                throw new ArgumentException("Input file is not valid HEX file (or encrypted)");

            var binaries = IntelHexBinaries.FromIntelHexParser(parser);
            if (binaries == null)
                throw new ArgumentException("Can't convert HEX to binaries");

            byte[] revisionData;
            if (!binaries.GetBinarySlice(PublicSectionAddress, 1, out revisionData))
                throw new ArgumentException("Can't get structure revision data");

            var parserInstance = ParserForRevision(revisionData[0]);

            byte[] publicSection;
            if (!binaries.GetBinarySlice(PublicSectionAddress, parserInstance.PublicSectionSize, out publicSection))
                throw new ArgumentException("Can't get public description structure data");

            byte[] privateSection;
            // For revision 0, this requests a zero-length slice at the private address.
            if (!binaries.GetBinarySlice(PrivateSectionAddress, parserInstance.PrivateSectionSize, out privateSection))
                throw new ArgumentException("Can't get private description structure data");            

            parserInstance.ParseData(publicSection, privateSection);
            return parserInstance;
        }

        /// <summary>
        /// Revisions 0 and 1 have parsers; any other byte throws.
        /// </summary>
        private static NRFInfoParser ParserForRevision(byte revision)
        {
            switch (revision)
            {
                case 0: return new NRFinfoParserRev0();
                case 1: return new NRFinfoParserRev1();

                default:
					throw new ArgumentException(string.Format(
						"Parser not implemented for revision: {0}", 
						revision.ToString()));
            }
        }
    }
}
