/*
 * Starts the application: Main turns on visual styles, runs Start and then shows frmMain. Start
 * works in a fixed order: it creates the data folder, sets up file logging, the language and
 * handlers for unhandled exceptions, then loads or writes the settings, records the operating
 * system and the user SID, reads the license data and loads the tip database into the shared
 * DBStatus. The path properties are rebuilt on each read, so every file except the tip database
 * follows DataFolder.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using log4net;
using log4net.Appender;
using log4net.Layout;
using rswDatabase;
using sybeTo;
using welteMex;

namespace ZALLERIA
{
    /// <summary>
    /// Start des Programms: Logging, Sprache, Fehlerbehandlung, Einstellungen, Betriebssystem,
    /// Lizenzdaten, dann das Hauptfenster.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Ordner der Anwendungsdaten (Einstellungen, Log, Registrierungsdatei, Standardordner).
        /// </summary>
        public static string DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RSW");

        public static string SettingsFile
        {
            get { return Path.Combine(DataFolder, "Einstellungen.xml"); }
        }

        public static string LogFile
        {
            get { return Path.Combine(DataFolder, "RSW.log"); }
        }

        public static string RegFile
        {
            get { return Path.Combine(DataFolder, "Registrierung.xml"); }
        }

        /// <summary>
        /// Die Tipp-Datenbank, ausgeliefert neben RSW.exe.
        /// </summary>
        public static string TipDBFile
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tipps.xml"); }
        }

        /// <summary>
        /// Die geöffnete Tipp-Datenbank (bDBLoad false, wenn sie nicht gelesen werden konnte).
        /// </summary>
        public static rswTippDB.oDB_Status DBStatus;

        [STAThread]
        public static void Main()
        {
            // Both calls must come before any window is created, so they come before Start and
            // frmMain.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Start();

            Application.Run(new frmMain());
        }

        #region --- Start ---
        /// <summary>
        /// Alle Schritte des Starts vor dem Hauptfenster, in dieser Reihenfolge.
        /// </summary>
        public static void Start()
        {
            // The folder has to exist before the log file inside it is opened.
            Directory.CreateDirectory(DataFolder);

            // 1. Logging
            SetupLogging();
            // This applies the level MyVars holds before the settings are read; LoadSettings
            // applies it again once the file has been read.
            MyTools.SetLogingLevel(MyVars.LogLevel);

            // 2. Sprache
            Localization.UpdateLanguage("de-DE");

            // 3. Fehlerbehandlung
            ErrorHandler errorHandler = new ErrorHandler();
            // This mode sends exceptions on the UI thread to ThreadException, and it has to be set
            // before frmMain is created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += new ThreadExceptionEventHandler(errorHandler.OnThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(errorHandler.CurrentDomain_UnhandledException);

            // 4. Einstellungen
            LoadSettings();

            // 5. Betriebssystem
            MyVars.OSNummer = GetOSNummer(Environment.OSVersion);
            // For an unknown system (number 0) the platform's raw version string is shown instead
            // of a description.
            MyVars.OSVersion = MyVars.OSNummer > 0 ? new BSSysteme().Description(MyVars.OSNummer) : Environment.OSVersion.VersionString;
            MyVars.UserSid = SIDTranslator.GetSid(Environment.UserName);

            // 6. Lizenzdaten
            MyVars.RegSet = new rswencryption().LoadRegFile(RegFile);

            // 7. Tipp-Datenbank
            LoadTipDB();

            MyVars.log.Info("RSW gestartet");
        }
        #endregion

        #region --- SetupLogging ---
        private static void SetupLogging()
        {
            FileAppender appender = new FileAppender();
            // AppendToFile keeps the entries of earlier runs, and ActivateOptions has to follow
            // the property settings before the appender goes to the configurator.
            appender.File = LogFile;
            appender.AppendToFile = true;
            appender.Layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline");
            appender.ActivateOptions();
            log4net.Config.BasicConfigurator.Configure(appender);
        }
        #endregion

        #region --- Einstellungen ---
        /// <summary>
        /// Liest die Einstellungen (SetMyVars schreibt sie direkt in MyVars); ohne Datei gelten die Standardordner.
        /// </summary>
        public static void LoadSettings()
        {
            // The defaults are set first, so they remain when there is no file, and a settings
            // file that is read can replace them.
            MyVars.BackupPfad = Path.Combine(DataFolder, "Sicherungen");
            MyVars.HistoryPfad = Path.Combine(DataFolder, "Verlauf");

            if (File.Exists(SettingsFile))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SetMyVars));
                    using (StreamReader reader = new StreamReader(SettingsFile))
                    {
                        serializer.Deserialize(reader);
                    }
                    MyTools.SetLogingLevel(MyVars.LogLevel);
                }
                catch (Exception ex)
                {
                    // An unreadable file is reported and the start goes on with whatever MyVars
                    // holds.
                    MyTools.HandleException("Fehler beim Einlesen der Einstellungen: " + SettingsFile, ex);
                }
            }
            else
            {
                // With no file present, the defaults just set are written out, so the next start
                // finds a settings file.
                SaveSettings();
            }
            // The folders are created after reading, so folders named in the file exist as well as
            // the default ones, and CreateDirectory does nothing for a folder that already exists.
            Directory.CreateDirectory(MyVars.BackupPfad);
            Directory.CreateDirectory(MyVars.HistoryPfad);
        }

        /// <summary>
        /// Schreibt die Einstellungen aus MyVars in die Einstellungsdatei.
        /// </summary>
        public static void SaveSettings()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SetMyVars));
            // The writer overwrites any existing settings file.
            using (StreamWriter writer = new StreamWriter(SettingsFile))
            {
                serializer.Serialize(writer, new SetMyVars());
            }
        }
        #endregion

        #region --- Tipp-Datenbank ---
        /// <summary>
        /// Liest die Tipp-Datenbank aus TipDBFile; bei einem Fehler bleibt bDBLoad false.
        /// </summary>
        public static void LoadTipDB()
        {
            DBStatus = new rswTippDB.oDB_Status();
            // Name and folder are filled in before loading, so they are set even when loading
            // fails.
            DBStatus.sDBName = Path.GetFileName(TipDBFile);
            DBStatus.sDBPfad = Path.GetDirectoryName(TipDBFile);
            try
            {
                DBStatus.db = RSWDatabase.Load(TipDBFile);
                // The flag is set only after Load returns; after an exception it stays false, and
                // frmMain then shows an empty tip tree.
                DBStatus.bDBLoad = true;
            }
            catch (Exception ex)
            {
                MyTools.HandleException("Fehler beim Einlesen der Tipp-Datenbank: " + TipDBFile, ex);
            }
        }
        #endregion

        #region --- GetOSNummer ---
        /// <summary>
        /// Nummer des Betriebssystems wie in BSSysteme (1-12), 0 für ein anderes System.
        /// </summary>
        public static int GetOSNummer(OperatingSystem os)
        {
            Version v = os.Version;
            // On Win32Windows the minor version decides the number: 0 gives 1, 10 gives 2, and any
            // other value gives 3.
            if (os.Platform == PlatformID.Win32Windows)
            {
                if (v.Minor == 0) return 1;
                if (v.Minor == 10) return 2;
                return 3;
            }
            if (os.Platform != PlatformID.Win32NT)
            {
                return 0;
            }
            if (v.Major == 4) return 4;
            if (v.Major == 5) return v.Minor == 0 ? 5 : (v.Minor == 1 ? 6 : 7);
            // For major 6, minor 0 gives 8, minor 1 gives 10 and any other minor gives 11, so 9 is
            // never returned; for example, version 6.1 on Win32NT yields 10.
            if (v.Major == 6) return v.Minor == 0 ? 8 : (v.Minor == 1 ? 10 : 11);
            // Every other Win32NT major version, whether below 4 or above 6, yields 12.
            return 12;
        }
        #endregion
    }
}
