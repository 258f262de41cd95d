/*
 * Checks the wire format used with the device. Commands are encoded as zero-delimited stuffed
 * frames, and decoded command bodies start with 4 and then a target byte. Replies arrive stuffed
 * and framed by zeros and are cut into 20-byte notifications; their bodies start with the target
 * byte and then 4. The helpers build that framing from a plain reply and feed it through
 * StuffedRepliesDecoder, so each typed reply parser is tested on the bytes the decoder hands over.
 * The last test holds replies that differ from accepted ones in node byte, second byte, command
 * code or length, and checks that they are refused.
 */
using System.Collections.Generic;
using System.Linq;
using Bled112Transport;
using CuckooStuffingLib;
using MelvoTo;
using Xunit;

namespace SoldaTo.Tests
{
    public class IGLARFTests
    {
        /// <summary>A reply as the device sends it: stuffed, framed by zeros, in 20-byte notifications.</summary>
        private static List<byte[]> Notifications(params byte[] reply)
        {
            // Ceiling division cuts the frame into 20-byte chunks with a shorter tail: a 45-byte
            // frame gives (45 + 19) / 20 = 3 chunks of 20, 20 and 5 bytes.
            byte[] frame = new byte[] { 0 }.Concat(CuckooStuff.Stuff(reply)).Concat(new byte[] { 0 }).ToArray();
            return Enumerable.Range(0, (frame.Length + 19) / 20).Select(i => frame.Skip(i * 20).Take(20).ToArray()).ToList();
        }

        private static byte[] Collect(List<byte[]> notifications)
        {
            var decoder = new StuffedRepliesDecoder();
            // ParseData must report false for every chunk but the last, because it returns true
            // only when the closing zero arrives; an early true would fail here.
            for (int i = 0; i < notifications.Count - 1; i++)
                Assert.False(decoder.ParseData(notifications[i]));
            Assert.True(decoder.ParseData(notifications.Last()));
            return decoder.UnstuffedData;
        }

        [Fact]
        public void CommandsAreEncodedAsStuffedFrames()
        {
            // Both version commands differ only in the target byte (1 or 2) and the byte after it;
            // each encoded frame opens and closes with a zero.
            Assert.Equal(new byte[] { 0, 4, 1, 1, 1, 0 }, UARTEmulatorCommandEncoder.Encode(new IGLARFGetVersionCommand(IGLARFGetVersionCommandTarget.STMFirmware)));
            Assert.Equal(new byte[] { 0, 4, 2, 1, 3, 0 }, UARTEmulatorCommandEncoder.Encode(new IGLARFGetVersionCommand(IGLARFGetVersionCommandTarget.NRFFirmware)));

            byte[] write = UARTEmulatorCommandEncoder.Encode(new IGLARFWriteFlashCommand(0x08010000, 2, new byte[] { 0xAA, 0 }));
            // Multi-byte values go out big-endian: 0x08010000 becomes 0x08, 0x01, 0, 0, followed
            // by the length 2 and the data, including its trailing zero.
            Assert.Equal(new byte[] { 4, 1, 0x12, 0x08, 0x01, 0, 0, 2, 0xAA, 0 }, UARTEmulatorCommandEncoder.Decode(write));
            // No zero may appear between the delimiters, not even the payload's own zero, or the
            // device would take it for a frame end.
            Assert.Equal(0, write.Skip(1).Take(write.Length - 2).Count(b => b == 0));

            byte[] crc = UARTEmulatorCommandEncoder.Encode(new IGLARFWriteCRCCommand(0x08010000, 0x0801005F, 0xBEEF));
            // Both addresses and the CRC are big-endian: 0xBEEF becomes 0xBE, 0xEF.
            Assert.Equal(new byte[] { 4, 1, 0x13, 8, 1, 0, 0, 8, 1, 0, 0x5F, 0xBE, 0xEF }, UARTEmulatorCommandEncoder.Decode(crc));
            Assert.Equal(new byte[] { 4, 1, 0x19, 0, 0, 2, 2, 7, 8 }, UARTEmulatorCommandEncoder.Decode(UARTEmulatorCommandEncoder.Encode(new IGLARFWriteSectionCommand(IGLARFSectionType.Settings, 2, new byte[] { 7, 8 }))));
            Assert.Equal(new byte[] { 4, 2, 0x17, 0, 1, 0, 2 }, UARTEmulatorCommandEncoder.Decode(UARTEmulatorCommandEncoder.Encode(new IGLARFSetProtocolVersionCommand(1, 2))));
        }

