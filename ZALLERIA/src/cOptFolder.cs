/*
 * Options page for choosing a backup folder and a history folder. The constructor binds both
 * read-only text boxes to the BackupPfad and HistoryPfad properties of a new SetMyVars object,
 * updating on every text change, so a path picked with either folder button is written back to
 * that object. It then swaps the designer's key strings for localized texts. Both buttons share
 * one folder dialog.
 */
using System;
using System.Windows.Forms;

namespace ZALLERIA
{
	/// <summary>
	/// Die Klasse für die Options-Seite
	/// </summary>
	public partial class cOptFolder : welteMex.cOptionsPanel
	{
		public cOptFolder()
		{
			//
			// Required by the win forms designer
			//
			InitializeComponent();
			// der Zeiger auf das Datenobjekt
		    var allVars = new SetMyVars();

			// Verknuepfung schaffen
			this.txtBackupPfad.DataBindings.Add("Text", allVars, "BackupPfad", true, DataSourceUpdateMode.OnPropertyChanged);
			this.txtHistoryPfad.DataBindings.Add("Text", allVars, "HistoryPfad", true, DataSourceUpdateMode.OnPropertyChanged);


			//
			// lokalisieren
			//
			this.txtBackupPfad.Text = allVars.BackupPfad;
			this.txtHistoryPfad.Text = allVars.HistoryPfad;

			// The designer set these captions to the lookup keys themselves; here each key is
			// replaced by its localized text.
			this.gbBacRes.Text = Localization.getString("cOptFolder_gbBacRes");
			this.gbHistory.Text = Localization.getString("cOptFolder_gbHistory");


			this.btmfolder1.AccessibleDescription = Localization.getString("cOptFolder_btmfolder1_AD");
			this.txtBackupPfad.AccessibleDescription = Localization.getString("cOptFolder_txtBackupPfad_AD");

			this.btmfolder2.AccessibleDescription = Localization.getString("cOptFolder_btmfolder2_AD");
			this.txtHistoryPfad.AccessibleDescription = Localization.getString("cOptFolder_txtHistoryPfad_AD");

			this.AccessibleDescription = Localization.getString("cOptFolder_AD");
			this.OptionsName = Localization.getString("cOptFolder_ON");

   		}

		private void btmfolder1_Click(object sender, System.EventArgs e)
		{
            // Only OK takes the chosen path; Cancel leaves the current path unchanged.
            if (folderBrowserDialog1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				this.txtBackupPfad.Text = folderBrowserDialog1.SelectedPath;
		}

		private void btmfolder2_Click(object sender, System.EventArgs e)
		{
            // This reuses the same dialog as the backup button, so it still holds that button's
            // last selection.
            if (folderBrowserDialog1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				this.txtHistoryPfad.Text = folderBrowserDialog1.SelectedPath;
		}
	}
}
