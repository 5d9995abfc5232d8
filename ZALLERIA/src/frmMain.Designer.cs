namespace ZALLERIA
{
	partial class frmMain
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

		private void InitializeComponent()
		{
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.mnuDatei = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuBeenden = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExtras = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOptionen = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.stInfoText = new System.Windows.Forms.ToolStripStatusLabel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabTipps = new System.Windows.Forms.TabPage();
			this.tvTipps = new System.Windows.Forms.TreeView();
			this.tabVerlauf = new System.Windows.Forms.TabPage();
			this.tvVerlauf = new System.Windows.Forms.TreeView();
			this.tabSicherungen = new System.Windows.Forms.TabPage();
			this.tvSicherungen = new System.Windows.Forms.TreeView();
			this.pnlView = new System.Windows.Forms.Panel();
			this.menuStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabTipps.SuspendLayout();
			this.tabVerlauf.SuspendLayout();
			this.tabSicherungen.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDatei});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(984, 24);
			this.menuStrip1.TabIndex = 0;
			// 
			// mnuDatei
			// 
			this.mnuDatei.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuBeenden});
			this.mnuDatei.Name = "mnuDatei";
			this.mnuDatei.Text = "&Datei";
			// 
			// mnuBeenden
			// 
			this.mnuBeenden.Name = "mnuBeenden";
			this.mnuBeenden.Text = "&Beenden";
			this.mnuBeenden.Click += new System.EventHandler(this.mnuBeenden_Click);
			// 
			// mnuExtras
			// 
			this.menuStrip1.Items.Add(this.mnuExtras);
			this.mnuExtras.DropDownItems.Add(this.mnuOptionen);
			this.mnuExtras.Name = "mnuExtras";
			this.mnuExtras.Text = "E&xtras";
			// 
			// mnuOptionen
			// 
			this.mnuOptionen.Name = "mnuOptionen";
			this.mnuOptionen.Text = "&Optionen...";
			this.mnuOptionen.Click += new System.EventHandler(this.mnuOptionen_Click);
			// 
			// mnuCleaner
			// 
			this.mnuCleaner = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRegCleaner = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCleanerStart = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCleanerStop = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCleanerLoeschen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1.Items.Add(this.mnuCleaner);
			this.mnuCleaner.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRegCleaner, new System.Windows.Forms.ToolStripSeparator(), this.mnuCleanerStart, this.mnuCleanerStop, this.mnuCleanerLoeschen});
			this.mnuCleaner.Name = "mnuCleaner";
			this.mnuCleaner.Text = "&Cleaner";
			this.mnuRegCleaner.Name = "mnuRegCleaner";
			this.mnuRegCleaner.Text = "&Registry Cleaner";
			this.mnuRegCleaner.Click += new System.EventHandler(this.mnuRegCleaner_Click);
			this.mnuCleanerStart.Enabled = false;
			this.mnuCleanerStart.Name = "mnuCleanerStart";
			this.mnuCleanerStart.Text = "&Start";
			this.mnuCleanerStart.Click += new System.EventHandler(this.mnuCleanerStart_Click);
			this.mnuCleanerStop.Enabled = false;
			this.mnuCleanerStop.Name = "mnuCleanerStop";
			this.mnuCleanerStop.Text = "S&top";
			this.mnuCleanerStop.Click += new System.EventHandler(this.mnuCleanerStop_Click);
			this.mnuCleanerLoeschen.Enabled = false;
			this.mnuCleanerLoeschen.Name = "mnuCleanerLoeschen";
			this.mnuCleanerLoeschen.Text = "&Löschen";
			this.mnuCleanerLoeschen.Click += new System.EventHandler(this.mnuCleanerLoeschen_Click);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.cRegCleaner_FormClosing);
			// 
			// mnuSicherung
			// 
			this.mnuSicherung = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNeueSicherung = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1.Items.Add(this.mnuSicherung);
			this.mnuSicherung.DropDownItems.Add(this.mnuNeueSicherung);
			this.mnuSicherung.Name = "mnuSicherung";
			this.mnuSicherung.Text = "&Sicherung";
			this.mnuNeueSicherung.Name = "mnuNeueSicherung";
			this.mnuNeueSicherung.Text = "&Neue Sicherung";
			this.mnuNeueSicherung.Click += new System.EventHandler(this.mnuNeueSicherung_Click);
			this.Load += new System.EventHandler(this.frmMain_LoadSicherungen);
			// 
			// mnuREGExport, mnuADMExport
			// 
			this.mnuREGExport = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuADMExport = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDatei.DropDownItems.Insert(0, this.mnuREGExport);
			this.mnuDatei.DropDownItems.Insert(1, this.mnuADMExport);
			this.mnuDatei.DropDownItems.Insert(2, new System.Windows.Forms.ToolStripSeparator());
			this.mnuDatei.DropDownOpening += new System.EventHandler(this.mnuDatei_DropDownOpening);
			this.mnuREGExport.Name = "mnuREGExport";
			this.mnuREGExport.Text = "&REG-Datei exportieren...";
			this.mnuREGExport.Click += new System.EventHandler(this.mnuREGExport_Click);
			this.mnuADMExport.Name = "mnuADMExport";
			this.mnuADMExport.Text = "&ADM-Datei exportieren...";
			this.mnuADMExport.Click += new System.EventHandler(this.mnuADMExport_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stInfoText});
			this.statusStrip1.Location = new System.Drawing.Point(0, 639);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(984, 22);
			this.statusStrip1.TabIndex = 2;
			// 
			// stInfoText
			// 
			this.stInfoText.Name = "stInfoText";
			this.stInfoText.Spring = true;
			this.stInfoText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 24);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.tabControl1);
			this.splitContainer1.Panel2.Controls.Add(this.pnlView);
			this.splitContainer1.Size = new System.Drawing.Size(984, 615);
			this.splitContainer1.SplitterDistance = 280;
			this.splitContainer1.TabIndex = 1;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabTipps);
			this.tabControl1.Controls.Add(this.tabVerlauf);
			this.tabControl1.Controls.Add(this.tabSicherungen);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.TabIndex = 0;
			// 
			// tabTipps
			// 
			this.tabTipps.Controls.Add(this.tvTipps);
			this.tabTipps.Name = "tabTipps";
			this.tabTipps.Text = "Tipps";
			this.tabTipps.UseVisualStyleBackColor = true;
			// 
			// tvTipps
			// 
			this.tvTipps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvTipps.HideSelection = false;
			this.tvTipps.Name = "tvTipps";
			this.tvTipps.TabIndex = 0;
			// 
			// tabVerlauf
			// 
			this.tabVerlauf.Controls.Add(this.tvVerlauf);
			this.tabVerlauf.Name = "tabVerlauf";
			this.tabVerlauf.Text = "Verlauf";
			this.tabVerlauf.UseVisualStyleBackColor = true;
			// 
			// tvVerlauf
			// 
			this.tvVerlauf.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvVerlauf.HideSelection = false;
			this.tvVerlauf.Name = "tvVerlauf";
			this.tvVerlauf.TabIndex = 0;
			this.tvVerlauf.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvVerlauf_AfterSelect);
			// 
			// tabSicherungen
			// 
			this.tabSicherungen.Controls.Add(this.tvSicherungen);
			this.tabSicherungen.Name = "tabSicherungen";
			this.tabSicherungen.Text = "Sicherungen";
			this.tabSicherungen.UseVisualStyleBackColor = true;
			// 
			// tvSicherungen
			// 
			this.tvSicherungen.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvSicherungen.HideSelection = false;
			this.tvSicherungen.Name = "tvSicherungen";
			this.tvSicherungen.TabIndex = 0;
			this.tvSicherungen.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSicherungen_AfterSelect);
			// 
			// pnlView
			// 
			this.pnlView.AutoScroll = true;
			this.pnlView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlView.Name = "pnlView";
			this.pnlView.TabIndex = 0;
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(984, 661);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "RSW - Registry Tool";
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabTipps.ResumeLayout(false);
			this.tabVerlauf.ResumeLayout(false);
			this.tabSicherungen.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem mnuDatei;
		private System.Windows.Forms.ToolStripMenuItem mnuBeenden;
		private System.Windows.Forms.ToolStripMenuItem mnuExtras;
		private System.Windows.Forms.ToolStripMenuItem mnuOptionen;
		private System.Windows.Forms.ToolStripMenuItem mnuCleaner;
		private System.Windows.Forms.ToolStripMenuItem mnuRegCleaner;
		private System.Windows.Forms.ToolStripMenuItem mnuCleanerStart;
		private System.Windows.Forms.ToolStripMenuItem mnuCleanerStop;
		private System.Windows.Forms.ToolStripMenuItem mnuCleanerLoeschen;
		private System.Windows.Forms.ToolStripMenuItem mnuSicherung;
		private System.Windows.Forms.ToolStripMenuItem mnuNeueSicherung;
		private System.Windows.Forms.ToolStripMenuItem mnuREGExport;
		private System.Windows.Forms.ToolStripMenuItem mnuADMExport;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel stInfoText;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabTipps;
		private System.Windows.Forms.TreeView tvTipps;
		private System.Windows.Forms.TabPage tabVerlauf;
		private System.Windows.Forms.TreeView tvVerlauf;
		private System.Windows.Forms.TabPage tabSicherungen;
		private System.Windows.Forms.TreeView tvSicherungen;
		private System.Windows.Forms.Panel pnlView;
	}
}
