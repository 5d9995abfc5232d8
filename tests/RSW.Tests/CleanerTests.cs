using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Divelements.SandGrid;
using Microsoft.Win32;
using sybeTo;
using Xunit;
using ZALLERIA;

namespace RSW.Tests
{
    /// <summary>
    /// The registry cleaner run from the main window on keys planted for these tests only.
    /// </summary>
    public class CleanerTests : IDisposable
    {
        private const string AppPaths = @"Software\Microsoft\Windows\CurrentVersion\App Paths\";
        private const string Sound = @"AppEvents\Schemes\Apps\RSWTestCleaner";
        private const string Mru = @"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\OpenSaveMRU\rswtestcleaner";

        private readonly string folder;
        private readonly string winFolder;
        private readonly frmMain frm;

        public CleanerTests()
        {
            folder = TestFolders.NewDataFolder();
            Program.Start();
            winFolder = "C:" + folder.Replace('/', '\\');
            File.WriteAllText(Path.Combine(folder, "da.exe"), "");

            Set(Registry.LocalMachine, AppPaths + "rswtest_cleaner_fehlt.exe", "", winFolder + @"\fehlt.exe");
            Set(Registry.LocalMachine, AppPaths + "rswtest_cleaner_da.exe", "", winFolder + @"\da.exe");
            Set(Registry.CurrentUser, Sound + @"\Ereignis\.Current", "", winFolder + @"\fehlt.wav");
            Set(Registry.CurrentUser, Sound + @"\Ereignis\.Default", "", winFolder + @"\da.exe");
            Set(Registry.CurrentUser, Mru, "a", winFolder + @"\fehlt.txt");
            Set(Registry.CurrentUser, Mru, "b", winFolder + @"\da.exe");
            Set(Registry.CurrentUser, Mru, "c", winFolder + @"\auch weg.txt");
            Set(Registry.CurrentUser, Mru, "MRUList", "cab");

            frm = new frmMain();
            frm.Show();
            Command("mnuRegCleaner").PerformClick();
        }

        public void Dispose()
        {
            frm.Dispose();
            Registry.LocalMachine.DeleteSubKeyTree(AppPaths + "rswtest_cleaner_fehlt.exe", false);
            Registry.LocalMachine.DeleteSubKeyTree(AppPaths + "rswtest_cleaner_da.exe", false);
            Registry.CurrentUser.DeleteSubKeyTree(Sound, false);
            Registry.CurrentUser.DeleteSubKeyTree(Mru, false);
        }

        private static void Set(RegistryKey root, string key, string name, string data)
        {
            using (RegistryKey k = root.CreateSubKey(key))
            {
                k.SetValue(name, data);
            }
        }

        private ToolStripMenuItem Command(string name)
        {
            return (ToolStripMenuItem)((ToolStripMenuItem)frm.MainMenuStrip.Items["mnuCleaner"]).DropDownItems[name];
        }

        private SandGrid Grid
        {
            get { return (SandGrid)frm.Controls.Find("sdGridCleaner", true)[0]; }
        }

        private static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 1000 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        /// <summary>
        /// Checks only the given steps, starts the scan from the menu and waits until Start is enabled
        /// again; returns the rows by their shown text.
        /// </summary>
        private Dictionary<string, GridRow> Scan(params string[] steps)
        {
            foreach (GridRow row in Grid.Rows)
            {
                row.Checked = steps.Select(s => Localization.getString(s)).Contains(row.GetCellValue(Grid.PrimaryColumn));
            }
            Command("mnuCleanerStart").PerformClick();
            Assert.False(Command("mnuCleanerStart").Enabled);
            WaitFor(() => Command("mnuCleanerStart").Enabled);

            Dictionary<string, GridRow> rows = new Dictionary<string, GridRow>();
            foreach (GridRow row in Grid.Rows)
            {
                rows[(string)row.GetCellValue(Grid.PrimaryColumn)] = row;
            }
            return rows;
        }

