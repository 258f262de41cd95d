/*
 * Decides whether an advertised device should be analyzed. It rejects empty names and names
 * starting with "iglaphone", sets DeviceType from the name and rejects unrecognized types. When
 * SupportedDeviceFilter is non-empty, it accepts only the types listed there.
 */
using System;
using MelvoTo;

namespace Bled112Transport
{
    public static class DeviceNameChecker
    {
        /// <summary>
        /// Empty means every recognized type is accepted. The array is static and shared by all
        /// callers.
        /// </summary>
        public static MelvoTo.DeviceType[] SupportedDeviceFilter= new DeviceType[]{};

        /// <summary>
        /// True when the trimmed name differs, ignoring case, from the plain advertising name of
        /// the device's type.
        /// </summary>
        public static bool ContainSerial(BLEDevice device)
        {
            var devicename = device.Name.Trim();
            return !devicename.Equals(DeviceTypeRoutine.AdvertisingName(device.DeviceType), StringComparison.OrdinalIgnoreCase);
        }

        public static Boolean computeDeviceName(BLEDevice device)
        {
            string devicename = device.Name.Trim().ToLower();

            if (devicename == String.Empty)
            {
                //Некорректное устройство
                return false;
            }
            else if (devicename.StartsWith("iglaphone"))
            {
                return false;
            }

            Boolean contains = false;

            // The untrimmed original name is passed here. contains comes back false for names no
            // type recognizes.
            device.DeviceType = DeviceTypeRoutine.computeDeviceType(device.Name, out contains);
            
            if (!contains)
            {
                return false;
            }

            if(SupportedDeviceFilter.Length == 0)
            {
              return true;
            }

            return Array.IndexOf(SupportedDeviceFilter, device.DeviceType) != -1;
        }
    }
}
