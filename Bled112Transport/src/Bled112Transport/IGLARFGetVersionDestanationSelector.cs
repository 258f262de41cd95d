/*
 * Maps a version target to the node that answers for it; any other value throws ArgumentException.
 * Commands and replies both use it, so they agree on the node.
 */
using System;


namespace Bled112Transport
{
    public static class IGLARFGetVersionDestanationSelector
    {
        public static IGLARFNode DestanationByTarget(IGLARFGetVersionCommandTarget target)
        {
            switch (target)
            {
                case IGLARFGetVersionCommandTarget.STMFirmware:
                case IGLARFGetVersionCommandTarget.STMBootloader:
                    return IGLARFNode.STM;

                case IGLARFGetVersionCommandTarget.NRFFirmware:
                    return IGLARFNode.NRF;

                default:
                    throw new ArgumentException("Unexpected target");
            }
        }
    }
}
