/*
 * Reads an Intel HEX text file line by line into typed record objects, keeping each unparsable
 * line with its 1-based line number, and can write the records back out or pull payload bytes from
 * the custom record types. Parse fills Records and ErrorLines through
 * IntelHexRecordFactory.FromString and sets Valid. The other members only read Records, so they
 * reflect whatever the last Parse or constructor left there.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

namespace HexLib
{
    public class IntelHexParser
    {
        public List<IntelHexRecord> Records { get; private set; }
        public List<ErrorLine> ErrorLines { get; private set; }
        public bool Valid { get; private set; }

        public IntelHexParser()
        {
            Records = new List<IntelHexRecord>();
            ErrorLines = new List<ErrorLine>();
            Valid = false;
        }

        /// <summary>
        /// Adopts the given list itself rather than a copy, so a later Parse or Reset clears the
        /// caller's list too; Valid stays false.
        /// </summary>
        public IntelHexParser(List<IntelHexRecord> records)
            : this()
        {
            Records = records;
        }

        public IntelHexParser(string filePath, bool checkDataPacketsSize = true)
            : this()
        {
            Parse(filePath, checkDataPacketsSize);
        }

        /// <summary>
        /// Returns true only when an end-of-file record is reached and no earlier line failed;
        /// lines after that record are never read, and a file without one returns false even if
        /// every line parsed.
        /// </summary>
        public bool Parse(string filePath, bool checkDataPacketsSize = true)
        {
            Reset();
            // Starts optimistic so any failing line can switch it off while reading continues,
            // which lets every bad line before the end record be collected.
            Valid = true;
            int i = 0;
            using (StreamReader sr = new StreamReader(filePath))
            {
                while (!sr.EndOfStream)
                {
                    i++;
                    string line = sr.ReadLine();
                    IntelHexRecord record = IntelHexRecordFactory.FromString(line, checkDataPacketsSize);
                    if (record == null)
                    {
                        Valid = false;
                        ErrorLines.Add(new ErrorLine(i, line));
                    }
                    else
                    {
                        Records.Add(record);
                        if (record is IntelHexEndOfFileRecord)
                        {
                            return Valid;
                        }
                    }
                }
            }
            // Reached only when the stream ends without an end-of-file record.
            Valid = false;
            return false;
        }

        public void Reset()
        {
            Records.Clear();
            ErrorLines.Clear();
            Valid = false;
        }

        public string[] ToStringList()
        {
            return Records.Select(i => i.ToHexString()).ToArray();
        }

        public void SaveAs(string filePath)
        {
            File.WriteAllLines(filePath, Records.Select(i => i.ToHexString()), Encoding.ASCII);
        }

        /// <summary>
        /// Returns null both for an invalid file and for any exception, such as a missing file, so
        /// callers cannot tell these cases apart.
        /// </summary>
        public static IntelHexParser FromFile(string filePath, bool checkDataPacketsSize = true)
        {
            try
            {
                IntelHexParser parser = new IntelHexParser(filePath, checkDataPacketsSize);
                return parser.Valid ? parser : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// True as soon as any CRC record (type 6) is present; the record's value is not checked.
        /// </summary>
        public bool IsEncriptedFirmware
        {
            get
            {
                foreach (IntelHexRecord record in Records)
                {
                    if (record is IntelHexCRCRecord)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Concatenates the payloads of all metainformation records in file order, the reverse of
        /// the 16-byte split in MetainformationRecordsFromData; gives an empty array if there are
        /// none.
        /// </summary>
        public byte[] GetMetainformationData()
        {
            var data = new List<byte>();

            foreach (IntelHexRecord record in Records)
            {
                if (record is IntelHexMetainformationRecord)
                {
                    data.AddRange((record as IntelHexMetainformationRecord).Data);
                }
            }

            return data.ToArray();
        }

        public byte[] GetDescriptorData()
        {
            var data = new List<byte>();

            foreach (IntelHexRecord record in Records)
            {
                if (record is IntelHexDescriptorInfoRecord)
                {
                    data.AddRange((record as IntelHexDescriptorInfoRecord).Data);
                }
            }

            return data.ToArray();
        }

        public class ErrorLine
        {
            public int LineNumber { get; private set; }
            public string Text { get; private set; }

            public ErrorLine(int lineNumber, string text)
            {
                LineNumber = lineNumber;
                Text = text;
            }
        }
    }
}
