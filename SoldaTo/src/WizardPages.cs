/*
 * Lists the wizard's page identifiers and declares the log-writing delegate, whose clearLog
 * defaults to false.
 */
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

    public delegate void LogDelegate(string data, bool clearLog = false);
}
