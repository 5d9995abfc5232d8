/*
 * Drives the main window through backing up, restoring and deleting registry backup sets, checking
 * the registry, the files and the backup list afterwards. The constructor gives each test a fresh
 * data folder and lists two test hives in the hivelist, each holding a Sub key whose "Wert" is the
 * hive's own name. It then shows the form on the tab that holds tvSicherungen. Dispose removes
 * both hivelist values and the test key. Modal dialogs are answered by timers or polling loops
 * that search Application.OpenForms, because a dialog's own message loop blocks the test until a
 * button is pressed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using sybeTo;
using Xunit;
using ZALLERIA;

namespace RSW.Tests
{
    /// <summary>
    /// Backup, restore and delete of hive sets from the main window. Two test hives under
    /// HKLM\SOFTWARE\RSWTest\welte are listed in the hivelist while a test runs.
    /// </summary>
    public class BackupTests : IDisposable
    {
        /// <summary>
        /// Path below HKLM whose values pair a hive name in "\REGISTRY\MACHINE\..." form with a
        /// device file path; the backup view lists hives from here.
        /// </summary>
        const string HiveList = @"SYSTEM\CurrentControlSet\Control\hivelist";
        const string TestKey = @"SOFTWARE\RSWTest\welte";
        static readonly string[] Names = { "HiveA", "HiveB" };

        private frmMain frm;
        private TreeView tree;

        public BackupTests()
        {
            TestFolders.NewDataFolder();
            Program.Start();
            using (RegistryKey list = Registry.LocalMachine.CreateSubKey(HiveList))
            {
                foreach (string name in Names)
                {
                    // The value data is the device path that GetBackupKeyInfo maps to
                    // KeyData.FilePfad.
                    list.SetValue(Hive(name), @"\Device\HarddiskVolume1\rswtest\" + name);
                }
            }
            foreach (string name in Names)
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(TestKey + "\\" + name + @"\Sub"))
                {
                    // Each Sub key holds its hive's name, which is what the content and restore
                    // assertions look for later.
                    key.SetValue("Wert", name);
                }
            }
            frm = new frmMain();
            frm.Show();
            tree = (TreeView)frm.Controls.Find("tvSicherungen", true)[0];
            ((TabControl)frm.Controls.Find("tabControl1", true)[0]).SelectedTab = (TabPage)tree.Parent;
        }

        public void Dispose()
        {
            frm.Dispose();
            using (RegistryKey list = Registry.LocalMachine.OpenSubKey(HiveList, true))
            {
                foreach (string name in Names)
                {
                    // false keeps a value that is already missing from throwing, so cleanup still
                    // runs after a failed test.
                    list.DeleteValue(Hive(name), false);
                }
            }
            // false means no exception if an earlier step already removed the key.
            Registry.LocalMachine.DeleteSubKeyTree(TestKey, false);
        }

        [Fact]
        public void BackupOfTwoHivesWritesTheirFilesAndTheList()
        {
            BackupData set = Backup();

            // Only the two test hives are ticked by the Backup helper, so exactly two entries must
            // carry Backup = true.
            List<KeyData> saved = set.KeyDataListe.FindAll(data => data.Backup);
            Assert.Equal(2, saved.Count);
            Assert.All(saved, data => Assert.True(data.NewSize > 0));
            // The set folder carries the 24-hour time of the set's date.
            Assert.Equal(SystemInformation.ComputerName + "\\" + set.Date.ToString("yyyyMMdd-HHmmss") + "\\", set.Folder);
            Assert.Contains("HiveA", File.ReadAllText(Path.Combine(SetFolder(set), "HiveA")));
            Assert.Contains("HiveB", File.ReadAllText(Path.Combine(SetFolder(set), "HiveB")));

            // A hive unticked in the grid (space) is not saved; "..." chooses the folder of the set and its list.
            string folder = Path.Combine(Program.DataFolder, "SichNeu");
            Directory.CreateDirectory(folder);
            set = Backup(() =>
            {
                DataGridView grid = (DataGridView)View().Controls["dgvData"];
                // Picks the Backup checkbox cell of HiveB's row; the helper ticked it, so one
                // Space press unticks it.
                grid.CurrentCell = grid.Rows[View().BackupData.KeyDataListe.FindIndex(data => data.KeyPfad == Hive("HiveB"))].Cells["Backup"];
                // OnKeyDown is protected, so it is called through reflection to act like a real
                // key press; EndEdit then commits the toggled value.
                typeof(DataGridView).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Space) });
                grid.EndEdit();
                ChooseFolder(folder);
            });
            Assert.True(File.Exists(Path.Combine(SetFolder(set), "HiveA")));
            Assert.False(File.Exists(Path.Combine(SetFolder(set), "HiveB")));
            Assert.True(File.Exists(Path.Combine(folder, "BackupListe.xml")));
        }

        [Fact]
        public void RestoreAfterAChangeBringsTheSavedTreeBackForTheFilesPresent()
        {
            BackupData set = Backup();
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(TestKey + @"\HiveA\Sub", true))
            {
                key.SetValue("Wert", "geändert");
                key.SetValue("Neu", "1");
            }
            Registry.LocalMachine.DeleteSubKeyTree(TestKey + @"\HiveB\Sub");
            // A hive whose file is gone drops out of the restore view and is not restored.
            File.Delete(Path.Combine(SetFolder(set), "HiveB"));

            tree.SelectedNode = Leaf(0);
            // btmStart opens a modal dialog, so pressing btmF1 is left to a timer that fires
            // inside that dialog's loop.
            DialogButton(true, "btmF1");
            Click("btmStart");

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(TestKey + @"\HiveA\Sub"))
            {
                Assert.Equal("HiveA", key.GetValue("Wert"));
                // The restore removes values that are not in the backup, so "Neu" is gone and only
                // "Wert" is left.
                Assert.Equal(new[] { "Wert" }, key.GetValueNames());
            }
            // HiveB is not restored because its file was deleted, so the removed Sub key stays
            // absent.
            Assert.Null(Registry.LocalMachine.OpenSubKey(TestKey + @"\HiveB\Sub"));
        }

        [Fact]
        public void DeleteRemovesTheChosenSetsFolderAndEntryOnly()
        {
            BackupData first = Backup();
            // Set folders are named by date to the second (yyyyMMdd-HHmmss), so two backups within
            // one second would share a folder.
            Thread.Sleep(1100);
            BackupData second = Backup();

            tree.SelectedNode = Leaf(0);
            Click("btmDelete");

            Assert.False(Directory.Exists(SetFolder(first)));
            Assert.True(Directory.Exists(SetFolder(second)));
            MyBackupSet list = MyBackupSet.ReadFile(Path.Combine(MyVars.BackupPfad, "BackupListe.xml"));
            Assert.Equal(second.Folder, Assert.Single(list.BackupDataListe).Folder);
            // After the delete, the remaining set is listed again as node "0" and no node "1"
            // exists.
            Assert.Equal("0", Leaf(0).Name);
            Assert.Null(Leaf(1));
        }

        [Fact]
        public void BackupIntoAFolderThatCannotBeMadeEndsWithTheReasonShown()
        {
            // The backup root lies below a file, as on a drive that is gone.
            string file = Path.Combine(Program.DataFolder, "Datei");
            // A file takes the place of a folder, so creating the Sicherungen directory below it
            // must fail.
            File.WriteAllText(file, "");
            using (frmBacResForm form = new frmBacResForm(true))
            {
                form.BackupData = new BackupData { KeyDataListe = new List<KeyData>() };
                form.BackupPfad = Path.Combine(file, "Sicherungen") + "\\";
                // The dialog's worker, run here so that how it ends is seen: a throw would end the program.
                typeof(frmBacResForm).GetMethod("SaveBackupKeys", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                Assert.Contains(file, form.Controls.Find("lblFooter", true)[0].Text);
            }
        }

        #region --- Hilfen ---
        /// <summary>
        /// Neue Sicherung of the two test hives, then choose acts on the view; returns the set as the tree lists it.
        /// </summary>
        private BackupData Backup(Action choose = null)
        {
            // The current first node is remembered so that the wait below can tell when the tree
            // has been rebuilt.
            TreeNode old = Leaf(0);
            ((ToolStripMenuItem)frm.MainMenuStrip.Items["mnuSicherung"]).DropDownItems["mnuNeueSicherung"].PerformClick();
            foreach (KeyData data in View().BackupData.KeyDataListe)
            {
                // Hive("") is the shared prefix "\REGISTRY\MACHINE\SOFTWARE\RSWTest\welte\", so
                // only the two test hives are ticked.
                data.Backup = data.KeyPfad.StartsWith(Hive(""));
            }
            choose?.Invoke();
            Click("btmStart");
            // The tree is reloaded on the UI thread after the worker has saved the set.
            WaitFor(() => Leaf(0) != null && Leaf(0) != old);
            // The finishing dialog is already open at this point, so its button is polled for
            // directly rather than by a timer.
            DialogButton(false, "btmF1");
            MyBackupSet list = MyBackupSet.ReadFile(Path.Combine(MyVars.BackupPfad, "BackupListe.xml"));
            // The newest set is expected as the last entry of BackupListe.xml.
            return list.BackupDataListe[list.BackupDataListe.Count - 1];
        }

        private static string Hive(string name)
        {
            // "HiveA" gives "\REGISTRY\MACHINE\SOFTWARE\RSWTest\welte\HiveA"; GetHive maps MACHINE
            // to HKLM, and the last path part "HiveA" becomes the backup file name.
            return @"\REGISTRY\MACHINE\" + TestKey + "\\" + name;
        }

        private cBackupRestore View()
        {
            return (cBackupRestore)frm.Controls.Find("pnlView", true)[0].Controls[0];
        }

        private void Click(string button)
        {
            ((Button)View().Controls[button]).PerformClick();
        }

        /// <summary>
        /// Clicks a button of the open dialog once it is enabled; later, from inside a modal dialog's loop.
        /// </summary>
        private static void DialogButton(bool later, string button)
        {
            // Presses the first welteMex.frmDialog that has the named button enabled; it returns
            // false while none is ready.
            Func<bool> click = () =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    Control[] found = form.Controls.Find(button, true);
                    if (form is welteMex.frmDialog && found.Length > 0 && found[0].Enabled)
                    {
                        ((Button)found[0]).PerformClick();
                        return true;
                    }
                }
                return false;
            };
            if (!later)
            {
                WaitFor(click);
                return;
            }
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            // The timer disposes itself after its single successful click, so later ticks cannot
            // press a second dialog.
            timer.Tick += (s, e) => { if (click()) timer.Dispose(); };
            timer.Start();
        }

        /// <summary>
        /// "..." with the folder chosen in the folder dialog and OK.
        /// </summary>
        private void ChooseFolder(string folder)
        {
            ((FolderBrowserDialog)typeof(cBackupRestore).GetField("folderBrowserDialog1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(View())).SelectedPath = folder;
            // The timer is started before the click because the folder dialog blocks until closed;
            // each tick looks for a form whose type name is "DialogForm" and presses its accept
            // button.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.GetType().Name == "DialogForm")
                    {
                        timer.Dispose();
                        form.AcceptButton.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
            Click("btmfolder1");
        }

        private TreeNode Leaf(int i)
        {
            // Nodes are matched by Name across all levels; the tree names its set nodes "0", "1"
            // and so on.
            TreeNode[] found = tree.Nodes.Find(i.ToString(), true);
            return found.Length > 0 ? found[0] : null;
        }

        private static string SetFolder(BackupData set)
        {
            // Set folders are stored with backslashes; these are turned into forward slashes
            // before the path is combined.
            return Path.Combine(MyVars.BackupPfad, set.Folder.Replace('\\', '/'));
        }

        private static void WaitFor(Func<bool> done)
        {
            // DoEvents lets the UI thread run the worker's completion handlers; the test fails
            // after 30 seconds without a result.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "Zeit abgelaufen");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
        #endregion
    }
}
