/*
 * Backs up the registry keys flagged in a BackupData into a new computer\timestamp folder under a
 * backup root, then appends that BackupData to BackupListe.xml in the root. The constructor only
 * stores its inputs. SaveBackupKeys fills in the record's metadata and passes each flagged key to
 * a single SybeTo instance. On success it saves the list, raises BackupDataSetChange and shows a
 * message; otherwise it deletes the new folder again.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using sybeTo;

namespace ZALLERIA
{
    public class BackRestore
    {
        private BackupData backupData;
        /// <summary>
        /// Joined by plain concatenation, so it must end with a backslash: D:\Backup\ gives
        /// D:\Backup\BackupListe.xml, while D:\Backup would give D:\BackupBackupListe.xml.
        /// </summary>
        private String sBackupPfad;
        private String sDescription;
        public event EventHandler<EventArgs> BackupDataSetChange;
        public event EventHandler<EventArgs> SetSatusBar;

        public BackRestore(BackupData backupData, string sBackupPfad,
                           string sDescription)
        {
            this.backupData = backupData;
            this.sBackupPfad = sBackupPfad;
            this.sDescription = sDescription;
        }

        public void SaveBackupKeys()
        {
            string sBackUpFolder;
            SybeTo sybeTo = new SybeTo();
            MyBackupSet myBackupSet;
            // Reflects only the last key processed. If no key has Backup set, it stays false, so
            // the new folder is deleted and the list file is not touched.
            bool bSucessfull = false;

            try
            {
                if (!Directory.Exists(sBackupPfad))
                {
                    Directory.CreateDirectory(sBackupPfad);
                }
                // One clock reading feeds both Date and the folder name, so the list entry and its
                // folder carry the same timestamp.
                DateTime dNow = DateTime.Now;

                backupData.Description = sDescription;
                backupData.ComputerName = SystemInformation.ComputerName;
                backupData.UserName = SystemInformation.UserName;
                backupData.Date = dNow;
                backupData.OS = MyVars.OSVersion;
                // Example: PC1\20130514-151502\, with the 24-hour clock.
                backupData.Folder = SystemInformation.ComputerName + "\\"
                                    + dNow.ToString("yyyyMMdd-HHmmss") + "\\";
                // Folder itself stays relative to the root. Two backups from one computer within
                // the same second share this folder, which is then reused.
                sBackUpFolder = sBackupPfad + backupData.Folder;

                if (!Directory.Exists(sBackUpFolder))
                {
                    Directory.CreateDirectory(sBackUpFolder);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Localization.getString("cBackupRestore_Error_Folder"),
                                              sBackupPfad, ex.Message));
                // Errors creating either folder are shown and rethrown before any key is touched.
                throw;
            }

            // take sybeTo object and sign it with the relevant details
            sybeTo.ShowError = true;
            sybeTo.SetPrivileges();
            sybeTo.BackupFormat = SybeTo.iFlags.REG_FORMAT_ORG;
            sybeTo.BackupPfad = sBackUpFolder;

            for (int i = 0; i < backupData.KeyDataListe.Count; i++)
            {
                if (backupData.KeyDataListe[i].Backup == true)
                {
                    sybeTo.KeyData = backupData.KeyDataListe[i];
                    // On success, the KeyData that sybeTo holds afterwards is copied back into the
                    // list, so the saved list records what BackupKey produced.
                    if (sybeTo.BackupKey())
                    {
                        bSucessfull = true;
                        backupData.KeyDataListe[i] = sybeTo.KeyData;
                    }
                    else
                    {
                        bSucessfull = false;
                        MessageBox.Show(string.Format(Localization.getString("cBackupRestore_Error_BackupRegistry"),
                                                      backupData.KeyDataListe[i].KeyPfad));
                        // Stops at the first failure, so later keys are not tried, and the new
                        // folder, including files written for earlier keys, is deleted below.
                        break;
                    }
                }
            }

            if (bSucessfull)
            {
                if (File.Exists(sBackupPfad + "BackupListe.xml"))
                {
                    // If the list cannot be read, ReadFile shows the error and returns null; the
                    // unreadable list is then left as it is.
                    myBackupSet = MyBackupSet.ReadFile(sBackupPfad + "BackupListe.xml");
                }
                else
                {
                    myBackupSet = new MyBackupSet();
                    myBackupSet.BackupDataListe = new List<BackupData>(1);
                }
                if (myBackupSet != null)
                {
                    myBackupSet.BackupDataListe.Add(backupData);
                    MyBackupSet.SaveFile(myBackupSet, sBackupPfad + "BackupListe.xml");
                }

                BackupDataSetChange?.Invoke(this, null);

                MessageBox.Show(Localization.getString("cBackupRestore_Backup_msgBox_text"),
                                Localization.getString("cBackupRestore_Backup_msgBox_caption"),
                                MessageBoxButtons.OK);
            }
            else
            {
                // Löschvorgang nicht vergessen, falls die Sicherung fehlgeschlagen ist
                if (Directory.Exists(sBackUpFolder))
                {
                    Directory.Delete(sBackUpFolder, true);
                }
            }
        }
    }
}
