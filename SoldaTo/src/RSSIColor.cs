/*
 * Maps a signed RSSI reading to a display color: at or above RSSI.GoodRSSILimit it is green, at or
 * below RSSI.BadRSSILimit it is red, and anything between is orange.
 */
using System.Drawing;
using Bled112Transport;

namespace SoldaTo
{
    public static class RSSIColor
    {
        public static readonly Color GoodColor = Color.FromArgb(0, 224, 0);
        public static readonly Color WarningColor = Color.Orange;
        public static readonly Color BadColor = Color.FromArgb(255, 64, 64);

        public static Color FromRSSI(sbyte rssi)
        {
            if (rssi >= RSSI.GoodRSSILimit) return GoodColor;
            if (rssi <= RSSI.BadRSSILimit) return BadColor;
            return WarningColor;
        }
    }
}
