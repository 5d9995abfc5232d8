using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;

using Divelements.SandGrid;
using Microsoft.Win32;
using rswDatabase;
using sybeTo;
using welteMex;

namespace ZALLERIA
{
	/// <summary>
	/// Löscht die markierten Funde des Registry Cleaners. Jeder Schlüssel und Wert wird vorher in
	/// die Datei MyVars.HistoryPfad\RSWClean\cl_&lt;Datum-Zeit&gt;.xml gesichert (RSWXMLWriter), die
	/// ein Eintrag in History.xml nennt; der Verlauf schreibt sie beim Rückgängig zurück.
	/// </summary>
	public class frmRegCleaner_Delete : Form
	{
		private Label lblText;
		private Button btmLoeschen;
		private Button btmAbbrechen;

		private GridRowCollection rows;
		private GridColumn column;

		/// <summary>
		/// Wird ausgelöst, wenn die Sicherung der gelöschten Einträge geschrieben wurde.
		/// </summary>
		public event EventHandler<EventArgs> BackupDataSetChange;

		public frmRegCleaner_Delete()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Die Zeilen der Funde; gelöscht werden die markierten.
		/// </summary>
		public GridRowCollection SetRows
		{
			set { this.rows = value; }
		}

		/// <summary>
		/// Die Spalte, deren Zelle die Liste der REGC_RemoveKey einer Zeile gibt.
		/// </summary>
		public GridColumn SetColumn
		{
			set { this.column = value; }
		}

		private void InitializeComponent()
		{
			this.lblText = new Label();
			this.btmLoeschen = new Button();
			this.btmAbbrechen = new Button();
			this.SuspendLayout();

			this.lblText.Location = new Point(12, 12);
			this.lblText.Name = "lblText";
			this.lblText.Size = new Size(386, 60);
			this.lblText.Text = "Sollen die markierten Einträge gelöscht werden?\nJeder Eintrag wird vorher gesichert; im Verlauf kann das Löschen rückgängig gemacht werden.";

			this.btmLoeschen.Location = new Point(242, 82);
			this.btmLoeschen.Name = "btmLoeschen";
			this.btmLoeschen.Size = new Size(75, 23);
			this.btmLoeschen.Text = "Löschen";
			this.btmLoeschen.Click += new EventHandler(this.btmLoeschen_Click);

			this.btmAbbrechen.DialogResult = DialogResult.Cancel;
			this.btmAbbrechen.Location = new Point(323, 82);
			this.btmAbbrechen.Name = "btmAbbrechen";
			this.btmAbbrechen.Size = new Size(75, 23);
			this.btmAbbrechen.Text = "Abbrechen";

			this.AcceptButton = this.btmLoeschen;
			this.CancelButton = this.btmAbbrechen;
			this.ClientSize = new Size(410, 117);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.btmLoeschen);
			this.Controls.Add(this.btmAbbrechen);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmRegCleaner_Delete";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Registry Cleaner - Einträge löschen";
			this.ResumeLayout(false);
		}

