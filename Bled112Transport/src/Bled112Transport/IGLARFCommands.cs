/*
 * Builds the outgoing frames for each flasher command. Every command has the Android node as its
 * source, and toByteArray produces the 3-byte header followed by that command's own payload.
 * Commands without a payload inherit the bare header; the others append their fields in declared
 * order, with multi-byte numbers converted by HexLib.BinUtils.toByteArray. The destination node is
 * fixed per command type, except for GetVersion, where it follows the requested target.
 * IGLARFReply's header check mirrors this layout for incoming frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HexLib;

namespace Bled112Transport
{
	public abstract class IGLARFCommand : IGLARFCommandBase
	{
		public IGLARFCommand(IGLARFNode destination, IGLARFCommandType command) : 
			base(IGLARFNode.Android, destination, command) {}

		/// <summary>
		/// Сформировать массив байт для сообщения спецификации команды
		/// </summary>
		public virtual List<byte> toByteArray()
		{
			// Bytes 0, 1 and 2 match HeaderLength and CommandTypeByteIndex in IGLARFCommandBase,
			// which the reply parser checks in mirrored form.
			return new List<byte>()
			{
				(byte)this.Source,
				(byte)this.Destination,
				(byte)this.Command
			};
		}
	}

	public abstract class IGLARFReply : IGLARFCommandBase
	{
		/// <summary>
		/// Parameterless so that ParseDataHeader can create any reply type through new T(); the
		/// header properties are set afterwards.
		/// </summary>
		protected IGLARFReply() : base() { }
		/// <summary>
		/// Accepts a frame only when it has at least 3 bytes, byte 0 equals the expected source
		/// node, byte 1 is the Android node and byte 2 is the expected command; otherwise it
		/// returns null, which callers treat as no reply. Example: a GetState reply from STM must
		/// start with STM, Android, GetState.
		/// </summary>
		protected static T ParseDataHeader<T>(byte[] data, IGLARFNode source, IGLARFCommandType command) where T : IGLARFReply, new()
		{
			T reply = default(T);
			if (data.Length >= IGLARFCommandBase.HeaderLength &&
					data[0] == (byte)source &&
					data[1] == (byte)IGLARFNode.Android &&
					data[IGLARFCommandBase.CommandTypeByteIndex] == (byte)command)
			{
				reply = new T();
				reply.Source = (IGLARFNode)data[0];
				reply.Destination = (IGLARFNode)data[1];
				reply.Command = (IGLARFCommandType)data[IGLARFCommandBase.CommandTypeByteIndex];
			}

			return reply;
		}
	}

	public sealed class IGLARFGetVersionCommand : IGLARFCommand
		{
		public IGLARFGetVersionCommandTarget Target { get; private set; }

		public IGLARFGetVersionCommand(IGLARFGetVersionCommandTarget target) :
			base(IGLARFGetVersionDestanationSelector.DestanationByTarget(target), IGLARFCommandType.GetVersion)
		{
			this.Target = target;
		}

		/// <summary>
		/// The frame is 4 bytes: the header plus the target byte, for example Android, STM,
		/// GetVersion, STMBootloader.
		/// </summary>
		public override List<byte> toByteArray()
		{
			List<byte> packed = base.toByteArray();
			packed.Add((byte)this.Target);
			return packed;
		}
	}

	public sealed class IGLARFGetDescriptionCommand : IGLARFCommand
	{
		public IGLARFGetDescriptionCommand() : 
			base(IGLARFNode.STM, IGLARFCommandType.GetDescription) { }
	}

	public sealed class IGLARFGetStateCommand : IGLARFCommand
	{
		public IGLARFGetStateCommand() : 
			base(IGLARFNode.STM, IGLARFCommandType.GetState) { }
	}

	public sealed class IGLARFJumpToBootloaderCommand : IGLARFCommand
	{
		public IGLARFJumpToBootloaderCommand() : 
			base(IGLARFNode.STM, IGLARFCommandType.JumpToBootloader) { }
	}

	public sealed class IGLARFEraseFlashCommand : IGLARFCommand
	{
		public IGLARFEraseFlashCommand() : 
			base(IGLARFNode.STM, IGLARFCommandType.EraseFlash) { }
	}

	public sealed class IGLARFWriteFlashCommand : IGLARFCommand
	{
		public uint Address { get; private set; }
		public byte DeclaredDataLength { get; private set; }
		public byte[] Data { get; private set; }

		public IGLARFWriteFlashCommand(uint address, byte declaredDataLength, byte[] data) :
			base(IGLARFNode.STM, IGLARFCommandType.WriteFlash)
		{
			this.Address = address;
			this.DeclaredDataLength = declaredDataLength;
			this.Data = data;
		}

		/// <summary>
		/// Layout: header, address, declared length byte, then the data bytes. DeclaredDataLength
		/// is written as given and is not compared with Data.Length.
		/// </summary>
		public override List<byte> toByteArray()
		{
			List<byte> bytes = base.toByteArray();
			bytes.AddRange(HexLib.BinUtils.toByteArray(this.Address));
			bytes.Add(this.DeclaredDataLength);
			bytes.AddRange(this.Data);
			return bytes;
		}
	}

	public sealed class IGLARFWriteCRCCommand : IGLARFCommand
	{
		public uint StartAddress { get; private set; }
		public uint EndAddress { get; private set; }
		public ushort CRC { get; private set; }

		public IGLARFWriteCRCCommand(uint startAddress, uint endAddress, ushort crc) :
			base(IGLARFNode.STM, IGLARFCommandType.WriteCRC)
		{
			this.StartAddress = startAddress;
			this.EndAddress = endAddress;
			this.CRC = crc;
		}

		/// <summary>
		/// Layout: header, start address, end address, then the CRC, each converted by BinUtils.
		/// </summary>
		public override List<byte> toByteArray()
		{
			List<byte> bytes = base.toByteArray();
			bytes.AddRange(HexLib.BinUtils.toByteArray(this.StartAddress));
			bytes.AddRange(HexLib.BinUtils.toByteArray(this.EndAddress));
			bytes.AddRange(HexLib.BinUtils.toByteArray(this.CRC));
			return bytes;
		}
	}

	public sealed class IGLARFCheckCRCCommand : IGLARFCommand
	{
		public IGLARFCheckCRCCommand() : 
			base(IGLARFNode.STM, IGLARFCommandType.CheckCRC) { }
	}

	public sealed class IGLARFFullResetCommand : IGLARFCommand
	{
		/// <summary>
		/// Full reset, STM reset and the protocol version command go to the NRF node; the other
		/// fixed-destination commands go to the STM node.
		/// </summary>
		public IGLARFFullResetCommand() : 
			base(IGLARFNode.NRF, IGLARFCommandType.FullReset) { }
	}

	public sealed class IGLARFSTMResetCommand : IGLARFCommand
	{
		public IGLARFSTMResetCommand() : 
			base(IGLARFNode.NRF, IGLARFCommandType.STMReset) { }
	}
	
    public sealed class IGLARFSetProtocolVersionCommand : IGLARFCommand
    {
        public MelvoTo.NumericVersion Version { get; private set; }

        public IGLARFSetProtocolVersionCommand(ushort major, ushort minor) :
            base(IGLARFNode.NRF, IGLARFCommandType.SetProtocolVersion)
        {
            this.Version = new MelvoTo.NumericVersion(major, minor);
        }
        public IGLARFSetProtocolVersionCommand(MelvoTo.NumericVersion version) :
            base(IGLARFNode.NRF, IGLARFCommandType.SetProtocolVersion) 
        {
            this.Version = version;
        }

        /// <summary>
        /// Only the major and minor parts are sent, in that order.
        /// </summary>
        public override List<byte> toByteArray()
        {
            List<byte> bytes = base.toByteArray();
            bytes.AddRange(HexLib.BinUtils.toByteArray(this.Version.MajorVersion));
            bytes.AddRange(HexLib.BinUtils.toByteArray(this.Version.MinorVersion));
            return bytes;
        }
    }

    public sealed class IGLARFReadSectionCommand : IGLARFCommand
    {
        public IGLARFSectionType Section { get; private set; }
        public UInt16 Position { get; private set; }
        public byte Count { get; private set; }

        public IGLARFReadSectionCommand(IGLARFSectionType section, UInt16 pos, byte count) :
            base(IGLARFNode.STM, IGLARFCommandType.ReadSection)
        {
            this.Section = section;
            this.Position = pos;
            this.Count = count;
        }

        /// <summary>
        /// Layout: header, section byte, position, then the count byte.
        /// </summary>
        public override List<byte> toByteArray()
        {
            List<byte> bytes = base.toByteArray();
            bytes.Add((byte)this.Section);
            bytes.AddRange(HexLib.BinUtils.toByteArray(this.Position));
            bytes.Add(this.Count);
            return bytes;
        }
    }

    public sealed class IGLARFWriteSectionCommand : IGLARFCommand
    {
        public IGLARFSectionType Section { get; private set; }
        public UInt16 Position { get; private set; }
        public byte[] SectionData { get; private set; }

        /// <summary>
        /// The cast keeps only the low 8 bits, so 300 data bytes give a count of 44 while
        /// toByteArray still appends all 300 bytes.
        /// </summary>
        public byte Count { get { return ((byte)this.SectionData.Length); } }

        public IGLARFWriteSectionCommand(IGLARFSectionType section, UInt16 pos, byte[] sectionData) :
            base(IGLARFNode.STM, IGLARFCommandType.WriteSection)
        {
            this.Section = section;
            this.Position = pos;
            this.SectionData = sectionData;
        }

        public override List<byte> toByteArray()
        {
            List<byte> bytes = base.toByteArray();
            bytes.Add((byte)this.Section);
            bytes.AddRange(HexLib.BinUtils.toByteArray(this.Position));
            bytes.Add(this.Count);
            bytes.AddRange(this.SectionData);
            return bytes;
        }
    }  
}
