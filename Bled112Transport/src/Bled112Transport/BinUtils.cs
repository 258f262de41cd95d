/*
 * Converts between byte arrays and hex strings made of two digits per byte.
 */
using System;
using System.Text;
using System.Globalization;

namespace Bled112Transport
{
    public static class BinUtils
    {
        public static string ByteArrayToHexString(byte[] ba)
        {
            // Null or empty input gives "", and {0xAB, 0x01} gives "ab01" in lowercase.
            if (ba == null || ba.Length == 0) return "";
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
              hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        public static byte[] HexStringToByteArray(String hexString)
        {
            // An odd length gives null; any pair that is not hex makes Byte.Parse throw. "ab01"
            // gives {0xAB, 0x01}.
            if (hexString.Length % 2 != 0) return null;
            byte[] bArray = new byte[hexString.Length / 2];
            for (int i = 0; i < bArray.Length; i++)
            {
                string byteString = hexString.Substring(i * 2, 2);
                bArray[i] = Byte.Parse(byteString, NumberStyles.HexNumber);
            }
            return bArray;
        }
    }
}
