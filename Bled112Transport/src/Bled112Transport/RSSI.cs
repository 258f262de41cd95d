/*
 * Signal-strength limits and a linear mapping of Min..Max onto 0..100; for example, -70 gives 23
 * of 93, which truncates to 24.
 */
namespace Bled112Transport
{
	public static class RSSI
	{
		public const sbyte Max = 0;
		public const sbyte Min = -93;
		public const sbyte Offline = -128;
		public const sbyte GoodRSSILimit = -70;
		public const sbyte BadRSSILimit = -80;

	    public static int RSSIToPersents(sbyte rssi)
	    {
			int fullRange = RSSI.Max - RSSI.Min;

			int current = rssi - RSSI.Min;

			return (int)(((double)current / fullRange) * 100);
	    }
	}
}
