/*
 * Builds the Intel HEX records that write an open code and a secret code, packed as digits, to a
 * given flash address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HexLib;

namespace MelvoTo
{
	public class SettingsSection
	{
        public UInt32 Address { get; private set; }
        public string OpenCode { get; private set; }
        public string SecretCode { get; private set; }

		public SettingsSection(UInt32 address, string openCode, string secretCode)
		{
            Address = address;
            OpenCode = openCode;
            SecretCode = secretCode;
		}
		
		/// <summary>
		/// The open code must be exactly 5 digits and the secret exactly 4, or STMCode.FromString
		/// throws. The record list is an extended linear address record carrying the upper address
		/// word, followed by one 8-byte data record at the lower word.
		/// </summary>
		public List<IntelHexRecord> toHexRecordsList()
		{
            List<byte> data = new List<byte>();
            data.AddRange(STMCode.FromString(OpenCode, 5).toByteArray());
            data.AddRange(STMCode.FromString(SecretCode, 4).toByteArray());
            List<IntelHexRecord> recordList = new List<IntelHexRecord>();
            recordList.Add(new IntelHexExtendedLinearAddressRecord(Address.HIWORD()));
            recordList.Add(new IntelHexDataRecord(Address.LOWORD(), data.ToArray()));
			return recordList;
		}
	}	
}
