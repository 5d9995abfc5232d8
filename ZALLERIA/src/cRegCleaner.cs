/*
 * Shows a list of registry scan steps in a grid, runs the checked ones on background threads, and
 * then shows what they found as grouped, checkable rows for a delete dialog to act on. cRegCStart
 * does one of two things: it launches GoScanRegistry on threadMain, or, when results are on
 * screen, it goes back to the step list through cRegEditClean. GoScanRegistry runs each checked
 * step on threadCurrent and waits for it to end before starting the next. Every scan method
 * appends REGC_KeyList records to the static regCleamer store and raises the static errorCount;
 * each record carries REGC_RemoveKey instructions. Static helpers reach the control through self
 * and post their UI updates with BeginInvoke, and button states and status text go out to the host
 * through events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Divelements.SandGrid;
using Microsoft.Win32;
using sybeTo;


namespace ZALLERIA
{
	/// <summary>
	/// Owns both grid layouts and all scan state. bShowScan tells cRegCStart which of the two
	/// layouts is on screen, so the same Start action either scans or returns to the step list.
	/// </summary>
	public class cRegCleaner : UserControl
	{
		/// <summary>
		/// Indent prefix for debug log lines. AppendSpace and RemoveSpace widen and narrow it by
		/// three spaces, so nested scan levels show as a tree in the log.
		/// </summary>
		private StringBuilder space = new StringBuilder();

		/// <summary>
		/// Logs the start and then sets self. The static UI helpers reach the control only through
		/// self, so an instance must be constructed before any of them runs. Because self is
		/// static, the last instance constructed is the one they update.
		/// </summary>
		public cRegCleaner()
		{
			MyVars.log.Debug(String.Format("{0}{1}", space.ToString(), @"Starte Modul cRegCleaner"));
			AppendSpace();

			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

			// Fügen Sie alle Initialisierungen nach dem InitializeComponent()-Aufruf hinzu.
			self = this;
		}

		#region Komponenten
		/// <summary>
		/// Designer container for components; disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Progress within the current list of keys or values. SetUpdateInfoView sets its maximum
		/// and resets it to zero, and UpdateInfoView moves it forward by one for each item.
		/// </summary>
		private Framework.Controls.XpProgressBar pbCleanerStep;
		private Label lblInfoText;
		/// <summary>
		/// Shows either the step list as ShowStepGridRow rows or the findings as ShowGridRow rows.
		/// Both row types pick their cells by column position, so the set of columns added before
		/// binding decides what each cell shows.
		/// </summary>
		private SandGrid sdGridCleaner;
		private GridColumn gc_Pfad;
		/// <summary>
		/// Hidden. In step mode its cell holds the step id that GoScanRegistry dispatches on; in
		/// result mode ShowScan makes it the grouping column.
		/// </summary>
		private GridColumn gc_Group;
		private GridColumn gc_InfoText;
		private GridColumn gc_ErrorText;
		/// <summary>
		/// Hidden. Its cell holds the long explanation, which sdGridCleaner_SelectionChanged sends
		/// to the host when a row is selected.
		/// </summary>
		private GridColumn gc_ErrorLong;
		private Button btmExpand;
		private Button btmCollapse;
		/// <summary>
		/// Progress over the checked steps. Its maximum is scanActiveCount, and UpdateInfoViewAll
		/// moves it one step for each step that starts.
		/// </summary>
		private Framework.Controls.XpProgressBar pbCleanerAll;
		/// <summary>
		/// Hidden. Its cell holds a finding's list of removal records, and cRegCClean hands this
		/// column to the delete dialog.
		/// </summary>
		private GridColumn gc_RemoveKey;
		private Label lbl_InfoText;
		private Label lblErrorFound;
		/// <summary>
		/// Checkbox column; it is first in both layouts, so cell index 0 in both row types belongs
		/// to it.
		/// </summary>
		private GridColumn gc_Checked;

		/// <summary>
		/// Disposes the designer components before the base control is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The header texts set here are localization keys, which cRegCleaner_Load
		/// replaces with translated strings. Both progress bars and the error label start hidden
		/// and are shown only while a scan runs or after it ends.
		/// </summary>
		private void InitializeComponent()
		{
			Divelements.SandGrid.Rendering.Office2007Renderer office2007Renderer1 = new Divelements.SandGrid.Rendering.Office2007Renderer();
			this.pbCleanerStep = new Framework.Controls.XpProgressBar();
			this.lblInfoText = new System.Windows.Forms.Label();
			this.sdGridCleaner = new Divelements.SandGrid.SandGrid();
			this.gc_InfoText = new Divelements.SandGrid.GridColumn();
			this.gc_Pfad = new Divelements.SandGrid.GridColumn();
			this.gc_ErrorText = new Divelements.SandGrid.GridColumn();
			this.gc_ErrorLong = new Divelements.SandGrid.GridColumn();
			this.gc_Group = new Divelements.SandGrid.GridColumn();
			this.gc_RemoveKey = new Divelements.SandGrid.GridColumn();
			this.btmExpand = new System.Windows.Forms.Button();
			this.btmCollapse = new System.Windows.Forms.Button();
			this.pbCleanerAll = new Framework.Controls.XpProgressBar();
			this.lbl_InfoText = new System.Windows.Forms.Label();
			this.lblErrorFound = new System.Windows.Forms.Label();
			this.gc_Checked = new Divelements.SandGrid.GridColumn();
			this.SuspendLayout();
			// 
			// pbCleanerStep
			// 
			this.pbCleanerStep.ColorBackGround = System.Drawing.Color.White;
			this.pbCleanerStep.ColorBarBorder = System.Drawing.Color.FromArgb(170, 240, 170);
			this.pbCleanerStep.ColorBarCenter = System.Drawing.Color.FromArgb(10, 150, 10);
			this.pbCleanerStep.ColorText = System.Drawing.Color.Black;
			this.pbCleanerStep.Location = new System.Drawing.Point(3, 58);
			this.pbCleanerStep.Name = "pbCleanerStep";
			this.pbCleanerStep.Position = 50;
			this.pbCleanerStep.PositionMax = 100;
			this.pbCleanerStep.PositionMin = 0;
			this.pbCleanerStep.Size = new System.Drawing.Size(430, 29);
			this.pbCleanerStep.TabIndex = 3;
			this.pbCleanerStep.Text = "pbCleanerStep";
			this.pbCleanerStep.Visible = false;
			// 
			// lblInfoText
			// 
			this.lblInfoText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblInfoText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblInfoText.Location = new System.Drawing.Point(-3, 0);
			this.lblInfoText.Name = "lblInfoText";
			this.lblInfoText.Size = new System.Drawing.Size(443, 23);
			this.lblInfoText.TabIndex = 4;
			this.lblInfoText.Text = "lblInfoText";
			this.lblInfoText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// sdGridCleaner
			// 
			this.sdGridCleaner.AllowGroupCollapse = true;
			this.sdGridCleaner.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.sdGridCleaner.CheckBoxes = true;
			this.sdGridCleaner.Columns.AddRange(new Divelements.SandGrid.GridColumn[] {
				this.gc_Checked,
				this.gc_InfoText,
				this.gc_Pfad,
				this.gc_ErrorText,
				this.gc_ErrorLong,
				this.gc_Group,
				this.gc_RemoveKey});
			this.sdGridCleaner.Location = new System.Drawing.Point(0, 115);
			this.sdGridCleaner.Name = "sdGridCleaner";
			this.sdGridCleaner.PrimaryColumn = this.gc_InfoText;
			this.sdGridCleaner.Renderer = office2007Renderer1;
			this.sdGridCleaner.Size = new System.Drawing.Size(440, 318);
			this.sdGridCleaner.TabIndex = 5;
			this.sdGridCleaner.AfterCheck += new Divelements.SandGrid.GridRowCheckEventHandler(this.sdGridCleaner_AfterCheck);
			this.sdGridCleaner.SelectionChanged += new Divelements.SandGrid.SelectionChangedEventHandler(this.sdGridCleaner_SelectionChanged);
			// 
			// gc_InfoText
			// 
			this.gc_InfoText.DataPropertyName = "InfoText";
			this.gc_InfoText.HeaderText = "cRegClean_gc_Header_02";
			this.gc_InfoText.Width = 131;
			// 
			// gc_Pfad
			// 
			this.gc_Pfad.DataPropertyName = "Pfad";
			this.gc_Pfad.HeaderText = "cRegClean_gc_Header_03";
			this.gc_Pfad.Width = 175;
			// 
			// gc_ErrorText
			// 
			this.gc_ErrorText.DataPropertyName = "ErrorText";
			this.gc_ErrorText.HeaderText = "cRegClean_gc_Header_04";
			this.gc_ErrorText.Width = 142;
			// 
			// gc_ErrorLong
			// 
			this.gc_ErrorLong.HeaderText = "cRegClean_gc_Header_05";
			this.gc_ErrorLong.Visible = false;
			// 
			// gc_Group
			// 
			this.gc_Group.DataPropertyName = "Group";
			this.gc_Group.HeaderText = "cRegClean_gc_Header_06";
			this.gc_Group.Visible = false;
			this.gc_Group.Width = 51;
			// 
			// gc_RemoveKey
			// 
			this.gc_RemoveKey.HeaderText = "cRegClean_gc_Header_07";
			this.gc_RemoveKey.Visible = false;
			// 
			// btmExpand
			// 
			this.btmExpand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btmExpand.Image = ZALLERIA.Properties.Resources.ExpandAllGroupsButton;
			this.btmExpand.Location = new System.Drawing.Point(411, 92);
			this.btmExpand.Name = "btmExpand";
			this.btmExpand.Size = new System.Drawing.Size(21, 23);
			this.btmExpand.TabIndex = 7;
			this.btmExpand.UseVisualStyleBackColor = true;
			this.btmExpand.Click += new System.EventHandler(this.btmExpand_Click);
			// 
			// btmCollapse
			// 
			this.btmCollapse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btmCollapse.Image = ZALLERIA.Properties.Resources.CollapseAllGroupsButton;
			this.btmCollapse.Location = new System.Drawing.Point(383, 92);
			this.btmCollapse.Name = "btmCollapse";
			this.btmCollapse.Size = new System.Drawing.Size(22, 23);
			this.btmCollapse.TabIndex = 8;
			this.btmCollapse.UseVisualStyleBackColor = true;
			this.btmCollapse.Click += new System.EventHandler(this.btmCollapse_Click);
			// 
			// pbCleanerAll
			// 
			this.pbCleanerAll.ColorBackGround = System.Drawing.Color.White;
			this.pbCleanerAll.ColorBarBorder = System.Drawing.Color.FromArgb(170, 240, 170);
			this.pbCleanerAll.ColorBarCenter = System.Drawing.Color.FromArgb(10, 150, 10);
			this.pbCleanerAll.ColorText = System.Drawing.Color.Black;
			this.pbCleanerAll.Location = new System.Drawing.Point(3, 26);
			this.pbCleanerAll.Name = "pbCleanerAll";
			this.pbCleanerAll.Position = 50;
			this.pbCleanerAll.PositionMax = 100;
			this.pbCleanerAll.PositionMin = 0;
			this.pbCleanerAll.Size = new System.Drawing.Size(430, 29);
			this.pbCleanerAll.TabIndex = 9;
			this.pbCleanerAll.Text = "xpProgressBar1";
			this.pbCleanerAll.Visible = false;
			// 
			// lbl_InfoText
			// 
			this.lbl_InfoText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_InfoText.AutoEllipsis = true;
			this.lbl_InfoText.Location = new System.Drawing.Point(0, 26);
			this.lbl_InfoText.Name = "lbl_InfoText";
			this.lbl_InfoText.Size = new System.Drawing.Size(437, 64);
			this.lbl_InfoText.TabIndex = 10;
			this.lbl_InfoText.Text = "lbl_InfoText";
			// 
			// lblErrorFound
			// 
			this.lblErrorFound.AutoSize = true;
			this.lblErrorFound.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblErrorFound.Location = new System.Drawing.Point(3, 74);
			this.lblErrorFound.Name = "lblErrorFound";
			this.lblErrorFound.Size = new System.Drawing.Size(102, 16);
			this.lblErrorFound.TabIndex = 11;
			this.lblErrorFound.Text = "lblErrorFound";
			this.lblErrorFound.Visible = false;
			// 
			// gc_Checked
			// 
			this.gc_Checked.HeaderText = "cRegClean_gc_Header_01";
			this.gc_Checked.Width = 30;
			// 
			// cRegCleaner
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblErrorFound);
			this.Controls.Add(this.lbl_InfoText);
			this.Controls.Add(this.pbCleanerAll);
			this.Controls.Add(this.btmCollapse);
			this.Controls.Add(this.btmExpand);
			this.Controls.Add(this.sdGridCleaner);
			this.Controls.Add(this.lblInfoText);
			this.Controls.Add(this.pbCleanerStep);
			this.Name = "cRegCleaner";
			this.Size = new System.Drawing.Size(440, 433);
			this.Load += new System.EventHandler(this.cRegCleaner_Load);
			this.Resize += new System.EventHandler(this.cRegCleaner_Resize);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Variablen
		/// <summary>
		/// Static store of findings, shared by all scan methods and the public static adders. Its
		/// KeyList is enumerated as int-keyed pairs, and every adder uses KeyList.Count as the next
		/// key, so the keys run 0, 1, 2 in the order the findings were made. cRegCStart clears it
		/// before each scan.
		/// </summary>
		private static rswDatabase.DB_RegCleamer regCleamer = new rswDatabase.DB_RegCleamer();
		/// <summary>
		/// Runs GoScanRegistry. cRegCStop aborts it; a scan must have been started first, because
		/// this field is assigned only in cRegCStart.
		/// </summary>
		private Thread threadMain;
		/// <summary>
		/// Thread of the step currently being scanned. It is stored so that the abort handler in
		/// GoScanRegistry can abort the running step as well.
		/// </summary>
		private Thread threadCurrent;
		/// <summary>
		/// Number of checked step rows. cRegEditClean counts them and sdGridCleaner_AfterCheck
		/// keeps the count in step with the user's ticks. It is the maximum of pbCleanerAll and the
		/// total in that bar's text.
		/// </summary>
		private int   scanActiveCount = 0;
		/// <summary>
		/// Number of findings in the current scan. It is static so the static adders can raise it.
		/// At the end of a scan it decides whether the clean button is enabled and which final text
		/// is shown.
		/// </summary>
		private static int  errorCount = 0;
		/// <summary>
		/// CLSIDs that the class checks treat as bad even when they are still registered. A match
		/// marks the referencing key for removal and is reported with its own texts.
		/// </summary>
		public static List<string> delCLSID = new List<string>();
		/// <summary>
		/// Type library ids that ScanInterface treats as bad even when TypeLibIDOK finds them
		/// registered.
		/// </summary>
		public static List<string> delTypeLib = new List<string>();
		#endregion

		/// <summary>
		/// Display name of the step being scanned, read from its row. Every finding copies it into
		/// Group, so results are grouped under the step's name.
		/// </summary>
		private string sGroupText;
		/// <summary>
		/// The step row currently being scanned, set by GoScanRegistry before each step starts.
		/// </summary>
		private GridRow accGridRow;
		/// <summary>
		/// The instance that all static helpers read and update.
		/// </summary>
		private static cRegCleaner self;
		/// <summary>
		/// Step definitions, built once on Load by AddStep and bound again each time cRegEditClean
		/// shows the step list.
		/// </summary>
		private CleanerStep[] clSteps;
		/// <summary>
		/// True while the step list is shown, when cRegCStart starts a scan. False while results
		/// are shown, when cRegCStart goes back to the step list.
		/// </summary>
		private bool bShowScan;

		/// <summary>
		/// Signature that a scanner's public static StartCheck must match for StartScanner to bind
		/// it: one object parameter, which receives the group text, and no result.
		/// </summary>
		public delegate void ScanDelegate(object sGroupText);

		#region Einrückung für das Log
		/// <summary>
		/// Adds one indent level of three spaces.
		/// </summary>
		private void AppendSpace()
		{
			space.Append("   ");
		}

		/// <summary>
		/// Removes one level and never goes below empty: six spaces become three, and three or
		/// fewer become none.
		/// </summary>
		private void RemoveSpace()
		{
			if (space.Length > 3)
			{
				space.Remove(0, 3);
				return;
			}
			space.Remove(0, space.Length);
		}
		#endregion

		#region gridZeile für Zeilen Steps
		#region private class ShowStepGridRow : GridRow
		/// <summary>
		/// Row for one cleaner step in the step list, 30 pixels tall. It fits the four columns that
		/// cRegEditClean adds: position 1 (gc_InfoText) shows Name, 2 (gc_ErrorLong) shows
		/// InfoText, and 3 (gc_Group) shows Step, the id that GoScanRegistry dispatches on.
		/// </summary>
		private class ShowStepGridRow : GridRow
		{
			private CleanerStep clStep;

			public ShowStepGridRow(CleanerStep clStep)
			{
				this.clStep = clStep;
				this.Height = 30;
			}

			/// <summary>
			/// Picks the cell by column.Index, not by column identity. Index 0 is the checkbox
			/// column and gets an empty string, and any index with no case also gets an empty
			/// string.
			/// </summary>
			public override object GetCellValue(GridColumn column)
			{
				switch (column.Index)
				{
					case 0:
						return "";
					case 1:
						return clStep.Name;
					case 2:
						return clStep.InfoText;
					case 3:
						return clStep.Step;
				}

				return "";
			}
		}
		#endregion
		#endregion

		#region gridZeile
		#region private class ShowGridRow : GridRow
		/// <summary>
		/// Row for one finding. It matches the seven-column order that ShowScan adds: checkbox,
		/// InfoText, Path, ErrorText, ErrorTextLong, Group and RemoveKey.
		/// </summary>
		private class ShowGridRow : GridRow
		{
			private rswDatabase.REGC_KeyList keyList;

			public ShowGridRow(rswDatabase.REGC_KeyList keyList)
			{
				this.keyList = keyList;
			}

			/// <summary>
			/// The last cell returns the list of removal records itself, not text; the delete
			/// dialog receives that column from cRegCClean.
			/// </summary>
			public override object GetCellValue(GridColumn column)
			{
				switch (column.Index)
				{
					case 0:
						return String.Empty;
					case 1:
						return this.keyList.InfoText;
					case 2:
						return this.keyList.Path;
					case 3:
						return this.keyList.ErrorText;
					case 4:
						return this.keyList.ErrorTextLong;
					case 5:
						return this.keyList.Group;
					case 6:
						return this.keyList.RemoveKey;
				}

				return String.Empty;
			}
		}
		#endregion
		#endregion

		#region Steuerung
		#region - public void cRegCStart()
		/// <summary>
		/// Handles the Start action in both modes. In step mode it resets the results, disables the
		/// clean and start buttons, launches GoScanRegistry on threadMain and enables stop. In
		/// results mode it only rebuilds the step list.
		/// </summary>
		public void cRegCStart()
		{
			if (this.bShowScan)
			{
				#region Starte Scanvorgang
				// Cleared at once, so from here on a call to cRegCStart takes the step-list branch
				// until cRegEditClean sets the flag again.
				this.bShowScan = false;

				// Text in Info-Bar ausschalten, Progressbar starten
				this.lbl_InfoText.Visible = false;

				// One overall tick per checked step, matching the counter i in GoScanRegistry,
				// which counts only checked rows.
				this.pbCleanerAll.PositionMax = this.scanActiveCount;
				this.pbCleanerAll.Text = "";
				this.pbCleanerAll.Visible = true;

				this.pbCleanerStep.Text = "";
				this.pbCleanerStep.Visible = true;

				this.lblErrorFound.Visible = false;

				// Findings from the previous scan are dropped and the counter restarts before any
				// scan thread is created, so the scan starts from an empty store.
				regCleamer.KeyList.Clear();
				errorCount = 0;
				self.UpdateInfoText(String.Empty, "Registryüberprüfung - Fehler: 0");

				if (SetCleanButton != null)
				{
					MyEventArgs myEvent = new MyEventArgs(false);
					SetCleanButton(this, myEvent);
				}

				if (SetStartButton != null)
				{
					MyEventArgs myEvent = new MyEventArgs(false);
					SetStartButton(this, myEvent);
				}

				// The scan runs off the UI thread. Everything after Start runs while the scan is
				// already working, and all grid and progress changes come back through the
				// BeginInvoke helpers.
				threadMain = new Thread( new ThreadStart(GoScanRegistry) );
				threadMain.Start();

				if (SetStopButton != null)
				{
					MyEventArgs myEvent = new MyEventArgs(true);
					SetStopButton(this, myEvent);
				}

				self.UpdateInfoText(String.Empty, String.Format("Es wurden {0} Fehler gefunden", errorCount));
				#endregion
			}
			else
			{
				#region Starte Löschvorgang
				// Results mode: go back to the step list. cRegEditClean sets bShowScan, so the
				// next call scans again.
				cRegEditClean();
				#endregion
			}
		}
		#endregion


		#region - public void cRegCStop()
		/// <summary>
		/// Handles the Stop action. Aborting threadMain makes GoScanRegistry abort the running step
		/// thread in its catch block, and its finally block still shows what was found and resets
		/// the buttons. This method then posts its own status text and button states as well.
		/// </summary>
		public void cRegCStop()
		{
			if (threadMain.IsAlive)
			{
				threadMain.Abort();
			}
			// The text goes to the step bar through UpdateInfoView, which also moves that bar
			// forward by one.
			UpdateInfoView(Localization.getString("cRegClean_UDInfo_01"));

			if (SetStopButton != null)
			{
				MyEventArgs myEvent = new MyEventArgs(false);
				SetStopButton(this, myEvent);
			}

			#region if (SetStartButton != null)
			if (SetStartButton != null)
			{
				MyEventArgs myEvent = new MyEventArgs(true);
				SetStartButton(this, myEvent);
			}
			#endregion

			self.UpdateInfoText(String.Empty, String.Format("Überprüfung wurde abgebrochen...", errorCount));
		}
		#endregion


		#region - public void cRegCClean()
		/// <summary>
		/// Handles the Clean action. It hands the result rows and the removal column to the delete
		/// dialog and relays the dialog's backup notifications. After OK it tells the host to
		/// refresh history, disables the clean button and returns to the step list; Cancel leaves
		/// the results on screen.
		/// </summary>
		public void cRegCClean()
		{
			using frmRegCleaner_Delete frm = new frmRegCleaner_Delete();
			// The dialog receives the live row collection of the grid, so it sees each row's check
			// state as the user left it.
			frm.SetRows = this.sdGridCleaner.Rows;
			frm.SetColumn = gc_RemoveKey;
			// Forwarded through cRegCleaner_BackupDataSetChange, so the host only needs to
			// subscribe to this control and not to the dialog.
			frm.BackupDataSetChange += new EventHandler<EventArgs>(this.cRegCleaner_BackupDataSetChange);

			if (frm.ShowDialog() == DialogResult.OK)
			{
				#region Einträge vom History Objekt löschen
				if (HistoryDataSetChange != null)
				{
					// Raised with null arguments, so handlers must not read the EventArgs.
					HistoryDataSetChange(this, null);
				}
				#endregion


				#region if (SetCleanButton != null)
				if (SetCleanButton != null)
				{
					MyEventArgs myEvent = new MyEventArgs(false);
					SetCleanButton(this, myEvent);
				}
				#endregion

				cRegEditClean();
			}
		}
		#endregion


		#region - private void cRegCleaner_BackupDataSetChange(object sender, EventArgs e)
		/// <summary>
		/// Raises the dialog's backup event again as this control's BackupDataSetChange, with this
		/// control as sender and null arguments.
		/// </summary>
		private void cRegCleaner_BackupDataSetChange(object sender, EventArgs e)
		{
			if (BackupDataSetChange != null)
			{
				BackupDataSetChange(this, null);
			}
		}
		#endregion
		#endregion


		#region Scanner
		#region - private void RecalcMRUList(sybeTo reg)
		/// <summary>
		/// Rewrites the MRUList value of the key the caller has set on reg. The new value is the
		/// names of all other values joined in the order GetAllSubValues returns them; example:
		/// values a, c and MRUList give the new MRUList "ac". Nothing is written when the key has
		/// no values.
		/// </summary>
		internal static void RecalcMRUList(sybeTo.SybeTo reg)
		{
			string newMRUList = String.Empty;

			// An empty ValueKey addresses the key itself, for reading all of its values.
			reg.ValueKey = String.Empty;
			Dictionary<string, keyValue> allSubValue = reg.GetAllSubValues();

			if (allSubValue != null)
			{
				foreach (KeyValuePair<string, sybeTo.keyValue> keyPair in allSubValue)
				{
					keyValue keyVal = keyPair.Value;

					if (keyVal.getName() != "MRUList")
					{
						// The MRUList value itself is left out, so the new list names only the
						// entries.
						newMRUList += keyVal.getName();
					}
				}

				// The result is written to the MRUList value as a REG_SZ string.
				reg.ValueKey = "MRUList";
				reg.SetValue(newMRUList, (long) RegistryValueKind.String);
			}
		}
		#endregion


		#region - private void GoScanRegistry()
		/// <summary>
		/// Body of threadMain. It walks the step rows in grid order and runs each checked one to
		/// the end before the next. i counts only checked steps, so with 3 of 11 checked the
		/// overall bar goes 1, 2, 3 of 3.
		/// </summary>
		private void GoScanRegistry()
		{
			int i = 1;
			// Tells the runtime host that an abort inside this region may affect other work in the
			// application domain. EndCriticalRegion closes the region after the finally block.
			Thread.BeginCriticalRegion();
			try
			{
				foreach (GridRow row in this.sdGridCleaner.Rows)
				{
					if (row.Checked)
					{
						// Group text for all findings of this step, read from the column that
						// shows the step's display name.
						this.sGroupText = row.GetCellValue(this.gc_InfoText).ToString();
						UpdateInfoViewAll(i, this.sGroupText);
						accGridRow = row;
						// The Group cell of a step row holds the step id. Step8 runs through a
						// reflected scanner class in StartScanner; every other id goes through
						// GoScan.
						switch (row.GetCellValue(this.gc_Group).ToString())
						{
							case "Step8":
								StartScanner(new ScanCOMObjects());
								break;
							default:
								GoScan(row.GetCellValue(this.gc_Group).ToString());
								break;
						}

						i++;
					}
				}
			}
			catch (ThreadAbortException)
			{
				// An abort of threadMain arrives here while the thread waits in Join. The step
				// thread is aborted as well, so no scan keeps adding findings after Stop.
				if (threadCurrent.IsAlive)
				{
					threadCurrent.Abort();
				}
			}
			finally
			{
				// Runs after normal completion and after an abort alike. Results are shown, start
				// is enabled, stop is disabled, and clean is enabled only when something was
				// found.
				ShowScan();

				UpdateInfoView(Localization.getString("cRegClean_UDInfo_02"));

				if (SetStartButton != null)
				{
					MyEventArgs myEvent = new MyEventArgs(true);
					SetStartButton(this, myEvent);
				}

				if (SetStopButton != null)
				{
					MyEventArgs myEvent = new MyEventArgs(false);
					SetStopButton(this, myEvent);
				}

				if (SetCleanButton != null)
				{
					if (errorCount > 0)
					{
						MyEventArgs myEvent = new MyEventArgs(true);
						SetCleanButton(this, myEvent);
					}
				}

				UpdateScanFinisch();
			}
			// Closes the critical region opened at the start of the method.
			Thread.EndCriticalRegion();
		}
		#endregion


		/// <summary>
		/// Runs a scanner object's public static StartCheck on threadCurrent with the current group
		/// text, blocks until it ends, and then waits 250 ms. GetMethod without FlattenHierarchy
		/// looks only at the runtime type itself, so StartCheck must be declared there as public
		/// static and fit ScanDelegate; otherwise CreateDelegate throws.
		/// </summary>
		public void StartScanner(ScanMain scanner)
		{
			MethodInfo methInfo;
			ScanDelegate myMethod;

			// Only the type of the scanner object matters here; the object itself is not used
			// after this call.
			methInfo = scanner.GetType().GetMethod("StartCheck", BindingFlags.Static | BindingFlags.Public);

			myMethod = (ScanDelegate)Delegate.CreateDelegate(typeof(ScanDelegate), methInfo);

			threadCurrent = new Thread(new ParameterizedThreadStart(myMethod));
			// The thread argument reaches StartCheck as its object parameter.
			threadCurrent.Start(sGroupText);
			threadCurrent.Join();
			// Same pause that GoScan makes after each step, before the next step starts.
			Thread.Sleep(250);
		}

	
		#region - private void GoScan(string sStep)
		/// <summary>
		/// Maps a step id to its scan method and runs it on a new threadCurrent, joining it. Steps
		/// therefore never overlap, and the abort handler in GoScanRegistry can find the running
		/// step. An id with no case starts nothing.
		/// </summary>
		private void GoScan(string sStep)
		{
			switch (sStep)
			{
				case "Step1":
					threadCurrent = new Thread( new ThreadStart(ScanSharedDLLs) );		// Shared DLLs 
					threadCurrent.Start();
					threadCurrent.Join();
					break;
				case "Step2":
					threadCurrent = new Thread( new ThreadStart(ScanApplicationPaths) );	// Applcation Paths (im gleichen Step) 
					threadCurrent.Start();
					threadCurrent.Join();
					break;
				case "Step3":
					threadCurrent = new Thread( new ThreadStart(ScanUninstAll) );			// Uninstall
					threadCurrent.Start();
					threadCurrent.Join();
					break;
				case "Step4":
					threadCurrent = new Thread( new ThreadStart(ScanAppKeysAll) );			// Programmschlüssel
					threadCurrent.Start();
					threadCurrent.Join();
					break;
				case "Step5":
					threadCurrent = new Thread( new ThreadStart(ScanDrivers) );			// Drivers32 (im gleichen Step)
					threadCurrent.Start();
					threadCurrent.Join();
					break;
				case "Step6":
					threadCurrent = new Thread( new ThreadStart(ScanFonts) );				// Fonts
					threadCurrent.Start();
					threadCurrent.Join();
					break;
				case "Step7":
					threadCurrent = new Thread( new ThreadStart(ScanHelpAll) );			// HTML Help und Help (im gleichen Step)
					threadCurrent.Start();
					threadCurrent.Join();
					break;
				case "Step9":
					threadCurrent = new Thread( new ThreadStart(ScanSound) );				// Soundeinstellungen
					threadCurrent.Start();
					threadCurrent.Join();
					break;
				case "Step10":
					threadCurrent = new Thread( new ThreadStart(ScanMRU) );				// MRU Einträge (inc. IE History)
					threadCurrent.Start();
					threadCurrent.Join();
					break;
				case "Step11":
					threadCurrent = new Thread( new ThreadStart(ScanAutoRun) );			// AutoRun (im gleichen Step)
					threadCurrent.Start();
					threadCurrent.Join();
					break;
			}

			// The 250 ms pause follows every id, including one that matched no case.
			Thread.Sleep(250);
		}
		#endregion


		#region - private string GetErrorMessage(string rootKey, string regPfad, string message)
		/// <summary>
		/// Builds the long explanation of a finding: a localized header filled with the root key
		/// and the path, followed directly by the message. Scan methods use it for the first
		/// message of a finding and AddErrorMessage for each further one.
		/// </summary>
		private string GetErrorMessage(string rootKey, string regPfad, string message)
		{
			StringBuilder sText = new StringBuilder();
			sText.Append(String.Format(Localization.getString("cRegClean_ErrorInfo_01"), rootKey, regPfad));
			sText.Append(message);
			return sText.ToString();
		}
		#endregion
		#region - private string GetErrorMessageHistory(string url, string file, string lastVisited, string expires, string message)
		/// <summary>
		/// Long explanation for a history entry, laid out as URL, file, last access and expiry
		/// lines, then a blank line and the description. CheckHistroyURL uses it, because its
		/// entries have no registry path to put into the usual header.
		/// </summary>
		private string GetErrorMessageHistory(string url, string file, string lastVisited, string expires, string message)
		{
			StringBuilder sText = new StringBuilder();
			sText.Append(@"Es wurde ein ungültiger Eintrag in der History vom Explorer gefunden:");
			sText.Append(Environment.NewLine);
			sText.Append(Environment.NewLine);
			sText.Append(String.Format(@"URL: {0}", url));
			sText.Append(Environment.NewLine);
			sText.Append(String.Format(@"Datei: {0}", file));
			sText.Append(Environment.NewLine);
			sText.Append(String.Format(@"Letzter Aufruf: {0}", lastVisited));
			sText.Append(Environment.NewLine);
			sText.Append(String.Format(@"Gültig bis: {0}", expires));
			sText.Append(Environment.NewLine);
			sText.Append(Environment.NewLine);
			sText.Append(@"Fehlerbeschreibung:");
			sText.Append(Environment.NewLine);
			sText.Append(message);
			return sText.ToString();
		}
		#endregion


		#region - Error add
		/// <summary>
		/// Appends a further message on a new line. Example: "header\nA" plus "B" gives
		/// "header\nA\nB".
		/// </summary>
		private string AddErrorMessage(string sText, string message)
		{
			StringBuilder sBuilder = new StringBuilder(sText);
			sBuilder.Append(Environment.NewLine);
			sBuilder.Append(message);
			return sBuilder.ToString();
		}
		#endregion


		#region - Uninstall
		#region - private void ScanUninstAll()
		/// <summary>
		/// Step3 runs three scans in sequence on the same thread. Each one resets pbCleanerStep for
		/// its own list and catches its own errors, so a failure in one does not stop the next.
		/// </summary>
		private void ScanUninstAll()
		{
			ScanUninstall();
			ScanARPCache();
			ScanUpdate();
		}
		#endregion
		#region - private void ScanUninstall()
		/// <summary>
		/// Checks every subkey of the machine Uninstall key and records at most one finding per
		/// subkey. A finding either deletes the whole subkey (hasEntery) or only the bad
		/// DisplayIcon and InstallSource values (removeKey, removeValue). installerKey means some
		/// way to uninstall is known; without it the subkey is reported as having no uninstall
		/// command.
		/// </summary>
		private void ScanUninstall()
		{
			string regPath;
			bool findError = false;

			// Per-subkey flags, reset at the top of each iteration. installerKey protects the
			// subkey from the no-uninstaller rule, hasEntery selects whole-key deletion, and
			// hasMSI records a Windows Installer entry.
			bool installerKey = false;
			bool hasMSI = false;
			bool hasEntery = false;

			string regPfad = String.Empty;
			string reason = String.Empty;
			string errorText = String.Empty;
			string key = String.Empty;
			string val = String.Empty;

			rswDatabase.REGC_RemoveKey removeKey = null;
			rswDatabase.REGC_RemoveKey removeValue = null;

			try
			{
				//Step  3: Unistall

				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				// Every scan method creates its own wrapper and calls SetPrivileges before any
				// registry access.
				reg.SetPrivileges();
				reg.RootRegistryKey = Registry.LocalMachine;
				reg.SubKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
				regPath = reg.SubKey;

				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Prüfen, ob zugriff auf den Eintrag möglich ist
					if (reg.KeyRights(RegistryRights.EnumerateSubKeys))
					{
						string[] appKeys = reg.GetAllSubKeys();


						//Sind Einträge vorhanden
						if (appKeys != null)
						{
							#region if (appKeys != null)
							// The step bar counts the subkeys of this list.
							SetUpdateInfoView(appKeys.Length);

							foreach (string appKey in appKeys)
							{
								findError = false;
								hasEntery = false;
								hasMSI = false;
								installerKey = false;
								regPfad = String.Empty;
								reason = String.Empty;
								errorText = String.Empty;
								key = String.Empty;
								val = String.Empty;
								removeKey = null;
								removeValue = null;


								#region Eintrag auswerten
								UpdateInfoView(appKey);

								// reg is reused for each subkey by rebuilding SubKey from the
								// saved base path.
								reg.SubKey = regPath + "\\" + appKey;
								//Prüfen, ob der Rootkey gelesen werden kann
								if (!reg.KeyRights(RegistryRights.ReadKey))
								{
									AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
									continue;
								}

								Dictionary<string, keyValue> values = reg.GetAllSubValues();

								//Auf leeren Eintrag prüfen und nur ausführen, wenn die UninstallStrings erlaubt sind
								if (values != null)
								{
									#region if (values != null)
									// WindowsInstaller = 1 marks an entry managed by Windows
									// Installer, which counts as uninstallable.
									if (values.ContainsKey("WindowsInstaller") && Convert.ToInt32(values["WindowsInstaller"].getValue().ToString()) == 1)
									{
										installerKey = true;
										hasMSI = true;
									}

									//Eintrag nur mit der Standardinformation = (value not set)
									if (values.Count == 1 && installerKey == false)
									{
										#region Prüfen, ob Systemkomponente
										// A subkey with a single value and no installer flag is
										// reported for whole deletion, unless NoRemove is present
										// and not "0". A protected subkey only gets installerKey
										// set and goes on to the value checks.
										if (!values.ContainsKey("NoRemove") || values["NoRemove"].getValue().ToString() == "0")
										{
											//Ggf. Name aus dem Standardwert auslesen - Fehlt der Eintrag wird der Schlüssel verwendet
											if (values.ContainsKey("DisplayName") && !String.IsNullOrEmpty(values["DisplayName"].getValue().ToString()))
											{
												// Display name order used in every case of this
												// method: DisplayName, then the default value, then
												// the subkey name.
												val = values["DisplayName"].getValue().ToString();
											}
											else
												if (values.ContainsKey("") && !String.IsNullOrEmpty(values[""].getValue().ToString()))
												{
													val = values[""].getValue().ToString();
												}
												else
												{
													val = appKey;
												}

											rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
											myKeyList.Group = sGroupText;
											myKeyList.Path = reg.SubKey;
											myKeyList.InfoText = val;
											myKeyList.ErrorText = Localization.getString("cRegClean_ErrorInfo_02");
											myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_03"), reg.SubKey));
											// Schlüssel löschen bei keiner Verknüpfung zum Programm

											rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
											myRemoveKey.Path = reg.SubKey;
											myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
											// Whole-subkey deletion, including any subkeys below
											// it.
											myRemoveKey.DelTree = true;
											myKeyList.RemoveKey.Add(myRemoveKey);

											// Appended under the next free index. Every append in
											// this file is followed by errorCount++ and a
											// status-line update.
											regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

											errorCount++;
											UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
											// Skips the value loop and the final checks, so this
											// subkey yields exactly this one finding.
											continue;
										}
										else
										{
											installerKey = true;
										}
										#endregion
									}

									foreach (KeyValuePair<string, sybeTo.keyValue> keyPair in values)
									{
										keyValue keyVal = keyPair.Value;
										string sValKey = keyVal.getName();


										#region switch (sValKey)
										switch (sValKey)
										{
											case "DisplayIcon":
												#region DisplayIcon
												//Lese DeIcon Wert aus. Der Eintrag kann komplett fehlen, er kann einen fehlerhafte Pfadangabe enthalten.
												//Dann kann der Eintrag gelöscht werden - Außerdem ist eine Suche nach der Datei nicht sinnvoll, da z.B. die
												//exe-Datei die Symbole enthält.
												string sDeIcon = keyVal.getValue().ToString();

												// A value text containing [NORights] means the value
												// could not be read. A no-rights record is added,
												// and the continue inside this switch moves the
												// foreach on to the next value.
												if (sDeIcon.IndexOf("[NORights]") > -1)
												{
													AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
													continue;
												}

												if (!String.IsNullOrEmpty(sDeIcon))
												{
													if (sDeIcon.IndexOf("(value not set)") == -1)		//Eintrag für DisplayIcon ist gesetzt
													{
														#region Prüfung ob symbolische Verknüpfung noch besteht
														// A missing icon file marks only this value for
														// removal. Name, data and type are kept so that
														// exactly this value can be found again.
														if (!welteMex.Tools.CheckIconExist(sDeIcon))
														{
															findError = true;
															regPfad = reg.SubKey;
															removeKey = new rswDatabase.REGC_RemoveKey();
															removeKey.ValueName = keyVal.getName().ToString();
															removeKey.ValueData = keyVal.getValue().ToString();
															removeKey.ValueTyp = keyVal.getType();
															removeKey.Path = regPfad;
															removeKey.RootRegistryKey = reg.RootRegistryKey;

															reason = String.Format(Localization.getString("cRegClean_ErrorInfo_04"), sDeIcon);

															//Wert aus DisplayName holen
															if (values.ContainsKey("DisplayName") && !String.IsNullOrEmpty(values["DisplayName"].getValue().ToString()))
															{
																val = values["DisplayName"].getValue().ToString();
															}
															else
																if (values.ContainsKey("") && !String.IsNullOrEmpty(values[""].getValue().ToString()))
																{
																	val = values[""].getValue().ToString();
																}
																else
																{
																	val = appKey;
																}


															// key holds message text here, not a registry key
															// name.
															key = String.Format(Localization.getString("cRegClean_ErrorInfo_05"), sDeIcon);

															// The first message of a subkey gets the header from
															// GetErrorMessage, and later messages are appended
															// under it.
															if (errorText.Length > 0)
															{
																errorText = AddErrorMessage(errorText, key);
															}
															else
															{
																errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
															}

														}
														#endregion
													}
												}
												#endregion
												break;
											case "InstallLocation":
												#region InstallLocation
												//Lese InstallLocation Wert aus. Der Eintrag kann komplett fehlen, er kann einen fehlerhafte Pfadangabe enthalten.
												string iLoc = keyVal.getValue().ToString();

												if (iLoc.IndexOf("[NORights]") > -1)
												{
													AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
													continue;
												}

												if (!String.IsNullOrEmpty(iLoc))
												{
													#region Prüfung ob symbolische Verknüpfung noch besteht
													// When neither a folder nor a file exists at
													// InstallLocation, the whole subkey is marked, and
													// any value-level removals collected so far are
													// dropped.
													if ((!welteMex.Tools.CheckFolderExist(iLoc) && !welteMex.Tools.CheckFileExist(iLoc) ))
													{
														findError = true;
														hasEntery = true;
														regPfad = reg.SubKey;
														// Whole-key deletion makes the single value records
														// unnecessary, so both are cleared.
														removeKey = null;
														removeValue = null;

														reason = String.Format(Localization.getString("cRegClean_ErrorInfo_06"), iLoc);

														//Wert aus DisplayName holen
														if (values.ContainsKey("DisplayName") && !String.IsNullOrEmpty(values["DisplayName"].getValue().ToString()))
														{
															val = values["DisplayName"].getValue().ToString();
														}
														else
															if (values.ContainsKey("") && !String.IsNullOrEmpty(values[""].getValue().ToString()))
															{
																val = values[""].getValue().ToString();
															}
															else
															{
																val = appKey;
															}


														key = String.Format(Localization.getString("cRegClean_ErrorInfo_07"), iLoc);

														if (errorText.Length > 0)
														{
															errorText = AddErrorMessage(errorText, key);
														}
														else
														{
															errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
														}

													}
													#endregion
												}
												#endregion
												break;
											case "InstallSource":
												#region InstallSource
												//Lese InstallSource Wert aus. Der Eintrag kann eine fehlerhafte Pfadangabe enthalten.
												//Dann kann der Wert gelöscht werden.
												string iSrc = keyVal.getValue().ToString();

												if (iSrc.IndexOf("[NORights]") > -1)
												{
													AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
													continue;
												}

												#region Prüfung ob symbolische Verknüpfung noch besteht
												// Like InstallLocation, an empty InstallSource is not
												// checked, and a folder or a file counts as present.
												// A miss marks only this value for removal.
												if (!String.IsNullOrEmpty(iSrc) && !welteMex.Tools.CheckFolderExist(iSrc) && !welteMex.Tools.CheckFileExist(iSrc))
												{
													findError = true;
													regPfad = reg.SubKey;
													removeValue = new rswDatabase.REGC_RemoveKey();
													removeValue.ValueName = keyVal.getName().ToString();
													removeValue.ValueData = keyVal.getValue().ToString();
													removeValue.ValueTyp = keyVal.getType();
													removeValue.Path = regPfad;
													removeValue.RootRegistryKey = reg.RootRegistryKey;

													reason = Localization.getString("cRegClean_ErrorInfo_08");

													//Wert aus DisplayName holen
													if (values.ContainsKey("DisplayName") && !String.IsNullOrEmpty(values["DisplayName"].getValue().ToString()))
													{
														val = values["DisplayName"].getValue().ToString();
													}
													else
														if (values.ContainsKey("") && !String.IsNullOrEmpty(values[""].getValue().ToString()))
														{
															val = values[""].getValue().ToString();
														}
														else
														{
															val = appKey;
														}


													key = String.Format(Localization.getString("cRegClean_ErrorInfo_09"), reg.SubKey, iSrc);

													if (errorText.Length > 0)
													{
														errorText = AddErrorMessage(errorText, key);
													}
													else
													{
														errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
													}

												}
												#endregion
												#endregion
												break;
											case "UninstallString":
												#region UninstallString
												string sUil = String.Empty;
												string sTemp = keyVal.getValue().ToString();

												if (sTemp.IndexOf("[NORights]") > -1)
												{
													AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
													installerKey = true;
													continue;
												}

												#region Wert für den Uninstall aus der .. Zeichenkette der RegistryQuery holen
												// Takes the file after a " -f" switch, quoted or
												// not, up to a dot plus three characters. Example:
												// unins.exe -f"C:\a\b.isu" finds the quoted switch
												// at 9, starts at 13, finds the dot at 19, and takes
												// 19 + 4 - 13 = 10 characters, giving C:\a\b.isu.
												// Commands containing rundll32 are not parsed.
												if (sTemp.IndexOf(" -f") > 0)
												{
													int iStart;

													if (sTemp.IndexOf(" -f\"") > 0)
													{
														iStart = sTemp.IndexOf(" -f\"") + 4;
													}
													else
													{
														iStart = sTemp.IndexOf(" -f") + 3;
													}


													if (sTemp.IndexOf(" -f") > 1)
													{
														if (sTemp.IndexOf("rundll32") <= -1)
														{
															if (sTemp.IndexOf(".", iStart) > 1)
															{
																// The + 4 keeps the dot and the three characters
																// after it.
																int iLength = sTemp.IndexOf(".", iStart) + 4 - iStart;
																sUil = sTemp.Substring(iStart, iLength);
															}
														}
													}
												}
												#endregion

												// A missing -f file marks the whole subkey and also
												// sets installerKey, so the no-uninstaller rule does
												// not add a second message.
												if (!String.IsNullOrEmpty(sUil) && !welteMex.Tools.CheckFileExistParam(sUil, ""))
												{
													findError = true;
													installerKey = true;
													hasEntery = true;
													regPfad = reg.SubKey;
													removeKey = null;
													removeValue = null;

													reason = Localization.getString("cRegClean_ErrorInfo_10");

													//Wert aus DisplayName holen
													if (values.ContainsKey("DisplayName") && !String.IsNullOrEmpty(values["DisplayName"].getValue().ToString()))
													{
														val = values["DisplayName"].getValue().ToString();
													}
													else
														if (values.ContainsKey("") && !String.IsNullOrEmpty(values[""].getValue().ToString()))
														{
															val = values[""].getValue().ToString();
														}
														else
														{
															val = appKey;
														}


													key = String.Format(Localization.getString("cRegClean_ErrorInfo_11"), reg.SubKey, sTemp, sUil);

													if (errorText.Length > 0)
													{
														errorText = AddErrorMessage(errorText, key);
													}
													else
													{
														errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
													}
												}
												else if (sTemp.IndexOf(" -u") > 0)
												{
													// Only commands containing a " -u" switch are
													// checked as a whole; CheckFileExistParam receives
													// the full command line.
													if (!welteMex.Tools.CheckFileExistParam(sTemp, String.Empty))
													{
														findError = true;
														installerKey = true;
														hasEntery = true;
														regPfad = reg.SubKey;
														removeKey = null;
														removeValue = null;

														reason = "Nicht vorhanderes Programm zum entfernen der Software";

														//Wert aus DisplayName holen
														if (values.ContainsKey("DisplayName") && !String.IsNullOrEmpty(values["DisplayName"].getValue().ToString()))
														{
															val = values["DisplayName"].getValue().ToString();
														}
														else
															if (values.ContainsKey("") && !String.IsNullOrEmpty(values[""].getValue().ToString()))
															{
																val = values[""].getValue().ToString();
															}
															else
															{
																val = appKey;
															}


														key = String.Format(@"Der Eintrag {0} verweist auf das nicht mehr vorhandene Programm {1}, welche für die Deinstallation benötigt wird. Der Eintrag kann deshalb gelöscht werden.", reg.SubKey, sTemp);

														if (errorText.Length > 0)
														{
															errorText = AddErrorMessage(errorText, key);
														}
														else
														{
															errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
														}

													}
												}

												// Any readable UninstallString, valid or not, counts
												// as an uninstaller.
												installerKey = true;
												continue;
												#endregion
											case "QuietUninstallString":
												#region QuietUninstallString
												// A QuietUninstallString counts as an uninstaller
												// without further checks.
												installerKey = true;
												continue;
												#endregion
											default:
												// No other value is examined.
												continue;
										}
										#endregion
									}
									#endregion
								}
								else
								{
									#region else
									// No values could be read at all, so the whole subkey is
									// marked. installerKey is set so that the rule below, which
									// reads from values, does not run.
									findError = true;
									installerKey = true;
									hasEntery = true;
									regPfad = reg.SubKey;
									removeKey = null;
									removeValue = null;


									reason = Localization.getString("cRegClean_ErrorInfo_12");
									val = appKey;
									key = String.Format(Localization.getString("cRegClean_ErrorInfo_13"), reg.SubKey);

									if (errorText.Length > 0)
									{
										errorText = AddErrorMessage(errorText, key);
									}
									else
									{
										errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
									}
									#endregion
								}


								// NoRemove = 1 exempts the subkey from the no-uninstaller rule.
								if (values != null && values.ContainsKey("NoRemove"))
								{
									if (values["NoRemove"].getValue().ToString() == "1")
									{
										installerKey = true;
									}
								}

								// values is non-null here, because the null branch above sets
								// installerKey.
								if (!installerKey)
								{
									// Reached when the subkey has values but no UninstallString,
									// no QuietUninstallString, no WindowsInstaller = 1 and no
									// NoRemove = 1.
									findError = true;
									hasEntery = true;
									regPfad = reg.SubKey;
									removeKey = null;
									removeValue = null;


									reason = Localization.getString("cRegClean_ErrorInfo_14");

									//Wert aus DisplayName holen
									if (values.ContainsKey("DisplayName") && !String.IsNullOrEmpty(values["DisplayName"].getValue().ToString()))
									{
										val = values["DisplayName"].getValue().ToString();
									}
									else
										if (values.ContainsKey("") && !String.IsNullOrEmpty(values[""].getValue().ToString()))
										{
											val = values[""].getValue().ToString();
										}
										else
										{
											val = appKey;
										}


									key = String.Format(Localization.getString("cRegClean_ErrorInfo_15"), reg.SubKey);

									if (errorText.Length > 0)
									{
										errorText = AddErrorMessage(errorText, key);
									}
									else
									{
										errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
									}
								}


								// One finding per subkey with all its messages gathered. InfoText
								// is the display name and ErrorText is the last reason set.
								if (findError)
								{
									rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
									myKeyList.Group = sGroupText;
									myKeyList.Path = regPfad;
									myKeyList.InfoText = val;
									myKeyList.ErrorText = reason;
									myKeyList.ErrorTextLong = errorText;

									// Whole-key deletion replaces any value-level records
									// collected for this subkey.
									if (hasEntery)
									{
										// Schlüssel komplett löschen
										rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
										myRemoveKey.DelTree = hasEntery;
										myRemoveKey.Path = regPfad;
										myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
										myKeyList.RemoveKey.Add(myRemoveKey);
									}
									else
									{
										if (removeKey != null)
										{
											myKeyList.RemoveKey.Add(removeKey);
										}

										if (removeValue != null)
										{
											myKeyList.RemoveKey.Add(removeValue);
										}
									}

									regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

									errorCount++;
									UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
								}
								#endregion
							}
							#endregion
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				// An error ends this scan only; ScanUninstAll goes on with the next one.
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanUninstall"), MessageBoxIcon.Error);
			}
		}
		#endregion


		#region - private void ScanARPCache()
		/// <summary>
		/// Checks each subkey of the ARPCache key through its binary SlowInfoCache value. A finding
		/// always deletes the whole ARPCache subkey. There are two reasons for one: the file named
		/// in the cache is missing, or the cache has HasName = 1 while no Uninstall subkey of the
		/// same name exists.
		/// </summary>
		private void ScanARPCache()
		{
			string regPath;
			bool findError = false;

			bool unistalKey = false;

			string regPfad = String.Empty;
			string reason = String.Empty;
			string errorText = String.Empty;
			string infoText = String.Empty;
			string key = String.Empty;
			string val = String.Empty;

			long valType = 0;

			try
			{
				//Step 3.5: ARPCache

				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = Registry.LocalMachine;
				reg.SubKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Management\ARPCache";
				regPath = reg.SubKey;

				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{

					//Prüfen, ob zugriff auf den Eintrag möglich ist
					if (reg.KeyRights(RegistryRights.EnumerateSubKeys))
					{
						string[] appKeys = reg.GetAllSubKeys();


						//Sind Einträge vorhanden
						if (appKeys != null)
						{
							#region if (appKeys != null)
							SetUpdateInfoView(appKeys.Length);

							foreach (string appKey in appKeys)
							{
								findError = false;
								unistalKey = false;
								regPfad = String.Empty;
								reason = String.Empty;
								errorText = String.Empty;
								infoText = String.Empty;
								key = String.Empty;
								val = String.Empty;

								#region Eintrag auswerten
								UpdateInfoView(appKey);

								reg.SubKey = regPath + "\\" + appKey;


								#region auf SlowInfoCache auswerten
								// KeyExist is called with ValueKey set, so subkeys without a
								// SlowInfoCache value skip the checks.
								reg.ValueKey = "SlowInfoCache";
								if (reg.KeyExist())
								{

									// GetValue returns the raw object. It is pinned so that its
									// bytes can be read as the SlowInfoCache layout, and the
									// handle is freed as soon as PtrToStructure has copied them.
									object dataStruc = reg.GetValue();

									GCHandle gchandle = GCHandle.Alloc(dataStruc, GCHandleType.Pinned);
									IntPtr dataPtr = gchandle.AddrOfPinnedObject();
									welteMex.Tools.SlowInfoCache infoCache = (welteMex.Tools.SlowInfoCache)Marshal.PtrToStructure(dataPtr, typeof(welteMex.Tools.SlowInfoCache));
									gchandle.Free();

									// An empty cached name skips the file test but not the
									// Uninstall test below.
									if (!String.IsNullOrEmpty(infoCache.Name))
									{
										if (!welteMex.Tools.CheckFileExist(infoCache.Name))
										{
											findError = true;
											unistalKey = true;
											regPfad = reg.SubKey;
											key = reg.SubKey;
											reason = Localization.getString("cRegClean_ErrorInfo_16");
											infoText = appKey;

											string errKey = String.Format(Localization.getString("cRegClean_ErrorInfo_17"), infoCache.Name, appKey);

											if (errorText.Length > 0)
											{
												errorText = AddErrorMessage(errorText, errKey);
											}
											else
											{
												errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, errKey);
											}
										}
									}

									//Prüfen, die ordnungsgemäße Programmdeinstallation
									reg.SubKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\" + appKey;
									// reg now points at the Uninstall subkey of the same name. The
									// next iteration resets SubKey from regPath, so this move does
									// not affect it.
									reg.ValueKey = String.Empty;
									if (!reg.KeyExist())
									{
										// A missing Uninstall entry is reported only when the
										// cache says it has a name.
										if (infoCache.HasName == 1)
										{
											findError = true;
											unistalKey = true;
											// The path marked for deletion is still the ARPCache
											// subkey, not the Uninstall path that was just
											// checked.
											regPfad = regPath + "\\" + appKey;
											key = reg.SubKey;
											reason = Localization.getString("cRegClean_ErrorInfo_16");
											infoText = appKey;

											string errKey = String.Format(Localization.getString("cRegClean_ErrorInfo_18"), reg.SubKey, appKey);

											if (errorText.Length > 0)
											{
												errorText = AddErrorMessage(errorText, errKey);
											}
											else
											{
												errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), regPath + "\\" + appKey, errKey);
											}
										}
									}
								}
								#endregion

								
								if (findError)
								{
									rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
									myKeyList.Group = sGroupText;
									myKeyList.Path = regPfad;
									myKeyList.InfoText = infoText;
									myKeyList.ErrorText = reason;
									myKeyList.ErrorTextLong = errorText;

									rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
									// unistalKey is set with every finding in this method, so the
									// record always deletes the whole subkey.
									if (unistalKey)
									{
										// Komplette Verknüpfung löschen
										myRemoveKey.DelTree = unistalKey;
									}
									else
									{
										myRemoveKey.ValueName = val;
										myRemoveKey.ValueData = infoText;
										myRemoveKey.ValueTyp = valType;
									}
									myRemoveKey.Path = regPfad;
									myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
									myKeyList.RemoveKey.Add(myRemoveKey);

									regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

									errorCount++;
									UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
								}
								#endregion
							}
							#endregion
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanARPCache"), MessageBoxIcon.Error);
			}
		}
		#endregion

		
		#region - private void ScanUpdate()
		/// <summary>
		/// Walks three levels under the machine Updates key: product, group and single update. It
		/// checks each update's UninstallCommand, and a missing command file marks only that value
		/// for removal.
		/// </summary>
		private void ScanUpdate()
		{

			try
			{
				string regPath;
				string regPath1;
				string regPath2;

				//Step 3.8: Update

				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = Registry.LocalMachine;
				reg.SubKey = @"SOFTWARE\Microsoft\Updates";
				regPath = reg.SubKey;

				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{

					//Prüfen, ob zugriff auf den Eintrag möglich ist
					if (reg.KeyRights(RegistryRights.EnumerateSubKeys))
					{
						string[] appKeys = reg.GetAllSubKeys();

						//Sind Einträge vorhanden

						if (appKeys != null)
						{
							#region foreach (string appKey in appKeys)
							// The step bar counts only products; the inner levels do not move it.
							SetUpdateInfoView(appKeys.Length);

							foreach (string appKey in appKeys)
							{
								UpdateInfoView(appKey);

								reg.SubKey = regPath + "\\" + appKey;
								regPath1 = reg.SubKey;

								//Prüfen, ob der Rootkey gelesen werden kann
								if (!reg.KeyRights(RegistryRights.EnumerateSubKeys))
								{
									// An unreadable level is recorded and skipped without stopping
									// its siblings.
									AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
									continue;
								}


								string[] updateKeys = reg.GetAllSubKeys();

								#region if (updateKeys != null)
								if (updateKeys != null)
								{
									foreach (string updateKey in updateKeys)
									{
										reg.SubKey = regPath1 + "\\" + updateKey;

										regPath2 = reg.SubKey;

										//Prüfen, ob der Rootkey gelesen werden kann
										if (!reg.KeyRights(RegistryRights.EnumerateSubKeys))
										{
											AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
											continue;
										}

										string[] updates = reg.GetAllSubKeys();

										if (updates != null)
										{
											foreach (string update in updates)
											{
												reg.SubKey = regPath2 + "\\" + update;

												Dictionary<string, keyValue> values = reg.GetAllSubValues();

												if (values != null)
												{
													foreach (KeyValuePair<string, sybeTo.keyValue> keyPair in values)
													{
														keyValue keyVal = keyPair.Value;
														string sValKey = keyVal.getName();

														#region switch sValKey
														switch (sValKey)
														{
															// Only UninstallCommand is checked; all other values
															// pass.
															case "UninstallCommand":
																#region UninstallCommand
																string unICom = keyVal.getValue().ToString();

																#region Prüfung ob symbolische Verknüpfung noch besteht
																if (!welteMex.Tools.CheckFileExistParam(unICom, String.Empty))
																{
																	rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
																	myKeyList.Group = sGroupText;
																	myKeyList.Path = reg.SubKey; ;
																	myKeyList.InfoText = appKey + " - " + update;
																	myKeyList.ErrorText = "Fehlerhafter Update Eintrag";
																	myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(),
																	                                          reg.SubKey,
																	                                          String.Format(
																	                                          	"Der Eintrag {0} unterhalb von {1} verweist auf die Datei \"{2}\" welche aber nicht vorhanden ist. Der Eintrag kann deshalb gelöscht werden.",
																	                                          	keyVal.getName(), reg.SubKey,
																	                                          	unICom));

																	rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
																	myRemoveKey.DelTree = false;
																	myRemoveKey.ValueName = keyVal.getName().ToString();
																	myRemoveKey.ValueData = keyVal.getValue().ToString();
																	myRemoveKey.ValueTyp = keyVal.getType();
																	myRemoveKey.Path = reg.SubKey;
																	myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
																	myKeyList.RemoveKey.Add(myRemoveKey);

																	regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

																	errorCount++;
																	UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
																}
																#endregion
																#endregion
																break;
														}
														#endregion
													}
												}
											}
										}
									}
								}
								#endregion
							}
							#endregion
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanUpdate"), MessageBoxIcon.Error);
			}
		}
		#endregion
		#endregion


		#region - private void ScanSharedDLLs()
		/// <summary>
		/// In SharedDLLs the value names are file paths. Each name whose file is missing gets its
		/// value marked for removal.
		/// </summary>
		private void ScanSharedDLLs()
		{
			try
			{
				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = Registry.LocalMachine;
				reg.SubKey = @"Software\Microsoft\Windows\CurrentVersion\SharedDLLs";
				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Prüfen, ob Rootkeyschlüssel gelesen werden kann
					if (reg.KeyRights(RegistryRights.ReadKey))
					{
						// The key is read with ReadKey rights only, because only values are needed
						// here, not subkeys.
						Dictionary<string, sybeTo.keyValue> values = reg.GetAllSubValues();

						if (values != null)
						{
							SetUpdateInfoView(values.Count);

							foreach (KeyValuePair<string, sybeTo.keyValue> keyPair in values)
							{
								keyValue keyVal = keyPair.Value;
								// The step bar shows the file name being checked.
								UpdateInfoView(keyVal.getName());

								//Eintrag prüfen, ob eine Datei zugewiesen werden kann. Wenn nicht, könnte die Datei entfernt worden sein und der Eintrag wird gelöscht.
								if (!welteMex.Tools.CheckFileExist(keyVal.getName()))
								{
									rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
									myKeyList.Group = sGroupText;
									myKeyList.Path = reg.SubKey; ;
									myKeyList.InfoText = keyVal.getName();
									myKeyList.ErrorText = Localization.getString("cRegClean_ErrorInfo_19");
									myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_20"), keyVal.getName()));

									rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
									myRemoveKey.DelTree = false;
									myRemoveKey.ValueName = keyVal.getName().ToString();
									myRemoveKey.ValueData = keyVal.getValue().ToString();
									myRemoveKey.ValueTyp = keyVal.getType();
									myRemoveKey.Path = reg.SubKey;
									myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
									myKeyList.RemoveKey.Add(myRemoveKey);

									regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

									errorCount++;
									UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
								}

							}
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanSharedDLLs"), MessageBoxIcon.Error);
			}
		}
		#endregion


		#region - private void ScanApplicationPaths()
		/// <summary>
		/// Step2 runs three lists in sequence. The labels "(1/3)" to "(3/3)" prefix each entry on
		/// the step bar.
		/// </summary>
		private void ScanApplicationPaths()
		{
			ScanApplicationPaths(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\Installer\Folders", "Folders (1/3): ", true);
			ScanApplicationPaths(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders", "Folders (2/3): ", false);
			ScanApplicationPathsKey(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion\App Paths", "App Paths (3/3): ");
			
		}
		#endregion


		#region - private void ScanApplicationPaths(RegistryKey sRootKey, string sSubKey, string sInfoStep, bool checkName)
		/// <summary>
		/// Checks each value of one key for a folder that no longer exists. With checkName true the
		/// value name is the folder path, as used for Installer\Folders; with false the value data
		/// is the path. A missing folder marks that value for removal.
		/// </summary>
		private void ScanApplicationPaths(RegistryKey sRootKey, string sSubKey, string sInfoStep, bool checkName)
		{
			try
			{
				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = sRootKey;
				reg.SubKey = sSubKey;
				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Prüfen, ob Rootkeyschlüssel gelesen werden kann
					if (reg.KeyRights(RegistryRights.ReadKey))
					{
						Dictionary<string, sybeTo.keyValue> values = reg.GetAllSubValues();
						if (values != null)
						{
							SetUpdateInfoView(values.Count);

							foreach (KeyValuePair<string, sybeTo.keyValue> keyPair in values)
							{
								keyValue keyVal = keyPair.Value;
								UpdateInfoView(sInfoStep + keyVal.getName());
								string val;

								// Installer\Folders keeps folder paths as value names, while Shell
								// Folders keeps them as value data.
								if (checkName)
								{
									//Name des Values prüfen
									val = keyVal.getName();
								}
								else
								{
									//Inhalt des Values prüfen
									val = keyVal.getValue();
								}
								// Only folders count here; an existing file at that path still
								// counts as missing.
								if (!welteMex.Tools.CheckFolderExist(val))
								{
									rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
									myKeyList.Group = sGroupText;
									myKeyList.Path = reg.SubKey; ;
									myKeyList.InfoText = val;
									myKeyList.ErrorText = Localization.getString("cRegClean_ErrorInfo_21");
									myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_22"), val));

									rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
									myRemoveKey.DelTree = false;
									myRemoveKey.ValueName = keyVal.getName().ToString();
									myRemoveKey.ValueData = keyVal.getValue().ToString();
									myRemoveKey.ValueTyp = keyVal.getType();
									myRemoveKey.Path = reg.SubKey;
									myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
									myKeyList.RemoveKey.Add(myRemoveKey);

									regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

									errorCount++;
									UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
								}

							}
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanApplicationPaths"), MessageBoxIcon.Error);
			}
		}
		#endregion


		#region - private void ScanApplicationPathsKey(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		/// <summary>
		/// Checks each App Paths subkey. A subkey with BlockOnTSNonInstallMode = 1 is left alone.
		/// Otherwise an empty or missing default value, or a default value naming a missing file,
		/// marks the whole subkey for deletion.
		/// </summary>
		private void ScanApplicationPathsKey(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		{
			try
			{
				string regPath;

				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = sRootKey;
				reg.SubKey = sSubKey;
				reg.ValueKey = String.Empty;
				
				bool findError = false;
				string regPfad = String.Empty;

				string sError = string.Empty;
				string sErrorLong = string.Empty;

				bool hasEntery = false;

				string val = string.Empty;
				string valData = string.Empty;
				long valType = 0;


				regPath = reg.SubKey;
				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Prüfen, ob zugriff auf den Eintrag möglich ist
					if (reg.KeyRights(RegistryRights.EnumerateSubKeys))
					{
						string[] subKeyPath = reg.GetAllSubKeys();
						//Sind Einträge vorhanden
						if (subKeyPath != null)
						{
							SetUpdateInfoView(subKeyPath.Length);
							foreach (string subKey in subKeyPath)
							{
								#region Eintrag auswerten
								findError = false;
								hasEntery = false;
								regPfad = String.Empty;
								val = String.Empty;
								valData = String.Empty;
								

								UpdateInfoView(sInfoStep + subKey);

								reg.SubKey = regPath + "\\" + subKey;

								#region Prüfung ob unterhalb Key Data vorhanden ist und Spezialeinträge, oder einfach (value not set)
								//Prüfen, ob der Rootkey gelesen werden kann
								if (reg.KeyRights(RegistryRights.ReadKey))
								{
									Dictionary<string, keyValue> values = reg.GetAllSubValues();
									if (values != null)
									{
										// Subkeys flagged with BlockOnTSNonInstallMode = 1 get no
										// check at all.
										if (values.ContainsKey("BlockOnTSNonInstallMode") && Convert.ToInt32(values["BlockOnTSNonInstallMode"].getValue().ToString()) == 1)
										{
											//Special Eintrag
										}
										else
										{
											//Eintrag (value not set) 
											if (!values.ContainsKey("") || String.IsNullOrEmpty(values[""].getValue().ToString()))
											{
												// A subkey without a program path is reported, and
												// InfoText stays empty because there is no file to
												// show.
												findError = true;
												hasEntery = true;
												regPfad = reg.SubKey;
												sError = Localization.getString("cRegClean_ErrorInfo_14");
												sErrorLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey,
												                             String.Format(
												                             	Localization.getString("cRegClean_ErrorInfo_23"),
												                             	subKey));
												val = "";
											}
											else
											{
												// The default value is the program path and is
												// checked as a file.
												if (!welteMex.Tools.CheckFileExist(values[""].getValue().ToString()))
												{
													findError = true;
													hasEntery = true;
													regPfad = reg.SubKey;
													val = values[""].getValue().ToString();
													sError = Localization.getString("cRegClean_ErrorInfo_19");
													sErrorLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey,
													                             String.Format(
													                             	Localization.getString("cRegClean_ErrorInfo_20"),
													                             	values[""].getValue().ToString()));
												}
											}

											if (findError)
											{
												rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
												myKeyList.Group = sGroupText;
												myKeyList.Path = reg.SubKey;
												myKeyList.InfoText = val;
												myKeyList.ErrorText = sError;
												myKeyList.ErrorTextLong = sErrorLong;

												rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
												if (hasEntery)
												{
													// Schlüssel komplett löschen
													myRemoveKey.DelTree = hasEntery;
												}
												else
												{
													myRemoveKey.ValueName = val;
													myRemoveKey.ValueData = valData;
													myRemoveKey.ValueTyp = valType;
												}
												myRemoveKey.Path = regPfad;
												myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
												myKeyList.RemoveKey.Add(myRemoveKey);

												regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

												errorCount++;
												UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
											}
										}
									}
								}
								else
								{
									// An unreadable subkey is recorded, and the loop goes on with
									// the next one.
									AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
									continue;
								}

								#endregion
								#endregion
							}
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanApplicationPaths"), MessageBoxIcon.Error);
			}
		}
		#endregion


		#region - private void ScanAppKeysAll()
		/// <summary>
		/// Step4 scans the Software keys of machine and user, labelled 1/2 and 2/2. On 64-bit
		/// systems it also scans their Wow6432Node views, and the labels run 1/4 to 4/4.
		/// </summary>
		private void ScanAppKeysAll()
		{
			int steps;

			if (welteMex.Tools.Is64Bit)
			{
				steps = 4;
			}
			else
			{
				steps = 2;
			}

			ScanApplicationKeys(Registry.LocalMachine, "Software", "1/" + steps.ToString() + ": ");
			ScanApplicationKeys(Registry.CurrentUser, "Software", "2/" + steps.ToString() + ": ");

			if (welteMex.Tools.Is64Bit)
			{
				// The Wow6432Node views are scanned only when Is64Bit is true.
				ScanApplicationKeys(Registry.LocalMachine, @"Software\Wow6432Node", "3/" + steps.ToString() + ": ");
				ScanApplicationKeys(Registry.CurrentUser, @"Software\Wow6432Node", "4/" + steps.ToString() + ": ");
			}
		}
		#endregion


		#region - private void ScanApplicationKeys(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		/// <summary>
		/// Reports each top-level subkey under sSubKey whose whole subtree holds no data, as
		/// decided by CheckAllSubFolders, and marks it for deletion with everything below it.
		/// </summary>
		private void ScanApplicationKeys(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		{
			try
			{
				MyVars.log.Debug(String.Format("{0}Prüfe:{1}\\{2}", space.ToString(), sRootKey.ToString(), sSubKey));
				// Indents nested log lines. RemoveSpace on both exit paths undoes it.
				AppendSpace();

				string regPath;

				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = sRootKey;
				reg.SubKey = sSubKey;
				regPath = reg.SubKey;
				reg.ValueKey = String.Empty;

				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Prüfen, ob zugriff auf den Eintrag möglich ist
					if (reg.KeyRights(RegistryRights.EnumerateSubKeys))
					{
						string[] subKeyPath = reg.GetAllSubKeys();
						//Sind Einträge vorhanden
						if (subKeyPath != null)
						{
							SetUpdateInfoView(subKeyPath.Length);

							foreach (string subKey in subKeyPath)
							{
								// The five names listed are never checked, in any case.
								if (String.Compare(subKey, "Microsoft", true) != 0 && String.Compare(subKey, "Policies", true) != 0 && String.Compare(subKey, "Classes", true) != 0 && String.Compare(subKey, "Printers", true) != 0 && String.Compare(subKey, @"Wow6432Node", true) != 0)
								{
									MyVars.log.Debug(String.Format("{0}subKey:{1}", space.ToString(), subKey));

									UpdateInfoView(sInfoStep + subKey);

									// reg is shared with CheckAllSubFolders, which moves its
									// SubKey, so the path here is rebuilt from regPath each time.
									if (!CheckAllSubFolders(reg, regPath + "\\" + subKey))
									{
										rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
										myKeyList.Group = sGroupText;
										myKeyList.Path = regPath + "\\" + subKey;
										myKeyList.InfoText = subKey;
										myKeyList.ErrorText = Localization.getString("cRegClean_ErrorInfo_12");
										myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(), myKeyList.Path,
										                                          String.Format(
										                                          	Localization.getString("cRegClean_ErrorInfo_13"),
										                                          	subKey));
										rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
										// The record deletes the subkey with its subtree, which
										// the check has just found to hold no data.
										myRemoveKey.DelTree = true;
										myRemoveKey.Path = regPath + "\\" + subKey;
										myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
										myKeyList.RemoveKey.Add(myRemoveKey);

										regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

										errorCount++;
										UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
									}
								}
							}
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}

				RemoveSpace();
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanApplicationKeys"), MessageBoxIcon.Error);
				RemoveSpace();
			}
		}
		#endregion


		#region - private bool CheckAllSubFolders(sybeTo reg, string sSubKey)
		/// <summary>
		/// Returns true as soon as the key or any key below it holds data, and false only when the
		/// whole subtree is empty. A key that cannot be read or listed returns true after a
		/// no-rights record, so it is never reported as empty. Example: Foo with only an unset
		/// default and a subkey Bar holding one named value returns true through Bar.
		/// </summary>
		private bool CheckAllSubFolders(sybeTo.SybeTo reg, string sSubKey)
		{
			#region CheckAllSubFolders
			reg.SubKey = sSubKey;

			// Saved, because the recursive calls below overwrite reg.SubKey.
			string regPath = reg.SubKey;
			reg.ValueKey = "";
			if (reg.KeyExist())
			{
				//Prüfen, ob zugriff auf den Eintrag möglich ist
				if (reg.KeyRights(RegistryRights.ReadKey))
				{
					Dictionary<string, keyValue> values = reg.GetAllSubValues();
					if (values != null)
					{
						//Leere Einträge überspringen (nur Eintrag "Default" vorhanden)
						if (values.Count == 1 && values.ContainsKey(""))
						{
							// A lone default value counts as data only when it is set, non-empty
							// and not the wrapper's "(value not set)" text.
							if (values[""].getValue() != "(value not set)" && !String.IsNullOrEmpty(values[""].getValue()))
							{
								return true;
							}
						}
						else
						{
							// Two or more values, or a single named value, always count as data.
							return true;
						}
					}
				}
				else
				{
					// An unreadable key is treated as holding data, so it is kept.
					AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					return true;
				}
			}

			//Prüfen, ob zugriff auf den Eintrag möglich ist
			if (reg.KeyRights(RegistryRights.EnumerateSubKeys))
			{
				// Reached when the key has no data of its own or does not exist; its subkeys
				// decide the result.
				string[] subKeys = reg.GetAllSubKeys();

				if (subKeys != null)
				{
					foreach (string subKey in subKeys)
					{
						if (CheckAllSubFolders(reg, regPath + "\\" + subKey))
						{
							return true;
						}
					}
				}
			}
			else
			{
				MyVars.log.Debug(String.Format("{0}Rechte nicht ausreichend:{1}", "   ", regPath));
				AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
				return true;
			}

			// Every subkey was empty as well, or there were no subkeys.
			return false;
			#endregion
		}
		#endregion


		#region - private void ScanDrivers()
		/// <summary>
		/// Checks the value data of Drivers32 as file names through CheckFileExist, and marks each
		/// value whose file is missing.
		/// </summary>
		private void ScanDrivers()
		{
			try
			{
				string val;

				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = Registry.LocalMachine;
				reg.SubKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Drivers32";
				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Prüfen, ob zugriff auf den Eintrag möglich ist
					if (reg.KeyRights(RegistryRights.ReadKey))
					{
						Dictionary<string, keyValue> values = reg.GetAllSubValues();

						if (values != null)
						{
							SetUpdateInfoView(values.Count);

							foreach (KeyValuePair<string, sybeTo.keyValue> keyPair in values)
							{
								keyValue keyVal = keyPair.Value;
								UpdateInfoView(keyVal.getName());

								// The data, not the name, is the driver file; the name is shown as
								// InfoText.
								val = keyVal.getValue();

								if (!welteMex.Tools.CheckFileExist(val))
								{
									rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
									myKeyList.Group = sGroupText;
									myKeyList.Path = reg.SubKey; ;
									myKeyList.InfoText = keyVal.getName();
									myKeyList.ErrorText = Localization.getString("cRegClean_ErrorInfo_19");
									myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_20"), keyVal.getValue()));

									rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
									myRemoveKey.DelTree = false;
									myRemoveKey.ValueName = keyVal.getName().ToString();
									myRemoveKey.ValueData = keyVal.getValue().ToString();
									myRemoveKey.ValueTyp = keyVal.getType();
									myRemoveKey.Path = reg.SubKey;
									myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
									myKeyList.RemoveKey.Add(myRemoveKey);

									regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

									errorCount++;
									UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
								}
							}
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanDrivers"), MessageBoxIcon.Error);
			}
		}
		#endregion


		#region - private void ScanFonts()
		/// <summary>
		/// Resolves each font value to a path and marks values whose file is missing. A value whose
		/// second character is a colon is taken as an absolute path. Any other non-empty value is
		/// joined to the fonts folder, so "arial.ttf" becomes "&lt;fonts folder&gt;\arial.ttf".
		/// </summary>
		private void ScanFonts()
		{
			try
			{
				string val;

				StringBuilder sbPath = new StringBuilder(260);
				sbPath = welteMex.Tools.GetSpecialFolderPath(welteMex.Tools.zalleriaSpecialFolder.Fonts);

				// Without a fonts folder, relative names cannot be resolved, so the scan stops
				// before reading the registry.
				if (sbPath.Length == 0)
				{
					return;
				}


				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = Registry.LocalMachine;
				reg.SubKey = @"Software\Microsoft\Windows NT\CurrentVersion\Fonts";
				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Prüfen, ob zugriff auf den Eintrag möglich ist
					if (reg.KeyRights(RegistryRights.ReadKey))
					{
						Dictionary<string, keyValue> values = reg.GetAllSubValues();

						if (values != null)
						{

							SetUpdateInfoView(values.Count);

							foreach (KeyValuePair<string, sybeTo.keyValue> keyPair in values)
							{
								keyValue keyVal = keyPair.Value;
								UpdateInfoView(keyVal.getName());

								// Only non-empty values are tested for a drive letter.
								if (keyVal.getValue().Length > 0)
								{
									//Dateien ohne absolute Pfadangabe
									if (keyVal.getValue().Substring(1, 1) == ":")
									{
										val = keyVal.getValue();
									}
									else
									{
										val = String.Format(@"{0}\{1}", sbPath, keyVal.getValue());
									}
								}
								else
								{
									// An empty value is passed on as it is.
									val = keyVal.getValue();
								}


								if (!welteMex.Tools.CheckFileExist(val))
								{
									rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
									myKeyList.Group = sGroupText;
									myKeyList.Path = reg.SubKey; ;
									myKeyList.InfoText = keyVal.getName();
									myKeyList.ErrorText = Localization.getString("cRegClean_ErrorInfo_24");
									myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_25"), keyVal.getName(), val));

									rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
									myRemoveKey.DelTree = false;
									myRemoveKey.ValueName = keyVal.getName().ToString();
									myRemoveKey.ValueData = keyVal.getValue().ToString();
									myRemoveKey.ValueTyp = keyVal.getType();
									myRemoveKey.Path = reg.SubKey;
									myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
									myKeyList.RemoveKey.Add(myRemoveKey);

									regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

									errorCount++;
									UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
								}
							}
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanFonts"), MessageBoxIcon.Error);
			}
		}
		#endregion
		
		
		#region - private void ScanHelpAll()
		/// <summary>
		/// Step7 checks the HTML Help and Help lists, labelled 1/2 and 2/2.
		/// </summary>
		private void ScanHelpAll()
		{
			ScanHelp(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\HTML Help", "HTML Help (1/2): ");
			ScanHelp(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\Help", "Help (2/2): ");
		}
		#endregion


		#region - private void ScanHelp(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		/// <summary>
		/// In these keys the value name is the help file and the data is its folder. A missing
		/// file, or an existing file of zero length, marks the value for removal, each case with
		/// its own messages.
		/// </summary>
		private void ScanHelp(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		{
			try
			{
				string helpFile;
				bool findError;

				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = sRootKey;
				reg.SubKey = sSubKey;
				string regPath = reg.SubKey;
				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Prüfen, ob zugriff auf den Eintrag möglich ist
					if (reg.KeyRights(RegistryRights.ReadKey))
					{
						Dictionary<string, keyValue> values = reg.GetAllSubValues();

						if (values != null)
						{
							SetUpdateInfoView(values.Count);

							foreach (KeyValuePair<string, sybeTo.keyValue> keyPair in values)
							{
								keyValue keyVal = keyPair.Value;
								UpdateInfoView(sInfoStep + keyVal.getName());
								findError = false;
								if (keyVal.getValue().Length > 0)
								{
									// Example: name "app.chm" with data "C:\Help" is checked as
									// C:\Help\app.chm; with empty data only "app.chm" is checked.
									helpFile = Path.Combine(keyVal.getValue(), keyVal.getName());
								}
								else
								{
									helpFile = keyVal.getName();
								}

								if (!welteMex.Tools.CheckFileExist(helpFile))
								{
									findError = true;
								}

								if (findError)
								{
									rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
									myKeyList.Group = sGroupText;
									myKeyList.Path = reg.SubKey; ;
									myKeyList.InfoText = keyVal.getName();
									myKeyList.ErrorText = Localization.getString("cRegClean_ErrorInfo_26");
									myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_27"), keyVal.getName(), helpFile));

									rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
									myRemoveKey.DelTree = false;
									myRemoveKey.ValueName = keyVal.getName().ToString();
									myRemoveKey.ValueData = keyVal.getValue().ToString();
									myRemoveKey.ValueTyp = keyVal.getType();
									myRemoveKey.Path = reg.SubKey;
									myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
									myKeyList.RemoveKey.Add(myRemoveKey);

									regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

									errorCount++;
									UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
								}
								else
								{
									// Reached only when the file exists. A null FileInfo means no
									// size check is made.
									FileInfo datafileinfo = welteMex.Tools.GetFileInfo(helpFile);

									if (datafileinfo != null && datafileinfo.Length == 0)
									{
										rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
										myKeyList.Group = sGroupText;
										myKeyList.Path = reg.SubKey; ;
										myKeyList.InfoText = keyVal.getName();
										myKeyList.ErrorText = Localization.getString("cRegClean_ErrorInfo_28");
										myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_29"), keyVal.getName(), helpFile));

										rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
										myRemoveKey.DelTree = false;
										myRemoveKey.ValueName = keyVal.getName().ToString();
										myRemoveKey.ValueData = keyVal.getValue().ToString();
										myRemoveKey.ValueTyp = keyVal.getType();
										myRemoveKey.Path = reg.SubKey;
										myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
										myKeyList.RemoveKey.Add(myRemoveKey);

										regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

										errorCount++;
										UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);	
									}
								}
							}
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanHelp"), MessageBoxIcon.Error);
			}
		}
		#endregion


		#region ScanClasses
		#region - private void ScanCOMObjects()
		private void ScanCOMObjects()
		{
		}
		#endregion


		#region - private void ScanInterface(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		/// <summary>
		/// For each interface subkey, looks for a TypeLib subkey and marks it for deletion with its
		/// subtree. That happens when its default value is in delTypeLib or TypeLibIDOK finds no
		/// registration. Values that are empty, unset or unreadable are not judged; unreadable ones
		/// get a no-rights record.
		/// </summary>
		private void ScanInterface(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		{
			string regPath;
			bool findError = false;

			string regPfad = String.Empty;
			string errorText = String.Empty;
			string key = String.Empty;
			string val = String.Empty;

			bool hasEntery = false;
			string delRegPath = String.Empty;

			string value = String.Empty;

			rswDatabase.REGC_RemoveKey removeKey = null;

			try
			{
				sybeTo.SybeTo reg = new sybeTo.SybeTo();

				reg.SetPrivileges();
				reg.RootRegistryKey = sRootKey;
				reg.SubKey = sSubKey;
				regPath = reg.SubKey;
				reg.ValueKey = String.Empty;

				#region Verweise auf SubKeys\COM mit Verweis (z.B. HKEY_LOCAL_MACHINE\SOFTWARE\Classes\Interface\{000C119B-0000-0000-C000-000000000046} via TypeLib)
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Prüfen, ob zugriff auf den Eintrag möglich ist
					if (reg.KeyRights(RegistryRights.EnumerateSubKeys))
					{
						string[] subKeyPath = reg.GetAllSubKeys();
						if (subKeyPath != null)
						{
							SetUpdateInfoView(subKeyPath.Length);

							string[] subSubKeyPath;

							foreach (string subKey in subKeyPath)
							{
								MyVars.log.Debug(String.Format("{0}E1:{1}", space.ToString(), subKey));
								findError = false;
								errorText = String.Empty;
								val = String.Empty;
								regPfad = String.Empty;
								hasEntery = false;
								delRegPath = String.Empty;
								removeKey = null;

								UpdateInfoView(sInfoStep + subKey);

								reg.SubKey = regPath + "\\" + subKey;

								//Prüfen, ob Eintrag nicht gelsen werden kann
								if (!reg.KeyRights(RegistryRights.EnumerateSubKeys))
								{
									AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
									continue;
								}


								//Alle Unterschlüssel durchlaufen
								subSubKeyPath = reg.GetAllSubKeys();
								if (subSubKeyPath != null)
								{
									string subRegPath = reg.SubKey;

									AppendSpace();

									foreach (string subSubKey in subSubKeyPath)
									{
										MyVars.log.Debug(String.Format("{0}E2:{1}", space.ToString(), subSubKey));
										reg.SubKey = subRegPath + "\\" + subSubKey;

										// Only the TypeLib subkey is examined, and its name is
										// matched without regard to case.
										switch (subSubKey.ToLower())
										{
											#region typelib
											case "typelib":
												// Unterpfad wählen
												reg.ValueKey = "";
												// val gathers the long message for this interface:
												// first with the header, then with later messages
												// appended.
												value = reg.GetValue().ToString();
												MyVars.log.Debug(String.Format("{0}TypeLib:{1}", space.ToString(), value));

												if (!String.IsNullOrEmpty(value) && value.IndexOf("(value not set)") == -1 && value.IndexOf("[NORights]") == -1)
												{
													// delTypeLib is consulted first, so a listed id is
													// reported even when it is registered.
													if (delTypeLib.Contains(value) || !TypeLibIDOK(value))
													{
														findError = true;
														delRegPath = reg.SubKey;
														removeKey = new rswDatabase.REGC_RemoveKey();
														removeKey.DelTree = true;
														removeKey.Path = delRegPath;
														removeKey.RootRegistryKey = reg.RootRegistryKey;

														errorText = Localization.getString("cRegClean_ErrorInfo_36");

														key = String.Format(Localization.getString("cRegClean_ErrorInfo_38"), value, subKey);

														if (val.Length > 0)
														{
															val = AddErrorMessage(val, key);
														}
														else
														{
															val = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
														}
													}
												}

												if (value.IndexOf("[NORights]") > -1)
												{
													AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
												}
												break;
											#endregion
										}
									}

									RemoveSpace();
								}
								// At most one finding per interface subkey, carrying the TypeLib
								// removal record.
								if (findError)
								{
									rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
									myKeyList.Group = sGroupText;
									myKeyList.Path = delRegPath;
									myKeyList.InfoText = subKey;
									myKeyList.ErrorText = errorText;
									myKeyList.ErrorTextLong = val;

									if (hasEntery)
									{
										// Schlüssel komplett löschen
										rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
										myRemoveKey.DelTree = hasEntery;
										myRemoveKey.Path = regPfad;
										myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
										myKeyList.RemoveKey.Add(myRemoveKey);
									}
									else
									{
										if (removeKey != null)
										{
											myKeyList.RemoveKey.Add(removeKey);
										}
									}

									regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

									errorCount++;
									UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
								}
							}
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
				#endregion
			}
			catch (Exception datEx)
			{
				MyVars.log.Debug(String.Format("Fehler: (ScanInterface)"), datEx);
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanInterface"), MessageBoxIcon.Error);
			}
		}
		#endregion
		#region - private bool TypeLibIDOK(string sTypeLib)
		/// <summary>
		/// True when HKCR\TypeLib\&lt;id&gt; exists, or, on 64-bit systems only,
		/// HKCR\Wow6432Node\TypeLib\&lt;id&gt;.
		/// </summary>
		private bool TypeLibIDOK(string sTypeLib)
		{
			sybeTo.SybeTo reg = new sybeTo.SybeTo();

			reg.SetPrivileges();
			reg.RootRegistryKey = Registry.ClassesRoot;
			reg.SubKey = @"TypeLib\" + sTypeLib;
			reg.ValueKey = String.Empty;
			//Prüfen es ein Eintrag gibt
			if (reg.KeyExist())
			{
				return true;
			}
			else
			{
				if (welteMex.Tools.Is64Bit)
				{
					reg.RootRegistryKey = Registry.ClassesRoot;
					reg.SubKey = String.Format(@"Wow6432Node\TypeLib\{0}", sTypeLib);
					reg.ValueKey = String.Empty;
					//Prüfen es ein Eintrag gibt
					if (reg.KeyExist())
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion


		#region - private void ScanClasses(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		/// <summary>
		/// Checks each subkey of a class root. Extension keys, whose names start with a dot, are
		/// checked for a registered ProgID. Applications is handed verb by verb to CheckShell.
		/// Other keys, except names containing clsid, typelib or appid, have their clsid,
		/// defaulticon, shellex, shell and curver subkeys checked. Each failed subkey adds a
		/// removal record and raises lSubKeyDel.
		/// </summary>
		private void ScanClasses(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		{
			try
			{
				string regPath;

				sybeTo.SybeTo reg = new sybeTo.SybeTo();

				reg.SetPrivileges();
				reg.RootRegistryKey = sRootKey;
				reg.SubKey = sSubKey;
				regPath = reg.SubKey;
				reg.ValueKey = String.Empty;

				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Prüfen, ob Eintrag gelsen werden kann
					if (reg.KeyRights(RegistryRights.EnumerateSubKeys))
					{
						MyVars.log.Debug(String.Format("{0}E1:{1}\\{2}", space.ToString(), reg.RootRegistryKey.ToString(), reg.SubKey));
						AppendSpace();

						string[] subKeyPath = reg.GetAllSubKeys();
						if (subKeyPath != null)
						{
							#region ScanClasses
							#region Daten

							string key;
							ErrorTexte errorTexte;

							//ProgID Einträge vom "Schlüssel.erweiterung"
							rswDatabase.REGC_RemoveKey removeKeyExtAsso;
							//Verweis auf eine CLSID, die nicht mehr vorhanden ist
							rswDatabase.REGC_RemoveKey removeCLSID;
							//shellex Einträge mit Verweis auf eine CLSID, die nicht mehr vorhanden ist
							List<rswDatabase.REGC_RemoveKey> removeKeySHEx;
							//Fehlerhafte DefaultIcon Einträge
							rswDatabase.REGC_RemoveKey removeDefIcon;
							//Fehlerhafte shell Einträge
							List<rswDatabase.REGC_RemoveKey> removeKeySH;
							//CurVer Einträge ohne Verweis
							rswDatabase.REGC_RemoveKey removeCurVer;
							//Anzahl der fehlerhaften Unterschlüssel
							int lSubKeyDel = 0;
							bool hasEntery = false;
							bool delTree = false;

							string delRegPath = String.Empty;

							#endregion

							SetUpdateInfoView(subKeyPath.Length);

							foreach (string subKey in subKeyPath)
							{
								#region SubKeyAuswertung
								errorTexte = new ErrorTexte();
								removeKeyExtAsso = null;
								removeCLSID = null;
								removeKeySHEx = new List<rswDatabase.REGC_RemoveKey>();
								removeDefIcon = null;
								removeKeySH = new List<rswDatabase.REGC_RemoveKey>();
								removeCurVer = null;
								// Per-key state is rebuilt for each subkey, so records and counts
								// never carry over from one class key to the next.
								lSubKeyDel = 0;
								hasEntery = false;
								delTree = false;
								delRegPath = String.Empty;
								MyVars.log.Debug(String.Format("{0}subKey:{1}", space.ToString(), subKey));
								UpdateInfoView(sInfoStep + subKey);

								//Bei höheren Ebenen direkt werden alle enthaltenen Schlüssel gelöscht, also keine zusätzliche Gruppensuche notwendig
								if (regPath.Length > 0)
								{
									// An empty sSubKey means the root itself, so subkey names are
									// then used without a leading separator.
									reg.SubKey = regPath + "\\" + subKey;
								}
								else
								{
									reg.SubKey = subKey;
								}

								// Key names starting with a dot are file extensions, whose default
								// value is a ProgID.
								if (subKey[0] == '.')
								{
									#region Checke ".Extender Key"
									reg.ValueKey = "";
									if (reg.KeyExist())
									{
										//ProgID
										string progIDName = reg.GetValue().ToString();
										MyVars.log.Debug(String.Format("{0}ProgID:{1}", space.ToString(), progIDName));

										// An unset default is not judged. A ProgID that ProgIDOK
										// cannot find marks the extension key for deletion.
										if (progIDName != "(value not set)" && !ProgIDOK(progIDName))
										{
											//Fehlende Anwendungsverknüpfung gefunden
											hasEntery = true;
											errorTexte.InfoText = subKey;
											errorTexte.Pfad = reg.SubKey;
											removeKeyExtAsso = new rswDatabase.REGC_RemoveKey();
											removeKeyExtAsso.DelTree = true;
											removeKeyExtAsso.Path = errorTexte.Pfad;
											removeKeyExtAsso.RootRegistryKey = reg.RootRegistryKey;

											errorTexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_39");


											// reg.GetValue() reads the ProgID again for the
											// message.
											key = String.Format(Localization.getString("cRegClean_ErrorInfo_31"), reg.GetValue(), subKey);

											if (errorTexte.ErrorMessegeLong.Length > 0)
											{
												errorTexte.ErrorMessegeLong = AddErrorMessage(errorTexte.ErrorMessegeLong, key);
											}
											else
											{
												errorTexte.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
											}
										}
									}
									#endregion
								}
								else
								{
									#region Überprüfung Fehlerhafte SubKeys unterhalb von Applications
									// Under Applications each application key is reported on its
									// own, right here, from its shell subkey. hasEntery,
									// errorTexte and removeKeySH are reset after each one, so
									// application findings do not carry over to the next one or
									// to the Applications key itself.
									if (subKey.ToLower() == "applications")
									{
										//Prüfen, ob Eintrag nicht gelsen werden kann
										if (!reg.KeyRights(RegistryRights.EnumerateSubKeys))
										{
											AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
											continue;
										}

										//Alle Unterschlüssel durchlaufen
										string[] appSubKeys = reg.GetAllSubKeys();

										if (appSubKeys != null)
										{
											string appRegPath = reg.SubKey;

											AppendSpace();
											foreach (string appSubKey in appSubKeys)
											{
												MyVars.log.Debug(String.Format("{0}E2:{1}", space.ToString(), appSubKey));
												reg.SubKey = appRegPath + "\\" + appSubKey;

												//Prüfen, ob Eintrag nicht gelsen werden kann
												if (!reg.KeyRights(RegistryRights.EnumerateSubKeys))
												{
													AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
													continue;
												}

												
												//Alle Unterschlüssel durchlaufen
												string[] appSubSubKeys = reg.GetAllSubKeys();

												if (appSubSubKeys != null)
												{
													String regPath1 = reg.SubKey;

													AppendSpace();
													foreach (string appSubSubKey in appSubSubKeys)
													{
														MyVars.log.Debug(String.Format("{0}E3:{1}", space.ToString(), appSubSubKey));
														// Set back to the application key before each of its
														// subkeys is matched.
														reg.SubKey = appRegPath + "\\" + appSubKey;
														switch (appSubSubKey.ToLower())
														{
															case "shell":
																//Pfad anpassen

																reg.SubKey = regPath1 + "\\" + appSubSubKey;

																// CheckShell adds its records to removeKeySH and its
																// texts to errorTexte, and reports whether anything
																// was found.
																if (CheckShell(reg, subKey, ref lSubKeyDel, ref removeKeySH, ref errorTexte))
																{
																	hasEntery = true;
																}
																break;
														}
													}
													RemoveSpace();
												}

												if (hasEntery)
												{
													rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
													myKeyList.Group = sGroupText;
													myKeyList.Path = errorTexte.Pfad;
													myKeyList.InfoText = errorTexte.InfoText;
													myKeyList.ErrorText = errorTexte.ErrorMessege;
													myKeyList.ErrorTextLong = errorTexte.ErrorMessegeLong;

													rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
													if (delTree)
													{
														myRemoveKey.DelTree = delTree;
														myRemoveKey.Path = delRegPath;
														myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
														myKeyList.RemoveKey.Add(myRemoveKey);
													}
													else
													{
														if (removeKeySH.Count > 0)
														{
															foreach (rswDatabase.REGC_RemoveKey reg1 in removeKeySH)
															{
																myKeyList.RemoveKey.Add(reg1);
															}
														}
													}

													// One finding per application key, carrying the
													// shell records collected for it.
													regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

													errorCount++;
													UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
												}

												hasEntery = false;

												errorTexte.Clear();
												removeKeySH.Clear();
											}
											RemoveSpace();
										}
									}
									#endregion

									#region Suche nach Fehlern der SubKeys
									else if (!subKey.ToLower().Contains("clsid") && !subKey.ToLower().Contains("typelib") && !subKey.ToLower().Contains("appid"))
									{
										//Prüfen, ob Eintrag nicht gelsen werden kann
										if (!reg.KeyRights(RegistryRights.EnumerateSubKeys))
										{
											// Keys whose names contain clsid, typelib or appid are
											// not walked here, but they still go through the
											// empty-key check below.
											AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
											continue;
										}
										//Alle Unterschlüssel durchlaufen
										string[] subSubKeyPath = reg.GetAllSubKeys();

										if (subSubKeyPath != null)
										{
											string subRegPath = reg.SubKey;

											AppendSpace();
											foreach (string subSubKey in subSubKeyPath)
											{
												MyVars.log.Debug(String.Format("{0}E2:{1}", space.ToString(), subSubKey));

												reg.SubKey = subRegPath + "\\" + subSubKey;

												// Subkey names are matched without regard to case.
												switch (subSubKey.ToLower())
												{
													#region SubKey clsid
													case "clsid":
														// The CLSID is read from the default value, and from
														// a value named CLSID when the default is empty or
														// unset.
														reg.ValueKey = "";
														string clsidName = reg.GetValue().ToString();
														//Wenn kein Clsid Key vorhanden, suche im Wert CLSID

														if (String.IsNullOrEmpty(clsidName) || clsidName.IndexOf("(value not set)") > -1)
														{
															reg.ValueKey = "CLSID";
															clsidName = reg.GetValue().ToString();
														}

														MyVars.log.Debug(String.Format("{0}CLSIDID:{1}", space.ToString(), clsidName));


														if (!String.IsNullOrEmpty(clsidName) && clsidName.IndexOf("(value not set)") == -1 && clsidName.IndexOf("[NORights]") == -1)
														{
															// A CLSID in delCLSID is reported with its own texts
															// even when it is registered. Otherwise, one that
															// CLSIDIDOK cannot find is reported.
															if (delCLSID.Contains(clsidName) || !CLSIDIDOK(clsidName))
															{
																//Fehlende Anwendungsverknüpfung gefunden
																hasEntery = true;
																errorTexte.InfoText = subKey;
																errorTexte.Pfad = reg.SubKey;
																removeCLSID = new rswDatabase.REGC_RemoveKey();
																removeCLSID.DelTree = true;
																removeCLSID.Path = errorTexte.Pfad;
																removeCLSID.RootRegistryKey = reg.RootRegistryKey;

																if (delCLSID.Contains(clsidName))
																{
																	errorTexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_40");

																	key = String.Format(Localization.getString("cRegClean_ErrorInfo_41"), reg.GetValue(), subKey);

																	if (errorTexte.ErrorMessegeLong.Length > 0)
																	{
																		errorTexte.ErrorMessegeLong = AddErrorMessage(errorTexte.ErrorMessegeLong, key);
																	}
																	else
																	{
																		errorTexte.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
																	}
																}
																else
																{
																	errorTexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_42");

																	key = String.Format(Localization.getString("cRegClean_ErrorInfo_43"), reg.GetValue(), subKey);

																	if (errorTexte.ErrorMessegeLong.Length > 0)
																	{
																		errorTexte.ErrorMessegeLong = AddErrorMessage(errorTexte.ErrorMessegeLong, key);
																	}
																	else
																	{
																		errorTexte.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
																	}
																}

																// Counts the clsid subkey as failed for the
																// whole-key rule below.
																lSubKeyDel++;
															}
														}
														else
															if (clsidName.IndexOf("(value not set)") > -1)
															{
																//Fehlende Anwendungsverknüpfung gefunden
																hasEntery = true;
																// An unset CLSID is reported as an empty CLSID, and
																// the clsid subkey is marked.
																errorTexte.InfoText = subKey;
																errorTexte.Pfad = reg.SubKey;
																removeCLSID = new rswDatabase.REGC_RemoveKey();
																removeCLSID.DelTree = true;
																removeCLSID.Path = errorTexte.Pfad;
																removeCLSID.RootRegistryKey = reg.RootRegistryKey;

																errorTexte.ErrorMessege = @"Leere CLSID";

																key = String.Format("Im Eintrag {0} wurde keine CLSID angegeben. Der Eintrag kann gelöscht werden.", errorTexte.Pfad);


																if (errorTexte.ErrorMessegeLong.Length > 0)
																{
																	errorTexte.ErrorMessegeLong = AddErrorMessage(errorTexte.ErrorMessegeLong, key);
																}
																else
																{
																	errorTexte.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
																}

																lSubKeyDel++;
															}

														// An unreadable value is recorded as no-rights but
														// is not marked for deletion.
														if (clsidName.IndexOf("[NORights]") > -1)
														{
															AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
														}
														break;
													#endregion
													#region SubKey DefaultIcon
													case "defaulticon":
														reg.ValueKey = "";
														string sDefConIcon = reg.GetValue().ToString();
														MyVars.log.Debug(String.Format("{0}DisplayIcon:{1}", space.ToString(), sDefConIcon));

														// Only a set, readable icon path is checked for an
														// existing file.
														if (!String.IsNullOrEmpty(sDefConIcon) && sDefConIcon.IndexOf("(value not set)") == -1 && sDefConIcon.IndexOf("[NORights]") == -1)
														{
															// Icon paths starting with %1 are skipped, because
															// they depend on the file being shown.
															if (!welteMex.Tools.CheckIconExist(sDefConIcon) && !sDefConIcon.StartsWith("%1"))	//Übergabewert - wird ausgelassen!!
															{
																//Fehlende Symboldatei gefunden
																hasEntery = true;
																errorTexte.InfoText = subKey;
																errorTexte.Pfad = reg.SubKey;
																removeDefIcon = new rswDatabase.REGC_RemoveKey();
																removeDefIcon.DelTree = true;
																removeDefIcon.Path = errorTexte.Pfad;
																removeDefIcon.RootRegistryKey = reg.RootRegistryKey;
																errorTexte.ErrorMessege = "Icon nicht gefunden";
																key = String.Format(@"Der Eintrag {0} verweist auf die Symboldatei {1} welche nicht vorhanden ist. Damit nicht unnötig nach der Datei gesucht wird, sollte der Eintrag gelöscht werden.",
																                    errorTexte.Pfad, sDefConIcon);

																if (errorTexte.ErrorMessegeLong.Length > 0)
																{
																	errorTexte.ErrorMessegeLong = AddErrorMessage(errorTexte.ErrorMessegeLong, key);
																}
																else
																{
																	errorTexte.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
																}

																lSubKeyDel++;
															}
														}
														else if (sDefConIcon.IndexOf("(value not set)") > -1)
														{
															//Kein Standardicon angegeben
															hasEntery = true;
															// An unset default icon is itself a finding, and the
															// DefaultIcon subkey is marked.
															errorTexte.InfoText = subKey;
															errorTexte.Pfad = reg.SubKey;
															removeDefIcon = new rswDatabase.REGC_RemoveKey();
															removeDefIcon.DelTree = true;
															removeDefIcon.Path = errorTexte.Pfad;
															removeDefIcon.RootRegistryKey = reg.RootRegistryKey;
															errorTexte.ErrorMessege = "Kein Standaricon angegeben";
															key = String.Format(@"Im Eintrag {0} wurde keine Symboldatei angegeben. Der Eintrag kann gelöscht werden.", errorTexte.Pfad);


															if (errorTexte.ErrorMessegeLong.Length > 0)
															{
																errorTexte.ErrorMessegeLong = AddErrorMessage(errorTexte.ErrorMessegeLong, key);
															}
															else
															{
																errorTexte.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
															}

															lSubKeyDel++;
														}

														if (sDefConIcon.IndexOf("[NORights]") > -1)
														{
															AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
														}
														break;
													#endregion
													#region SubKey shellex
													case "shellex":
														reg.ValueKey = "";
														// The shellex handlers are its subkeys, each with a
														// CLSID as its default value.
														reg.SubKey = subRegPath + "\\" + subSubKey;
														string shellexPath = reg.SubKey;

														//Prüfen, ob Eintrag nicht gelsen werden kann
														if (!reg.KeyRights(RegistryRights.EnumerateSubKeys))
														{
															AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
															// This continue, inside the switch, moves on to the
															// next subkey of the class key.
															continue;
														}

														string[] subSubKeyPath1 = reg.GetAllSubKeys();

														if (subSubKeyPath1 == null)
														{
															// A shellex key without handlers passes.
															continue;
														}

														foreach (string subSubKey1 in subSubKeyPath1)
														{
															reg.SubKey = shellexPath + "\\" + subSubKey1;
															reg.ValueKey = "";
															string shellexClsid = reg.GetValue().ToString();

															MyVars.log.Debug(String.Format("{0}CLSIDID:{1}", space.ToString(), shellexClsid));

															if (!String.IsNullOrEmpty(shellexClsid) && shellexClsid.IndexOf("(value not set)") == -1 && shellexClsid.IndexOf("[NORights]") == -1)
															{
																if (delCLSID.Contains(shellexClsid) || !CLSIDIDOK(shellexClsid))
																{
																	//nach unerwünschte CLSIDs suchen. Fehler gefunden
																	hasEntery = true;
																	errorTexte.InfoText = subKey;
																	// With several handlers only the failing handler is
																	// deleted. With a single handler, the whole shellex
																	// key goes and counts as a failed subkey.
																	if (subSubKeyPath1.Length > 1)
																	{
																		errorTexte.Pfad = reg.SubKey;
																	}
																	else
																	{
																		errorTexte.Pfad = shellexPath;
																		lSubKeyDel++;
																	}
																	rswDatabase.REGC_RemoveKey removeShellex = new rswDatabase.REGC_RemoveKey();
																	removeShellex.DelTree = true;
																	removeShellex.Path = errorTexte.Pfad;
																	removeShellex.RootRegistryKey = reg.RootRegistryKey;
																	removeKeySHEx.Add(removeShellex);

																	if (delCLSID.Contains(shellexClsid))
																	{
																		errorTexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_40");

																		key = String.Format(Localization.getString("cRegClean_ErrorInfo_41"), reg.GetValue(), reg.SubKey);

																		if (errorTexte.ErrorMessegeLong.Length > 0)
																		{
																			errorTexte.ErrorMessegeLong = AddErrorMessage(errorTexte.ErrorMessegeLong, key);
																		}
																		else
																		{
																			errorTexte.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
																		}
																	}
																	else
																	{
																		errorTexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_42");

																		key = String.Format(Localization.getString("cRegClean_ErrorInfo_43"), reg.GetValue(), reg.SubKey);

																		if (errorTexte.ErrorMessegeLong.Length > 0)
																		{
																			errorTexte.ErrorMessegeLong = AddErrorMessage(errorTexte.ErrorMessegeLong, key);
																		}
																		else
																		{
																			errorTexte.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
																		}
																	}
																}
															}

															if (shellexClsid.IndexOf("[NORights]") > -1)
															{
																AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
															}
														}
														break;
													#endregion
													#region SubKey Shell
													case "shell":
														//Pfad anpassen
														reg.SubKey = subRegPath + "\\" + subSubKey;

														// CheckShell raises lSubKeyDel itself whenever it
														// marks the shell key as a whole.
														if (CheckShell(reg, subKey, ref lSubKeyDel, ref removeKeySH, ref errorTexte))
														{
															hasEntery = true;
														}
														break;
													#endregion
													#region SubKey CurVer
													case "curver":
														reg.ValueKey = "";
														//Progid Key wählen
														string curVerName = reg.GetValue().ToString();
														// The current-version ProgID comes from the default
														// value, or from a value named CurVer when the
														// default is empty or unset.
														if (String.IsNullOrEmpty(curVerName) || curVerName.IndexOf("(value not set)") > -1)
														{
															reg.ValueKey = "CurVer";
															curVerName = reg.GetValue().ToString();
														}
														MyVars.log.Debug(String.Format("{0}DisplayIcon:{1}", space.ToString(), curVerName));

														// Only an unset reference is reported; the named
														// ProgID is not looked up.
														if (curVerName.IndexOf("(value not set)") > -1)
														{
															//Kein Verweis angegeben
															hasEntery = true;
															errorTexte.InfoText = subKey;
															errorTexte.Pfad = reg.SubKey;
															removeCurVer = new rswDatabase.REGC_RemoveKey();
															removeCurVer.DelTree = true;
															removeCurVer.Path = errorTexte.Pfad;
															removeCurVer.RootRegistryKey = reg.RootRegistryKey;

															errorTexte.ErrorMessege = @"Kein Verweis angegeben";

															key = String.Format(@"Im Eintrag {0} wurde kein Verweis angegeben. Der Eintrag kann gelöscht werden.",
															                    errorTexte.Pfad);


															if (errorTexte.ErrorMessegeLong.Length > 0)
															{
																errorTexte.ErrorMessegeLong = AddErrorMessage(errorTexte.ErrorMessegeLong, key);
															}
															else
															{
																errorTexte.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
															}

															lSubKeyDel++;
														}

														if (curVerName.IndexOf("[NORights]") > -1)
														{
															AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
														}
														break;
													#endregion
												}
											}
											RemoveSpace();
										}
									}
									#endregion
								}


								// Back to the class key itself, to count what it holds after the
								// checks.
								if (regPath.Length > 0)
								{
									reg.SubKey = regPath + "\\" + subKey;
								}
								else
								{
									reg.SubKey = subKey;
								}

								reg.ValueKey = "";
								// Subkeys and values are read again here, so the counts describe
								// the key itself and not what the checks visited.
								string[] subSubKeyPath2 = reg.GetAllSubKeys();
								Dictionary<string, keyValue> subValues = reg.GetAllSubValues();
								// No subkeys and no values means the key is empty. It goes as a
								// whole, with texts for either an extension or a file type.
								if (subSubKeyPath2.Length <= 0 && subValues == null)
								{
									hasEntery = true;
									errorTexte.InfoText = subKey;
									errorTexte.Pfad = reg.SubKey;
									delTree = true;
									delRegPath = reg.SubKey;

									if (subKey[0] == '.')
									{
										errorTexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_44");
										errorTexte.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_45"), subKey));
									}
									else
									{
										errorTexte.ErrorMessege = @"Leerer Dateitypeneintrag";
										errorTexte.ErrorMessegeLong =
											GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(@"Der Eintrag {0} enthält keine Einträge.", subKey));
									}
								}
								else  if (subSubKeyPath2.Length == lSubKeyDel && subValues == null)
								{
									// Every subkey failed and the key has no values, so whole
									// deletion replaces the single records and a note is appended.
									// Example: two subkeys, shell and DefaultIcon, both failed,
									// give lSubKeyDel 2 and one deletion of the class key.
									errorTexte.InfoText = subKey;
									errorTexte.Pfad = reg.SubKey;
									delTree = true;
									delRegPath = reg.SubKey;

									errorTexte.ErrorMessegeLong = AddErrorMessage(errorTexte.ErrorMessegeLong, "Info: Der Eintrag wird vollständig gelöscht, da nur fehlerhafte Einträge enthalten sind.");
								}

								if (hasEntery)
								{
									rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
									myKeyList.Group = sGroupText;
									myKeyList.Path = errorTexte.Pfad;
									myKeyList.InfoText = errorTexte.InfoText;
									myKeyList.ErrorText = errorTexte.ErrorMessege;
									myKeyList.ErrorTextLong = errorTexte.ErrorMessegeLong;

									rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
									// delTree replaces all collected records. Otherwise each
									// collected record is added in this order: extension, clsid,
									// shellex, defaulticon, shell, curver.
									if (delTree)
									{
										myRemoveKey.DelTree = delTree;
										myRemoveKey.Path = delRegPath;
										myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
										myKeyList.RemoveKey.Add(myRemoveKey);
									}
									else
									{
										if (removeKeyExtAsso != null)
										{
											myKeyList.RemoveKey.Add(removeKeyExtAsso);
										}

										if (removeCLSID != null)
										{
											myKeyList.RemoveKey.Add(removeCLSID);
										}

										if (removeKeySHEx.Count > 0)
										{
											foreach (rswDatabase.REGC_RemoveKey reg1 in removeKeySHEx)
											{
												myKeyList.RemoveKey.Add(reg1);
											}
										}

										if (removeDefIcon != null)
										{
											myKeyList.RemoveKey.Add(removeDefIcon);
										}

										if (removeKeySH.Count > 0)
										{
											foreach (rswDatabase.REGC_RemoveKey reg1 in removeKeySH)
											{
												myKeyList.RemoveKey.Add(reg1);
											}
										}

										if (removeCurVer != null)
										{
											myKeyList.RemoveKey.Add(removeCurVer);
										}
									}

									regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

									errorCount++;
									UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
								}
								#endregion
							}
							#endregion
						}

						RemoveSpace();
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				MyVars.log.Debug(String.Format("Fehler: (ScanClasses)"), datEx);
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanClasses"), MessageBoxIcon.Error);
			}
		}
		#endregion


		#region - private bool CheckShell(sybeTo reg, string subKey, ref int lSubKeyDel, ref List<rswDatabase.REGC_RemoveKey> removeKeySH, ref ErrorTexte et)
		/// <summary>
		/// Checks the verbs under the shell key that reg points at. A command subkey must name an
		/// existing program, unless it is unreadable, starts with %1 or "%1, or uses rundll32. A
		/// droptarget subkey must carry a registered CLSID that is not in delCLSID. Failures add
		/// DelTree records to removeKeySH and texts to the ErrorTexte argument, and the result says
		/// whether anything was found.
		/// </summary>
		private bool CheckShell(sybeTo.SybeTo reg, string subKey, ref int lSubKeyDel, ref List<rswDatabase.REGC_RemoveKey> removeKeySH, ref ErrorTexte et)
		{
			bool hasEnterySH = false;
			try
			{
				int unassignedVerbs = 0;
				reg.ValueKey = "";
				// Saved, because SubKey is moved to each verb and to the verb's subkeys.
				string regPath = reg.SubKey;

				//Prüfen, ob Eintrag nicht gelesen werden kann
				if (!reg.KeyRights(RegistryRights.EnumerateSubKeys))
				{
					AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					return hasEnterySH;
				}

				//Alle Unterschlüssel durchlaufen
				string[] subSubKeyPathSH = reg.GetAllSubKeys();

				if (subSubKeyPathSH != null)
				{
					foreach (string subSubKeySH in subSubKeyPathSH)
					{
						// subKeyDel becomes true once a subkey shows that the verb has a working
						// assignment.
						bool subKeyDel = false;
						reg.ValueKey = "";
						reg.SubKey = regPath + "\\" + subSubKeySH;
						string regPath1 = reg.SubKey;

						//Prüfen, ob Eintrag nicht gelesen werden kann
						if (!reg.KeyRights(RegistryRights.EnumerateSubKeys))
						{
							AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
							continue;
						}

						string[] subSubSubKeyPathSH = reg.GetAllSubKeys();
						// Verbs without subkeys skip this block and are not counted in
						// unassignedVerbs.
						if (subSubSubKeyPathSH != null && subSubSubKeyPathSH.Length > 0)
						{
							foreach (string subSubSubKeySH in subSubSubKeyPathSH)
							{
								MyVars.log.Debug(String.Format("{0}E4:{1}", space.ToString(), subSubSubKeySH));
								reg.SubKey = regPath1 + "\\" + subSubSubKeySH;

								switch (subSubSubKeySH.ToLower())
								{
									#region command
									case "command":
										// Set before the test, so a command that is skipped,
										// unreadable or valid counts as an assignment.
										subKeyDel = true;
										string commandLineSH = reg.GetValue().ToString();

										MyVars.log.Debug(String.Format("{0}Shell:{1} mit {2}", space.ToString(), subSubSubKeySH, commandLineSH));
										//Verbergungseinträge ausschließen!!!
										if (commandLineSH.IndexOf("[NORights]") == -1 && !commandLineSH.StartsWith("%1") && !commandLineSH.StartsWith("\"%1") && commandLineSH.IndexOf("rundll32") <= -1)
										{
											if (commandLineSH.IndexOf("(value not set)") > -1 || !welteMex.Tools.CheckFileExistParam(commandLineSH, String.Empty))
											{
												// A failing command clears the flag again, so the
												// check after the switch also records this verb and
												// counts it in unassignedVerbs.
												subKeyDel = false;
												hasEnterySH = true;

												et.InfoText = subKey;
												// With more than one verb only this verb is marked.
												// With a single verb the shell key itself is marked
												// and counts as a failed subkey of the class.
												if (subSubKeyPathSH.Length > 1)
												{
													et.Pfad = regPath + "\\" + subSubKeySH;
												}
												else
												{
													et.Pfad = regPath;
													lSubKeyDel++;
												}

												rswDatabase.REGC_RemoveKey removeKeySHH = new rswDatabase.REGC_RemoveKey();
												removeKeySHH.DelTree = true;
												removeKeySHH.Path = et.Pfad;
												removeKeySHH.RootRegistryKey = reg.RootRegistryKey;

												removeKeySH.Add(removeKeySHH);

												et.ErrorMessege = "Anwendung nicht vorhanden";

												string key;
												if (commandLineSH.IndexOf("(value not set)") > -1)
												{
													key = String.Format("Der Eintrag unter {0} enthält keinen Eintrag. Der Eintrag kann deshalb gelöscht werden.",
													                    reg.SubKey);
												}
												else
												{
													key = String.Format(@"Der Eintrag unter {0} verweist auf die fehlenden Anwendung {1}. Der Eintrag kann deshalb gelöscht werden.", reg.SubKey, commandLineSH);
												}

												if (et.ErrorMessegeLong.Length > 0)
												{
													et.ErrorMessegeLong = AddErrorMessage(et.ErrorMessegeLong, key);
												}
												else
												{
													et.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
												}
											}
										}

										if (commandLineSH.IndexOf("[NORights]") > -1)
										{
											AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
										}
										break;
									#endregion

									#region droptarget
									case "droptarget":
										// The CLSID of a drop target is read from its Clsid value.
										reg.ValueKey = "Clsid";
										string clsidNameSHTemp = reg.GetValue().ToString();

										MyVars.log.Debug(String.Format("{0}CLSIDID:{1}", space.ToString(), clsidNameSHTemp));

										// Empty, unset or unreadable values are not judged as
										// CLSIDs.
										if (!String.IsNullOrEmpty(clsidNameSHTemp) && clsidNameSHTemp.IndexOf("(value not set)") == -1 &&
											clsidNameSHTemp.IndexOf("[NORights]") == -1)
										{
											if (delCLSID.Contains(clsidNameSHTemp) || !CLSIDIDOK(clsidNameSHTemp))
											{
												//Fehlende Anwendungsverknüpfung gefunden
												hasEnterySH = true;
												et.InfoText = subKey;
												if (subSubKeyPathSH.Length > 1)
												{
													et.Pfad = regPath + "\\" + subSubKeySH;
												}
												else
												{
													et.Pfad = regPath;
													lSubKeyDel++;
												}

												rswDatabase.REGC_RemoveKey removeKeySHH = new rswDatabase.REGC_RemoveKey();
												removeKeySHH.DelTree = true;
												removeKeySHH.Path = et.Pfad;
												removeKeySHH.RootRegistryKey = reg.RootRegistryKey;

												removeKeySH.Add(removeKeySHH);

												if (delCLSID.Contains(clsidNameSHTemp))
												{
													et.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_40");

													string key = String.Format(Localization.getString("cRegClean_ErrorInfo_41"), reg.GetValue(), reg.SubKey);

													if (et.ErrorMessegeLong.Length > 0)
													{
														et.ErrorMessegeLong = AddErrorMessage(et.ErrorMessegeLong, key);
													}
													else
													{
														et.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
													}
												}
												else
												{
													et.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_42");

													string key = String.Format(Localization.getString("cRegClean_ErrorInfo_43"), reg.GetValue(), reg.SubKey);

													if (et.ErrorMessegeLong.Length > 0)
													{
														et.ErrorMessegeLong = AddErrorMessage(et.ErrorMessegeLong, key);
													}
													else
													{
														et.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
													}
												}
											}
											else
											{
												// A registered CLSID that is not in delCLSID counts
												// as an assignment.
												subKeyDel = true;
											}
										}

										if (clsidNameSHTemp.IndexOf("[NORights]") > -1)
										{
											AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
											// An unreadable Clsid value counts as an assignment,
											// so the verb is not removed for it.
											subKeyDel = true;
										}
										break;
									#endregion
								}

								//Kontextmenüeintrag ohne gültige Zuweisung
								if (subSubSubKeyPathSH == null || subSubSubKeyPathSH.Length == 0 || !subKeyDel)
								{
									// This is reached after each subkey of a verb while subKeyDel
									// is still false; subKeyDel is set only by a working command,
									// by a droptarget that is not marked, or by a no-rights
									// droptarget. The verb is then recorded as having no
									// assignment, and unassignedVerbs is raised.
									unassignedVerbs++;
									hasEnterySH = true;
									et.InfoText = subKey;
									if (subSubKeyPathSH.Length > 1)
									{
										et.Pfad = regPath + "\\" + subSubKeySH;
									}
									else
									{
										et.Pfad = regPath;
										lSubKeyDel++;
									}

									rswDatabase.REGC_RemoveKey removeKeySHH = new rswDatabase.REGC_RemoveKey();
									removeKeySHH.DelTree = true;
									removeKeySHH.Path = et.Pfad;
									removeKeySHH.RootRegistryKey = reg.RootRegistryKey;

									removeKeySH.Add(removeKeySHH);

									et.ErrorMessege = "Kontextmenüeintrag ohne Zuweisung";

									string key = String.Format(@"Der Kontextmenüeintrag unter {0} ist kein Programm zugeordnet. Es ist kein Unterschlüssel ""command"" vorhanden, so das die Funktion {1} nicht funktioniert. Der Eintrag kann deshalb gelöscht werden.", regPath + "\\" + subSubKeySH, subSubKeySH);

									if (et.ErrorMessegeLong.Length > 0)
									{
										et.ErrorMessegeLong = AddErrorMessage(et.ErrorMessegeLong, key);
									}
									else
									{
										et.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
									}
								}
							}
						}
					}

					// The shell key goes as a whole when it has no verbs, or when unassignedVerbs equals
					// the verb count and is above one. In the second case the per-verb records are
					// cleared, so only the shell-key deletion remains. Example: three verbs that
					// all lack an assignment give unassignedVerbs 3 and one deletion of the shell key.
					if (subSubKeyPathSH.Length == 0 || (subSubKeyPathSH.Length == unassignedVerbs && unassignedVerbs > 1))
					{
						hasEnterySH = true;
						et.InfoText = subKey;
						et.Pfad = regPath;

						string key;

						if (unassignedVerbs > 1)
						{
							removeKeySH.Clear();

							key = String.Format(@"Info: Alle Einträge unter {0} sind fehlerhaft. Der Shell Eintrag kann deshalb komplett gelöscht werden.", regPath);
						}
						else
						{
							// Only the case with no verbs sets its own short text. When all verbs
							// failed, the last verb's short text stays.
							et.ErrorMessege = "Schlüssel ohne Eintrag";
							key = String.Format(@"Der Eintrag unter {0} enthält keine Einträge und ist ohne Funktion. Der Eintrag kann deshalb gelöscht werden.", regPath);
						}

						rswDatabase.REGC_RemoveKey removeKeySHH = new rswDatabase.REGC_RemoveKey();
						removeKeySHH.DelTree = true;
						removeKeySHH.Path = et.Pfad;
						removeKeySHH.RootRegistryKey = reg.RootRegistryKey;

						removeKeySH.Add(removeKeySHH);

						if (et.ErrorMessegeLong.Length > 0)
						{
							et.ErrorMessegeLong = AddErrorMessage(et.ErrorMessegeLong, key);
						}
						else
						{
							et.ErrorMessegeLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, key);
						}

						// The shell key counts as one failed subkey of the class key.
						lSubKeyDel++;
					}
				}

				return hasEnterySH;
			}
			catch (Exception dataEx)
			{
				MyVars.log.Debug(String.Format("Fehler: (CheckShell)"), dataEx);
				welteMex.ErrorHandler.ShowErrorMessage(dataEx, String.Format(Localization.getString("text_ErrorMsg_01"), "CheckShell"), MessageBoxIcon.Error);
				// After an error, the flag found so far is returned, and any records already added
				// stay.
				return hasEnterySH;
			}
		}
		#endregion


		#region - private bool ProgIDOK(string sProgID)
		/// <summary>
		/// True when HKCR has a key named sProgID, or, on 64-bit systems only,
		/// HKCR\Wow6432Node\&lt;ProgID&gt;.
		/// </summary>
		private bool ProgIDOK(string sProgID)
		{
			sybeTo.SybeTo nReg = new sybeTo.SybeTo();

			nReg.SetPrivileges();
			nReg.RootRegistryKey = Registry.ClassesRoot;
			nReg.SubKey = String.Format(@"{0}", sProgID);
			nReg.ValueKey = String.Empty;
			//Prüfen es ein Eintrag gibt
			if (nReg.KeyExist())
			{
				return true;
			}
			else
			{
				if (welteMex.Tools.Is64Bit)
				{
					nReg.RootRegistryKey = Registry.ClassesRoot;
					nReg.SubKey = String.Format(@"Wow6432Node\{0}", sProgID);
					nReg.ValueKey = String.Empty;
					//Prüfen es ein Eintrag gibt
					if (nReg.KeyExist())
					{
						return true;
					}
				}
			}

			return false;
		}
		#endregion
		#region - private bool CLSIDIDOK(string clsid)
		/// <summary>
		/// True when HKCR\CLSID\&lt;clsid&gt; exists, or, on 64-bit systems only,
		/// HKCR\Wow6432Node\CLSID\&lt;clsid&gt;. The string is used as given, braces included.
		/// </summary>
		private bool CLSIDIDOK(string clsid)
		{
			sybeTo.SybeTo nReg = new sybeTo.SybeTo();

			nReg.SetPrivileges();
			nReg.RootRegistryKey = Registry.ClassesRoot;
			nReg.SubKey = String.Format(@"CLSID\{0}", clsid);
			nReg.ValueKey = String.Empty;
			//Prüfen es ein Eintrag gibt
			if (nReg.KeyExist())
			{
				return true;
			}
			else
			{
				if (welteMex.Tools.Is64Bit)
				{
					nReg.RootRegistryKey = Registry.ClassesRoot;
					nReg.SubKey = String.Format(@"Wow6432Node\CLSID\{0}", clsid);
					nReg.ValueKey = String.Empty;
					//Prüfen es ein Eintrag gibt
					if (nReg.KeyExist())
					{
						return true;
					}
				}
			}

			return false;
		}
		#endregion


		#region - private void ScanBHObj(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		/// <summary>
		/// Each subkey name is a CLSID. One that CLSIDIDOK cannot find marks the subkey for
		/// deletion with its subtree.
		/// </summary>
		private void ScanBHObj(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		{
			try
			{
				string regPath;
				bool findError = false;

				string regPfad = String.Empty;
				string key = String.Empty;
				string val = String.Empty;

				bool unistalKey = false;

				string valData = String.Empty;
				string value = String.Empty;
				long valType = 0;

				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = sRootKey;
				reg.SubKey = sSubKey;
				regPath = reg.SubKey;
				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Prüfen, ob zugriff auf den Eintrag möglich ist
					if (reg.KeyRights(RegistryRights.EnumerateSubKeys))
					{
						string[] subKeyPath = reg.GetAllSubKeys();
						//Sind Einträge vorhanden
						if (subKeyPath != null)
						{
							SetUpdateInfoView(subKeyPath.Length);
							foreach (string subKey in subKeyPath)
							{
								findError = false;
								regPfad = String.Empty;
								key = String.Empty;
								val = String.Empty;

								unistalKey = false;

								valData = String.Empty;
								value = String.Empty;
								valType = 0;

								UpdateInfoView(sInfoStep + subKey);

								reg.SubKey = regPath + "\\" + subKey;
								// A subkey whose name equals the wrapper's unset text is skipped.
								if (subKey != "(value not set)" && !CLSIDIDOK(subKey))
								{
									findError = true;
									value = subKey;
									regPfad = reg.SubKey;
									unistalKey = true;
									val = Localization.getString("cRegClean_ErrorInfo_42");

									key = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_43"), reg.GetValue(), subKey)); 
								}

								if (findError)
								{
									rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
									myKeyList.Group = sGroupText;
									myKeyList.Path = regPfad;
									myKeyList.InfoText = value;
									myKeyList.ErrorText = val;
									myKeyList.ErrorTextLong = key;

									rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
									if (unistalKey)
									{
										// Komplette Verknüpfung löschen
										myRemoveKey.DelTree = unistalKey;
									}
									else
									{
										myRemoveKey.ValueName = valData;
										myRemoveKey.ValueData = value;
										myRemoveKey.ValueTyp = valType;
									}
									myRemoveKey.Path = regPfad;
									myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
									myKeyList.RemoveKey.Add(myRemoveKey);

									regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

									errorCount++;
									UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
								}
							}
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanBHObj"), MessageBoxIcon.Error);
			}
		}
		#endregion
		#endregion


		#region ScanMRU
		#region - private void ScanMRU()
		/// <summary>
		/// Labels show steps out of 10 on 64-bit and out of 8 otherwise. Several lists share one
		/// step number, because step only advances between groups. mruList is true only for
		/// OpenSaveMRU; unicode is true only for RecentDocs.
		/// </summary>
		private void ScanMRU()
		{
			MyVars.log.Debug(String.Format("{0}ScanMRU", space.ToString()));
			AppendSpace();
			int steps;
			int step = 1;

			if (welteMex.Tools.Is64Bit)
			{
				steps = 10;
			}
			else
			{
				steps = 8;
			}

			//Scannen des Schlüssels OpenSaveMRU
			ScanMRUObject(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\OpenSaveMRU", false, step.ToString() + "/" + steps.ToString() + ": " , true);

			//Scannen des Schlüssels RecentDocs
			step++;
			ScanMRUObject(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Explorer\RecentDocs", true, step.ToString() + "/" + steps.ToString() + ": ", false);

			if (welteMex.Tools.Is64Bit)
			{
				//Scannen des Schlüssels OpenSaveMRU
				step++;
				ScanMRUObject(Registry.CurrentUser, @"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\OpenSaveMRU", false, step.ToString() + "/" + steps.ToString() + ": ", true);

				//Scannen des Schlüssels RecentDocs
				step++;
				ScanMRUObject(Registry.CurrentUser, @"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Explorer\RecentDocs", true, step.ToString() + "/" + steps.ToString() + ": ", false);
			}

			step++;
			// File extension history is checked for empty subkeys rather than for files.
			ScanFileExts(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts", step.ToString() + "/" + steps.ToString() + ": ");

			step++;
			ScanMRUObject(Registry.CurrentUser, @"Software\Microsoft\MediaPlayer\Player\RecentFileList", false, step.ToString() + "/" + steps.ToString() + ": ", false);

			step++;
			// UserAssist keeps ROT13-encoded names, which ScanUserAssistObject decodes before
			// checking.
			ScanUserAssistObject(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Explorer\UserAssist", step.ToString() + "/" + steps.ToString() + ": ");

			step++;
			ScanMRUObject(Registry.CurrentUser, @"Software\Microsoft\Windows\CurrentVersion\Applets\Paint\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);

			step++;
			// These lists may not exist on a given machine; ScanMRUObject checks KeyExist first
			// and skips a missing key without a finding.
			ScanMRUObject(Registry.CurrentUser, @"Software\WinRAR\ArcHistory", false, step.ToString() + "/" + steps.ToString() + ": ", false);
			ScanMRUObject(Registry.CurrentUser, @"Software\WinRAR\DialogEditHistory", false, step.ToString() + "/" + steps.ToString() + ": ", false);

			step++;
			//Alte Nero Einträge
			ScanMRUObject(Registry.CurrentUser, @"Software\ahead\Nero - Burning Rom\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);
			//Neue Nero Einträge
			ScanMRUObject(Registry.CurrentUser, @"Software\Nero\Nero8\Nero - Burning Rom\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);

			//Alte Nero Einträge
			ScanMRUObject(Registry.CurrentUser, @"Software\ahead\Cover Designer\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);
			//Neue Nero Einträge
			ScanMRUObject(Registry.CurrentUser, @"Software\Nero\Nero8\Cover Designer\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);
			ScanMRUObject(Registry.CurrentUser, @"Software\Nero\Nero 9\Cover Designer\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);

			//Alte Nero Einträge
			ScanMRUObject(Registry.CurrentUser, @"Software\ahead\Nero WaveEditor\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);
			//Neue Nero Einträge
			ScanMRUObject(Registry.CurrentUser, @"Software\Nero\Nero8\Nero WaveEditor\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);
			ScanMRUObject(Registry.CurrentUser, @"Software\Nero\Nero 9\Nero WaveEditor\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);

			//Alte Nero Einträge
			ScanMRUObject(Registry.CurrentUser, @"Software\ahead\Nero SoundTrax\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);
			//Neue Nero Einträge
			ScanMRUObject(Registry.CurrentUser, @"Software\Nero\Nero8\Nero SoundTrax\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);
			ScanMRUObject(Registry.CurrentUser, @"Software\Nero\Nero 9\Nero SoundTrax\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);

			//Alte Nero Einträge
			ScanMRUObject(Registry.CurrentUser, @"Software\ahead\Nero PhotoSnap\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);
			//Neue Nero Einträge
			ScanMRUObject(Registry.CurrentUser, @"Software\Nero\Nero8\Nero PhotoSnap\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);
			ScanMRUObject(Registry.CurrentUser, @"Software\Nero\Nero 9\Nero PhotoSnap\Recent File List", false, step.ToString() + "/" + steps.ToString() + ": ", false);

			step++;
			// Last, the entries of the URL history cache, loaded in CheckHistroyURL.
			CheckHistroyURL(step.ToString() + "/" + steps.ToString() + ": ");

			step++;
			RemoveSpace();
		}
		#endregion


		#region - private void ScanMRUObject(RegistryKey sRootKey, string sSubKey, bool unicode, string sInfoStep, bool mruList)
		/// <summary>
		/// Checks the values of the key itself and then of each direct subkey with CheckMRUList.
		/// unicode and mruList are passed through unchanged, and deeper levels are not visited.
		/// </summary>
		private void ScanMRUObject(RegistryKey sRootKey, string sSubKey, bool unicode, string sInfoStep, bool mruList)
		{
			MyVars.log.Debug(String.Format("{0}ScanMRUObject", space.ToString()));
			AppendSpace();
			try
			{
				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = sRootKey;
				reg.SubKey = sSubKey;
				string regPath = reg.SubKey;
				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					#region Values
					// Runs before the rights check, so the key's own values are checked even when
					// its subkeys cannot be listed.
					CheckMRUList(reg, sSubKey, unicode, mruList);
					#endregion

					//Prüfen, ob Eintrag nicht gelsen werden kann
					if (reg.KeyRights(RegistryRights.EnumerateSubKeys))
					{

						#region SubKeys
						// One level of subkeys only; the step bar counts them.
						string[] subKeyPath = reg.GetAllSubKeys();
						//Sind Einträge vorhanden
						if (subKeyPath != null)
						{
							SetUpdateInfoView(subKeyPath.Length);

							foreach (string subKey in subKeyPath)
							{
								UpdateInfoView(sInfoStep + subKey);

								reg.SubKey = regPath + "\\" + subKey;

								CheckMRUList(reg, subKey, unicode, mruList);
							}
						}
						#endregion
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanMRUObject"), MessageBoxIcon.Error);
			}
			RemoveSpace();
		}
		#endregion


		#region - private void CheckMRUList(sybeTo reg, string subKey, bool unicode, bool mruList)
		/// <summary>
		/// Checks every value of the key that reg points at for a missing file. In unicode mode,
		/// values with a digit in the name hold a binary UTF-16 file name, which is checked as a
		/// shortcut in the user's Recent folder. In the other mode the value data is the path, and
		/// the MRUList value itself is skipped.
		/// </summary>
		private void CheckMRUList(sybeTo.SybeTo reg, string subKey, bool unicode, bool mruList)
		{
			Dictionary<string, sybeTo.keyValue> values = reg.GetAllSubValues();

			//Sind Einträge vorhanden
			if (values != null)
			{
				foreach (KeyValuePair<string, sybeTo.keyValue> keyPair in values)
				{
					keyValue keyVal = keyPair.Value;
					string sValue = keyVal.getValue();
					// RecentDocs keeps names in binary form, while the other lists keep plain
					// paths.
					if (unicode)
					{
						//RecentDocs: Dateiname als Unicode im Binärwert
						string _filepath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Recent);
						//Schlüsselname filtern, da hier auch Einträge wie MRUListEx vorkommen
						if (System.Text.RegularExpressions.Regex.IsMatch(keyVal.getName(), "[0-9]"))
						{
							// The text from getValue is turned back into bytes with a space
							// separator and decoded up to the first NUL. Example: a decoded
							// "report.doc" is checked as <Recent>\report.doc.lnk.
							sValue = ExtractUnicodeStringFromBinary(reg.HexStringToByteArray(sValue, " "));

							#region if (!welteMex.Tools.CheckFileExist(String.Format(@"{0}\{1}.lnk", _filepath, sValue)))
							if (!welteMex.Tools.CheckFileExist(String.Format(@"{0}\{1}.lnk", _filepath, sValue)))
							{
								rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
								myKeyList.Group = sGroupText;
								myKeyList.Path = reg.SubKey; ;
								myKeyList.InfoText = sValue;
								myKeyList.ErrorText = String.Format(Localization.getString("cRegClean_ErrorInfo_48"), keyVal.getName());
								myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_49"), sValue, reg.SubKey));

								rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
								myRemoveKey.ValueName = keyVal.getName();
								myRemoveKey.ValueData = keyVal.getValue();
								myRemoveKey.ValueTyp = keyVal.getType();
								myRemoveKey.Path = reg.SubKey;
								if (mruList)
								{
									// With mruList set, the removal record gets Aktion MRUList,
									// which marks it as an entry of a list with an MRUList order
									// value.
									myRemoveKey.Aktion = "MRUList";
								}
								myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
								myKeyList.RemoveKey.Add(myRemoveKey);

								regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

								errorCount++;
								UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
							}
							#endregion
						}
					}
					else //RecentFiles, Paint, OpenSaveMRU
					{
						#region if (!welteMex.Tools.CheckFileExist(sValue))
						// Every value with a missing file is a candidate, but the MRUList value
						// itself is excluded just below.
						if (!welteMex.Tools.CheckFileExist(sValue))
						{
							//Eintrag MRUList selbst übergehen
							if (keyVal.getName() != "MRUList")
							{
								rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
								myKeyList.Group = sGroupText;
								myKeyList.Path = reg.SubKey; ;
								myKeyList.InfoText = sValue;
								myKeyList.ErrorText = String.Format(Localization.getString("cRegClean_ErrorInfo_48"), keyVal.getName());
								myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_49"), sValue, reg.SubKey));

								rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
								myRemoveKey.ValueName = keyVal.getName();
								myRemoveKey.ValueData = keyVal.getValue();
								myRemoveKey.ValueTyp = keyVal.getType();
								myRemoveKey.Path = reg.SubKey;
								// Same Aktion tag as in the unicode branch.
								if (mruList)
									myRemoveKey.Aktion = "MRUList";
								myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
								myKeyList.RemoveKey.Add(myRemoveKey);

								regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

								errorCount++;
								UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
							}
						}
						#endregion
					}
				}
			}
		}
		#endregion


		#region -  private static string ExtractUnicodeStringFromBinary(object keyObj)
		/// <summary>
		/// Decodes a byte array as UTF-16 little-endian and stops at the first NUL character; any
		/// other object is returned as its ToString. Example: bytes 61 00 2E 00 62 00 00 00 63 00
		/// give "a.b".
		/// </summary>
		private static string ExtractUnicodeStringFromBinary(object keyObj)
		{
			string stringRes = keyObj.ToString();
			string typeName = keyObj.GetType().Name;
			// The type is compared by its runtime name, so only an actual byte array is decoded.
			if (typeName == "Byte[]")
			{
				stringRes = "";
				byte[] origStr = (byte[])keyObj;
				char[] chartArr = Encoding.Unicode.GetChars(origStr);
				foreach (char aChar in chartArr)
				{
					if (aChar == 0)
					{
						break;
					}
					stringRes += aChar;
				}
			}
			return stringRes;
		}
		#endregion
		#endregion


		#region Explorer History
		#region - private void CheckHistroyURL(string sInfoStep)
		/// <summary>
		/// Loads the URL history cache through UrlHistroyClass and checks each entry whose
		/// SourceFileName is a drive path. A missing file becomes a finding whose removal record
		/// carries the URL and the file, with Aktion HISTORY instead of a registry path.
		/// </summary>
		private void CheckHistroyURL(string sInfoStep)
		{
			Dictionary<string, welteMex.IeHistoryEntry> searchEntries = new Dictionary<string, welteMex.IeHistoryEntry>();

			try
			{
				MyVars.log.Debug(String.Format("{0}Lade URL-Cache", space.ToString()));
				AppendSpace();
				string sFileName;

				welteMex.UrlHistroyClass urlHist = new welteMex.UrlHistroyClass();
				urlHist.log = MyVars.log;

				// A null result ends the check without findings, after the log indent has been
				// undone.
				searchEntries = urlHist.GetURLCache();

				if (searchEntries == null)
				{
					MyVars.log.Debug(String.Format("{0}Es wurden keine Einträge zurückgegeben...", space.ToString()));
					RemoveSpace();
					return;
				}

				MyVars.log.Debug(String.Format("{0}Einträge: {1}", space.ToString(), searchEntries.Count));

				foreach (KeyValuePair<string, welteMex.IeHistoryEntry> hisEntry in searchEntries)
				{
					UpdateInfoView(sInfoStep + hisEntry.Value.HeaderInfo);

					if (!String.IsNullOrEmpty(hisEntry.Value.SourceFileName))
					{
						sFileName = hisEntry.Value.SourceFileName;

						MyVars.log.Debug(String.Format("{0}sFileName:{1}", space.ToString(), sFileName));


						// Only local drive paths are checked: C:\x.htm passes this test, while a
						// URL or a \\server path does not.
						if (sFileName[1].ToString() == ":")
						{
							if (!welteMex.Tools.CheckFileExist(sFileName))
							{
								MyVars.log.Debug(String.Format("{0}Datei nicht gefunden...", space.ToString()));
								rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
								myKeyList.Group = sGroupText;
								myKeyList.Path = "Explorer History Einträge";
								myKeyList.InfoText = sFileName;
								myKeyList.ErrorText = String.Format("Explorer Verlaufseintrag nicht mehr vorhanden");
								myKeyList.ErrorTextLong = GetErrorMessageHistory(hisEntry.Value.SourceUrlName, hisEntry.Value.SourceFileName, hisEntry.Value.LastAccessDate, hisEntry.Value.ExpireTime, String.Format("Der Verlaufseintrag vom Explorer verweist auf die Datei {0} welche nicht mehr vorhanden ist. Der Eintrag kann deshalb gelöscht werden.", sFileName));

								rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
								myRemoveKey.ValueName = hisEntry.Value.SourceUrlName;
								myRemoveKey.ValueData = hisEntry.Value.SourceFileName;
								// No root key or path is set, because Aktion HISTORY identifies
								// the entry by its URL and file instead.
								myRemoveKey.ValueTyp = 0;
								myRemoveKey.Aktion = "HISTORY";
								myKeyList.RemoveKey.Add(myRemoveKey);

								regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

								errorCount++;
								UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
							}
						}
					}
				}
				RemoveSpace();
			}
			catch (Exception ex)
			{
				welteMex.ErrorHandler.ShowErrorMessage(ex, String.Format(Localization.getString("text_ErrorMsg_01"), "CheckHistroyURL"), MessageBoxIcon.Error);
			}
		}
		#endregion
		#endregion


		#region User Assist
		#region - private void ScanUserAssistObject(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		/// <summary>
		/// Each subkey of UserAssist is expected to hold a Count subkey with the entries. Subkeys
		/// without one are skipped.
		/// </summary>
		private void ScanUserAssistObject(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		{
			try
			{
				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = sRootKey;
				reg.SubKey = sSubKey;
				string regPath = reg.SubKey;
				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Prüfen, ob zugriff auf den Eintrag möglich ist
					if (reg.KeyRights(RegistryRights.EnumerateSubKeys))
					{
						string[] subKeyPath = reg.GetAllSubKeys();

						//Sind Einträge vorhanden
						if (subKeyPath != null)
						{
							SetUpdateInfoView(subKeyPath.Length);

							AppendSpace();
							foreach (string subKey in subKeyPath)
							{
								MyVars.log.Debug(String.Format("{0}E1:{1}", space.ToString(), subKey));
								UpdateInfoView(sInfoStep + subKey);
								// The entries are in the Count subkey, not in the subkey itself.
								reg.SubKey = regPath + "\\" + subKey + "\\Count";

								if (reg.KeyExist())
								{
									CheckUserAssist(reg, subKey);
								}
							}

							RemoveSpace();
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanUserAssist"), MessageBoxIcon.Error);
			}
		}
		#endregion

		#region - private void CheckUserAssist(sybeTo reg, string subKey)
		/// <summary>
		/// Decodes each value name with ROT13 and checks the file it points to. Only UEME_RUNPATH:
		/// and UEME_RUNPIDL: names are checked, and not those whose path part starts with {, : or
		/// (. An entry is reported only when neither the primary path nor the alternate path, if
		/// one was built, exists. The value is then marked for removal.
		/// </summary>
		private void CheckUserAssist(sybeTo.SybeTo reg, string subKey)
		{
			string sFileCheck = String.Empty;
			string desktopPath = String.Empty;

			Dictionary<string, sybeTo.keyValue> values = reg.GetAllSubValues();
			//Sind Einträge vorhanden
			if (values != null)
			{
				AppendSpace();

				foreach (KeyValuePair<string, sybeTo.keyValue> keyPair in values)
				{
					MyVars.log.Debug(String.Format("{0}E2:{1}", space.ToString(), keyPair));
					sFileCheck = String.Empty;
					desktopPath = String.Empty;
					keyValue keyVal = keyPair.Value;

					string sFileName = keyVal.getName();
					MyVars.log.Debug(String.Format("{0}sFileName:{1}", space.ToString(), sFileName));

					// Names are decoded with the same rotation that encodes them, since ROT13 is
					// its own inverse.
					sFileName = ROT13(sFileName);
					MyVars.log.Debug(String.Format("{0}sFileName(Rot13):{1}", space.ToString(), sFileName));
					//UEME_RUNPATH:{1AC14E77-02E7-4E5D-B744-2EB1AE5198B7}\\Internet Explorer\\iexplore.exe
					//UEME_RUNPIDL:%csidl2%\\Internet Explorer\\iexplore.exe

					if ((sFileName.StartsWith("UEME_RUNPATH:", StringComparison.CurrentCultureIgnoreCase) && !sFileName.StartsWith("UEME_RUNPATH:{", StringComparison.CurrentCultureIgnoreCase) && !sFileName.StartsWith("UEME_RUNPATH::", StringComparison.CurrentCultureIgnoreCase) && !sFileName.StartsWith("UEME_RUNPATH:(", StringComparison.CurrentCultureIgnoreCase)) ||
						(sFileName.StartsWith("UEME_RUNPIDL:", StringComparison.CurrentCultureIgnoreCase) && !sFileName.StartsWith("UEME_RUNPIDL:{", StringComparison.CurrentCultureIgnoreCase) && !sFileName.StartsWith("UEME_RUNPIDL::", StringComparison.CurrentCultureIgnoreCase) && !sFileName.StartsWith("UEME_RUNPIDL:(", StringComparison.CurrentCultureIgnoreCase)))
					{
						if (sFileName.StartsWith("UEME_RUNPATH:", StringComparison.CurrentCultureIgnoreCase))
						{
							// The prefix is 13 characters, so the path starts at index 13. A path
							// without a drive colon is looked for on the user's desktop and on the
							// common desktop. Example: notes.lnk is tried as <Desktop>\notes.lnk
							// and <Common Desktop>\notes.lnk.
							if (sFileName.Length > 13)
							{
								sFileName = sFileName.Substring(13);
								if (sFileName[1].ToString() != ":")
								{
									// desktopPath is reused: it first holds the desktop folder and
									// then the full common-desktop path used as the alternate.
									desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
									sFileCheck = String.Format("{0}\\{1}", desktopPath, sFileName);
									MyVars.log.Debug(String.Format("{0}sFileCheck:{1}", space.ToString(), sFileCheck));

									StringBuilder sb = new StringBuilder(260);
									sb = welteMex.Tools.GetSpecialFolderPath(welteMex.Tools.zalleriaSpecialFolder.CommonDesktopDirectory);
									desktopPath = String.Format("{0}\\{1}", sb.ToString(), sFileName);
									MyVars.log.Debug(String.Format("{0}sFileCheckAU:{1}", space.ToString(), desktopPath));
								}
								else
								{
									sFileCheck = sFileName;
								}
							}
						}
						else if (sFileName.StartsWith("UEME_RUNPIDL:", StringComparison.CurrentCultureIgnoreCase))
						{
							if (sFileName.Length > 13)
							{
								sFileName = sFileName.Substring(13);
								// A leading %csidl2% (8 characters) is replaced by the Programme
								// folder under the user's start menu, with the same path under the
								// common start menu as the alternate.
								if (sFileName.StartsWith("%csidl2%") && sFileName.Length > 8)
								{
									// Verknüpfung auf Programmdateien
									sFileName = sFileName.Substring(8);
									MyVars.log.Debug(String.Format("{0}sFileName:{1}", space.ToString(), sFileName));
									string apPath = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
									sFileCheck = String.Format("{0}\\Programme{1}", apPath, sFileName);

									StringBuilder sb = new StringBuilder(260);
									sb = welteMex.Tools.GetSpecialFolderPath(welteMex.Tools.zalleriaSpecialFolder.CommonStartMenu);
									desktopPath = String.Format("{0}\\Programme{1}", sb.ToString(), sFileName);
									MyVars.log.Debug(String.Format("{0}sFileCheckAU:{1}", space.ToString(), desktopPath));
								}
								else
								{
									sFileCheck = sFileName;
								}
							}
						}

						#region Pfad prüfen
						if (!welteMex.Tools.CheckFileExist(sFileCheck))
						{
							// The alternate is tried only when one was built; an empty desktopPath
							// means there is none.
							if (desktopPath.Length == 0 || !welteMex.Tools.CheckFileExist(desktopPath))
							{
								rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
								myKeyList.Group = sGroupText;
								myKeyList.Path = reg.SubKey;
								myKeyList.InfoText = sFileName;
								myKeyList.ErrorText = String.Format("Startmenü Verlaufseintrag nicht mehr vorhanden");

								// Names ending in .lnk or .exe are described as files, and
								// anything else as a folder.
								if (sFileName.EndsWith(".lnk", StringComparison.CurrentCultureIgnoreCase) || sFileName.EndsWith(".exe", StringComparison.CurrentCultureIgnoreCase))
								{
									myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format("Der Verlaufseintrag vom Windows Startmenü verweist auf die Datei {0} welche nicht mehr vorhanden ist. Der Eintrag kann deshalb gelöscht werden.",sFileName));
								}
								else
								{
									myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format("Der Verlaufseintrag vom Windows Startmenü verweist auf das Verzeichnis {0} welches nicht mehr vorhanden ist. Der Eintrag kann deshalb gelöscht werden.", sFileName));
								}

								rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
								myRemoveKey.ValueName = keyVal.getName();
								myRemoveKey.ValueData = keyVal.getValue();
								myRemoveKey.ValueTyp = keyVal.getType();
								myRemoveKey.Path = reg.SubKey;
								myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
								myKeyList.RemoveKey.Add(myRemoveKey);

								regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

								errorCount++;
								UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
							}
						}
						#endregion
					}
				}

				RemoveSpace();
			}
		}
		#endregion
		

		#region - private string ROT13(string cypherText)
		/// <summary>
		/// Rotates A to Z and a to z by 13 and keeps their case, because the shift is applied to
		/// the original character and only the range test uses the upper-case form. Example:
		/// "Uryyb" becomes "Hello", and applying it twice restores the letters. Other characters
		/// are appended as they are.
		/// </summary>
		private string ROT13(string cypherText)
		{
			bool isChar=false;
			StringBuilder plainText = new StringBuilder();

			CharEnumerator ce = cypherText.GetEnumerator();
			while(ce.MoveNext())
			{
				char c = char.ToUpper(ce.Current);
				isChar =(c>='A' && c<='Z');
				if(isChar)
				{
					// Example: 'a' lies in A to M and moves up to 'n', and 'z' lies in N to Z and
					// moves down to 'm'.
					if(c>='A' && c<='M')
						plainText.Append(Convert.ToChar(Convert.ToUInt16(ce.Current)+13));
					else if (c>='N' && c<='Z')
						plainText.Append(Convert.ToChar(Convert.ToUInt16(ce.Current)-13));
				}
				else
					plainText.Append(ce.Current);
			}
			return plainText.ToString();
		}
		#endregion
		#endregion


		#region ScanFileExts
		#region - private void ScanFileExts(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		/// <summary>
		/// Reports each file extension subkey under FileExts whose subtree holds no data, using
		/// CheckAllSubFolders, and marks it for deletion with its subtree.
		/// </summary>
		private void ScanFileExts(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		{
			try
			{
				MyVars.log.Debug(String.Format("{0}Prüfe:{1}\\{2}", space.ToString(), sRootKey.ToString(), sSubKey));

				sybeTo.SybeTo reg = new sybeTo.SybeTo();

				reg.SetPrivileges();
				reg.RootRegistryKey = sRootKey;
				reg.SubKey = sSubKey;
				string regPath = reg.SubKey;
				reg.ValueKey = String.Empty;

				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Prüfen, ob Eintrag gelsen werden kann
					if (reg.KeyRights(RegistryRights.EnumerateSubKeys))
					{

						string[] subKeyPath = reg.GetAllSubKeys();
						if (subKeyPath != null)
						{
							SetUpdateInfoView(subKeyPath.Length);
							AppendSpace();
							foreach (string subKey in subKeyPath)
							{
								MyVars.log.Debug(String.Format("{0}subKey:{1}", space.ToString(), subKey));
								UpdateInfoView(sInfoStep + subKey);

								if (!CheckAllSubFolders(reg, regPath + "\\" + subKey))
								{
									rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
									myKeyList.Group = sGroupText;
									myKeyList.Path = regPath + "\\" + subKey;
									myKeyList.InfoText = subKey;
									myKeyList.ErrorText = String.Format("Leerer Eintrag in Explorer Verlaufsliste {0}",subKey);
									myKeyList.ErrorTextLong = GetErrorMessage(reg.RootRegistryKey.ToString(), myKeyList.Path, String.Format("In der Explorer Verlaufsliste ist ein leerer Eintrag für den Dateitypen {0} hinterlegt worden. Da dieser Eintrag keine Daten enthält, kann der Schlüssel gelöscht werden. Dieser Eintrag wird meist über die Funktion \"Öffnen mit\" angelegt.", subKey));
									rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
									myRemoveKey.DelTree = true;
									myRemoveKey.Path = regPath + "\\" + subKey;
									myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
									myKeyList.RemoveKey.Add(myRemoveKey);

									regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

									errorCount++;
									UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
								}
							}

							RemoveSpace();
						}
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanApplicationKeys"), MessageBoxIcon.Error);
			}
		}
		#endregion
		#endregion


		#region ScanAutoRun
		#region - private void ScanAutoRun()
		/// <summary>
		/// Step11 checks eight autostart lists for the machine and eight for the user. On 64-bit
		/// systems it checks the same sixteen under Wow6432Node as well, so the step numbers run 1
		/// to 16 or 1 to 32.
		/// </summary>
		private void ScanAutoRun()
		{
			int steps;
			int step = 1;

			if (welteMex.Tools.Is64Bit)
			{
				steps = 32;
			}
			else
			{
				steps = 16;
			}

			#region AutoRun
			//AutoRun für HKLM
			ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\Explorer\Run", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunServicesOnce", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunServices", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnceEx", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce\Setup", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunEx", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			//AutoRun für HKCU
			ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\Explorer\Run", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunServicesOnce", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunServices", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnceEx", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce\Setup", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunEx", step.ToString() + "/" + steps.ToString() + ": ");
			step++;
			ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", step.ToString() + "/" + steps.ToString() + ": ");
			step++;

			if (welteMex.Tools.Is64Bit)
			{
				//64Bit AutoRun für HKLM
				ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Policies\Explorer\Run", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunServicesOnce", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunServices", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnceEx", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnce\Setup", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnce", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunEx", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.LocalMachine, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Run", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				//64Bit AutoRun für HKCU
				ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Policies\Explorer\Run", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunServicesOnce", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunServices", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnceEx", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnce\Setup", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunOnce", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\RunEx", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
				ScanAutoRunObject(Registry.CurrentUser, @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Run", step.ToString() + "/" + steps.ToString() + ": ");
				step++;
			}
			#endregion
		}
		#endregion


		#region - private void ScanAutoRunObject(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		/// <summary>
		/// Checks each value of one autostart key. An empty command line is reported. Otherwise,
		/// when ExtractParameters returns false and neither the extracted program nor the whole
		/// command line is an existing file, the command is reported. Entries for which
		/// ExtractParameters returns true get no further check, and each finding marks only its
		/// value for removal.
		/// </summary>
		private void ScanAutoRunObject(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		{
			string app;
			string parameters;

			bool findError = false;

			string regPfad = String.Empty;
			string reason = String.Empty;
			string errorText = String.Empty;
			string val = String.Empty;

			string value = String.Empty;
			string valueData = String.Empty;
			long valueType = 0;

			
			try
			{
				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = sRootKey;
				reg.SubKey = sSubKey;
				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					Dictionary<string, sybeTo.keyValue> values = reg.GetAllSubValues();

					if (values != null)
					{

						SetUpdateInfoView(values.Count);

						foreach (KeyValuePair<string, sybeTo.keyValue> keyPair in values)
						{
							keyValue keyVal = keyPair.Value;
							findError = false;

							app = String.Empty;
							parameters = String.Empty;

							regPfad = String.Empty;
							val = String.Empty;
							reason = String.Empty;
							errorText = String.Empty;

							value = String.Empty;
							valueData = String.Empty;
							valueType = 0;

							string commandLine = keyVal.getValue();
							// The step bar shows the command line, not the value name.
							UpdateInfoView(sInfoStep + commandLine);

							// An autostart value with no command line does nothing, so it is
							// reported.
							if (String.IsNullOrEmpty(commandLine))
							{
								findError = true;

								value = keyVal.getName();
								valueData = commandLine;
								valueType = keyVal.getType();

								val = value;
								regPfad = reg.SubKey;

								reason = Localization.getString("cRegClean_ErrorInfo_50");
								errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_51"), value)); 

							}
							else if (!welteMex.Tools.ExtractParameters(commandLine, out app, out parameters))
							{
								// Both the split-off program and the unsplit command are tried, so
								// a path with spaces that was split wrongly can still be found.
								if (!welteMex.Tools.CheckFileExist(app) && !welteMex.Tools.CheckFileExist(commandLine))
								{
									findError = true;

									value = keyVal.getName();
									valueData = commandLine;
									valueType = keyVal.getType();

									val = value;
									regPfad = reg.SubKey;

									reason = Localization.getString("cRegClean_ErrorInfo_52");
									errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_53"), value, valueData));
								}
							}

							if (findError)
							{
								rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
								myKeyList.Group = sGroupText;
								myKeyList.Path = regPfad;
								myKeyList.InfoText = val;
								myKeyList.ErrorText = reason;
								myKeyList.ErrorTextLong = errorText;

								rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
								myRemoveKey.ValueName = value;
								myRemoveKey.ValueData = valueData;
								myRemoveKey.ValueTyp = valueType;

								myRemoveKey.Path = regPfad;
								myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
								myKeyList.RemoveKey.Add(myRemoveKey);

								regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

								errorCount++;
								UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
							}
						}
					}
				}
			}
			catch (Exception datEx)
			{
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanAutoRunObject"), MessageBoxIcon.Error);
			}

		}
		#endregion
		#endregion


		#region ScanSound
		#region - private void ScanSound()
		/// <summary>
		/// Walks each application under AppEvents\Schemes\Apps and hands it to ScanSoundSubKey with
		/// its display name.
		/// </summary>
		private void ScanSound()
		{
			try
			{
				MyVars.log.Debug(String.Format("{0}Prüfe:{1}\\{2}", space.ToString(), Registry.CurrentUser.ToString(), @"AppEvents\Schemes\Apps"));
				string regPath;
				string sAnwendung;

				sybeTo.SybeTo reg = new sybeTo.SybeTo();
				reg.SetPrivileges();
				reg.RootRegistryKey = Registry.CurrentUser;
				reg.SubKey = @"AppEvents\Schemes\Apps";
				regPath = reg.SubKey;
				reg.ValueKey = String.Empty;
				//Prüfen es ein Eintrag gibt
				if (reg.KeyExist())
				{
					//Zugriffsrechte prüfen
					reg.KeyRights(RegistryRights.FullControl);

					string[] subKeyPath = reg.GetAllSubKeys();
					//Sind Einträge vorhanden
					if (subKeyPath != null)
					{
						SetUpdateInfoView(subKeyPath.Length);
						AppendSpace();
						foreach (string subKey in subKeyPath)
						{
							MyVars.log.Debug(String.Format("{0}E1:{1}", space.ToString(), subKey));
							UpdateInfoView(subKey);
							reg.SubKey = regPath + "\\" + subKey;
							// The default value of the application key is its display name.
							sAnwendung = reg.GetValue().ToString();
							MyVars.log.Debug(String.Format("{0}sAnwendung:{1}", space.ToString(), sAnwendung));

							// When that value is unset or empty, the key name serves as the
							// display name.
							if (sAnwendung == "(value not set)" || String.IsNullOrEmpty(sAnwendung))
							{
								sAnwendung = subKey;
							}

							ScanSoundSubKey(reg, sAnwendung, "");
						}

						RemoveSpace();
					}
				}
			}
			catch (Exception dataEx)
			{
				MyVars.log.Debug(String.Format("Fehler: (ScanSound)"), dataEx);
				welteMex.ErrorHandler.ShowErrorMessage(dataEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanSound"), MessageBoxIcon.Error);
			}
		}
		#endregion


		#region - private void ScanSoundSubKey(sybeTo reg, string sAnwendung, string sEreignis)
		/// <summary>
		/// Recurses through the event keys below reg.SubKey. The .Current, .Modified and .Default
		/// subkeys hold a sound file path, and a missing file marks that subkey for deletion. Each
		/// call gathers its findings into one record, so the failing scheme subkeys of one event
		/// become one grid row. Example: App\Close\.Current naming a missing file yields one row
		/// for event Close.
		/// </summary>
		private void ScanSoundSubKey(sybeTo.SybeTo reg, string sAnwendung, string sEreignis)
		{
			bool hasEntry = false;

			//Fehlermeldung
			string sErrorLong = String.Empty;
			//Grundregpfad, welcher gelöscht werden soll
			string sDelRegPath = String.Empty;
			string sErrorText = String.Empty;
			string sInfoText = String.Empty;

			// Created for each call, so each recursion level reports separately.
			rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();

			string[] subKeyPath = reg.GetAllSubKeys();
			//Sind Einträge vorhanden
			if (subKeyPath != null)
			{
				// Saved, because the recursive call moves reg.SubKey; each iteration rebuilds the
				// path from here.
				string regPath = reg.SubKey;
				foreach (string subKey in subKeyPath)
				{
					reg.SubKey = regPath + "\\" + subKey;
					MyVars.log.Debug(String.Format("{0}E2:{1}", space.ToString(), reg.SubKey));
					if (String.Compare(subKey, ".Current", true) == 0 || 
						String.Compare(subKey, ".Modified", true) == 0 || 
						String.Compare(subKey, ".Default", true) == 0)
					{
						AppendSpace();
						reg.ValueKey = "";
						// The file name then goes through AddPfad with %SystemRoot%\Media as the
						// folder, before the existence test.
						string sSoundFile = reg.GetValue().ToString();
						MyVars.log.Debug(String.Format("{0}sSoundFile:{1}", space.ToString(), sSoundFile));
						//Zuweisung des Pfaden bei Sounddateien
						sSoundFile = welteMex.Tools.AddPfad(sSoundFile, @"%SystemRoot%\Media");

						// Unset or empty sound entries are not reported.
						if (!String.IsNullOrEmpty(sSoundFile) && sSoundFile.IndexOf("(value not set)") == -1)
						{
							if (!welteMex.Tools.CheckFileExist(sSoundFile))
							{
								hasEntry = true;
								sDelRegPath = reg.SubKey;

								// With several failures in one call, the short texts keep the last
								// one, while the long text collects them all.
								sErrorText = String.Format(Localization.getString("cRegClean_ErrorInfo_54"), reg.GetValue().ToString());
								sInfoText = String.Format(Localization.getString("cRegClean_ErrorInfo_55"), sAnwendung, sEreignis);
								string sEL = String.Format(Localization.getString("cRegClean_ErrorInfo_56"), sAnwendung, sDelRegPath, sEreignis, reg.GetValue().ToString());

								if (sErrorLong.Length > 0)
								{
									sErrorLong = AddErrorMessage(sErrorLong, sEL);
								}
								else
								{
									sErrorLong = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, sEL);
								}
								
								// Each failing scheme subkey gets its own DelTree record within
								// the shared finding.
								rswDatabase.REGC_RemoveKey removeKey = new rswDatabase.REGC_RemoveKey();
								removeKey.DelTree = true;
								removeKey.Path = reg.SubKey;
								removeKey.RootRegistryKey = reg.RootRegistryKey;
								myKeyList.RemoveKey.Add(removeKey);
							}
						}

						RemoveSpace();
					}
					else
					{
						sEreignis = subKey;

						// Any other subkey is treated as an event, whose name is passed down for
						// the messages.
						ScanSoundSubKey(reg, sAnwendung, sEreignis);
					}
				}
			}

			// The finding is added only after all subkeys of this level have been seen.
			if (hasEntry)
			{
				myKeyList.Group = sGroupText;
				myKeyList.Path = sDelRegPath;
				myKeyList.InfoText = sInfoText;
				myKeyList.ErrorText = sErrorText;
				myKeyList.ErrorTextLong = sErrorLong;

				regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

				errorCount++;
				UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
			}
		}
		#endregion
		#endregion


		#region - private void ScanFileType(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		/// <summary>
		/// Checks each subkey of a file-type root. Extension keys are checked for a registered
		/// ProgID, and other keys for a CLSID subkey whose default value is in delCLSID or is not
		/// registered. A failure marks the checked key for deletion. A key left with no more
		/// subkeys than failed ones and with no values is marked as a whole.
		/// </summary>
		private void ScanFileType(RegistryKey sRootKey, string sSubKey, string sInfoStep)
		{
			string regPath;
			bool findError = false;

			string regPfad = String.Empty;
			string reason = String.Empty;
			string errorText = String.Empty;
			string val = String.Empty;

			bool hasEntery = false;
			string delRegPath = String.Empty;

			string value = String.Empty;
			string valueData = String.Empty;
			long valueType = 0;

			int lSubKeyDel = 0;

			try
			{
				sybeTo.SybeTo reg = new sybeTo.SybeTo();

				reg.SetPrivileges();
				reg.RootRegistryKey = sRootKey;
				reg.SubKey = sSubKey;
				regPath = reg.SubKey;
				reg.ValueKey = String.Empty;

				if (reg.KeyExist())
				{
					//Prüfen, ob Eintrag gelsen werden kann
					if (reg.KeyRights(RegistryRights.EnumerateSubKeys))
					{
						MyVars.log.Debug(String.Format("{0}E1:{1}\\{2}", space.ToString(), reg.RootRegistryKey.ToString(), reg.SubKey));
						AppendSpace();

						string[] subKeyPath = reg.GetAllSubKeys();
						if (subKeyPath != null)
						{
							SetUpdateInfoView(subKeyPath.Length);

							foreach (string subKey in subKeyPath)
							{
								findError = false;
								regPfad = String.Empty;
								val = String.Empty;
								reason = String.Empty;
								errorText = String.Empty;

								delRegPath = String.Empty;
								hasEntery = false;

								value = String.Empty;
								valueData = String.Empty;
								lSubKeyDel = 0;

								MyVars.log.Debug(String.Format("{0}subKey:{1}", space.ToString(), subKey));
								UpdateInfoView(sInfoStep + subKey);

								reg.SubKey = regPath + "\\" + subKey;

								//Eintrag beginnend mit "." (Endung)
								if (subKey[0] == '.')
								{
									// Extension keys hold their ProgID as the default value.
									reg.ValueKey = "";
									if (reg.KeyExist())
									{

										//ProgID
										string progIDName = reg.GetValue().ToString();
										MyVars.log.Debug(String.Format("{0}ProgID:{1}", space.ToString(), progIDName));

										if (progIDName != "(value not set)" && !ProgIDOK(progIDName))
										{
											//Fehlende Anwendungsverknüpfung gefunden
											findError = true;
											val = subKey;
											regPfad = reg.SubKey;

											reason = Localization.getString("cRegClean_ErrorInfo_39");

											errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_31"), reg.GetValue(), subKey));

											hasEntery = true;
											delRegPath = reg.SubKey;
											lSubKeyDel++;
										}
									}
								}
								else
								{
									//prüfen auf Eintrag CLSID
									reg.SubKey = regPath + "\\" + subKey + "\\CLSID";

									reg.ValueKey = "";
									if (reg.KeyExist())
									{
										AppendSpace();

										#region Eintrag CLSID checken ==> Löschen wenn ungültig
										MyVars.log.Debug(String.Format("{0}CLSID:{1}", space.ToString(), reg.SubKey));

										string clsidName = reg.GetValue().ToString();

										// delCLSID is consulted first; an unset value skips only
										// the registration lookup.
										if (delCLSID.Contains(clsidName) || (clsidName != "(value not set)" && !CLSIDIDOK(clsidName)))
										{
											//Fehlende Anwendungsverknüpfung gefunden
											findError = true;
											val = subKey;
											regPfad = reg.SubKey;

											if (delCLSID.Contains(clsidName))
											{
												reason = Localization.getString("cRegClean_ErrorInfo_40");

												errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_41"), reg.GetValue(), subKey));
											}
											else
											{
												reason = Localization.getString("cRegClean_ErrorInfo_42");

												errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_43"), reg.GetValue(), subKey));
											}

											hasEntery = true;
											delRegPath = reg.SubKey;
											lSubKeyDel++;
										}
										#endregion

										RemoveSpace();
									}
								}

								reg.SubKey = regPath + "\\" + subKey;
								reg.ValueKey = "";

								string[] lArr = reg.GetAllSubKeys();
								Dictionary<string, keyValue> lValues = reg.GetAllSubValues();
								// Example: a key whose only subkey is a bad CLSID has one subkey
								// and lSubKeyDel 1, so the whole key is deleted. An empty key with
								// no values is caught too, since 0 <= lSubKeyDel.
								if ((lArr.Length <= lSubKeyDel) && lValues == null)
								{
									findError = true;
									val = subKey;
									regPfad = reg.SubKey;
									hasEntery = true;
									delRegPath = reg.SubKey;

									if (subKey[0] == '.')
									{
										reason = Localization.getString("cRegClean_ErrorInfo_44");
										errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_45"), subKey));
									}
									else
									{
										reason = Localization.getString("cRegClean_ErrorInfo_46");
										errorText = GetErrorMessage(reg.RootRegistryKey.ToString(), reg.SubKey, String.Format(Localization.getString("cRegClean_ErrorInfo_47"), subKey));
									}
								}

								if (findError)
								{
									rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
									myKeyList.Group = sGroupText;
									myKeyList.Path = regPfad;
									myKeyList.InfoText = val;
									myKeyList.ErrorText = reason;
									myKeyList.ErrorTextLong = errorText;

									rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
									if (hasEntery)
									{
										myRemoveKey.DelTree = hasEntery;
									}
									else
									{
										myRemoveKey.ValueName = value;
										myRemoveKey.ValueData = valueData;
										myRemoveKey.ValueTyp = valueType;
									}
									myRemoveKey.Path = delRegPath;
									myRemoveKey.RootRegistryKey = reg.RootRegistryKey;
									myKeyList.RemoveKey.Add(myRemoveKey);

									regCleamer.addKeyList(regCleamer.KeyList.Count, myKeyList);

									errorCount++;
									UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
								}
							}
						}

						RemoveSpace();
					}
					else
					{
						AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
					}
				}
			}
			catch (Exception datEx)
			{
				MyVars.log.Debug(String.Format("Fehler: (ScanClasses)"), datEx);
				welteMex.ErrorHandler.ShowErrorMessage(datEx, String.Format(Localization.getString("text_ErrorMsg_01"), "ScanClasses"), MessageBoxIcon.Error);
			}
		}
		#endregion
		#endregion


		#region Status: Progressbar einstellen

		#region Progressbar: Setzen der max-Anzahl der Einträge
		public delegate void SetUpdateInfoViewDelgate(double maxCount);
		/// <summary>
		/// Anzahl der gefundenen Einträge
		/// </summary>
		/// <param name="maxCount"></param>
		public static void SetUpdateInfoView(double maxCount)
		{
			try
			{
				// Called from scan threads. The call is posted to the UI thread with BeginInvoke
				// and returns at once; on the UI thread the step bar gets maxCount as its maximum,
				// truncated to an int, and starts again at 0.
				if (self.InvokeRequired)
				{
					self.BeginInvoke(new SetUpdateInfoViewDelgate(SetUpdateInfoView),
						new object[] { maxCount });
				}
				else
				{
					// Each new list restarts the step bar, so it shows progress through the
					// current list only.
					self.pbCleanerStep.PositionMax = (int)maxCount;
					self.pbCleanerStep.Position = 0;
				}
			}
			catch (Exception errOutput)
			{
				welteMex.ErrorHandler.ShowErrorMessage(errOutput, String.Format(Localization.getString("text_ErrorMsg_01"), "SetUpdateInfoView"), MessageBoxIcon.Error);
			}
		}
		#endregion


		#region Erstellung der Error-Grid
		public delegate void ShowScanDelgate();
		/// <summary>
		/// Rebuilds the grid in results mode on the UI thread. It adds the seven columns in
		/// ShowGridRow order and one checked row per stored finding, grouped by the Group column.
		/// From another thread it is posted with BeginInvoke, so it runs after GoScanRegistry has
		/// moved on.
		/// </summary>
		public static void ShowScan()
		{
			if (self.InvokeRequired)
			{
				self.BeginInvoke(new ShowScanDelgate(ShowScan));
				return;
			}

			self.sdGridCleaner.Rows.Clear();
			self.sdGridCleaner.ShowColumnHeaders = true;

			// Columns are replaced, not kept, because cRegEditClean leaves a four-column layout
			// behind.
			self.sdGridCleaner.Columns.Clear();
			self.sdGridCleaner.Columns.AddRange(new GridColumn[]{
                self.gc_Checked
				, self.gc_InfoText
				, self.gc_Pfad
				, self.gc_ErrorText
				, self.gc_ErrorLong
				, self.gc_Group
				, self.gc_RemoveKey
				});

			self.gc_InfoText.AutoSize = ColumnAutoSizeMode.None;
			self.gc_InfoText.Width = 250;
		
			self.gc_ErrorText.AutoSize = ColumnAutoSizeMode.Spring;

			// Rows are added in KeyList order, which is the order in which the scans made their
			// findings.
			foreach (KeyValuePair<int, rswDatabase.REGC_KeyList> key in regCleamer.KeyList)
			{
				ShowGridRow gr = new ShowGridRow(key.Value);
				gr.Checked = true;
				self.sdGridCleaner.Rows.Add(gr);
			}

			// Grouping uses the Group cell: the step name, or "Zugriff verweigert" for no-rights
			// records.
			self.sdGridCleaner.GroupColumn =  self.gc_Group;
			self.sdGridCleaner.GridLines = GridLinesDisplayType.Solid;
		}
		#endregion

		#region GridAuswertung (SoftgridKlick)
		/// <summary>
		/// Shows the long explanation of the first selected row through SetInfoText. In step mode
		/// the same column holds the step's InfoText, so selecting a step shows its description.
		/// </summary>
		private void sdGridCleaner_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e.Grid.SelectedElementCount == 0)
			{
				return;
			}

			GridRow gr =  e.Grid.SelectedElements[0] as GridRow;
			// The cast is to string, so the cell must hold text or null.
			string errorText = (string) gr.GetCellValue(gc_ErrorLong);
			if (errorText != null)
			{
				self.UpdateInfoText(errorText, String.Empty);
			}
		}
		#endregion


		#region Progressbar: Aktulisierung Position und und InfoBar
		public delegate void UpdateInfoViewAllDelgate(int step, string infoText);
		/// <summary>
		/// Posts to the UI thread when needed. It then moves the overall bar to step and sets its
		/// text from a localized format with step, scanActiveCount and the step name.
		/// </summary>
		public static void UpdateInfoViewAll(int step, string text)
		{
			try
			{
				if (self.InvokeRequired)
				{
					self.BeginInvoke(new UpdateInfoViewAllDelgate(UpdateInfoViewAll),
									 new object[] { step, text });
				}
				else
				{
					self.pbCleanerAll.Position = step;
					self.pbCleanerAll.Text = String.Format(Localization.getString("cRegClean_pbCleanerAll_01"), step.ToString(), self.scanActiveCount.ToString(), text);
				}
			}
			catch (Exception errOutput)
			{
				welteMex.ErrorHandler.ShowErrorMessage(errOutput, String.Format(Localization.getString("text_ErrorMsg_01"), "UpdateInfoViewAll"), MessageBoxIcon.Error);
			}
		}

		public delegate void UpdateSetErrorCountDelgate(string message);
		/// <summary>
		/// Forwards message as the status-bar part of SetInfoText, on the UI thread.
		/// </summary>
		public static void UpdateSetErrorCount(string message)
		{
			try
			{
				if (self.InvokeRequired)
				{
					self.BeginInvoke(new UpdateSetErrorCountDelgate(UpdateSetErrorCount),
									 new object[] { message });
				}
				else
				{
					self.UpdateInfoText(String.Empty, message);
				}
			}
			catch (Exception errOutput)
			{
				welteMex.ErrorHandler.ShowErrorMessage(errOutput, String.Format(Localization.getString("text_ErrorMsg_01"), "UpdateSetErrorCount"), MessageBoxIcon.Error);
			}
		}

		public delegate void UpdateScanFinischDelgate();
		/// <summary>
		/// Switches the header area from the progress bars back to the info label. When errorCount
		/// is above zero it shows the found-errors text, the count and the expand and collapse
		/// buttons; otherwise it shows the nothing-found text and hides them.
		/// </summary>
		public static void UpdateScanFinisch()
		{
			try
			{
				if (self.InvokeRequired)
				{
					self.BeginInvoke(new UpdateScanFinischDelgate(UpdateScanFinisch));
				}
				else
				{
					self.lbl_InfoText.Visible = true;

					if (errorCount > 0)
					{
						self.lbl_InfoText.Text = Localization.getString("cRegClean_UDInfo_04");
						self.btmCollapse.Visible = true;
						self.btmExpand.Visible = true;
						self.lblErrorFound.Visible = true;
						self.lblErrorFound.Text = String.Format(Localization.getString("cRegClean_lblErrorFound_01"), errorCount.ToString());
					}
					else
					{
						self.lbl_InfoText.Text = Localization.getString("cRegClean_UDInfo_03");
						self.btmCollapse.Visible = false;
						self.btmExpand.Visible = false;
						self.lblErrorFound.Visible = false;
					}
					self.pbCleanerAll.Visible = false;
					self.pbCleanerStep.Visible = false;
				}
			}
			catch (Exception errOutput)
			{
				welteMex.ErrorHandler.ShowErrorMessage(errOutput, String.Format(Localization.getString("text_ErrorMsg_01"), "UpdateScanFinisch"), MessageBoxIcon.Error);
			}
		}


		public delegate void UpdateInfoViewDelgate(string infoText);
		/// <summary>
		/// Moves the step bar forward by one and shows infoText on it. Scans call it once per item
		/// after SetUpdateInfoView has set the item count; cRegCStop and GoScanRegistry also use it
		/// for their final texts.
		/// </summary>
		public static void UpdateInfoView(string infoText)
		{
			try
			{
				if (self.InvokeRequired)
				{
					self.BeginInvoke(new UpdateInfoViewDelgate(UpdateInfoView), new object[] { infoText });
				}
				else
				{
					// Position grows by one per call, independent of the item text.
					self.pbCleanerStep.Position += 1;
					self.pbCleanerStep.Text = infoText;
				}

			}
			catch (Exception errOutput)
			{
				welteMex.ErrorHandler.ShowErrorMessage(errOutput, String.Format(Localization.getString("text_ErrorMsg_01"), "UpdateInfoView"), MessageBoxIcon.Error);
			}
		}
		#endregion
		#endregion


		#region - private CleanerStep[] AddStep()
		/// <summary>
		/// Defines the eleven steps in display and scan order. Their ids, Step1 to Step11, must
		/// match the cases in GoScanRegistry and GoScan, and the two texts come from localization
		/// keys with _S and _L suffixes.
		/// </summary>
		private CleanerStep[] AddStep()
		{
			ArrayList steps = new ArrayList();
			
			//Step 1:   Shared DLLs
			steps.Add(new CleanerStep("Step1", Localization.getString("cRegClean_Step1_S"), Localization.getString("cRegClean_Step1_L")));
			
			//Step 2:   App Paths
			steps.Add(new CleanerStep("Step2", Localization.getString("cRegClean_Step2_S"), Localization.getString("cRegClean_Step2_L")));

			//Step 3:   Uninstall
			steps.Add(new CleanerStep("Step3", Localization.getString("cRegClean_Step3_S"), Localization.getString("cRegClean_Step3_L")));

			//Step 4.1: Programmschlüssel HKLM
			//Step 4.2: Programmschlüssel HKCU
			steps.Add(new CleanerStep("Step4", Localization.getString("cRegClean_Step4_S"), Localization.getString("cRegClean_Step4_L")));

			//Step 5:   Drivers32
			steps.Add(new CleanerStep("Step5", Localization.getString("cRegClean_Step5_S"), Localization.getString("cRegClean_Step5_L")));


			//Step 6:   Fonts
			steps.Add(new CleanerStep("Step6", Localization.getString("cRegClean_Step6_S"), Localization.getString("cRegClean_Step6_L")));
			
			//Step 7:   Help
			steps.Add(new CleanerStep("Step7", Localization.getString("cRegClean_Step7_S"), Localization.getString("cRegClean_Step7_L")));


			//Step 8:   COM Objekte
			steps.Add(new CleanerStep("Step8", Localization.getString("cRegClean_Step8_S"), Localization.getString("cRegClean_Step8_L")));


			//Step 9:   Soundeinstellungen
			steps.Add(new CleanerStep("Step9", Localization.getString("cRegClean_Step9_S"), Localization.getString("cRegClean_Step9_L")));


			//Step 10:  SetMRU (inkl. History)
			steps.Add(new CleanerStep("Step10", Localization.getString("cRegClean_Step10_S"), Localization.getString("cRegClean_Step10_L")));


			//Step 11:  AutoRun
			steps.Add(new CleanerStep("Step11", Localization.getString("cRegClean_Step11_S"), Localization.getString("cRegClean_Step11_L")) );

			// ArrayList.ToArray with the element type gives a typed CleanerStep array.
			return (CleanerStep[])steps.ToArray(typeof(CleanerStep));
		}
		#endregion


		#region - private void cRegEditClean()
		/// <summary>
		/// Switches the grid to step mode: four columns, clSteps bound as ShowStepGridRow rows,
		/// every step checked and counted into scanActiveCount, headers hidden. It enables the
		/// start button and sets bShowScan, so the next cRegCStart starts a scan. clSteps must
		/// already be built, which cRegCleaner_Load does before its first call.
		/// </summary>
		private void cRegEditClean()
		{
			#region init
			// Copied to a local before the null test, so the handler cannot change between the
			// test and the call.
			EventHandler<MyEventArgs> setStartButton = SetStartButton;

			lbl_InfoText.Visible = true;

			btmCollapse.Visible = false;
			btmExpand.Visible = false;
			lblErrorFound.Visible = false;

			lbl_InfoText.Text = Localization.getString("cRegClean_InfoText_01");


			this.sdGridCleaner.DataBindings.Clear();
			this.sdGridCleaner.Columns.Clear();

			// Counting restarts, because every row is checked below.
			scanActiveCount = 0;

			// Column order matters, because ShowStepGridRow reads its cells by position.
			this.sdGridCleaner.Columns.AddRange(new GridColumn[]{
                                                                                 	this.gc_Checked
                                                                                 	, this.gc_InfoText
                                                                                 	, this.gc_ErrorLong
                                                                                 	, this.gc_Group
                                                                                 });

			this.gc_InfoText.AutoSize = ColumnAutoSizeMode.Spring;

			// Binds the step array to the grid with ShowStepGridRow as the row type.
			DataUtilities.BindToClassInstances(sdGridCleaner, clSteps, typeof (ShowStepGridRow));
			#endregion

			foreach (ShowStepGridRow row in this.sdGridCleaner.Rows)
			{
				row.Checked = true;
				scanActiveCount++;
			}

			this.sdGridCleaner.ShowColumnHeaders = false;

			//Button Start aktivieren
			if (setStartButton != null)
			{
				MyEventArgs myEvent = new MyEventArgs(true);
				setStartButton(this, myEvent);
			}

			// Set last, after the step list is in place, so the next Start begins a scan.
			bShowScan = true;
		}
		#endregion


		/// <summary>
		/// Appends one finding under the next index and updates the counter and the status line. It
		/// is public and static, so it can be called without an instance.
		/// </summary>
		public static void AddErrorKey(rswDatabase.REGC_KeyList keylist)
		{
			regCleamer.addKeyList(regCleamer.KeyList.Count, keylist);

			errorCount++;
			UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
		}


		/// <summary>
		/// Does the same as AddErrorKey for each entry in order; the counter rises by one per
		/// entry.
		/// </summary>
		public static void AddErrorEntry(List<rswDatabase.REGC_KeyList> keyList)
		{

			foreach ( var lKeyList in keyList)
			{
				regCleamer.addKeyList(regCleamer.KeyList.Count, lKeyList);

				errorCount++;
				UpdateSetErrorCount("Registryüberprüfung - Fehler: " + errorCount);
			}
		}

		/// <summary>
		/// Records a key that could not be read. It goes into its own group, "Zugriff verweigert",
		/// and its removal record has DelTree false, no value name, and Aktion RIGHTS. Scans call
		/// it and go on with the next key.
		/// </summary>
		public static void AddErrorEntry_NoRights(string regpath, RegistryKey RootRegistryKey)
		{
			rswDatabase.REGC_KeyList myKeyList = new rswDatabase.REGC_KeyList();
			myKeyList.Group = "Zugriff verweigert";
			myKeyList.Path = regpath;
			myKeyList.InfoText = "Zugriff verweigert";
			myKeyList.ErrorText = "Die Einträge unterhalb des Schlüssels konnten nicht ausgelesen werden.";
			myKeyList.ErrorTextLong = ErrorTexte.GetErrorMessage(RootRegistryKey.ToString(), regpath, regpath, String.Format("Die Einträge unterhalb des Schlüssels konnten nicht ausgelesen werden. Sie haben keine ausreichenden Rechte um auf den Schlüssel zuzugreifen.\nDer Schlüssel wird nicht gelöscht, wenn Sie Ihn aber aktiviert lassen, wird versucht die Gruppe der \"Administratoren\" wieder als berechtigt hinzuzufügen. Bein nächsten Lauf des Scanners kann der Schlüssel dann auch überprüft werden."));

			rswDatabase.REGC_RemoveKey myRemoveKey = new rswDatabase.REGC_RemoveKey();
			myRemoveKey.DelTree = false;
			myRemoveKey.Path = regpath;
			// The Aktion tag tells this record apart from the delete records of the scans.
			myRemoveKey.Aktion = "RIGHTS";
			myRemoveKey.RootRegistryKey = RootRegistryKey;
			myKeyList.RemoveKey.Add(myRemoveKey);
			AddErrorKey(myKeyList);
		}

		/// <summary>
		/// Builds the steps before cRegEditClean binds them, then replaces the designer's key texts
		/// in the headers with localized strings.
		/// </summary>
		private void cRegCleaner_Load(object sender, EventArgs e)
		{
			clSteps = AddStep();

			cRegEditClean();

			this.lblInfoText.Text = Localization.getString("cRegClean_lblInfoText_01");
			this.gc_Checked.HeaderText = Localization.getString("cRegClean_gc_Header_01");
			this.gc_InfoText.HeaderText = Localization.getString("cRegClean_gc_Header_02");
			this.gc_Pfad.HeaderText = Localization.getString("cRegClean_gc_Header_03");
			this.gc_ErrorText.HeaderText = Localization.getString("cRegClean_gc_Header_04"); ;
			this.gc_ErrorLong.HeaderText = Localization.getString("cRegClean_gc_Header_05");
			this.gc_Group.HeaderText = Localization.getString("cRegClean_gc_Header_06");
			this.gc_RemoveKey.HeaderText = Localization.getString("cRegClean_gc_Header_07");
		}

		/// <summary>
		/// Folds every group; rows without a group are skipped.
		/// </summary>
		private void btmCollapse_Click(object sender, EventArgs e)
		{
			foreach (GridRow row in this.sdGridCleaner.Rows)
			{
				if (row.Group != null)
				{
					row.Group.Expanded = false;
				}
			}

		}

		/// <summary>
		/// Unfolds every group; rows without a group are skipped.
		/// </summary>
		private void btmExpand_Click(object sender, EventArgs e)
		{
			foreach (GridRow row in this.sdGridCleaner.Rows)
			{
				if (row.Group != null)
				{
					row.Group.Expanded = true;
				}
			}
		}

		/// <summary>
		/// Keeps both progress bars 10 pixels narrower than the control.
		/// </summary>
		private void cRegCleaner_Resize(object sender, EventArgs e)
		{
			this.pbCleanerAll.Width = this.Width - 10;
			this.pbCleanerStep.Width = this.Width - 10;

		}

		/// <summary>
		/// Follows every change of a row's check state in either grid mode. cRegEditClean sets the
		/// count afresh whenever the step list is rebuilt.
		/// </summary>
		private void sdGridCleaner_AfterCheck(object sender, GridRowCheckEventArgs e)
		{
			if (e.Row.Checked)
			{
				scanActiveCount++;
			}
			else
			{
				scanActiveCount--;
			}
		}

		/// <summary>
		/// Carries a message and a status-bar text to the host.
		/// </summary>
		public event EventHandler<MyEventArgs> SetInfoText;

		/// <summary>
		/// MyEventArgs.Status carries the state wanted for the start button.
		/// </summary>
		public event EventHandler<MyEventArgs> SetStartButton;

		/// <summary>
		/// MyEventArgs.Status carries the state wanted for the stop button.
		/// </summary>
		public event EventHandler<MyEventArgs> SetStopButton;

		/// <summary>
		/// MyEventArgs.Status carries the state wanted for the clean button; it is set to true only
		/// when a finished scan found something.
		/// </summary>
		public event EventHandler<MyEventArgs> SetCleanButton;

		/// <summary>
		/// Raised with null arguments after the delete dialog closes with OK.
		/// </summary>
		public event EventHandler<EventArgs> HistoryDataSetChange;

		/// <summary>
		/// Relays the delete dialog's own backup event, with null arguments.
		/// </summary>
		public event EventHandler<EventArgs> BackupDataSetChange;

		/// <summary>
		/// Comes in one of two shapes: a message plus a status-bar text for SetInfoText, or a bool
		/// Status for the button events. The fields of the other shape keep their default values.
		/// </summary>
		public class MyEventArgs : EventArgs
		{
			private string msg;
			private string satusBar;
			private bool status;

			public MyEventArgs(string msg, string satusBar)
			{
				this.msg = msg;
				this.satusBar = satusBar;
			}

			public MyEventArgs(bool status)
			{
				this.status = status;
			}

			public string Message
			{
				get { return this.msg; }
				set { this.msg = value; }
			}

			public string SatusBar
			{
				get { return this.satusBar; }
				set { this.satusBar = value; }
			}

			public bool Status
			{
				get { return this.status; }
				set { this.status = value; }
			}
		}

		/// <summary>
		/// Raises SetInfoText with both texts when a handler is attached. Callers pass an empty
		/// string for the part they have no text for.
		/// </summary>
		private void UpdateInfoText(string sMessage, string sStatusBar)
		{
			if (SetInfoText != null)
			{
				// Create the argument list.
				MyEventArgs myEvent = new MyEventArgs(sMessage, sStatusBar);

				// Raise the event.
				SetInfoText(this, myEvent);
			}
		}
	}
}
