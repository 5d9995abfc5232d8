/*
 * Runs a registry backup or restore on a worker thread once the dialog is shown and reports
 * progress through the footer text, the circle indicator and the F1/F2 buttons. The constructor
 * fixes the mode, and the caller fills the write-only properties before showing the form. Worker
 * code changes the UI only through static helpers, which reach the form via the static self
 * reference and use BeginInvoke to move each change onto the UI thread. A successful backup writes
 * the marked keys into a folder named after the computer and a timestamp, appends the set to
 * BackupListe.xml in the backup root and raises BackupDataSetChange. A restore passes each marked
 * key to SybeTo and then enables the restart button.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Threading;
using welteMex;
using sybeTo;

namespace ZALLERIA
{
    /// <summary>
    /// Diese Form sichert die ausgewählten Registry-Bereiche
    /// oder stellt sie wieder her
    /// </summary>
    public partial class frmBacResForm : welteMex.frmDialogForm
    {
        /// <summary>
        /// Dieses Event wird ausgelöst, wenn der Sicherungssatz angelegt wurde
        /// </summary>
        public event EventHandler<System.EventArgs> BackupDataSetChange;

        /// <summary>
        /// Static so that the static UI helpers can reach the form. Each constructor call
        /// overwrites it, so with two instances alive the helpers only update the newer one.
        /// </summary>
        private static frmBacResForm self;
        /// <summary>
        /// Fixed in the constructor and read in the Shown handler to choose which worker method
        /// runs.
        /// </summary>
        private bool backup;
        /// <summary>
        /// Must be set before the form is shown, because the worker thread reads it immediately.
        /// During a backup its KeyDataListe entries are replaced with the KeyData that SybeTo
        /// returns.
        /// </summary>
        private BackupData backupData;
        /// <summary>
        /// In backup mode this is the root folder. The list file name is appended by plain string
        /// concatenation, so the value is expected to end with a path separator. In restore mode it
        /// is handed to SybeTo unchanged.
        /// </summary>
        private string sBackupPfad;
        private string sDescription;

        /// <summary>
        /// Setup für das Sichern oder Wiederherstellen einer Konfiguration
        /// </summary>
        public frmBacResForm(bool backup)
        {
            InitializeComponent();
            // Has to be set before the SetButtonF1/SetButtonF2 calls below, because those static
            // helpers go through self.
            self = this;
            // In both modes F1 only closes the form. It is wired here and enabled later by the
            // worker.
            this.ButtomF1_Click += new EventHandler<EventArgs>(frmBacResForm_ButtomF1_Click);
            this.btmF1_Text = "OK";

            this.backup = backup;
            if (backup)
            {
                // OK stays disabled until SaveBackupKeys finishes or fails and re-enables it.
                SetButtonF1(false);
            }
            else
            {
                // Restore mode also wires F2 as a restart button. Both buttons stay disabled until
                // RestorBackupKeys has processed every key.
                this.ButtomF2_Click += new EventHandler<EventArgs>(frmBacResForm_ButtomF2_Click);
                this.btmF2_Text = "Neustart";
                SetButtonF1(false);
                SetButtonF2(false);
            }
        }

        /// <summary>
        /// Button schließt das Form
        /// </summary>
        void frmBacResForm_ButtomF1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Button startet den Computer neu
        /// </summary>
        void frmBacResForm_ButtomF2_Click(object sender, EventArgs e)
        {
            // The restart is requested right away, with no confirmation step in this form.
            sybeTo.SybeTo rw = new sybeTo.SybeTo();
            rw.RestartWindows();
        }

        /// <summary>
        /// Die Sicherungsdaten, die gespeichert werden sollen
        /// </summary>
        public sybeTo.BackupData BackupData
        {
            // The three properties only have setters, and the values are read solely by the worker
            // methods.
            set { this.backupData = value; }
        }

        /// <summary>
        /// Der Sicherungspfad d.h. wo gesichert werden soll
        /// </summary>
        public String BackupPfad
        {
            set { this.sBackupPfad = value; }
        }

        /// <summary>
        /// Die Beschreibung der Sicherung
        /// </summary>
        public String Description
        {
            set { this.sDescription = value; }
        }

        /// <summary>
        /// Starting the work in Shown rather than in the constructor means the window handle exists
        /// before the worker calls BeginInvoke. The threads are not marked as background, so the
        /// process waits for them on exit.
        /// </summary>
        private void frmBacResForm_Shown(object sender, EventArgs e)
        {
            this.SetCircleActive = true;            
            if (this.backup)
            {
                Thread t = new Thread(this.SaveBackupKeys);
                t.Start();
            }
            else
            {
                //Registry wiederherstellen
                Thread t = new Thread(this.RestorBackupKeys);
                t.Start();
            }            
        }

        /// <summary>
        /// Wird aufgerufen, wenn die Sicherung der Backupdaten abgeschlossen ist
        /// </summary>
        private void br_BackupDataSetChange(object sender, EventArgs e)
        {
            // The null check skips raising the event when nobody is subscribed. Subscribers
            // receive null event arguments.
            if (this.BackupDataSetChange != null)
            {
                //Alle die am Event des Forms angemeldet sind, werden hier angesteuert
                this.BackupDataSetChange(this, null);
            }
            this.SetCircleActive = false;
        }

        //--------------------- Delegaten ---------------------------------
        public delegate void UpdateFooterDelgate(String infoText);
        /// <summary>
        /// Each delegate matches the signature of one static helper, so that helper can queue
        /// itself onto the UI thread.
        /// </summary>
        public delegate void SetCircleDelgate(bool circleState);
        public delegate void SetButtonF1EnableDelegate(bool enabled);
        public delegate void SetButtonF2EnableDelegate(bool enabled);

        public static void UpdateFooter(String infoText)
        {
            try
            {
            // Called from the worker, InvokeRequired is true and the same method is queued with
            // the same argument. On the UI thread the second call takes the else branch.
            // BeginInvoke does not wait, so the worker continues while updates are applied in
            // queue order.
            if (self.InvokeRequired)
            {
                self.BeginInvoke(new UpdateFooterDelgate(frmBacResForm.UpdateFooter), infoText);
            }
            else
            {
                self.Footer = infoText;
            }
            }
            catch (Exception ex)
            {
                // Of the static helpers, only this one catches exceptions, and it reports them
                // through ErrorHandler with a localized message.
                ErrorHandler.ShowErrorMessage(ex, String.Format(Localization.getString("text_ErrorMsg_01"), "UpdateFooter"), MessageBoxIcon.Error);
            }
        }

        public static void SetCircle(bool circleState)
        {
            if (self.InvokeRequired)
            {
                self.BeginInvoke(new SetCircleDelgate(frmBacResForm.SetCircle), circleState);
            }
            else
            {
                self.SetCircleActive = circleState;
            }
        }

        public static void SetButtonF1(bool enable)
        {
            if (self.InvokeRequired)
            {
                self.BeginInvoke(new SetButtonF1EnableDelegate(frmBacResForm.SetButtonF1), enable);
            }
            else
            {
                self.SetButtonF1Enable = enable;
            }
        }

        public static void SetButtonF2(bool enable)
        {
            if (self.InvokeRequired)
            {
                self.BeginInvoke(new SetButtonF2EnableDelegate(frmBacResForm.SetButtonF2), enable);
            }
            else
            {
                self.SetButtonF2Enable = enable;
            }
        }
        
       
        //--------------------- Threadmethoden ---------------------------------

        private void SaveBackupKeys()
        {
            // Holds the result of the last key processed. If no entry is marked Backup, it stays
            // false. For example, three keys all with Backup=false end in the else branch, which
            // deletes the new folder.
            bool erfolgreich = false;
            string path;
            SybeTo rw = new SybeTo();

            try
            {
                MyVars.log.Debug("      Sicherungsverzeichnis anlegen: " + sBackupPfad);
                if (!Directory.Exists(sBackupPfad))
                {
                    Directory.CreateDirectory(sBackupPfad);
                }

                // One DateTime value feeds both Date and the folder name, so the list entry
                // matches its folder. The format has one-second resolution, so two backups in the
                // same second share a folder.
                DateTime date = DateTime.Now;
                this.backupData.Description = this.sDescription;
                this.backupData.ComputerName = SystemInformation.ComputerName;
                this.backupData.UserName = SystemInformation.UserName;
                this.backupData.Date = date;
                this.backupData.OS = MyVars.OSVersion;
                // The folder is relative, "<computer>\<timestamp>\", and keeps its trailing
                // backslash.
                this.backupData.Folder = SystemInformation.ComputerName + "\\" + date.ToString("yyyyMMdd-HHmmss") + "\\";
                path = Path.Combine(sBackupPfad, this.backupData.Folder);
                if (!Directory.Exists(path))
                {
                    MyVars.log.Debug("      Sicherungsverzeichnis anlegen: " + path);
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception ex)
            {
                MyVars.log.Debug("Fehler: " + ex.Message);
                UpdateFooter(String.Format(Localization.getString("cBackupRestore_Error_Folder"),sBackupPfad, ex.Message) );
                SetCircle(false);
                SetButtonF1(true);
                // Footer, spinner and OK button are updated before the worker ends, so the dialog
                // can still be closed.
                return;
            }
            
        
            // Privileges are requested once before any key is saved, and every BackupKey call
            // writes into the timestamped folder.
            rw.ShowError = true;
            rw.SetPrivileges();

            rw.BackupFormat = SybeTo.iFlags.REG_FORCE_BACKUP;
			rw.BackupPfad = path;
			MyVars.log.Debug("      Registry sichern...");
            // Unmarked entries are skipped. The first failing key ends the loop and leaves
            // erfolgreich false.
            for (int i = 0; i < this.backupData.KeyDataListe.Count; i++)
            {
                if (this.backupData.KeyDataListe[i].Backup)
                {
                    MyVars.log.Debug("      Registry: " + this.backupData.KeyDataListe[i].KeyPfad);
                    rw.KeyData = this.backupData.KeyDataListe[i];
                    UpdateFooter(String.Format(Localization.getString("stInfoText_cBackupRestore"), this.backupData.KeyDataListe[i].KeyPfad));
                    if (rw.BackupKey())
                    {
                        erfolgreich = true;
                        //Alte und neue Range der Sicherung übernehmen
                        this.backupData.KeyDataListe[i] = rw.KeyData;
                    }
                    else
                    {
                        erfolgreich = false;
                        MyVars.log.Debug("Fehler in: " + this.backupData.KeyDataListe[i].KeyPfad);
                        UpdateFooter(String.Format(Localization.getString("cBackupRestore_Error_BackupRegistry"),this.backupData.KeyDataListe[i].KeyPfad));
                        SetCircle(false);
                        SetButtonF1(true);
                        break;
                    }
                }
            }

            MyVars.log.Debug("      Fertig, XML erzeugen");
            if (erfolgreich)
            {
                MyBackupSet mbs;
                // If no list exists yet, a new set is started with one slot.
                if (File.Exists(sBackupPfad + "BackupListe.xml"))
                {
                    mbs = MyBackupSet.ReadFile(sBackupPfad + "BackupListe.xml");
                }
                else
                {
                    mbs = new MyBackupSet();
                    mbs.BackupDataListe = new List<BackupData>(1);
                }
                // A new entry is appended to any existing list, so earlier saves stay listed. An
                // unreadable list (ReadFile shows the error and returns null) is left as it is.
                if (mbs != null)
                {
                    mbs.BackupDataListe.Add(this.backupData);
                    MyBackupSet.SaveFile(mbs, sBackupPfad + "BackupListe.xml");
                }
                UpdateFooter(Localization.getString("cBackupRestore_Backup_msgBox_text"));
                SetButtonF1(true);
                SetCircle(false);
                // Raised on the worker thread, so handlers that touch controls must marshal the
                // call themselves.
                if (this.BackupDataSetChange != null)
                {
                    this.BackupDataSetChange(this, null);
                }
            }
            else
            {
                // The whole timestamped folder is deleted, including files from keys that were
                // saved before the failure. BackupListe.xml is not changed.
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
                UpdateFooter("");
                SetCircle(false);
                SetButtonF1(true);
            }

        }

        /// <summary>
        /// No try/catch and no early stop here: every marked key is passed to RestorKey in list
        /// order.
        /// </summary>
        private void RestorBackupKeys()
        {
            SybeTo rw = new SybeTo();

            rw.ShowError = true;
            rw.SetPrivileges();

            rw.BackupPfad = sBackupPfad;
            MyVars.log.Debug("      Registry wiederherstellen...");
            for (int i = 0; i < this.backupData.KeyDataListe.Count; i++)
            {
                if (this.backupData.KeyDataListe[i].Backup)
                {
                    MyVars.log.Debug(string.Format("      Wiederherstellen von: {0} - {1}", this.backupData.KeyDataListe[i].KeyPfad, this.backupData.KeyDataListe[i].FilePfad));
                    UpdateFooter(String.Format("Wiederherstellen von: {0}", this.backupData.KeyDataListe[i].KeyPfad));
                    rw.KeyData = this.backupData.KeyDataListe[i];
                    // Each marked key is preceded by a 200 ms pause, so five marked keys take at
                    // least one second.
                    System.Threading.Thread.Sleep(200);
                    rw.RestorKey();
                }
            }

            // Only after the loop are OK and restart enabled together.
            UpdateFooter(String.Format(Localization.getString("text_PC_Restart_Description")));
            SetCircle(false);
            SetButtonF1(true);
            SetButtonF2(true);
        }


    }
}
