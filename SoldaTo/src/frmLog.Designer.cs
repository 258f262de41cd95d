using SoldaTo.Resources.Strings;
namespace SoldaTo
{
  partial class frmLog
  {
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
     {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLog));
          this.txtLog = new System.Windows.Forms.TextBox();
          this.SuspendLayout();
          // 
          // txtLog
          // 
          resources.ApplyResources(this.txtLog, "txtLog");
          this.txtLog.BackColor = System.Drawing.SystemColors.Window;
          this.txtLog.Name = "txtLog";
          this.txtLog.ReadOnly = true;
          // 
          // frmLog
          // 
          resources.ApplyResources(this, "$this");
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this.txtLog);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
          this.MaximizeBox = false;
          this.Name = "frmLog";
          this.ShowInTaskbar = false;
          this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmLog_FormClosing);
          this.ResumeLayout(false);
          this.PerformLayout();

     }

    #endregion

     private System.Windows.Forms.TextBox txtLog;

  }
}
