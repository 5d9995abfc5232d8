/*
 * Checks the REG and ADM exports of the main window against tips added to the loaded tip database
 * and values written under the test key. Each test writes registry values and builds tips with Row
 * and Tip. ShowTips adds the tips, opens frmMain and selects each one. Export then clicks a Datei
 * command while a timer answers the licence and save dialogs as they open, and the test compares
 * the written file or the absence of one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using rswDatabase;
using Xunit;
using ZALLERIA;

namespace RSW.Tests
{
    /// <summary>
    /// REG and ADM export of the tips shown, from the main window. The test tips live under
    /// HKCU\Software\RSWTest\Export; Mono's save dialog is answered with a path in a temp folder.
    /// </summary>
    public class ExportTests : IDisposable
    {
        private const string Pfad = @"Software\RSWTest\Export";

        /// <summary>
        /// Stays null until ShowTips opens the window, so Dispose checks it.
        /// </summary>
        private frmMain frm;
        private string folder;

        public ExportTests()
        {
            folder = TestFolders.NewDataFolder();
            Program.Start();
            // Any tree left under Pfad is removed before the test writes its own values.
            Registry.CurrentUser.DeleteSubKeyTree(Pfad, false);
        }

        public void Dispose()
        {
            if (frm != null)
                frm.Dispose();
            Registry.CurrentUser.DeleteSubKeyTree(Pfad, false);
        }

        [Fact]
        public void RegExportWritesActiveRowsOfTwoTipsAsRegeditReadsThem()
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Pfad))
            {
                // The string contains a backslash, quotes and non-ASCII letters. The expected REG
                // text doubles the backslash, escapes each quote with a backslash and keeps the
                // umlauts as they are.
                k.SetValue("Name", "C:\\Ordner \"Größe\"");
                // The number 1200 is exported as dword:000004b0, which is eight lower-case hex
                // digits (0x4b0 = 1200).
                k.SetValue("Minuten", 1200, RegistryValueKind.DWord);
            }
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Pfad + @"\B"))
            {
                k.SetValue("Maske", new byte[] { 0x0A, 0xFF, 0x10 }, RegistryValueKind.Binary);
                // REG_EXPAND_SZ and REG_MULTI_SZ are exported as hex(2) and hex(7) of their UTF-16
                // bytes, including terminating NULs. % becomes 25,00 and € becomes ac,20, and the
                // list ends with one more 00,00 after the last string's NUL.
                k.SetValue("Pfad", "%A%€", RegistryValueKind.ExpandString);
                k.SetValue("Liste", new[] { "a", "b" }, RegistryValueKind.MultiString);
            }
            // Min, Max and Entry are set, yet the export still writes the registry's 1200, not a
            // value limited to 120.
            DB_TipData minuten = Row("Minuten", DB_RegValueTyps.REG_DWORD, 3);
            minuten.Min = "1";
            minuten.Max = "120";
            minuten.Entry = "60";
            DB_TipData maske = Row("Maske", DB_RegValueTyps.REG_BINARY, 2);
            DB_TipData pfad = Row("Pfad", DB_RegValueTyps.REG_EXPAND_SZ, 2);
            DB_TipData liste = Row("Liste", DB_RegValueTyps.REG_MULTI_SZ, 15);
            maske.Pfad = pfad.Pfad = liste.Pfad = Pfad + @"\B";
            // The third tip has no value in the registry, so no active row: it is left out.
            ShowTips(Tip(9101, "Export A", Row("Name", DB_RegValueTyps.REG_SZ, 2), minuten),
                     Tip(9102, "Export B", maske, pfad, liste), Tip(9103, "Export C", Row("Fehlt", DB_RegValueTyps.REG_SZ, 2)));

            string file = Path.Combine(folder, "tipps.reg");
            // The REG export opens only the save dialog, so the licence answer passed here is
            // never used.
            List<Type> dialogs = Export("mnuREGExport", DialogResult.None, file);

            Assert.Single(dialogs);
            string h = @"[HKEY_CURRENT_USER\" + Pfad;
            // The expected text is a header followed by an Anfang/Ende block for each tip that has
            // an active row, each with a [id] - header comment. Export B has one more blank line
            // before its key line. Line ends are normalized to CRLF before comparing.
            Assert.Equal("Windows Registry Editor Version 5.00\r\n\r\n" +
                ";Info:            Registry Datei erstellt mit dem Registry System Wizard.NET\r\n" +
                ";Versionsnummer:  " + typeof(CreateREGFile).Assembly.GetName().Version + "\r\n" +
                ";E-Mail:          author@mail.example\r\n;Copyright:       2000/2013 by Example Author\r\n\r\n" +
                "; ------ Anfang ------\r\n\r\n; [9101] - Export A\r\n" + h + "]\r\n" +
                "\"Name\"=\"C:\\\\Ordner \\\"Größe\\\"\"\r\n\"Minuten\"=dword:000004b0\r\n\r\n; ------ Ende  ------\r\n" +
                "; ------ Anfang ------\r\n\r\n; [9102] - Export B\r\n\r\n" + h + "\\B]\r\n" +
                "\"Maske\"=hex:0A,FF,10\r\n\"Pfad\"=hex(2):25,00,41,00,25,00,ac,20,00,00\r\n" +
                "\"Liste\"=hex(7):61,00,00,00,62,00,00,00,00,00\r\n\r\n; ------ Ende  ------\r\n",
                File.ReadAllText(file).Replace(Environment.NewLine, "\r\n"));
            // The file starts with the UTF-16 little-endian byte-order mark.
            Assert.Equal(Encoding.Unicode.GetPreamble(), File.ReadAllBytes(file).Take(2));
        }

        [Fact]
        public void AdmExportAfterLicenceOkWritesThePoliciesOfTheTipsRows()
        {
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Pfad))
                k.SetValue("Aus", 1, RegistryValueKind.DWord);
            DB_TipData aus = Row("Aus", DB_RegValueTyps.REG_DWORD, 1);
            // The marker [RSW:delword] in Min and the 10 in Max come out as ValueOFF DELETE and
            // ValueON NUMERIC "10".
            aus.Min = "[RSW:delword]";
            aus.Max = "10";
            DB_TipData stufe = Row("Stufe", DB_RegValueTyps.REG_DWORD, 4);
            // Entry and Show_Entry are lists split at #, and they become three NUMERIC items (0,
            // 10 and 20) under Stufe.
            stufe.Entry = "0#10#20";
            stufe.Show_Entry = "Aus#Mittel#Hoch";
            DB_Tip nt = Tip(9202, "NT und 7", Row("Text", DB_RegValueTyps.REG_SZ, 2), Row("Ordner", DB_RegValueTyps.REG_EXPAND_SZ, 6), stufe);
            nt.Description = "Zeigt \"Text\" an";
            // The system names BS_NT and BS_7 produce the SUPPORTED_OS text naming Windows NT and
            // Windows 7.
            nt.SystemNamen.Add("BS_NT");
            nt.SystemNamen.Add("BS_7");
            ShowTips(Tip(9201, "Schalter", aus), nt);

            string file = Path.Combine(folder, "tipps.adm");
            List<Type> dialogs = Export("mnuADMExport", DialogResult.OK, file);

            // The licence dialog comes first and counts the tips.
            Assert.Equal(typeof(frmLicense), dialogs[0]);
            Assert.Equal(2, dialogs.Count);
            Assert.Contains("Anzahl der Tipps für die ADM-Datei: 2", licenceText);
            // The file is read with Encoding.Default, unlike the UTF-16 REG file.
            string adm = File.ReadAllText(file, Encoding.Default);
            Assert.Contains("Class USER", adm);
            Assert.Contains("POLICY \"Schalter\"", adm);
            Assert.Contains("KEYNAME \"" + Pfad + "\"", adm);
            Assert.Contains("VALUENAME \"Aus\"", adm);
            // part cuts the text from the named VALUENAME (matched in any case) up to its next END
            // PART, so checks apply to that value's part alone. If the name is missing, IndexOf
            // gives -1 and Substring throws.
            Func<string, string> part = name => adm.Substring(adm.IndexOf("VALUENAME \"" + name + "\"", StringComparison.OrdinalIgnoreCase)).Split(new[] { "END PART" }, StringSplitOptions.None)[0];
            // DWORD numbers are decimal, as the tip database holds them.
            Assert.Contains("ValueON NUMERIC \"10\"", adm);
            Assert.Contains("ValueOFF DELETE", adm);
            Assert.Contains("VALUE NUMERIC \"0\"", part("Stufe"));
            Assert.Contains("VALUE NUMERIC \"10\"", part("Stufe"));
            Assert.Contains("VALUE NUMERIC \"20\"", part("Stufe"));
            // Expandable text is the REG_EXPAND_SZ row's, not the REG_SZ row's.
            Assert.Contains("EXPANDABLETEXT", part("Ordner"));
            Assert.DoesNotContain("EXPANDABLETEXT", part("Text"));
            // A tip without systems is supported by all (Allgemein); the others list only their own.
            Assert.Contains("SUPPORTED_OS_0=\"Systeme: Alle Windows Betriebssysteme\"", adm);
            Assert.Contains("SUPPORTED_OS_1032=\"Systeme: Windows NT, Windows 7\"", adm);
            // Quotes in a help text would end its string, so they are left out like in every other string.
            Assert.Contains("DESCRIPTION_HELP_9202=\"Zeigt Text an\"", adm);
            Assert.DoesNotContain("Class MACHINE", adm);
            // Each opening CATEGORY or POLICY line needs its matching END line.
            Assert.Equal(Count(adm, "CATEGORY \""), Count(adm, "END CATEGORY"));
            Assert.Equal(Count(adm, "POLICY \""), Count(adm, "END POLICY"));
        }

        [Fact]
        public void AdmExportStopsAtLicenceCancelWithoutAskingForAFile()
        {
            ShowTips(Tip(9301, "Abbruch", Row("Text", DB_RegValueTyps.REG_SZ, 2)));

            string file = Path.Combine(folder, "abbruch.adm");
            List<Type> dialogs = Export("mnuADMExport", DialogResult.Cancel, file);

            // Cancel in the licence dialog ends the export: no save dialog opens and no file is
            // written.
            Assert.Equal(new[] { typeof(frmLicense) }, dialogs);
            Assert.False(File.Exists(file));
        }

        #region --- Hilfen ---
        /// <summary>
        /// Text of the licence dialog's only label, stored by the Export timer when it answers that
        /// dialog.
        /// </summary>
        private string licenceText;

        /// <summary>
        /// Every row lies under HKCU at Pfad, and callers reset Pfad for the B subkey.
        /// </summary>
        private static DB_TipData Row(string valueName, int valueTyp, int inputTyp)
        {
            DB_TipData row = new DB_TipData();
            row.RootKey = "HKCU";
            row.Pfad = Pfad;
            row.ValueName = valueName;
            row.ValueTyp = valueTyp;
            row.InputTyp = inputTyp;
            return row;
        }

        private static DB_Tip Tip(long tipID, string header, params DB_TipData[] rows)
        {
            DB_Tip tip = new DB_Tip();
            tip.TipID = tipID;
            tip.Header = header;
            tip.GroupName = "Export";
            tip.TipData.AddRange(rows);
            return tip;
        }

        /// <summary>
        /// Opens the main window with the tips in its tree and selects each, so each is shown.
        /// </summary>
        private void ShowTips(params DB_Tip[] tips)
        {
            // The tips are added to the database before frmMain is created, and the test expects
            // its tree to contain a node named by each tip id.
            Program.DBStatus.db.Tips.AddRange(tips);
            frm = new frmMain();
            frm.Show();
            TreeView tree = (TreeView)frm.Controls.Find("tvTipps", true)[0];
            foreach (DB_Tip tip in tips)
                tree.SelectedNode = tree.Nodes.Find(tip.TipID.ToString(), true)[0];
        }

        /// <summary>
        /// Runs a Datei command and answers its modal dialogs as they open: frmLicense with the given
        /// button, the save dialog with the file. Gives the types of the dialogs in their order.
        /// </summary>
        private List<Type> Export(string command, DialogResult licence, string file)
        {
            List<Type> dialogs = new List<Type>();
            // Holds each dialog already answered, so a dialog that is still closing is not
            // answered twice.
            HashSet<Form> done = new HashSet<Form>();
            Timer timer = new Timer();
            timer.Interval = 100;
            // Ticks run inside the modal loops that the command opens. Each tick handles the first
            // visible modal form not yet in done.
            timer.Tick += delegate
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal && x.Visible && !done.Contains(x));
                if (f == null)
                    return;
                done.Add(f);
                dialogs.Add(f.GetType());
                // frmLicense gets the button with the requested DialogResult; Single requires
                // exactly one label and one such button. Any other modal form is treated as the
                // save dialog: its editable combo box receives the path and its accept button is
                // clicked.
                if (f is frmLicense)
                {
                    licenceText = f.Controls.OfType<Label>().Single().Text;
                    f.Controls.OfType<Button>().Single(b => b.DialogResult == licence).PerformClick();
                    return;
                }
                // Mono's own file dialog: the name box, then its Save button.
                f.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                ((Button)f.AcceptButton).PerformClick();
            };
            timer.Start();
            ((ToolStripMenuItem)frm.MainMenuStrip.Items["mnuDatei"]).DropDownItems[command].PerformClick();
            // The menu click above returns once the command and its dialogs have finished, and
            // only then is the timer disposed.
            timer.Dispose();
            return dialogs;
        }

        private static int Count(string text, string part)
        {
            // Removing every occurrence shortens the text by count × length. For example, two
            // occurrences of "END POLICY" (10 characters) shorten it by 20, giving 2.
            return (text.Length - text.Replace(part, "").Length) / part.Length;
        }
        #endregion
    }
}
