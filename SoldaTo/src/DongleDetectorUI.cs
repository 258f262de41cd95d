using System;
using System.Windows.Forms;
using Bled112Transport;
using WizardPagesControl;

namespace SoldaTo
{
    public class DongleDetectorStateChangedEventArgs : EventArgs
    {
        public bool DongleDetected { get; private set; }

        public DongleDetectorStateChangedEventArgs(bool dongleDetected)
        {
            DongleDetected = dongleDetected;
        }
    }

    /// <summary>
    /// Finds the BLED112 dongle and keeps looking for it, once a second, while it is missing or
    /// busy; the wizard shows the control page while the dongle is there, else the error page.
    /// </summary>
    public class DongleDetectorUI : IDisposable
    {
        public const int CheckInterval = 1000;

        public event EventHandler<DongleDetectorStateChangedEventArgs> StateChangedEvent;

        public BLEManager Manager { get; private set; }
        public WizardPages Wizard { get; private set; }
        public Label ErrorLabel { get; private set; }
        public BLESerialPortInfo PortInfo { get; private set; }

        private Timer CheckTimer;

        public DongleDetectorUI(BLEManager manager, WizardPages wizard, Label errorLabel)
        {
            Manager = manager;
            Wizard = wizard;
            ErrorLabel = errorLabel;

            CheckTimer = new Timer();
            CheckTimer.Interval = CheckInterval;
            CheckTimer.Tick += (object sender, EventArgs e) => DetectBluetoothDongle();
        }

        /// <summary>
        /// Looks for the dongle now: found, the control page shows and StateChangedEvent says so.
        /// </summary>
        public void DetectBluetoothDongle()
        {
            BLESerialPortInfo.DetectFirstFreeBluetoothDeviceResult result;
            BLESerialPortInfo info = BLESerialPortInfo.DetectFirstFreeBluetoothDevice(out result);

            if (result != BLESerialPortInfo.DetectFirstFreeBluetoothDeviceResult.DongleDetected)
            {
                ShowError(result);
                return;
            }

            CheckTimer.Stop();
            PortInfo = info;
            Wizard.MoveToPage((int)WizardPage.PageControl);
            StateChangedEvent.SafeInvoke(this, new DongleDetectorStateChangedEventArgs(true));
        }

        /// <summary>
        /// The dongle's port failed: shows the error page and looks for the dongle again later.
        /// </summary>
        public void CheckBluetoothDongle()
        {
            BLESerialPortInfo.DetectFirstFreeBluetoothDeviceResult result;
            BLESerialPortInfo.DetectFirstFreeBluetoothDevice(out result);
            ShowError(result);
        }

        private void ShowError(BLESerialPortInfo.DetectFirstFreeBluetoothDeviceResult result)
        {
            switch (result)
            {
                case BLESerialPortInfo.DetectFirstFreeBluetoothDeviceResult.DongleNotFound:
                    ErrorLabel.Text = Resources.Strings.DongleDetectorUI.DongleNotFound;
                    break;
                case BLESerialPortInfo.DetectFirstFreeBluetoothDeviceResult.DongleIsBusy:
                    ErrorLabel.Text = Resources.Strings.DongleDetectorUI.DongleIsBusy;
                    break;
                default:
                    ErrorLabel.Text = Resources.Strings.DongleDetectorUI.UndefinedResult;
                    break;
            }

            Wizard.MoveToPage((int)WizardPage.PageBleDeviceError);
            CheckTimer.Start();
        }

        public void Dispose()
        {
            CheckTimer.Dispose();
        }
    }
}
