/*
 * Shows one saved history record (a header, computer name, date and time) in labels, and lists its
 * entries read-only in a PropertyGrid grouped per registry entry, next to the live registry value.
 * Assigning HistoryData, or constructing the control, runs SetCaption, which rebuilds the grid
 * through SetPGHistory; that rebuild also decides whether the Undo button is enabled. Undo writes
 * the stored old values back, either from a backup XML file or per registry entry. Delete removes
 * the record from the shared MyHistorySet, saves History.xml and raises HistoryDataSetChange so
 * the owner can refresh.
 */
#region Using directives

using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;

using Divelements.SandRibbon;

using sybeTo;
using rswDatabase;
using welteMex;
#endregion

namespace ZALLERIA
{
	/// <summary>
	/// Summary description for cHistory.
	/// </summary>
	public class cHistory : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label lblCaption;
		private System.Windows.Forms.Label lblComputerName_i;
		private System.Windows.Forms.Label lblDate_i;
		internal System.Windows.Forms.PropertyGrid pgHistory;
		private System.Windows.Forms.Label lblComputerName_txt;
		private System.Windows.Forms.Label lblDate_txt;
		private System.Windows.Forms.Label lblTime_txt;
		private System.Windows.Forms.Label lblTime_i;
		private Divelements.SandRibbon.ToolBar toolBar1;

		/// <summary>
		/// Raised only by Delete_HistoryEntry, after the record has been removed and History.xml
		/// saved; the sender is this control and the EventArgs are null.
		/// </summary>
		public event System.EventHandler<System.EventArgs> HistoryDataSetChange;

		#region this is RSW
		HistoryData historyData;
		/// <summary>
		/// Assigning a new record is enough to redisplay it, because the setter reruns SetCaption
		/// for the labels, the grid and the tooltips.
		/// </summary>
		public HistoryData HistoryData
		{
			get
			{
				return historyData;
			}
			set
			{
                historyData = value;
				SetCaption();
			}
		}

		/// <summary>
		/// This is the collection that owns historyData; Delete_HistoryEntry removes the record
		/// from it and writes it back to disk.
		/// </summary>
		MyHistorySet myHistorySet;
		public MyHistorySet MyHistorySet
		{
			get
			{
				return myHistorySet;
			}
			set
			{
				myHistorySet = value;
			}
		}

