using Bled112Transport;

namespace SoldaTo
{
    public enum WizardPage
    {
        PageControl,
        PageFlashing,
        PageBleDeviceError,
        PagwSettingsCSDI
    }

    public enum FlasherLogicStage
    {
        JumpToBootloader,
        EraseFlash,
        WriteData,
        WriteCRC,
        Reboot,
    }

    public enum FlasherLogicFinishReason
    {
        Error,
        Cancel,
        Success
    }

    public delegate void LogDelegate(string data, bool clearLog = false);
}
