/*
 * Drives the options dialog and the main window through their controls to check that chosen
 * settings take effect and persist. Controls are found by name anywhere in a form's control tree.
 * A dialog is finished by clicking its named button and then closing it. Both tests start from a
 * fresh data folder and Program.Start, so each reads and writes its own settings. The second test
 * also opens the options dialog modally from the main menu and answers it from a timer tick.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using log4net;
using log4net.Core;
using sybeTo;
using Xunit;
using ZALLERIA;

namespace RSW.Tests
{
    public class OptionsTests
    {
        private static Control Find(Form frm, string name)
        {
            // Searches nested containers too and takes the first match; it throws if no control
            // has that name, so a renamed control fails the test here.
            return frm.Controls.Find(name, true)[0];
        }

        private static void Close(Form frm, string button)
        {
            ((Button)Find(frm, button)).PerformClick();
            // Closing after the click makes sure the form is gone before the using block disposes
            // it, whichever button was clicked.
            frm.Close();
        }

        [Fact]
        public void LogLevelChosenIsAppliedAndKeptAfterRestart()
        {
            TestFolders.NewDataFolder();
            Program.Start();

            using (frmOptionen frm = new frmOptionen())
            {
                frm.Show();
                ((TabControl)Find(frm, "tabOptionen")).SelectedIndex = 1;
                ((ComboBox)Find(frm, "cboLogLevel")).SelectedIndex = 4;
                Close(frm, "btmOK");
            }
            Assert.Equal(Level.Debug, LogManager.GetRepository().Threshold);
            Assert.True(MyVars.log.IsDebugEnabled);

            // Reset first, so the 4 checked below can only come from the settings file that Start
            // reads back.
            MyVars.LogLevel = 0;
            Program.Start();
            Assert.Equal(4, MyVars.LogLevel);
            Assert.True(MyVars.log.IsDebugEnabled);
        }

        [Fact]
        public void HistoryFolderChosenReceivesHistoryAndCancelRestoresIt()
        {
            string folder = Path.Combine(TestFolders.NewDataFolder(), "neuer Verlauf");
            Program.Start();

            using (frmOptionen frm = new frmOptionen())
            {
                frm.Show();
                Find(frm, "txtHistoryPfad").Text = folder;
                Close(frm, "btmOK");
            }
            MyTools.SaveHistory(new HistoryData());
            Assert.True(File.Exists(Path.Combine(folder, "History.xml")));

            using (frmOptionen frm = new frmOptionen())
            {
                frm.Show();
                Find(frm, "txtHistoryPfad").Text = "anderer";
                // Cancel must discard the typed path and leave HistoryPfad at the folder accepted
                // with OK.
                Close(frm, "btmAbbrechen");
            }
            Assert.Equal(folder, MyVars.HistoryPfad);

            // From the main window: after OK both trees show the folders now set, and the view of a set
            // from the old folder goes.
            Directory.CreateDirectory(MyVars.BackupPfad);
            MyBackupSet.SaveFile(new MyBackupSet { BackupDataListe = new List<BackupData> { new BackupData { KeyDataListe = new List<KeyData>() } } },
                Path.Combine(MyVars.BackupPfad, "BackupListe.xml"));
            using (frmMain main = new frmMain())
            {
                main.Show();
                TreeView sets = (TreeView)Find(main, "tvSicherungen");
                TreeView records = (TreeView)Find(main, "tvVerlauf");
                ((TabControl)Find(main, "tabControl1")).SelectedTab = (TabPage)sets.Parent;
                // Node key "0" is the first set in BackupListe.xml, and selecting it fills pnlView
                // with one view.
                sets.SelectedNode = sets.Nodes.Find("0", true)[0];
                Assert.Single(Find(main, "pnlView").Controls);
                // tvVerlauf holds node "0" for the one record that SaveHistory wrote above.
                Assert.Single(records.Nodes.Find("0", true));
                // The menu click below opens the options dialog modally and blocks. A WinForms
                // timer still ticks inside that dialog's message loop, so the tick fills in the
                // new paths and clicks OK. Disposing the timer on its first tick stops it from
                // firing again.
                Timer timer = new Timer();
                timer.Tick += (s, e) =>
                {
                    timer.Dispose();
                    Form frm = Application.OpenForms["frmOptionen"];
                    Find(frm, "txtBackupPfad").Text = Path.Combine(folder, "Sicherungen");
                    Find(frm, "txtHistoryPfad").Text = Path.Combine(folder, "Verlauf");
                    ((Button)Find(frm, "btmOK")).PerformClick();
                };
                timer.Start();
                ((ToolStripMenuItem)main.MainMenuStrip.Items["mnuExtras"]).DropDownItems["mnuOptionen"].PerformClick();
                Assert.Empty(sets.Nodes.Find("0", true));
                Assert.Empty(records.Nodes.Find("0", true));
                Assert.Empty(Find(main, "pnlView").Controls);
            }
        }
    }
}
