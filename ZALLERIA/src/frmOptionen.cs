/*
 * Shows a fixed dialog with one tab per options panel, each docked to fill its page; the panels
 * edit MyVars directly. Four of those values are copied when the form is built, OK saves the
 * settings and applies the log level, and any other close copies them back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using welteMex;

namespace ZALLERIA
{
	/// <summary>
	/// Der Optionen-Dialog: eine Seite je Options-Panel, mit dessen OptionsName als Titel.
	/// Die Panels schreiben über ihre Bindung direkt in MyVars; OK speichert die Einstellungen
	/// und setzt das Log-Level, Abbrechen stellt die Werte vom Öffnen des Dialogs wieder her.
	/// </summary>
	public class frmOptionen : Form
	{
		private TabControl tabOptionen;
		private Button btmOK;
		private Button btmAbbrechen;

		// die Werte beim Öffnen, für Abbrechen
		private readonly string backupPfad = MyVars.BackupPfad;
		private readonly string historyPfad = MyVars.HistoryPfad;
		private readonly bool poleditADM = MyVars.PoleditADM;
		private readonly int logLevel = MyVars.LogLevel;

		public frmOptionen()
		{
			InitializeComponent();
			AddPanel(new cOptFolder());
			AddPanel(new cOptGeneral());
		}

		private void InitializeComponent()
		{
			this.tabOptionen = new TabControl();
			this.btmOK = new Button();
			this.btmAbbrechen = new Button();
			this.SuspendLayout();

			this.tabOptionen.Location = new Point(12, 12);
			this.tabOptionen.Name = "tabOptionen";
			this.tabOptionen.Size = new Size(386, 300);

			this.btmOK.DialogResult = DialogResult.OK;
			this.btmOK.Location = new Point(242, 322);
			this.btmOK.Name = "btmOK";
			this.btmOK.Size = new Size(75, 23);
			this.btmOK.Text = "OK";
			this.btmOK.Click += new EventHandler(this.btmOK_Click);

			this.btmAbbrechen.DialogResult = DialogResult.Cancel;
			this.btmAbbrechen.Location = new Point(323, 322);
			this.btmAbbrechen.Name = "btmAbbrechen";
			this.btmAbbrechen.Size = new Size(75, 23);
			this.btmAbbrechen.Text = "Abbrechen";

			this.AcceptButton = this.btmOK;
			this.CancelButton = this.btmAbbrechen;
			this.ClientSize = new Size(410, 357);
			this.Controls.Add(this.tabOptionen);
			this.Controls.Add(this.btmOK);
			this.Controls.Add(this.btmAbbrechen);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOptionen";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Optionen";
			this.ResumeLayout(false);
		}

		private void AddPanel(cOptionsPanel panel)
		{
			TabPage page = new TabPage(panel.OptionsName);
			panel.Dock = DockStyle.Fill;
			page.Controls.Add(panel);
			this.tabOptionen.TabPages.Add(page);
		}

		private void btmOK_Click(object sender, EventArgs e)
		{
			// The click handler runs before btmOK's DialogResult closes the form.
			Program.SaveSettings();
			MyTools.SetLogingLevel(MyVars.LogLevel);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Abbrechen, Escape and the close box all end without OK, restoring the copies.
			if (this.DialogResult != DialogResult.OK)
			{
				MyVars.BackupPfad = backupPfad;
				MyVars.HistoryPfad = historyPfad;
				MyVars.PoleditADM = poleditADM;
				MyVars.LogLevel = logLevel;
			}
			base.OnFormClosed(e);
		}
	}
}
