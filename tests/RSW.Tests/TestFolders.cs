using System;
using System.IO;
using ZALLERIA;

namespace RSW.Tests
{
    /// <summary>
    /// A fresh application-data folder for a test, so the program's files land in a temp folder.
    /// </summary>
    internal static class TestFolders
    {
        public static string NewDataFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rsw-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Program.DataFolder = folder;
            return folder;
        }
    }
}
