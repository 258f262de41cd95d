/*
 * Holds the service and characteristic identifiers both as text and as byte arrays. UUIDFromString
 * builds the arrays once, when the type is initialized. It removes the dashes, accepts only the 4-
 * or 32-character forms, parses them and reverses the byte order.
 */
using System;
namespace Bled112Transport
{
	public static class UUID
	{
		public const string PrimaryServiceUUIDString = "2800";
		public const string ServiceUUIDString = "6e400001-b5a3-f393-e0a9-e50e24dcca9e";
		public const string TxCharacteristicUUIDString = "6e400002-b5a3-f393-e0a9-e50e24dcca9e";
		public const string RxCharacteristicUUIDString = "6e400003-b5a3-f393-e0a9-e50e24dcca9e";
		public const string InitCharacteristicUUIDString = "2902";

        public readonly static byte[] PrimaryServiceUUID = UUIDFromString (UUID.PrimaryServiceUUIDString);
		public readonly static byte[] ServiceUUID = UUIDFromString (UUID.ServiceUUIDString);
		public readonly static byte[] TxCharacteristicUUID = UUIDFromString (UUID.TxCharacteristicUUIDString);
		public readonly static byte[] RxCharacteristicUUID = UUIDFromString (UUID.RxCharacteristicUUIDString);
		public readonly static byte[] InitCharacteristicUUID = UUIDFromString (UUID.InitCharacteristicUUIDString);

		public static byte[] UUIDFromString(string uuid)
		{
			string newUUID = uuid.Replace ("-", "");
			// Any length other than 4 or 32 after dash removal returns null, so a malformed
			// constant would leave its field null.
			if ((newUUID.Length != 4) && (newUUID.Length != 32))
				return null;

			byte[] bytes = BinUtils.HexStringToByteArray (newUUID);

			if (bytes == null)
				return null;

			// Reversal puts the last byte first: if "2800" parses to 0x28, 0x00, the stored array
			// is 0x00, 0x28.
			Array.Reverse (bytes);

		    return bytes;

		}
	}
}
