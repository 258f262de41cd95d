/*
 * Holds a numeric code string and packs it into four bytes for the device's settings page.
 * FromString checks the length and that the text parses as a uint before creating an instance.
 */
using System;
using System.Linq;
using HexLib;

namespace MelvoTo
{
    public class STMCode
    {
        public String Code { get; private set; }

        private STMCode(String code)
        { Code = code; }

        /// <summary>
        /// Left-pads to 8 characters, splits them into four 2-character pairs and reverses the
        /// result. For example, "12345" becomes "00012345", giving the pairs "00","01","23","45",
        /// which are stored in the order "45","23","01","00".
        /// </summary>
        public byte[] toByteArray()
        {
            string str = Code;
            byte[] array = new byte[4];
            if (str.Length < 8)
                for (int i = 8 - str.Length; i > 0; i--)
                    str = str.Insert(0, "0");
            for (int i = 0; i < 4; i++)
            {
                string subString = str.Substring(i*2, 2);
                array[i] = subString.ByteFromHexString();
            }
            Array.Reverse(array);
			return array;
        }

        public override string ToString()
        {
            return Code;
        }

        /// <summary>
        /// The length must equal the requested length exactly, and the text must parse as a uint;
        /// otherwise ArgumentException is thrown.
        /// </summary>
        public static STMCode FromString(String code, int length)
        {
			if (code.Length != length)
                throw new ArgumentException(string.Format("Code length must be {0}, code: \"{1}\"", length, code));

			UInt32 val;
			if (!uint.TryParse(code, out val))
                throw new ArgumentException(string.Format("Code must contain only 0-9 symbols, code: \"{0}\"", code));
            return new STMCode(code);
        }
    }
}
