/*
 * Applies tips through the main window and checks the records the history writes to History.xml,
 * then undoes or deletes those records from the Verlauf tree. The constructor writes values under
 * HKCU\Software\RSWTest\History and adds three tips to the database. It then opens frmMain and
 * starts a timer that answers Yes on every message box; Dispose stops the timer, closes the window
 * and removes the key tree. Apply runs a tip, Command runs a record command, and Records rereads
 * the file on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using rswDatabase;
using Xunit;
using ZALLERIA;

namespace RSW.Tests
{
    /// <summary>
    /// The history from the main window: a tip applied there, its record in the tree Verlauf shown,
    /// undone and deleted.
    /// </summary>
    public class HistoryTests : IDisposable
    {
        private const string Key = @"Software\RSWTest\History";

        private readonly frmMain frm;
        /// <summary>
        /// Runs for the whole test, and Dispose stops it before closing the window.
        /// </summary>
        private readonly Timer answer = new Timer();

        public HistoryTests()
        {
            TestFolders.NewDataFolder();
            Program.Start();
            // The version key \2 holds "alt". The Uninstall tree holds one program with a subkey
            // Teil that carries the int 7.
            Set(@"\2", "Wert", "alt");
            Set(@"\Uninstall\RSWTestProg", "DisplayName", "RSW Testprogramm");
            Set(@"\Uninstall\RSWTestProg\Teil", "Zahl", 7);

            // a tip with [Version] in its path (version 2 is found) and the list of uninstall keys
            DB_Tip version = Tip(9101, "History-Versionstipp", Row(@"\[Version]", "Wert", 2));
            // With CheckVersion on, [Version] in the row's path is replaced from the list 1#2.
            // Only \2 exists.
            version.CheckVersion = true;
            version.ReplaceVersion = "1#2";
            version.DescriptionVersion = "Eins#Zwei";
            Program.DBStatus.db.Tips.Add(version);
            // The [RSW:UNINST] row with input type 8 shows the uninstall keys as a list view;
            // DeleteUninstallKey checks its first item.
            Program.DBStatus.db.Tips.Add(Tip(9102, "History-Deinstallation", Row(@"\Uninstall", "[RSW:UNINST]", 8)));
            // Two rows on the same key \3, for values A and B.
            DB_Tip two = Tip(9103, "History-Zwei Werte", Row(@"\3", "A", 2));
            two.TipData.Add(Row(@"\3", "B", 2));
            Program.DBStatus.db.Tips.Add(two);

            frm = new frmMain();
            frm.Show();
            // message boxes (a question before restoring a backup file, the notice after an undo) say yes
            answer.Interval = 50;
            answer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    form.DialogResult = DialogResult.Yes;
                }
            };
            answer.Start();
        }

        public void Dispose()
        {
            answer.Dispose();
            frm.Dispose();
            Registry.CurrentUser.DeleteSubKeyTree(Key, false);
        }

        #region --- Hilfen ---
        private static void Set(string key, string name, object data)
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Key + key))
            {
                k.SetValue(name, data);
            }
        }

        private static object Get(string key, string name)
        {
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Key + key))
            {
                // A missing key gives null instead of an exception.
                return k == null ? null : k.GetValue(name);
            }
        }

        private static DB_TipData Row(string pfad, string valueName, int inputTyp)
        {
            DB_TipData row = new DB_TipData();
            row.RootKey = "HKCU";
            row.Pfad = Key + pfad;
            row.ValueName = valueName;
            row.ValueTyp = DB_RegValueTyps.REG_SZ;
            row.InputTyp = inputTyp;
            return row;
        }

        private static DB_Tip Tip(long id, string header, DB_TipData row)
        {
            DB_Tip tip = new DB_Tip();
            tip.TipID = id;
            tip.Header = header;
            tip.GroupName = "RSWTest";
            tip.TipData.Add(row);
            return tip;
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Walks depth first, listing each control before its own children. Nodes below walks
            // tree nodes the same way.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
        }

        private Control View
        {
            // Returns the control shown in pnlView, or null when there is none. SingleOrDefault
            // throws if there are several.
            get { return frm.Controls.Find("pnlView", true)[0].Controls.Cast<Control>().SingleOrDefault(); }
        }

        private TreeView Tree(string name)
        {
            // The tab holding the tree is selected before the tree is returned.
            TreeView tree = (TreeView)frm.Controls.Find(name, true)[0];
            ((TabControl)frm.Controls.Find("tabControl1", true)[0]).SelectedTab = (TabPage)tree.Parent;
            return tree;
        }

        /// <summary>
        /// Shows the tip from the tree Tipps, activates its rows, lets the change act on each row's
        /// control and applies them with Tipp > Übernehmen.
        /// </summary>
        private void Apply(string header, Action<Control> change)
        {
            TreeView tree = Tree("tvTipps");
            tree.SelectedNode = Nodes(tree.Nodes).Single(n => n.Text == header);
            // Every check group of the shown tip is checked before the change, so each of its rows
            // is applied.
            foreach (cCheckGroupBox group in All(View).OfType<cCheckGroupBox>().ToList())
            {
                group.SetChecked = true;
                change(group);
            }
            // Übernehmen is found by its text among all drop-down items of the main menu, and
            // Single throws if that text appears twice.
            frm.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())
                .Single(m => m.Text == "&Übernehmen").PerformClick();
        }

        /// <summary>
        /// Shows the record from the tree Verlauf and clicks a command of its view (0 Löschen, 1 Rückgängig).
        /// </summary>
        private void Command(string header, int button)
        {
            TreeView tree = Tree("tvVerlauf");
            tree.SelectedNode = Nodes(tree.Nodes).Single(n => n.Text == header);
            ((ToolStrip)View.Controls["toolBar1"]).Items[button].PerformClick();
            // DoEvents lets the command and the view finish reacting before the test checks them.
            Application.DoEvents();
        }

        private static List<HistoryData> Records()
        {
            return MyHistorySet.ReadFile(Path.Combine(MyVars.HistoryPfad, "History.xml")).HistoryDataList;
        }

        private string DeleteUninstallKey()
        {
            // Checking the first list item marks RSWTestProg, and applying deletes it. The method
            // returns the backup file name from the single record.
            Apply("History-Deinstallation", g => All(g).OfType<ListView>().Single().Items[0].Checked = true);
            Assert.Null(Registry.CurrentUser.OpenSubKey(Key + @"\Uninstall\RSWTestProg"));
            return Records().Single().EntryDataList.Single().XMLFile;
        }
        #endregion

        [Fact]
        public void UndoOfAppliedTipRestoresRegistryAndDropsRecord()
        {
            // The tip has one text box, and "neu" replaces "alt".
            Apply("History-Versionstipp", g => All(g).OfType<TextBox>().Single().Text = "neu");
            Assert.Equal("neu", Get(@"\2", "Wert"));
            // the record names the key written, [Version] replaced
            Assert.Equal(Key + @"\2", Records().Single().EntryDataList.Single().Pfad);

            // Index 1 of the view's toolbar is Rückgängig (undo).
            Command("History-Versionstipp", 1);

            Assert.Equal("alt", Get(@"\2", "Wert"));
            Assert.Null(Registry.CurrentUser.OpenSubKey(Key + @"\[Version]"));
            // The undo drops the record, and the view is left empty.
            Assert.Empty(Records());
            Assert.Null(View);

            // A 0->1, B 0->1, B set back: Undo stays enabled for A.
            Set(@"\3", "A", "0");
            Set(@"\3", "B", "0");
            Apply("History-Zwei Werte", g => All(g).OfType<TextBox>().Single().Text = "1");
            Set(@"\3", "B", "0");
            TreeView tree = Tree("tvVerlauf");
            tree.SelectedNode = Nodes(tree.Nodes).Single(n => n.Text == "History-Zwei Werte");
            Assert.True(((ToolStrip)View.Controls["toolBar1"]).Items[1].Enabled);
        }

        [Fact]
        public void UndoOfUninstallFileRewritesDeletedKeys()
        {
            DeleteUninstallKey();

            Command("History-Deinstallation", 1);

            Assert.Equal("RSW Testprogramm", Get(@"\Uninstall\RSWTestProg", "DisplayName"));
            // The value comes back as an int, so its type is restored along with the data.
            Assert.Equal(7, Get(@"\Uninstall\RSWTestProg\Teil", "Zahl"));
            // Undoing this backup file keeps its record.
            Assert.Single(Records());
        }

        [Fact]
        public void DeleteRemovesRecordAndItsFile()
        {
            string file = DeleteUninstallKey();

            Command("History-Deinstallation", 0);

            Assert.Empty(Records());
            // The backup file is stored under RSWhlxml in the history path and is removed together
            // with the record.
            Assert.False(File.Exists(Path.Combine(MyVars.HistoryPfad, "RSWhlxml", file)));
            // Deleting the record brings back no keys.
            Assert.Null(Registry.CurrentUser.OpenSubKey(Key + @"\Uninstall\RSWTestProg"));
            // one root for each kind, each with its placeholder
            TreeView tree = Tree("tvVerlauf");
            Assert.Equal(new[] { "History", "Cleaner" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Name));
            Assert.All(tree.Nodes.Cast<TreeNode>(), n => Assert.Equal("Tree", n.Nodes.Cast<TreeNode>().Single().Name));
        }
    }
}
