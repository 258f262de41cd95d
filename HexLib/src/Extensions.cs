using HexLib;
using System;
using System.Linq;

namespace HexLib {
    public static class Extensions {

        /// <summary>
        /// Takes subarrray of byte[]
        /// </summary>
        /// <param name="array">byte[]</param>
        /// <param name="index">Start index for subarr</param>
        /// <param name="length">Length of subarray</param>
        /// <returns>byte[] subarray</returns>
        public static byte[] SubArray(this byte[] array, int index, int length) {
            return (from x in array.Skip(index).Take(length) select x).ToArray<byte>();
        }

        /// <summary>
        /// Clones byte[] array
        /// </summary>
        /// <param name="array">Source array</param>
        /// <returns>New cloned array</returns>
        public static byte[] CloneArray(this byte[] array) {
            byte[] result = new byte[array.Length];
            Buffer.BlockCopy(array, 0, result, 0, array.Length);
            return result;
        }

        /// <summary>
        /// Puts data into array at position pos
        /// </summary>
        /// <param name="array">Destination array</param>
        /// <param name="pos">Start position</param>
        /// <param name="data">Putting data</param>
        public static void SetData(this byte[] array, int pos, byte[] data) {
            Buffer.BlockCopy(data, 0, array, pos, data.Length);
        }

        /// <summary>
        /// Put one byte to byte array
        /// </summary>
        /// <param name="array">destination byte array</param>
        /// <param name="pos">destination position</param>
        /// <param name="value">byte to put</param>
        /// <returns></returns>
        public static int SetDataEx(this byte[] array, int pos, byte value) {
            array[pos] = value;
            return pos + 1;
        }

        /// <summary>
        /// Put some byes []  to byte array
        /// </summary>
        /// <param name="array">destination byte array</param>
        /// <param name="pos">destination position</param>
        /// <param name="data">data to put</param>
        /// <returns></returns>
        public static int SetDataEx(this byte[] array, int pos, byte[] data) {
            Buffer.BlockCopy(data, 0, array, pos, data.Length);
            return pos + data.Length;
        }

        /// <summary>
        /// Put some byes []  to byte array
        /// </summary>
        /// <param name="array">destination byte array</param>
        /// <param name="pos">destination position</param>
        /// <param name="data">data to put</param>
        /// <param name="size">size for procedure realization see errors</param>
        /// <returns></returns>
        public static int SetDataExNullable(this byte[] array, int pos, byte[] data, int size) {
            if (data != null)
                Buffer.BlockCopy(data, 0, array, pos, data.Length);
            return pos + size;
        }

        /// <summary>
        /// Converts byte to string: "0xXX"
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>Hex string in pretty format</returns>
        public static string ToPrettyHex(this Byte value) {
            return "0x" + BinUtils.toHexString(value);
        }

        /// <summary>
        /// Converts ushort to string: "0xXXXX"
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>Hex string in pretty format</returns>
        public static string ToPrettyHex(this UInt16 value) {
            return "0x" + BinUtils.toHexString(value);
        }

        /// <summary>
        /// Converts uint to string: "0xXXXXXXXX"
        /// </summary>
        /// <param name="value">Value</param>
        /// <returns>Hex string in pretty format</returns>
        public static string ToPrettyHex(this UInt32 value) {
            return "0x" + BinUtils.toHexString(value);
        }
    }
}
