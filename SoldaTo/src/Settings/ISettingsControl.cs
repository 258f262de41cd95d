/*
 * A settings panel binds a parser, then copies values either way.
 */
namespace SoldaTo.Settings
{
    public interface ISettingsControl
    {
        void SetupParser(SettingsParser parser);
        void UpdateUI();
        void UpdateParser();
    }
}