		/// <summary>
		/// InitializeComponent must run before SetCaption, because SetCaption writes to the labels
		/// and buttons it creates. Both fields must also be set first, since SetCaption reads
		/// historyData.
		/// </summary>
		public cHistory(HistoryData historyData, MyHistorySet myHistorySet)
		{

			// Dieser Aufruf ist für den Windows-Formular-Designer erforderlich.
			InitializeComponent();

			this.historyData = historyData;
			this.myHistorySet = myHistorySet;

			SetCaption();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void SetCaption()
		{
			lblCaption.Text = historyData.Header;
			lblComputerName_txt.Text = Localization.getString("lblComputerName_txt");
			lblComputerName_i.Text = historyData.ComputerName;
			lblDate_txt.Text = Localization.getString("lblDate_txt");
			lblDate_i.Text = historyData.Date.ToShortDateString();
			lblTime_txt.Text = Localization.getString("lblTime_txt");
			lblTime_i.Text = historyData.Date.ToShortTimeString();

			// Rebuilding the grid reads the live registry and, as a side effect, sets
			// btmUndo.Enabled.
			pgHistory.SelectedObject = SetPGHistory();

			btmDelete.ToolTip = new SuperToolTip(Localization.getString("cHistory_btmDelete_FN"), Localization.getString("cHistory_btmDelete_Description"), null, false);
			btmUndo.ToolTip = new SuperToolTip(Localization.getString("cHistory_btmUndo_FN"), Localization.getString("cHistory_btmUndo_Description"), null, false);
		}

		/// <summary>
		/// Builds a CustomClass whose read-only string properties describe every entry of
		/// historyData. Backup-file entries add a single property, while registry entries add six
		/// properties that share one numbered category.
		/// </summary>
		public CustomClass SetPGHistory()
		{
			CustomClass cClass=new CustomClass();
			string newValue;
			string registryCurrentValue;
			int i=0;
			foreach (EntryHisData eID in historyData.EntryDataList)
			{
				// A backup-file entry only shows its file name and does not advance the category
				// counter i.
				if (eID.XMLFile.Length != 0)
				{
					cClass.AddProperty(Localization.getString("cHistory_XMLFile_01"), eID.XMLFile,
						Localization.getString("cHistory_XMLFile_02"),
						Localization.getString("cHistory_XMLFile_03"),
						typeof(string), true, false);
				}
				else
				{
					sybeTo.SybeTo RSWReg=new sybeTo.SybeTo();
					// i counts registry entries only, so the first registry entry gets category 1
					// even when backup-file entries come before it. The grid, which is sorted by
					// category, therefore shows each entry's six properties together.
					i++;
					cClass.AddProperty(Localization.getString("cHistory_RootKey"), RSWReg.GetRootTyp(eID.RootKey),
						Localization.getString("cHistory_RootKey_Description"),
						string.Format(Localization.getString("cHistory_EntryGroupCounter"),i),
						typeof(string), true, false);
					cClass.AddProperty(Localization.getString("cHistory_RegistryPfad"), eID.Pfad,
						Localization.getString("cHistory_RegistryPfad_Description"),
						string.Format(Localization.getString("cHistory_EntryGroupCounter"),i),
						typeof(string), true, false);
					string strValueName;
					// An empty value name is shown with the localized label for the registry
					// default value.
					if (eID.ValueName.Length==0)
					{
						strValueName=Localization.getString("text_Registry_Default");
					}
					else
					{
						strValueName=eID.ValueName;
					}
					cClass.AddProperty(Localization.getString("cHistory_ValueName"), strValueName,
						Localization.getString("cHistory_ValueName_Description"),
						string.Format(Localization.getString("cHistory_EntryGroupCounter"),i),
						typeof(string), true, false);
					cClass.AddProperty(Localization.getString("cHistory_DataTyp"), RSWReg.IntDatenTypToString(Convert.ToInt32(eID.ValueTyp)),
						Localization.getString("cHistory_DataTyp_Description"),
						string.Format(Localization.getString("cHistory_EntryGroupCounter"),i),
						typeof(string), true, false);
					if (!eID.ValueExist)
					{
						cClass.AddProperty(Localization.getString("cHistory_OldValue"), Localization.getString("cHistory_OldValue_NotExist"),
							Localization.getString("cHistory_OldValue_Description"),
							string.Format(Localization.getString("cHistory_EntryGroupCounter"),i),
							typeof(string), true, false);
					}
					else
					{
						cClass.AddProperty(Localization.getString("cHistory_OldValue"), eID.OldValue,
							Localization.getString("cHistory_OldValue_Description"),
							string.Format(Localization.getString("cHistory_EntryGroupCounter"),i),
							typeof(string), true, false);
					}

					// The two marker strings record that a value or a whole key was deleted, so
					// they are shown as localized text instead of the raw marker.
					if (eID.NewValue=="[RSW:delword]")
					{
						newValue=Localization.getString("text_ValueDelete");
					}
					else if (eID.NewValue == "[RSW:delkey]")
					{
						newValue = Localization.getString("text_KeyDelete");
					}
					else
					{
						newValue = eID.NewValue;
					}
					cClass.AddProperty(Localization.getString("cHistory_NewValue"), newValue,
						Localization.getString("cHistory_NewValue_Description"),
						string.Format(Localization.getString("cHistory_EntryGroupCounter"),i),
						typeof(string), true, false);
					// The live value is read with "" as the fallback, and the check below compares
					// it with OldValue to enable Undo.
					registryCurrentValue = RSWReg.GetRegistryKey(eID.RootKey, eID.Pfad, eID.ValueName, "");
					cClass.AddProperty(Localization.getString("cHistory_CurrentValue"), 
						registryCurrentValue,
						Localization.getString("cHistory_CurrentValue_Description"),
						string.Format(Localization.getString("cHistory_EntryGroupCounter"), i),
						typeof(string), true, false);

					// Undo is enabled when the stored old value of any registry entry differs from
					// the live registry value: the first registry entry sets the flag, the later
					// ones can only enable it. Backup-file entries never change it.
					if (eID.OldValue == registryCurrentValue)
					{
						this.btmUndo.Enabled = i > 1 && this.btmUndo.Enabled;
					}
					else
					{
						this.btmUndo.Enabled = true;
					}
				}
			}
			return cClass;
		}

		private void InitializeComponent()
		{
			var toolBarStrip1 = new ToolBarStrip();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cHistory));
			this.btmDelete = new Divelements.SandRibbon.Button();
			this.btmUndo = new Divelements.SandRibbon.Button();
			this.lblCaption = new System.Windows.Forms.Label();
			this.lblComputerName_i = new System.Windows.Forms.Label();
			this.lblDate_i = new System.Windows.Forms.Label();
			this.pgHistory = new System.Windows.Forms.PropertyGrid();
			this.lblComputerName_txt = new System.Windows.Forms.Label();
			this.lblDate_txt = new System.Windows.Forms.Label();
			this.lblTime_txt = new System.Windows.Forms.Label();
			this.lblTime_i = new System.Windows.Forms.Label();
			this.toolBar1 = new Divelements.SandRibbon.ToolBar();
			this.SuspendLayout();
			toolBarStrip1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.btmDelete,
            this.btmUndo});
			// 
			// btmDelete
			// 
			this.btmDelete.Image = ((System.Drawing.Image)(resources.GetObject("btmDelete.Image")));
			this.btmDelete.Activate += new System.EventHandler(this.btmDelete_Activate);
			// 
			// btmUndo
			// 
			this.btmUndo.Image = ((System.Drawing.Image)(resources.GetObject("btmUndo.Image")));
			this.btmUndo.Activate += new System.EventHandler(this.btmUndo_Activate);
			// 
			// lblCaption
			// 
			this.lblCaption.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblCaption.AutoEllipsis = true;
			this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblCaption.Location = new System.Drawing.Point(0, 0);
			this.lblCaption.Name = "lblCaption";
			this.lblCaption.Size = new System.Drawing.Size(327, 46);
			this.lblCaption.TabIndex = 0;
			this.lblCaption.Text = "lblCaption";
			this.lblCaption.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblComputerName_i
			// 
			this.lblComputerName_i.AutoSize = true;
			this.lblComputerName_i.Location = new System.Drawing.Point(127, 46);
			this.lblComputerName_i.Name = "lblComputerName_i";
			this.lblComputerName_i.Size = new System.Drawing.Size(98, 13);
			this.lblComputerName_i.TabIndex = 1;
			this.lblComputerName_i.Text = "lblComputerName_i";
			// 
			// lblDate_i
			// 
			this.lblDate_i.AutoSize = true;
			this.lblDate_i.Location = new System.Drawing.Point(127, 69);
			this.lblDate_i.Name = "lblDate_i";
			this.lblDate_i.Size = new System.Drawing.Size(48, 13);
			this.lblDate_i.TabIndex = 2;
			this.lblDate_i.Text = "lblDate_i";
			// 
			// pgHistory
			// 
			this.pgHistory.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pgHistory.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.pgHistory.Location = new System.Drawing.Point(2, 143);
			this.pgHistory.Name = "pgHistory";
			this.pgHistory.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.pgHistory.Size = new System.Drawing.Size(323, 221);
			this.pgHistory.TabIndex = 3;
			this.pgHistory.ToolbarVisible = false;
			// 
			// lblComputerName_txt
			// 
			this.lblComputerName_txt.AutoSize = true;
			this.lblComputerName_txt.Location = new System.Drawing.Point(14, 46);
			this.lblComputerName_txt.Name = "lblComputerName_txt";
			this.lblComputerName_txt.Size = new System.Drawing.Size(107, 13);
			this.lblComputerName_txt.TabIndex = 4;
			this.lblComputerName_txt.Text = "lblComputerName_txt";
			// 
			// lblDate_txt
			// 
			this.lblDate_txt.AutoSize = true;
			this.lblDate_txt.Location = new System.Drawing.Point(14, 69);
			this.lblDate_txt.Name = "lblDate_txt";
			this.lblDate_txt.Size = new System.Drawing.Size(57, 13);
			this.lblDate_txt.TabIndex = 5;
			this.lblDate_txt.Text = "lblDate_txt";
			// 
			// lblTime_txt
			// 
			this.lblTime_txt.AutoSize = true;
			this.lblTime_txt.Location = new System.Drawing.Point(196, 69);
			this.lblTime_txt.Name = "lblTime_txt";
			this.lblTime_txt.Size = new System.Drawing.Size(57, 13);
			this.lblTime_txt.TabIndex = 6;
			this.lblTime_txt.Text = "lblTime_txt";
			// 
			// lblTime_i
			// 
			this.lblTime_i.AutoSize = true;
			this.lblTime_i.Location = new System.Drawing.Point(276, 69);
			this.lblTime_i.Name = "lblTime_i";
			this.lblTime_i.Size = new System.Drawing.Size(48, 13);
			this.lblTime_i.TabIndex = 7;
			this.lblTime_i.Text = "lblTime_i";
			// 
			// toolBar1
			// 
			this.toolBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar1.Location = new System.Drawing.Point(2, 101);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.RootStrip = toolBarStrip1;
			this.toolBar1.Size = new System.Drawing.Size(323, 40);
			this.toolBar1.TabIndex = 8;
			// 
			// cHistory
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.lblTime_i);
			this.Controls.Add(this.lblTime_txt);
			this.Controls.Add(this.lblDate_txt);
			this.Controls.Add(this.lblComputerName_txt);
			this.Controls.Add(this.pgHistory);
			this.Controls.Add(this.lblDate_i);
			this.Controls.Add(this.lblComputerName_i);
			this.Controls.Add(this.lblCaption);
			this.Name = "cHistory";
			this.Size = new System.Drawing.Size(327, 367);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private Divelements.SandRibbon.Button btmDelete;
		private Divelements.SandRibbon.Button btmUndo;
		private void btmDelete_Activate(object sender, EventArgs e)
		{
			this.Delete_HistoryEntry();
		}

		/// <summary>
		/// Restores the record's entries one at a time, in list order. Backup-file entries replay
		/// the whole XML file through WriteXMLKeys after a Yes/No prompt, and registry entries
		/// write the stored old value back through RegTool.
		/// </summary>
		private void btmUndo_Activate(object sender, EventArgs e)
		{
			foreach (EntryHisData eID in historyData.EntryDataList)
			{
				if (eID.XMLFile.Length != 0)
				{
					if (MessageBox.Show(string.Format(Localization.getString("cHistory_Undo_msgBox_XML_text"), eID.XMLFile),
						Localization.getString("cHistory_Undo_msgBox_XML_caption"), MessageBoxButtons.YesNo) == DialogResult.No)
					{
						// Answering No ends the whole undo, so later entries are not restored
						// either.
						return;
					}
					string xmlPfad=string.Empty;
					// The prefix check ignores case: a file named "cl_x.xml" is read from
					// RSWClean, and any other name from RSWhlxml.
					if (eID.XMLFile.ToUpper().StartsWith("CL_"))
					{
						xmlPfad=Path.Combine(MyVars.HistoryPfad, "RSWClean");
					}
					else
					{
						xmlPfad=Path.Combine(MyVars.HistoryPfad, "RSWhlxml");
					}
					if (File.Exists(Path.Combine(xmlPfad, eID.XMLFile)))
					{
						RSWXMLWriter rxmlw=new RSWXMLWriter(xmlPfad, eID.XMLFile);
						rxmlw=rxmlw.ReadFile();
						foreach (RSWXMLPfad rP in rxmlw.XMLKeyList)
						{
							foreach(RSWXMLKey rK in rP.EntryKeyList)
							{
								// Top-level keys pass their own KeyName as the path, and
								// WriteXMLKeys appends the names of nested keys to it.
								this.WriteXMLKeys(rP.RootKey, rK, rK.KeyName);
							}
						}
					}
					else
					{
						MessageBox.Show(string.Format(Localization.getString("cHistory_Undo_XML_FileNotFound"), eID.XMLFile, xmlPfad));
					}
				}
				else
				{
					// When the value did not exist before, undo writes the delete marker instead
					// of an old value, so the value is removed again.
					EntryHisData eHI = new EntryHisData();
					if (!eID.ValueExist)
					{
						eHI.NewValue = "[RSW:delword]";
					}
					else
					{
						eHI.NewValue = eID.OldValue;
					}
					eHI.Pfad = eID.Pfad;
					eHI.RootKey = eID.RootKey;
					eHI.ValueName = eID.ValueName;
					eHI.ValueTyp = eID.ValueTyp;
					RegTool regTool1 = new RegTool();
					regTool1.WriteRegTip(eHI);
					MessageBox.Show(Localization.getString("cHistory_Undo_msgBox_text"),
						Localization.getString("cHistory_Undo_msgBox_caption"), MessageBoxButtons.OK);
					// After each registry entry is written back, the whole history record is
					// deleted and the event is raised.
					this.Delete_HistoryEntry();
				}
			}
		}

		/// <summary>
		/// Recursively writes one key from a backup file. Each value is either re-added to the URL
		/// history or written to the registry, then the method recurses into subkeys, and a key
		/// with neither values nor subkeys is still created.
		/// </summary>
		private void WriteXMLKeys(string rootKey, RSWXMLKey rswXMLKey, string keyPfad)
		{
			foreach(RSWXMLValue rV in rswXMLKey.EntryValueList)
			{
				if (rV.Aktion=="HISTORY")
				{
					UrlHistoryWrapperClass uHW=new UrlHistoryWrapperClass();
					uHW.AddHistoryEntry(string.Format("file:///{0}",rV.ValueData.Replace(@"\", "/")), rV.ValueData, ADDURL_FLAG.ADDURL_ADDTOHISTORYANDCACHE);
				}
				else
				{
					SybeTo rswReg = new SybeTo();
					rswReg.SetPrivileges();
					rswReg.RootRegistryKey=rswReg.GetRootTyp(rootKey);
					rswReg.SubKey=keyPfad;
					// The name "(STANDARD)" stands for the unnamed default value, which is
					// addressed with an empty ValueKey.
					if (rV.ValueName != "(STANDARD)")
					{
						rswReg.ValueKey=rV.ValueName;
					}
					else
					{
						rswReg.ValueKey=string.Empty;
					}
					object data;
					if (rV.ValueTyp==DB_RegValueTyps.REG_MULTI_SZ)
					{
						// Multi-string data is stored as a single string joined by newlines, so
						// "a\nb" is split back into {"a", "b"}.
						data=rV.ValueData.Split(new char[]{'\n'});
					}
					else
					{
						data=rV.ValueData;
					}
					rswReg.SetValue(data, rV.ValueTyp);
				}
			}
			foreach (RSWXMLKey rK in rswXMLKey.EntryKeyList)
			{
				// Nested paths are joined with a backslash: key Run under Software\X becomes
				// Software\X\Run.
				this.WriteXMLKeys(rootKey, rK, string.Format(@"{0}\{1}",keyPfad, rK.KeyName));
			}
			if (rswXMLKey.EntryKeyList.Count==0 && rswXMLKey.EntryValueList.Count==0)
			{
				SybeTo rswReg = new SybeTo();
				rswReg.SetPrivileges();
				rswReg.RootRegistryKey=rswReg.GetRootTyp(rootKey);
				rswReg.SubKey=keyPfad;
				rswReg.SetKey();
			}
		}

		/// <summary>
		/// Does nothing unless History.xml exists in the history folder. Otherwise it deletes the
		/// record's backup file, removes the record from myHistorySet, saves the set to that same
		/// file and notifies subscribers.
		/// </summary>
		private void Delete_HistoryEntry()
		{
			if (File.Exists(MyTools.CheckPfadBackslash(MyVars.HistoryPfad)+"History.xml"))
			{
				// Only the first entry's backup file is checked, in the folder the undo reads it from.
				if ((historyData.EntryDataList.Count > 0) && (historyData.EntryDataList[0].XMLFile.Length != 0))
				{
					string xmlFile = Path.Combine(MyVars.HistoryPfad, historyData.EntryDataList[0].XMLFile.ToUpper().StartsWith("CL_") ? "RSWClean" : "RSWhlxml");
					xmlFile = Path.Combine(xmlFile, historyData.EntryDataList[0].XMLFile);
					if (File.Exists(xmlFile))
					{
						File.Delete(xmlFile);
					}
				}
				myHistorySet.HistoryDataList.Remove(historyData);
				MyHistorySet.SaveFile(myHistorySet, MyTools.CheckPfadBackslash(MyVars.HistoryPfad)+"History.xml");
				this.RaiseHistoryDataSetChange();
			}
		}
		#endregion


		private void RaiseHistoryDataSetChange()
		{
			// The null check means nothing is raised when no handler is attached.
			if (HistoryDataSetChange != null)   
			{
				// call the event 
				HistoryDataSetChange(this, null);
			}
		}
	}
}
