/*
 * Loads and saves the history list as one XML document. ReadFile deserialises the whole file into
 * a MyHistorySet, and SaveFile writes the whole set back. MyTools.SaveHistory uses the two in turn
 * to read, append and rewrite. Neither method throws: each shows errors in a message box through
 * MyTools.HandleException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace ZALLERIA
{
    /// <summary>
    /// XmlSerializer expects this root name, so a file with any other root element fails to
    /// deserialise and ReadFile returns null.
    /// </summary>
    [XmlRoot("HistoryList")]
    public class MyHistorySet
    {
        /// <summary>
        /// As in MyBackupSet, the attribute on the private field has no effect; the serialised list
        /// comes from HistoryDataList.
        /// </summary>
        [XmlArray("Data")]
        private List<HistoryData> historyDataList;

        public List<HistoryData> HistoryDataList
        {
            get
            {
                return this.historyDataList;
            }
            set
            {
                this.historyDataList = value;
            }
        }

        /// <summary>
        /// Returns null after showing a message for any failure, such as a missing file or bad XML,
        /// so callers must check; MyTools.SaveHistory stops without writing in that case.
        /// </summary>
        public static MyHistorySet ReadFile(string sHistoryFile)
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(MyHistorySet));
                using TextReader objStreamReader = new StreamReader(sHistoryFile);
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are refused and no resolver is set, so entity declarations in the file
                // cause an error instead of being expanded.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                XmlReader xmlReader = XmlReader.Create(objStreamReader, settings);

                MyHistorySet historySet = (MyHistorySet)xs.Deserialize(xmlReader);
                xmlReader.Close();
                objStreamReader.Close();
                return historySet;
            }
            catch (Exception ex)
            {
                MyTools.HandleException("Fehler beim Einlesen der Historydatei: " +
                                        sHistoryFile, ex);
            }
            return null;
        }

        /// <summary>
        /// Failures are only shown, not returned or thrown, so the caller cannot tell whether the
        /// save worked.
        /// </summary>
        public static void SaveFile(MyHistorySet myHistorySet, string sHistoryFile)
        {
            try
            {
                // Creates the folder from MyVars.HistoryPfad, not from the folder of sHistoryFile,
                // so both must point to the same place.
                if (!Directory.Exists(MyVars.HistoryPfad))
                {
                    Directory.CreateDirectory(MyVars.HistoryPfad);
                }
                XmlSerializer xs = new XmlSerializer(typeof(MyHistorySet));
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // Unlike the backup list, the history file is written indented.
                using XmlWriter xmlWriter = XmlWriter.Create(sHistoryFile, settings);

                // XmlWriter.Create on a path replaces any existing file, so a failure here can
                // leave History.xml partly written.
                xs.Serialize(xmlWriter, myHistorySet);
                xmlWriter.Close();
            }
            catch (Exception ex)
            {
                MyTools.HandleException("Fehler beim Schreiben der Historydatei: " +
                                        sHistoryFile, ex);
            }
        }
    }
}
