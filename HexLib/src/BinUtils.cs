using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace HexLib {
    /// <summary>
    /// Class for almost any byte/char conversion
    /// </summary>
    public static class BinUtils {


        /// <summary>
        /// Converts hex string to UInt
        /// </summary>
        /// <param name="hexString">3F2A8019</param>
        /// <returns></returns>
        public static uint UInt32FromHexString(String hexString) {
            return UInt32.Parse(hexString, System.Globalization.NumberStyles.AllowHexSpecifier);
        }

        /// <summary>
        /// Converts hex string to UShort
        /// </summary>
        /// <param name="hexString">3F2A</param>
        /// <returns></returns>
        public static UInt16 UInt16FromHexString(String hexString) {
            return UInt16.Parse(hexString, System.Globalization.NumberStyles.AllowHexSpecifier);
        }

        /// <summary>
        /// Converts hex string to byte
        /// </summary>
        /// <param name="hexString">3F</param>
        /// <returns></returns>
        public static byte ByteFromHexString(this String hexString) {
            return byte.Parse(hexString, System.Globalization.NumberStyles.AllowHexSpecifier);
        }

        /// <summary>
        /// Converts hex string to byte array
        /// </summary>
        /// <param name="hexString">"3F2A8019"</param>
        /// <returns></returns>
        public static byte[] BytesFromHexString(String hexString) {
            if ((hexString.Length % 2) != 0) {
                throw new BinUtilsConversionException("Can't convers string to byte array: length must be even number");
            }
            int byteLength = hexString.Length / 2;
            byte[] returnedData = new byte[byteLength];
            for (int i = 0; i < byteLength; i++) {
                returnedData[i] = ByteFromHexString(hexString.Substring(i * 2, 2));
            }

            return returnedData;
        }

        /// <summary>
        /// Converts UInt to hex string
        /// </summary>
        /// <param name="value">UInt</param>
        /// <returns>Hex string</returns>
        public static string toHexString(uint value) {
            return value.ToString("X8");
        }

        /// <summary>
        /// Converts UShort to hex string
        /// </summary>
        /// <param name="value">UShort</param>
        /// <returns>Hex string</returns>
        public static string toHexString(ushort value) {
            return value.ToString("X4");
        }

        /// <summary>
        /// Converts Byte to hex string
        /// </summary>
        /// <param name="value">Byte</param>
        /// <returns>Hex string</returns>
        public static string toHexString(byte value) {
            return value.ToString("X2");
        }

        /// <summary>
        /// Converts Byte array to hex string
        /// </summary>
        /// <param name="data">Byte array</param>
        /// <returns>Hex string</returns>
        public static string toHexString(Byte[] data) {
            StringBuilder sb = new StringBuilder();
            Array.ForEach(data, delegate(Byte x) { sb.Append(x.ToString("X2")); });
            return sb.ToString();
        }

        /// <summary>
        /// Converts UInt to Byte array
        /// </summary>
        /// <param name="value">UInt</param>
        /// <returns>Byte array</returns>
        public static Byte[] toByteArray(uint value) {
            Byte[] result = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian) {
                Array.Reverse(result);
            }
            return result;
        }

        /// <summary>
        /// Converts UShort to Byte array
        /// </summary>
        /// <param name="value">UShort</param>
        /// <returns>Byte array</returns>
        public static Byte[] toByteArray(UInt16 value) {
            Byte[] result = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian) {
                Array.Reverse(result);
            }
            return result;
        }

        /// <summary>
        /// Adds bytes from UInt to byte array starting from startIndex
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="data">Data</param>
        /// <param name="startIndex">Start index to Write</param>
        public static void toByteArray(uint value, ref byte[] data, int startIndex) {
            Byte[] valueBytes = toByteArray(value);
            for (int i = 0; i < 4; i++) {
                data[startIndex + i] = valueBytes[i];
            }
        }

        /// <summary>
        /// Adds bytes from UShort to byte array starting from startIndex
        /// </summary>
        /// <param name="value">Value to set</param>
        /// <param name="data">Data</param>
        /// <param name="startIndex">Start index to Write</param>
        public static void toByteArray(UInt16 value, ref byte[] data, int startIndex) {
            Byte[] valueBytes = toByteArray(value);
            for (int i = 0; i < 2; i++) {
                data[startIndex + i] = valueBytes[i];
            }
        }

        /// <summary>
        /// Extracts UInt from Byte array
        /// </summary>
        /// <param name="inArray">Byte array</param>
        /// <param name="index">Index of first byte to convert in array</param>
        /// <returns>UInt</returns>
        public static uint UInt32FromByteArray(byte[] inArray, int index) {
            byte[] data = inArray.Skip(index).Take(4).ToArray();
            if (BitConverter.IsLittleEndian) {
                Array.Reverse(data);
            }
            return BitConverter.ToUInt32(data, 0);
        }

        /// <summary>
        /// Extracts UShort from Byte array
        /// </summary>
        /// <param name="inArray">Byte array</param>
        /// <param name="index">Index of first byte to convert in array</param>
        /// <returns>UShort</returns>
        public static UInt16 UInt16FromByteArray(this byte[] inArray, int index) {
            byte[] data = inArray.Skip(index).Take(2).ToArray();
            if (BitConverter.IsLittleEndian) {
                Array.Reverse(data);
            }
            return BitConverter.ToUInt16(data, 0);
        }

        /// <summary>
        /// Extracts UInt from Byte array
        /// </summary>
        /// <param name="inArray">Byte array</param>
        /// <returns>UInt</returns>
        public static uint UInt32FromByteArray(byte[] inArray) {
            return UInt32FromByteArray(inArray, 0);
        }

        /// <summary>
        /// Extracts UShort from Byte array
        /// </summary>
        /// <param name="inArray">Byte array</param>
        /// <returns>UShort</returns>
        public static UInt16 UInt16FromByteArray(byte[] inArray) {
            return UInt16FromByteArray(inArray, 0);
        }

        /// <summary>
        /// Calculate checksum value
        /// Calsutaled as 
        /// 1 bytes sum of all data bytes
        /// 2 inverted
        /// 3 + 1
        /// </summary>
        /// <param name="data">Data array</param>
        /// <param name="count">Number of bytes from the start of the array to include</param>
        /// <returns>HEX file "Checksum" byte</returns>
        public static byte Checksum(Byte[] data, int count) {
            byte result = 0;
            for (int i = 0; i < count; i++) {
                result += data[i];
            }
            result = (byte)(~result);
            result++;
            return result;
        }

        /// <summary>
        /// Calculate checksum value
        /// Calsutaled as 
        /// 1 bytes sum of all data bytes
        /// 2 inverted
        /// 3 + 1
        /// </summary>
        /// <param name="data">Data array</param>
        /// <returns>HEX file "Checksum" byte</returns>
        public static byte Checksum(Byte[] data) {
            return Checksum(data, data.Length);
        }

        /// <summary>
        /// Calculate checksum value
        /// Calsutaled as
        /// 1 bytes sum of all data bytes
        /// 2 inverted
        /// 3 + 1
        /// </summary>
        /// <param name="hexString">String of hex data bytes</param>
        /// <returns>HEX file "Checksum" byte</returns>
        public static byte Checksum(string hexString) {
            return Checksum(BytesFromHexString(hexString));
        }

        /// <summary>
        /// Creates byte[] array filled with 0xFF value
        /// </summary>
        /// <param name="count">Size of firmware array</param>
        /// <returns>New byte array</returns>
        public static byte[] FirmwareArray(int count) {
            return (from x in Enumerable.Repeat<byte>(0xFF, count) select x).ToArray<byte>();
        }

        /// <summary>
        /// Converts Byte array to string
        /// </summary>
        /// <param name="data">Byte array</param>
        /// <param name="index">Start index for conversion</param>
        /// <param name="count">Lenth of fields to convert</param>
        /// <returns>ASCII string</returns>
        public static string GetASCIIString(byte[] data, int index, int count) {
            string str = string.Empty;
            try {
                str = Encoding.ASCII.GetString(data, index, count);
            }
            catch {
                return string.Empty;
            }
            int index_separator = str.IndexOf('\0');
            if (index_separator >= 0) {
                str = str.Remove(index_separator);
            }
            return str;
        }

        /// <summary>
        /// Bit-shift on 16 bit to the right
        /// </summary>
        /// <param name="value">Source uint value to shift</param>
        /// <returns>16 bit shifted value</returns>
        public static UInt16 HIWORD(this uint value) {
            return (UInt16)(value >> 16);
        }

        /// <summary>
        /// Clears high 16 bits
        /// </summary>
        /// <param name="value">Source to clear</param>
        /// <returns>Cleared value</returns>
        public static UInt16 LOWORD(this uint value) {
            return (UInt16)(value & 0xFFFF);
        }

        /// <summary>
        /// Split byte list into byte array with maximum length of maximumPacketLength 
        /// length of last array less or equal maximumPacketLength
        /// </summary>
        /// <param name="items">Byte list</param>
        /// <param name="maximumPacketLength">Maximum length of each packet</param>
        /// <returns></returns>
        public static List<Byte[]> SplitByteList(IList<Byte> items, Byte maximumPacketLength) {
            List<Byte[]> result = new List<Byte[]>();

            int arraysCount = items.Count / maximumPacketLength;
            int lastArrayLength = items.Count % maximumPacketLength;

            for (int i = 0; i < arraysCount; i++) {
                result.Add((from x in items.Skip(i * maximumPacketLength).Take(maximumPacketLength) select x).ToArray<Byte>());
            }
            if (lastArrayLength > 0) {
                result.Add((from x in items.Skip(arraysCount * maximumPacketLength).Take(lastArrayLength) select x).ToArray<Byte>());
            }

            return result;
        }
    }
}
