/*
 * Defines a firmware version stored as a build date, a text field of up to 16 ASCII characters
 * kept length-prefixed in 17 bytes, and the DeviceType enumeration. The date bytes are read as two
 * hex digits that spell a decimal number, and years count from 2010.
 */
using System;

namespace MelvoTo
{
    public class STMFirmwareVersion
    {
        public const int DataSize = 4;

        #region Properties
        public DateTime Date { get; private set; }
        #endregion

        public STMFirmwareVersion(DateTime date)
        {
            Date = date;
        }

        /// <summary>
        /// Each byte is printed in hex and parsed as decimal: 0x12 becomes "12" and then 12, not
        /// 18, while a byte such as 0x1A fails to parse. Such a failure, a short array or an
        /// impossible day or month all end in the catch and return null.
        /// </summary>
        private static STMFirmwareVersion FromData(byte[] data, int startIndex, bool bluetoothDataOrder)
        {
            try
            {
                if (data == null)
                    throw new ArgumentNullException("version");
                if ((data.Length - startIndex) < DataSize)
                    throw new ArgumentException(string.Format("Wrong version array size ({0}) or startIndex ({1})", data.Length, startIndex));

                if (bluetoothDataOrder)
                {
                    // The Bluetooth layout skips byte 0 and reads year, month and day from bytes 1
                    // to 3.
                    int year = Int32.Parse(Convert.ToString(data[startIndex + 1], 16));
                    int month = Int32.Parse(Convert.ToString(data[startIndex + 2], 16));
                    int day = Int32.Parse(Convert.ToString(data[startIndex + 3], 16));
                    return new STMFirmwareVersion(new System.DateTime(2010 + year, month, day));
                }
                else
                {
                    // The hex layout reads day, month and year from bytes 0 to 2 and ignores byte
                    // 3.
                    int day = Int32.Parse(Convert.ToString(data[startIndex + 0], 16));
                    int month = Int32.Parse(Convert.ToString(data[startIndex + 1], 16));
                    int year = Int32.Parse(Convert.ToString(data[startIndex + 2], 16));
                    return new STMFirmwareVersion(new System.DateTime(2010 + year, month, day));
                }
            }
            catch
            {
                return null;
            }
        }

        public static STMFirmwareVersion FromHexData(byte[] data, int startIndex)
        {
            return FromData(data, startIndex, false);
        }

        public static STMFirmwareVersion FromBluetoothData(byte[] data, int startIndex)
        {
            return FromData(data, startIndex, true);
        }

        public static STMFirmwareVersion FromCode(uint code)
        {
            // The code's bytes come in machine byte order, so on a little-endian machine its
            // lowest byte is the day.
            return FromHexData(BitConverter.GetBytes(code), 0);
        }

        public override string ToString()
        {
            // The year offset has no padding, month and day two digits each: offset 5, month 3,
            // day 7 give "50307", and offsets from 10 make the string one character longer.
            return String.Format("{0}{1}{2}", (Date.Year - 2010).ToString("0"), Date.Month.ToString("00"), Date.Day.ToString("00"));
        }
    }

    /// <summary>
    /// Keeps a text of up to MaxTextLength characters; its byte form is one length byte, the ASCII
    /// text, then zeros up to DataSize.
    /// </summary>
    public sealed class StringInfo
    {
        #region Constants
        public const int DataSize = 17;
        public const int MaxTextLength = 16;
        #endregion

        #region Properties
        public string Text { get; private set; }
        #endregion

        private StringInfo(string text)
        {
            Text = text;
        }

        public static StringInfo FromString(string text)
        {
            try
            {
                // A null text throws inside the try, so it yields null just like a text that is
                // too long.
                if (text.Length > MaxTextLength) throw new ArgumentException(string.Format("Text length must be <= {0}", MaxTextLength.ToString()));
                return new StringInfo(text);
            }
            catch
            {
                return null;
            }
        }

        public static StringInfo FromByteArray(byte[] data, int pos)
        {
            // The length byte is not range-checked: above 16 the result is null, and a length
            // running past the array's end makes GetString throw, which nothing here catches.
            int strLength = data[pos];
            string str = System.Text.Encoding.ASCII.GetString(data, pos + 1, strLength);
            return StringInfo.FromString(str);
        }

        public static StringInfo FromByteArray(byte[] data)
        {
            return FromByteArray(data, 0);
        }

        public byte[] toByteArray()
        {
            var result = new byte[DataSize];
            // ASCII encoding gives one byte per character, so at most 16 text bytes plus the
            // length byte fill the 17-byte zeroed buffer.
            byte[] text = System.Text.Encoding.ASCII.GetBytes(Text);
            result[0] = (byte)text.Length;
            Buffer.BlockCopy(text, 0, result, 1, text.Length);
            return result;
        }

        public override string ToString()
        {
            return Text;
        }

        public bool isNumeric(string code)
        {
            // Works only on its argument, not on Text; an empty string returns true, and
            // Char.IsDigit also accepts non-ASCII decimal digits.
            foreach (var c in code)
                if (!Char.IsDigit(c))
                    return false;

            return true;
        }
    }

    /// <summary>
    /// Модель устройства
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// Обычная ИГЛА
        /// </summary>
        PRIBEZO = 0,
        /// <summary>
        /// Метка
        /// </summary>
        TAG = 1,
        /// <summary>
        /// Блок расширения
        /// </summary>
        BR02 = 2,
        /// <summary>
        /// Модель устройства "Хищник"
        /// </summary>
        RAPTOR = 3,
        /// <summary>
        /// ИГЛА-Keyless
        /// </summary>
        KEYLESS = 4,
        /// <summary>
        /// Квант-28
        /// </summary>
        KVANT = 5,
        /// <summary>
        /// Блок расширения CSDI
        /// </summary>
        CSDI = 6,
        /// <summary>
        /// Тег- Comfort
        /// </summary>
        COMFORT = 7,
        PSBoot = 8,
        GLAR = 9,
        PSS = 10,
        PSU = 11,
        PelvolinCANFirewall = 12,
        /// <summary>
        /// None lies outside the 0 to 12 run and has no advertised name in DeviceTypeRoutine.
        /// </summary>
        None = 255
    }
}
