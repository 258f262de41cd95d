/*
 * Runs a firmware update of a device over Bluetooth LE on a background task: RunFlashingTask binds
 * the device, wraps the Intel HEX binaries in a firmware processor, and starts
 * FlashingImplementation, which goes through jumping to the bootloader, resetting, erasing,
 * writing data, writing the CRC and rebooting. Most steps retry one client call every 10 ms for
 * about five seconds, check the cancellation token between tries and report through events; the
 * first failing stage ends the run via FinishWithError. Success and stage failures both end with a
 * device reset and disconnect, raise FinishedEvent and clear Flashing, which other threads read
 * under a lock.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using HexLib.Binary;
using System.Threading;
using Bled112Transport;
using MelvoTo;

namespace SoldaTo
{
    public class FlasherLogic
    {
        #region const

        /// <summary>
        /// Pause between failed tries in every retry loop; each loop keeps trying for up to 5000 ms
        /// of elapsed time.
        /// </summary>
        public const int PauseOnError           = 10;  // ms
        /// <summary>
        /// Milliseconds CanProcessNextCommand may wait for the device to confirm a whole command.
        /// </summary>
        public const int ReplyTimeout           = 3000;  // ms
        /// <summary>
        /// Passed to the firmware processor as the data size of one BLE attribute write.
        /// </summary>
        public const byte BLEWriteAttributeDataSize = 20;

        #endregion


        #region data

        /// <summary>
        /// Flashing is written by the flashing thread and read from others, so every access goes
        /// through this lock.
        /// </summary>
        private readonly object _FlashingLocker = new object();
        private bool _Flashing;

        #endregion


        #region events

        public event EventHandler<FlasherLogicResetProgressEventArgs> ResetProgressEvent;
        public event EventHandler<FlasherLogicProgressEventArgs> ProgressEvent;
        public event EventHandler<EventArgs> StartedEvent;
        public event EventHandler<FlasherLogicFinishedEventArgs> FinishedEvent;
        public event EventHandler<FlasherLogicStageStartedEventArgs> StageStartedEvent;
        public event EventHandler<FlasherLogicStageFinishedEventArgs> StageFinishedEvent;
        public event EventHandler<EventArgs> ClosingConnectionEvent;
        public event EventHandler<MessageEventArgs> LogEvent;

        #endregion


        #region properties

        public bool Flashing
        {
            get
            {
                lock (_FlashingLocker)
                {
                    return _Flashing;
                }
            }
            private set
            {
                lock (_FlashingLocker)
                {
                    _Flashing = value;
                }
            }
        }


        /// <summary>
        /// Client is created once and reused by every run; each run only swaps its Device.
        /// </summary>
        public IGLARFClient                   Client      { get; private set; }
        public UARTEmulatorFirmwareProcessor  Firmware    { get; private set; }

        #endregion


        #region ctor

        public FlasherLogic(NumericVersion flasherVersion)
        {
            Client = new IGLARFClient();
            // The flasher version is stored on the client once, before any device is assigned.
            Client.FlasherVersion = flasherVersion;
        }

        #endregion 


        #region public

        /// <summary>
        /// Replaces Client.Device and Firmware for this run and returns at once; the returned
        /// source is the only handle for cancelling the run. Because the token is also passed to
        /// StartNew, a source cancelled before the task starts keeps the body from running at all.
        /// </summary>
        public CancellationTokenSource RunFlashingTask(Bled112Transport.BLEDevice device, IntelHexBinaries binaries)
        {
            Client.Device = device;
            Firmware = new UARTEmulatorFirmwareProcessor(IGLARFNode.PribezoRF, binaries, BLEWriteAttributeDataSize);
            
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            CancellationToken token = tokenSource.Token;

            // LongRunning asks the default scheduler for a dedicated thread, which is why the
            // stages can block on Wait calls for seconds.
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    FlashingImplementation(Client, Firmware, token);
                }
                catch (Exception)
                {
                    // An exception escaping a stage skips FinishWithError: only Flashing is
                    // cleared and FinishedEvent reports Error, with no stage-finished event and no
                    // disconnect.
                    Flashing = false;
                    FinishedEvent.SafeInvoke(this, new FlasherLogicFinishedEventArgs(FlasherLogicFinishReason.Error));
                }
            }, token, TaskCreationOptions.LongRunning, TaskScheduler.Default);

            return tokenSource;
        }

        #endregion


        #region private

        private void FlashingImplementation(IGLARFClient client, UARTEmulatorFirmwareProcessor firmware, CancellationToken token)
        {
            // A thread's name can be set only once, so this relies on each run getting a fresh
            // thread from LongRunning.
            Thread.CurrentThread.Name = "Flashing";
            Flashing = true;
            
            //Initialize progress bar
            ResetProgressEvent.SafeInvoke(this, new FlasherLogicResetProgressEventArgs(firmware.PlainPackets.Count));
            // Subscribers get the packet count for the progress bar before StartedEvent and before
            // any device command.
            StartedEvent.SafeInvoke(this, new EventArgs());

            //////////////////////////////////////////////////////////////////////
            /// JumpToBootloader step 
            //////////////////////////////////////////////////////////////////////
            StageStartedEvent.SafeInvoke(this, new FlasherLogicStageStartedEventArgs(FlasherLogicStage.JumpToBootloader));

            FlasherLogicFinishReason finishReason;

            //Get current version
            STMFirmwareVersion version = null;
            client.GetSTMVersion(out version);

            // Stages run strictly in order and each starts only if the previous one returned
            // Success; the first other result goes to FinishWithError with that stage and reason.
            finishReason = JumpToBootloader(client, token);
            if (finishReason != FlasherLogicFinishReason.Success)
            {
                FinishWithError(client, token, FlasherLogicStage.JumpToBootloader, finishReason);
                return;
            }

            // These fixed pauses block and do not watch the token, so a cancel during them takes
            // effect only at the next retry loop's first check.
            TaskUtils.Delay(2000).Wait();

            finishReason = STMReset(client, token);
            if (finishReason != FlasherLogicFinishReason.Success)
            {
                // A failed STM reset is reported under the JumpToBootloader stage, to which the
                // reset belongs.
                FinishWithError(client, token, FlasherLogicStage.JumpToBootloader, finishReason);
                return;
            }

            TaskUtils.Delay(5000).Wait();

            StageFinishedEvent.SafeInvoke(this, new FlasherLogicStageFinishedEventArgs(FlasherLogicStage.JumpToBootloader, true));

            //////////////////////////////////////////////////////////////////////
            /// EraseFlash step 
            //////////////////////////////////////////////////////////////////////
            StageStartedEvent.SafeInvoke(this, new FlasherLogicStageStartedEventArgs(FlasherLogicStage.EraseFlash));

            finishReason = EraseFlash(client, token);
            if (finishReason != FlasherLogicFinishReason.Success)
            {
                FinishWithError(client, token, FlasherLogicStage.EraseFlash, finishReason);
                return;
            }

            TaskUtils.Delay(2000).Wait();

            StageFinishedEvent.SafeInvoke(this, new FlasherLogicStageFinishedEventArgs(FlasherLogicStage.EraseFlash, true));

            //////////////////////////////////////////////////////////////////////
            /// WriteFlash step 
            //////////////////////////////////////////////////////////////////////
            StageStartedEvent.SafeInvoke(this, new FlasherLogicStageStartedEventArgs(FlasherLogicStage.WriteData));

            // Progress events come from inside WriteData, one per packet written.
            finishReason = WriteData(client, firmware, token);
            if (finishReason != FlasherLogicFinishReason.Success)
            {
                FinishWithError(client, token, FlasherLogicStage.WriteData, finishReason);
                return;
            }

            StageFinishedEvent.SafeInvoke(this, new FlasherLogicStageFinishedEventArgs(FlasherLogicStage.WriteData, true));

            //////////////////////////////////////////////////////////////////////
            /// WriteCRC step 
            //////////////////////////////////////////////////////////////////////
            StageStartedEvent.SafeInvoke(this, new FlasherLogicStageStartedEventArgs(FlasherLogicStage.WriteCRC));

            // The CRC is written only after every command's packets were confirmed.
            finishReason = WriteCRC(client, firmware, token);
            if (finishReason != FlasherLogicFinishReason.Success)
            {
                FinishWithError(client, token, FlasherLogicStage.WriteCRC, finishReason);
                return;
            }

            TaskUtils.Delay(1000).Wait();

            StageFinishedEvent.SafeInvoke(this, new FlasherLogicStageFinishedEventArgs(FlasherLogicStage.WriteCRC, true));

            //////////////////////////////////////////////////////////////////////
            /// Reboot && Save step 
            //////////////////////////////////////////////////////////////////////
            StageStartedEvent.SafeInvoke(this, new FlasherLogicStageStartedEventArgs(FlasherLogicStage.Reboot));

            // The reboot result is not checked, so this stage is always reported as successful.
            SaveDisconnect(client, token);
            Log(Resources.Strings.FlasherLogic.LogSuccess);

            StageFinishedEvent.SafeInvoke(this, new FlasherLogicStageFinishedEventArgs(FlasherLogicStage.Reboot, true));
            FinishedEvent.SafeInvoke(this, new FlasherLogicFinishedEventArgs(FlasherLogicFinishReason.Success));

            // Flashing is cleared after FinishedEvent, so its handlers still read true.
            Flashing = false;
        }


        /// <summary>
        /// Subscribers see the stage failure, then ClosingConnectionEvent, then the reset and
        /// disconnect, then FinishedEvent with the reason, and last Flashing cleared.
        /// </summary>
        private void FinishWithError(IGLARFClient client, CancellationToken token, FlasherLogicStage stage, FlasherLogicFinishReason reason)
        {
            StageFinishedEvent.SafeInvoke(this, new FlasherLogicStageFinishedEventArgs(stage, false));
            ClosingConnectionEvent.SafeInvoke(this, new EventArgs());
            
            SaveDisconnect(client, token);
            FinishedEvent.SafeInvoke(this, new FlasherLogicFinishedEventArgs(reason));
            
            Flashing = false;
        }


        private void SaveDisconnect(IGLARFClient client, CancellationToken token)
        {
            // CancellationToken.None lets the final reset run even after a cancel, which would
            // otherwise make FullReset return at once; the token parameter is not used.
            FullReset(client, CancellationToken.None);
            TaskUtils.Delay(2000).Wait();
            // Disconnects the device on the shared Client, the same object RunFlashingTask passes
            // in as client.
            Client.Device.Disconnect();
        }


        /// <summary>
        /// Asks the device whether it runs the bootloader or the application, retrying like the
        /// other steps; Success only means an answer arrived.
        /// </summary>
        private FlasherLogicFinishReason GetCurrentApp(IGLARFClient client, CancellationToken token, out bool bootloader_can_do_flashing)
        {
            bootloader_can_do_flashing = false;
            
            DateTime start_time = DateTime.Now;
            bool bootloader_state;
            bool bootloader_version_high_enough;
            double durationMs = 0;
            
            // durationMs is refreshed only after a failed try, so a try starting just before 5000
            // ms still runs to its end and the loop can overrun the limit.
            while (durationMs < 5000)
            {
                if (token.IsCancellationRequested)
                {
                    Log(Resources.Strings.FlasherLogic.LogAbort);
                    return FlasherLogicFinishReason.Cancel;
                }

                if (Client.GetState(out bootloader_state, out bootloader_version_high_enough))
                {
                    if (bootloader_state)
                        Log(Resources.Strings.FlasherLogic.LogCurrentBootloader);
                    else
                        Log(Resources.Strings.FlasherLogic.LogCurrentApp);

                    // Flashing is possible only in the bootloader with a high enough version; in
                    // the application the flag is false whatever the version answer.
                    bootloader_can_do_flashing = (bootloader_state == true) ? bootloader_version_high_enough : false;

                    return FlasherLogicFinishReason.Success;
                }

                TaskUtils.Delay(PauseOnError).Wait();
                durationMs = (DateTime.Now - start_time).TotalMilliseconds;
            }

            Log(Resources.Strings.FlasherLogic.LogGetCurrentAppError);
            return FlasherLogicFinishReason.Error;
        }


        /// <summary>
        /// JumpToBootloader, STMReset and EraseFlash each retry one client call with the same loop
        /// and differ only in the call and log line; none logs its own timeout.
        /// </summary>
        private FlasherLogicFinishReason JumpToBootloader(IGLARFClient client, CancellationToken token)
        {
            Log(Resources.Strings.FlasherLogic.LogGoToBootloader);

            DateTime start_time = DateTime.Now;
            double durationMs = 0;
            
            while (durationMs < 5000)
            {
                if (token.IsCancellationRequested)
                {
                    Log(Resources.Strings.FlasherLogic.LogAbort);
                    return FlasherLogicFinishReason.Cancel;
                }

                if (client.JumpToBootloader())
                {
                    return FlasherLogicFinishReason.Success;
                }

                TaskUtils.Delay(PauseOnError).Wait();
                durationMs = (DateTime.Now - start_time).TotalMilliseconds;
            }

            return FlasherLogicFinishReason.Error;
        }


        private FlasherLogicFinishReason STMReset(IGLARFClient client, CancellationToken token)
        {
            Log(Resources.Strings.FlasherLogic.LogRebootSTM);

            DateTime start_time = DateTime.Now;
            double durationMs = 0;


            while (durationMs < 5000)
            {
                if (token.IsCancellationRequested)
                {
                    Log(Resources.Strings.FlasherLogic.LogAbort);
                    return FlasherLogicFinishReason.Cancel;
                }

                if (client.STMReset())
                {
                    return FlasherLogicFinishReason.Success;
                }

                TaskUtils.Delay(PauseOnError).Wait();
                durationMs = (DateTime.Now - start_time).TotalMilliseconds;
            }

            return FlasherLogicFinishReason.Error;
        }


        private FlasherLogicFinishReason EraseFlash(IGLARFClient client, CancellationToken token)
        {
            Log(Resources.Strings.FlasherLogic.LogEraseFlash);

            DateTime start_time = DateTime.Now;
            double durationMs = 0;
            
            while (durationMs < 5000)
            {
                if (token.IsCancellationRequested)
                {
                    Log(Resources.Strings.FlasherLogic.LogAbort);
                    return FlasherLogicFinishReason.Cancel;
                }

                if (client.EraseFlash())
                {
                    return FlasherLogicFinishReason.Success;
                }

                TaskUtils.Delay(PauseOnError).Wait();
                durationMs = (DateTime.Now - start_time).TotalMilliseconds;
            }

            return FlasherLogicFinishReason.Error;
        }


        /// <summary>
        /// Sends firmware.Commands in order, each as its packets; every packet gets its own 5000 ms
        /// retry window, and after a command's last packet the device must confirm it within
        /// ReplyTimeout.
        /// </summary>
        private FlasherLogicFinishReason WriteData(IGLARFClient client, UARTEmulatorFirmwareProcessor firmware, CancellationToken token)
        {
            Log(Resources.Strings.FlasherLogic.LogStartFlashing);

            // block counts packets across all commands and is shown 1-based in logs and
            // ProgressEvent against PlainPackets.Count, which also sized the progress bar.
            int block = 0;
            int command = 0;
            while (command < firmware.Commands.Count)
            {
                // Called before a command's packets go out; CanProcessNextCommand waits for the
                // reply after the last one.
                Client.Device.StartWaitForReply();
  
                int package = 0;
                while (package < firmware.Commands[command].Packets.Count)
                {
                    bool success = false;
                    
                    DateTime start_time = DateTime.Now;
                    double durationMs = 0;

                    while (durationMs < 5000)
                    {
                        if (token.IsCancellationRequested)
                        {
                            Log(Resources.Strings.FlasherLogic.LogAbort);
                            return FlasherLogicFinishReason.Cancel;
                        }

                        success = Client.WriteFlash(firmware.Commands[command].Packets[package]);
                        if (success)
                        {
                            Log(string.Format(Resources.Strings.FlasherLogic.LogBlockFlashed2, block + 1, firmware.PlainPackets.Count));
                            break;
                        }
                        else
                        {
                            // Each failed try is logged, so a packet that keeps failing can log up
                            // to about 500 lines at 10 ms pauses.
                            Log(string.Format(Resources.Strings.FlasherLogic.LogBlockFlashError2, block + 1, firmware.PlainPackets.Count));
                            TaskUtils.Delay(PauseOnError).Wait();
                            durationMs = (DateTime.Now - start_time).TotalMilliseconds;
                        }
                    }

                    if (success)
                    {
                        ProgressEvent.SafeInvoke(this, new FlasherLogicProgressEventArgs(block + 1));
                    }
                    else
                    {
                        // One packet that never succeeds ends the whole write with Error; nothing
                        // from an earlier command is resent.
                        Log(string.Format(Resources.Strings.FlasherLogic.LogBlockFlashTryCountError2, block + 1, firmware.PlainPackets.Count));
                        return FlasherLogicFinishReason.Error;
                    }

                    package++;
                    block++;
                }

                // Incremented before the check, so the value passed is the number of commands sent
                // so far: 1 after the first command.
                command++;

                // Wait for notification about successful processing of the command
                if (!Client.CanProcessNextCommand((ushort)command, ReplyTimeout))
                {
                    Log(string.Format(Resources.Strings.FlasherLogic.LogBlockFlashNoReply));
                    return FlasherLogicFinishReason.Error;
                }
            }

            return FlasherLogicFinishReason.Success;
        }


        private FlasherLogicFinishReason WriteCRC(IGLARFClient client, UARTEmulatorFirmwareProcessor firmware, CancellationToken token)
        {
            Log(Resources.Strings.FlasherLogic.LogWriteCRC);

            bool packetIsBad;

            DateTime start_time = DateTime.Now;
            double durationMs = 0;

            while (durationMs < 5000)
            {
                if (token.IsCancellationRequested)
                {
                    Log(Resources.Strings.FlasherLogic.LogAbort);
                    return FlasherLogicFinishReason.Cancel;
                }

                // Sends the start address, end address and CRC of the binaries held by the
                // firmware processor.
                if (client.WriteCRC(firmware.FirmwareBinaries.StartAddress, firmware.FirmwareBinaries.EndAddress, firmware.FirmwareBinaries.CRC, out packetIsBad))
                {
                    return FlasherLogicFinishReason.Success;
                }

                // A reply marking the packet as bad ends at once with Error instead of retrying.
                if (packetIsBad)
                {
                    return FlasherLogicFinishReason.Error;
                }

                TaskUtils.Delay(PauseOnError).Wait();
                durationMs = (DateTime.Now - start_time).TotalMilliseconds;

            }

            return FlasherLogicFinishReason.Error;
        }


        /// <summary>
        /// Retries the full device reset like the other steps; SaveDisconnect ignores its result.
        /// </summary>
        private FlasherLogicFinishReason FullReset(IGLARFClient client, CancellationToken token)
        {
            Log(Resources.Strings.FlasherLogic.LogRebootAll);

            DateTime start_time = DateTime.Now;
            double durationMs = 0;

            while (durationMs < 5000)
            {
                if (token.IsCancellationRequested)
                {
                    Log(Resources.Strings.FlasherLogic.LogAbort);
                    return FlasherLogicFinishReason.Cancel;
                }

                if (client.FullReset())
                {
                    return FlasherLogicFinishReason.Success;
                }
                TaskUtils.Delay(PauseOnError).Wait();
                durationMs = (DateTime.Now - start_time).TotalMilliseconds;
            }

            return FlasherLogicFinishReason.Error;
        }


        private void Log(string message)
        {
            this.LogEvent.SafeInvoke(this, new MessageEventArgs(message));
        }

        #endregion
    }
}
