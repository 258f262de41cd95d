/*
 * Collects reply bytes across calls and reports when a zero byte closes a frame of at least three
 * bytes. After ParseData returns true, the caller reads UnstuffedData, which unstuffs everything
 * collected so far.
 */
using System;
using System.Collections.Generic;
using CuckooStuffingLib;
namespace Bled112Transport
{
    public sealed class StuffedRepliesDecoder
    {
        private List<byte> RawData { get; set; }

        public byte[] UnstuffedData
        {
            get { return UARTEmulatorCommandEncoder.DecodeNoZeros(RawData.ToArray()); }
        }

        public StuffedRepliesDecoder()
        {
            RawData = new List<byte>();
        }

        public bool ParseData(byte[] data)
        {
            if ((data == null) || (data.Length == 0))
                return false;

            for (int i = 0; i < data.Length; i++)
            {
                // A zero byte ends a frame. Once a frame is accepted, the rest of this chunk is
                // not read.
                if (data[i] == 0)
                {
                    if (TryProcessReply())
                        return true;
                }
                else
                    RawData.Add(data[i]);
            }

            return false;
        }

        private bool TryProcessReply()
        {
            // A frame shorter than three bytes is dropped, so a stray or leading zero does not
            // stop the search for a frame.
            if (RawData.Count < 3)
            {
                RawData.Clear();
                return false;
            }

            return true;
        }




    }
}
