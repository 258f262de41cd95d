/*
 * Parses reply frames into typed objects. Each FromData first checks a minimum length where its
 * layout needs one, then ParseDataHeader validates the 3-byte header against the expected source
 * node and command, and only then are payload bytes read at fixed offsets after the header. Any
 * failed check returns null, so the client cannot tell a short frame from one sent by another node
 * or for another command. Payload numbers are read with HexLib.BinUtils and NumericVersion
 * helpers, and flag bytes count as true only when they equal 1.
 */
using System;
using System.Linq;
using System.Text;
using MelvoTo;

namespace Bled112Transport
{
	public sealed class IGLARFGetVersionReply : IGLARFReply
	{
		/// <summary>
		/// Accepted total lengths: 8 bytes is 3 header + 1 target + 4 version bytes, and 6 bytes is
		/// 3 + 1 + 2; the STM firmware and new layouts share the 8-byte size.
		/// </summary>
		public const int MessageSizeStmFirmware = 8;
		public const int MessageSizeNew = 8;
		public const int MessageSizeOld = 6;

		public const int VersionSizeOld = 2;
        public const int VersionSizeNew = 4;
		/// <summary>
		/// Version bytes start after the header and the target byte, at index 4.
		/// </summary>
		public const int VersionStartIndex = IGLARFReply.HeaderLength + 1;
		public const int TargetTypeIndex = IGLARFReply.HeaderLength;

		public IGLARFGetVersionCommandTarget Target { get; private set; }

		public NumericVersion NumericVersion { get; private set; }

		public STMFirmwareVersion STMFirmwareVersion { get; private set; }

        /// <summary>
        /// Set to true before a version is parsed; it stays true for a 6-byte STM firmware reply,
        /// which is not decoded.
        /// </summary>
        public bool UnknownVersion = false;

		/// <summary>
		/// Reads STMFirmwareVersion for the STM firmware target and NumericVersion otherwise,
		/// because only one of the two fields is filled for a given target.
		/// </summary>
		public string Version
        {
            get
            {
                if (UnknownVersion) {
                    return "n/a";
                }
                if (this.Target == IGLARFGetVersionCommandTarget.STMFirmware)
                    return this.STMFirmwareVersion.ToString();

                return this.NumericVersion.ToString();
            }
        }

		public static IGLARFGetVersionReply FromData(byte[] data, IGLARFGetVersionCommandTarget target)
		{
			if(data.Length != MessageSizeStmFirmware &&
					data.Length != MessageSizeNew &&
					data.Length != MessageSizeOld)
				return null;

			IGLARFGetVersionReply reply = IGLARFReply.ParseDataHeader<IGLARFGetVersionReply>(data, IGLARFGetVersionDestanationSelector.DestanationByTarget(target), IGLARFCommandType.GetVersion);
			if(reply == null)
				return null;

			// The target byte must be a defined enum value, but it is not compared with the
			// requested target; an STMBootloader reply to an STMFirmware request passes, since
			// both come from the STM node.
			if(!Enum.IsDefined(typeof(IGLARFGetVersionCommandTarget), data[TargetTypeIndex]))
				return null;

			reply.Target = (IGLARFGetVersionCommandTarget)data[TargetTypeIndex];

            reply.UnknownVersion = true;
            if (reply.Target == IGLARFGetVersionCommandTarget.STMFirmware)
            {
                if (data.Length == MessageSizeStmFirmware)
                {
                    reply.STMFirmwareVersion = STMFirmwareVersion.FromBluetoothData(data, VersionStartIndex);
                    reply.UnknownVersion = (reply.STMFirmwareVersion == null);
                }
            }
            else
            {
                // The length picks the layout: 8 bytes reads a 4-byte version, 6 bytes a 2-byte
                // one.
                int versionLength = data.Length == MessageSizeNew ? VersionSizeNew : VersionSizeOld;
                reply.NumericVersion = NumericVersion.FromBluetoothData(data, VersionStartIndex, versionLength);
                reply.UnknownVersion = (reply.NumericVersion == null);
            }

			return reply;
		}
	}

	public sealed class IGLARFGetDescriptionReply : IGLARFReply
	{
		public const int MessageSizeMin = IGLARFCommandBase.HeaderLength + 1;

		public string FirmwareInfo { get; private set; }

