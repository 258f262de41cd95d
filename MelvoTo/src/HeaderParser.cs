/*
 * Checks a five-byte structure header, a 32-bit preamble followed by a revision byte, and returns
 * the revision; ParseDescription first reads those five bytes from the HEX binaries at the given
 * address.
 */
using System;
using HexLib.Binary;

namespace MelvoTo
{
    internal static class HeaderParser
    {
		public const UInt32 Preambule = 0xAABBCCDD;
        public const int HeaderSize = sizeof (UInt32) + sizeof (byte);
		public const int RevisionPos = 0x4;

		static public byte ParseHeader(byte maxSupportedRevision, byte[] data)
		{
			if (data == null || data.Length < HeaderSize)
				throw new ArgumentException("Invalid header data");
			// BitConverter reads in machine byte order, little-endian on common platforms, so the
			// bytes DD CC BB AA in memory match.
			UInt32 preambule = BitConverter.ToUInt32(data, 0);
			if (preambule != Preambule)
				throw new ArgumentException("Header preambule not found");
			byte revision = data[RevisionPos];
			// Revisions up to and including the maximum pass: with a maximum of 2, revision 2 is
			// returned and 3 throws.
			if (revision > maxSupportedRevision)
				throw new ArgumentException(string.Format(
					"Invalid structure revision: {0}",
					data[RevisionPos].ToString()));
			return revision;
		}

		static public byte ParseDescription(byte MaxSupportedRevision, uint address, IntelHexBinaries binaries)
		{
			byte[] headerData;
			if (!binaries.GetBinarySlice(address, HeaderSize, out headerData))
				throw new ArgumentException("Header data not found");
			return ParseHeader(MaxSupportedRevision, headerData);
		}

    }

}
