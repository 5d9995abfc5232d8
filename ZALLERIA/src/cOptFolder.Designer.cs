namespace ZALLERIA
{
	/// <summary>
	/// Die Klasse für die Options-Seite
	/// </summary>
	public partial class cOptFolder : welteMex.cOptionsPanel
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbBacRes = new System.Windows.Forms.GroupBox();
			this.btmfolder1 = new System.Windows.Forms.Button();
			this.txtBackupPfad = new System.Windows.Forms.TextBox();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.gbHistory = new System.Windows.Forms.GroupBox();
			this.btmfolder2 = new System.Windows.Forms.Button();
			this.txtHistoryPfad = new System.Windows.Forms.TextBox();
			this.gbBacRes.SuspendLayout();
			this.gbHistory.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbBacRes
			// 
			this.gbBacRes.Controls.Add(this.btmfolder1);
			this.gbBacRes.Controls.Add(this.txtBackupPfad);
			this.gbBacRes.Dock = System.Windows.Forms.DockStyle.Top;
			this.gbBacRes.Location = new System.Drawing.Point(0, 0);
			this.gbBacRes.Name = "gbBacRes";
			this.gbBacRes.Size = new System.Drawing.Size(353, 68);
			this.gbBacRes.TabIndex = 1;
			this.gbBacRes.TabStop = false;
			this.gbBacRes.Text = "cOptFolder_gbBacRes";
			// 
			// btmfolder1
			// 
			this.btmfolder1.AccessibleDescription = "cOptFolder_btmfolder1_AD";
			this.btmfolder1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btmfolder1.Location = new System.Drawing.Point(302, 26);
			this.btmfolder1.Name = "btmfolder1";
			this.btmfolder1.Size = new System.Drawing.Size(38, 23);
			this.btmfolder1.TabIndex = 1;
			this.btmfolder1.Text = "...";
			this.btmfolder1.UseVisualStyleBackColor = true;
			this.btmfolder1.Click += new System.EventHandler(this.btmfolder1_Click);
			// 
			// txtBackupPfad
			// 
			this.txtBackupPfad.AccessibleDescription = "cOptFolder_txtBackupPfad_AD";
			this.txtBackupPfad.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtBackupPfad.BackColor = System.Drawing.Color.White;
			this.txtBackupPfad.Location = new System.Drawing.Point(6, 28);
			this.txtBackupPfad.Name = "txtBackupPfad";
			this.txtBackupPfad.ReadOnly = true;
			this.txtBackupPfad.Size = new System.Drawing.Size(293, 20);
			this.txtBackupPfad.TabIndex = 0;
			// 
			// gbHistory
			// 
			this.gbHistory.Controls.Add(this.btmfolder2);
			this.gbHistory.Controls.Add(this.txtHistoryPfad);
			this.gbHistory.Dock = System.Windows.Forms.DockStyle.Top;
			this.gbHistory.Location = new System.Drawing.Point(0, 68);
			this.gbHistory.Name = "gbHistory";
			this.gbHistory.Size = new System.Drawing.Size(353, 68);
			this.gbHistory.TabIndex = 2;
			this.gbHistory.TabStop = false;
			this.gbHistory.Text = "cOptFolder_gbHistory";
			// 
			// btmfolder2
			// 
			this.btmfolder2.AccessibleDescription = "cOptFolder_btmfolder2_AD";
			this.btmfolder2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btmfolder2.Location = new System.Drawing.Point(302, 26);
			this.btmfolder2.Name = "btmfolder2";
			this.btmfolder2.Size = new System.Drawing.Size(38, 23);
			this.btmfolder2.TabIndex = 1;
			this.btmfolder2.Text = "...";
			this.btmfolder2.UseVisualStyleBackColor = true;
			this.btmfolder2.Click += new System.EventHandler(this.btmfolder2_Click);
			// 
			// txtHistoryPfad
			// 
			this.txtHistoryPfad.AccessibleDescription = "cOptFolder_txtHistoryPfad_AD";
			this.txtHistoryPfad.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtHistoryPfad.BackColor = System.Drawing.Color.White;
			this.txtHistoryPfad.Location = new System.Drawing.Point(6, 28);
			this.txtHistoryPfad.Name = "txtHistoryPfad";
			this.txtHistoryPfad.ReadOnly = true;
			this.txtHistoryPfad.Size = new System.Drawing.Size(293, 20);
			this.txtHistoryPfad.TabIndex = 0;
			// 
			// cOptFolder
			// 
			this.AccessibleDescription = "cOptFolder_AD";
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbHistory);
			this.Controls.Add(this.gbBacRes);
			this.Name = "cOptFolder";
			this.OptionsName = "cOptFolder_ON";
			this.Size = new System.Drawing.Size(353, 249);
			this.gbBacRes.ResumeLayout(false);
			this.gbBacRes.PerformLayout();
			this.gbHistory.ResumeLayout(false);
			this.gbHistory.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox gbBacRes;
		private System.Windows.Forms.Button btmfolder1;
		private System.Windows.Forms.TextBox txtBackupPfad;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.GroupBox gbHistory;
		private System.Windows.Forms.Button btmfolder2;
		private System.Windows.Forms.TextBox txtHistoryPfad;
	}
}
