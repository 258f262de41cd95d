namespace SoldaTo.Settings
{
    partial class CSDISettingsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSDISettingsControl));
            this.groupAdd = new System.Windows.Forms.GroupBox();
            this.radioAddOff = new System.Windows.Forms.RadioButton();
            this.radioAddOn = new System.Windows.Forms.RadioButton();
            this.groupESB = new System.Windows.Forms.GroupBox();
            this.radioEsbOff = new System.Windows.Forms.RadioButton();
            this.radioEsbOn = new System.Windows.Forms.RadioButton();
            this.groupMode = new System.Windows.Forms.GroupBox();
            this.radioModeSlave = new System.Windows.Forms.RadioButton();
            this.radioModeMaster = new System.Windows.Forms.RadioButton();
            this.groupAdd.SuspendLayout();
            this.groupESB.SuspendLayout();
            this.groupMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupAdd
            // 
            resources.ApplyResources(this.groupAdd, "groupAdd");
            this.groupAdd.Controls.Add(this.radioAddOff);
            this.groupAdd.Controls.Add(this.radioAddOn);
            this.groupAdd.Name = "groupAdd";
            this.groupAdd.TabStop = false;
            // 
            // radioAddOff
            // 
            resources.ApplyResources(this.radioAddOff, "radioAddOff");
            this.radioAddOff.Name = "radioAddOff";
            this.radioAddOff.UseVisualStyleBackColor = true;
            // 
            // radioAddOn
            // 
            resources.ApplyResources(this.radioAddOn, "radioAddOn");
            this.radioAddOn.Checked = true;
            this.radioAddOn.Name = "radioAddOn";
            this.radioAddOn.TabStop = true;
            this.radioAddOn.UseVisualStyleBackColor = true;
            // 
            // groupESB
            // 
            resources.ApplyResources(this.groupESB, "groupESB");
            this.groupESB.Controls.Add(this.radioEsbOff);
            this.groupESB.Controls.Add(this.radioEsbOn);
            this.groupESB.Name = "groupESB";
            this.groupESB.TabStop = false;
            // 
            // radioEsbOff
            // 
            resources.ApplyResources(this.radioEsbOff, "radioEsbOff");
            this.radioEsbOff.Name = "radioEsbOff";
            this.radioEsbOff.UseVisualStyleBackColor = true;
            // 
            // radioEsbOn
            // 
            resources.ApplyResources(this.radioEsbOn, "radioEsbOn");
            this.radioEsbOn.Checked = true;
            this.radioEsbOn.Name = "radioEsbOn";
            this.radioEsbOn.TabStop = true;
            this.radioEsbOn.UseVisualStyleBackColor = true;
            // 
            // groupMode
            // 
            resources.ApplyResources(this.groupMode, "groupMode");
            this.groupMode.Controls.Add(this.radioModeSlave);
            this.groupMode.Controls.Add(this.radioModeMaster);
            this.groupMode.Name = "groupMode";
            this.groupMode.TabStop = false;
            // 
            // radioModeSlave
            // 
            resources.ApplyResources(this.radioModeSlave, "radioModeSlave");
            this.radioModeSlave.Checked = true;
            this.radioModeSlave.Name = "radioModeSlave";
            this.radioModeSlave.TabStop = true;
            this.radioModeSlave.UseVisualStyleBackColor = true;
            // 
            // radioModeMaster
            // 
            resources.ApplyResources(this.radioModeMaster, "radioModeMaster");
            this.radioModeMaster.Name = "radioModeMaster";
            this.radioModeMaster.UseVisualStyleBackColor = true;
            // 
            // CSDISettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupAdd);
            this.Controls.Add(this.groupESB);
            this.Controls.Add(this.groupMode);
            this.Name = "CSDISettingsControl";
            this.groupAdd.ResumeLayout(false);
            this.groupAdd.PerformLayout();
            this.groupESB.ResumeLayout(false);
            this.groupESB.PerformLayout();
            this.groupMode.ResumeLayout(false);
            this.groupMode.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupAdd;
        private System.Windows.Forms.RadioButton radioAddOff;
        private System.Windows.Forms.RadioButton radioAddOn;
        private System.Windows.Forms.GroupBox groupESB;
        private System.Windows.Forms.RadioButton radioEsbOff;
        private System.Windows.Forms.RadioButton radioEsbOn;
        private System.Windows.Forms.GroupBox groupMode;
        private System.Windows.Forms.RadioButton radioModeSlave;
        private System.Windows.Forms.RadioButton radioModeMaster;
    }
}
