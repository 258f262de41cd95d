/*
 * Reads and writes a device's settings block through an IGLARFClient, splitting every transfer
 * into chunks of at most 16 bytes, each addressed by its offset in the block. ReadRevision fetches
 * the single byte at offset 0, ReadSettings fills Data, and WriteSettings sends a byte array back.
 * Each returns false as soon as one client call fails.
 */
using System.Linq;
using Bled112Transport;

namespace SoldaTo.Settings
{
    public class SettingsIO
    {
        public const int MaximumDataLength = 16;
        public const int ReplyTimeout = 200;
        public const int PauseBetweenCheck = 50;


        public IGLARFClient Client { get; private set; }
        public byte Revision { get; private set; }
        public byte[] Data { get; private set; } 

        public SettingsIO(BLEDevice device)
        {
            Client = new IGLARFClient(device, EnvironmentInfo.Version, ReplyTimeout, PauseBetweenCheck);
        }

        public bool ReadRevision()
        {
            byte[] data = new byte[1];
            var result = Client.ReadSettings(0, 1, out data);

            Revision = data[0];
            return result;
        }

        public bool ReadSettings(int size)
        {
            // Data is replaced before reading, so after a failure it holds a partly filled array.
            Data = new byte[size];

            byte[] packet = null;

            // Example: size 36 gives two full 16-byte reads at offsets 0 and 16, then a final
            // 4-byte read at offset 32.
            int AllCount = size / MaximumDataLength;
            int LastCount = size % MaximumDataLength;

            for (int i = 0; i < AllCount; i++)
            {
                int from = i * MaximumDataLength;

                // The offset is cast to ushort, so offsets above 65535 wrap.
                if (Client.ReadSettings((ushort)from, MaximumDataLength, out packet))
                {
                    // The request is successful
                    System.Buffer.BlockCopy(packet, 0, Data, from, packet.Length);
                }
                else
                {
                    // Some troubles
                    return false;
                }
            }

            if (LastCount > 0)
            {
                int from = AllCount * MaximumDataLength;

                if (Client.ReadSettings((ushort)from, (byte)LastCount, out packet))
                {
                    // The last packet
                    System.Buffer.BlockCopy(packet, 0, Data, from, packet.Length);
                }
                else
                {
                    // It's mistake
                    return false;
                }
            }

            // A size of zero succeeds without any client call.
            return true;
        }

        public bool WriteSettings(byte[] data)
        {
            // The split mirrors ReadSettings; a 4-byte block gives no full chunks and one 4-byte
            // write at offset 0.
            int AllCount = data.Length / MaximumDataLength;
            int LastCount = data.Length % MaximumDataLength;

            for (int i = 0; i < AllCount; i++)
            {                
                int from = i * MaximumDataLength;

                // Skip and Take copy each chunk into a new array for the client call.
                var part = data
                            .Skip(from)
                            .Take(MaximumDataLength)
                            .ToArray();

                if (!Client.WriteSettings((ushort)from, part))
                    return false;
            }

            if (LastCount > 0)
            {
                int from = AllCount * MaximumDataLength;

                var part = data
                            .Skip(from)
                            .Take(LastCount)
                            .ToArray();

                if (!Client.WriteSettings((ushort)from, part))
                    return false;
            }

            return true;
        }
    }
}
