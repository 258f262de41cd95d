/*
 * Turns the flashing logic's events into changes on the main form: a progress bar, one status
 * picture per update stage, a result label, an elapsed-time label, and the exit and retry buttons.
 * The constructor subscribes to the logic's events, and from then on the logic drives everything.
 * The start event clears the stage pictures and the result, then starts a one-second timer. Stage
 * events swap the picture for the matching stage, and the finish event stops the timer and shows
 * the outcome. The start time is shared between the start handler and the timer tick, and every
 * control change goes through InvokeIfRequired.
 */
using SoldaTo.Resources.Strings;
using SoldaTo.Properties;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SoldaTo
{
  class FlasherLogicUIController : IDisposable
  {
    public frmMain Form
    {
      get;
      private set;
    }

    /// <summary>
    /// The bitmaps are fetched once per controller and reused for every stage picture: activity
    /// while a stage runs, then ok or error when it ends.
    /// </summary>
    private Bitmap ImageActivity = Properties.Resources.Activity;
    private Bitmap ImageOk = Properties.Resources.Ok;
    private Bitmap ImageError = Properties.Resources.Error;

    /// <summary>
    /// Each Tick redraws the elapsed time. The interval is only set when EnableTimer switches the
    /// timer on, and Dispose releases it.
    /// </summary>
    private System.Windows.Forms.Timer DisplayTimeTimer = new System.Windows.Forms.Timer();
    private DateTime StartFlashingTime;

    /// <summary>
    /// Handlers are attached here and never detached in this class, so the logic keeps references
    /// to this controller afterwards.
    /// </summary>
    public FlasherLogicUIController(FlasherLogic logic, frmMain form)
    {
      Form = form;

      DisplayTimeTimer.Tick += OnDisplayTime;

      logic.ResetProgressEvent += OnResetProgress;
      logic.ProgressEvent += OnProgress;

      logic.StartedEvent += OnStartFlashing;
      logic.FinishedEvent += OnFinishFlashing;

      logic.StageStartedEvent += OnStageStarted;
      logic.StageFinishedEvent += OnStageFinished;

      logic.ClosingConnectionEvent += OnClosingConnection;
    }

    public void OnStartFlashing(object sender, EventArgs e)
    {
      // The start time is taken before the timer runs, so the first tick, one interval later,
      // shows about 00:01.
      StartFlashingTime = DateTime.Now;
      SetTimerLabelText("00:00");

      EnableTimer(true);
      DisplayTimeTimer.Start();

      SetResultMessage(String.Empty, SystemColors.ControlText);

      UpdateExitFlashingButton(Resources.Strings.FlasherLogicUIController.Cancel, true);
      EnableRetryFlashingButton(false);

      // Hiding all five stage pictures clears the marks left by a previous run. Each picture
      // reappears only when its stage starts.
      ResetImage(Form.picStageJumpToBootloader);
      ResetImage(Form.picStageEraseFlash);
      ResetImage(Form.picStageWriteData);
      ResetImage(Form.picStageWriteCRC);
      ResetImage(Form.picStageReboot);
    }

    private void OnDisplayTime(object sender, EventArgs e)
    {
      DateTime now = DateTime.Now;
      TimeSpan diff = now - StartFlashingTime;
      // Minutes are the whole part of the total, so they keep counting past 59. For example, 125.4
      // seconds gives 2 and 5, shown as 02:05, and 6005 seconds gives 100:05.
      string text = string.Format("{0:00}:{1:00}", (int)diff.TotalMinutes, diff.Seconds);

      SetTimerLabelText(text);      
    }

    private void OnProgress(object sender, FlasherLogicProgressEventArgs e)
    {
      Form.progressFlashing.InvokeIfRequired(() =>
      {
        Form.progressFlashing.Value = e.Value;
      });
    }

    private void OnResetProgress(object sender, FlasherLogicResetProgressEventArgs e)
    {
      Form.progressFlashing.InvokeIfRequired(() =>
      {
        // Maximum is set before Value is reset, so later OnProgress values are checked against the
        // new range and must lie between 0 and this maximum.
        Form.progressFlashing.Maximum = e.Maximum;
        Form.progressFlashing.Value = 0;
      });
    }

    private void OnStageStarted(object sender, FlasherLogicStageStartedEventArgs e)
    {
      SetImage(PictureBoxForStage(e.Stage), ImageActivity);
    }

    private void OnStageFinished(object sender, FlasherLogicStageFinishedEventArgs e)
    {
      // The same picture box that showed the activity image now shows ok or error, depending on
      // the stage's result.
      SetImage(PictureBoxForStage(e.Stage), e.Success ? ImageOk : ImageError);
    }

    private void OnClosingConnection(object sender, EventArgs e)
    {
      // The exit button stays disabled from here until OnFinishFlashing enables it again, labelled
      // Ok.
      UpdateExitFlashingButton(Resources.Strings.FlasherLogicUIController.Cancel, false);
      SetResultMessage(Resources.Strings.FlasherLogicUIController.FinishOperation, SystemColors.ControlText);
    }

    private void OnFinishFlashing(object sender, FlasherLogicFinishedEventArgs e)
    {
      EnableTimer(false);

      // Retry is made visible only on cancel or error. A success leaves the button's visibility as
      // it was.
      if (e.FinishReason != FlasherLogicFinishReason.Success)
        ShowRetryFlashingButton(true);

      // Any reason other than the three checked keeps this empty message, and it is still shown in
      // red because only Success is green.
      string text = string.Empty;

      if (e.FinishReason == FlasherLogicFinishReason.Success)
        text = Resources.Strings.FlasherLogicUIController.FinishReasonSuccess;
      else if (e.FinishReason == FlasherLogicFinishReason.Cancel)
        text = Resources.Strings.FlasherLogicUIController.FinishReasonCanceled;
      else if (e.FinishReason == FlasherLogicFinishReason.Error)
        text = Resources.Strings.FlasherLogicUIController.FinishReasonError;

      Color color = e.FinishReason == FlasherLogicFinishReason.Success ? Color.Green : Color.Red;

      SetResultMessage(text, color);
      UpdateExitFlashingButton(Resources.Strings.FlasherLogicUIController.Ok, true);
      EnableRetryFlashingButton(true);
    }

    // Helper functions

    private PictureBox PictureBoxForStage(FlasherLogicStage stage)
    {
      switch (stage)
      {
        case FlasherLogicStage.JumpToBootloader:
          return Form.picStageJumpToBootloader;

        case FlasherLogicStage.EraseFlash:
          return Form.picStageEraseFlash;

        case FlasherLogicStage.WriteData:
          return Form.picStageWriteData;

        case FlasherLogicStage.WriteCRC:
          return Form.picStageWriteCRC;

        case FlasherLogicStage.Reboot:
          return Form.picStageReboot;

        default:
          // Any stage without its own picture box throws, and the message carries the stage's
          // numeric code.
          throw new ArgumentException(string.Format("Unsupported flashing stage (code {0})", (int)stage));
      }
    }

    #region Form helpers

    private void ResetImage(PictureBox picture)
    {
      picture.InvokeIfRequired(() =>
      {
        picture.Visible = false;
      });
    }

    private void SetImage(PictureBox picture, Bitmap image)
    {
      picture.InvokeIfRequired(() =>
      {
        picture.Image = image;
        picture.Visible = true;
        // Refresh repaints at once, so a stage's mark appears even when the next event follows
        // quickly.
        picture.Refresh();
      });
    }

    private void SetResultMessage(string message, Color color)
    {
      Form.lblFlashingResult.InvokeIfRequired(() =>
      {
        Form.lblFlashingResult.Text = message;
        Form.lblFlashingResult.ForeColor = color;
      });
    }

    private void SetTimerLabelText(string text)
    {
      Form.lblTimer.InvokeIfRequired(() =>
      {
        Form.lblTimer.Text = text;
      });
    }

    private void EnableTimer(bool enable)
    {
      Form.InvokeIfRequired(() =>
      {
        if (enable)
        {
          // A 1000 ms interval gives one tick per second, matching the resolution of the seconds
          // shown.
          DisplayTimeTimer.Interval = 1000;
          DisplayTimeTimer.Start();
        }
        else
        {
          DisplayTimeTimer.Stop();
        }
      });
    }

    private void UpdateExitFlashingButton(string text, bool enabled)
    {
      Form.cmdExitFlashing.InvokeIfRequired(() =>
      {
        Form.cmdExitFlashing.Text = text;
        Form.cmdExitFlashing.Enabled = enabled;
      });
    }

    public void EnableRetryFlashingButton(bool enable)
    {
      Form.cmdRetryFlashing.InvokeIfRequired(() =>
      {
        Form.cmdRetryFlashing.Enabled = enable;
      });
    }

    public void ShowRetryFlashingButton(bool show)
    {
      Form.cmdRetryFlashing.InvokeIfRequired(() =>
      {
        Form.cmdRetryFlashing.Visible = show;
      });
    }

    #endregion Form helpers

    public void Dispose()
    {
      // Only the timer is released. The form and the event subscriptions on the logic are left
      // untouched.
      DisplayTimeTimer.Dispose();
    }
  }
}
