/*
 * Helpers shared across the program. A numeric debug level is mapped onto log4net's named levels
 * and pushed to every repository, each current logger and the default root logger. A HistoryData
 * entry is added to History.xml under MyVars.HistoryPfad by reading the whole list, appending to
 * it and rewriting it. Paths get a trailing backslash before file names are appended, and
 * exception chains are shown in a warning box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Security.Principal;
using log4net;
using sybeTo.Converter;
using welteMex;

namespace ZALLERIA
{
    /// <summary>
    /// Summary description for MyTools.
    /// </summary>

    public static class MyTools
    {
        public static void SetLogingLevel(int LogLevel)
        {
            string strLogLevel = string.Empty;

            // Each DebugLevel case picks the lowest level that still lets its messages through;
            // for example, Fatal_Error_Warn_Msgs gives WARN. Any other number falls to FATAL, the
            // quietest of the five.
            switch (LogLevel)
            {
                case (int)DebugLevel.Fatal_Msgs:
                    strLogLevel = "FATAL";
                    break;
                case (int)DebugLevel.Fatal_Error_Msgs:
                    strLogLevel = "ERROR";
                    break;
                case (int)DebugLevel.Fatal_Error_Warn_Msgs:
                    strLogLevel = "WARN";
                    break;
                case (int)DebugLevel.Fatal_Error_Warn_Info_Msgs:
                    strLogLevel = "INFO";
                    break;
                case (int)DebugLevel.Fatal_Error_Warn_Info_Debug_Msgs:
                    strLogLevel = "DEBUG";
                    break;
                default:
                    strLogLevel = "FATAL";
                    break;
            }

            string availableLogLevels = "WARN_INFO_DEBUG_ERROR_FATAL";

            if (string.IsNullOrEmpty(strLogLevel) ||
                !availableLogLevels.Contains(strLogLevel))
            {
                throw new Exception(
                    " The strLogLevel should be set to WARN , INFO , DEBUG ,");
            }
            foreach (log4net.Repository.ILoggerRepository repository in
                     log4net.LogManager.GetAllRepositories())
            {
                // The repository threshold and each logger's own level are both set, because a
                // message must pass both. LevelMap looks the Level up by its name.
                repository.Threshold = repository.LevelMap[strLogLevel];
                log4net.Repository.Hierarchy.Hierarchy hier =
                             (log4net.Repository.Hierarchy.Hierarchy)repository;
                log4net.Core.ILogger[] loggers = hier.GetCurrentLoggers();
                foreach (log4net.Repository.Hierarchy.Logger logger in loggers)
                {
                    logger.Level = hier.LevelMap[strLogLevel];
                }
            }
            {
                log4net.Repository.Hierarchy.Hierarchy h =
                    (log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository();
                {
                    // GetCurrentLoggers does not return the root logger, so the default
                    // repository's root is set here separately. Loggers created later without a
                    // level of their own inherit it from the root.
                    log4net.Repository.Hierarchy.Logger root = h.Root;
                    root.Level = h.LevelMap[strLogLevel];
                }
            }
        }
        public static void SaveHistory(HistoryData myHisData)
        {
            MyHistorySet myHistorySet = new MyHistorySet();

            if (File.Exists(CheckPfadBackslash(MyVars.HistoryPfad) + "History.xml"))
            {
                // If the file is there but cannot be read, ReadFile shows the error and returns
                // null; the unreadable file is then left as it is.
                myHistorySet = MyHistorySet.ReadFile(CheckPfadBackslash(MyVars.HistoryPfad)
                               + "History.xml");
                if (myHistorySet == null)
                {
                    return;
                }
            }
            else
            {
                myHistorySet = new MyHistorySet();
                // A missing file starts a fresh list with one slot, and MyHistorySet.SaveFile is
                // then asked to write History.xml.
                myHistorySet.HistoryDataList = new List<HistoryData>(1);
            }
            myHistorySet.HistoryDataList.Add(myHisData);

            MyHistorySet.SaveFile(myHistorySet, CheckPfadBackslash(MyVars.HistoryPfad)
                                  + "History.xml");
        }

        /// <summary>
        /// Collects the message of the exception and of each inner one, one per line: an outer A
        /// wrapping an inner B shows A and B on two lines. The loop also ends at the first null
        /// message.
        /// </summary>
        public static void HandleException(string caption, Exception exp)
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

        /// <summary>
        /// Appends a backslash only when one is missing: C:\Hist becomes C:\Hist\, while C:\Hist\
        /// stays as it is. An empty path becomes a lone backslash, and null throws
        /// NullReferenceException.
        /// </summary>
        public static string CheckPfadBackslash(string Pfad)
        {
            if (Pfad.EndsWith(@"\"))
            {
                return Pfad;
            }
            else
            {
                return Pfad + @"\";
            }
        }

    }
}
