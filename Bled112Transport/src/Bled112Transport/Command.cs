/*
 * Byte-backed codes for the command layer: a target node, an operation, a version target and a
 * section type. It also holds a length constant of 248.
 */
namespace Bled112Transport
{
    public enum IGLARFNode : byte
    {
        STM = 0x01,
        NRF = 0x02,
        EXT = 0x03,
        Android = 0x04,
        PribezoRF = 0x05,
    }

    public enum IGLARFCommandType : byte
    {
        /// <summary>
        /// The operation codes are not contiguous. 0x03, 0x04 and 0x06 to 0x0F have no member here,
        /// so a cast of those bytes yields an unnamed value.
        /// </summary>
        GetVersion              = 0x01,
        GetDescription          = 0x02,
        GetState                = 0x05,
        JumpToBootloader        = 0x10,
        EraseFlash              = 0x11,
        WriteFlash              = 0x12,
        WriteCRC                = 0x13,
        CheckCRC                = 0x14,
        FullReset               = 0x15,
        STMReset                = 0x16,
        SetProtocolVersion      = 0x17,
        ReadSection             = 0x18,
        WriteSection            = 0x19,
    }

    public enum IGLARFGetVersionCommandTarget : byte
    {
        STMFirmware             = 0x01,
        STMBootloader           = 0x02,
        NRFFirmware             = 0x03,
    }

    public enum IGLARFSectionType : byte
    {
        Settings                = 0x00,
    }

    public static class IGLARFId
    {
        public const int MaxLength                     = 248;
    }

}
