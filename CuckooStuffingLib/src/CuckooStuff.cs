/*
 * Replaces every zero byte with an escape code and escapes the escape codes themselves, so the
 * output holds no zero bytes, and Unstuff reverses this exactly. Both directions keep two current
 * codes, cuckoo standing for zero and stuffing as the escape prefix, starting at fixed constants.
 * Each time a code is escaped, both sides draw its replacement from their own fresh generator
 * state, so their codes change in step.
 */
using System.Linq;

namespace CuckooStuffingLib {
    public static class CuckooStuff {
        /// <summary>
        /// Four bytes of generator state; a new instance per call makes every call draw the same
        /// code sequence.
        /// </summary>
        private class ECodeGeneratorState {
            public ECodeGeneratorState() {
                x = 21;
                y = 229;
                z = 181;
                w = 51;
            }

            public byte x { get; set; }
            public byte y { get; set; }
            public byte z { get; set; }
            public byte w { get; set; }
        }

        private const byte InitE1 = 193;
        private const byte InitE2 = 248;

        /// <summary>
        /// Shifts the four bytes down one place and mixes a new w from the old x and w, repeating
        /// until w is neither zero nor the other live code, so the two codes always differ.
        /// </summary>
        private static byte NextECode(ECodeGeneratorState s, byte verboten) {
            do {
                byte t = (byte) (s.x ^ (s.x << 3));
                s.x = s.y;
                s.y = s.z;
                s.z = s.w;
                s.w = (byte) (s.w ^ (s.w >> 5) ^ (t ^ (t >> 2)));
            } while (s.w == 0 || s.w == verboten);

            return s.w;
        }


        public static byte[] Stuff(byte[] inData) {
            // Each input byte yields at most two output bytes, so twice the length always fits.
            byte[] retval = new byte[inData.Length * 2];
            int destIdx = 0;
            /* Code generator initialised on each run so encoded results are deterministic */
            ECodeGeneratorState s = new ECodeGeneratorState();
            byte cuckoo = InitE1; /* used to escape any 0x00 */
            byte stuffing = InitE2; /* used to escape any cuckoo */

            for (int srcIdx = 0; srcIdx < inData.Length; srcIdx++) {
                if (inData[srcIdx] == 0) {
                    retval[destIdx++] = cuckoo;
                    continue;
                }

                if (inData[srcIdx] == cuckoo) {
                    retval[destIdx++] = stuffing;
                    retval[destIdx++] = cuckoo; /* escape I1 sequence */
                    // The new cuckoo is chosen after the escape is written, matching the order
                    // Unstuff reads it in.
                    cuckoo = NextECode(s, stuffing);
                    continue;
                }

                if (inData[srcIdx] == stuffing) {
                    retval[destIdx++] = stuffing;
                    if (srcIdx + 1 < inData.Length) {
                        byte nextByte = inData[srcIdx + 1];
                        // A lone stuffing byte passes through unchanged; it is doubled only when
                        // the next byte could otherwise be read as an escape, e.g. 248 then 5
                        // stays 248, 5.
                        if (nextByte == 0 || nextByte == cuckoo || nextByte == stuffing) {
                            retval[destIdx++] = stuffing; /* escape I2 sequence */
                            stuffing = NextECode(s, cuckoo);
                        }
                    }
                    continue;
                }

                retval[destIdx++] = inData[srcIdx];
            }

            // Trims the unused tail of the oversized buffer.
            return retval.Take(destIdx).ToArray();
        }

        public static byte[] Unstuff(byte[] inData) {
            // Output never exceeds input length, since every escape pair decodes to one byte.
            byte[] retval = new byte[inData.Length];
            int destIdx = 0;
            /* Code generator initialised on each run so decoded results are deterministic */
            ECodeGeneratorState s = new ECodeGeneratorState();
            /* Virtual bits always start at codes set by the Init values.
             * Subsequent virtual bits result in the stuffing values being set to new pseudorandom values. */
            byte cuckoo = InitE1; /* used to escape any 0x00 */
            byte stuffing = InitE2; /* used to escape any cuckoo */

            for (int srcIdx = 0; srcIdx < inData.Length; srcIdx++) {
                if (inData[srcIdx] == cuckoo) {
                    retval[destIdx++] = 0;
                    continue;
                }

                if (inData[srcIdx] == stuffing) {
                    if (srcIdx + 1 < inData.Length) {
                        if (inData[srcIdx + 1] == cuckoo) {
                            srcIdx++;
                            retval[destIdx++] = cuckoo;
                            cuckoo = NextECode(s, stuffing);
                            continue;
                        }

                        if (inData[srcIdx + 1] == stuffing) {
                            srcIdx++;
                            retval[destIdx++] = stuffing;
                            stuffing = NextECode(s, cuckoo);
                            continue;
                        }
                    }
                }

                // A stuffing byte not followed by either code is copied literally, undoing the
                // lone-byte case in Stuff.
                retval[destIdx++] = inData[srcIdx];
            }

            return retval.Take(destIdx).ToArray();
        }
    }
}
