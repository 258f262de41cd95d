/*
 * Binds a WinForms text box, label and tooltip to an Intel HEX firmware file that is chosen by
 * path or through a file dialog. OpenFile runs the file through IntelHexParser, builds and
 * compacts the binaries, requires a CRC, and then reads firmware metainformation and descriptor
 * data. The first failing step stops the chain and leaves its message in Info. UpdateUI then shows
 * the file name, a full-path tooltip and that message in green or red according to Valid.
 * FirmwareInfo and DescriptorInfo are reassigned only when parsing reaches the metainformation
 * step.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Strings = SoldaTo.Resources.Strings;
using HexLib;
using HexLib.Binary;
using MelvoTo;

namespace SoldaTo
{
    public class FileChooserUI
    {
        private static readonly Color ValidTextColor = Color.ForestGreen;
        private static readonly Color InvalidTextColor = Color.Red;

        public IntelHexParser Parser { get; private set; }
        public IntelHexBinaries Binaries { get; private set; }
        public STMFirmwareInfo FirmwareInfo { get; private set; }
        public CarDescriptorInfo DescriptorInfo { get; private set; }
        public NumericVersion NRFMinVersion { get; private set; }
        public string FilePath { get; private set; }
        /// <summary>
        /// Path.GetFileName can throw on a path with invalid characters, so any exception turns
        /// into an empty name in the text box.
        /// </summary>
        public string FileName { get { try { return Path.GetFileName(FilePath); } catch { return string.Empty; } } }
        /// <summary>
        /// This is true before any file has been opened, and whenever the firmware info factory
        /// returned null.
        /// </summary>
        public bool OutdatedFirmware { get { return FirmwareInfo == null; } }
        public bool Valid { get; private set; }

        public TextBox TextBoxControl { get; private set; }
        public Label InfoLabelControl { get; private set; }
        public ToolTip Tooltip { get; private set; }
        public string Info { get; private set; }

        public FileChooserUI(TextBox inputTextBox, Label info, ToolTip tooltip)
        {
            Parser = new IntelHexParser();
            FilePath = string.Empty;
            FirmwareInfo = null;
            DescriptorInfo = null;
            Valid = false;
            TextBoxControl = inputTextBox;
            InfoLabelControl = info;
            Tooltip = tooltip;
        }

        public FileChooserUI(TextBox inputTextBox, Label info, ToolTip tooltip, string filepath)
            : this(inputTextBox, info, tooltip)
        {
            // With a null or empty path nothing is parsed, and the controls keep whatever they
            // already show.
            if (filepath != null && filepath != string.Empty)
            {
                OpenFile(filepath);
            }
        }

        /// <summary>
        /// A cancelled dialog yields an empty string, so OpenFile returns false and leaves the UI
        /// untouched.
        /// </summary>
        public bool OpenFile() { return OpenFile(OpenFileDialog()); }
        public bool OpenFile(string path)
        {
            // The return value only says whether a path was given; a file that fails to parse
            // still returns true, so callers must read Valid.
            if (path == string.Empty) return false;

            Valid = ParseHexFile(path);

            // The path is stored whatever the parse result, so a rejected file is still named in
            // the text box.
            FilePath = path;

            UpdateUI();
            return true;
        }

        private string OpenFileDialog()
        {
            using (OpenFileDialog open = new OpenFileDialog())
            {
                open.Filter = "Intel HEX firmware (*.hex)|*.hex|All files (*.*)|*.*";
                open.FilterIndex = 1;
                open.RestoreDirectory = true;
                if (open.ShowDialog() == DialogResult.OK)
                {
                    return open.FileName;
                }
                return string.Empty;
            }
        }

        private bool ParseHexFile(string fileName)
        {
            // This is cleared first so that a failed parse does not leave binaries from a
            // previously opened file.
            Binaries = null;

            try
            {
                Parser.Parse(fileName, false);
            }
            catch (Exception)
            {
                Info = Strings.FileChooserUI.ErrorParsing;
                return false;
            }

            if (!Parser.Valid)
            {
                if (Parser.ErrorLines.Count > 0)
                {
                    Info = string.Format(Strings.FileChooserUI.ErrorParsingWithStringNumber1, Parser.ErrorLines[0].LineNumber);
                }
                else
                {
                    Info = Strings.FileChooserUI.ErrorParsing;
                }
                return false;
            }

            Binaries = IntelHexBinaries.FromIntelHexParser(Parser);

            if (Binaries == null)
            {
                Info = Strings.FileChooserUI.ErrorMakeBinary;
                return false;
            }

            Binaries.CompactRecordsWithMaximumBlockSize();

            if (!Binaries.CRCDefined)
            {
                Info = Strings.FileChooserUI.ErrorCRC;
                return false;
            }

            return CheckMetainformation();
        }

        private bool CheckMetainformation()
        {
            FirmwareInfo = STMFirmwareInfoFactory.FromData(Parser.GetMetainformationData());
            DescriptorInfo = CarDescriptorInfoFactory.ParseData(Parser.GetDescriptorData());

            // The version check runs only when metainformation was found, so files without it pass
            // and fall through to the plain success message.
            if (FirmwareInfo != null && EnvironmentInfo.Version < FirmwareInfo.FlasherMinVersion)
            {
                Info = string.Format(Strings.FileChooserUI.ErrorFlasherVersion1, FirmwareInfo.FlasherMinVersion.ToString());
                return false;
            }

            // The message depends on which info objects exist; a descriptor without firmware info
            // still gets only the plain Success text.
            if (FirmwareInfo != null && DescriptorInfo != null)
            {
                Info = string.Format(Strings.FileChooserUI.SuccessVersionDescription3, 
                    DeviceTypeRoutine.AdvertisingName(FirmwareInfo.DeviceType).ToUpper(), 
                    FirmwareInfo.Version.ToString(), 
                    DescriptorInfo.Name);
            }
            else if (FirmwareInfo != null && DescriptorInfo == null)
            {
                Info = string.Format(Strings.FileChooserUI.SuccessVersion2,
                    DeviceTypeRoutine.AdvertisingName(FirmwareInfo.DeviceType).ToUpper(),
                    FirmwareInfo.Version.ToString());
            }
            else
            {
                Info = Strings.FileChooserUI.Success;
            }

            return true;
        }

        private void UpdateUI()
        {
            TextBoxControl.Text = FileName;
            Tooltip.SetToolTip(TextBoxControl, FilePath);
            // Valid picks the colour, and Info holds the message from the most recent parse.
            InfoLabelControl.ForeColor = Valid ? ValidTextColor : InvalidTextColor;
            InfoLabelControl.Text = Info;
        }
    }
}
