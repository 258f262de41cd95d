using HexLib.CRC;
using System;

namespace HexLib.CRC {
    [Serializable()]
    public sealed class CRCInterval {

        /// <summary>
        /// Start address for interval
        /// </summary>
        public uint StartAddress { get; set; }

        /// <summary>
        /// End address for interval
        /// </summary>
        public uint EndAddress { get; set; }

        /// <summary>
        /// Creates new interval wiht start and end address = 0
        /// </summary>
        public CRCInterval() { }

        /// <summary>
        /// Creates new interval
        /// </summary>
        /// <param name="startAddress">Start address for interval</param>
        /// <param name="endAddress">End address for interval</param>
        public CRCInterval(uint startAddress, uint endAddress) {
            StartAddress = startAddress;
            EndAddress = endAddress;
        }

        /// <summary>
        /// Modifies current interval
        /// </summary>
        /// <param name="startAddress">Start address for interval</param>
        /// <param name="endAddress">End address for interval</param>
        public void ModifyInterval(uint startAddress, uint endAddress) {
            StartAddress = startAddress;
            EndAddress = endAddress;
        }

        /// <summary>
        /// Checks address is in the  interval
        /// </summary>
        /// <param name="address">Checked address</param>
        /// <returns>Checking result</returns>
        public bool InRange(uint address) {
            return (address >= StartAddress) && (address <= EndAddress);
        }

        /// <summary>
        /// StartAddress and EndAddress of interval formatted as hex string
        /// in format 0x[Start_Address] - 0x[End_Address]
        /// </summary>
        /// <returns>Interval  information string</returns>
        public override string ToString() {
            return string.Format("0x{0} - 0x{1}", BinUtils.toHexString(StartAddress), BinUtils.toHexString(EndAddress));
        }
    }
}
