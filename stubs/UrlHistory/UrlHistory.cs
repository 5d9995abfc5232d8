// Stand-in for UrlHistoryWrapperClass / ADDURL_FLAG (Internet Explorer's URL history, a COM object
// not on this system): the entries are kept in a plain file in the user's application-data folder,
// one line each (URL, title, last visit, expiry, tab-separated); add, delete, list.
using System;
using System.Collections.Generic;
using System.IO;

namespace welteMex
{
    public enum ADDURL_FLAG
    {
        ADDURL_ADDTOHISTORYANDCACHE = 0
    }

    /// <summary>
    /// Ein Eintrag des URL-Verlaufs.
    /// </summary>
    public class STATURL
    {
        public string URL;
        public string Title;
        public DateTime LastVisited;
        public DateTime Expires;
    }

    public class UrlHistoryWrapperClass
    {
        /// <summary>
        /// Tage, die ein Eintrag im Verlauf bleibt (Vorgabe des Internet Explorers).
        /// </summary>
        private const int DaysToKeep = 20;

        private readonly string historyFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "UrlHistory.txt");

        /// <summary>
        /// Nimmt die URL in den Verlauf auf; ein vorhandener Eintrag derselben URL wird ersetzt.
        /// </summary>
        public void AddHistoryEntry(string url, string title, ADDURL_FLAG flags)
        {
            List<STATURL> entries = GetEntries();
            entries.RemoveAll(entry => String.Equals(entry.URL, url, StringComparison.OrdinalIgnoreCase));

            STATURL newEntry = new STATURL();
            newEntry.URL = url;
            newEntry.Title = title;
            newEntry.LastVisited = DateTime.Now;
            newEntry.Expires = newEntry.LastVisited.AddDays(DaysToKeep);
            entries.Add(newEntry);
            Save(entries);
        }

        /// <summary>
        /// Entfernt die URL aus dem Verlauf.
        /// </summary>
        public void DeleteHistoryEntry(string url)
        {
            List<STATURL> entries = GetEntries();
            if (entries.RemoveAll(entry => String.Equals(entry.URL, url, StringComparison.OrdinalIgnoreCase)) > 0)
            {
                Save(entries);
            }
        }

        /// <summary>
        /// Alle Einträge des Verlaufs; leer, wenn es keine Verlaufsdatei gibt.
        /// </summary>
        public List<STATURL> GetEntries()
        {
            List<STATURL> entries = new List<STATURL>();
            if (!File.Exists(historyFile))
            {
                return entries;
            }

            foreach (string line in File.ReadAllLines(historyFile))
            {
                string[] fields = line.Split('\t');
                if (fields.Length == 4)
                {
                    STATURL entry = new STATURL();
                    entry.URL = fields[0];
                    entry.Title = fields[1];
                    entry.LastVisited = DateTime.Parse(fields[2], null, System.Globalization.DateTimeStyles.RoundtripKind);
                    entry.Expires = DateTime.Parse(fields[3], null, System.Globalization.DateTimeStyles.RoundtripKind);
                    entries.Add(entry);
                }
            }
            return entries;
        }

        private void Save(List<STATURL> entries)
        {
            List<string> lines = new List<string>();
            foreach (STATURL entry in entries)
            {
                lines.Add(String.Join("\t", entry.URL, entry.Title, entry.LastVisited.ToString("o"), entry.Expires.ToString("o")));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(historyFile));
            File.WriteAllLines(historyFile, lines);
        }
    }
}
