/*
 * Exercises the SybeTo registry wrapper on real keys under a test path. It writes values of
 * several types, lists and reads them back, deletes a tree into an RSWXMLKey, backs up and
 * restores a hive, and maps hive paths and SIDs. A SybeTo instance works like a cursor:
 * RootRegistryKey, SubKey and ValueKey are set first, and the next call acts on that location.
 * Trees are compared through RSWXMLWriter files that Flat turns into one sorted line. Each test
 * that writes keys removes them in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using sybeTo;
using Xunit;

namespace RSW.Tests
{
    public class SybeToTests
    {
        [Theory]
        [InlineData("HKCU", @"Software\RSWTest\SybeTo\Baum")]
        [InlineData("HKLM", @"SOFTWARE\RSWTest\SybeTo\Baum")]
        public void KeyTreeIsReadThenDeletedIntoXmlKeyThatRSWXMLWriterKeeps(string root, string tree)
        {
            SybeTo reg = new SybeTo();
            // Runs once for each root name, which GetRootTyp turns into the RegistryKey that every
            // later call uses.
            reg.RootRegistryKey = reg.GetRootTyp(root);
            try
            {
                // Written as cHistory replays a record: BINARY, DWORD and MULTI_SZ as text.
                Write(reg, tree, "", "wurzel", 1);
                Write(reg, tree, "bin", "0A FF", 3);
                Write(reg, tree + @"\kind", "zahl", "42", 4);
                Write(reg, tree + @"\kind", "liste", "a\nb", 7);
                reg.SubKey = tree + @"\leer";
                reg.SetKey();

                reg.SubKey = tree;
                // Sorted ordinally so the comparison does not depend on the order GetAllSubKeys
                // returns.
                Assert.Equal(new[] { "kind", "leer" }, reg.GetAllSubKeys().OrderBy(k => k, System.StringComparer.Ordinal));
                Assert.Equal("0A FF", reg.GetAllSubValues()["bin"].getValue());
                reg.SubKey = tree + @"\kind";
                Assert.Equal("a\nb", reg.GetAllSubValues()["liste"].getValue());
                reg.ValueKey = "zahl";
                // A DWORD written as the text "42" reads back as the number 42.
                Assert.Equal(42, reg.GetValue());
                reg.SubKey = tree + @"\leer";
                // A key without values gives null, not an empty collection.
                Assert.Null(reg.GetAllSubValues());

                RSWXMLKey key = new RSWXMLKey { KeyName = tree };
                // The key is passed in with only its name. The XML written below shows that
                // DeleteSubKeyTree fills it with the removed tree's values and subkeys.
                reg.DeleteSubKeyTree(key);
                reg.SubKey = tree;
                reg.ValueKey = "";
                Assert.False(reg.KeyExist());

                RSWXMLPfad pfad = new RSWXMLPfad { RootKey = root };
                pfad.EntryKeyList.Add(key);
                RSWXMLWriter writer = new RSWXMLWriter(TestFolders.NewDataFolder(), "hl_test.xml");
                writer.XMLKeyList = new List<RSWXMLPfad> { pfad };
                writer.WriteXML(writer);
                // The expected line is built the way Flat builds it: values sorted inside "(...)",
                // subkeys inside "[...]". So the empty key "leer" flattens to "leer()[]".
                Assert.Equal(tree + "((STANDARD)=wurzel:1,bin=0A FF:3)[kind(liste=a\nb:7,zahl=42:4)[],leer()[]]",
                             Flat(writer.ReadFile().XMLKeyList[0].EntryKeyList[0]));
            }
            finally
            {
                // Removes the parent of tree, for example "Software\RSWTest\SybeTo" for
                // "...\SybeTo\Baum". Passing false means no exception is thrown when it is already
                // gone.
                reg.RootRegistryKey.DeleteSubKeyTree(tree.Substring(0, tree.LastIndexOf('\\')), false);
            }
        }

        [Fact]
        public void BackupKeyThenRestorKeyGivesTheSavedTreeBack()
        {
            const string tree = @"SOFTWARE\RSWTest\SybeTo\Hive";
            SybeTo reg = new SybeTo();
            reg.RootRegistryKey = Registry.LocalMachine;
            try
            {
                Write(reg, tree, "", "alt", 1);
                Write(reg, tree, "weg", "01", 3);
                Write(reg, tree + @"\a", "d", "7", 4);

                string folder = TestFolders.NewDataFolder();
                // As cBackupRestore lists a hivelist value.
                reg.KeyData = reg.GetBackupKeyInfo(@"\REGISTRY\MACHINE\" + tree, @"\Device\HarddiskVolume1\RSW\Hive");
                Assert.Equal(@"C:\RSW\Hive", reg.KeyData.FilePfad);
                reg.BackupPfad = Path.Combine(folder, "1");
                Assert.True(reg.BackupKey());
                // NewSize must equal the size of the file written as folder\1\Hive.
                Assert.Equal(new FileInfo(Path.Combine(folder, "1", "Hive")).Length, reg.KeyData.NewSize);

                // Changed, removed and added after the backup.
                Write(reg, tree, "", "neu", 1);
                reg.ValueKey = "weg";
                reg.Delete();
                Write(reg, tree + @"\b", "x", "y", 1);

                // Restoring must undo all three changes. A second backup taken afterwards is
                // therefore compared with the first.
                Assert.True(reg.RestorKey());
                reg.BackupPfad = Path.Combine(folder, "2");
                Assert.True(reg.BackupKey());
                Assert.Equal(Flat(Read(folder, "1")), Flat(Read(folder, "2")));
                Assert.Equal(tree + "((STANDARD)=alt:1,weg=01:3)[a(d=7:4)[]]", Flat(Read(folder, "2")));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\RSWTest\SybeTo", false);
            }
        }

        [Fact]
        public void UserHiveGetsTheNameOfItsSid()
        {
            string sid = SIDTranslator.GetSid(Environment.UserName);
            // A hive named after a user's SID with "_Classes" appended must still resolve to that
            // user's name.
            KeyData data = new SybeTo().GetBackupKeyInfo(@"\REGISTRY\USER\" + sid + "_Classes", @"\Device\HarddiskVolume1\RSW\UsrClass.dat");
            Assert.Equal(SIDTranslator.GetName(sid), data.UserName);
        }

        [Fact]
        public void MissingValueReadsValueNotSet()
        {
            SybeTo reg = new SybeTo();
            reg.RootRegistryKey = Registry.CurrentUser;
            reg.SubKey = @"Software\RSWTest\SybeTo\Fehlt";
            reg.ValueKey = "x";
            // RegTool compares the result by reference with the literal.
            Assert.Same("(value not set)", reg.GetValue());
            Assert.False(reg.KeyExist());
            // The default "-" comes back because neither the key nor the value exists.
            Assert.Equal("-", reg.GetRegistryKey("HKCU", reg.SubKey, "x", "-"));
        }

        private static void Write(SybeTo reg, string subKey, string name, string data, long typ)
        {
            reg.SubKey = subKey;
            reg.ValueKey = name;
            reg.SetValue(data, typ);
        }

        private static RSWXMLKey Read(string folder, string set)
        {
            // Reads the backup file named "Hive" with the RSW XML reader and returns the first key
            // of the first path, which is the tree root.
            return new RSWXMLWriter(Path.Combine(folder, set), "Hive").ReadFile().XMLKeyList[0].EntryKeyList[0];
        }

        /// <summary>
        /// A key tree as one line: name(values)[children], sorted.
        /// </summary>
        private static string Flat(RSWXMLKey key)
        {
            // Example: the child written at "\kind" flattens to "kind(liste=a\nb:7,zahl=42:4)[]".
            // Sorting values and children makes the line independent of the order in which they
            // were read.
            return key.KeyName + "(" + string.Join(",", key.EntryValueList.Select(v => v.ValueName + "=" + v.ValueData + ":" + v.ValueTyp).OrderBy(s => s, System.StringComparer.Ordinal))
                + ")[" + string.Join(",", key.EntryKeyList.Select(Flat).OrderBy(s => s, System.StringComparer.Ordinal)) + "]";
        }
    }
}
