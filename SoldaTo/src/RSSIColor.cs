using System.Drawing;

namespace SoldaTo
{
    public static class RSSIColor
    {
        public static readonly Color GoodColor = Color.FromArgb(0, 224, 0);
        public static readonly Color WarningColor = Color.Orange;
        public static readonly Color BadColor = Color.FromArgb(255, 64, 64);

        public static Color FromRSSI(sbyte rssi)
        {
            if (rssi >= -70) return GoodColor;
            if (rssi <= -80) return BadColor;
            return WarningColor;
        }
    }
}
