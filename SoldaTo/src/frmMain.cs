/*
 * Main window of the flasher: it finds BLE devices through a serial-port dongle, lists them in a
 * grid, flashes a chosen firmware file to the selected device and opens a settings page for
 * devices that support it. The dongle detector starts scanning once a dongle is present, and each
 * device the manager reports is added to the grid's binding source. Scanning is never restarted or
 * the window closed directly; RefreshFlag and ExitApp mark the request, and the discovery-finished
 * handler acts on it after the scan stops. Flashing and configuring both move the wizard to
 * another page, and leaving those pages returns to the control page and scans again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

using Bled112Transport;

using MelvoTo;

namespace SoldaTo
{
    public partial class frmMain : Form
    {
		/// <summary>
		/// SelectedDevice indexes DiscoveredDevices.Items with the grid row index, so the grid's
		/// rows must stay in the same order as that list.
		/// </summary>
		private BLEManager BLEManager { get; set; }
		private BLEDevice CurrentDevice { get; set; }

		// Flashing
        private FlasherLogic FlasherLogic { get; set; }
        /// <summary>
        /// Created in setupFlasherLogic and disposed in Dispose.
        /// </summary>
        private FlasherLogicUIController FlashingUI;
        /// <summary>
        /// Set by each StartFlashing call and still null before the first one; the exit button
        /// cancels it only while FlasherLogic.Flashing is true.
        /// </summary>
        private CancellationTokenSource FlasherTaskToken { get; set; }

		// Settings
		private SettingsUI SettingsUI;

		// Dialogs
        frmLog LogDialog;
        /// <summary>
        /// Receives an empty message with true when a flashing run starts, and each client or
        /// flasher log message with false.
        /// </summary>
        private LogDelegate LogToDialog;

        /// <summary>
        /// Set when the user closes the window during discovery; the close is replayed once the
        /// discovery task reports it has finished.
        /// </summary>
        private bool ExitApp;

        private DongleDetectorUI DetectorUI { get; set; }
        private FileChooserUI FileChooser { get; set; }

        /// <summary>
        /// True while a refresh is pending: scanning has been stopped and must restart when the
        /// discovery task finishes. It also disables the refresh link.
        /// </summary>
        bool RefreshFlag = false;

        private const double DeviceLostTimeout = 1500;

        public frmMain()
        {
            InitializeComponent();

            // Starts from the last file path stored in user settings; FormClosing writes the
            // current path back.
            FileChooser = new FileChooserUI(txtFirmware, lblChooseFirmwareInfo, toolTip, Properties.Settings.Default.LastFile);

            Thread.CurrentThread.Name = "GUI";

            DeviceNameChecker.SupportedDeviceFilter = SupportedDevices.Types;

            // Order matters: the detector is built with BLEManager, and detection runs only after
            // its StateChangedEvent handler is attached, so a found dongle starts scanning.
            InitDeviceManager();
            InitDongleDetector();
            DetectorUI.DetectBluetoothDongle();

            toolTip.SetToolTip(cmdChooseFirmware, Resources.Strings.frmMain.OpenFirmwareTooltip);

			SettingsUI = new SettingsUI(cmdReadSettings, cmdWriteSettings, cmdBackFromSettings, lblSettingsResult, panelSettings);
			// Leaving settings clears the message and returns to the control page; RefreshScanning
			// only stops discovery, and the finished handler starts it again.
			SettingsUI.ExitSettings += (object sender, EventArgs e) =>
			{
				lblCompabilityInfo.Text = String.Empty;
			    RefreshScanning();
                wizard.MoveToPage((int)WizardPage.PageControl);
			};

			UpdateUI();
            this.Text = string.Format("{0} v{1}", EnvironmentInfo.AppName, EnvironmentInfo.Version);
            // Branded builds show both powered-by labels and images; the plain build shows the log
            // link instead, plus the service link when IsRussian is true.
            if (EnvironmentInfo.IsGhostProgrammerBrandedVersion)
            {
                this.Icon = Properties.Resources.Dallerex;
                lblPowered1.Visible = lblPowered2.Visible = imagePowered1.Visible = imagePowered2.Visible = true;
            }
            else if (EnvironmentInfo.IsPelvolinBrandedVersion)
            {
                this.Icon = Properties.Resources.Pelvolin;
                lblPowered1.Visible = lblPowered2.Visible = imagePowered1.Visible = imagePowered2.Visible = true;
            }
            else
            {
                cmdShowLog.Visible = true;
                if (EnvironmentInfo.IsRussian)
                {
                    linkServiceSite.Visible = true;
                }
            }
        }

		#region DeviceManager and DongleDetector setup
		public void InitDeviceManager()
        {
			BLEManager = new BLEManager(EnvironmentInfo.Version, "");
            setupFlasherLogic();

            // Only the four designer columns appear, each filled through its DataPropertyName.
            gridDevices.AutoGenerateColumns = false;
            DeviceBindingSource = new BindingSource();
            DeviceBindingSource.DataSource = new UIThreadBindingList<BLEDevice>(gridDevices, BLEManager.DiscoveredDevices.Items);
            gridDevices.DataSource = DeviceBindingSource;
            // Each found device is appended to the binding source through the grid, then UpdateUI
            // runs so the flash button reflects the new rows.
            BLEManager.DeviceFoundEvent += (object sender, BLEDeviceEventArgs e) =>
            {
                gridDevices.InvokeIfRequired(() =>
                {
                    DeviceBindingSource.Add(e.Device);
                    cmdRefresh.InvokeIfRequired(() => { UpdateUI(); });
                });
            };

            // On a serial port error the dongle is checked again and the handler returns early,
            // skipping the pending close, the refresh and the UpdateUI call below.
            BLEManager.DiscoveryTaskFinishedEvent += (object sender, BLEManagerDiscoveryTaskFinishedEventArgs e) =>
            {
                if(e.SerialPortError)
                {
                    wizard.InvokeIfRequired(() =>
                    {
                        DetectorUI.CheckBluetoothDongle();
                    });
                    return;
                }
                else
                {
                    // Close app on close button
                    if (ExitApp)
                    {
                        // The second close passes through FormClosing with ExitApp already true,
                        // so it is not cancelled again and the last file path is saved.
                        this.InvokeIfRequired(() => Close());
                    }

                    // Refresh devices
                    if (RefreshFlag)
                    {
                        // Cleared before scanning restarts, so a later finished event does not
                        // restart it again and UpdateUI re-enables the refresh link.
                        RefreshFlag = false;
                        gridDevices.InvokeIfRequired(() =>
                        {
                            StartScanning();
                        });
                    }
                }

                cmdRefresh.InvokeIfRequired(() => { UpdateUI(); });
            };

            UpdateUI();
        }

        public void InitDongleDetector()
        {
            DetectorUI = new DongleDetectorUI(BLEManager, wizard, lblBleDeviceError);
            DetectorUI.StateChangedEvent += (object sender, DongleDetectorStateChangedEventArgs e) =>
            {
                // A newly detected dongle discards any pending refresh and starts scanning at
                // once.
                if (e.DongleDetected)
                {
                    RefreshFlag = false;
                    StartScanning();
                }
                UpdateUI();
            };
        }
        #endregion

        #region Flashing logic setup

        private void setupFlasherLogic()
        {
            FlasherLogic = new FlasherLogic(EnvironmentInfo.Version);
            FlashingUI = new FlasherLogicUIController(FlasherLogic, this);

            // The log dialog is created and shown at startup; cmdShowLog only shows the same
            // instance again.
            LogDialog = new frmLog();
            LogToDialog = new LogDelegate(LogDialog.Log);
            LogDialog.Show();
            FlasherLogic.Client.LogEvent += (object sender1, MessageEventArgs e1) =>
            {
                LogToDialog(e1.Message, false);
            };
            FlasherLogic.LogEvent += (object sender1, MessageEventArgs e1) =>
            {
                LogToDialog(e1.Message, false);
            };
            FlasherLogic.StartedEvent += (object sender1, EventArgs e1) =>
            {
                LogToDialog(String.Empty, true);
            };
        }

        #endregion

        #region Buttons
        private void cmdChooseFirmware_Click(object sender, EventArgs e)
        {
            if (FileChooser.OpenFile())
            {
				lblCompabilityInfo.Text = String.Empty;
                UpdateUI();
            }
        }
        #endregion

        #region Device scanning methods

        /// <summary>
        /// Clears the device list, attaches the dongle's port and starts discovery; if either step
        /// returns false, the dongle is checked again.
        /// </summary>
        private void StartScanning()
        {
            BLEManager.DiscoveredDevices.ClearEvents();
            DeviceBindingSource.Clear();

            bool exception = true;

            // Uses the port the detector found, so this depends on DetectorUI.PortInfo having been
            // filled by detection.
            if (BLEManager.AttachSerialPort(DetectorUI.PortInfo.Name))
            {
                if (BLEManager.StartScanning())
                {
                    exception = false;
                    UpdateUI();
                }
            }
            if (exception)
            {
                DetectorUI.CheckBluetoothDongle();
            }
        }

        private void StopScanning()
        {
            BLEManager.StopScanning();
        }

        /// <summary>
        /// Example: clicking refresh sets RefreshFlag and disables the link, then stops discovery;
        /// when the manager later raises DiscoveryTaskFinishedEvent, the handler clears the flag
        /// and calls StartScanning.
        /// </summary>
        private void RefreshScanning()
        {
            RefreshFlag = true;
            UpdateUI();
            StopScanning();
        }

        #endregion

        #region UI methods
        // UI methods
        private void UpdateUI()
        {
            // Flashing needs both a valid firmware file and a selected row; refresh is disabled
            // while a refresh is pending.
            bool valid = FileChooser.Valid;
            bool selected = gridDevices.SelectedRows.Count > 0;

            cmdStartFlashing.Enabled = valid && selected;
            cmdRefresh.Enabled = !RefreshFlag;
        }
        #endregion

        #region Flashing Control


        /// <summary>
        /// The first close is refused while flashing. Otherwise settings are cleaned, and if
        /// discovery is running it is stopped and the close is deferred through ExitApp. User
        /// settings are saved only when the close goes ahead.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!ExitApp)
            {
                if (FlasherLogic.Flashing)
                {
                    MessageBox.Show(Resources.Strings.frmMain.CloseMessageText, Resources.Strings.frmMain.CloseMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    e.Cancel = true;
                    return;
                }
				SettingsUI.Clean();
                if (BLEManager != null && BLEManager.DiscoveryMode)
                {
                    BLEManager.StopScanning();
                    ExitApp = true;
                    e.Cancel = true;
                }
            }
            if (!e.Cancel)
            {
                SoldaTo.Properties.Settings.Default.LastFile = FileChooser.FilePath;
                SoldaTo.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// While flashing, this button only cancels the task and the page stays. Afterwards it
        /// returns to the control page, hides retry and scans again.
        /// </summary>
        private void cmdExitFlashing_Click(object sender, EventArgs e)
        {
            if (FlasherLogic.Flashing)
            {
                FlasherTaskToken.Cancel();
            }
            else
            {
                wizard.MoveToPage((int)WizardPage.PageControl);
                cmdRetryFlashing.Visible = false;
                StartScanning();
            }
            UpdateUI();
        }


        #endregion

        private void cmdFlash_Click(object sender, EventArgs e)
        {
			BLEDevice device = SelectedDevice();
			// The compatibility check writes its reason into lblCompabilityInfo when it rejects
			// the device.
			if (device != null && CheckDeviceCompability(device))
			{
				StartFlashing(device);
			}
		}

		private void cmdRetryFlashing_Click(object sender, EventArgs e)
		{
			// Retries on the device the flasher client used in the last run, not on the grid
			// selection, which was cleared when scanning stopped.
			StartFlashing(FlasherLogic.Client.Device);
		}

		private void StartFlashing(BLEDevice device)
		{
			// Discovery is stopped before the flashing task runs; it restarts only through the
			// exit button.
			StopScanning();
            FlasherTaskToken = FlasherLogic.RunFlashingTask(device, FileChooser.Binaries);
            UpdateUI();
			wizard.MoveToPage((int)WizardPage.PageFlashing);
		}

        /// <summary>
        /// Returns null when no row is selected or the row index is outside Items, because either
        /// case throws inside the try.
        /// </summary>
        private BLEDevice SelectedDevice()
        {
			try
			{
				int rowIndex = gridDevices.SelectedRows[0].Index;
				return BLEManager.DiscoveredDevices.Items[rowIndex];
			}
			catch (Exception)
			{
				return null;
			}
        }
        
        #region Dialogs

        private void cmdShowLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LogDialog.Show();
        }
        
        #endregion

        private void gridDevices_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;
            if (dataGridView.DataSource == null)
                return;

            sbyte rssi;
            // Index 3 is ColumnRSSI, the fourth column in the designer's AddRange.
            const int RSSIColumnIndex = 3;
            // Only RSSI cells whose text parses as a signed byte get a bar; any other cell falls
            // back to default painting.
            if (e.RowIndex >= 0 && e.RowIndex < DeviceBindingSource.Count && e.ColumnIndex == RSSIColumnIndex
                && sbyte.TryParse(e.Value as string, out rssi))
            {
                System.Drawing.Rectangle rect = e.CellBounds;
                e.PaintBackground(rect, true);
                // Example: a 26-pixel cell at (100, 50) becomes a rectangle at (99, 52), 21 high;
                // at 60 percent the width is 60, then the offset and trim give a bar at x=100, 58
                // wide. The width is the percentage in pixels, not scaled to the cell width.
                rect.Offset(-1, 2);
                rect.Height -= 5;
                int width = RSSI.RSSIToPersents(rssi);

                rect.Width = width;
                using (SolidBrush brush = new SolidBrush(RSSIColor.FromRSSI(rssi)))
                {
                    rect.Offset(1, 0);
                    rect.Width -= 2;
                    e.Graphics.FillRectangle(brush, rect);
                }

                // The text is drawn over the bar, and Handled stops the grid from painting the
                // cell again.
                e.PaintContent(e.CellBounds);
                e.Handled = true;
            }
        }

        private void cmdRefresh_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RefreshScanning();
        }

        private void linkServiceSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://service.example/");
        }

        /// <summary>
        /// Checks run in order and the first failure sets its message and returns false: outdated
        /// firmware on radio major version 2 or higher, firmware needing a newer radio, a device
        /// needing a newer app version, then a device type mismatch.
        /// </summary>
        private bool CheckDeviceCompability(BLEDevice device)
        {
			if (FileChooser.OutdatedFirmware && device.NRFVersion.MajorVersion >= 2)
			{
				lblCompabilityInfo.Text = Resources.Strings.frmMain.CompabilityOldFirmwareNewHardware;
				return false;
			}
			if (!FileChooser.OutdatedFirmware && FileChooser.FirmwareInfo.NRFMinVersion > device.NRFVersion)
			{
				lblCompabilityInfo.Text = string.Format(Resources.Strings.frmMain.CompabilityNRFVersion1, FileChooser.FirmwareInfo.NRFMinVersion.ToString());
				return false;
			}
			if (EnvironmentInfo.Version < device.MinSupportedFlasherVersion)
			{
				lblCompabilityInfo.Text = string.Format(Resources.Strings.frmMain.CompabilityFlasherVersion2, EnvironmentInfo.AppName, device.MinSupportedFlasherVersion.ToString());
				return false;
			}

			// Checking device type
			var fileType = (FileChooser.FirmwareInfo != null) ? FileChooser.FirmwareInfo.DeviceType : DeviceType.None;
			var deviceType = device.DeviceType;
			// A missing FirmwareInfo counts as DeviceType.None, which fails here unless the device
			// reports None too.
			if (fileType != deviceType)
			{
				lblCompabilityInfo.Text = Resources.Strings.frmMain.CompabilityDIfferentTypes;
				return false;
			}
			lblCompabilityInfo.Text = string.Empty;
            return true;
		}

        private void gridDevices_SelectionChanged(object sender, EventArgs e)
        {
			lblCompabilityInfo.Text = String.Empty;
			// SelectedDevice may be null here, for example when the list has just been cleared.
			cmdConfigure.Visible = SoldaTo.Settings.SettingsSupport.IsSettingSupported(SelectedDevice());
			UpdateUI();
        }

        /// <summary>
        /// Checks the device is online, supported by this app version, has sent its information and
        /// is not in bootloader mode. It then reads the settings revision and finds a parser for
        /// it, disconnecting on a read or parser failure.
        /// </summary>
        private void cmdConfigure_Click(object sender, EventArgs e)
        {
			BLEDevice device = SelectedDevice();
			if (device == null)
				return;

			if (!device.Online)
			{
				lblCompabilityInfo.Text = Resources.Strings.frmMain.ConfigureOffline;
				return;
			}
			if (EnvironmentInfo.Version < device.MinSupportedFlasherVersion)
			{
				lblCompabilityInfo.Text = string.Format(Resources.Strings.frmMain.CompabilityFlasherVersion2, EnvironmentInfo.AppName, device.MinSupportedFlasherVersion.ToString());
				return;
			}
			if (!device.InformationReceived)
			{
				lblCompabilityInfo.Text = Resources.Strings.frmMain.ConfigureNoInformation;
				return;
			}
			if (device.BootloaderMode)
			{
				lblCompabilityInfo.Text = Resources.Strings.frmMain.ConfigureBootloader;
				return;
			}

			var io = new SoldaTo.Settings.SettingsIO(device);
			if (!io.ReadRevision())
			{
				lblCompabilityInfo.Text = Resources.Strings.frmMain.ConfigureCantRead;
				io.Client.Device.Disconnect();
				return;
			}

			var parser = SoldaTo.Settings.SettingsSupport.ParserForDevice(device, io.Revision);
			if (parser == null)
			{
				lblCompabilityInfo.Text = string.Format(Resources.Strings.frmMain.ConfigureRevisonNotSupported1, io.Revision.ToString());
				io.Client.Device.Disconnect();
				return;
			}
			
			// On success the connected SettingsIO and parser go to SettingsUI, and
			// cmdBackFromSettings raises ExitSettings to leave the page.
			SettingsUI.ReadSettings(io, parser);
            wizard.MoveToPage((int)WizardPage.PagwSettingsCSDI);
        }

        protected override void Dispose(bool disposing)
        {
			// The detector, flashing UI and settings UI are disposed only together with the
			// designer components.
			if (disposing && (components != null))
			{
				components.Dispose();
				DetectorUI.Dispose();
				FlashingUI.Dispose();
				SettingsUI.Dispose();
			}
			base.Dispose(disposing);
        }

    }
}
