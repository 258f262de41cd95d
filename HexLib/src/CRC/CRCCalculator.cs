namespace HexLib.CRC {
    public static class CRCCalculator {
        /// <summary>
        /// Calculates CRC of data array in intervals
        /// </summary>
        /// <param name="data">Calculating data</param>
        /// <param name="startAddress">Start address of data array in memory</param>
        /// <param name="intervals">Intervals for calculation</param>
        /// <returns></returns>
        public static ushort SelectiveCRC16(byte[] data, uint startAddress, CRCIntervals intervals) {
            if (intervals.Items.Count == 0) {
                return CRC16(data);
            }

            ushort result = 0;
            for (uint i = 0; i < data.Length; i++) {
                if (intervals.InRange(startAddress + i)) {
                    result += data[i];
                }
            }

            result = (ushort)(~result);
            result++;
            return result;
        }

        /// <summary>
        /// Calculates CRC
        /// </summary>
        /// <param name="data">Calculating data</param>
        /// <returns>Calculations result</returns>
        public static ushort CRC16(byte[] data) {
            ushort result = 0;
            for (int i = 0; i < data.Length; i++) {
                result += data[i];
            }

            result = (ushort)(~result);
            result++;
            return result;
        }
    }
}
