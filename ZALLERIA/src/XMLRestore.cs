/*
 * Reads BackupListe.xml from a backup root and rebuilds a Restore branch in a TreeView, with a
 * node per run of equal user names and a leaf per backup labelled by its date. It also removes a
 * chosen backup by deleting its folder and its list entry. The list last read stays in the public
 * myBackupSet field and is replaced on each call.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using sybeTo;

namespace ZALLERIA
{
    class XMLRestore
    {
        public MyBackupSet myBackupSet;

        /// <summary>
        /// Generates the tree-view with all the entries in the backup list XML
        /// to be used in the central panel for restoring back up registry sections
        /// </summary>
        /// <param name="sBackUpFolder">folder containing the backup list XML file</param>
        /// <param name="tv">existing tree-view type object</param>
        public void LoadBackupFiles(string sBackUpFolder, TreeView tv)
        {
            int i;
            // A detached node with no children. If the list is missing, unreadable or empty, it is
            // still childless at the check below, which then builds the branch with the localized
            // empty text.
            TreeNode RestoreNode = new TreeNode();
            // Removes the first top-level node keyed Restore, so reloading does not stack a second
            // branch.
            tv.Nodes.RemoveByKey("Restore");
            TreeNode AllUsers, NodeRestore;

            if (File.Exists(Path.Combine(sBackUpFolder, "BackupListe.xml")))
            {
                myBackupSet = MyBackupSet.ReadFile(Path.Combine(sBackUpFolder, "BackupListe.xml"));
                if (myBackupSet != null && myBackupSet.BackupDataListe.Count > 0)
                {
                    // put the current backup list in order - just in case
                    myBackupSet.BackupDataListe.Sort();
                    RestoreNode = tv.Nodes.Add("Restore", "Registry Sicherung");
                    //backup list the target ...
                    RestoreNode.Tag = "Tree_Restore";
                    string userName = myBackupSet.BackupDataListe[0].UserName;

                    AllUsers = RestoreNode.Nodes.Add("Tree", userName);
                    for (i = 0; i < myBackupSet.BackupDataListe.Count; i++)
                    {
                        // A new user node starts whenever the name differs from the previous
                        // entry's, so a user gets a single node only if the sort has placed all
                        // their entries next to each other.
                        if (userName != myBackupSet.BackupDataListe[i].UserName)
                        {
                            userName = myBackupSet.BackupDataListe[i].UserName;
                            AllUsers = RestoreNode.Nodes.Add("Tree", userName);
                        }
                        // Number and the leaf key both hold i, the entry's position in the sorted
                        // list. The leaf text uses the date's current-culture ToString.
                        myBackupSet.BackupDataListe[i].Number = i;
                        NodeRestore = AllUsers.Nodes.Add(i.ToString(),
                                                         myBackupSet.BackupDataListe[i].Date.ToString());
                        NodeRestore.Tag = "Restore";
                    }
                }
            }
            if (RestoreNode == null || RestoreNode.Nodes.Count == 0)
            {
                RestoreNode = tv.Nodes.Add("Restore", "Registry Sicherung");
                //backup list the target ...
                RestoreNode.Tag = "Tree_Restore";
                NodeRestore = RestoreNode.Nodes.Add("Tree", Localization.getString("text_TreeNodeEmpty"));
                NodeRestore.Tag = "Restore";
            }
            tv.Enabled = true;
        }

        public void RemoveBackupFiles(string sBackUpFolder, Int32 index)
        {
            myBackupSet = MyBackupSet.ReadFile(Path.Combine(sBackUpFolder, "BackupListe.xml"));
            // Here index counts entries in file order, because this method does not sort. An index
            // out of range throws on this line, before anything is deleted.
            string sBackupDataFolder = Path.Combine(sBackUpFolder, myBackupSet.BackupDataListe[index].Folder);
            if (Directory.Exists(sBackupDataFolder))
            {
                // The relative Folder, computer\timestamp\, is combined with the root, and that
                // folder is removed with all its contents before the entry is dropped and the list
                // is rewritten.
                Directory.Delete(sBackupDataFolder, true);
            }
            myBackupSet.BackupDataListe.RemoveAt(index);
            MyBackupSet.SaveFile(myBackupSet,
                                 Path.Combine(sBackUpFolder, "BackupListe.xml"));
        }
    }
}
