/*
 * Shows one DB_Tip as a bar of collapsible panes, one per registry root type, and writes the
 * user's edits back to the registry with a history record. SetTipp builds the panes, reads current
 * registry values into the tip through RegTool, and subscribes the private handlers to each
 * tipPanel. Those handlers copy edits into TipData[..].TipStatus[..].NewValue and mostly raise
 * TipChange. UpdateChanges later walks every active status, writes what changed, collects one
 * HistoryData, and saves it. The dbTip instance is shared, mutable state: handlers, UpdateChanges
 * (unit scaling) and SetTipp (ActiveReplaceString) all change it in place. TipListREG and
 * TipListADM project the same tip into flat export records.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using rswDatabase;
using sybeTo;

using Divelements.Navisight;
using Divelements.Navisight.Rendering;

namespace ZALLERIA
{
    /// <summary>
    /// The host builds the control around a DB_Tip, subscribes TipChange and HistoryDataSetChange,
    /// and calls UpdateChanges to apply what the user edited. No registry write happens before that
    /// call, except for the delete button handled in DeleteBoxChange.
    /// </summary>
    public class cTipShow : UserControl
    {
        #region Event

        /// <summary>
        /// Raised by UpdateChanges only after a history record has been saved, with the control as
        /// sender and null EventArgs.
        /// </summary>
        public event EventHandler<EventArgs> HistoryDataSetChange;
        /// <summary>
        /// Raised with a rswTippDB.SetPanelChange as the sender and null EventArgs. The edit
        /// handlers set isChange to true, and UpdateChanges sets it to false after a save.
        /// </summary>
        public event EventHandler TipChange;

        #endregion

        #region Eigenschaften

        /// <summary>
        /// The same instance the handlers and UpdateChanges mutate, so callers see pending NewValue
        /// edits and any unit scaling already applied.
        /// </summary>
        public DB_Tip DBTip
        {
            get { return dbTip; }
        }

        /// <summary>
        /// Write-only. The stored scheme is applied to the existing bar at once, and the bar and
        /// its children are repainted. The cast needs the bar's renderer to be a WindowsXPRenderer;
        /// otherwise it throws InvalidCastException. tipPanelGroup exists here because both
        /// constructors call SetTipp.
        /// </summary>
        public Divelements.Navisight.Rendering.WindowsXPColorScheme SetColorScheme
        {
            set
            {
                Divelements.Navisight.Rendering.WindowsXPRenderer rend = 
                    (Divelements.Navisight.Rendering.WindowsXPRenderer)tipPanelGroup.Renderer;
                colorScheme = value;
                rend.ColorScheme = colorScheme;
                tipPanelGroup.Invalidate(true);
            }
        }

        /// <summary>
        /// Flattens the tip into one TipList_DataREG per active status, taking the path and
        /// registry location from the status and the value name and type from its TipData entry. It
        /// returns null rather than an empty record when no status is active, so callers must
        /// handle null.
        /// </summary>
        public Tip_ListREG TipListREG
        {
            get
            {
                Tip_ListREG tREG = new Tip_ListREG();
                tREG.Header = dbTip.Header;
                tREG.TipID = dbTip.TipID;
                tREG.Description = dbTip.Description;
                tREG.Systeme = dbTip.Systeme;

                // TipStatus is a dictionary keyed by int. Each TipData entry may have several
                // statuses, and each one is exported separately.
                for (int i = 0; i < dbTip.TipData.Count; i++)
                {
                    foreach (KeyValuePair<int, DB_TipStatus> item in dbTip.TipData[i].TipStatus)
                    {
                        // Inactive statuses, meaning group boxes the user switched off in
                        // GroupBoxActivatedChange, are left out of the export.
                        if (item.Value.IsActive)
                        {
                            TipList_DataREG tlData = new TipList_DataREG();
                            tlData.Pfad = dbTip.TipData[i].TipStatus[item.Key].Pfad;
                            tlData.RootKey = dbTip.TipData[i].RootKey;
                            tlData.RegPath = dbTip.TipData[i].TipStatus[item.Key].RegPath;
                            tlData.ValueName = dbTip.TipData[i].ValueName;
                            tlData.ValueTyp = dbTip.TipData[i].ValueTyp;
                            tlData.NewValue = dbTip.TipData[i].TipStatus[item.Key].NewValue;
                            // A value with a unit is shown divided by Entry: stored as UpdateChanges writes it.
                            long wert, einheit;
                            // Only the copied string in tlData is scaled; dbTip keeps the shown
                            // value. An empty or non-numeric Entry fails TryParse, so the value is
                            // exported unchanged. Example: NumberBox, NewValue "5", Entry "1024"
                            // exports "5120".
                            if (dbTip.TipData[i].InputTyp == (int)Eingabetyp.NumberBox && long.TryParse(tlData.NewValue, out wert) && long.TryParse(dbTip.TipData[i].Entry, out einheit))
                                tlData.NewValue = Convert.ToString(wert * einheit);
                            tlData.KeyExist = dbTip.TipData[i].TipStatus[item.Key].KeyExist;
                            tREG.TipListData.Add(tlData);
                        }
                    }
                }

                // Null here means "nothing active to export", not an error.
                if (tREG.TipListData.Count == 0)
                    return null;
                else
                    return tREG;
            }
        }

        /// <summary>
        /// Builds an administrative description of the tip with one TipList_DataADM per status.
        /// When CheckVersion is set, a status yields one entry per '#'-separated version instead.
        /// The version text replaces "[Version]" in the TipData template path, and the matching
        /// description part is stored alongside. Example: ReplaceVersion "a#b" gives two entries,
        /// with "[Version]" replaced by "a" and then by "b".
        /// </summary>
        public TipList_ADM TipListADM
        {
            get 
            {
                TipList_ADM tADM = new TipList_ADM();
                tADM.Header = dbTip.Header;
                tADM.Description = DBTip.Description;
                tADM.TipID = dbTip.TipID;
                // Systeme is converted to its option form here, whereas TipListREG passes the
                // Systeme object itself.
                tADM.Systeme = dbTip.Systeme.GetBSOptions();
                tADM.GroupName = dbTip.GroupName;

                for (int i = 0; i < dbTip.TipData.Count; i++)
                {
                    foreach (KeyValuePair<int, DB_TipStatus> item in dbTip.TipData[i].TipStatus)
                    {
                        // count and x are reset for every status, so each status gets its own full
                        // pass over the versions.
                        int count = 0;
                        int x = 0;

                        // Empty arrays keep the non-version path compilable. They are never
                        // indexed there, because that branch reads the status Pfad instead.
                        string[] replaceString = new string[0];
                        string[] descString = new string[0];
                        // ReplaceVersion and DescriptionVersion are paired by index, so
                        // DescriptionVersion is expected to split into at least as many parts as
                        // ReplaceVersion. Otherwise descString[x] throws.
                        if (dbTip.CheckVersion)
                        {
                            replaceString = dbTip.ReplaceVersion.Split('#');
                            descString = dbTip.DescriptionVersion.Split('#');
                            count = replaceString.Length;
                        }

                        // A do-while rather than a while, so that with CheckVersion off (count 0)
                        // exactly one entry is still produced per status.
                        do
                        {
                            TipList_DataADM tlData = new TipList_DataADM();
                            tlData.RootKey = dbTip.TipData[i].RootKey;
                            string pfad;
                            if (dbTip.CheckVersion)
                            {
                                // The version case starts from the TipData template path, not the
                                // status path, because the status path already has one version
                                // substituted in.
                                pfad = dbTip.TipData[i].Pfad;
                                pfad = pfad.Replace("[Version]", replaceString[x]);
                                tlData.VersionDescrition = descString[x];
                            }
                            else
                            {
                                pfad = dbTip.TipData[i].TipStatus[item.Key].Pfad;
                                tlData.VersionDescrition = string.Empty;
                            }
                            tlData.Pfad = pfad;
                            tlData.InputTyp = dbTip.TipData[i].InputTyp;
                            tlData.Min = dbTip.TipData[i].Min;
                            tlData.Max = dbTip.TipData[i].Max;
                            tlData.DefaultValue = dbTip.TipData[i].DefaultValue;
                            tlData.ValueName = dbTip.TipData[i].ValueName;
                            tlData.ValueTyp = dbTip.TipData[i].ValueTyp;
                            tlData.Show_ValueName = dbTip.TipData[i].Show_ValueName;
                            tlData.Entry = dbTip.TipData[i].Entry;
                            tlData.Show_Entry = dbTip.TipData[i].Show_Entry;

                            tADM.addTipListData(tlData);
                            // The loop stops when x reaches count. Example: three versions give x
                            // = 0, 1, 2.
                            x++;
                        } while (count > x);
                    }
                }
                return tADM;
            }
        }

        #endregion

        #region Instanzvariablen

        /// <summary>
        /// Owns imageList1 and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Holds the seven root-type icons. SetTipp takes the icon for each pane by the pane index
        /// x, so the image order must match tipPanelTypen.sTyp.
        /// </summary>
        private ImageList imageList1;
        private DB_Tip dbTip;
        /// <summary>
        /// Created once by the first SetTipp and reused afterwards, with its children cleared on
        /// each rebuild. Handlers pass it to TipChange subscribers.
        /// </summary>
        private ExplorerBar tipPanelGroup;
        /// <summary>
        /// Recreated on every SetTipp while CheckVersion is set. It holds the version description
        /// and selector.
        /// </summary>
        private ExplorerBarPane tipVersion;
        /// <summary>
        /// Recreated on every SetTipp when the tip is not suitable for the current OS number.
        /// </summary>
        private ExplorerBarPane tipOSInfo;

        private Label lbHeader = new Label();
        /// <summary>
        /// Applied only when SetTipp first creates tipPanelGroup. Later changes must go through
        /// SetColorScheme.
        /// </summary>
        WindowsXPColorScheme colorScheme = WindowsXPColorScheme.Blue;

        #endregion

        #region Konstruktor

        /// <summary>
        /// InitializeComponent must run before SetTipp, because SetTipp reads icons from
        /// imageList1.
        /// </summary>
        public cTipShow(DB_Tip dbTip)
            : base()
        {
            InitializeComponent();
            this.dbTip = dbTip;

            SetTipp();
        }

        /// <summary>
        /// colorScheme is assigned before SetTipp so the newly created bar is rendered with it from
        /// the start.
        /// </summary>
        public cTipShow(DB_Tip dbTip, WindowsXPColorScheme colorScheme)
            : base()
        {
            InitializeComponent();
            this.dbTip = dbTip;
            this.colorScheme = colorScheme;

            SetTipp();
        }

#endregion Konstruktor

        #region Komponenten-Designer

        /// <summary>
        /// Disposes the designer container (and so imageList1) only on explicit disposal, then lets
        /// the base class dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads the icon strip from the resources and names its seven slots. It also wires Resize,
        /// which keeps tipPanelGroup filling the control below the header.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cTipShow));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "HKCR.gif");
            this.imageList1.Images.SetKeyName(1, "HKU.gif");
            this.imageList1.Images.SetKeyName(2, "HKCU.gif");
            this.imageList1.Images.SetKeyName(3, "HKLM.gif");
            this.imageList1.Images.SetKeyName(4, "HKCU-Policy.gif");
            this.imageList1.Images.SetKeyName(5, "HKLM-Policy.gif");
            this.imageList1.Images.SetKeyName(6, "HKCR.gif");
            // 
            // cTipShow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Name = "cTipShow";
            this.Size = new System.Drawing.Size(405, 457);
            this.Resize += new System.EventHandler(this.cTipShow_Resize);
            this.ResumeLayout(false);
        }

        #endregion

        #region public Methoden

        /// <summary>
        /// Applies every pending edit. For each active status with KeyRights, a value is written
        /// when it differs from OldValue, when deleteTip is set, when IsChange is flagged, or when
        /// the key does not exist yet. List inputs are written by SaveKeyList, SaveValueList or
        /// DeleteUninstall; all other inputs are written or deleted through RegTool. Every write
        /// adds entries to one HistoryData, which is saved once at the end. reloadTipp rebuilds the
        /// panes so they show the registry as it now is.
        /// </summary>
        public void UpdateChanges(bool deleteTip, bool reloadTipp)
        {
            int i;
            // Collects entries from all statuses and from the list helpers. It is saved only if
            // isWriteToReg ends up true.
            HistoryData myHisData = new HistoryData();
            
            // Event in den Verteiler stellen
            EventHandler<EventArgs> tEvent = HistoryDataSetChange;

            // Set by every branch that touched the registry, including the list branches. It
            // decides whether the history is saved and HistoryDataSetChange raised.
            bool isWriteToReg = false;
            
            for (i = 0; i < dbTip.TipData.Count; i++)
            {
                foreach (KeyValuePair<int, DB_TipStatus> item in dbTip.TipData[i].TipStatus)
                {
                    // Both flags are needed. An active status without KeyRights is skipped and the
                    // user gets one message per such status (the else branch below).
                    if (item.Value.IsActive && item.Value.KeyRights)
                    {
                        if (!dbTip.TipData[i].TipStatus[item.Key].NewValue.Equals(dbTip.TipData[i].TipStatus[item.Key].OldValue)
                            || deleteTip 
                            || dbTip.TipData[i].TipStatus[item.Key].IsChange 
                            || !item.Value.KeyExist)
                        {

                            // Only the confirmed-delete and plain-write branches set this. The
                            // list branches leave it false because their helpers add their own
                            // history entries, so the generic entry below is skipped for them by
                            // the continue.
                            bool isChange = false;

                            // 3 -> Werte mit Einheit muss umgerechnet werden
                            if (dbTip.TipData[i].InputTyp == (int)Eingabetyp.NumberBox && dbTip.TipData[i].Entry.Length > 0)
                            {
                                // Scaling happens only for NumberBox with a non-empty Entry. See
                                // the existing note below for what happens when either text does
                                // not parse.
                                long wert;
                                long einheit;
                                if (long.TryParse(dbTip.TipData[i].TipStatus[item.Key].NewValue, out wert) 
                                    && long.TryParse(dbTip.TipData[i].Entry, out einheit))
                                {
                                    // A value with a unit is stored scaled. NewValue "5" with
                                    // Entry "60" becomes "300". NewValue and OldValue (shown divided
                                    // by Entry) are overwritten in place, so the history below records
                                    // the scaled numbers. If either
                                    // text does not parse as a long, for example because it has a
                                    // decimal separator, the value is left as it is.
                                    dbTip.TipData[i].TipStatus[item.Key].NewValue = Convert.ToString(wert * einheit);
                                    // OldValue is scaled separately. If it does not parse as a
                                    // long (for example, if it is empty), it stays as it is while
                                    // NewValue is scaled.
                                    if (long.TryParse(dbTip.TipData[i].TipStatus[item.Key].OldValue, out wert))
                                        dbTip.TipData[i].TipStatus[item.Key].OldValue = Convert.ToString(wert * einheit);
                                }
                            }
                            // List inputs are checked before deleteTip. With deleteTip they are
                            // still saved through the list helpers, not deleted. The ValueName
                            // marker selects the helper: KONTEXTMENU and KEYLIST both use
                            // SaveKeyList.
                            if (dbTip.TipData[i].InputTyp == (int)Eingabetyp.colDetailList)
                            {
                                if (dbTip.TipData[i].ValueName == "[RSW:KONTEXTMENU]")
                                {
                                    SaveKeyList(dbTip.TipData[i].TipStatus[item.Key].KeyList,
                                    dbTip.TipData[i].RootKey, dbTip.TipData[i].TipStatus[item.Key].Pfad,
                                    myHisData);
                                }
                                else if (dbTip.TipData[i].ValueName == "[RSW:VALUELIST]")
                                {
                                    SaveValueList(dbTip.TipData[i].TipStatus[item.Key].ValueList,
                                        dbTip.TipData[i].RootKey, dbTip.TipData[i].TipStatus[item.Key].Pfad,
                                        myHisData);
                                }
                                else if (dbTip.TipData[i].ValueName == "[RSW:KEYLIST]")
                                {
                                    SaveKeyList(dbTip.TipData[i].TipStatus[item.Key].KeyList,
                                    dbTip.TipData[i].RootKey, dbTip.TipData[i].TipStatus[item.Key].Pfad,
                                    myHisData);
                                }
                                else if (dbTip.TipData[i].ValueName == "[RSW:UNINST]")
                                {
                                    DeleteUninstall(dbTip.TipData[i].TipStatus[item.Key].KeyList,
                                    dbTip.TipData[i].RootKey, dbTip.TipData[i].TipStatus[item.Key].Pfad,
                                    myHisData);
                                }
                                // Set even when ValueName matches none of the four markers, so a
                                // history record with no entries from this status can still be
                                // saved.
                                isWriteToReg = true;
                            }
                            else if (dbTip.TipData[i].InputTyp == (int)Eingabetyp.MultiStatusBox)
                            {
                                // A MultiStatusBox is stored as a set of values under one key, so
                                // it is written value by value by SaveValueList.
                                SaveValueList(dbTip.TipData[i].TipStatus[item.Key].ValueList,
                                dbTip.TipData[i].RootKey, dbTip.TipData[i].TipStatus[item.Key].Pfad,
                                myHisData);
                                isWriteToReg = true;
                            }
                            else if (deleteTip)
                            {
                                // Each status to delete is confirmed separately. On "No", nothing
                                // is written and isChange stays false, so no history entry is
                                // added for it.
                                DialogResult result = MessageBox.Show(string.Format(Localization.getString("cTipShow_DeleteEntry_Info"),
                                                                                    dbTip.TipData[i].TipStatus[item.Key].RegFullPath),
                                                                          Localization.getString("cTipShow_DeleteEntry"),
                                                                          MessageBoxButtons.YesNo,
                                                                          MessageBoxIcon.Exclamation);
                                if (result == DialogResult.Yes)
                                {
                                    RegTool regTip = new RegTool();
                                    regTip.DeleteRegTip(dbTip.TipData[i], item.Key);
                                    isChange = true;
                                    isWriteToReg = true;
                                }
                            }
                            else
                            {
                                // A plain write of the (possibly scaled) NewValue. OldValue is not
                                // set here; it only matters for the history entry built below.
                                EntryHisData tempEntries = new EntryHisData();
                                tempEntries.NewValue = dbTip.TipData[i].TipStatus[item.Key].NewValue;
                                tempEntries.Pfad = dbTip.TipData[i].TipStatus[item.Key].Pfad;
                                tempEntries.RootKey = dbTip.TipData[i].RootKey;
                                tempEntries.ValueName = dbTip.TipData[i].ValueName;
                                tempEntries.ValueTyp = dbTip.TipData[i].ValueTyp;

                                RegTool regTip = new RegTool();
                                regTip.WriteRegTip(tempEntries);
                                isChange = true;
                                isWriteToReg = true;
                            }

                            // wurde nichts geändert?
                            if (!isChange)
                                continue;

                            // History hinzufügen
                            EntryHisData myEntry = new EntryHisData();
                            // Pfad is the per-status Pfad that was written above ([SID] and
                            // [Version] replaced).
                            myEntry.ValueTyp = dbTip.TipData[i].ValueTyp;
                            myEntry.Pfad = dbTip.TipData[i].TipStatus[item.Key].Pfad;
                            // Deletions are recorded with a marker instead of a value:
                            // "[RSW:delkey]" when the entry has no value name (the whole key),
                            // "[RSW:delword]" for a named value.
                            if (deleteTip)
                            {
                                if (dbTip.TipData[i].ValueName.Length == 0)
                                    myEntry.NewValue = "[RSW:delkey]";
                                else
                                    myEntry.NewValue = "[RSW:delword]";
                            }
                            else
                                myEntry.NewValue = dbTip.TipData[i].TipStatus[item.Key].NewValue;
                            // OldValue is kept only when the key existed before, and ValueExist
                            // records which case applied.
                            if (dbTip.TipData[i].TipStatus[item.Key].KeyExist)
                            {
                                myEntry.OldValue = dbTip.TipData[i].TipStatus[item.Key].OldValue;
                                myEntry.ValueExist = true;
                            }
                            else
                            {
                                myEntry.OldValue = string.Empty;
                                myEntry.ValueExist = false;
                            }
                            myEntry.RootKey = dbTip.TipData[i].RootKey;
                            myEntry.ValueName = dbTip.TipData[i].ValueName;
                            myHisData.EntryDataList.Add(myEntry);
                        }
                    }
                    else if (!item.Value.KeyRights && item.Value.IsActive)
                    {
                        MessageBox.Show(Localization.getString("cTipShow_NoRights"));
                    }
                }
            }
            // Date and ComputerName are set once for the whole record. RegTip is false for INI
            // tips, so the history keeps apart registry tips and INI tips.
            if (isWriteToReg)
            {
                myHisData.Date = DateTime.Now;
                myHisData.ComputerName = SystemInformation.ComputerName;
                myHisData.Header = dbTip.Header;
                if (dbTip.INI)
                    myHisData.RegTip = false;
                else
                    myHisData.RegTip = true;
                myHisData.TipID = dbTip.TipID;
                MyTools.SaveHistory(myHisData);
                // HistoryDataSetChange is raised with null EventArgs and only when a subscriber
                // was present at the start of the method.
                if (tEvent != null)
                    HistoryDataSetChange(this, null);
            }
            // Raised with isChange false on every call, even when nothing was written, so the host
            // can clear its "modified" state.
            if (TipChange != null)
            {
                rswTippDB.SetPanelChange myArgs =
                    new rswTippDB.SetPanelChange();

                myArgs.tipPanelGroup = tipPanelGroup;
                myArgs.isChange = false;

                TipChange(myArgs, null);
            }

            // The rebuild rereads the registry into dbTip. Without it, OldValue would still hold
            // the pre-save values and the next save would compare against stale data.
            if (reloadTipp)
                SetTipp();
            
        }

        /// <summary>
        /// Writes a tree of keys recursively. Example: pfad "Software\X" and KeyName "Y" give
        /// "Software\X\Y", and the subkeys of Y are handled with that as their parent path. A key
        /// marked IsDelete is removed with one "[RSW:delkey]" write, and its whole subtree is
        /// logged through AddRegTreeToHistory. A deleted key with no values anywhere in its tree
        /// therefore adds no history entry.
        /// </summary>
        private void SaveKeyList(Dictionary<string, DB_KeyList> dbKeyList, string rootKey, string pfad, HistoryData myHisData)
        {
            foreach (KeyValuePair<string, DB_KeyList> item in dbKeyList)
            {
                string keyName = pfad + "\\" + item.Value.KeyName;
                if (item.Value.IsDelete)
                {
                    EntryHisData tempEntries = new EntryHisData();
                    tempEntries.NewValue = "[RSW:delkey]";
                    tempEntries.Pfad = keyName;
                    tempEntries.RootKey = rootKey;
                    tempEntries.ValueName = string.Empty;

                    RegTool regTip = new RegTool();
                    regTip.WriteRegTip(tempEntries);
                    // Baum durchgehen und history schreiben
                    AddRegTreeToHistory(item.Value, rootKey, pfad, myHisData);
                }
                else
                {
                    foreach (KeyValuePair<string, DB_ValueList> item2 in item.Value.ValueList)
                    {
                        // A value is written when it changed, or when its key is newly created
                        // (IsChange without KeyExist). In that second case every value of the new
                        // key is written, whether or not the value itself was edited.
                        if (item2.Value.IsChange || (item.Value.IsChange && !item.Value.KeyExist))
                        {
                            EntryHisData tempEntries = new EntryHisData();
                            tempEntries.NewValue = item2.Value.ValueData;
                            if (item2.Value.KeyExist)
                            {
                                tempEntries.OldValue = item2.Value.ValueDataOld;
                                tempEntries.ValueExist = true;
                            }
                            else
                            {
                                tempEntries.OldValue = string.Empty;
                                tempEntries.ValueExist = false;
                            }
                            tempEntries.Pfad = keyName;
                            tempEntries.RootKey = rootKey;
                            tempEntries.ValueName = item2.Value.ValueName;
                            tempEntries.ValueTyp = item2.Value.DatenTyp;

                            RegTool regTip = new RegTool();
                            regTip.WriteRegTip(tempEntries);

                            // History schreiben
                            myHisData.EntryDataList.Add(tempEntries);
                        }
                    }
                    // Recursion happens only for keys that are not deleted. A deleted key's
                    // subkeys are covered by its single delkey write.
                    if (item.Value.KeyList.Count > 0)
                    {
                        SaveKeyList(item.Value.KeyList, rootKey, keyName, myHisData);
                    }
                }
            }
        }

        /// <summary>
        /// Writes only entries flagged IsChange. A deleted value is passed to WriteRegTip with
        /// "[RSW:delword]" as its NewValue. That marker also becomes the NewValue in history, while
        /// OldValue keeps the value that was there before.
        /// </summary>
        private void SaveValueList(Dictionary<string, DB_ValueList> dbValueList, string rootKey, string pfad, HistoryData myHisData)
        {
            foreach (KeyValuePair<string, DB_ValueList> item2 in dbValueList)
            {
                if (item2.Value.IsChange)
                {
                    EntryHisData tempEntries = new EntryHisData();
                    if (item2.Value.IsDelete)
                        tempEntries.NewValue = "[RSW:delword]";
                    else
                        tempEntries.NewValue = item2.Value.ValueData;
                    if (item2.Value.KeyExist)
                    {
                        tempEntries.OldValue = item2.Value.ValueDataOld;
                        tempEntries.ValueExist = true;
                    }
                    else
                    {
                        tempEntries.OldValue = string.Empty;
                        tempEntries.ValueExist = false;
                    }
                    tempEntries.Pfad = pfad;
                    tempEntries.RootKey = rootKey;
                    tempEntries.ValueName = item2.Value.ValueName;
                    tempEntries.ValueTyp = item2.Value.DatenTyp;

                    RegTool regTip = new RegTool();
                    regTip.WriteRegTip(tempEntries);

                    // History schreiben
                    myHisData.EntryDataList.Add(tempEntries);
                }
            }
        }

        /// <summary>
        /// This removes each uninstall key still ticked (IsChange), together with its subtree. The removed
        /// paths are listed in a separate XML file under the history folder, and the history only
        /// gets an entry naming that file.
        /// </summary>
        private void DeleteUninstall(Dictionary<string,
                                     DB_KeyList> dbKeyList,
                                     string rootKey, string pfad,
                                     HistoryData myHisData)
        {
            // The file name is the save time to the second in "yyyyMMdd-HHmmss" form, prefixed
            // "hl_", inside the RSWhlxml folder under the history path.
            DateTime now = DateTime.Now;
            string hlXmlFile = "hl_" + now.ToString("yyyyMMdd-HHmmss") + ".xml";
            string hlXmlPfad = System.IO.Path.Combine(MyVars.HistoryPfad, "RSWhlxml");

            RSWXMLWriter xmlWriter = new RSWXMLWriter(hlXmlPfad, hlXmlFile);
            // The capacity of 1 is only an initial size; the list grows with every path added.
            xmlWriter.XMLKeyList = new List<RSWXMLPfad>(1);
            foreach (KeyValuePair<string, DB_KeyList> item in dbKeyList)
            {
                // A new RSWXMLPfad is created for each key item but is added only if it received a
                // key. Each stored path therefore holds exactly one key.
                RSWXMLPfad xmlPfad = new RSWXMLPfad();
                xmlPfad.RootKey = rootKey;
                if (item.Value.IsChange)
                {
                    RSWXMLKey key = new RSWXMLKey();
                    key.KeyName = pfad + "\\" + item.Value.KeyName;
                    SybeTo reg = new SybeTo();
                    // Privileges are set before the root key is chosen and the subtree is deleted.
                    // A new SybeTo is made for every key.
                    reg.SetPrivileges();
                    // The root name from the tip (for example "HKLM") is turned into the root key
                    // that DeleteSubKeyTree works on.
                    reg.RootRegistryKey = reg.GetRootTyp(rootKey);
                    // Key löschen
                    reg.DeleteSubKeyTree(key);
                    // xmlWriter füllen
                    xmlPfad.EntryKeyList.Add(key);
                }
                if (xmlPfad.EntryKeyList.Count > 0)
                {
                    xmlWriter.XMLKeyList.Add(xmlPfad);
                }
            }
            // The XML file is written even when no key was ticked. In that case it holds an empty
            // list, and the history entry below is still added.
            xmlWriter.WriteXML(xmlWriter);
            // This history entry carries only the XML file name. The deleted paths themselves are
            // listed only in that file.
            EntryHisData hlEntry = new EntryHisData();
            hlEntry.XMLFile = hlXmlFile;
            myHisData.EntryDataList.Add(hlEntry);
        }

        /// <summary>
        /// Logs, without writing to the registry, every value in a key tree about to be deleted.
        /// Each value gets NewValue "[RSW:delkey]" and its old data when it existed. The method
        /// then recurses into the subkeys, building their paths under keyName.
        /// </summary>
        private void AddRegTreeToHistory(DB_KeyList dbKeyList, string rootKey, string pfad, HistoryData myHisData)
        {
            string keyName = pfad + "\\" + dbKeyList.KeyName;

            foreach (KeyValuePair<string, DB_ValueList> item in dbKeyList.ValueList)
            {
                EntryHisData history = new EntryHisData();
                history.NewValue = "[RSW:delkey]";
                if (item.Value.KeyExist)
                {
                    history.OldValue = item.Value.ValueDataOld;
                    history.ValueExist = true;
                }
                else
                {
                    history.OldValue = string.Empty;
                    history.ValueExist = false;
                }
                history.Pfad = keyName;
                history.RootKey = rootKey;
                history.ValueName = item.Value.ValueName;
                history.ValueTyp = item.Value.DatenTyp;

                myHisData.EntryDataList.Add(history);
            }

            foreach (KeyValuePair<string, DB_KeyList> item in dbKeyList.KeyList)
            {
                AddRegTreeToHistory(item.Value,
                                    rootKey,
                                    keyName,
                                    myHisData);
            }
        }

        #endregion

        #region private Methoden

        /// <summary>
        /// Builds or rebuilds the whole view from dbTip. It is called by the constructors, by
        /// UpdateChanges with reloadTipp, by VersionBoxChange and by DeleteBoxChange. On each pass
        /// the current registry state is read into dbTip while the panes are filled, so pending
        /// edits in the UI are replaced by what the registry holds.
        /// </summary>
        private void SetTipp()
        {
            lbHeader.Text = dbTip.Header;
            lbHeader.Dock = DockStyle.Top;
            lbHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            lbHeader.AutoEllipsis = true;
            lbHeader.AutoSize = false;

            // One RegTool instance reads the current registry data into dbTip for every supported
            // input below.
            RegTool regTool = new RegTool();

            this.Controls.Add(lbHeader);

            // On a rebuild the existing bar is emptied and reused, so its size, colour scheme and
            // parent stay as they were.
            if (tipPanelGroup != null)
            {
                tipPanelGroup.Controls.Clear();
            }
            else
            {
                tipPanelGroup = new ExplorerBar();

                tipPanelGroup.SuspendLayout();
                tipPanelGroup.AutoScroll = true;
                tipPanelGroup.AutoScrollMargin = new System.Drawing.Size(8, 8);
                tipPanelGroup.BackColor = System.Drawing.Color.CornflowerBlue;
                tipPanelGroup.Anchor =
                    ((AnchorStyles.Top | AnchorStyles.Left)
                    | AnchorStyles.Right);
                // Places the bar just below the header label. Resize later keeps it sized to the
                // rest of the control.
                tipPanelGroup.Location = new System.Drawing.Point(0, lbHeader.Top + lbHeader.Height);
                tipPanelGroup.Name = "tipPanelGroup";
                tipPanelGroup.Tag = dbTip.TipID.ToString();
                tipPanelGroup.Size = new System.Drawing.Size(224, 384);
                tipPanelGroup.TabIndex = 10;
                Divelements.Navisight.Rendering.WindowsXPRenderer rend =
                    (Divelements.Navisight.Rendering.WindowsXPRenderer)tipPanelGroup.Renderer;
                rend.ColorScheme = colorScheme;
                tipPanelGroup.Invalidate(true);
            }

            int locY;

            // Prüfung auf geeignetes Betriebssystem
            if (!dbTip.Systeme.ISSuitable(MyVars.OSNummer))
            {
                // Vertical start position of the first control inside the pane, below its heading.
                locY = 40;

                tipOSInfo = new ExplorerBarPane();

                tipOSInfo.SuspendLayout();
                tipOSInfo.Anchor =
                    ((AnchorStyles.Top | AnchorStyles.Left)
                    | AnchorStyles.Right);
                tipOSInfo.BackColor = Color.AliceBlue;
                tipOSInfo.Name = "tipOSInfo";
                tipOSInfo.HeaderType = ExplorerBarPaneHeaderType.Heading1;
                tipOSInfo.Text = "Achtung: Tipp ist nicht für Ihr Betriebssystem geeignet!";
                tipOSInfo.ResumeLayout();
                tipOSInfo.Visible = true;

                Label lbOSInfo = new Label();
                lbOSInfo.Location = new Point(10, locY);
                lbOSInfo.Text =
                    "Der aktuelle Tipp ist nicht für Ihr Betriebssystem \"{0}\" freigegeben." +
                    Environment.NewLine + Environment.NewLine +
                    "Es kann aber sein dass dieser eventuell nur nicht für Ihr Betriebssystem getestet wurde und möglicherweise einwandfrei funktioniert. Beachten Sie aber das fehlerhafte Einträge dazu führen können, dass Ihr Betriebssystem nicht mehr startet." + 
                    Environment.NewLine + Environment.NewLine +
                    "Sollten Sie feststellen, dass der Tipp einwandfrei funktioniert, würden wir uns über einen entsprechenden Hinweis (Mail) freuen. Geben Sie hier einfach die Tippnummer \"{1}\" und Ihr Betriebssystem \"{0}\" an.";
                // {0} is filled with the OS version and {1} with the tip ID. The same OS version
                // fills both places where {0} appears.
                lbOSInfo.Text = string.Format(lbOSInfo.Text, MyVars.OSVersion, DBTip.TipID);
                lbOSInfo.AutoEllipsis = true;
                lbOSInfo.AutoSize = false;
                lbOSInfo.Dock = DockStyle.Fill;
                lbOSInfo.BackColor = Color.Transparent;
                lbOSInfo.Width = tipPanelGroup.Width - 50;

                tipOSInfo.Controls.Add(lbOSInfo);

                // The pane height is derived from the label plus room for the heading and margins.
                tipOSInfo.Height = lbOSInfo.Height + 70;

                tipPanelGroup.Controls.Add(tipOSInfo);

                // Location weiterführen aktualisieren
                locY += lbOSInfo.Height + 1;
            }

            if (dbTip.CheckVersion)
            {
                // locY restarts at 40 because this is a separate pane with its own coordinates,
                // not a continuation of the OS pane.
                locY = 40;
                
                string replaceString = string.Empty;

                tipVersion = new ExplorerBarPane();

                tipVersion.SuspendLayout();
                tipVersion.Anchor =
                    ((AnchorStyles.Top | AnchorStyles.Left)
                    | AnchorStyles.Right);
                tipVersion.BackColor = Color.AliceBlue;
                tipVersion.Name = "tipVersion";
                tipVersion.HeaderType = ExplorerBarPaneHeaderType.Heading1;
                tipVersion.Text = Localization.getString("cTipShow_VersionText");
                tipVersion.ResumeLayout();
                tipVersion.Visible = true;
                // Text-Feld
                Label replaceBox = new Label();
                replaceBox.Location = new Point(10, locY);
                replaceBox.Text = Localization.getString("cTipShow_VersionDescription");
                replaceBox.AutoEllipsis = true;
                replaceBox.AutoSize = false;
                replaceBox.BackColor = Color.Transparent;
                replaceBox.Width = tipPanelGroup.Width - 50;

                tipVersion.Controls.Add(replaceBox);

                replaceBox.Anchor =
                    ((AnchorStyles.Top | AnchorStyles.Left)
                    | AnchorStyles.Right);

                tipPanelGroup.Controls.Add(tipVersion);

                // Location weiterführen aktualisieren
                locY += replaceBox.Height + 1;
                
                ComboBox comboReplace = new ComboBox();
                comboReplace.Location = new Point(10, locY);
                comboReplace.Width = tipPanelGroup.Width - 50;
                comboReplace.DropDownStyle = ComboBoxStyle.DropDownList;

                tipVersion.Controls.Add(comboReplace);

                comboReplace.Anchor =
                    ((AnchorStyles.Top | AnchorStyles.Left)
                    | AnchorStyles.Right);

                // Descriptions and replace strings are parallel arrays split on '#'. Index i of
                // one belongs to index i of the other.
                string[] entries = dbTip.DescriptionVersion.Split('#');
                string[] replaces = dbTip.ReplaceVersion.Split('#');

                foreach (string item in entries)
                {
                    comboReplace.Items.Add(item.ToString());
                }
                // With no version chosen yet, versions are probed from last to first. Each one is
                // made active, and the loop stops at the first for which the registry location of
                // TipData[0] exists. Example: "a#b#c" tries c, then b, then a. If none exists, the
                // first version ("a") stays active. This requires at least one TipData entry.
                if (dbTip.ActiveReplaceString == null || dbTip.ActiveReplaceString.Length == 0)
                {
                    // Registry vorbereiten
                    SybeTo reg = new SybeTo();
                    RegTool regTip = new RegTool();
                    reg.SetPrivileges();

                    for (int i = replaces.Length; i > 0; i--)
                    {
                        replaceString = replaces[i - 1];

                        dbTip.ActiveReplaceString = replaceString;
                        // If there are fewer descriptions than replace strings, the probed version
                        // has no combo item. The user is told, and no item is selected for it.
                        if (comboReplace.Items.Count < i)
                            MessageBox.Show("Die Beschreibung für den Versionseintrag ist nicht vorhanden");
                        else
                            comboReplace.SelectedIndex = i - 1;

                        reg.RootRegistryKey = reg.GetRootTyp(dbTip.TipData[0].RootKey);
                        // GetRegPfad builds the path of the first TipData entry with the probed
                        // version substituted. Only that entry decides which version is taken.
                        reg.SubKey = regTip.GetRegPfad(dbTip.TipData[0].Pfad, replaceString);
                        reg.ValueKey = dbTip.TipData[0].ValueName;

                        if (reg.KeyExist())
                            break;
                    }
                }
                else
                {
                    // With a version already active, the matching combo item is selected. If none
                    // matches, the combo stays unselected.
                    for (int i = 0; i < replaces.Length; i++)
                    {
                        if (replaces[i] == dbTip.ActiveReplaceString)
                            comboReplace.SelectedIndex = i;
                    }
                }

                // The handler is attached only after the initial selection. Setting SelectedIndex
                // above therefore does not call VersionBoxChange, which would otherwise start
                // SetTipp again from within SetTipp.
                comboReplace.SelectedIndexChanged += new EventHandler(VersionBoxChange);

                locY+= comboReplace.Height + 1;
            }

            // Reset for this build. Unsupported input types set it below, and then the bar is not
            // added to the control.
            MyVars.ShowTipError = false;

            // Supplies the pane names (sTyp) and their count (MaxPanel). The index x selects the
            // icon and is passed to the tipPanel and to the RegTool read methods.
            tipPanelTypen tTyp = new tipPanelTypen();

            for (int x = 0; x < tTyp.MaxPanel; x++)
            {
                tipPanel tPanel = new tipPanel(tTyp.sTyp[x], x, imageList1.Images[x]);

                bool anyIndex = false;
                bool anyGroupBox = false;
                for (int i = 0; i < dbTip.TipData.Count; i++)
                {
                    // Typ zuweisen
                    if ((tTyp.sTyp[x] == "HKCU" && dbTip.TipData[i].RootKey == "HKCU" && !dbTip.TipData[i].PolicyKey) |
                        (tTyp.sTyp[x] == "HKLM" && dbTip.TipData[i].RootKey == "HKLM" && !dbTip.TipData[i].PolicyKey) |
                        (tTyp.sTyp[x] == "Policy-HKCU" && dbTip.TipData[i].RootKey == "HKCU" && dbTip.TipData[i].PolicyKey) |
                        (tTyp.sTyp[x] == "Policy-HKLM" && dbTip.TipData[i].RootKey == "HKLM" && dbTip.TipData[i].PolicyKey) |
                        (tTyp.sTyp[x] == "HKCR" && dbTip.TipData[i].RootKey == "HKCR") |
                        (tTyp.sTyp[x] == "HKU" && dbTip.TipData[i].RootKey == "HKU"))
                    {
                        // Marks the pane as used so it is added to the bar, even if the entry's
                        // input type was unsupported.
                        anyIndex = true;
                        // Each supported type follows the same order: read the registry into dbTip
                        // first, then build the group box from the data just read, then subscribe
                        // the type's change handler.
                        switch (dbTip.TipData[i].InputTyp)
                        {
                            case (int)Eingabetyp.YesNo:// CheckBox
                                // Must run before AddGroupBox so the box is built from the
                                // registry value just read.
                                regTool.ReadRegTip(dbTip, i, x);
                                if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                    anyGroupBox = true;
                                tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                tPanel.TipCheckBoxChange += TipCheckBoxChange;
                                break;
                            case (int)Eingabetyp.TextBox:// Textfeld
                                regTool.ReadRegTip(dbTip, i, x);
                                if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                    anyGroupBox = true;
                                tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                tPanel.TipTextBoxChange += TipTextBoxChange;
                                break;
                            case (int)Eingabetyp.NumberBox:// Zahlenfeld
                                regTool.ReadRegTip(dbTip, i, x);
                                if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                    anyGroupBox = true;
                                tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                tPanel.TipNumberBoxChange += TipNumberBoxChange;
                                break;
                            case (int)Eingabetyp.ComboBox:// DropDown
                                regTool.ReadRegTip(dbTip, i, x);
                                if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                    anyGroupBox = true;
                                tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                tPanel.ComboBoxChange += ComboBoxChange;
                                break;
                            case (int)Eingabetyp.RadioButtonBox:// RadioButton
                                regTool.ReadRegTip(dbTip, i, x);
                                if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                    anyGroupBox = true;
                                tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                tPanel.RadioButtonBoxChange += RadioButtonBoxChange;
                                break;
                            case (int)Eingabetyp.DriveBox:// Laufwerk
                                regTool.ReadRegTip(dbTip, i, x);
                                if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                    anyGroupBox = true;
                                tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                tPanel.DriveBoxChange += DriveBoxChange;
                                break;
                            case (int)Eingabetyp.ColorBox: // Farbbox
                                regTool.ReadRegTip(dbTip, i, x);
                                if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                    anyGroupBox = true;
                                tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                tPanel.ColorBoxChange += ColorBoxChange;
                                break;
                            // A detail list is told apart by its ValueName marker. KONTEXTMENU
                            // reads a context menu, VALUELIST reads values, and UNINST and KEYLIST
                            // read whole key trees.
                            case (int)Eingabetyp.colDetailList:
                                if (dbTip.TipData[i].ValueName == "[RSW:KONTEXTMENU]" ||
                                    dbTip.TipData[i].ValueName == "[RSW:VALUELIST]")
                                {
                                    if (dbTip.TipData[i].ValueName == "[RSW:KONTEXTMENU]")
                                        regTool.ReadRegKontextmenu(dbTip, i, x);
                                    else if (dbTip.TipData[i].ValueName == "[RSW:VALUELIST]")
                                        regTool.ReadRegValues(dbTip, i, x);
                                    if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                        anyGroupBox = true;
                                    tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                    tPanel.RegListEditChange += RegListEditChange;
                                }
                                else if (dbTip.TipData[i].ValueName == "[RSW:UNINST]" ||
                                         dbTip.TipData[i].ValueName == "[RSW:KEYLIST]")
                                {
                                    regTool.ReadRegKeys(dbTip, i, x, true);
                                    if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                        anyGroupBox = true;
                                    tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                    tPanel.RegListEditChange += RegListEditChange;
                                }
                                else
                                {
                                    MessageBox.Show("Diese Funktion ist nicht implementiert...");
                                    MyVars.ShowTipError = true;
                                }
                                break;
                            // RecordBox comes from DB_InputTyp, not Eingabetyp, and is only
                            // reported as not implemented.
                            case (int)DB_InputTyp.RecordBox:
                                MessageBox.Show("Diese Funktion ist noch nicht implementiert...");
                                MyVars.ShowTipError = true;
                                break;
                            case (int)Eingabetyp.SecurityBox:// Bitmaske
                                regTool.ReadRegTip(dbTip, i, x);
                                if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                    anyGroupBox = true;
                                tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                tPanel.BitMaskeViewChange += BitMaskeViewChange;
                                break;
                            case (int)Eingabetyp.TwoListView:// XY-Listview
                                regTool.ReadRegTip(dbTip, i, x);
                                if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                    anyGroupBox = true;
                                tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                tPanel.TwoListViewChange += TwoListViewChange;
                                break;
                            case (int)Eingabetyp.MultiStatusBox:// Liste
                                // A MultiStatusBox reads a set of values. This matches
                                // UpdateChanges, which writes it with SaveValueList.
                                regTool.ReadRegValues(dbTip, i, x);
                                if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                    anyGroupBox = true;
                                tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                tPanel.MultiStatusBoxChange += MultiStatusBoxChange;
                                break;
                            case 13:
                                MessageBox.Show("Diese Funktion ist noch nicht implementiert...");
                                MyVars.ShowTipError = true;
                                break;
                            case (int)Eingabetyp.delKey:// Löschen
                                // Reads the current value so the delete box can show it. The
                                // delete itself happens at once in DeleteBoxChange.
                                regTool.ReadRegTip(dbTip, i, x);
                                if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                    anyGroupBox = true;
                                tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                tPanel.DeleteBoxChange += DeleteBoxChange;
                                break;
                            case (int)Eingabetyp.MultiTextBox:// Multiline Textfeld
                                regTool.ReadRegTip(dbTip, i, x);
                                if (tPanel.AddGroupBox(dbTip.TipData[i], i))
                                    anyGroupBox = true;
                                tPanel.GroupBoxActivatedChange += GroupBoxActivatedChange;
                                tPanel.MultiTexViewChange += MultiTexViewChange;
                                break;
                            default:
                                // Unknown input types show their number to the user and mark the
                                // build as failed.
                                MessageBox.Show(string.Format(Localization.getString("cTipShow_ErrorNumber"),
                                                              dbTip.TipData[i].InputTyp.ToString()));
                                MyVars.ShowTipError = true;
                                break;
                        }
                    }
                }
                // A pane is added only if at least one entry matched its root type. A locked tip
                // disables the whole bar, not only this pane.
                if (anyIndex)
                {
                    tipPanelGroup.Controls.Add(tPanel.AddTipPanel);
                    if (dbTip.IsLocked)
                        tipPanelGroup.Enabled = false;
                }
                // Set for every pane, including those that were not added to the bar.
                tPanel.SetCollapsed = anyGroupBox;
            }

            // After an unsupported input type the bar is left out, so the user does not see a
            // partly built tip.
            if (!MyVars.ShowTipError)
            {
                this.Controls.Add(tipPanelGroup);
            }
            tipPanelGroup.ResumeLayout(false);
        }
        /// <summary>
        /// Looks up the selected description in DescriptionVersion and takes the replace string at
        /// the same index. If the text is not found, the text itself is used. Example: descriptions
        /// "x#y" and replaces "1#2" with "y" selected gives "2". A rebuild happens only when the
        /// version actually changes.
        /// </summary>
        private void VersionBoxChange(object sender, EventArgs e)
        {
            // Wenn die Replacestring im DropDown gewählt wird
            ComboBox mBox = (ComboBox)sender;

            string[] description = dbTip.DescriptionVersion.Split('#');
            string[] replace = dbTip.ReplaceVersion.Split('#');

            // Ins Array nach dem Text suchen
            int inBox = 0;
            while (inBox < description.Length)
            {
                if (description[inBox] == mBox.SelectedItem.ToString())
                    break;

                inBox++;
            }
            // Wert im ReplaceArray holen
            string repVer;
            if (inBox < description.Length)
                repVer = replace[inBox];
            else
                repVer = mBox.SelectedItem.ToString();

            if (dbTip.ActiveReplaceString != repVer)
            {
                dbTip.ActiveReplaceString = repVer;
                SetTipp();
            }
        }
        /// <summary>
        /// A YesNo entry stores Max when checked and Min when unchecked. Min and Max therefore hold
        /// the two registry values of the switch.
        /// </summary>
        private void TipCheckBoxChange(object sender, EventArgs e)
        {
            CheckBox mBox = (CheckBox)sender;
            rswTippDB.TipNumber tagData = (rswTippDB.TipNumber)mBox.Tag;
            if (mBox.Checked)
                dbTip.TipData[tagData.tipNumber].TipStatus[tagData.panelNr].NewValue =
                        dbTip.TipData[tagData.tipNumber].Max;
            else
                dbTip.TipData[tagData.tipNumber].TipStatus[tagData.panelNr].NewValue =
                        dbTip.TipData[tagData.tipNumber].Min;
            if (TipChange != null)
            {
                rswTippDB.SetPanelChange myArgs = 
                    new rswTippDB.SetPanelChange();

                myArgs.tipPanelGroup = tipPanelGroup;
                myArgs.isChange = true;

                TipChange(myArgs, null);
            }
        }
        /// <summary>
        /// The tag carries the TipData index and the TipStatus key, so each handler writes exactly
        /// the status its control belongs to.
        /// </summary>
        private void TipTextBoxChange(object sender, EventArgs e)
        {
            TextBox mBox = (TextBox)sender;
            rswTippDB.TipNumber tagData = (rswTippDB.TipNumber)mBox.Tag;
            dbTip.TipData[tagData.tipNumber].TipStatus[tagData.panelNr].NewValue =
                mBox.Text;
            if (TipChange != null)
            {
                rswTippDB.SetPanelChange myArgs =
                    new rswTippDB.SetPanelChange();

                myArgs.tipPanelGroup = tipPanelGroup;
                myArgs.isChange = true;

                TipChange(myArgs, null);
            }
        }
        /// <summary>
        /// Stores the number as displayed. UpdateChanges later multiplies it by Entry when the
        /// entry has a unit.
        /// </summary>
        private void TipNumberBoxChange(object sender, EventArgs e)
        {
            NumericUpDown mBox = (NumericUpDown)sender;
            rswTippDB.TipNumber tagData = (rswTippDB.TipNumber)mBox.Tag;
            dbTip.TipData[tagData.tipNumber].TipStatus[tagData.panelNr].NewValue =
                mBox.Value.ToString();
            if (TipChange != null)
            {
                rswTippDB.SetPanelChange myArgs =
                    new rswTippDB.SetPanelChange();

                myArgs.tipPanelGroup = tipPanelGroup;
                myArgs.isChange = true;

                TipChange(myArgs, null);
            }
        }
        /// <summary>
        /// Entry holds the stored values, '#'-separated, in the same order as the combo items. The
        /// selected index picks one of them: Entry "0#1#2" with the second item selected stores
        /// "1". This handler raises no TipChange.
        /// </summary>
        private void ComboBoxChange(object sender, EventArgs e)
        {
            ComboBox mBox = (ComboBox)sender;
            rswTippDB.TipNumber tagData = (rswTippDB.TipNumber)mBox.Tag;
            string[] tempEntries = dbTip.TipData[tagData.tipNumber].Entry.Split('#');

            dbTip.TipData[tagData.tipNumber].TipStatus[tagData.panelNr].NewValue =
                tempEntries[mBox.SelectedIndex];
        }
        /// <summary>
        /// Each radio button's tag carries the value it stands for, and that value becomes
        /// NewValue. No TipChange is raised.
        /// </summary>
        private void RadioButtonBoxChange(object sender, EventArgs e)
        {
            RadioButton mBox = (RadioButton)sender;
            rswTippDB.TipNumber tagData = (rswTippDB.TipNumber)mBox.Tag;
            dbTip.TipData[tagData.tipNumber].TipStatus[tagData.panelNr].NewValue =
                tagData.entry;
        }
        /// <summary>
        /// Stores the drive text as typed, without raising TipChange.
        /// </summary>
        private void DriveBoxChange(object sender, EventArgs e)
        {
            TextBox mBox = (TextBox)sender;
            rswTippDB.TipNumber tagData = (rswTippDB.TipNumber)mBox.Tag;
            dbTip.TipData[tagData.tipNumber].TipStatus[tagData.panelNr].NewValue =
                mBox.Text;
        }
        /// <summary>
        /// Binary values store each channel as hex without padding, for example R=10, G=0, B=255
        /// gives "A 0 FF". Other types store decimals: "10 0 255".
        /// </summary>
        private void ColorBoxChange(object sender, EventArgs e)
        {
            Label mBox = (Label)sender;
            rswTippDB.TipNumber tagData = (rswTippDB.TipNumber)mBox.Tag;
            if (dbTip.TipData[tagData.tipNumber].ValueTyp == (int)Microsoft.Win32.RegistryValueKind.Binary)
            {
                dbTip.TipData[tagData.tipNumber].TipStatus[tagData.panelNr].NewValue =
                mBox.BackColor.R.ToString("X") + " " +
                mBox.BackColor.G.ToString("X") + " " +
                mBox.BackColor.B.ToString("X");
            }
            else
            {
                dbTip.TipData[tagData.tipNumber].TipStatus[tagData.panelNr].NewValue =
                mBox.BackColor.R.ToString() + " " +
                mBox.BackColor.G.ToString() + " " +
                mBox.BackColor.B.ToString();
            }
        }
        /// <summary>
        /// Stores nothing itself; it only tells the host that a key or value list was edited.
        /// </summary>
        private void RegListEditChange(object sender, EventArgs e)
        {
            if (TipChange != null)
            {
                rswTippDB.SetPanelChange myArgs =
                    new rswTippDB.SetPanelChange();

                myArgs.tipPanelGroup = tipPanelGroup;
                myArgs.isChange = true;

                TipChange(myArgs, null);
            }
        }
        /// <summary>
        /// The bit mask control supplies the finished value string through GetBitMaske.
        /// </summary>
        private void BitMaskeViewChange(object sender, EventArgs e)
        {
            cBitMaske mBitMaske = (cBitMaske)sender;
            rswTippDB.TipNumber tagData = (rswTippDB.TipNumber)mBitMaske.Tag;
            dbTip.TipData[tagData.tipNumber].TipStatus[tagData.panelNr].NewValue = mBitMaske.GetBitMaske;

            if (TipChange != null)
            {
                rswTippDB.SetPanelChange myArgs =
                    new rswTippDB.SetPanelChange();

                myArgs.tipPanelGroup = tipPanelGroup;
                myArgs.isChange = true;

                TipChange(myArgs, null);
            }
        }
        /// <summary>
        /// Joins the texts of the selected items, using the entry's Min as the separator. Example:
        /// Min ";" with items "a" and "b" gives "a;b". No items gives an empty string.
        /// </summary>
        private void TwoListViewChange(object sender, EventArgs e)
        {
            ctwoListView twoListView = (ctwoListView)sender;
            rswTippDB.TipNumber tagData = (rswTippDB.TipNumber)twoListView.Tag;
            string entry = string.Empty;
            foreach (ListViewItem item in twoListView.GetSelectedEntry)
            {
                if (entry.Length > 0)
                    entry += dbTip.TipData[tagData.tipNumber].Min;
                entry += item.Text;
            }
            dbTip.TipData[tagData.tipNumber].TipStatus[tagData.panelNr].NewValue = entry;

            if (TipChange != null)
            {
                rswTippDB.SetPanelChange myArgs =
                    new rswTippDB.SetPanelChange();

                myArgs.tipPanelGroup = tipPanelGroup;
                myArgs.isChange = true;

                TipChange(myArgs, null);
            }
        }
        /// <summary>
        /// Reads the sender and tag but stores nothing. It only raises TipChange so the host marks
        /// the tip as changed.
        /// </summary>
        private void MultiStatusBoxChange(object sender, EventArgs e)
        {
            cMultiStatusBox mListBox = (cMultiStatusBox)sender;
            rswTippDB.TipNumber tagData = (rswTippDB.TipNumber)mListBox.Tag;

            if (TipChange != null)
            {
                rswTippDB.SetPanelChange myArgs =
                    new rswTippDB.SetPanelChange();

                myArgs.tipPanelGroup = tipPanelGroup;
                myArgs.isChange = true;

                TipChange(myArgs, null);
            }
        }
        /// <summary>
        /// Deletes the entry in the registry at once, with no confirmation and no history record.
        /// It then rebuilds the view so the panes show the state after the delete.
        /// </summary>
        private void DeleteBoxChange(object sender, EventArgs e)
        {
            Button mBox = (Button)sender;
            rswTippDB.TipNumber tagData = (rswTippDB.TipNumber)mBox.Tag;
            RegTool regTip = new RegTool();
            regTip.DeleteRegTip(dbTip.TipData[tagData.tipNumber], tagData.panelNr);
            SetTipp();
        }
        /// <summary>
        /// Carriage returns are removed so lines are separated by "\n" alone: "a\r\nb" becomes
        /// "a\nb".
        /// </summary>
        private void MultiTexViewChange(object sender, EventArgs e)
        {
            TextBox mBox = (TextBox)sender;
            rswTippDB.TipNumber tagData = (rswTippDB.TipNumber)mBox.Tag;
            dbTip.TipData[tagData.tipNumber].TipStatus[tagData.panelNr].NewValue = mBox.Text.Replace("\r", "");

            if (TipChange != null)
            {
                rswTippDB.SetPanelChange myArgs =
                    new rswTippDB.SetPanelChange();

                myArgs.tipPanelGroup = tipPanelGroup;
                myArgs.isChange = true;

                TipChange(myArgs, null);
            }
        }
        /// <summary>
        /// IsActive is the switch that UpdateChanges and TipListREG check. An unticked group box
        /// keeps its edits, but they are neither written nor exported.
        /// </summary>
        private void GroupBoxActivatedChange(object sender, EventArgs e)
        {
            cCheckGroupBox mBox = (cCheckGroupBox)sender;
            rswTippDB.TipNumber tagData = (rswTippDB.TipNumber)mBox.Tag;
            dbTip.TipData[tagData.tipNumber].TipStatus[tagData.panelNr].IsActive = mBox.IsActive;

        }
        /// <summary>
        /// The bar gets the full width and the height left below the header. Before the first
        /// SetTipp, tipPanelGroup can still be null, which the check guards against.
        /// </summary>
        private void cTipShow_Resize(object sender, EventArgs e)
        {
            if (tipPanelGroup != null)
            {
                tipPanelGroup.Size = new System.Drawing.Size(this.Width, this.Height - lbHeader.Height);
                lbHeader.Width = this.Width;
            }
        }

        #endregion
    }
}
