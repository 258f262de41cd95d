using HexLib.CRC;
using System;
using System.Collections.Generic;

namespace HexLib.CRC {
    [Serializable()]
    public sealed class CRCIntervals {

        /// <summary>
        /// List of CRCInterval objects
        /// </summary>
        public List<CRCInterval> Items { get; set; }

        /// <summary>
        /// Creates new empty CRCIntervalsObject
        /// </summary>
        public CRCIntervals() {
            this.Items = new List<CRCInterval>();
        }

        /// <summary>
        /// Creates new CRCIntervals object with predefined CRCIntervals list 
        /// </summary>
        /// <param name="intervals"></param>
        public CRCIntervals(List<CRCInterval> intervals) {
            this.Items = intervals;
        }

        /// <summary>
        /// Check is address in at least one of CRCIntervals object
        /// </summary>
        /// <param name="address">Checking address</param>
        /// <returns>Checking result</returns>
        public bool InRange(uint address) {
            if (Items.Count == 0) {
                return true;
            }

            foreach (CRCInterval interval in Items) {
                if (interval.InRange(address)) {
                    return true;
                }
            }

            return false;
        }
    }
}
