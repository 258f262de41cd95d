/*
 * A text window that collects log messages. It starts hidden, and when the user closes it, it is
 * only hidden, so the same instance can be shown again later.
 */
using System;
using System.Windows.Forms;
using SoldaTo.Resources.Strings;

namespace SoldaTo
{
  /// <summary>
  /// Logging-Window.
  /// Hier werden alle Logmeldungen in ein Textfeld ausgegeben.
  /// </summary>
  public partial class frmLog : Form
  {
    public frmLog()
    {
      InitializeComponent();
    }

    protected override void SetVisibleCore(bool value)
    {
      // On the first call, before a handle exists, the handle is created and the window is kept
      // hidden, so the text box has a handle for Log before the form is ever shown.
      if (!this.IsHandleCreated)
      {
        this.CreateHandle();
        value = false;
      }
      base.SetVisibleCore(value);
    }

    public void Log(string message, bool clearLog = false)
    {
      txtLog.InvokeIfRequired(() =>
      {
        // clearLog replaces the whole text with the message, without the newline that appending
        // adds.
        if (clearLog)
          txtLog.Text = message;
        else
          txtLog.AppendText(message + Environment.NewLine);
      });
    }

    private void frmLog_FormClosing(object sender, FormClosingEventArgs e)
    {
      /* 
       * Beim Schließen des Fensters nur verstecken. Anstatt das Fenster zu schließen dieses nur 
       * verstecken und falls dass Loger-Fenster angefordert wird nur ein Show.
       */
      this.Hide();
      e.Cancel = true;
    }


  }
}
