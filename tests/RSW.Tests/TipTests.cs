/*
 * Shows tips in a cTipShow inside a host form and edits its controls as a user would. It applies
 * the edits with UpdateChanges, then checks the registry, the history file and the dialogs that
 * appeared. The tests work under one HKCU path and, for "[SID]" rows, under the same path below
 * the current user's SID in HKU; the constructor and Dispose clear both. Rows are built with Row
 * and Tip, and controls are found by walking the control tree. Modal dialogs raised during an
 * action are answered by queued callbacks polled from a timer. RegTool is also checked on its own
 * while it reads a context-menu key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Divelements.Navisight;
using Microsoft.Win32;
using rswDatabase;
using Xunit;
using ZALLERIA;

namespace RSW.Tests
{
    public class TipTests : IDisposable
    {
        /// <summary>
        /// Relative path used under HKCU and, below the user's SID, under HKU.
        /// </summary>
        private const string Pfad = @"Software\RSWTest\Tips";

        /// <summary>
        /// xUnit creates a new instance for each test. So each test runs after Program.Start in its
        /// own data folder, with the test keys cleared.
        /// </summary>
        public TipTests()
        {
            TestFolders.NewDataFolder();
            Program.Start();
            // Removes keys left over from an earlier run before the test writes anything.
            Dispose();
        }

        public void Dispose()
        {
            // Passing false means no exception is thrown when the tree does not exist.
            Registry.CurrentUser.DeleteSubKeyTree(Pfad, false);
            Registry.Users.DeleteSubKeyTree(MyVars.UserSid + "\\" + Pfad, false);
        }

        #region --- Hilfen ---
        private static DB_TipData Row(string rootKey, string valueName, int valueTyp, int inputTyp)
        {
            DB_TipData row = new DB_TipData();
            row.RootKey = rootKey;
            // HKU rows get the "[SID]" placeholder. The history check later expects it to be
            // replaced by MyVars.UserSid.
            row.Pfad = (rootKey == "HKU" ? @"[SID]\" : "") + Pfad;
            row.ValueName = valueName;
            row.ValueTyp = valueTyp;
            row.InputTyp = inputTyp;
            return row;
        }

        /// <summary>Zeigt den Tipp in einem Fenster (Schaltflächen klicken nur, wenn sie sichtbar sind).</summary>
        private static Form Show(DB_Tip tip, out cTipShow show)
        {
            Form host = new Form();
            host.Size = new System.Drawing.Size(900, 700);
            show = new cTipShow(tip);
            show.Dock = DockStyle.Fill;
            host.Controls.Add(show);
            host.Show();
            return host;
        }

        private static DB_Tip Tip(params DB_TipData[] rows)
        {
            DB_Tip tip = new DB_Tip();
            // Fixed id, matched against HistoryData.TipID after applying.
            tip.TipID = 9001;
            tip.Header = "Testtipp";
            tip.TipData.AddRange(rows);
            return tip;
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Walks depth-first, each control before its children, so nested panes and group boxes
            // are reached.
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                    yield return d;
            }
        }

        /// <summary>Die Gruppe einer Zeile (ihr Kästchen schaltet sie aktiv) und ein Eingabefeld darin.</summary>
        private static cCheckGroupBox Group(cTipShow show, string valueName, int nth = 0)
        {
            // Groups are matched through the TipNumber in their Tag. nth picks among rows with the
            // same value name, such as two "[RSW:VALUELIST]" rows.
            return All(show).OfType<cCheckGroupBox>().Where(g => ((rswTippDB.TipNumber)g.Tag).tipData.ValueName == valueName).ElementAt(nth);
        }

        private static T In<T>(Control group, int nth = 0) where T : Control
        {
            // Controls named "checkBox1" are skipped, so In<CheckBox> returns an input box and not
            // that control.
            return All(group).OfType<T>().Where(c => c.Name != "checkBox1").ElementAt(nth);
        }

        private static RegistryKey Key()
        {
            // Opens the test key for writing, creating it if it is missing; callers dispose it.
            return Registry.CurrentUser.CreateSubKey(Pfad);
        }

        private static HistoryData LastHistory()
        {
            // The last record in History.xml is the one written by the test's latest apply.
            return MyHistorySet.ReadFile(MyTools.CheckPfadBackslash(MyVars.HistoryPfad) + "History.xml").HistoryDataList.Last();
        }

        /// <summary>
        /// Beantwortet die nächsten Dialoge (MessageBox, frmContextmenu) der Reihe nach, sobald sie offen sind.
        /// </summary>
        private static void Answer(params Action<Form>[] answers)
        {
            // Callbacks are used in the order the dialogs appear: the first dialog gets the first
            // callback.
            Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
            HashSet<Form> done = new HashSet<Form>();
            Timer timer = new Timer();
            timer.Interval = 100;
            // The WinForms timer ticks on the UI thread, also inside a modal dialog's message
            // loop. That lets it reach a dialog that is blocking the test's own call.
            timer.Tick += delegate
            {
                // Form.ActiveForm is added as a second source for the open modal form. The done
                // set keeps a dialog that is still closing from getting a second answer.
                Form f = Application.OpenForms.Cast<Form>().Concat(new[] { Form.ActiveForm })
                    .FirstOrDefault(x => x != null && x.Modal && x.Visible && !done.Contains(x));
                if (f == null)
                    return;
                done.Add(f);
                queue.Dequeue()(f);
                // Disposed once the queue is empty, so later dialogs are not answered.
                if (queue.Count == 0)
                    timer.Dispose();
            };
            timer.Start();
        }

        private static Action<Form> Close(DialogResult result)
        {
            // Der Dialog schließt mit diesem Ergebnis (Monos MessageBox gibt seinen Knöpfen kein DialogResult).
            return f => f.DialogResult = result;
        }
        #endregion

        [Fact]
        public void ShowAndApplyWritesRegistryAndHistory()
        {
            // Each row becomes one group in the shown tip, in the order passed to Tip.
            DB_TipData name = Row("HKCU", "Name", DB_RegValueTyps.REG_SZ, 2);
            DB_TipData flag = Row("HKU", "Flag", DB_RegValueTyps.REG_DWORD, 1);
            flag.Min = "0";
            flag.Max = "1";
            DB_TipData minuten = Row("HKCU", "Minuten", DB_RegValueTyps.REG_DWORD, 3);
            minuten.Min = "1";
            minuten.Max = "120";
            minuten.Entry = "60";
            DB_TipData leer = Row("HKU", "Leer", DB_RegValueTyps.REG_DWORD, 3);
            leer.Min = "1";
            leer.Max = "120";
            leer.Entry = "60";
            // The stored 900 shows as 900 / 60 = 15 in the box. After the box is set to 20, the
            // write is 20 × 60 = 1200.
            using (RegistryKey k = Key())
                k.SetValue("Minuten", 900, RegistryValueKind.DWord);
            // A value of the wrong type is deleted at the [SID] path when the tip is shown.
            using (RegistryKey k = Registry.Users.CreateSubKey(MyVars.UserSid + "\\" + Pfad))
                k.SetValue("Flag", "x");

            cTipShow show;
            using (Show(Tip(name, flag, minuten, leer), out show))
            {
                using (RegistryKey k = Registry.Users.OpenSubKey(MyVars.UserSid + "\\" + Pfad))
                    Assert.Null(k.GetValue("Flag"));
                // HKU holds no active row yet: its pane is there, collapsed; values with a unit are shown divided.
                ExplorerBarPane hku = All(show).OfType<ExplorerBarPane>().Single(p => p.Text == "HKU");
                Assert.True(hku.Visible && hku.Collapsed);
                // Takes the first numeric box in the Minuten group.
                NumericUpDown nud = In<NumericUpDown>(Group(show, "Minuten"));
                Assert.Equal(15, nud.Value);

                // SetChecked switches a row's group to active.
                Group(show, "Name").SetChecked = true;
                In<TextBox>(Group(show, "Name")).Text = "Erika";
                Group(show, "Flag").SetChecked = true;
                In<CheckBox>(Group(show, "Flag")).Checked = true;
                nud.Value = 20;
                // A missing value with a unit is written as the box shows it (Min 1) times Entry.
                Group(show, "Leer").SetChecked = true;
                // Applies without the removal mode that
                // RemoveDeletesEachValueOnlyAfterItsConfirmation uses.
                show.UpdateChanges(false, true);
            }

            using (RegistryKey k = Key())
            {
                Assert.Equal("Erika", k.GetValue("Name"));
                Assert.Equal(1200, k.GetValue("Minuten"));
            }
            using (RegistryKey k = Registry.Users.OpenSubKey(MyVars.UserSid + "\\" + Pfad))
            {
                // The ticked box writes 1 at the [SID] path in HKU.
                Assert.Equal(1, k.GetValue("Flag"));
                Assert.Equal(60, k.GetValue("Leer"));
            }

            HistoryData history = LastHistory();
            Assert.Equal(9001, history.TipID);
            // History entries follow the tip's row order.
            Assert.Equal(new[] { "Name", "Flag", "Minuten", "Leer" }, history.EntryDataList.Select(e => e.ValueName));
            EntryHisData hkuEntry = history.EntryDataList[1];
            Assert.Equal(MyVars.UserSid + "\\" + Pfad, hkuEntry.Pfad);
            // Flag was deleted when the tip was shown, so its record marks the value as absent
            // before the change.
            Assert.False(hkuEntry.ValueExist);
            EntryHisData unitEntry = history.EntryDataList[2];
            // History keeps the raw registry numbers, not the divided 15 and 20 that the box
            // showed.
            Assert.Equal("900", unitEntry.OldValue);
            Assert.Equal("1200", unitEntry.NewValue);
        }

        [Fact]
        public void ApplyWithAnUnreadableHistoryWritesTheValueAndLeavesTheFile()
        {
            string history = MyTools.CheckPfadBackslash(MyVars.HistoryPfad) + "History.xml";
            Directory.CreateDirectory(MyVars.HistoryPfad);
            // Truncated XML makes reading the history fail.
            File.WriteAllText(history, "<HistoryList><kaputt");
            cTipShow show;
            using (Show(Tip(Row("HKCU", "Name", DB_RegValueTyps.REG_SZ, 2)), out show))
            {
                Group(show, "Name").SetChecked = true;
                In<TextBox>(Group(show, "Name")).Text = "Erika";
                // The read error is shown once and confirmed.
                Answer(Close(DialogResult.OK));
                show.UpdateChanges(false, true);
            }

            using (RegistryKey k = Key())
                Assert.Equal("Erika", k.GetValue("Name"));
            // The broken file is left as it was rather than rewritten.
            Assert.Equal("<HistoryList><kaputt", File.ReadAllText(history));
        }

        [Fact]
        public void RemoveDeletesEachValueOnlyAfterItsConfirmation()
        {
            using (RegistryKey k = Key())
            {
                // Both values exist before the removal.
                k.SetValue("A", "eins");
                k.SetValue("B", "zwei");
            }
            cTipShow show;
            using (Show(Tip(Row("HKCU", "A", DB_RegValueTyps.REG_SZ, 2), Row("HKCU", "B", DB_RegValueTyps.REG_SZ, 2)), out show))
            {
                // Answers go to the removal confirmations in row order: A gets Yes, B gets No.
                Answer(Close(DialogResult.Yes), Close(DialogResult.No));
                // true as the first argument removes the tip's values, each one confirmed on its
                // own.
                show.UpdateChanges(true, true);
            }

            using (RegistryKey k = Key())
            {
                Assert.Null(k.GetValue("A"));
                Assert.Equal("zwei", k.GetValue("B"));
            }
            // Only the confirmed removal is recorded.
            EntryHisData entry = LastHistory().EntryDataList.Single();
            Assert.Equal("A", entry.ValueName);
            Assert.Equal("eins", entry.OldValue);
            // A deletion is recorded with the "[RSW:delword]" marker as its new value.
            Assert.Equal("[RSW:delword]", entry.NewValue);
        }

        [Fact]
        public void BitmaskBoxesFollowTheBitsOfBinaryBytesAndOfADword()
        {
            DB_TipData bytes = Row("HKCU", "Bytes", DB_RegValueTyps.REG_BINARY, 10);
            bytes.Max = "8";
            // One label per box, "0#1#…#15", gives 16 boxes covering the two bytes.
            bytes.Show_Entry = string.Join("#", Enumerable.Range(0, 16));
            DB_TipData dword = Row("HKCU", "Dword", DB_RegValueTyps.REG_DWORD, 10);
            dword.Show_Entry = string.Join("#", Enumerable.Range(0, 8));
            using (RegistryKey k = Key())
            {
                // Byte 0 = 0x02 sets bit 1, and byte 1 = 0x80 sets bit 7, which is box 8 + 7 = 15.
                // Boxes count bits from the low end, one byte after another.
                k.SetValue("Bytes", new byte[] { 0x02, 0x80 }, RegistryValueKind.Binary);
                // 0x24 sets bits 2 and 5; bit 31 lies beyond the eight boxes.
                k.SetValue("Dword", unchecked((int)0x80000024), RegistryValueKind.DWord);
            }

            cTipShow show;
            using (Show(Tip(bytes, dword), out show))
            {
                // Each group holds one cBitMaske, and In<CheckBox>(mask, i) is its i-th box.
                cBitMaske byteMask = In<cBitMaske>(Group(show, "Bytes"));
                cBitMaske dwordMask = In<cBitMaske>(Group(show, "Dword"));
                Assert.Equal(new[] { 1, 15 }, Enumerable.Range(0, 16).Where(i => In<CheckBox>(byteMask, i).Checked));
                Assert.Equal(new[] { 2, 5 }, Enumerable.Range(0, 8).Where(i => In<CheckBox>(dwordMask, i).Checked));

                // Box 8 is bit 0 of byte 1, so 0x80 becomes 0x81.
                In<CheckBox>(byteMask, 8).Checked = true;
                In<CheckBox>(dwordMask, 0).Checked = true;
                show.UpdateChanges(false, true);
            }

            using (RegistryKey k = Key())
            {
                Assert.Equal(new byte[] { 0x02, 0x81 }, k.GetValue("Bytes"));
                // Box 0 sets bit 0, and bit 31, which has no box, is kept: 0x80000024 becomes
                // 0x80000025.
                Assert.Equal(unchecked((int)0x80000025), k.GetValue("Dword"));
            }
        }

        [Fact]
        public void ListEditsReachTheRegistry()
        {
            DB_TipData values = Row("HKCU", "[RSW:VALUELIST]", DB_RegValueTyps.REG_SZ, 8);
            values.Pfad += @"\Liste";
            values.Entry = "[RSW:COUNTER]";
            values.Show_Entry = "Programm";
            DB_TipData keys = Row("HKCU", "[RSW:KEYLIST]", DB_RegValueTyps.REG_SZ, 8);
            keys.Pfad += @"\Ordner";
            // Entry and Show_Entry pair up by position, so "{B}" goes with "Ordner B".
            keys.Entry = "{A}#{B}";
            keys.Show_Entry = "Ordner A#Ordner B";
            DB_TipData names = Row("HKCU", "[RSW:VALUELIST]", DB_RegValueTyps.REG_SZ, 8);
            names.Pfad += @"\Namen";
            names.Entry = "[RSW:KEYNAME]";
            DB_TipData uninst = Row("HKCU", "[RSW:UNINST]", DB_RegValueTyps.REG_SZ, 8);
            uninst.Pfad += @"\Uninst";
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Pfad + @"\Liste"))
            {
                k.SetValue("1", "a.exe");
                k.SetValue("2", "b.exe");
            }
            // The key exists but is empty, so none of the listed subkeys exists yet.
            Registry.CurrentUser.CreateSubKey(Pfad + @"\Ordner").Close();
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Pfad + @"\Namen"))
                k.SetValue("www.alpha.de", "www.alpha.de");
            foreach (string name in new[] { "a", "b" })
                using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Pfad + @"\Uninst\" + name))
                    k.SetValue("DisplayName", name);

            cTipShow show;
            using (Show(Tip(values, keys, names, uninst), out show))
            {
                // Value list: delete "b.exe" (confirmed), add an empty entry through the dialog (next free number);
                // rename an entry by name; uninstall list: tick a, untick it, tick b, delete the ticked (confirmed).
                cCheckGroupBox group = Group(show, "[RSW:VALUELIST]");
                ListView list = In<ListView>(group);
                list.Items.Cast<ListViewItem>().Single(i => i.Text == "b.exe").Selected = true;
                // Four dialogs, in the order of the clicks below: the delete confirmation,
                // frmContextmenu for the new entry, frmContextmenu for the edit, and the uninstall
                // delete confirmation.
                Answer(Close(DialogResult.Yes), f =>
                {
                    All(f).Single(c => c.Name == "txtMenuText").Text = "";
                    ((Button)All(f).Single(c => c.Name == "btmOK")).PerformClick();
                }, f =>
                {
                    All(f).Single(c => c.Name == "txtInternalName").Text = "www.alpha-neu.de";
                    ((Button)All(f).Single(c => c.Name == "btmOK")).PerformClick();
                }, Close(DialogResult.Yes));
                // Removes the selected "b.exe" once the first Yes is given.
                All(group).OfType<Button>().Single(b => b.Text == "Löschen").PerformClick();
                All(group).OfType<Button>().Single(b => b.Text == "Neu").PerformClick();
                In<ListView>(Group(show, "[RSW:VALUELIST]", 1)).Items[0].Selected = true;
                All(Group(show, "[RSW:VALUELIST]", 1)).OfType<Button>().Single(b => b.Text == "Bearbeiten").PerformClick();
                // Sorted by the second column, so programs[0] and programs[1] follow that text
                // order.
                ListViewItem[] programs = In<ListView>(Group(show, "[RSW:UNINST]")).Items.Cast<ListViewItem>().OrderBy(i => i.SubItems[1].Text).ToArray();
                programs[0].Checked = true;
                programs[0].Checked = false;
                // Unticking the first program again leaves only the second ticked when Löschen is
                // clicked.
                programs[1].Checked = true;
                All(Group(show, "[RSW:UNINST]")).OfType<Button>().Single(b => b.Text == "Löschen").PerformClick();

                // Key list: checking a listed key creates it with its description as default value.
                In<ListView>(Group(show, "[RSW:KEYLIST]")).Items.Cast<ListViewItem>().Single(i => i.SubItems[2].Text == "{B}").Checked = true;
                show.UpdateChanges(false, true);
            }

            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Pfad + @"\Liste"))
                Assert.Equal(new[] { "1=a.exe", "3=" }, k.GetValueNames().OrderBy(n => n).Select(n => n + "=" + k.GetValue(n, null, RegistryValueOptions.DoNotExpandEnvironmentNames)));
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Pfad + @"\Ordner\{B}"))
                Assert.Equal("Ordner B", k.GetValue(""));
            // "{A}" was not ticked, so its key is not created.
            Assert.Null(Registry.CurrentUser.OpenSubKey(Pfad + @"\Ordner\{A}"));
            // The new key had no value before, so its record marks that value as absent.
            Assert.False(LastHistory().EntryDataList.Single(e => e.Pfad.EndsWith("{B}")).ValueExist);
            // The renamed entry did not exist before (its undo deletes it); only the ticked program is gone.
            Assert.False(LastHistory().EntryDataList.Single(e => e.ValueName == "www.alpha-neu.de").ValueExist);
            Assert.Equal(new[] { "a" }, Registry.CurrentUser.OpenSubKey(Pfad + @"\Uninst").GetSubKeyNames());
        }

        [Fact]
        public void EditingARowOfANameAndDataListOffersTheOtherNamesOnly()
        {
            DB_TipData names = Row("HKCU", "[RSW:VALUELIST]", DB_RegValueTyps.REG_SZ, 8);
            names.Entry = "[RSW:KEYNAME]";
            // Two labels, for a list that shows both name and data.
            names.Show_Entry = "Name#Daten";
            using (RegistryKey k = Key())
            {
                k.SetValue("eins", "Erste");
                k.SetValue("zwei", "Zweite");
            }

            List<string> offered = null;
            cTipShow show;
            using (Show(Tip(names), out show))
            {
                cCheckGroupBox group = Group(show, "[RSW:VALUELIST]");
                // The row is picked by its first column, the value name "eins".
                In<ListView>(group).Items.Cast<ListViewItem>().Single(i => i.Text == "eins").Selected = true;
                Answer(f =>
                {
                    // Read before cancelling; MUEntry holds the names the dialog was given.
                    offered = ((frmContextmenu)f).MUEntry;
                    f.DialogResult = DialogResult.Cancel;
                });
                All(group).OfType<Button>().Single(b => b.Text == "Bearbeiten").PerformClick();
            }

            // The row shows the name, so only the other entry counts as taken.
            Assert.Equal(new[] { "zwei" }, offered);
        }

        [Fact]
        public void RegToolReadsAKeyIntoUpperCaseListsWithStandardValue()
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Pfad + @"\shell\Open"))
            {
                k.SetValue("", "Öffnen");
                using (RegistryKey cmd = k.CreateSubKey("command"))
                    cmd.SetValue("", "x.exe");
            }
            DB_Tip tip = Tip(Row("HKCU", "[RSW:KONTEXTMENU]", DB_RegValueTyps.REG_SZ, 8));
            // The row's path points at the shell key itself.
            tip.TipData[0].Pfad += @"\shell";

            // Fills TipStatus[2] of row 0, which the asserts below read.
            new RegTool().ReadRegKontextmenu(tip, 0, 2);

            // The subkey "Open" is found as "OPEN".
            DB_KeyList open = tip.TipData[0].TipStatus[2].KeyList["OPEN"];
            Assert.True(open.KeyExist && !open.KeyError);
            // The key's default value is listed as "(STANDARD)".
            Assert.Equal("Öffnen", open.ValueList["(STANDARD)"].ValueData);
            Assert.True(open.ValueList["(STANDARD)"].KeyExist);
            // The nested subkey "command" is read into the key's own KeyList.
            Assert.Equal("x.exe", open.KeyList["COMMAND"].ValueList["(STANDARD)"].ValueData);
        }
    }
}
