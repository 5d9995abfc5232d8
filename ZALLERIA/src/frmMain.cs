using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using rswDatabase;

namespace ZALLERIA
{
	/// <summary>
	/// Das Hauptfenster: links die Bäume Tipps, Verlauf und Sicherungen, rechts die gewählte Ansicht,
	/// oben die Befehle, unten die Statuszeile.
	/// </summary>
	public partial class frmMain : Form
	{
		public frmMain()
		{
			InitializeComponent();
			LoadTipTree();
			SetupTipCommands();
			ReloadHistoryTree();
		}

		#region --- Tipps ---
		/// <summary>
		/// Füllt den Baum Tipps aus der Tipp-Datenbank: die Gruppen (GroupName), darunter ihre Tipps
		/// (Header), beide alphabetisch. Der Knoten eines Tipps trägt den DB_Tip im Tag.
		/// </summary>
		private void LoadTipTree()
		{
			tvTipps.BeginUpdate();
			tvTipps.Nodes.Clear();
			if (Program.DBStatus.bDBLoad)
			{
				foreach (DB_Tip tip in Program.DBStatus.db.Tips.OrderBy(t => t.GroupName).ThenBy(t => t.Header))
				{
					TreeNode group = tvTipps.Nodes[tip.GroupName];
					if (group == null)
					{
						group = tvTipps.Nodes.Add(tip.GroupName, tip.GroupName);
					}
					TreeNode node = group.Nodes.Add(tip.TipID.ToString(), tip.Header);
					node.Tag = tip;
				}
			}
			tvTipps.EndUpdate();
		}
		#endregion

		#region --- Tipp anzeigen ---
		private ToolStripMenuItem mnuTipp;
		private ToolStripMenuItem mnuUebernehmen;
		private ToolStripMenuItem mnuEntfernen;

		/// <summary>
		/// Die in diesem Lauf gezeigten Tipps nach TipID (für den REG- und ADM-Export).
		/// </summary>
		private Dictionary<long, cTipShow> shownTips = new Dictionary<long, cTipShow>();

		/// <summary>
		/// Die Befehle Übernehmen und Tipp-Einstellungen entfernen; sie gelten, solange ein Tipp gezeigt wird.
		/// </summary>
		private void SetupTipCommands()
		{
			mnuUebernehmen = new ToolStripMenuItem("&Übernehmen", null, mnuUebernehmen_Click);
			mnuEntfernen = new ToolStripMenuItem("Tipp-Einstellungen &entfernen", null, mnuEntfernen_Click);
			mnuTipp = new ToolStripMenuItem("&Tipp", null, mnuUebernehmen, mnuEntfernen);
			menuStrip1.Items.Insert(1, mnuTipp);
			tvTipps.AfterSelect += new TreeViewEventHandler(tvTipps_AfterSelect);
			pnlView.ControlAdded += delegate { SetTipCommands(); };
			pnlView.ControlRemoved += delegate { SetTipCommands(); };
			SetTipCommands();
		}

		/// <summary>
		/// Der gezeigte Tipp, oder null, wenn die Ansicht etwas anderes zeigt.
		/// </summary>
		private cTipShow ActiveTip
		{
			get { return pnlView.Controls.Count > 0 ? pnlView.Controls[0] as cTipShow : null; }
		}

		private void SetTipCommands()
		{
			mnuUebernehmen.Enabled = ActiveTip != null;
			mnuEntfernen.Enabled = ActiveTip != null;
		}

		private void tvTipps_AfterSelect(object sender, TreeViewEventArgs e)
		{
			DB_Tip tip = e.Node.Tag as DB_Tip;
			if (tip == null || ActiveTip != null && ActiveTip.DBTip == tip)
			{
				return;
			}
			cTipShow tipShow = new cTipShow(tip);
			tipShow.HistoryDataSetChange += new EventHandler<EventArgs>(tipShow_HistoryDataSetChange);
			shownTips[tip.TipID] = tipShow;
			ShowView(tipShow);
		}

		private void mnuUebernehmen_Click(object sender, EventArgs e)
		{
			ActiveTip.UpdateChanges(false, true);
		}

		private void mnuEntfernen_Click(object sender, EventArgs e)
		{
			ActiveTip.UpdateChanges(true, true);
		}

