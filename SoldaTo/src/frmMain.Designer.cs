namespace SoldaTo
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TabPage wizardBleDeviceError;

        private System.Windows.Forms.PictureBox picBleDeviceActivity;
        private System.Windows.Forms.Label lblBleDeviceSearch;

        private System.Windows.Forms.TabPage wizardFlashingPage;

        private System.Windows.Forms.Label lblProgressInfo;

        private System.Windows.Forms.TabPage wizardControlPage;

        private System.Windows.Forms.Button cmdStartFlashing;
 
        private System.Windows.Forms.Label lblChooseFirmwareInfo;
        private System.Windows.Forms.Button cmdChooseFirmware;
        private System.Windows.Forms.TextBox txtFirmware;
        private System.Windows.Forms.Label lblFirmwareInfo;

        private System.Windows.Forms.Label lblDeviceInfo;

        private WizardPagesControl.WizardPages wizard;
        private System.Windows.Forms.Label lblBleDeviceError;
        private System.Windows.Forms.Panel panelBleDevicePic;
        private System.Windows.Forms.Label lblStageReboot;
        private System.Windows.Forms.Label lblStageWriteCRC;
        private System.Windows.Forms.Label lblStageWriteData;
        private System.Windows.Forms.Label lblStageEraseFlash;
        private System.Windows.Forms.Label lblStageJumpToBootloader;
        private System.Windows.Forms.LinkLabel cmdShowLog;
        public System.Windows.Forms.Label lblFlashingResult;
        public System.Windows.Forms.Button cmdExitFlashing;
        public System.Windows.Forms.Button cmdRetryFlashing;
        public System.Windows.Forms.PictureBox picStageJumpToBootloader;
        public System.Windows.Forms.PictureBox picStageWriteData;
        public System.Windows.Forms.PictureBox picStageReboot;
        public System.Windows.Forms.PictureBox picStageWriteCRC;
        public System.Windows.Forms.PictureBox picStageEraseFlash;
        public System.Windows.Forms.Label lblTimer;
        public System.Windows.Forms.ProgressBar progressFlashing;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblHorizontalLine;
        private System.Windows.Forms.DataGridView gridDevices;
        private System.Windows.Forms.BindingSource DeviceBindingSource;
        private System.Windows.Forms.LinkLabel cmdRefresh;
        private System.Windows.Forms.LinkLabel linkServiceSite;
        private System.Windows.Forms.Label lblCompabilityInfo;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFirmware;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnRadio;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnRSSI;
        private System.Windows.Forms.PictureBox imagePowered1;
        private System.Windows.Forms.Label lblPowered1;
        private System.Windows.Forms.PictureBox imagePowered2;
        private System.Windows.Forms.Label lblPowered2;
        private System.Windows.Forms.Button cmdConfigure;
        private System.Windows.Forms.TabPage wizardSettingsCSDI;
        private System.Windows.Forms.Button cmdWriteSettings;
        private System.Windows.Forms.Button cmdReadSettings;
        private System.Windows.Forms.Button cmdBackFromSettings;
        private System.Windows.Forms.Label lblSettingsResult;
		private System.Windows.Forms.Panel panelSettings;
		private Settings.CSDISettingsControl csdiSettingsControl1;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.wizard = new WizardPagesControl.WizardPages();
            this.wizardControlPage = new System.Windows.Forms.TabPage();
            this.cmdConfigure = new System.Windows.Forms.Button();
            this.imagePowered1 = new System.Windows.Forms.PictureBox();
            this.lblPowered1 = new System.Windows.Forms.Label();
            this.lblCompabilityInfo = new System.Windows.Forms.Label();
            this.linkServiceSite = new System.Windows.Forms.LinkLabel();
            this.cmdRefresh = new System.Windows.Forms.LinkLabel();
            this.gridDevices = new System.Windows.Forms.DataGridView();
            this.columnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnFirmware = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnRadio = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnRSSI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmdStartFlashing = new System.Windows.Forms.Button();
            this.lblChooseFirmwareInfo = new System.Windows.Forms.Label();
            this.cmdChooseFirmware = new System.Windows.Forms.Button();
            this.txtFirmware = new System.Windows.Forms.TextBox();
            this.lblFirmwareInfo = new System.Windows.Forms.Label();
            this.lblDeviceInfo = new System.Windows.Forms.Label();
            this.wizardFlashingPage = new System.Windows.Forms.TabPage();
            this.cmdShowLog = new System.Windows.Forms.LinkLabel();
            this.imagePowered2 = new System.Windows.Forms.PictureBox();
            this.lblPowered2 = new System.Windows.Forms.Label();
            this.lblHorizontalLine = new System.Windows.Forms.Label();
            this.lblFlashingResult = new System.Windows.Forms.Label();
            this.lblStageReboot = new System.Windows.Forms.Label();
            this.lblStageWriteCRC = new System.Windows.Forms.Label();
            this.lblStageWriteData = new System.Windows.Forms.Label();
            this.lblStageEraseFlash = new System.Windows.Forms.Label();
            this.lblStageJumpToBootloader = new System.Windows.Forms.Label();
            this.cmdRetryFlashing = new System.Windows.Forms.Button();
            this.cmdExitFlashing = new System.Windows.Forms.Button();
            this.lblTimer = new System.Windows.Forms.Label();
            this.lblProgressInfo = new System.Windows.Forms.Label();
            this.progressFlashing = new System.Windows.Forms.ProgressBar();
            this.picStageWriteData = new System.Windows.Forms.PictureBox();
            this.picStageReboot = new System.Windows.Forms.PictureBox();
            this.picStageWriteCRC = new System.Windows.Forms.PictureBox();
            this.picStageEraseFlash = new System.Windows.Forms.PictureBox();
            this.picStageJumpToBootloader = new System.Windows.Forms.PictureBox();
            this.wizardBleDeviceError = new System.Windows.Forms.TabPage();
            this.panelBleDevicePic = new System.Windows.Forms.Panel();
            this.lblBleDeviceError = new System.Windows.Forms.Label();
            this.lblBleDeviceSearch = new System.Windows.Forms.Label();
            this.picBleDeviceActivity = new System.Windows.Forms.PictureBox();
            this.wizardSettingsCSDI = new System.Windows.Forms.TabPage();
            this.panelSettings = new System.Windows.Forms.Panel();
            this.lblSettingsResult = new System.Windows.Forms.Label();
            this.cmdWriteSettings = new System.Windows.Forms.Button();
            this.cmdReadSettings = new System.Windows.Forms.Button();
            this.cmdBackFromSettings = new System.Windows.Forms.Button();
            this.csdiSettingsControl1 = new SoldaTo.Settings.CSDISettingsControl();
            this.wizard.SuspendLayout();
            this.wizardControlPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imagePowered1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDevices)).BeginInit();
            this.wizardFlashingPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imagePowered2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStageWriteData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStageReboot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStageWriteCRC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStageEraseFlash)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStageJumpToBootloader)).BeginInit();
            this.wizardBleDeviceError.SuspendLayout();
            this.panelBleDevicePic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBleDeviceActivity)).BeginInit();
            this.wizardSettingsCSDI.SuspendLayout();
            this.panelSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // wizard
            // 
            this.wizard.Controls.Add(this.wizardControlPage);
            this.wizard.Controls.Add(this.wizardFlashingPage);
            this.wizard.Controls.Add(this.wizardBleDeviceError);
            this.wizard.Controls.Add(this.wizardSettingsCSDI);
            resources.ApplyResources(this.wizard, "wizard");
            this.wizard.Name = "wizard";
            this.wizard.SelectedIndex = 0;
            // 
            // wizardControlPage
            // 
            this.wizardControlPage.Controls.Add(this.cmdConfigure);
            this.wizardControlPage.Controls.Add(this.imagePowered1);
            this.wizardControlPage.Controls.Add(this.lblPowered1);
            this.wizardControlPage.Controls.Add(this.lblCompabilityInfo);
            this.wizardControlPage.Controls.Add(this.linkServiceSite);
            this.wizardControlPage.Controls.Add(this.cmdRefresh);
            this.wizardControlPage.Controls.Add(this.gridDevices);
            this.wizardControlPage.Controls.Add(this.cmdStartFlashing);
            this.wizardControlPage.Controls.Add(this.lblChooseFirmwareInfo);
            this.wizardControlPage.Controls.Add(this.cmdChooseFirmware);
            this.wizardControlPage.Controls.Add(this.txtFirmware);
            this.wizardControlPage.Controls.Add(this.lblFirmwareInfo);
            this.wizardControlPage.Controls.Add(this.lblDeviceInfo);
            resources.ApplyResources(this.wizardControlPage, "wizardControlPage");
            this.wizardControlPage.Name = "wizardControlPage";
            this.wizardControlPage.UseVisualStyleBackColor = true;
            // 
            // cmdConfigure
            // 
            resources.ApplyResources(this.cmdConfigure, "cmdConfigure");
            this.cmdConfigure.Name = "cmdConfigure";
            this.cmdConfigure.UseVisualStyleBackColor = true;
            this.cmdConfigure.Click += new System.EventHandler(this.cmdConfigure_Click);
            // 
            // imagePowered1
            // 
            resources.ApplyResources(this.imagePowered1, "imagePowered1");
            this.imagePowered1.Image = global::SoldaTo.Properties.Resources.QuariNo;
            this.imagePowered1.Name = "imagePowered1";
            this.imagePowered1.TabStop = false;
            // 
            // lblPowered1
            // 
            resources.ApplyResources(this.lblPowered1, "lblPowered1");
            this.lblPowered1.Name = "lblPowered1";
            // 
            // lblCompabilityInfo
            // 
            this.lblCompabilityInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblCompabilityInfo.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.lblCompabilityInfo, "lblCompabilityInfo");
            this.lblCompabilityInfo.Name = "lblCompabilityInfo";
            // 
            // linkServiceSite
            // 
            this.linkServiceSite.ActiveLinkColor = System.Drawing.Color.MediumBlue;
            resources.ApplyResources(this.linkServiceSite, "linkServiceSite");
            this.linkServiceSite.Name = "linkServiceSite";
            this.linkServiceSite.TabStop = true;
            this.linkServiceSite.VisitedLinkColor = System.Drawing.Color.Blue;
            this.linkServiceSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkServiceSite_LinkClicked);
            // 
            // cmdRefresh
            // 
            this.cmdRefresh.ActiveLinkColor = System.Drawing.Color.MediumBlue;
            resources.ApplyResources(this.cmdRefresh, "cmdRefresh");
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.TabStop = true;
            this.cmdRefresh.VisitedLinkColor = System.Drawing.Color.Blue;
            this.cmdRefresh.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.cmdRefresh_LinkClicked);
            // 
            // gridDevices
            // 
            this.gridDevices.AllowUserToAddRows = false;
            this.gridDevices.AllowUserToDeleteRows = false;
            this.gridDevices.AllowUserToResizeColumns = false;
            this.gridDevices.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.AntiqueWhite;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.gridDevices.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gridDevices.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridDevices.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gridDevices.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.gridDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridDevices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnName,
            this.ColumnFirmware,
            this.ColumnRadio,
            this.ColumnRSSI});
            resources.ApplyResources(this.gridDevices, "gridDevices");
            this.gridDevices.MultiSelect = false;
            this.gridDevices.Name = "gridDevices";
            this.gridDevices.ReadOnly = true;
            this.gridDevices.RowHeadersVisible = false;
            this.gridDevices.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.gridDevices.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.gridDevices.RowTemplate.Height = 26;
            this.gridDevices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridDevices.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridDevices_CellPainting);
            this.gridDevices.SelectionChanged += new System.EventHandler(this.gridDevices_SelectionChanged);
            // 
            // columnName
            // 
            this.columnName.DataPropertyName = "DisplayName";
            resources.ApplyResources(this.columnName, "columnName");
            this.columnName.Name = "columnName";
            this.columnName.ReadOnly = true;
            this.columnName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.columnName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnFirmware
            // 
            this.ColumnFirmware.DataPropertyName = "FirmwareDescription";
            resources.ApplyResources(this.ColumnFirmware, "ColumnFirmware");
            this.ColumnFirmware.Name = "ColumnFirmware";
            this.ColumnFirmware.ReadOnly = true;
            this.ColumnFirmware.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // ColumnRadio
            // 
            this.ColumnRadio.DataPropertyName = "NRFVersion";
            dataGridViewCellStyle2.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.ColumnRadio.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.ColumnRadio, "ColumnRadio");
            this.ColumnRadio.Name = "ColumnRadio";
            this.ColumnRadio.ReadOnly = true;
            // 
            // ColumnRSSI
            // 
            this.ColumnRSSI.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnRSSI.DataPropertyName = "DisplayRSSI";
            resources.ApplyResources(this.ColumnRSSI, "ColumnRSSI");
            this.ColumnRSSI.Name = "ColumnRSSI";
            this.ColumnRSSI.ReadOnly = true;
            this.ColumnRSSI.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColumnRSSI.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            // 
            // cmdStartFlashing
            // 
            resources.ApplyResources(this.cmdStartFlashing, "cmdStartFlashing");
            this.cmdStartFlashing.Name = "cmdStartFlashing";
            this.cmdStartFlashing.UseVisualStyleBackColor = true;
            this.cmdStartFlashing.Click += new System.EventHandler(this.cmdFlash_Click);
            // 
            // lblChooseFirmwareInfo
            // 
            resources.ApplyResources(this.lblChooseFirmwareInfo, "lblChooseFirmwareInfo");
            this.lblChooseFirmwareInfo.Name = "lblChooseFirmwareInfo";
            // 
            // cmdChooseFirmware
            // 
            resources.ApplyResources(this.cmdChooseFirmware, "cmdChooseFirmware");
            this.cmdChooseFirmware.Image = global::SoldaTo.Properties.Resources.Open;
            this.cmdChooseFirmware.Name = "cmdChooseFirmware";
            this.cmdChooseFirmware.UseVisualStyleBackColor = true;
            this.cmdChooseFirmware.Click += new System.EventHandler(this.cmdChooseFirmware_Click);
            // 
            // txtFirmware
            // 
            resources.ApplyResources(this.txtFirmware, "txtFirmware");
            this.txtFirmware.Name = "txtFirmware";
            this.txtFirmware.ReadOnly = true;
            // 
            // lblFirmwareInfo
            // 
            resources.ApplyResources(this.lblFirmwareInfo, "lblFirmwareInfo");
            this.lblFirmwareInfo.Name = "lblFirmwareInfo";
            // 
            // lblDeviceInfo
            // 
            resources.ApplyResources(this.lblDeviceInfo, "lblDeviceInfo");
            this.lblDeviceInfo.Name = "lblDeviceInfo";
            // 
            // wizardFlashingPage
            // 
            this.wizardFlashingPage.Controls.Add(this.cmdShowLog);
            this.wizardFlashingPage.Controls.Add(this.imagePowered2);
            this.wizardFlashingPage.Controls.Add(this.lblPowered2);
            this.wizardFlashingPage.Controls.Add(this.lblHorizontalLine);
            this.wizardFlashingPage.Controls.Add(this.lblFlashingResult);
            this.wizardFlashingPage.Controls.Add(this.lblStageReboot);
            this.wizardFlashingPage.Controls.Add(this.lblStageWriteCRC);
            this.wizardFlashingPage.Controls.Add(this.lblStageWriteData);
            this.wizardFlashingPage.Controls.Add(this.lblStageEraseFlash);
            this.wizardFlashingPage.Controls.Add(this.lblStageJumpToBootloader);
            this.wizardFlashingPage.Controls.Add(this.cmdRetryFlashing);
            this.wizardFlashingPage.Controls.Add(this.cmdExitFlashing);
            this.wizardFlashingPage.Controls.Add(this.lblTimer);
            this.wizardFlashingPage.Controls.Add(this.lblProgressInfo);
            this.wizardFlashingPage.Controls.Add(this.progressFlashing);
            this.wizardFlashingPage.Controls.Add(this.picStageWriteData);
            this.wizardFlashingPage.Controls.Add(this.picStageReboot);
            this.wizardFlashingPage.Controls.Add(this.picStageWriteCRC);
            this.wizardFlashingPage.Controls.Add(this.picStageEraseFlash);
            this.wizardFlashingPage.Controls.Add(this.picStageJumpToBootloader);
            resources.ApplyResources(this.wizardFlashingPage, "wizardFlashingPage");
            this.wizardFlashingPage.Name = "wizardFlashingPage";
            this.wizardFlashingPage.UseVisualStyleBackColor = true;
            // 
            // cmdShowLog
            // 
            resources.ApplyResources(this.cmdShowLog, "cmdShowLog");
            this.cmdShowLog.Name = "cmdShowLog";
            this.cmdShowLog.TabStop = true;
            this.cmdShowLog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.cmdShowLog_LinkClicked);
            // 
            // imagePowered2
            // 
            resources.ApplyResources(this.imagePowered2, "imagePowered2");
            this.imagePowered2.Image = global::SoldaTo.Properties.Resources.QuariNo;
            this.imagePowered2.Name = "imagePowered2";
            this.imagePowered2.TabStop = false;
            // 
            // lblPowered2
            // 
            resources.ApplyResources(this.lblPowered2, "lblPowered2");
            this.lblPowered2.Name = "lblPowered2";
            // 
            // lblHorizontalLine
            // 
            this.lblHorizontalLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblHorizontalLine.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.lblHorizontalLine, "lblHorizontalLine");
            this.lblHorizontalLine.Name = "lblHorizontalLine";
            // 
            // lblFlashingResult
            // 
            resources.ApplyResources(this.lblFlashingResult, "lblFlashingResult");
            this.lblFlashingResult.Name = "lblFlashingResult";
            // 
            // lblStageReboot
            // 
            resources.ApplyResources(this.lblStageReboot, "lblStageReboot");
            this.lblStageReboot.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStageReboot.Name = "lblStageReboot";
            // 
            // lblStageWriteCRC
            // 
            resources.ApplyResources(this.lblStageWriteCRC, "lblStageWriteCRC");
            this.lblStageWriteCRC.Name = "lblStageWriteCRC";
            // 
            // lblStageWriteData
            // 
            resources.ApplyResources(this.lblStageWriteData, "lblStageWriteData");
            this.lblStageWriteData.Name = "lblStageWriteData";
            // 
            // lblStageEraseFlash
            // 
            resources.ApplyResources(this.lblStageEraseFlash, "lblStageEraseFlash");
            this.lblStageEraseFlash.Name = "lblStageEraseFlash";
            // 
            // lblStageJumpToBootloader
            // 
            resources.ApplyResources(this.lblStageJumpToBootloader, "lblStageJumpToBootloader");
            this.lblStageJumpToBootloader.Name = "lblStageJumpToBootloader";
            // 
            // cmdRetryFlashing
            // 
            resources.ApplyResources(this.cmdRetryFlashing, "cmdRetryFlashing");
            this.cmdRetryFlashing.Name = "cmdRetryFlashing";
            this.cmdRetryFlashing.UseVisualStyleBackColor = true;
            this.cmdRetryFlashing.Click += new System.EventHandler(this.cmdRetryFlashing_Click);
            // 
            // cmdExitFlashing
            // 
            resources.ApplyResources(this.cmdExitFlashing, "cmdExitFlashing");
            this.cmdExitFlashing.Name = "cmdExitFlashing";
            this.cmdExitFlashing.UseVisualStyleBackColor = true;
            this.cmdExitFlashing.Click += new System.EventHandler(this.cmdExitFlashing_Click);
            // 
            // lblTimer
            // 
            this.lblTimer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.lblTimer, "lblTimer");
            this.lblTimer.Name = "lblTimer";
            // 
            // lblProgressInfo
            // 
            resources.ApplyResources(this.lblProgressInfo, "lblProgressInfo");
            this.lblProgressInfo.Name = "lblProgressInfo";
            // 
            // progressFlashing
            // 
            resources.ApplyResources(this.progressFlashing, "progressFlashing");
            this.progressFlashing.Name = "progressFlashing";
            // 
            // picStageWriteData
            // 
            this.picStageWriteData.Image = global::SoldaTo.Properties.Resources.Activity;
            resources.ApplyResources(this.picStageWriteData, "picStageWriteData");
            this.picStageWriteData.Name = "picStageWriteData";
            this.picStageWriteData.TabStop = false;
            // 
            // picStageReboot
            // 
            this.picStageReboot.Image = global::SoldaTo.Properties.Resources.Activity;
            resources.ApplyResources(this.picStageReboot, "picStageReboot");
            this.picStageReboot.Name = "picStageReboot";
            this.picStageReboot.TabStop = false;
            // 
            // picStageWriteCRC
            // 
            this.picStageWriteCRC.Image = global::SoldaTo.Properties.Resources.Activity;
            resources.ApplyResources(this.picStageWriteCRC, "picStageWriteCRC");
            this.picStageWriteCRC.Name = "picStageWriteCRC";
            this.picStageWriteCRC.TabStop = false;
            // 
            // picStageEraseFlash
            // 
            this.picStageEraseFlash.Image = global::SoldaTo.Properties.Resources.Activity;
            resources.ApplyResources(this.picStageEraseFlash, "picStageEraseFlash");
            this.picStageEraseFlash.Name = "picStageEraseFlash";
            this.picStageEraseFlash.TabStop = false;
            // 
            // picStageJumpToBootloader
            // 
            this.picStageJumpToBootloader.Image = global::SoldaTo.Properties.Resources.Activity;
            resources.ApplyResources(this.picStageJumpToBootloader, "picStageJumpToBootloader");
            this.picStageJumpToBootloader.Name = "picStageJumpToBootloader";
            this.picStageJumpToBootloader.TabStop = false;
            // 
            // wizardBleDeviceError
            // 
            this.wizardBleDeviceError.BackColor = System.Drawing.Color.Transparent;
            this.wizardBleDeviceError.Controls.Add(this.panelBleDevicePic);
            resources.ApplyResources(this.wizardBleDeviceError, "wizardBleDeviceError");
            this.wizardBleDeviceError.Name = "wizardBleDeviceError";
            // 
            // panelBleDevicePic
            // 
            this.panelBleDevicePic.BackgroundImage = global::SoldaTo.Properties.Resources.BluetoothDongle;
            resources.ApplyResources(this.panelBleDevicePic, "panelBleDevicePic");
            this.panelBleDevicePic.Controls.Add(this.lblBleDeviceError);
            this.panelBleDevicePic.Controls.Add(this.lblBleDeviceSearch);
            this.panelBleDevicePic.Controls.Add(this.picBleDeviceActivity);
            this.panelBleDevicePic.Name = "panelBleDevicePic";
            // 
            // lblBleDeviceError
            // 
            resources.ApplyResources(this.lblBleDeviceError, "lblBleDeviceError");
            this.lblBleDeviceError.Name = "lblBleDeviceError";
            // 
            // lblBleDeviceSearch
            // 
            resources.ApplyResources(this.lblBleDeviceSearch, "lblBleDeviceSearch");
            this.lblBleDeviceSearch.Name = "lblBleDeviceSearch";
            // 
            // picBleDeviceActivity
            // 
            this.picBleDeviceActivity.Image = global::SoldaTo.Properties.Resources.Activity;
            resources.ApplyResources(this.picBleDeviceActivity, "picBleDeviceActivity");
            this.picBleDeviceActivity.Name = "picBleDeviceActivity";
            this.picBleDeviceActivity.TabStop = false;
            // 
            // wizardSettingsCSDI
            // 
            this.wizardSettingsCSDI.Controls.Add(this.panelSettings);
            this.wizardSettingsCSDI.Controls.Add(this.lblSettingsResult);
            this.wizardSettingsCSDI.Controls.Add(this.cmdWriteSettings);
            this.wizardSettingsCSDI.Controls.Add(this.cmdReadSettings);
            this.wizardSettingsCSDI.Controls.Add(this.cmdBackFromSettings);
            resources.ApplyResources(this.wizardSettingsCSDI, "wizardSettingsCSDI");
            this.wizardSettingsCSDI.Name = "wizardSettingsCSDI";
            this.wizardSettingsCSDI.UseVisualStyleBackColor = true;
            // 
            // panelSettings
            // 
            this.panelSettings.Controls.Add(this.csdiSettingsControl1);
            resources.ApplyResources(this.panelSettings, "panelSettings");
            this.panelSettings.Name = "panelSettings";
            // 
            // lblSettingsResult
            // 
            resources.ApplyResources(this.lblSettingsResult, "lblSettingsResult");
            this.lblSettingsResult.BackColor = System.Drawing.Color.Transparent;
            this.lblSettingsResult.Name = "lblSettingsResult";
            // 
            // cmdWriteSettings
            // 
            resources.ApplyResources(this.cmdWriteSettings, "cmdWriteSettings");
            this.cmdWriteSettings.Name = "cmdWriteSettings";
            this.cmdWriteSettings.UseVisualStyleBackColor = true;
            // 
            // cmdReadSettings
            // 
            resources.ApplyResources(this.cmdReadSettings, "cmdReadSettings");
            this.cmdReadSettings.Name = "cmdReadSettings";
            this.cmdReadSettings.UseVisualStyleBackColor = true;
            // 
            // cmdBackFromSettings
            // 
            resources.ApplyResources(this.cmdBackFromSettings, "cmdBackFromSettings");
            this.cmdBackFromSettings.Name = "cmdBackFromSettings";
            this.cmdBackFromSettings.UseVisualStyleBackColor = true;
            // 
            // csdiSettingsControl1
            // 
            resources.ApplyResources(this.csdiSettingsControl1, "csdiSettingsControl1");
            this.csdiSettingsControl1.Name = "csdiSettingsControl1";
            // 
            // frmMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wizard);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.wizard.ResumeLayout(false);
            this.wizardControlPage.ResumeLayout(false);
            this.wizardControlPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imagePowered1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDevices)).EndInit();
            this.wizardFlashingPage.ResumeLayout(false);
            this.wizardFlashingPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imagePowered2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStageWriteData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStageReboot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStageWriteCRC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStageEraseFlash)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picStageJumpToBootloader)).EndInit();
            this.wizardBleDeviceError.ResumeLayout(false);
            this.panelBleDevicePic.ResumeLayout(false);
            this.panelBleDevicePic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBleDeviceActivity)).EndInit();
            this.wizardSettingsCSDI.ResumeLayout(false);
            this.panelSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