        [Fact]
        public void ScanFindsMissingProgramAndSoundFilePassesPresentOnes()
        {
            Dictionary<string, GridRow> rows = Scan("cRegClean_Step2_S", "cRegClean_Step9_S");

            Assert.Contains(winFolder + @"\fehlt.exe", rows.Keys);
            Assert.DoesNotContain(winFolder + @"\da.exe", rows.Keys);
            // one row for the event with the missing sound file (.Current; .Default is sound)
            Assert.Single(rows.Keys, k => k.Contains("rswtestcleaner"));
            Assert.True(Command("mnuCleanerLoeschen").Enabled);
        }

        [Fact]
        public void DeleteSavesCheckedFindingsThenRemovesThemAndWritesHistory()
        {
            Dictionary<string, GridRow> rows = Scan("cRegClean_Step2_S", "cRegClean_Step10_S");
            foreach (GridRow row in Grid.Rows)
            {
                row.Checked = false;
            }
            rows[winFolder + @"\fehlt.exe"].Checked = true;
            rows[winFolder + @"\fehlt.txt"].Checked = true;

            EventHandler accept = null;
            accept = (s, e) =>
            {
                Form dialog = Application.OpenForms.OfType<frmRegCleaner_Delete>().FirstOrDefault();
                if (dialog != null)
                {
                    Application.Idle -= accept;
                    ((Button)dialog.AcceptButton).PerformClick();
                }
            };
            Application.Idle += accept;
            Command("mnuCleanerLoeschen").PerformClick();

            // removed: the App Paths key and MRU value a, the list rebuilt from the values left
            Assert.Null(Registry.LocalMachine.OpenSubKey(AppPaths + "rswtest_cleaner_fehlt.exe"));
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Mru))
            {
                Assert.Null(k.GetValue("a"));
                Assert.Equal(winFolder + @"\auch weg.txt", k.GetValue("c"));
                Assert.Equal("bc", new string(((string)k.GetValue("MRUList")).OrderBy(c => c).ToArray()));
            }
            Assert.False(Command("mnuCleanerLoeschen").Enabled);

            // one History.xml record naming the cl_ file, which holds the key tree and both MRU values
            HistoryData record = MyHistorySet.ReadFile(Path.Combine(MyVars.HistoryPfad, "History.xml")).HistoryDataList.Single();
            Assert.Equal("Registry Cleaner", record.Header);
            string file = record.EntryDataList.Single().XMLFile;
            Assert.StartsWith("cl_", file);
            RSWXMLWriter backup = new RSWXMLWriter(Path.Combine(MyVars.HistoryPfad, "RSWClean"), file).ReadFile();
            List<RSWXMLKey> keys = backup.XMLKeyList.SelectMany(p => p.EntryKeyList).ToList();
            RSWXMLKey app = keys.Single(k => k.KeyName.EndsWith("rswtest_cleaner_fehlt.exe"));
            Assert.Equal(winFolder + @"\fehlt.exe", app.EntryValueList.Single(v => v.ValueName == "(STANDARD)").ValueData);
            RSWXMLKey mru = keys.Single(k => k.KeyName == Mru);
            Assert.Equal(new[] { "MRUList:cab:", "a:" + winFolder + @"\fehlt.txt:MRUList" },
                mru.EntryValueList.Select(v => v.ValueName + ":" + v.ValueData + ":" + v.Aktion));

            // undone from the record in the tree Verlauf: key and value written back (its question answered yes)
            using (System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer())
            {
                answer.Interval = 50;
                answer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        form.DialogResult = DialogResult.Yes;
                    }
                };
                answer.Start();
                TreeView tree = (TreeView)frm.Controls.Find("tvVerlauf", true)[0];
                ((TabControl)frm.Controls.Find("tabControl1", true)[0]).SelectedTab = (TabPage)tree.Parent;
                tree.SelectedNode = tree.Nodes["Cleaner"].Nodes[0].Nodes[0];
                ((ToolStrip)frm.Controls.Find("toolBar1", true)[0]).Items[1].PerformClick();
            }
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(AppPaths + "rswtest_cleaner_fehlt.exe"))
            {
                Assert.Equal(winFolder + @"\fehlt.exe", k.GetValue(""));
            }
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Mru))
            {
                Assert.Equal(winFolder + @"\fehlt.txt", k.GetValue("a"));
                Assert.Equal("cab", k.GetValue("MRUList"));
            }
        }
    }
}