		private void btmLoeschen_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			DeleteEntries();
			this.DialogResult = DialogResult.OK;
		}

		#region --- Löschen ---
		/// <summary>
		/// Sichert und löscht die Einträge der markierten Zeilen, schreibt dann die Sicherungsdatei
		/// und den Eintrag in History.xml.
		/// </summary>
		private void DeleteEntries()
		{
			string fileName = String.Format("cl_{0:yyyyMMdd_HHmmssfff}.xml", DateTime.Now);
			RSWXMLWriter writer = new RSWXMLWriter(Path.Combine(MyVars.HistoryPfad, "RSWClean"), fileName);
			writer.XMLKeyList = new List<RSWXMLPfad>();
			HashSet<string> mruKeys = new HashSet<string>();

			try
			{
				foreach (GridRow row in this.rows)
				{
					if (row.Checked)
					{
						foreach (REGC_RemoveKey removeKey in (List<REGC_RemoveKey>)row.GetCellValue(this.column))
						{
							DeleteEntry(writer, removeKey, mruKeys);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ErrorHandler.ShowErrorMessage(ex, String.Format(Localization.getString("text_ErrorMsg_01"), "DeleteEntries"), MessageBoxIcon.Error);
			}

			// Gesichert wird, was bis hierher gelöscht wurde, auch nach einem Fehler.
			writer.WriteXML(writer);
			if (BackupDataSetChange != null)
			{
				BackupDataSetChange(this, null);
			}

			HistoryData hisData = new HistoryData();
			hisData.Date = DateTime.Now;
			hisData.ComputerName = SystemInformation.ComputerName;
			hisData.Header = Localization.getString("cRegClean_Histroy_01");
			hisData.RegTip = true;
			EntryHisData entry = new EntryHisData();
			entry.XMLFile = fileName;
			hisData.EntryDataList.Add(entry);
			MyTools.SaveHistory(hisData);
		}

		/// <summary>
		/// Ein Eintrag: DelTree löscht den Schlüssel, sonst den Wert ("MRUList": danach die Liste
		/// neu bilden, "HISTORY": die URL aus dem Explorer-Verlauf, "RIGHTS": nichts löschen, den
		/// Administratoren wieder Vollzugriff geben).
		/// </summary>
		private void DeleteEntry(RSWXMLWriter writer, REGC_RemoveKey removeKey, HashSet<string> mruKeys)
		{
			if (removeKey.Aktion == "RIGHTS")
			{
				using (RegistryKey key = removeKey.RootRegistryKey.OpenSubKey(removeKey.Path, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ChangePermissions))
				{
					RegistrySecurity security = key.GetAccessControl();
					security.AddAccessRule(new RegistryAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null),
						RegistryRights.FullControl, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
					key.SetAccessControl(security);
				}
				return;
			}

			RSWXMLKey xmlKey = new RSWXMLKey();
			xmlKey.KeyName = removeKey.Path;
			GetXMLPfad(writer, removeKey.RootRegistryKey).EntryKeyList.Add(xmlKey);

			if (removeKey.Aktion == "HISTORY")
			{
				xmlKey.EntryValueList.Add(GetXMLValue(removeKey.ValueName, removeKey.ValueData, removeKey.ValueTyp, removeKey.Aktion));
				new UrlHistoryWrapperClass().DeleteHistoryEntry(removeKey.ValueName);
				return;
			}

			SybeTo reg = new SybeTo();
			reg.SetIlog = MyVars.log;
			reg.SetPrivileges();
			reg.RootRegistryKey = removeKey.RootRegistryKey;

			if (removeKey.DelTree)
			{
				reg.DeleteSubKeyTree(xmlKey);
				return;
			}

			reg.SubKey = removeKey.Path;
			// Die alte MRUList einmal je Schlüssel sichern, damit Rückgängig auch sie wiederherstellt.
			if (removeKey.Aktion == "MRUList" && mruKeys.Add(reg.RegPfad))
			{
				reg.ValueKey = "MRUList";
				if (reg.KeyExist())
				{
					xmlKey.EntryValueList.Add(GetXMLValue(reg.ValueKey, reg.GetValue().ToString(), reg.GetDatenTyp(), String.Empty));
				}
			}
			xmlKey.EntryValueList.Add(GetXMLValue(removeKey.ValueName, removeKey.ValueData, removeKey.ValueTyp, removeKey.Aktion));

			reg.ValueKey = removeKey.ValueName;
			reg.Delete();
			if (removeKey.Aktion == "MRUList")
			{
				cRegCleaner.RecalcMRUList(reg);
			}
		}

		/// <summary>
		/// Der Abschnitt der Sicherung für den Hive; ohne Hive (Explorer-Verlauf) mit leerem Namen.
		/// </summary>
		private static RSWXMLPfad GetXMLPfad(RSWXMLWriter writer, RegistryKey rootKey)
		{
			string rootName = rootKey == null ? String.Empty : rootKey.Name;
			RSWXMLPfad xmlPfad = writer.XMLKeyList.Find(p => p.RootKey == rootName);
			if (xmlPfad == null)
			{
				xmlPfad = new RSWXMLPfad();
				xmlPfad.RootKey = rootName;
				writer.XMLKeyList.Add(xmlPfad);
			}
			return xmlPfad;
		}

		/// <summary>
		/// Ein Wert der Sicherung; der Standardwert heißt "(STANDARD)".
		/// </summary>
		private static RSWXMLValue GetXMLValue(string name, string data, long typ, string aktion)
		{
			RSWXMLValue xmlValue = new RSWXMLValue();
			xmlValue.ValueName = String.IsNullOrEmpty(name) ? "(STANDARD)" : name;
			xmlValue.ValueData = data;
			xmlValue.ValueTyp = typ;
			xmlValue.Aktion = aktion;
			return xmlValue;
		}
		#endregion
	}
}
