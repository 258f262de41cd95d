/*
 * Lists every device type the application accepts; SettingsSupport.Types is the narrower list of
 * types with a settings editor.
 */
using MelvoTo;

namespace SoldaTo
{
    public static class SupportedDevices
    {
        public static readonly DeviceType[] Types = {
            DeviceType.PRIBEZO,
            DeviceType.PSBoot,
            DeviceType.GLAR,
            DeviceType.PSS,
            DeviceType.PSU,
            DeviceType.CSDI,
            DeviceType.PelvolinCANFirewall
        };
    }
}
