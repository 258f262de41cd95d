/*
 * Maps device types to the names they advertise and back: AdvertisingName looks a type up in the
 * table, and computeDeviceType scans the same table for a name that, ignoring case, begins the
 * given advertised name.
 */
using System;
using System.Collections.Generic;

namespace MelvoTo
{
    public static class DeviceTypeRoutine
	{
	    /// <summary>
	    /// DeviceType.None has no entry, so it gets an empty name and is never matched.
	    /// </summary>
	    private static readonly Dictionary<DeviceType, string> AdvertisingNames = new Dictionary<DeviceType, string>
	        {
	            {DeviceType.PRIBEZO, "Pribezo"},
	            {DeviceType.TAG, "Tag"},
				{DeviceType.BR02, "BR02"},
                {DeviceType.RAPTOR, "Raptor"},
				{DeviceType.KEYLESS, "Keyless"},
				{DeviceType.KVANT, "Kvant"},
				{DeviceType.CSDI, "CS-DI"},
				{DeviceType.COMFORT, "COMFORT"},
				{DeviceType.PSBoot, "PSBoot"},
				{DeviceType.GLAR, "GLAR"},
				{DeviceType.PSS, "PSS"},
				{DeviceType.PSU, "PSU"},
				{DeviceType.PelvolinCANFirewall, "PelvolinCANFirewall"}
	        };

        public static bool IsDefined(object value)
		{
			return Enum.IsDefined(typeof(DeviceType), value);
		}

        public static string AdvertisingName(DeviceType device)
        {
            string name = string.Empty;
            AdvertisingNames.TryGetValue(device, out name);
            // On a miss TryGetValue leaves name null, so the fallback returns an empty string.
            return name ?? string.Empty;
        }

	    public static DeviceType computeDeviceType(string name, out bool ok)
	    {
	        string _name = name.ToLower();
	        foreach (KeyValuePair<DeviceType,string> pair in AdvertisingNames)
	        {
	            // Prefix match: "raptor-7" starts with "raptor" and yields RAPTOR.
	            if (_name.StartsWith(pair.Value.ToLower()))
	            {
	                ok = true;
	                return pair.Key;
	            }
	        }
	        // With no match ok is false and PRIBEZO comes back anyway, so callers must check ok
	        // before using the result.
	        ok = false;
	        return DeviceType.PRIBEZO;
	    }
    }
}
