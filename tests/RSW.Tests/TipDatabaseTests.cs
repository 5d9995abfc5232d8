/*
 * Checks the shipped tip database loaded by Program.Start and the in-memory classes that hold a
 * tip's registry state. One group of tests starts the program in a fresh data folder and inspects
 * DBStatus.db. They look at how the main tree shows tips, which roots, input types and list
 * markers the shipped rows use, and how each tip's system names match its BSSysteme. The remaining
 * tests build DB_TipStatus, DB_KeyList and DB_ValueList objects directly. They check upper-case
 * keying, change tracking, replacement by panel index, sorting and placement by index.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using rswDatabase;
using welteMex;
using Xunit;
using ZALLERIA;

namespace RSW.Tests
{
    public class TipDatabaseTests
    {
        private static RSWDatabase StartAndGetTipDB()
        {
            TestFolders.NewDataFolder();
            Program.Start();
            // A failed load stops the test here instead of failing later on a null db.
            Assert.True(Program.DBStatus.bDBLoad);
            return Program.DBStatus.db;
        }

        [Fact]
        public void StartOpensShippedFileAndTreeShowsGroupsThenTips()
        {
            RSWDatabase db = StartAndGetTipDB();

            using (frmMain frm = new frmMain())
            {
                TreeView tv = (TreeView)frm.Controls.Find("tvTipps", true)[0];
                // There is one root node per distinct group name, so tips that share a group share
                // a node.
                Assert.Equal(db.Tips.Select(t => t.GroupName).Distinct().Count(), tv.Nodes.Count);
                foreach (DB_Tip tip in db.Tips)
                {
                    // Nodes are keyed by group name and by TipID as text; the indexers throw if
                    // either key is missing.
                    TreeNode node = tv.Nodes[tip.GroupName].Nodes[tip.TipID.ToString()];
                    Assert.Equal(tip.Header, node.Text);
                    // The node's Tag holds the tip object itself, not a copy or an id.
                    Assert.Same(tip, node.Tag);
                }
            }
        }

        [Fact]
        public void ShippedTipsCoverEveryPanelInputTypAndMarker()
        {
            List<DB_TipData> rows = StartAndGetTipDB().Tips.SelectMany(t => t.TipData).ToList();

            // Panels as cTipShow assigns them: HKCU/HKLM split by PolicyKey, HKCR/HKU not.
            HashSet<string> panels = new HashSet<string>(rows.Select(r =>
                (r.PolicyKey && (r.RootKey == "HKCU" || r.RootKey == "HKLM") ? "Policy-" : "") + r.RootKey));
            Assert.Equal(new[] { "HKCR", "HKCU", "HKLM", "HKU", "Policy-HKCU", "Policy-HKLM" }, panels.OrderBy(p => p));
            // The listed set must lie inside the rows' input types, so each of these numbers
            // occurs in at least one shipped row.
            Assert.Subset(new HashSet<int>(rows.Select(r => r.InputTyp)), new HashSet<int> { 1, 2, 3, 4, 5, 6, 7, 8, 10, 11, 12, 14, 15 });
            // At least one HKU row must start its path with the "[SID]" placeholder.
            Assert.Contains(rows, r => r.RootKey == "HKU" && r.Pfad.StartsWith("[SID]"));
            foreach (string marker in new[] { "[RSW:KONTEXTMENU]", "[RSW:KEYLIST]", "[RSW:UNINST]" })
                Assert.Contains(rows, r => r.InputTyp == 8 && r.ValueName == marker);
            foreach (string entry in new[] { "[RSW:KEYNAME]", "[RSW:COUNTER]" })
                Assert.Contains(rows, r => r.InputTyp == 8 && r.ValueName == "[RSW:VALUELIST]" && r.Entry == entry);

            // Single throws unless exactly one tip has CheckVersion set.
            DB_Tip version = Program.DBStatus.db.Tips.Single(t => t.CheckVersion);
            // Both strings are '#'-separated, and they must split into the same number of parts.
            Assert.Equal(version.ReplaceVersion.Split('#').Length, version.DescriptionVersion.Split('#').Length);
            Assert.Contains("[Version]", version.TipData[0].Pfad);
        }

        [Fact]
        public void EachTipsSystemsComeOutOfBSSystemeAsWritten()
        {
            foreach (DB_Tip tip in StartAndGetTipDB().Tips)
            {
                BSSysteme bs = tip.Systeme;
                // Only numbers 1 to MaxBS - 1 are tried; with MaxBS 5 those are 1, 2, 3 and 4.
                // Each number the tip is suitable for yields its column name.
                List<string> suitable = Enumerable.Range(1, bs.MaxBS - 1).Where(n => bs.ISSuitable(n)).Select(n => bs.DBColumnName(n)).ToList();
                Assert.NotEmpty(suitable);
                // Both sides are sorted, so only the names count, not their order.
                Assert.Equal(tip.SystemNamen.OrderBy(s => s), suitable.OrderBy(s => s));
            }
        }

        [Fact]
        public void ListsAreKeyedByUpperCaseNameAndDefaultValueAsStandard()
        {
            DB_TipStatus ts = new DB_TipStatus();
            DB_KeyList key = new DB_KeyList();
            key.KeyName = "command";
            DB_ValueList standard = new DB_ValueList();
            standard.ValueName = "";
            key.addValueList(standard);
            ts.addKeyList(key);
            DB_ValueList value = new DB_ValueList();
            value.ValueName = "Hans";
            ts.addValueList(value);

            // "command" is found as "COMMAND", and the empty value name is found as "(STANDARD)".
            Assert.Same(standard, ts.KeyList["COMMAND"].ValueList["(STANDARD)"]);
            Assert.Same(value, ts.ValueList["HANS"]);
            // Adding an entry to a list marks it as existing.
            Assert.True(key.KeyExist && value.KeyExist);

            // A second read of the same panel replaces the first.
            DB_TipData row = new DB_TipData();
            DB_TipStatus again = new DB_TipStatus();
            row.addTipStatus(2, ts);
            row.addTipStatus(2, again);
            Assert.Same(again, row.TipStatus[2]);
        }

        [Fact]
        public void ValueKeepsFirstNameAndDataAndEditsMarkItAndItsStatusChanged()
        {
            DB_TipStatus ts = new DB_TipStatus();
            DB_KeyList key = new DB_KeyList();
            key.KeyName = "open";
            DB_ValueList value = new DB_ValueList();
            value.ValueName = "";
            value.ValueData = "Öffnen";
            key.addValueList(value);
            ts.addKeyList(key);
            // Name and data set before adding are the starting state, not an edit.
            Assert.False(value.IsChange);
            Assert.False(ts.IsChange);

            // frmContextmenu sets only ValueData (and a new name): that alone marks the change.
            value.ValueData = "Öffnen";
            // Writing the same data again leaves IsChange false.
            Assert.False(value.IsChange);
            value.ValueData = "Bearbeiten";
            value.ValueName = "neu";
            Assert.True(value.IsChange);
            // The Old properties keep the first name and data, even after a new name was set.
            Assert.Equal("", value.ValueNameOld);
            Assert.Equal("Öffnen", value.ValueDataOld);
            // The status reports a change because a value inside one of its keys changed.
            Assert.True(ts.IsChange);

            // A deleted entry counts too.
            DB_TipStatus ts2 = new DB_TipStatus();
            DB_ValueList deleted = new DB_ValueList();
            deleted.ValueName = "1";
            ts2.addValueList(deleted);
            deleted.IsDelete = true;
            Assert.True(ts2.IsChange);
        }

        [Fact]
        public void AdmTipsSortByGroupNameAndCleanerFindingsKeepTheirNumber()
        {
            TipList_ADM b = new TipList_ADM();
            b.GroupName = "System";
            TipList_ADM a = new TipList_ADM();
            a.GroupName = "Desktop";
            List<TipList_ADM> list = new List<TipList_ADM> { b, a };
            // Sort orders by GroupName, so "Desktop" comes before "System".
            list.Sort();
            Assert.Equal(new[] { a, b }, list);

            DB_RegCleamer cleamer = new DB_RegCleamer();
            REGC_KeyList finding = new REGC_KeyList();
            finding.RemoveKey.Add(new REGC_RemoveKey());
            // Passing the current count as the index appends, which places finding at index 1.
            cleamer.addKeyList(cleamer.KeyList.Count, new REGC_KeyList());
            cleamer.addKeyList(cleamer.KeyList.Count, finding);
            Assert.Same(finding, cleamer.KeyList[1]);
        }
    }
}
