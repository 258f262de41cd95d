/*
 * Decodes the car descriptor block, a revision byte followed by a fixed-width ASCII name, from
 * either an unencrypted HEX image or an encrypted firmware's descriptor bytes. For an unencrypted
 * image, the factory lets HeaderParser.ParseDescription check the header at Address and return the
 * revision, then slices that revision's DataSize bytes. For an encrypted file, it takes the bytes
 * from the parser's descriptor data and requires their length to equal DataSize exactly.
 * ParseSelective picks between the two, and ParseData applies the same checks to a raw array but
 * returns null on failure.
 */
using System;
using HexLib;
using HexLib.Binary;

namespace MelvoTo
{
    public class CarDescriptorInfo
    {
        /// <summary>
        /// Used as the width of the name field read by the revision 0 parser.
        /// </summary>
        public const int MaxNameLength = 17;
        public byte Revision { get; protected internal set; }
        public String Name { get; protected internal set; }
    }

    /* If this structure is changed, Header Parsers shoud be changed too */
    public abstract class CarDescriptorInfoParser
    {
        public abstract byte Revision { get; }
        public abstract int DataSize { get; }
        /// <summary>
        /// Keeps the exact array passed to ParseData, alongside the decoded Info.
        /// </summary>
        public byte[] Data { get; protected set; }
        protected abstract void parseData(byte[] data);

        public CarDescriptorInfo Info { get; set; }

        /// <summary>
        /// Stores the raw bytes and creates a new Info before the subclass decodes, so the two
        /// always belong to the same parse.
        /// </summary>
        public void ParseData(byte[] data)
        {
            Data = data;
            Info = new CarDescriptorInfo();
            parseData(data);
        }
    }

    public class CarDescriptorInfoParserRev0 : CarDescriptorInfoParser
    {
        public override byte Revision { get { return 0; } }
        /// <summary>
        /// 22 bytes, of which the name takes 17, starting one byte after the revision.
        /// </summary>
        public override int DataSize { get { return 22; } }
        public CarDescriptorInfoParserRev0() : base()
        { }
        protected override void parseData(byte[] data)
        {
            // Decoding starts at the header's revision offset, not at 0, so any bytes before
            // HeaderParser.RevisionPos are left to HeaderParser.
            int pos = HeaderParser.RevisionPos;
            Info.Revision = data[pos];
            pos++;
            // Always reads MaxNameLength bytes, then trims surrounding whitespace so a padded name
            // comes back without its padding.
            Info.Name = BinUtils.GetASCIIString(data, pos, CarDescriptorInfo.MaxNameLength).Trim();
        }
    }

    public static class CarDescriptorInfoFactory
    {
        public const byte MaxSupportedRevision = 0;
        public const uint Address = 0x0800C100;

        /// <summary>
        /// Throws ArgumentException for an invalid or encrypted input, a failed conversion or a
        /// short slice; the revision check is delegated to HeaderParser.ParseDescription with
        /// MaxSupportedRevision.
        /// </summary>
        public static CarDescriptorInfoParser ParseOriginalFile(IntelHexParser parser)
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

        /// <summary>
        /// Only accepts encrypted firmware. The descriptor bytes come from the parser itself rather
        /// than from a flash address, so a length mismatch is the only size check.
        /// </summary>
        public static CarDescriptorInfoParser ParseEncryptedFile(IntelHexParser parser)
        {
            if (!parser.IsEncriptedFirmware)
                throw new ArgumentException("Firmware file is not encrypted");

            var data = parser.GetDescriptorData();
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
        /// Callers that don't know whether the file is encrypted use this to pick the matching
        /// path.
        /// </summary>
        public static CarDescriptorInfoParser ParseSelective(IntelHexParser parser)
        {
            if (parser.IsEncriptedFirmware)
                return ParseEncryptedFile(parser);
            return ParseOriginalFile(parser);
        }

        /// <summary>
        /// Null data, an unsupported revision or a wrong length all end in the catch and return
        /// null.
        /// </summary>
        public static CarDescriptorInfo ParseData(byte[] data)
        {
            try
            {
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
            catch
            {
                return null;
            }
        }

        private static CarDescriptorInfoParser ParserForRevision(byte revision)
        {
            switch (revision)
            {
                case 0: return new CarDescriptorInfoParserRev0();

                default: 
                    throw new ArgumentException(string.Format(
						"Parser not implemented dor revision: {0}", 
						revision.ToString()));
            }
        }
    }
}
