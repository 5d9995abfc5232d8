/*
 * Drives the registry cleaner through the main window and checks what a scan lists, what a delete
 * removes and what it backs up. The constructor makes a fresh data folder and creates one real
 * file, da.exe. It plants App Paths, sound-event and OpenSaveMRU entries that point at da.exe or
 * at missing files, opens frmMain and opens the cleaner view from the menu. Each test may plant
 * further keys, then calls Scan with the step names it needs and reads the rows by their shown
 * text; it may then call Delete, which answers the confirmation dialog from Application.Idle. Grid
 * cells are read through the cleaner's private column fields by reflection, and Dispose closes the
 * window and removes every planted key tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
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
        /// <summary>
        /// Key paths used below. Those ending in a backslash are prefixes that get a test-specific
        /// subkey name appended; the others are whole keys planted as they are.
        /// </summary>
        private const string AppPaths = @"Software\Microsoft\Windows\CurrentVersion\App Paths\";
        private const string Sound = @"AppEvents\Schemes\Apps\RSWTestCleaner";
        private const string Mru = @"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\OpenSaveMRU\rswtestcleaner";
        private const string ArpCache = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Management\ARPCache\";
        private const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string UserAssist = @"Software\Microsoft\Windows\CurrentVersion\Explorer\UserAssist\rswtestcleaner";
        private const string RecentDocs = @"Software\Microsoft\Windows\CurrentVersion\Explorer\RecentDocs\.rswtestcleaner";
        private const string Bho = @"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\Browser Helper Objects\";

        /// <summary>
        /// Key trees that the tests may create besides the constructor's. Dispose deletes each of
        /// them whether or not the test created it.
        /// </summary>
        private static readonly Tuple<RegistryKey, string>[] Planted =
        {
            Tuple.Create(Registry.LocalMachine, ArpCache + "rswtest_arp_fehlt"), Tuple.Create(Registry.LocalMachine, ArpCache + "rswtest_arp_da"),
            Tuple.Create(Registry.LocalMachine, Uninstall + "rswtest_arp_da"), Tuple.Create(Registry.CurrentUser, @"Software\Printers"),
            Tuple.Create(Registry.CurrentUser, @"Software\rswtest_leer"), Tuple.Create(Registry.CurrentUser, UserAssist),
            Tuple.Create(Registry.CurrentUser, RecentDocs), Tuple.Create(Registry.ClassesRoot, @"CLSID\" + Id(1)),
            Tuple.Create(Registry.ClassesRoot, @"CLSID\" + Id(2)), Tuple.Create(Registry.ClassesRoot, @"AppID\" + Id(3)),
            Tuple.Create(Registry.ClassesRoot, "Wow6432Node"), Tuple.Create(Registry.ClassesRoot, "rswtest.shellex.fehlt"),
            Tuple.Create(Registry.ClassesRoot, "rswtest.shellex.da"), Tuple.Create(Registry.ClassesRoot, @"TypeLib\" + Id(5)),
            Tuple.Create(Registry.ClassesRoot, @"TypeLib\" + Id(6)), Tuple.Create(Registry.LocalMachine, Bho + Id(8)),
            Tuple.Create(Registry.ClassesRoot, "rswtest.progid.leer"), Tuple.Create(Registry.ClassesRoot, "rswtest.progid.da"),
        };

        /// <summary>
        /// The data folder from TestFolders, used as is for File and Directory calls.
        /// </summary>
        private readonly string folder;
        /// <summary>
        /// The same folder in drive-letter form ("C:" plus backslashes), as written into registry
        /// values and as the cleaner shows paths. For example, /tmp/x becomes C:\tmp\x.
        /// </summary>
        private readonly string winFolder;
        private readonly frmMain frm;

        public CleanerTests()
        {
            folder = TestFolders.NewDataFolder();
            Program.Start();
            winFolder = "C:" + folder.Replace('/', '\\');
            // Only da.exe is created on disk. Every other file named by a planted value is
            // missing, so those values are the findings the scans look for.
            File.WriteAllText(Path.Combine(folder, "da.exe"), "");

            // An empty value name writes the key's default value, which holds the program path.
            // One entry names the missing fehlt.exe, the other names da.exe.
            Set(Registry.LocalMachine, AppPaths + "rswtest_cleaner_fehlt.exe", "", winFolder + @"\fehlt.exe");
            Set(Registry.LocalMachine, AppPaths + "rswtest_cleaner_da.exe", "", winFolder + @"\da.exe");
            // For the sound event, .Current names a missing wav and .Default names the present
            // da.exe, so only .Current can be a finding.
            Set(Registry.CurrentUser, Sound + @"\Ereignis\.Current", "", winFolder + @"\fehlt.wav");
            Set(Registry.CurrentUser, Sound + @"\Ereignis\.Default", "", winFolder + @"\da.exe");
            // OpenSaveMRU values a, b and c, with MRUList "cab" giving their order. Values a and c
            // name missing files; b names da.exe.
            Set(Registry.CurrentUser, Mru, "a", winFolder + @"\fehlt.txt");
            Set(Registry.CurrentUser, Mru, "b", winFolder + @"\da.exe");
            Set(Registry.CurrentUser, Mru, "c", winFolder + @"\auch weg.txt");
            Set(Registry.CurrentUser, Mru, "MRUList", "cab");

            // The cleaner view has to be opened through mnuRegCleaner before Grid, Cell or any
            // cleaner command can be used.
            frm = new frmMain();
            frm.Show();
            Command("mnuRegCleaner").PerformClick();
        }

        public void Dispose()
        {
            frm.Dispose();
            // The window is disposed before the keys are removed. Passing false to
            // DeleteSubKeyTree means a tree that was never planted, or that the cleaner already
            // deleted, raises no exception.
            Registry.LocalMachine.DeleteSubKeyTree(AppPaths + "rswtest_cleaner_fehlt.exe", false);
            Registry.LocalMachine.DeleteSubKeyTree(AppPaths + "rswtest_cleaner_da.exe", false);
            Registry.CurrentUser.DeleteSubKeyTree(Sound, false);
            Registry.CurrentUser.DeleteSubKeyTree(Mru, false);
            foreach (Tuple<RegistryKey, string> key in Planted)
            {
                key.Item1.DeleteSubKeyTree(key.Item2, false);
            }
        }

        /// <summary>
        /// CreateSubKey opens the key or creates it along with any missing parents. An empty name
        /// sets the default value.
        /// </summary>
        private static void Set(RegistryKey root, string key, string name, object data)
        {
            using (RegistryKey k = root.CreateSubKey(key))
            {
                k.SetValue(name, data);
            }
        }

        /// <summary>
        /// The id of a COM entry planted for these tests ({5e500000-…-00000000000n}, lower case as Mono gives key names).
        /// </summary>
        private static string Id(int n)
        {
            // The number n is appended as the twelfth digit of the last group. So a single-digit n
            // gives a complete id; for example, Id(5) ends in 000000000005.
            return "{5e500000-0000-0000-0000-00000000000" + n + "}";
        }

        private static string Rot13(string text)
        {
            // Moves each ASCII letter 13 places, up for A–M and down for N–Z in either case, and
            // leaves every other character unchanged, so 'ö', digits and punctuation pass through.
            // For example, "UEME" becomes "HRZR"; applying the method twice returns the original
            // text.
            return new string(text.Select(c => char.IsLetter(c) && c < 128 ? (char)(c + (char.ToUpper(c) < 'N' ? 13 : -13)) : c).ToArray());
        }

        /// <summary>
        /// Looks up a cleaner command by its item name in the drop-down of the main menu's
        /// mnuCleaner item.
        /// </summary>
        private ToolStripMenuItem Command(string name)
        {
            return (ToolStripMenuItem)((ToolStripMenuItem)frm.MainMenuStrip.Items["mnuCleaner"]).DropDownItems[name];
        }

        private SandGrid Grid
        {
            // The grid is searched for again on every use, through all nested controls, and the
            // first control named sdGridCleaner is taken.
            get { return (SandGrid)frm.Controls.Find("sdGridCleaner", true)[0]; }
        }

        /// <summary>
        /// A cell of a findings row by the cleaner's column field (gc_Pfad, gc_ErrorLong, gc_RemoveKey).
        /// </summary>
        private object Cell(GridRow row, string column)
        {
            // The column objects are private instance fields of cRegCleaner. They are read by
            // reflection from the grid's parent, which therefore has to be the cRegCleaner
            // instance.
            return row.GetCellValue((GridColumn)typeof(cRegCleaner).GetField(column, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Grid.Parent));
        }

        private rswDatabase.REGC_RemoveKey OnlyRemoval(GridRow row)
        {
            // Single throws unless the finding carries exactly one removal entry. Tests that use
            // this method therefore also prove that only one key or value is marked.
            return ((List<rswDatabase.REGC_RemoveKey>)Cell(row, "gc_RemoveKey")).Single();
        }

        private static void WaitFor(Func<bool> done)
        {
            // Polls up to 1000 times, pumping the message loop and sleeping 20 ms each round,
            // which gives about 20 seconds at most. The closing assert fails the test if the
            // condition still does not hold.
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
            // A step row is checked only if its primary text equals the localized text of one of
            // the given step keys. Every other step is unchecked, so no earlier test's selection
            // carries over.
            foreach (GridRow row in Grid.Rows)
            {
                row.Checked = steps.Select(s => Localization.getString(s)).Contains(row.GetCellValue(Grid.PrimaryColumn));
            }
            // Start turns disabled while the scan runs. Asserting that first keeps WaitFor from
            // returning at once on the enabled state from before the scan.
            Command("mnuCleanerStart").PerformClick();
            Assert.False(Command("mnuCleanerStart").Enabled);
            WaitFor(() => Command("mnuCleanerStart").Enabled);

            // Rows are keyed by their primary text. If two rows share a text, the later one
            // replaces the earlier.
            Dictionary<string, GridRow> rows = new Dictionary<string, GridRow>();
            foreach (GridRow row in Grid.Rows)
            {
                rows[(string)row.GetCellValue(Grid.PrimaryColumn)] = row;
            }
            return rows;
        }

        /// <summary>
        /// Checks only the given findings and deletes them from the menu, the dialog accepted.
        /// </summary>
        private void Delete(params GridRow[] findings)
        {
            // Only the given finding rows are checked; all others are unchecked, so only those are
            // deleted.
            foreach (GridRow row in Grid.Rows)
            {
                row.Checked = findings.Contains(row);
            }

            // The handler is declared before it is assigned so that the lambda can unhook itself
            // from Application.Idle.
            EventHandler accept = null;
            accept = (s, e) =>
            {
                // Idle fires while the delete command waits on its dialog. Once
                // frmRegCleaner_Delete is open, the handler unhooks itself so it acts only once,
                // then clicks the dialog's accept button.
                Form dialog = Application.OpenForms.OfType<frmRegCleaner_Delete>().FirstOrDefault();
                if (dialog != null)
                {
                    Application.Idle -= accept;
                    ((Button)dialog.AcceptButton).PerformClick();
                }
            };
            Application.Idle += accept;
            // The callers check the registry right after this call, without WaitFor.
            Command("mnuCleanerLoeschen").PerformClick();
        }

        [Fact]
        public void ScanFindsMissingProgramAndSoundFilePassesPresentOnes()
        {
            // Steps 2 and 9 cover App Paths and sound events. App Paths findings are keyed by the
            // program path.
            Dictionary<string, GridRow> rows = Scan("cRegClean_Step2_S", "cRegClean_Step9_S");

            Assert.Contains(winFolder + @"\fehlt.exe", rows.Keys);
            Assert.DoesNotContain(winFolder + @"\da.exe", rows.Keys);
            // one row for the event with the missing sound file (.Current; .Default is sound)
            Assert.Single(rows.Keys, k => k.Contains("rswtestcleaner"));
            // Delete becomes enabled once the scan has found something.
            Assert.True(Command("mnuCleanerLoeschen").Enabled);
        }

        [Fact]
        public void DeleteSavesCheckedFindingsThenRemovesThemAndWritesHistory()
        {
            // Steps 2 and 10 cover App Paths and the MRU lists. MRU value c is missing too but
            // stays in place, because only the rows for fehlt.exe and fehlt.txt are checked.
            Dictionary<string, GridRow> rows = Scan("cRegClean_Step2_S", "cRegClean_Step10_S");
            Delete(rows[winFolder + @"\fehlt.exe"], rows[winFolder + @"\fehlt.txt"]);

            // removed: the App Paths key and MRU value a, the list rebuilt from the values left
            Assert.Null(Registry.LocalMachine.OpenSubKey(AppPaths + "rswtest_cleaner_fehlt.exe"));
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Mru))
            {
                Assert.Null(k.GetValue("a"));
                Assert.Equal(winFolder + @"\auch weg.txt", k.GetValue("c"));
                // MRUList is compared after sorting, so only which letters remain (b and c) is
                // checked, not their order.
                Assert.Equal("bc", new string(((string)k.GetValue("MRUList")).OrderBy(c => c).ToArray()));
            }
            Assert.False(Command("mnuCleanerLoeschen").Enabled);

            // one History.xml record naming the cl_ file, which holds the key tree and both MRU values
            HistoryData record = MyHistorySet.ReadFile(Path.Combine(MyVars.HistoryPfad, "History.xml")).HistoryDataList.Single();
            Assert.Equal("Registry Cleaner", record.Header);
            string file = record.EntryDataList.Single().XMLFile;
            Assert.StartsWith("cl_", file);
            // The backup file named in the record is read from the RSWClean folder under the
            // history path, and the keys of all its parts are flattened into one list.
            RSWXMLWriter backup = new RSWXMLWriter(Path.Combine(MyVars.HistoryPfad, "RSWClean"), file).ReadFile();
            List<RSWXMLKey> keys = backup.XMLKeyList.SelectMany(p => p.EntryKeyList).ToList();
            RSWXMLKey app = keys.Single(k => k.KeyName.EndsWith("rswtest_cleaner_fehlt.exe"));
            // The backup stores a key's default value under the name (STANDARD).
            Assert.Equal(winFolder + @"\fehlt.exe", app.EntryValueList.Single(v => v.ValueName == "(STANDARD)").ValueData);
            RSWXMLKey mru = keys.Single(k => k.KeyName == Mru);
            // Each saved MRU entry is compared as name:data:action. MRUList is saved with its old
            // list "cab" and an empty action; value a is saved with its path and the action
            // MRUList.
            Assert.Equal(new[] { "MRUList:cab:", "a:" + winFolder + @"\fehlt.txt:MRUList" },
                mru.EntryValueList.Select(v => v.ValueName + ":" + v.ValueData + ":" + v.Aktion));

            // undone from the record in the tree Verlauf: key and value written back (its question answered yes)
            using (System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer())
            {
                // The undo asks a question in a message box. This timer ticks every 50 ms inside
                // that modal loop and sets Yes on any open form whose type name is MessageBoxForm.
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
                // Under the Cleaner root, the first child's first node is taken as this delete's
                // record. The toolbar's second item, index 1, is the undo command.
                tree.SelectedNode = tree.Nodes["Cleaner"].Nodes[0].Nodes[0];
                ((ToolStrip)frm.Controls.Find("toolBar1", true)[0]).Items[1].PerformClick();
            }
            // After the undo, the App Paths key is back with its path, and value a and the MRUList
            // order "cab" are restored.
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

        [Fact]
        public void UninstallAndProgramKeysStepsShowTheArpCacheKeyAndPassExcludedNamesInAnyCase()
        {
            // The same SlowInfoCache bytes are written under both ARPCache entries. Only
            // rswtest_arp_da has a matching Uninstall key.
            byte[] cache = new byte[552];
            cache[4] = 1;
            Set(Registry.LocalMachine, ArpCache + "rswtest_arp_fehlt", "SlowInfoCache", cache);
            Set(Registry.LocalMachine, ArpCache + "rswtest_arp_da", "SlowInfoCache", cache);
            // This Uninstall key points at the present da.exe and has an empty InstallSource.
            Set(Registry.LocalMachine, Uninstall + "rswtest_arp_da", "DisplayName", "RSW Test ARP");
            Set(Registry.LocalMachine, Uninstall + "rswtest_arp_da", "UninstallString", winFolder + @"\da.exe");
            Set(Registry.LocalMachine, Uninstall + "rswtest_arp_da", "InstallSource", "");
            // Software\Printers gets one empty subkey, and Software\rswtest_leer gets only the
            // empty subkey unter, so neither tree holds any values.
            Registry.CurrentUser.CreateSubKey(@"Software\Printers\rswtest_leer").Close();
            Registry.CurrentUser.CreateSubKey(@"Software\rswtest_leer\unter").Close();

            Dictionary<string, GridRow> rows = Scan("cRegClean_Step3_S", "cRegClean_Step4_S");

            // step 3: the ARPCache entry without its Uninstall key shows the ARPCache key it deletes
            Assert.Equal(ArpCache + "rswtest_arp_fehlt", (string)Cell(rows["rswtest_arp_fehlt"], "gc_Pfad"), true);
            Assert.DoesNotContain("rswtest_arp_da", rows.Keys);
            // an entry with an empty InstallSource is not proposed
            Assert.DoesNotContain("RSW Test ARP", rows.Keys);
            // step 4: an empty tree is proposed, one below an excluded name (Mono: "printers") is not
            Assert.Contains("rswtest_leer", rows.Keys);
            Assert.DoesNotContain(rows.Keys, k => k.Equals("Printers", StringComparison.OrdinalIgnoreCase));
        }

        [Fact]
        public void ComObjectsStepNamesOnlyTheBrokenPartAndDeletesJustThat()
        {
            // CLSID Id(1) names AppID Id(3), which is created. CLSID Id(2) names Id(4), which is
            // never created, while its InprocServer32 points at da.exe, so only that AppID value
            // is broken.
            Set(Registry.ClassesRoot, @"CLSID\" + Id(1), "AppID", Id(3));
            Registry.ClassesRoot.CreateSubKey(@"AppID\" + Id(3)).Close();
            Set(Registry.ClassesRoot, @"CLSID\" + Id(2), "", "RSW AppID fehlt");
            Set(Registry.ClassesRoot, @"CLSID\" + Id(2), "AppID", Id(4));
            Set(Registry.ClassesRoot, @"CLSID\" + Id(2) + @"\InprocServer32", "", winFolder + @"\da.exe");
            // Wow6432Node\CLSID\Id(1) makes Wow6432Node a key under HKCR. A Browser Helper Object
            // key Id(8) is planted under HKLM with no CLSID\Id(8), and the test expects a row
            // keyed Id(8).
            Registry.ClassesRoot.CreateSubKey(@"Wow6432Node\CLSID\" + Id(1)).Close();
            Registry.LocalMachine.CreateSubKey(Bho + Id(8)).Close();
            // The shellex entry under rswtest.shellex.fehlt names Id(8), which has no CLSID key.
            // The one under rswtest.shellex.da names Id(1), which has one.
            Set(Registry.ClassesRoot, "rswtest.shellex.fehlt", "", "RSW ShellEx fehlt");
            Set(Registry.ClassesRoot, @"rswtest.shellex.fehlt\shellex\" + Id(7), "", Id(8));
            Set(Registry.ClassesRoot, "rswtest.shellex.da", "", "RSW ShellEx da");
            Set(Registry.ClassesRoot, @"rswtest.shellex.da\shellex\" + Id(9), "", Id(1));
            // TypeLib Id(5) has version 1.0 with no win32 path and version 2.0 pointing at da.exe.
            // TypeLib Id(6) has only a 1.0 that points at da.exe.
            Registry.ClassesRoot.CreateSubKey(@"TypeLib\" + Id(5) + @"\1.0\0").Close();
            Set(Registry.ClassesRoot, @"TypeLib\" + Id(5) + @"\2.0\0\win32", "", winFolder + @"\da.exe");
            Set(Registry.ClassesRoot, @"TypeLib\" + Id(6) + @"\1.0\0\win32", "", winFolder + @"\da.exe");

            Dictionary<string, GridRow> rows = Scan("cRegClean_Step8_S");

            // the missing AppID: only that value, and the text names it
            rswDatabase.REGC_RemoveKey appId = OnlyRemoval(rows["RSW AppID fehlt"]);
            // ValueData holds the missing AppID, and DelTree is false, so only the value is
            // removed, not the CLSID key.
            Assert.Equal("AppID:" + Id(4) + ":False", appId.ValueName + ":" + appId.ValueData + ":" + appId.DelTree);
            Assert.Contains("AppID " + Id(4), (string)Cell(rows["RSW AppID fehlt"], "gc_ErrorLong"));
            // Wow6432Node is left to its own pass, not taken for a ProgID (which ended the step before the BHO pass)
            Assert.DoesNotContain(rows.Keys, k => k.Equals("Wow6432Node", StringComparison.OrdinalIgnoreCase));
            Assert.Contains(Id(8), rows.Keys);
            // a single shellex entry naming a missing CLSID
            Assert.Equal(@"rswtest.shellex.fehlt\shellex\" + Id(7), OnlyRemoval(rows["RSW ShellEx fehlt"]).Path, true);
            // a type library with one broken version: only that version
            Assert.Equal(@"TypeLib\" + Id(5) + @"\1.0", OnlyRemoval(rows[Id(5)]).Path, true);
            // None of the sound entries is listed: the CLSID whose AppID exists, the shellex
            // naming an existing CLSID, and the TypeLib with a valid version.
            Assert.Empty(new[] { Id(1), "RSW ShellEx da", Id(6) }.Intersect(rows.Keys));

            Delete(rows["RSW AppID fehlt"], rows["RSW ShellEx fehlt"], rows[Id(5)]);

            // After the delete, CLSID Id(2) keeps InprocServer32 but loses AppID. The shellex
            // parent stays with only its entry gone, and TypeLib Id(5) keeps only 2.0.
            using (RegistryKey k = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + Id(2)))
            {
                Assert.Null(k.GetValue("AppID"));
                Assert.NotNull(k.OpenSubKey("InprocServer32"));
            }
            Assert.NotNull(Registry.ClassesRoot.OpenSubKey(@"rswtest.shellex.fehlt\shellex"));
            Assert.Null(Registry.ClassesRoot.OpenSubKey(@"rswtest.shellex.fehlt\shellex\" + Id(7)));
            Assert.Equal(new[] { "2.0" }, Registry.ClassesRoot.OpenSubKey(@"TypeLib\" + Id(5)).GetSubKeyNames());
        }

        [Fact]
        public void ComObjectsStepProposesAProgIdWithoutValuesAndKeepsItsTwin()
        {
            // rswtest.progid.leer has neither values nor subkeys. rswtest.progid.da has only a
            // default value.
            Registry.ClassesRoot.CreateSubKey("rswtest.progid.leer").Close();
            Set(Registry.ClassesRoot, "rswtest.progid.da", "", "RSW ProgID da");

            Dictionary<string, GridRow> rows = Scan("cRegClean_Step8_S");

            // a key with no values gives GetAllSubValues null: that is no values, not the end of the step
            rswDatabase.REGC_RemoveKey leer = OnlyRemoval(rows["rswtest.progid.leer"]);
            // Path and DelTree are compared ignoring case: the whole empty key is to be removed.
            Assert.Equal("rswtest.progid.leer:True", leer.Path + ":" + leer.DelTree, true);
            Assert.DoesNotContain("RSW ProgID da", rows.Keys);
            // No row is keyed by the twin's name or by any name starting with it.
            Assert.DoesNotContain(rows.Keys, k => k.StartsWith("rswtest.progid.da", StringComparison.OrdinalIgnoreCase));
        }

        [Fact]
        public void MruStepShowsUserAssistNamesAsStoredAndRecentDocsDeleteWritesNoMruList()
        {
            // Only Editor.lnk is created in Zubehör; Fehlt.lnk is not.
            Directory.CreateDirectory(Path.Combine(folder, "Zubehör"));
            File.WriteAllText(Path.Combine(folder, "Zubehör", "Editor.lnk"), "");
            // UserAssist value names are stored through Rot13 over "UEME_RUNPATH:" plus the path,
            // each with 16 zero bytes as data.
            Set(Registry.CurrentUser, UserAssist + @"\Count", Rot13("UEME_RUNPATH:" + winFolder + @"\Zubehör\Editor.lnk"), new byte[16]);
            Set(Registry.CurrentUser, UserAssist + @"\Count", Rot13("UEME_RUNPATH:" + winFolder + @"\Zubehör\Fehlt.lnk"), new byte[16]);
            // Value 0 holds the file name as UTF-16 with a terminating NUL. MRUListEx is the only
            // other value under RecentDocs.
            Set(Registry.CurrentUser, RecentDocs, "0", Encoding.Unicode.GetBytes("rswtest_fehlt.txt\0"));
            Set(Registry.CurrentUser, RecentDocs, "MRUListEx", new byte[] { 0, 0, 0, 0, 255, 255, 255, 255 });

            Dictionary<string, GridRow> rows = Scan("cRegClean_Step10_S");

            // UserAssist: the name decoded as stored ('ö' stays); the present shortcut passes
            Assert.Contains(winFolder + @"\Zubehör\Fehlt.lnk", rows.Keys);
            Assert.DoesNotContain(rows.Keys, k => k.EndsWith("Editor.lnk"));

            // RecentDocs keeps MRUListEx: the delete writes no MRUList
            Delete(rows["rswtest_fehlt.txt"]);
            // After the delete, value 0 is gone and MRUListEx is the only value left, with no
            // MRUList added.
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(RecentDocs))
            {
                Assert.Equal(new[] { "MRUListEx" }, k.GetValueNames());
            }
        }
    }
}
