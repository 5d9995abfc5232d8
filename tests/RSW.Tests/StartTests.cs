/*
 * Checks what Program.Start sets up in a fresh data folder and that settings written by
 * SaveSettings come back on the next start. It also checks that the error dialog shows its text
 * and the details of an exception together with its inner exception.
 */
using System;
using System.IO;
using System.Windows.Forms;
using welteMex;
using Xunit;
using ZALLERIA;

namespace RSW.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartWritesSettingsSetsLanguageAndLeavesLicenceInactive()
        {
            string folder = TestFolders.NewDataFolder();

            Program.Start();

            Assert.True(File.Exists(Program.SettingsFile));
            Assert.Equal(Path.Combine(folder, "Verlauf"), MyVars.HistoryPfad);
            Assert.Equal("de-DE", System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
            // The localized text for the "btmOK" key must come back for the language set at start.
            Assert.Equal("OK", Localization.getString("btmOK"));
            Assert.False(MyVars.RegSet.Activated);

            // A second start reads what the first one wrote.
            MyVars.LogLevel = 3;
            MyVars.HistoryPfad = Path.Combine(folder, "anderer");
            Program.SaveSettings();
            // Cleared so that the 3 asserted below must come from the settings file.
            MyVars.LogLevel = 0;
            Program.Start();
            Assert.Equal(3, MyVars.LogLevel);
            Assert.Equal(Path.Combine(folder, "anderer"), MyVars.HistoryPfad);
        }

        [Fact]
        public void ErrorDialogShowsTextAndExceptionDetails()
        {
            Exception inner = new InvalidOperationException("innen");
            using (frmErrorHandler frm = new frmErrorHandler())
            {
                frm.ShowError(new Exception("außen", inner), "Es ging schief", MessageBoxIcon.Error, null);

                Assert.Equal("Es ging schief", frm.Controls["lblInfoText"].Text);
                string details = frm.Controls["txtDetails"].Text;
                // The details carry both the outer and the inner exception as "type: message", so
                // the inner one is not dropped.
                Assert.Contains("System.Exception: außen", details);
                Assert.Contains("System.InvalidOperationException: innen", details);
            }
        }
    }
}
