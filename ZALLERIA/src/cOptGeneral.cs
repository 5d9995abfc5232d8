/*
 * Builds a settings panel with a checkbox and a log-level combo box, both bound to one SetMyVars
 * instance. InitializeComponent lays out the controls with placeholder texts. The constructor then
 * swaps in localized strings and fills the combo box before binding.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZALLERIA{
	/// <summary>
	/// Options panel for general settings
	/// </summary>
	public class cOptGeneral : welteMex.cOptionsPanel {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox gbADMFile;
    private System.Windows.Forms.CheckBox chkADMPoledit;
    private System.Windows.Forms.ComboBox cboLogLevel;
    private System.Windows.Forms.Label lblDebugLevel;

		/// <summary>
		/// Releases the designer container only when disposing is true, then lets the base class
		/// clean up.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

    private void InitializeComponent() {
      this.gbADMFile = new System.Windows.Forms.GroupBox();
      this.chkADMPoledit = new System.Windows.Forms.CheckBox();
      this.cboLogLevel = new System.Windows.Forms.ComboBox();
      this.lblDebugLevel = new System.Windows.Forms.Label();
      this.gbADMFile.SuspendLayout();
      this.SuspendLayout();
      // 
      // gbADMFile
      // 
      this.gbADMFile.Controls.Add(this.chkADMPoledit);
      this.gbADMFile.Dock = System.Windows.Forms.DockStyle.Top;
      this.gbADMFile.Location = new System.Drawing.Point(0, 0);
      this.gbADMFile.Name = "gbADMFile";
      this.gbADMFile.Size = new System.Drawing.Size(370, 71);
      this.gbADMFile.TabIndex = 0;
      this.gbADMFile.TabStop = false;
      this.gbADMFile.Text = "cOptGeneral_gbADMFile";
      // 
      // chkADMPoledit
      // 
      this.chkADMPoledit.AccessibleDescription = "cOptGeneral_chkADMPoledit_AD";
      this.chkADMPoledit.AutoSize = true;
      this.chkADMPoledit.Location = new System.Drawing.Point(6, 30);
      this.chkADMPoledit.Name = "chkADMPoledit";
      this.chkADMPoledit.Size = new System.Drawing.Size(166, 17);
      this.chkADMPoledit.TabIndex = 0;
      this.chkADMPoledit.Text = "cOptGeneral_chkADMPoledit";
      this.chkADMPoledit.UseVisualStyleBackColor = true;
      // 
      // cboLogLevel
      // 
      this.cboLogLevel.FormattingEnabled = true;
      this.cboLogLevel.Location = new System.Drawing.Point(6, 103);
      this.cboLogLevel.Name = "cboLogLevel";
      this.cboLogLevel.Size = new System.Drawing.Size(166, 21);
      this.cboLogLevel.TabIndex = 1;
      // 
      // lblDebugLevel
      // 
      this.lblDebugLevel.AutoSize = true;
      this.lblDebugLevel.Location = new System.Drawing.Point(6, 84);
      this.lblDebugLevel.Name = "lblDebugLevel";
      this.lblDebugLevel.Size = new System.Drawing.Size(35, 13);
      this.lblDebugLevel.TabIndex = 2;
      this.lblDebugLevel.Text = "label1";
      // 
      // cOptGeneral
      // 
      this.AccessibleDescription = "cOptGeneral_AD";
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.lblDebugLevel);
      this.Controls.Add(this.cboLogLevel);
      this.Controls.Add(this.gbADMFile);
      this.Name = "cOptGeneral";
      this.OptionsName = "cOptGeneral_ON";
      this.Size = new System.Drawing.Size(370, 306);
      this.gbADMFile.ResumeLayout(false);
      this.gbADMFile.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

		public cOptGeneral() {
			InitializeComponent();
      
      gbADMFile.Text = Localization.getString("cOptGeneral_gbADMFile");
      chkADMPoledit.Text = Localization.getString("cOptGeneral_chkADMPoledit");
      chkADMPoledit.AccessibleDescription =  Localization.getString("cOptGeneral_chkADMPoledit_AD");

      this.AccessibleDescription =  Localization.getString("cOptGeneral_AD");
      this.OptionsName = Localization.getString("cOptGeneral_ON");
      // One instance backs both bindings, so both controls read and write the same object.
      SetMyVars sv = new SetMyVars();
      this.chkADMPoledit.DataBindings.Add("Checked", sv, "PoleditADM", true,
        DataSourceUpdateMode.OnPropertyChanged);
      this.chkADMPoledit.Checked = sv.PoleditADM;


      lblDebugLevel.Text = "Debug-Level Einstellen (Standard: Warn):";
      this.cboLogLevel.AccessibleDescription = "Hier können Sie das Loglevel einstellen. Bei Debug werden recht viele Informationen aufgezeichnet was bei einer Fehlersuche im Programm hilfreich sein kann.";
      // The item order matters because LogLevel is bound to SelectedIndex, so a LogLevel of 2
      // selects "Warn".
      cboLogLevel.Items.Add("Fatal");
      cboLogLevel.Items.Add("Error");
      cboLogLevel.Items.Add("Warn");
      cboLogLevel.Items.Add("Info");
      cboLogLevel.Items.Add("Debug");
      cboLogLevel.DataBindings.Add("SelectedIndex", sv, "LogLevel", true,
        DataSourceUpdateMode.OnPropertyChanged);
      // SelectedIndex accepts only -1 to 4 here. Any other LogLevel throws
      // ArgumentOutOfRangeException.
      cboLogLevel.SelectedIndex = sv.LogLevel; 
    }
  }
}
