/*
 * Loads History.xml from a folder into myHistorySet and shows it in a TreeView under two roots,
 * one for tip settings and one for registry-cleaner runs. Records are sorted by date, then each
 * goes under the cleaner root when its Header equals a localized text, otherwise under the tip
 * root. Records in a row sharing a short date share one date node. Each leaf's key is its index in
 * the sorted list. A root that ends up without entries gets a single placeholder leaf.
 * Localization.getString reads the resource manager set by UpdateLanguage, so that must have run
 * first.
 */
using System;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Security.Cryptography;
using System.Windows.Forms;

using System.Xml.Xsl;

using Divelements.SandRibbon;
using log4net;
namespace ZALLERIA
{
    public class XMLHistory
    {
        /// <summary>
        /// Set only when History.xml exists; it is sorted in place below, so leaf keys index into
        /// this sorted order.
        /// </summary>
        public MyHistorySet myHistorySet;

        #region --- LoadHistoryFiles ---
        public void LoadHistoryFiles(string sHistoryFolder, TreeView tv)
        {
            // These start as detached nodes; a date node with empty Text means no date group
            // exists yet.
            TreeNode tnFolder = new TreeNode();
            TreeNode tnCleaner = new TreeNode();
            TreeNode tnNode;
            TreeNode tnFolderDate = new TreeNode();
            TreeNode tnCleanerDate = new TreeNode();

            
            // Removing the old roots first lets the method be called again without duplicating
            // them.
            tv.Nodes.RemoveByKey("History");
            tv.Nodes.RemoveByKey("Cleaner");

            if (File.Exists(Path.Combine(sHistoryFolder, "History.xml")))
            {
                this.myHistorySet = MyHistorySet.ReadFile(Path.Combine(sHistoryFolder, "History.xml"));

                if (myHistorySet != null && myHistorySet.HistoryDataList.Count > 0)
                {

                    // Grouping by date below depends on this order: a date node is reused only
                    // while consecutive records share a date.
                    myHistorySet.HistoryDataList.Sort();

                    tnFolder = tv.Nodes.Add("History", "Verlauf - Tipp Einstellungen");
                    tnFolder.Tag = "Tree_History";
                    tnCleaner = tv.Nodes.Add("Cleaner", "Verlauf - Registry Cleaner");
                    tnCleaner.Tag = "Tree_Cleaner";

                    
                    for (int i = 0; i < myHistorySet.HistoryDataList.Count; i++)
                    {
                        // The match uses the current language's text, so a record whose header was
                        // stored in another language goes under the tip root.
                        if (myHistorySet.HistoryDataList[i].Header == Localization.getString("cRegClean_Histroy_01"))
                        {
                            // The first record creates the first date node; the check below then
                            // finds equal text and adds nothing. Dates 1.3, 1.3, 2.3 give two date
                            // nodes.
                            if (tnCleanerDate.Text == "")
                            {
                                tnCleanerDate = tnCleaner.Nodes.Add("Tree", myHistorySet.HistoryDataList[i].Date.ToShortDateString());
                            }

                            if (tnCleanerDate.Text != myHistorySet.HistoryDataList[i].Date.ToShortDateString())
                            {
                                tnCleanerDate = tnCleaner.Nodes.Add("Tree", myHistorySet.HistoryDataList[i].Date.ToShortDateString());
                            }
                            // The key is the record's index after sorting, and the Tag marks the
                            // leaf as a cleaner entry.
                            tnNode = tnCleanerDate.Nodes.Add(i.ToString(), myHistorySet.HistoryDataList[i].Header);
                            tnNode.Tag = "Cleaner";
                        }
                        else
                        {
                            if (tnFolderDate.Text == "")
                            {
                                tnFolderDate = tnFolder.Nodes.Add("Tree", myHistorySet.HistoryDataList[i].Date.ToShortDateString());
                            }

                            if (tnFolderDate.Text != myHistorySet.HistoryDataList[i].Date.ToShortDateString())
                            {
                                tnFolderDate = tnFolder.Nodes.Add("Tree", myHistorySet.HistoryDataList[i].Date.ToShortDateString());
                            }

                            tnNode = tnFolderDate.Nodes.Add(i.ToString(), myHistorySet.HistoryDataList[i].Header);
                            tnNode.Tag = "History";
                        }
                    }
                }
            }
            // When no file or no entries were read, tnFolder is still the detached node, so a zero
            // child count covers that case too. A root added above without entries is taken out
            // first, so it is not there twice.
            if (tnFolder == null || tnFolder.Nodes.Count == 0)
            {
                
                tnFolder.Remove();
                // Inserted at index 0 so the tip root stays above the cleaner root.
                tnFolder = tv.Nodes.Insert(0, "History", "Verlauf - Tipp Einstellungen");
                tnFolder.Tag = "Tree_History";

                // The placeholder leaf gets the same Tag as real entries but the key "Tree".
                tnNode = tnFolder.Nodes.Add("Tree", Localization.getString("text_TreeNodeEmpty"));
                tnNode.Tag = "History";
            }

            if (tnCleaner == null || tnCleaner.Nodes.Count == 0)
            {
                tnCleaner.Remove();
                // Appended at the end, after the tip root.
                tnCleaner = tv.Nodes.Add("Cleaner", "Verlauf - Registry Cleaner");
                tnCleaner.Tag = "Tree_Cleaner";

                tnNode = tnCleaner.Nodes.Add("Tree", Localization.getString("text_TreeNodeEmpty"));
                tnNode.Tag = "Cleaner";
            }

            // The tree is enabled on every path through this method, including when no file
            // exists.
            tv.Enabled = true;
        }
        #endregion
    }
}
