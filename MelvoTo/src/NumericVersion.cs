/*
 * Holds a version as two 16-bit numbers, read from raw bytes in one of two layouts, written back
 * as four bytes, shown as "major.minor" and compared by value with the major number first.
 * Equality and ordering are defined through operators, so == compares contents rather than
 * references.
 */
using System;
using HexLib;

namespace MelvoTo
{
	public class NumericVersion
    {
		/// <summary>
		/// Four bytes: major then minor, two bytes each.
		/// </summary>
		public const int DataSize = sizeof(UInt16) * 2;
        public UInt16 MajorVersion { get; private set; }
        public UInt16 MinorVersion { get; private set; }

        public NumericVersion (UInt16 major, UInt16 minor)
        {
            MajorVersion = major;
            MinorVersion = minor;
        }

        /// <summary>
        /// len 2 reads one byte per number, len 4 two bytes per number; any bad argument or
        /// exception inside ends in the catch, so callers get null instead of an exception.
        /// </summary>
        private static NumericVersion FromData(byte[] data, int startIndex, int len, bool bluetoothDataOrder)
        {
            try {
                if (data == null)
                    throw new ArgumentNullException("version");

                if (len != 2 && len != 4)
                    throw new ArgumentException(string.Format("len must be equal to 2 or 4 ({0} given)", len));

                // For example a 5-byte array with startIndex 2 and len 4 leaves only 3 bytes and
                // fails.
                if (data.Length - startIndex < len)
                    throw new ArgumentException(string.Format("Wrong version array size ({0}) or startIndex ({1}) for len ({2})",
                                                               data.Length, startIndex, len));

                if (len == 2)
                {
                    UInt16 major = data[startIndex];
                    UInt16 minor = data[startIndex + 1];
                    return new NumericVersion(major, minor);
                }

                if (len == 4)
                {
                    // The Bluetooth layout reads each number through the HexLib extension, the hex
                    // layout through BitConverter in machine byte order: on a little-endian
                    // machine the bytes 01 00 02 00 give 1.2.
                    if (bluetoothDataOrder)
                    {
                        UInt16 major = data.UInt16FromByteArray(startIndex);
                        UInt16 minor = data.UInt16FromByteArray(startIndex + 2);
                        return new NumericVersion(major, minor);
                    }
                    else
                    {
                        UInt16 major = BitConverter.ToUInt16(data, startIndex);
                        UInt16 minor = BitConverter.ToUInt16(data, startIndex + 2);
                        return new NumericVersion(major, minor);
                    }
                }
                return null;
            }
            catch {
                return null;
            }
        }

		public static NumericVersion FromHexData(byte[] data, int startIndex, int len)
		{
	        return FromData(data, startIndex, len, false);
		}

        public static NumericVersion FromBluetoothData(byte[] data, int startIndex, int len)
        {
            return FromData(data, startIndex, len, true);
        }
		
		public override string ToString()
		{
			return string.Format("{0}.{1}", MajorVersion, MinorVersion);
		}

		public byte[] toByteArray()
		{
			byte[] res = new byte[DataSize];
			// The values go at offsets 0 and 2 in BitConverter's byte order, the layout
			// FromHexData reads with len 4.
			Extensions.SetData(res, 0, BitConverter.GetBytes(MajorVersion));
			Extensions.SetData(res, 2, BitConverter.GetBytes(MinorVersion));
			return res;
		}

		//Equatable++
		public override int GetHashCode()
		{
			// Equal versions get equal hashes, but different ones can collide: 1.2 and 2.1 both
			// give 3.
			return MajorVersion ^ MinorVersion;
		}

		public override bool Equals(Object obj)
		{
			return Equals(obj as NumericVersion);
		}

		public bool Equals(NumericVersion other)
        {
            if (Object.ReferenceEquals(null, other))
                return false;

            if (Object.ReferenceEquals(this, other))
                return true;

            return other.MajorVersion == MajorVersion && other.MinorVersion == MinorVersion;
        }

		public static bool operator == (NumericVersion first, NumericVersion second)
		{
			// A null left operand is equal only to null; otherwise Equals handles a null right
			// operand by returning false.
			if (Object.ReferenceEquals(first, null))
				return Object.ReferenceEquals(second, null);
			return first.Equals(second);
		}

		public static bool operator != (NumericVersion first, NumericVersion second)
		{
			return !(first == second);
		}


		//Comparable++
		public static bool operator <(NumericVersion first, NumericVersion second)
		{
			// The ordering operators go through Compare, which reads both operands' fields, so a
			// null operand throws NullReferenceException, unlike == and !=.
			return Compare(first, second) == -1;
		}

		public static bool operator >(NumericVersion first, NumericVersion second)
		{
			return Compare(first, second) == 1;
		}

		public static bool operator <=(NumericVersion first, NumericVersion second)
		{
			return Compare(first, second) <= 0;
		}

		public static bool operator >=(NumericVersion first, NumericVersion second)
		{
			return Compare(first, second) >= 0;
		}

		/// <summary>
		/// Comparision for <c>first</c> and <c>second</c>.
		/// </summary>
		/// <returns>
		/// -1 if first is older than second, 1 if second is older than first, 0 if versions are equal
		/// </returns>
		/// <param name="first">First.</param>
		/// <param name="second">Second.</param>
		public static int Compare(NumericVersion first, NumericVersion second)
		{
			// The minor numbers are consulted only when the majors are equal: 2.0 against 1.9
			// returns 1 at the first check.
			if (first.MajorVersion > second.MajorVersion)
				return 1;
			if (first.MajorVersion < second.MajorVersion)
				return -1;
			if (first.MinorVersion > second.MinorVersion)
				return 1;
			if (first.MinorVersion < second.MinorVersion)
				return -1;
			return 0;
		}
    }
}
