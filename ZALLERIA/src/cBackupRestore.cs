/*
 * Shows one registry backup set in a grid and either creates a new set or restores or deletes a
 * stored one, depending on a mode fixed at construction. In backup mode the key list is built from
 * the system hive list and shown with the current computer, user and OS. In restore mode a stored
 * set is shown with its saved metadata, and entries whose file is missing from the set's folder
 * are dropped. The start button hands set, path and description to a frmBacResForm hosted in a
 * welteMex.frmDialog, while SaveBackupKeys and RestorBackupKeys do the key-by-key export and
 * import. Stored sets are listed in BackupListe.xml under the backup root; changes to that list
 * are announced through BackupDataSetChange, and progress text through SetSatusBar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;

namespace ZALLERIA {
    public partial class cBackupRestore : UserControl {

        /// <summary>
        /// Carries status-bar text to the host; raised per key during a backup, after it succeeds
        /// or fails, and by DuUpdateGui.
        /// </summary>
        public event EventHandler<MyEventArgs> SetSatusBar;

        /// <summary>
        /// Raised with null event args whenever the stored list in BackupListe.xml has changed:
        /// after a successful save, after a delete, or relayed from the backup dialog form.
        /// </summary>
        public event EventHandler<EventArgs> BackupDataSetChange;

        /// <summary>
        /// Mutable wrapper around a single status message string.
        /// </summary>
        public class MyEventArgs : EventArgs {
            private string msg;

            public MyEventArgs(string msg) {
                this.msg = msg;
            }
            public string Message {
                get { return msg; }
                set { msg = value; }
            }
        }


        sybeTo.BackupData backupData;
        /// <summary>
        /// Replacing the set refreshes the whole view: SetCaption must run first because it fills
        /// txtBackupPfad, the folder CheckFileExist probes. Only then are missing entries pruned
        /// and the grid rebound.
        /// </summary>
        public sybeTo.BackupData BackupData {
            get {
                return backupData;
            }
            set {
                backupData = value;
                SetCaption();
                CheckFileExist();
                // BindingList wraps the given list rather than copying it, so grid edits such as
                // the Backup flag land directly in backupData.KeyDataListe; AllowNew = false hides
                // the grid's empty new-row.
                dgvData.DataSource = new BindingList<sybeTo.KeyData>(backupData.KeyDataListe) { AllowNew = false }; Set_dgvDataColumns();
            }
        }

        IWin32Window _owner;
        /// <summary>
        /// Handed to the welteMex.frmDialog as its owner when the start button is pressed.
        /// </summary>
        public IWin32Window Owner {
            set { _owner = value; }
            get { return _owner; }
        }
        #region priv:

        /// <summary>
        /// True for backup mode, false for restore mode; set only by the constructors and read by
        /// SetCaption and btmStart_Click.
        /// </summary>
        private bool bBackup;

        #endregion

        #region Construktor / dispose:

        /// <summary>
        /// Backup mode with a fresh set: the key list starts empty and is filled from the registry
        /// hive list before the grid is bound. CheckFileExist is not called here, so the start
        /// button stays enabled as SetCaption leaves it.
        /// </summary>
        public cBackupRestore(bool bBackup) {
            InitializeComponent();

            backupData = new sybeTo.BackupData();
            backupData.KeyDataListe = new List<sybeTo.KeyData>();
            this.bBackup = bBackup;
            SetCaption();
            GetBackupKeys();
            dgvData.DataSource = new BindingList<sybeTo.KeyData>(backupData.KeyDataListe) { AllowNew = false }; Set_dgvDataColumns();

        }

        /// <summary>
        /// Restore mode for an existing set: SetCaption fills the path to the set's folder, then
        /// CheckFileExist drops entries without a file there and decides whether the start button
        /// is enabled.
        /// </summary>
        public cBackupRestore(bool bBackup, sybeTo.BackupData backupData) {
            InitializeComponent();
            this.backupData = backupData;
            this.bBackup = bBackup;
            SetCaption();
            CheckFileExist();
            dgvData.DataSource = new BindingList<sybeTo.KeyData>(backupData.KeyDataListe) { AllowNew = false }; Set_dgvDataColumns();
        }

        /// <summary>
        /// Localizes each generated column by its bound property, e.g. a column bound to KeyPfad
        /// gets the header key "cBackupRestore_KeyPfad" and the tooltip key
        /// "cBackupRestore_TT_KeyPfad".
        /// </summary>
        private void Set_dgvDataColumns() {
            for (int i = dgvData.ColumnCount - 1; i >= 0; i--) {
                dgvData.Columns[i].HeaderText = Localization.getString("cBackupRestore_" + dgvData.Columns[i].DataPropertyName);
                dgvData.Columns[i].ToolTipText = Localization.getString("cBackupRestore_TT_" + dgvData.Columns[i].DataPropertyName);
            }
        }

        /// <summary>
        /// Testet ob Datei im Backuppfad vorhanden ist und löscht die Eintrag ggf. in der backupData.KeyDataListe.
        /// </summary>
        private void CheckFileExist() {
            // Walks backwards so RemoveAt does not shift an unvisited entry into the current
            // index. The file name is the part of KeyPfad after the last backslash:
            // "\REGISTRY\MACHINE\SOFTWARE" probes txtBackupPfad + "SOFTWARE"; with no backslash
            // LastIndexOf gives -1, so the whole KeyPfad is used.
            for (int i = backupData.KeyDataListe.Count - 1; i >= 0; i--) {
                if (!File.Exists(
                      txtBackupPfad.Text +
                          backupData.KeyDataListe[i].KeyPfad.Substring(backupData.KeyDataListe[i].KeyPfad.LastIndexOf("\\") + 1))) {
                    backupData.KeyDataListe.RemoveAt(i);
                }
            }
            // An empty list, either from the start or after pruning, leaves nothing to restore, so
            // the start button is disabled.
            if (backupData.KeyDataListe.Count > 0) {
                btmStart.Enabled = true;
            } else {
                btmStart.Enabled = false;
            }
        }
        private void SetCaption() {
            // Backup mode describes the running machine and hides the date, which only exists once
            // a set is saved. The path is the fixed backup root and the description stays editable
            // for the new set.
            if (bBackup) {
                lblCaption.Text = Localization.getString("cBackupRestore_lblCaption_Backup");

                lblDate.Text = Localization.getString("lblDate");
                lblOS.Text = Localization.getString("lblBSName_txt");
                lblPC.Text = Localization.getString("lblPC");
                lblUser.Text = Localization.getString("lblUser");

                lblOS_i.Text = MyVars.OSVersion;
                lblPC_i.Text = SystemInformation.ComputerName;
                lblUser_i.Text = SystemInformation.UserName;
                lblDate.Visible = false;
                lblDate_i.Visible = false;

                lblBackupPfad.Text = Localization.getString("lblBackupRootPfad");
                txtBackupPfad.Text = MyTools.CheckPfadBackslash(MyVars.BackupPfad);
                txtBackupPfad.Enabled = false;

                txtDescription.Enabled = true;

                btmStart.Text = Localization.getString("btmBackup");
                btmDelete.Visible = false;
                btmStart.Enabled = true;
            } else {
                lblCaption.Text = Localization.getString("cBackupRestore_lblCaption_Restore");

                lblDate.Text = Localization.getString("lblDate");
                lblOS.Text = Localization.getString("lblBSName_txt");
                lblPC.Text = Localization.getString("lblPC");
                lblUser.Text = Localization.getString("lblUser");

                // Restore mode shows the metadata stored with the set; the path is the backup root
                // plus the set's own folder, and the description is read-only.
                lblOS_i.Text = backupData.OS;
                lblPC_i.Text = backupData.ComputerName;
                lblUser_i.Text = backupData.UserName;
                lblDate_i.Text = backupData.Date.ToLongDateString();
                lblDate.Visible = true;
                lblDate_i.Visible = true;


                txtDescription.Text = backupData.Description;
                txtDescription.Enabled = false;

                lblBackupPfad.Text = Localization.getString("lblBackupPfad");
                txtBackupPfad.Text = MyTools.CheckPfadBackslash(MyVars.BackupPfad) + backupData.Folder;
                txtBackupPfad.Enabled = false;

                btmStart.Text = Localization.getString("btmRestore");
                btmDelete.Text = Localization.getString("btmDelete");
                btmDelete.Visible = true;
            }
        }

        /// <summary>
        /// Re-raises a received message as a new MyEventArgs with this control as the sender, so
        /// the host sees the control rather than the original source.
        /// </summary>
        private void DuUpdateGui(object sender, MyEventArgs e) {
            if (SetSatusBar != null) {
                MyEventArgs formEvent = new MyEventArgs(e.Message);
                SetSatusBar(this, formEvent);
            }
        }

        private void btmStart_Click(object sender, EventArgs e) {
            // Disabled before the dialog opens, so a second click cannot start another run while
            // this one is shown.
            btmStart.Enabled = false;
            welteMex.frmDialog sc = new welteMex.frmDialog();
            sc.Owner = Owner;
            if (bBackup) {
                MyVars.log.Debug("--> Starte Backup");
                frmBacResForm br = new frmBacResForm(true);
                // Only the backup path subscribes to the form's change event, since only creating
                // a set adds to the stored list.
                br.BackupDataSetChange += new EventHandler<EventArgs>(br_BackupDataSetChange);
                br.BackupData = backupData;
                br.BackupPfad = txtBackupPfad.Text;
                br.Description = txtDescription.Text;
                sc.WindowTitle = "Sicherung";
                sc.Title = "Registrysicherung erstellen";
                sc.Content = "Erstellt eine Sicherung der Registry und deren Einstellungen in Sicherungsdateien um sie später wieder herstellen zu können.";
                sc.MainIcon = welteMex.VDialogIcon.Question;
                sc.LockSystem = false;
                sc.DialogForm = br;
                sc.Show();
            } else {
                frmBacResForm br = new frmBacResForm(false);
                br.BackupData = backupData;
                br.BackupPfad = txtBackupPfad.Text;
                br.Description = txtDescription.Text;
                sc.WindowTitle = "Wiederherstellen";
                sc.Title = "Registrysicherung wieder herstellen";
                sc.Content = "Die Sicherung der Registry wird wieder zurückgeschrieben.";
                sc.MainIcon = welteMex.VDialogIcon.Question;
                sc.LockSystem = true;
                sc.DialogForm = br;
                sc.Show();
            }
        }
        /// <summary>
        /// Relays the dialog form's notification to this control's own subscribers, with null event
        /// args.
        /// </summary>
        void br_BackupDataSetChange(object sender, EventArgs e) {
            if (BackupDataSetChange != null) {
                BackupDataSetChange(this, null);
            }
        }

        #endregion

        #region private Methods

        /// <summary>
        /// Reads HKLM\SYSTEM\CurrentControlSet\Control\hivelist, where each value name is a loaded
        /// hive and its data the hive's file. Values with empty data are skipped, as are hives for
        /// which GetBackupKeyInfo returns null; all others are appended to backupData.KeyDataListe.
        /// SetPrivileges is called before the key is opened.
        /// </summary>
        private void GetBackupKeys() {
            RegistryKey rkHiveKeyList;
            String[] saHiveNames;
            string hiveName;                    //   "\??\C:\WINDOWS\system32\config\default"
            sybeTo.SybeTo myrk = new sybeTo.SybeTo();
            myrk.ShowError = true;
            myrk.SetPrivileges();
            myrk.RootRegistryKey = Registry.LocalMachine;
            myrk.SubKey = @"SYSTEM\CurrentControlSet\Control\hivelist";
            rkHiveKeyList = myrk.KeyList();
            saHiveNames = rkHiveKeyList.GetValueNames();
            for (int i = 0; i < saHiveNames.Length; ++i) {
                sybeTo.KeyData d = new sybeTo.KeyData();
                hiveName = rkHiveKeyList.GetValue(saHiveNames[i]).ToString();
                if (hiveName.Length > 0) {
                    d = myrk.GetBackupKeyInfo(saHiveNames[i], hiveName);
                    if (d != null) {
                        backupData.KeyDataListe.Add(d);
                    }
                }
            }
        }
        /// <summary>
        /// setzt die Backupdaten in backupData
        /// </summary>
        private void SaveBackupKeys() {
            string myBackupPfad;
            sybeTo.SybeTo myrk = new sybeTo.SybeTo();
            bool bOk = false;
            try {
                // Any failure creating the root or the set folder is shown and rethrown, so
                // nothing below runs and myBackupPfad is always assigned when the loop starts.
                if (!Directory.Exists(txtBackupPfad.Text)) {
                    Directory.CreateDirectory(txtBackupPfad.Text);
                }
                DateTime d = DateTime.Now;
                backupData.Description = txtDescription.Text;
                backupData.ComputerName = SystemInformation.ComputerName;
                backupData.UserName = SystemInformation.UserName;
                backupData.Date = d;
                backupData.OS = MyVars.OSVersion;
                // Each set gets its own folder named computer name, backslash, timestamp as
                // yyyyMMdd-HHmmss, backslash; the same timestamp is stored in Date, so folder and
                // record agree.
                backupData.Folder = SystemInformation.ComputerName + @"\" +
                                     d.ToString("yyyyMMdd-HHmmss") + @"\";
                myBackupPfad = txtBackupPfad.Text + backupData.Folder;
                if (!Directory.Exists(myBackupPfad)) {
                    Directory.CreateDirectory(myBackupPfad);
                }
            } catch (Exception fe) {
                MessageBox.Show(string.Format(Localization.getString("cBackupRestore_Error_Folder"), txtBackupPfad.Text, fe.Message));
                throw;
            }
            myrk.ShowError = true;
            myrk.SetPrivileges();
            myrk.BackupFormat = sybeTo.SybeTo.iFlags.ExportRegistryFormat5;
            myrk.BackupPfad = myBackupPfad;

            // Only entries flagged Backup are exported; the first failure shows a message and
            // stops the loop. bOk starts false, so a list with no flagged entry also counts as a
            // failure.
            for (int i = 0; i < backupData.KeyDataListe.Count; i++) {
                if (backupData.KeyDataListe[i].Backup) {
                    myrk.KeyData = backupData.KeyDataListe[i];
                    if (SetSatusBar != null) {
                        MyEventArgs formEvent = new MyEventArgs(
                            string.Format(Localization.getString("stInfoText_cBackupRestore"), backupData.KeyDataListe[i].KeyPfad));
                        SetSatusBar(this, formEvent);
                    }
                    if (myrk.BackupKey()) {
                        //Lief alles OK, also Rückgabe speichern
                        bOk = true;
                        // The entry is replaced by the KeyData held by the exporter after
                        // BackupKey, so what it reports back is saved with the set.
                        backupData.KeyDataListe[i] = myrk.KeyData;
                    } else {
                        //Irgendwas ist schief gegangen, also braucht's auch keine Daten
                        bOk = false;
                        MessageBox.Show(string.Format(Localization.getString("cBackupRestore_Error_BackupRegistry"), backupData.KeyDataListe[i].KeyPfad));
                        break;
                    }
                }
            }
            // On success the set is appended to BackupListe.xml in the root, or a new list holding
            // just this set is written if the file does not exist yet.
            if (bOk) {
                string myBackupDatenPfad;

                myBackupDatenPfad = txtBackupPfad.Text + @"BackupListe.xml";
                if (File.Exists(txtBackupPfad.Text + @"BackupListe.xml")) {
                    // An unreadable list (ReadFile shows the error and returns null) is left as it is.
                    MyBackupSet myBD = MyBackupSet.ReadFile(txtBackupPfad.Text + @"BackupListe.xml");
                    if (myBD != null) {
                        myBD.BackupDataListe.Add(backupData);
                        MyBackupSet.SaveFile(myBD, myBackupDatenPfad);
                    }
                } else {
                    MyBackupSet myBD = new MyBackupSet();
                    myBD.BackupDataListe = new List<sybeTo.BackupData>(1);
                    myBD.BackupDataListe.Add(backupData);
                    MyBackupSet.SaveFile(myBD, myBackupDatenPfad);
                }
                MyEventArgs formEvent2 = new MyEventArgs(
                    Localization.getString("stInfoText_cBackupRestore_OK"));
                SetSatusBar?.Invoke(this, formEvent2);
                BackupDataSetChange?.Invoke(this, null);

                MessageBox.Show(Localization.getString("cBackupRestore_Backup_msgBox_text"),
                Localization.getString("cBackupRestore_Backup_msgBox_caption"),
                MessageBoxButtons.OK);
            } else {
                // On failure the timestamped folder and any files already exported into it are
                // deleted recursively, so no partial set stays on disk or in the list.
                if (Directory.Exists(myBackupPfad)) {
                    Directory.Delete(myBackupPfad, true);
                }
                MyEventArgs formEvent3 = new MyEventArgs(
                    Localization.getString("stInfoText_cBackupRestore_NotOK"));
                SetSatusBar?.Invoke(this, formEvent3);
            }
        }

        /// <summary>
        /// Imports every entry flagged Backup from txtBackupPfad, which in restore mode is the root
        /// plus the set's folder. The restart prompt follows the loop in every case, and only Yes
        /// calls RestartWindows.
        /// </summary>
        public void RestorBackupKeys() {
            sybeTo.SybeTo myrk = new sybeTo.SybeTo();
            myrk.ShowError = true;
            myrk.SetPrivileges();
            myrk.BackupPfad = txtBackupPfad.Text;
            for (int i = 0; i < backupData.KeyDataListe.Count; i++) {
                if (backupData.KeyDataListe[i].Backup) {
                    myrk.KeyData = backupData.KeyDataListe[i];
                    myrk.RestorKey();
                }
            }
            if (MessageBox.Show(Localization.getString("text_PC_Restart_Description"),
                Localization.getString("text_PC_Restart"),
                MessageBoxButtons.YesNo)
                == DialogResult.Yes) {
                myrk.RestartWindows();
            }
        }

        #endregion

        #region event

        /// <summary>
        /// Removes this set from BackupListe.xml by position: backupData.Number must equal the
        /// set's index in the stored list, and an out-of-range value makes the indexer throw. The
        /// folder deleted is the one recorded in the file's entry; nothing happens when the list
        /// file does not exist.
        /// </summary>
        private void btmDelete_Click(object sender, EventArgs e) {
            if (File.Exists(MyTools.CheckPfadBackslash(MyVars.BackupPfad) + @"BackupListe.xml")) {
                MyBackupSet myBD = MyBackupSet.ReadFile(MyTools.CheckPfadBackslash(MyVars.BackupPfad) +

                    @"BackupListe.xml");

                if (Directory.Exists(MyTools.CheckPfadBackslash(MyVars.BackupPfad) + myBD.BackupDataListe[backupData.Number].Folder)) {
                    Directory.Delete(MyTools.CheckPfadBackslash(MyVars.BackupPfad) + myBD.BackupDataListe[backupData.Number].Folder, true);
                }

                // Removing an entry moves every later set down one place in the saved list.
                myBD.BackupDataListe.RemoveAt(backupData.Number);
                MyBackupSet.SaveFile(myBD, MyTools.CheckPfadBackslash(MyVars.BackupPfad) + @"BackupListe.xml");
                if (this.BackupDataSetChange != null) {
                    BackupDataSetChange(this, null);
                }
            }
        }
        #endregion

        /// <summary>
        /// A cancelled dialog leaves the path unchanged; an accepted one goes through
        /// CheckPfadBackslash like every other path root here, then is handed to
        /// SetMyVars.BackupPfad.
        /// </summary>
        private void btmfolder1_Click(object sender, EventArgs e) {
            if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK) {
                txtBackupPfad.Text = MyTools.CheckPfadBackslash(folderBrowserDialog1.SelectedPath);
                SetMyVars svar = new SetMyVars();
                svar.BackupPfad = txtBackupPfad.Text;
            }

        }
    }


}
