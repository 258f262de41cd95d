/*
 * Decides which device types have a settings editor (only CSDI here) and picks the settings parser
 * for a device and its revision byte.
 */
using System;
using MelvoTo;
using Bled112Transport;

namespace SoldaTo.Settings
{
    public static class SettingsSupport
    {
        public static readonly DeviceType[] Types = { DeviceType.CSDI };

        public static bool IsSettingSupported(BLEDevice device)
        {
            if (device == null)
                return false;

            // Array.IndexOf returns -1 when the type is absent from Types.
            return !(Array.IndexOf(Types, device.DeviceType) == -1);
        }

        public static SettingsParser ParserForDevice(BLEDevice device, byte revision)
        {
            // Unlike IsSettingSupported, this method has no null check, so device must not be
            // null.
            if (device.DeviceType == DeviceType.CSDI)
                return CSDISettingsParser.ParserForRevision(revision);

            return null;
        }
    }
}
