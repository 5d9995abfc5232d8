using System.IO;
using System.Windows.Forms;
using log4net;
using log4net.Core;
using Xunit;
using ZALLERIA;

namespace RSW.Tests
{
    public class OptionsTests
    {
        private static Control Find(Form frm, string name)
        {
            return frm.Controls.Find(name, true)[0];
        }

        private static void Close(Form frm, string button)
        {
            ((Button)Find(frm, button)).PerformClick();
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
                Close(frm, "btmAbbrechen");
            }
            Assert.Equal(folder, MyVars.HistoryPfad);
        }
    }
}
