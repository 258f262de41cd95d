/*
 * Declares the values that flashing code reports through events. FlasherLogicStage lists steps and
 * states, from the jump to the bootloader through BLE scanning and connecting to firmware upload,
 * finish and failures. FlasherLogicFinishReason lists how a run can end. Each EventArgs class
 * wraps one such value, a success flag, a progress maximum or a current value, and sets them only
 * in its constructor.
 */
using System;
using SoldaTo.Resources;
using HexLib.Binary;
using MelvoTo;

namespace SoldaTo
{
    /// <summary>
    /// No member has an explicit value, so each is numbered by position from zero: JumpToBootloader
    /// is 0 and ResetNRF is 18. Inserting or reordering members renumbers every later one.
    /// </summary>
    public enum FlasherLogicStage
    {
        JumpToBootloader,
        EraseFlash,
        WriteData,
        WriteCRC,
        Reboot,
        ScanningBle,
        ExtendedScanningBle,
        FindingDevice,
        FindingSTMDevice,
        FindingNRFDevice,
        Connecting,
        ConnectionEstablished,
        UploadingFirmware,
        UploadingNRFFirmware,
        Finished,
        STMFlashModeNotSupported,
        NRFIOFailed,
        UnableChangeNRFState,
        ResetNRF
    }

    /// <summary>
    /// Numbered the same way, from Error as 0 to Unknown as 10.
    /// </summary>
    public enum FlasherLogicFinishReason { Error, Success, AllDone, FailedToFindDevice, FailedToFlashDevice, ConnectionLost, ConnectionFailed, FixtureConnectionFieid, Cancel, FailedToStartSen, Unknown }

    public class FlasherLogicResetProgressEventArgs : EventArgs
    {
        public int Maximum { get; private set; }
        public FlasherLogicResetProgressEventArgs(int maximum) { Maximum = maximum; }
    }

    public class FlasherLogicProgressEventArgs : EventArgs
    {
        public int Value { get; private set; }
        public FlasherLogicProgressEventArgs(int value) { Value = value; }
    }

    public class FlasherLogicFinishedEventArgs : EventArgs
    {
        public FlasherLogicFinishReason FinishReason { get; private set; }
        public FlasherLogicFinishedEventArgs(FlasherLogicFinishReason finishReason) { FinishReason = finishReason; }
    }

    public class FlasherLogicStageStartedEventArgs : EventArgs
    {
        public FlasherLogicStage Stage { get; private set; }

        public FlasherLogicStageStartedEventArgs(FlasherLogicStage stage)
        {
            Stage = stage;
        }
    }

    public class FlasherLogicStageFinishedEventArgs : EventArgs
    {
        public FlasherLogicStage Stage { get; private set; }
        public bool Success { get; private set; }
        public FlasherLogicStageFinishedEventArgs(FlasherLogicStage stage, bool success)
        {
            Stage = stage;
            Success = success;
        }
    }
}