		public static IGLARFGetDescriptionReply FromData(byte[] data)
		{
			if (data.Length < MessageSizeMin)
				return null;

			IGLARFGetDescriptionReply reply = IGLARFReply.ParseDataHeader<IGLARFGetDescriptionReply>(data, IGLARFNode.STM, IGLARFCommandType.GetDescription);
			if(reply == null)
				return null;

			// Byte 3 holds the text length; with a value of 5 the frame needs at least 9 bytes,
			// and any bytes past the text are ignored.
			int stringSize = data[MessageSizeMin - 1];
			if(data.Length < MessageSizeMin + stringSize)
				return null;

			reply.FirmwareInfo = Encoding.ASCII.GetString(data.Skip(IGLARFReply.HeaderLength + 1).Take(stringSize).ToArray());
			return reply;
		}
	}

	public sealed class IGLARFGetStateReply : IGLARFReply
	{
		public const int MessageSize = IGLARFCommandBase.HeaderLength + 2;

		public bool BootloaderMode { get; private set; }
		public bool CanUpdateFirmware { get; private set; }

		public static IGLARFGetStateReply FromData(byte[] data)
		{
			if (data.Length < MessageSize)
				return null;

			IGLARFGetStateReply reply = IGLARFReply.ParseDataHeader<IGLARFGetStateReply>(data, IGLARFNode.STM, IGLARFCommandType.GetState);
			if(reply == null)
				return null;

			// Bytes 3 and 4; any value other than 1, such as 2, reads as false.
			reply.BootloaderMode = (data[MessageSize - 2] == 1 ? true : false);
			reply.CanUpdateFirmware = (data[MessageSize - 1] == 1 ? true : false);

			return reply;
		}
	}

	public sealed class IGLARFJumpToBootloaderReply : IGLARFReply
	{
		public static IGLARFJumpToBootloaderReply FromData(byte[] data)
		{
			return IGLARFReply.ParseDataHeader<IGLARFJumpToBootloaderReply>(data, IGLARFNode.STM, IGLARFCommandType.JumpToBootloader);
		}
	}

	public sealed class IGLARFEraseFlashReply : IGLARFReply
	{
		public const int MessageSize = IGLARFCommandBase.HeaderLength + 1;

		public bool Success { get; private set; }

		public static IGLARFEraseFlashReply FromData(byte[] data)
		{
			if (data.Length < MessageSize)
				return null;

			IGLARFEraseFlashReply reply = IGLARFReply.ParseDataHeader<IGLARFEraseFlashReply>(data, IGLARFNode.STM, IGLARFCommandType.EraseFlash);
			if(reply == null)
				return null;

			reply.Success = (data[MessageSize - 1] == 1);
			return reply;
		}
	}

	public sealed class IGLARFWriteFlashReply : IGLARFReply
	{
		public const int MessageSize = IGLARFCommandBase.HeaderLength + 2;

		public ushort NextCommandIndex { get; private set; }

		public static IGLARFWriteFlashReply FromData(byte[] data)
		{
			if (data.Length < MessageSize)
				return null;

			IGLARFWriteFlashReply reply = IGLARFReply.ParseDataHeader<IGLARFWriteFlashReply>(data, IGLARFNode.STM, IGLARFCommandType.WriteFlash);
			if(reply == null)
				return null;

			// Bytes 3 and 4 hold the index of the command the device expects next, which
			// CanProcessNextCommand compares.
			reply.NextCommandIndex = HexLib.BinUtils.UInt16FromByteArray(data, IGLARFCommandBase.HeaderLength);
			return reply;
		}
	}

	public sealed class IGLARFWriteCRCReply : IGLARFReply
	{
		public const int MessageSize = IGLARFCommandBase.HeaderLength + 4;

		public ushort WrittenCRC { get; private set; }
		public ushort CalculatedCRC { get; private set; }

		public static IGLARFWriteCRCReply FromData(byte[] data)
		{
			if (data.Length < MessageSize)
				return null;

			IGLARFWriteCRCReply reply = IGLARFReply.ParseDataHeader<IGLARFWriteCRCReply>(data, IGLARFNode.STM, IGLARFCommandType.WriteCRC);
			if(reply == null)
				return null;

			// Written CRC at bytes 3 and 4, calculated CRC at bytes 5 and 6, which gives the
			// 7-byte minimum.
			reply.WrittenCRC = HexLib.BinUtils.UInt16FromByteArray(data, IGLARFCommandBase.HeaderLength);
			reply.CalculatedCRC = HexLib.BinUtils.UInt16FromByteArray(data, IGLARFCommandBase.HeaderLength + 2);
			return reply;
		}
	}

