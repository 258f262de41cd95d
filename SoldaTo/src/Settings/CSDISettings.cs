/*
 * Holds the decoded device settings; the setters are internal, so only code in this assembly can
 * change them.
 */
namespace SoldaTo.Settings
{
    public class CSDISettings
    {
        public byte Revision { get; internal set; }
        public bool SlaveMode { get; internal set; }
        public bool ESB { get; internal set; }
        public bool AdditionalParam { get; internal set; }

        internal CSDISettings() { }
    }
}
