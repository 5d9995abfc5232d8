/*
 * Reads and writes the backup list file as XML through XmlSerializer, with BackupList as the root
 * element. ReadFile and SaveFile catch every exception, show its message chain in a warning box
 * through HandleException, and return normally. A null from ReadFile is therefore the only failure
 * signal callers get, and SaveFile gives none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using sybeTo;

namespace ZALLERIA
{
    /// <summary>
    /// serializes or unserializes to the XML file for backups
    /// </summary>
    [XmlRoot("BackupList")]
    public class MyBackupSet
    {
        [XmlArray("Data")]
        List<BackupData> backupDataListe;

        /// <summary>
        /// Null on a new instance until it is set or filled by deserialization, which is why the
        /// shown callers assign a new list before adding to it.
        /// </summary>
        public List<BackupData> BackupDataListe
        {
            get
            {
                return backupDataListe;
            }
            set
            {
                backupDataListe = value;
            }
        }
        public static MyBackupSet ReadFile(string sBackupFile)
        {
            try
            {
                XmlSerializer s = new XmlSerializer(typeof(MyBackupSet));
                using TextReader r = new StreamReader(sBackupFile);
                XmlReaderSettings settings = new XmlReaderSettings();
                // A file containing a DOCTYPE is refused and ends in the catch. With no resolver,
                // nothing outside the file is loaded while reading.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                XmlReader xr = XmlReader.Create(r, settings);
                MyBackupSet myBackupSet;
                myBackupSet = (MyBackupSet)s.Deserialize(xr);
                xr.Close();
                r.Close();
                return myBackupSet;
            }
            catch (Exception ex)
            {
                HandleException("Fehler beim Einlesen", ex);
            }
            return null;
        }

        public static void SaveFile(MyBackupSet myBackupSet, string sBackupFile)
        {
            try
            {
                XmlSerializer s = new XmlSerializer(typeof(MyBackupSet));
                // StreamWriter truncates the existing file first; if Serialize fails, the list
                // file is left partly written; it is closed either way.
                using TextWriter w = new StreamWriter(sBackupFile);
                s.Serialize(w, myBackupSet);
                w.Close();
            }
            catch (Exception ex)
            {
                HandleException("Fehler beim Schreiben", ex);
            }
        }

        /// <summary>
        /// Works as MyTools.HandleException does: one message per line, from the outer exception
        /// inward, stopping at the first null message.
        /// </summary>
        private static void HandleException(string caption, Exception exp)
        {
            string fullerr = string.Empty;
            while (exp != null && exp.Message != null)
            {
                fullerr = fullerr + exp.Message + "\r\n";
                exp = exp.InnerException;
            }
            MessageBox.Show(fullerr, caption, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
        }
    }
}