	public sealed class IGLARFCheckCRCReply : IGLARFReply
	{
		public const int MessageSize = IGLARFCommandBase.HeaderLength + 4;

		public ushort WrittenCRC { get; private set; }
		public ushort CalculatedCRC { get; private set; }

		public static IGLARFCheckCRCReply FromData(byte[] data)
		{
			if (data.Length < MessageSize)
				return null;

			IGLARFCheckCRCReply reply = IGLARFReply.ParseDataHeader<IGLARFCheckCRCReply>(data, IGLARFNode.STM, IGLARFCommandType.CheckCRC);
			if(reply == null)
				return null;

			// Same layout as the write-CRC reply.
			reply.WrittenCRC = HexLib.BinUtils.UInt16FromByteArray(data, IGLARFCommandBase.HeaderLength);
			reply.CalculatedCRC = HexLib.BinUtils.UInt16FromByteArray(data, IGLARFCommandBase.HeaderLength + 2);
			return reply;
		}
	}

	public sealed class IGLARFFullResetReply : IGLARFReply
	{
		public static IGLARFFullResetReply FromData(byte[] data)
		{
			// Header-only reply: nothing past the first 3 bytes is read.
			return IGLARFReply.ParseDataHeader<IGLARFFullResetReply>(data, IGLARFNode.NRF, IGLARFCommandType.FullReset);
		}
	}

	public sealed class IGLARFSTMResetReply : IGLARFReply
	{
		public static IGLARFSTMResetReply FromData(byte[] data)
		{
			return IGLARFReply.ParseDataHeader<IGLARFSTMResetReply>(data, IGLARFNode.NRF, IGLARFCommandType.STMReset);
		}
	}

	public sealed class IGLARFSetProtocolVersionReply : IGLARFReply
	{
		/// <summary>
		/// The header plus the size that NumericVersion declares for its encoded form.
		/// </summary>
		public const int MessageSize = IGLARFCommandBase.HeaderLength + NumericVersion.DataSize;

		public NumericVersion MinSupportedVersion { get; private set; }

		public static IGLARFSetProtocolVersionReply FromData(byte[] data)
		{
			if (data.Length < MessageSize)
				return null;

			IGLARFSetProtocolVersionReply reply = IGLARFReply.ParseDataHeader<IGLARFSetProtocolVersionReply>(data, IGLARFNode.NRF, IGLARFCommandType.SetProtocolVersion);
			if(reply == null)
				return null;

			reply.MinSupportedVersion = NumericVersion.FromBluetoothData(data, IGLARFCommandBase.HeaderLength, NumericVersion.DataSize);
			return reply;
		}
	}

	public sealed class IGLARFReadSectionReply : IGLARFReply
	{
		public byte[] SectionData { get; private set; }

		public static IGLARFReadSectionReply FromData(byte[] data)
		{
			IGLARFReadSectionReply reply = IGLARFReply.ParseDataHeader<IGLARFReadSectionReply>(data, IGLARFNode.STM, IGLARFCommandType.ReadSection);
			if(reply == null)
				return null;

			// There is no length check beyond the header, so a 3-byte reply yields an empty array,
			// and the size is not tied to the requested count.
			reply.SectionData = data.Skip(IGLARFCommandBase.HeaderLength).ToArray();
			return reply;
		}
	}

	public sealed class IGLARFWriteSectionReply : IGLARFReply
	{
		public const int MessageSize = IGLARFCommandBase.HeaderLength + 1;

		public bool Success { get; private set; }

		public static IGLARFWriteSectionReply FromData(byte[] data)
		{
			if (data.Length < MessageSize)
				return null;

			IGLARFWriteSectionReply reply = IGLARFReply.ParseDataHeader<IGLARFWriteSectionReply>(data, IGLARFNode.STM, IGLARFCommandType.WriteSection);
			if(reply == null)
				return null;

			reply.Success = (data[MessageSize - 1] == 1);
			return reply;
		}
	}
}