        [Fact]
        public void RepliesSplitOverNotificationsAreCollectedAndRead()
        {
            byte[] section = Enumerable.Range(0, 30).Select(i => (byte)i).ToArray();
            var read = IGLARFReadSectionReply.FromData(Collect(Notifications(new byte[] { 1, 4, 0x18 }.Concat(section).ToArray())));
            Assert.Equal(section, read.SectionData);

            // The CRC reply carries two big-endian 16-bit values: 0x12, 0x34 is the written CRC
            // 0x1234 and 0, 0x35 is the calculated 0x0035.
            var crc = IGLARFWriteCRCReply.FromData(Collect(Notifications(1, 4, 0x13, 0x12, 0x34, 0, 0x35)));
            Assert.Equal(0x1234, crc.WrittenCRC);
            Assert.Equal(0x0035, crc.CalculatedCRC);

            // The STM version bytes 0x16, 0x12, 0x18 are shown as the hex digits "161218", while
            // the NRF reply yields a NumericVersion from the big-endian pairs 0, 2 and 0, 5.
            var version = IGLARFGetVersionReply.FromData(Collect(Notifications(1, 4, 1, 1, 0, 0x16, 0x12, 0x18)), IGLARFGetVersionCommandTarget.STMFirmware);
            Assert.Equal("161218", version.Version);
            var nrf = IGLARFGetVersionReply.FromData(Collect(Notifications(2, 4, 1, 3, 0, 2, 0, 5)), IGLARFGetVersionCommandTarget.NRFFirmware);
            Assert.Equal(new NumericVersion(2, 5), nrf.NumericVersion);

            Assert.Equal(new NumericVersion(1, 3), IGLARFSetProtocolVersionReply.FromData(Collect(Notifications(2, 4, 0x17, 0, 1, 0, 3))).MinSupportedVersion);
            // A reply this short fits in one notification, so that chunk is decoded directly
            // instead of going through StuffedRepliesDecoder; 0, 7 reads as the index 7.
            Assert.Equal(7, IGLARFWriteFlashReply.FromData(UARTEmulatorCommandEncoder.Decode(Notifications(1, 4, 0x12, 0, 7).Single())).NextCommandIndex);
            Assert.True(IGLARFEraseFlashReply.FromData(new byte[] { 1, 4, 0x11, 1 }).Success);
            Assert.False(IGLARFWriteSectionReply.FromData(new byte[] { 1, 4, 0x19, 0 }).Success);
            Assert.NotNull(IGLARFSTMResetReply.FromData(new byte[] { 2, 4, 0x16 }));
        }

        [Fact]
        public void RepliesFromAnotherNodeOrCommandOrTooShortAreRefused()
        {
            // A write-CRC reply from node 2 is refused; the accepted one above came from node 1.
            Assert.Null(IGLARFWriteCRCReply.FromData(new byte[] { 2, 4, 0x13, 0, 1, 0, 1 }));
            // The right layout with the write-CRC code 0x13 does not pass as a check-CRC reply;
            // the next line has the right code 0x14 but lacks the last byte.
            Assert.Null(IGLARFCheckCRCReply.FromData(new byte[] { 1, 4, 0x13, 0, 1, 0, 1 }));
            Assert.Null(IGLARFCheckCRCReply.FromData(new byte[] { 1, 4, 0x14, 0, 1, 0 }));
            Assert.Null(IGLARFFullResetReply.FromData(new byte[] { 1, 4, 0x15 }));
            // The second byte is 2 instead of 4.
            Assert.Null(IGLARFEraseFlashReply.FromData(new byte[] { 1, 2, 0x11, 1 }));
            // A write-flash reply needs two index bytes; a single byte is too short.
            Assert.Null(IGLARFWriteFlashReply.FromData(new byte[] { 1, 4, 0x12, 1 }));
            // This is the accepted set-protocol reply above with its last two bytes removed.
            Assert.Null(IGLARFSetProtocolVersionReply.FromData(new byte[] { 2, 4, 0x17, 0, 1 }));
            Assert.Null(IGLARFReadSectionReply.FromData(new byte[] { 1, 4 }));

            var decoder = new StuffedRepliesDecoder();
            // A zero-framed single byte does not complete a reply.
            Assert.False(decoder.ParseData(new byte[] { 0, 5, 0 }));
        }
    }
}