		private void tipShow_HistoryDataSetChange(object sender, EventArgs e)
		{
			ReloadHistoryTree();
		}
		#endregion

		#region --- Ansicht ---
		/// <summary>
		/// Zeigt ein Steuerelement im Ansichtsbereich an Stelle des vorigen.
		/// </summary>
		private void ShowView(Control view)
		{
			Control[] old = new Control[pnlView.Controls.Count];
			pnlView.Controls.CopyTo(old, 0);
			pnlView.Controls.Clear();
			foreach (Control control in old)
			{
				control.Dispose();
			}
			if (view != null)
			{
				view.Dock = DockStyle.Fill;
				pnlView.Controls.Add(view);
			}
		}
		#endregion

		#region --- Statuszeile ---
		/// <summary>
		/// Zeigt einen Text in der Statuszeile; darf aus jedem Thread gerufen werden.
		/// </summary>
		public void SetInfoText(string text)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action<string>(SetInfoText), text);
				return;
			}
			stInfoText.Text = text;
		}
		#endregion

		#region --- Sicherungen ---
		private XMLRestore xmlRestore = new XMLRestore();

		private void frmMain_LoadSicherungen(object sender, EventArgs e)
		{
			LoadBackupTree();
		}

		private void LoadBackupTree()
		{
			xmlRestore.LoadBackupFiles(MyVars.BackupPfad, tvSicherungen);
			tvSicherungen.ExpandAll();
		}

		private void mnuNeueSicherung_Click(object sender, EventArgs e)
		{
			ShowBackupRestore(new cBackupRestore(true));
		}

		/// <summary>
		/// Ein Blatt (Schlüssel = Index in der Liste) zeigt seinen Sicherungssatz zum Wiederherstellen.
		/// </summary>
		private void tvSicherungen_AfterSelect(object sender, TreeViewEventArgs e)
		{
			int i;
			if ("Restore".Equals(e.Node.Tag) && int.TryParse(e.Node.Name, out i))
			{
				ShowBackupRestore(new cBackupRestore(false, xmlRestore.myBackupSet.BackupDataListe[i]));
			}
		}

		private void ShowBackupRestore(cBackupRestore view)
		{
			view.Owner = this;
			view.BackupDataSetChange += new EventHandler<EventArgs>(cBackupRestore_BackupDataSetChange);
			view.SetSatusBar += new EventHandler<cBackupRestore.MyEventArgs>(cBackupRestore_SetSatusBar);
			ShowView(view);
			// Mono legt die Spalten des Rasters beim Anzeigen neu an: die Überschriften wieder aus den Texten.
			foreach (DataGridViewColumn column in ((DataGridView)view.Controls["dgvData"]).Columns)
			{
				column.HeaderText = Localization.getString("cBackupRestore_" + column.DataPropertyName);
				column.ToolTipText = Localization.getString("cBackupRestore_TT_" + column.DataPropertyName);
			}
		}

		/// <summary>
		/// Nach einer Sicherung kommt das Ereignis aus deren Thread, nach dem Löschen aus dem UI-Thread.
		/// Der Baum wird neu geladen; die Ansicht des geänderten Satzes gilt nicht mehr und geht.
		/// </summary>
		private void cBackupRestore_BackupDataSetChange(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new EventHandler<EventArgs>(cBackupRestore_BackupDataSetChange), sender, e);
				return;
			}
			LoadBackupTree();
			if (pnlView.Controls.Contains((Control)sender))
			{
				ShowView(null);
			}
		}

		private void cBackupRestore_SetSatusBar(object sender, cBackupRestore.MyEventArgs e)
		{
			SetInfoText(e.Message);
		}
		#endregion

		#region --- Befehle ---
		private void mnuBeenden_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region --- Registry Cleaner ---
		/// <summary>
		/// Zeigt den Registry Cleaner. Seine Ereignisse werden vor dem Laden angemeldet, denn schon
		/// beim Laden gibt er SetStartButton.
		/// </summary>
		private void mnuRegCleaner_Click(object sender, EventArgs e)
		{
			// Ein gezeigter Cleaner bleibt: die Hilfen seines Scans gehen stets an den zuletzt erzeugten.
			if (regCleaner != null)
			{
				return;
			}
			cRegCleaner view = new cRegCleaner();
			view.SetStartButton += (s, a) => SetCleanerCommand(s, mnuCleanerStart, a.Status);
			view.SetStopButton += (s, a) => SetCleanerCommand(s, mnuCleanerStop, a.Status);
			view.SetCleanButton += (s, a) => SetCleanerCommand(s, mnuCleanerLoeschen, a.Status);
			view.SetInfoText += cRegCleaner_SetInfoText;
			view.HistoryDataSetChange += cRegCleaner_HistoryDataSetChange;
			// Eine andere Ansicht ersetzt den Cleaner: eine laufende Überprüfung beenden, Befehle aus
			view.ParentChanged += (s, a) =>
			{
				if (view.Parent == null && view == regCleaner)
				{
					StopCleanerScan();
					regCleaner = null;
					mnuCleanerStart.Enabled = mnuCleanerStop.Enabled = mnuCleanerLoeschen.Enabled = false;
				}
			};
			regCleaner = view;
			ShowView(view);
		}

		/// <summary>
		/// Der gezeigte Cleaner; null, wenn eine andere Ansicht gezeigt wird.
		/// </summary>
		private cRegCleaner regCleaner;

		private void mnuCleanerStart_Click(object sender, EventArgs e)
		{
			regCleaner.cRegCStart();
		}

		private void mnuCleanerStop_Click(object sender, EventArgs e)
		{
			regCleaner.cRegCStop();
		}

		private void mnuCleanerLoeschen_Click(object sender, EventArgs e)
		{
			regCleaner.cRegCClean();
		}

		/// <summary>
		/// Der Thread des Scans; nur sein Ende meldet sich aus ihm.
		/// </summary>
		private System.Threading.Thread scanThread;

		/// <summary>
		/// Beendet einen laufenden Scan und wartet auf sein Ende: seine letzten Anzeigen müssen den
		/// Cleaner noch vorfinden, bevor er oder das Fenster abgebaut wird.
		/// </summary>
		private void StopCleanerScan()
		{
			if (regCleaner != null && mnuCleanerStop.Enabled)
			{
				scanThread = null;
				regCleaner.cRegCStop();
				for (int i = 0; i < 200 && scanThread == null; i++)
				{
					System.Threading.Thread.Sleep(10);
				}
				if (scanThread != null)
				{
					scanThread.Join();
				}
			}
		}

		private void cRegCleaner_FormClosing(object sender, FormClosingEventArgs e)
		{
			StopCleanerScan();
		}

		/// <summary>
		/// Schaltet einen Befehl des gezeigten Cleaners; die Ereignisse kommen auch aus dem Scan-Thread.
		/// </summary>
		private void SetCleanerCommand(object sender, ToolStripMenuItem item, bool enabled)
		{
			if (this.InvokeRequired)
			{
				scanThread = System.Threading.Thread.CurrentThread;
				this.BeginInvoke(new Action<object, ToolStripMenuItem, bool>(SetCleanerCommand), sender, item, enabled);
				return;
			}
			if (sender == regCleaner)
			{
				item.Enabled = enabled;
			}
		}

		/// <summary>
		/// Der Statustext, sonst (Auswahl einer Zeile) die Erklärung in einer Zeile.
		/// </summary>
		private void cRegCleaner_SetInfoText(object sender, cRegCleaner.MyEventArgs e)
		{
			string text = String.IsNullOrEmpty(e.SatusBar) ? e.Message : e.SatusBar;
			if (!String.IsNullOrEmpty(text))
			{
				SetInfoText(text.Replace("\r", "").Replace('\n', ' '));
			}
		}

		/// <summary>
		/// Nach dem Löschen steht ein neuer Eintrag in History.xml: der Baum Verlauf wird neu geladen.
		/// </summary>
		private void cRegCleaner_HistoryDataSetChange(object sender, EventArgs e)
		{
			ReloadHistoryTree();
		}
		#endregion

		#region --- Verlauf ---
		/// <summary>
		/// Der zuletzt gelesene Verlauf; die Schlüssel der Blätter sind Stellen in seiner Liste.
		/// </summary>
		private XMLHistory xmlHistory = new XMLHistory();

		/// <summary>
		/// Lädt den Baum Verlauf aus History.xml im Verlaufsordner, aufgeklappt.
		/// </summary>
		private void ReloadHistoryTree()
		{
			tvVerlauf.BeginUpdate();
			xmlHistory.LoadHistoryFiles(MyVars.HistoryPfad, tvVerlauf);
			tvVerlauf.ExpandAll();
			tvVerlauf.EndUpdate();
		}

		/// <summary>
		/// Ein Blatt zeigt seinen Eintrag; Datumsknoten und Platzhalter ("Tree") haben keinen.
		/// </summary>
		private void tvVerlauf_AfterSelect(object sender, TreeViewEventArgs e)
		{
			int index;
			if (!int.TryParse(e.Node.Name, out index))
			{
				return;
			}
			cHistory view = new cHistory(xmlHistory.myHistorySet.HistoryDataList[index], xmlHistory.myHistorySet);
			view.HistoryDataSetChange += cHistory_HistoryDataSetChange;
			ShowView(view);
		}

		/// <summary>
		/// Der Eintrag ist gelöscht oder rückgängig gemacht: der Baum wird neu geladen, die Ansicht des
		/// Eintrags geht, sobald ihr Befehl zu Ende ist (ein Rückgängig meldet sich je Registry-Eintrag).
		/// </summary>
		private void cHistory_HistoryDataSetChange(object sender, EventArgs e)
		{
			ReloadHistoryTree();
			this.BeginInvoke(new Action(() =>
			{
				if (pnlView.Contains((Control)sender))
				{
					ShowView(null);
				}
			}));
		}
		#endregion

		#region --- Export ---
		/// <summary>
		/// Die Export-Befehle gelten, sobald in diesem Lauf ein Tipp gezeigt wurde.
		/// </summary>
		private void mnuDatei_DropDownOpening(object sender, EventArgs e)
		{
			mnuREGExport.Enabled = mnuADMExport.Enabled = shownTips.Count > 0;
		}

		/// <summary>
		/// REG-Datei exportieren: die aktiven Einträge der in diesem Lauf gezeigten Tipps nach TipID;
		/// ein Tipp ohne aktive Einträge (TipListREG null) fehlt. CreateREGFile fragt nach der Datei.
		/// </summary>
		private void mnuREGExport_Click(object sender, EventArgs e)
		{
			Dictionary<long, Tip_ListREG> tipCol = new Dictionary<long, Tip_ListREG>();
			foreach (KeyValuePair<long, cTipShow> item in shownTips)
			{
				Tip_ListREG tipREG = item.Value.TipListREG;
				if (tipREG != null)
				{
					tipCol.Add(item.Key, tipREG);
				}
			}
			new CreateREGFile("RSW-Tipps").SaveRegFile(tipCol);
		}

		/// <summary>
		/// ADM-Datei exportieren: alle Zeilen der in diesem Lauf gezeigten Tipps nach TipID.
		/// CreateADMFile zeigt ohne Registrierung zuerst frmLicense, dann fragt es nach der Datei.
		/// </summary>
		private void mnuADMExport_Click(object sender, EventArgs e)
		{
			Dictionary<long, TipList_ADM> tipCol = new Dictionary<long, TipList_ADM>();
			foreach (KeyValuePair<long, cTipShow> item in shownTips)
			{
				tipCol.Add(item.Key, item.Value.TipListADM);
			}
			new CreateADMFile("RSW-Tipps").SaveADMFile(tipCol);
		}
		#endregion

		#region --- Optionen ---
		/// <summary>
		/// Nach OK zeigen die Bäume Sicherungen und Verlauf die nun gesetzten Ordner; die Ansicht eines
		/// Satzes oder Eintrags aus einem nicht mehr gesetzten Ordner geht.
		/// </summary>
		private void mnuOptionen_Click(object sender, EventArgs e)
		{
			string backupPfad = MyVars.BackupPfad;
			string historyPfad = MyVars.HistoryPfad;
			using (frmOptionen frm = new frmOptionen())
			{
				if (frm.ShowDialog(this) == DialogResult.OK)
				{
					LoadBackupTree();
					ReloadHistoryTree();
					Control view = pnlView.Controls.Count > 0 ? pnlView.Controls[0] : null;
					if (view is cBackupRestore && MyVars.BackupPfad != backupPfad || view is cHistory && MyVars.HistoryPfad != historyPfad)
					{
						ShowView(null);
					}
				}
			}
		}
		#endregion
	}
}
