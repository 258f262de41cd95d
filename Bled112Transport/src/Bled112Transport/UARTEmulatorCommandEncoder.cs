/*
 * Converts commands to frames and back. Encode stuffs the command bytes and puts a zero byte on
 * each side. Decode drops the first and last bytes before unstuffing, and DecodeNoZeros unstuffs
 * data that has no delimiters.
 */
using System;
using System.Linq;
using CuckooStuffingLib;
namespace Bled112Transport
{
    public static class UARTEmulatorCommandEncoder
    {
        public static byte[] Encode(IGLARFCommand command)
        {
            byte[] encodedData = CuckooStuff.Stuff(command.toByteArray().ToArray());

            // The new array is two bytes longer and the copy starts at offset 1, so the first and
            // last bytes stay zero; five stuffed bytes become a seven-byte frame.
            byte[] newData = new byte[encodedData.Length + 2];
            Buffer.BlockCopy(encodedData, 0, newData, 1, encodedData.Length);

            return newData;
        }

        public static byte[] Decode(byte[] data)
        {
            // An input shorter than two bytes has no body, so an empty array is returned.
            if (data.Length < 2)
                return new byte[0];

            byte[] newData = new byte[data.Length - 2];
            Buffer.BlockCopy(data, 1, newData, 0, data.Length - 2);

            return CuckooStuff.Unstuff(newData);
        }

        public static byte[] DecodeNoZeros(byte[] data)
        {
            return CuckooStuff.Unstuff(data);
        }
    }
}
