/*
 * Drives the settings screen through buttons and a panel supplied by the form. Read pulls the
 * block from the device, parses it and refreshes the panel. Write pushes the panel's values,
 * resets the device and shows success once a 4.5-second timer fires. ReadSettings must be called
 * before any button is used, because it sets SettingsIO, Parser and the panel binding that every
 * handler relies on.
 */
using Bled112Transport;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SoldaTo
{
    public class SettingsUI : IDisposable
    {
        /// <summary>
        /// Delay in milliseconds, used as the Timer interval, before a reset is treated as
        /// finished.
        /// </summary>
        private const int ResetTimeout = 4500;

        public event EventHandler<EventArgs> ExitSettings;

        public Button ReadButton { get; private set; }
        public Button WriteButton { get; private set; }
        public Button ExitButton { get; private set; }
        public Label InfoLabel { get; private set; }
        public Panel Container { get; private set; }

        public Settings.SettingsIO SettingsIO { get; private set; }
        public Settings.SettingsParser Parser { get; private set; }

        private Settings.ISettingsControl Control { get; set; }

        private Timer ResetTimer;

        public SettingsUI(
            Button read, Button write, Button exit, Label info, Panel container)
        {
            ReadButton = read;
            WriteButton = write;
            ExitButton = exit;
            InfoLabel = info;
            Container = container;

            read.Click += (object sender, EventArgs e) => onRead();
            write.Click += (object sender, EventArgs e) => onWrite();
            exit.Click += (object sender, EventArgs r) => onExit();

            // A Windows Forms timer ticks on the UI thread, so onFinishReset can update the
            // controls directly.
            ResetTimer = new Timer();
            ResetTimer.Interval = ResetTimeout;
            ResetTimer.Tick += (object sender, EventArgs e) => onFinishReset();
        }

        public void ReadSettings(
            Settings.SettingsIO settingsIO, Settings.SettingsParser parser)
        {
            SettingsIO = settingsIO;
            Parser = parser;
            GenerateSettingsControl(parser);
            // The first read runs at once, so the screen opens with either the device's values or
            // a read error.
            onRead();
            ReadButton.Enabled = true;
        }

        private void GenerateSettingsControl(Settings.SettingsParser parser)
        {
            // The panel's first child must implement ISettingsControl; otherwise the cast gives
            // null.
            Control = Container.Controls[0] as Settings.ISettingsControl;
            Control.SetupParser(parser);
        }

        // Buttons behavoir

        private void onRead()
        {
            if (!SettingsIO.ReadSettings(Parser.DataSize))
            {
                updateInfo(Resources.Strings.SettingsUI.ReadingError, FailColor);
                return;
            }

            Parser.ParseData(SettingsIO.Data);
            updateInfo(Resources.Strings.SettingsUI.ReadingSuccess, SuccessColor);
            Control.UpdateUI();
        }

        private void onWrite()
        {
            // The UI values are copied into the parser first, so that Parser.Data encodes the
            // user's choices.
            Control.UpdateParser();

            if (!SettingsIO.WriteSettings(Parser.Data))
            {
                updateInfo(Resources.Strings.SettingsUI.WriteError, FailColor);
                return;
            }

            // Only a successful write starts a reset; on failure the timer never starts and Read
            // stays enabled.
            onStartReset();
        }

        private void onStartReset()
        {
            SettingsIO.Client.STMReset();
            updateInfo(Resources.Strings.SettingsUI.Reset, ProcessColor);
            ResetTimer.Start();
            // Read stays disabled while the device restarts and is enabled again by onFinishReset.
            ReadButton.Enabled = false;
        }

        private void onFinishReset()
        {
            // Stopping the timer makes the wait fire once.
            ResetTimer.Stop();
            updateInfo(Resources.Strings.SettingsUI.WriteSuccess, SuccessColor);
            // The panel shows the parser's values, which are the ones just written, not a new read
            // from the device.
            Control.UpdateUI();
            ReadButton.Enabled = true;
        }

        private void onExit()
        {
            SettingsIO.Client.Device.Disconnect();
            ExitSettings.SafeInvoke(this, new EventArgs());
        }

        public void Clean()
        {
            // The null-conditional chain lets Clean run even if ReadSettings never set SettingsIO.
            if (SettingsIO?.Client?.Device != null)
                SettingsIO.Client.Device.Disconnect();
        }

        // Update Info

        private void updateInfo(string message, Color color)
        {
            InfoLabel.Text = message;
            InfoLabel.BackColor = color;
        }
        
        private static readonly Color SuccessColor = Color.PaleGreen;
        private static readonly Color FailColor = Color.Pink;
        private static readonly Color ProcessColor = Color.Moccasin;
        

        // Dispose

        public void Dispose()
        {
            ResetTimer.Dispose();
        }

    }
}
