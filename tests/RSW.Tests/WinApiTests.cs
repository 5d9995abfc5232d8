using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using sybeTo;
using welteMex;
using Xunit;
using ZALLERIA;

namespace RSW.Tests
{
    public class WinApiTests
    {
        [Fact]
        public void StartSetsUserSidThatAgreesWithNameAndUserAccounts()
        {
            TestFolders.NewDataFolder();

            Program.Start();

            // Single fails unless exactly one account carries the current user name.
            UserManagements.UserAccount account = UserManagements.GetUserAccounts().Single(a => a.Name == Environment.UserName);
            Assert.Equal(account.SID, MyVars.UserSid);
            Assert.Equal(account.Caption, SIDTranslator.GetName(MyVars.UserSid));
            Assert.Equal(Environment.MachineName + "\\" + Environment.UserName, account.Caption);
            Assert.Equal("S-1-5-21-0-0-0-0", SIDTranslator.GetSid("root"));
        }

        [Fact]
        public void UnknownAccountAndUnknownSidRaiseNoneMapped()
        {
            // The expected text is the system message for error 1332, so the comparison holds
            // under any UI language.
            string noneMapped = new Win32Exception(1332).Message;

            // Assert.Throws checks for exactly Exception, so a subclass such as Win32Exception
            // thrown here would fail the test.
            Assert.Equal(noneMapped, Assert.Throws<Exception>(() => SIDTranslator.GetSid("rsw-kein-konto")).Message);
            Assert.Equal(noneMapped, Assert.Throws<Exception>(() => SIDTranslator.GetName("S-1-5-21-0-0-0-2147480000")).Message);
        }

        [Fact]
        public void MapPathMapsTheVolumeOfDriveCAndRejectsOtherDevices()
        {
            DriveMapper mapper = new DriveMapper();

            // HarddiskVolume10 begins with HarddiskVolume1, so the second call checks that
            // matching does not go by prefix alone.
            Assert.Equal(@"C:\x\y", mapper.MapPath(@"\Device\HarddiskVolume1\x\y"));
            Exception ex = Assert.Throws<Exception>(() => mapper.MapPath(@"\Device\HarddiskVolume10\x"));
            Assert.StartsWith(@"Unable To Map Path: [\Device\HarddiskVolume10\x]", ex.Message);
        }

        [Fact]
        public void GetGroupUsersListsTheGroupsOfTheUser()
        {
            Process id = Process.Start(new ProcessStartInfo("id", "-Gn " + Environment.UserName) { UseShellExecute = false, RedirectStandardOutput = true });
            // Group names arrive separated by spaces and end with a newline; RemoveEmptyEntries
            // drops the empty piece after it.
            string[] expected = id.StandardOutput.ReadToEnd().Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // Reading the output before waiting avoids a hang when the child fills the pipe buffer
            // and blocks.
            id.WaitForExit();

            UserManagements.GroupUser[] mine = UserManagements.GetGroupUsers().Where(g => g.partName == Environment.UserName).ToArray();

            // Both sides are sorted because neither source promises an order.
            Assert.Equal(expected.OrderBy(g => g), mine.Select(g => g.groupName).OrderBy(g => g));
            Assert.All(mine, g => Assert.Equal(Environment.MachineName, g.groupDomain));
            Assert.All(mine, g => Assert.Equal(Environment.MachineName, g.partDomain));
        }
    }
}
