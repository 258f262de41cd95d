/*
 * Wraps a DateTime and stores it as a fixed 18-character ASCII timestamp, written in UTC, for the
 * firmware description blocks.
 */
using System;
using System.Text;

namespace MelvoTo
{
	public sealed class FlashingDateTime
	{
		/// <summary>
		/// 18 = 8 date digits + 'T' + 6 time digits + 3 offset characters from "zz" (a sign and two
		/// hour digits).
		/// </summary>
		public const int DataSize = 18;
        private const string DateTimeFormat = "yyyyMMdd'T'HHmmsszz";

		public DateTime Value { get; set; }

		public FlashingDateTime()
		{ Value = DateTime.Now; }

		public FlashingDateTime(DateTime value)
		{ Value = value; }

        public void Update()
        { Value = DateTime.Now; }

		public override string ToString()
		{ return Value.ToString(); }

        /// <summary>
        /// Converts to UTC before formatting, so the stored text doesn't depend on the local zone
        /// of the machine that wrote it.
        /// </summary>
        public string ToISO8601String()
        { return Value.ToUniversalTime().ToString(DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture);}
        
		public byte[] toByteArray()
        { return Encoding.ASCII.GetBytes(ToISO8601String()); }

		/// <summary>
		/// Reads exactly DataSize bytes from pos and returns null if they don't match the pattern.
		/// GetString is outside the try, so a range running past the array end throws instead.
		/// </summary>
		public static FlashingDateTime FromByteArray(byte[] data, int pos)
		{
			string str = Encoding.ASCII.GetString(data, pos, DataSize);
            try {
                DateTime dt = DateTime.ParseExact(str, DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture);
                return new FlashingDateTime(dt);
            }
            catch (Exception) {
                return null;
            }
		}

        public static FlashingDateTime FromByteArray(byte[] data)
        { return FromByteArray(data, 0); }
    }
}
