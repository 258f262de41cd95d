namespace SoldaTo.Settings
{
    public interface ISettingsControl
    {
        void SetupPraser(SettingsParser parser);
        void UpdateUI();
        void UpdateParser();
    }
}
