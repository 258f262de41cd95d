using System;
using System.Linq;
using System.Text;
using MelvoTo;

namespace Bled112Transport
{
	public sealed class IGLARFGetVersionReply : IGLARFReply
	{
		public const int MessageSizeStmFirmware = 8;
		public const int MessageSizeNew = 8;
		public const int MessageSizeOld = 6;

		public const int VersionSizeOld = 2;
        public const int VersionSizeNew = 4;
		public const int VersionStartIndex = IGLARFReply.HeaderLength + 1;
		public const int TargetTypeIndex = 3;

		public IGLARFGetVersionCommandTarget Target { get; private set; }

		public NumericVersion NumericVersion { get; private set; }

		public STMFirmwareVersion STMFirmwareVersion { get; private set; }

        public bool UnknownVersion = false;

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
}
