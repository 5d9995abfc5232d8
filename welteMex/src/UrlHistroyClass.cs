using System;
using System.Collections.Generic;

using log4net;

namespace welteMex
{
    /// <summary>
    /// Ein Eintrag des Explorer-Verlaufs; bei "file:///"-Adressen mit der Datei als Windows-Pfad.
    /// </summary>
    public class IeHistoryEntry
    {
        public string HeaderInfo;
        public string SourceUrlName;
        public string SourceFileName;
        public string LastAccessDate;
        public string ExpireTime;
    }

    /// <summary>
    /// Liest den URL-Verlauf des Explorers (UrlHistoryWrapperClass).
    /// </summary>
    public class UrlHistroyClass
    {
        public ILog log;

        /// <summary>
        /// Alle Einträge, nach URL; null, wenn der Verlauf leer ist.
        /// </summary>
        public Dictionary<string, IeHistoryEntry> GetURLCache()
        {
            Dictionary<string, IeHistoryEntry> entries = new Dictionary<string, IeHistoryEntry>();
            foreach (STATURL url in new UrlHistoryWrapperClass().GetEntries())
            {
                IeHistoryEntry entry = new IeHistoryEntry();
                entry.SourceUrlName = url.URL;
                entry.HeaderInfo = String.IsNullOrEmpty(url.Title) ? url.URL : url.Title;
                // "file:///C:/Ordner/a%20b.htm" -> "C:\Ordner\a b.htm"
                entry.SourceFileName = url.URL.StartsWith("file:///", StringComparison.OrdinalIgnoreCase)
                    ? Uri.UnescapeDataString(url.URL.Substring(8)).Replace('/', '\\') : String.Empty;
                entry.LastAccessDate = url.LastVisited.ToString();
                entry.ExpireTime = url.Expires.ToString();
                entries[url.URL] = entry;

                if (log != null)
                {
                    log.Debug(String.Format("URL-Verlauf: {0}", url.URL));
                }
            }
            return entries.Count == 0 ? null : entries;
        }
    }
}
