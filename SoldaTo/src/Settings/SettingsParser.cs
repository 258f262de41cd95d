/*
 * Converts between a device's raw settings bytes and typed values, with one concrete parser for
 * each layout revision. ParserForRevision picks the class for a revision byte and returns null for
 * any revision it lacks. Rev0 handles a 4-byte layout: the revision byte followed by three flags.
 */
namespace SoldaTo.Settings
{
    public abstract class SettingsParser
    {
        public abstract byte Revision { get; }

        public abstract int DataSize { get; } 
        public abstract byte[] Data { get; }

        public abstract void ParseData(byte[] data);
    }

    public abstract class CSDISettingsParser : SettingsParser
    {
        public const byte MaxSupportedRevision = 0;

        public CSDISettings Info { get; set; }

        /// <summary>
        /// Every parser starts with a fresh CSDISettings, with all flags false and revision 0.
        /// </summary>
        internal CSDISettingsParser() : base() 
        {
            Info = new CSDISettings();
        }

        public static CSDISettingsParser ParserForRevision(byte revision)
        {
            switch (revision)
            {
                case 0: return new CSDISettingsParserRev0();
            }
            return null;
        }
    }

    public class CSDISettingsParserRev0 : CSDISettingsParser
    {
        public override byte Revision { get { return 0; } }
        public override int DataSize { get { return 4; } }

        internal CSDISettingsParserRev0() : base() { }
        
        public override byte[] Data
        {
            get
            {
                var data = new byte[DataSize];
                data[0] = Revision;
                // Flags encode true as 1 and false as 2; for example, slave mode, no ESB and
                // additional on give {0, 1, 2, 1}.
                data[1] = (byte)(Info.SlaveMode ? 1 : 2);
                data[2] = (byte)(Info.ESB ? 1 : 2);
                data[3] = (byte)(Info.AdditionalParam ? 1 : 2);
                return data;
            }
        }

        public override void ParseData(byte[] data)
        {
            Info.Revision = data[0];
            // Decoding treats any byte other than 1 as false, so both 0 and 2 read back as off.
            Info.SlaveMode = (data[1] == 1);
            Info.ESB = (data[2] == 1);
            Info.AdditionalParam = (data[3] == 1);
        }
    }
}
