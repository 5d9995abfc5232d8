/*
 * Holds process-wide state in static fields behind static properties: the program's logger, fixed
 * text constants, the backup and history folders, and OS details. It also holds display and tip
 * switches, the current user, proxy settings, the log level and the user account list. Every
 * reader and writer anywhere in the program sees the same values, with no copy per form or thread
 * and no locking. Apart from the field initializers, nothing here runs code; each getter returns
 * and each setter stores its value unchanged, without checks.
 */
using System;
using System.Reflection;
using Divelements.SandRibbon;
using sybeTo;
using sybeTo.Converter;
using static welteMex.UserManagements;

namespace ZALLERIA
{
    /// <summary>
    /// MyVars ist eine Staitsche Klasse, auf alle öffentlichen Felder kann aus dieser Anwendung mit MyVars.XXX zugegriffen werden.
    /// </summary>
    public static class MyVars
    {
        /// <summary>
        /// Created once, when MyVars is first used. GetCurrentMethod inside the static initializer
        /// has MyVars as its DeclaringType, so this logger is named after MyVars and follows
        /// whatever levels SetLogingLevel applies.
        /// </summary>
        public readonly static log4net.ILog log = log4net.LogManager.GetLogger
                                     (System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public const string eMail = "support@registry-tool.example";
        public const string copyright = "2000/2013 by Max Mustermann";

        /// <summary>
        /// These bracketed tokens are const, so their text is copied into every assembly that uses
        /// them at compile time, and changing one requires rebuilding those assemblies.
        /// </summary>
        public const string sWordDel = "[RSW:delword]";
        public const string sKeyDel = "[RSW:delkey]";
        public const string sKontextmenu = "[RSW:KONTEXTMENU]";
        public const string sValueList = "[RSW:VALUELIST]";
        public const string sKeyList = "[RSW:KEYLIST]";
        public const string sUNINST = "[RSW:UNINST]";
        public const string sValueListTyp1 = "[RSW:KEYNAME]";
        public const string sValueListTyp2 = "[RSW:COUNTER]";

        public const string IDS_DEFAULTVALUEVALUE = "(value not set)";
        public const string IDS_DEFAULTVALUENAME = "(STANDARD)";
        public const string IDS_NoRights = "[NORights]";

        /// <summary>
        /// A complete XML layout document, with a Layout root holding Window entries and two
        /// Container entries, written as one C# string with escaped quotes and \r\n line ends. Any
        /// edit must keep it well-formed XML. The declared utf-16 encoding matches the in-memory
        /// encoding of .NET strings.
        /// </summary>
        public const string dockdefault = "<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<Layout>\r\n  <Window Guid=\"1c062ea5-0deb-4b2e-a36a-1564e1520d5f\" LastFocused=\"129123712825156250\" DockedSize=\"199\" PopupSize=\"0\" FloatingLocation=\"139, 290\" FloatingSize=\"250, 400\" LastOpenDockSituation=\"Docked\" LastFixedDockSituation=\"Docked\" LastFixedDockLocation=\"Left\" LastFloatingWindowGuid=\"8fedb3dc-b618-46bf-a5fb-8c13dc226b45\" LastDockContainerCount=\"1\" LastDockContainerIndex=\"0\" DockedWorkingSize=\"250, 246.491\" DockedWindowGroupGuid=\"1fec9cbe-3eeb-485c-85d8-334e4dd1d9f6\" DockedIndexInWindowGroup=\"0\" DockedSplitPath=\"0\" DocumentWorkingSize=\"250, 400\" DocumentWindowGroupGuid=\"00000000-0000-0000-0000-000000000000\" DocumentIndexInWindowGroup=\"0\" DocumentSplitPath=\"0\" FloatingWorkingSize=\"250, 246.491\" FloatingWindowGroupGuid=\"1fec9cbe-3eeb-485c-85d8-334e4dd1d9f6\" FloatingIndexInWindowGroup=\"0\" FloatingSplitPath=\"0\" />\r\n  <Window Guid=\"b3507d09-3b20-4cd0-b887-efa787dc1720\" LastFocused=\"129123712765000000\" DockedSize=\"199\" PopupSize=\"0\" FloatingLocation=\"-1, -1\" FloatingSize=\"250, 400\" LastOpenDockSituation=\"Docked\" LastFixedDockSituation=\"Docked\" LastFixedDockLocation=\"Left\" LastFloatingWindowGuid=\"00000000-0000-0000-0000-000000000000\" LastDockContainerCount=\"1\" LastDockContainerIndex=\"0\" DockedWorkingSize=\"250, 246.491\" DockedWindowGroupGuid=\"1fec9cbe-3eeb-485c-85d8-334e4dd1d9f6\" DockedIndexInWindowGroup=\"1\" DockedSplitPath=\"0\" DocumentWorkingSize=\"250, 400\" DocumentWindowGroupGuid=\"00000000-0000-0000-0000-000000000000\" DocumentIndexInWindowGroup=\"0\" DocumentSplitPath=\"0\" FloatingWorkingSize=\"250, 400\" FloatingWindowGroupGuid=\"00000000-0000-0000-0000-000000000000\" FloatingIndexInWindowGroup=\"0\" FloatingSplitPath=\"0\" />\r\n  <Window Guid=\"ed2a7c46-3ddd-4b65-ab2b-83ef37fcbe7d\" LastFocused=\"129123712522187500\" DockedSize=\"156\" PopupSize=\"0\" FloatingLocation=\"-1, -1\" FloatingSize=\"250, 400\" LastOpenDockSituation=\"Docked\" LastFixedDockSituation=\"Docked\" LastFixedDockLocation=\"Bottom\" LastFloatingWindowGuid=\"00000000-0000-0000-0000-000000000000\" LastDockContainerCount=\"1\" LastDockContainerIndex=\"0\" DockedWorkingSize=\"250, 400\" DockedWindowGroupGuid=\"2a6b01b0-a596-4fb1-9490-6c3fcfebf9c0\" DockedIndexInWindowGroup=\"1\" DockedSplitPath=\"0\" DocumentWorkingSize=\"250, 400\" DocumentWindowGroupGuid=\"00000000-0000-0000-0000-000000000000\" DocumentIndexInWindowGroup=\"0\" DocumentSplitPath=\"0\" FloatingWorkingSize=\"250, 400\" FloatingWindowGroupGuid=\"00000000-0000-0000-0000-000000000000\" FloatingIndexInWindowGroup=\"0\" FloatingSplitPath=\"0\" />\r\n  <Window Guid=\"3d721573-8f85-4131-b5ec-6b7e65a8b934\" LastFocused=\"129123712670156250\" DockedSize=\"199\" PopupSize=\"0\" FloatingLocation=\"-1, -1\" FloatingSize=\"250, 400\" LastOpenDockSituation=\"Docked\" LastFixedDockSituation=\"Docked\" LastFixedDockLocation=\"Left\" LastFloatingWindowGuid=\"00000000-0000-0000-0000-000000000000\" LastDockContainerCount=\"1\" LastDockContainerIndex=\"0\" DockedWorkingSize=\"250, 246.491\" DockedWindowGroupGuid=\"1fec9cbe-3eeb-485c-85d8-334e4dd1d9f6\" DockedIndexInWindowGroup=\"3\" DockedSplitPath=\"0\" DocumentWorkingSize=\"250, 400\" DocumentWindowGroupGuid=\"00000000-0000-0000-0000-000000000000\" DocumentIndexInWindowGroup=\"0\" DocumentSplitPath=\"0\" FloatingWorkingSize=\"250, 400\" FloatingWindowGroupGuid=\"00000000-0000-0000-0000-000000000000\" FloatingIndexInWindowGroup=\"0\" FloatingSplitPath=\"0\" />\r\n  <Window Guid=\"40a3d4f5-35eb-4b2a-acec-c3ed52b8f061\" LastFocused=\"129123712704687500\" DockedSize=\"199\" PopupSize=\"0\" FloatingLocation=\"139, 290\" FloatingSize=\"250, 400\" LastOpenDockSituation=\"Docked\" LastFixedDockSituation=\"Docked\" LastFixedDockLocation=\"Left\" LastFloatingWindowGuid=\"8fedb3dc-b618-46bf-a5fb-8c13dc226b45\" LastDockContainerCount=\"1\" LastDockContainerIndex=\"0\" DockedWorkingSize=\"250, 246.491\" DockedWindowGroupGuid=\"1fec9cbe-3eeb-485c-85d8-334e4dd1d9f6\" DockedIndexInWindowGroup=\"2\" DockedSplitPath=\"0\" DocumentWorkingSize=\"250, 400\" DocumentWindowGroupGuid=\"00000000-0000-0000-0000-000000000000\" DocumentIndexInWindowGroup=\"0\" DocumentSplitPath=\"0\" FloatingWorkingSize=\"250, 246.491\" FloatingWindowGroupGuid=\"1fec9cbe-3eeb-485c-85d8-334e4dd1d9f6\" FloatingIndexInWindowGroup=\"1\" FloatingSplitPath=\"0\" />\r\n  <Window Guid=\"8fbfcfe0-276d-422b-8d8d-22b19824e7e5\" LastFocused=\"129123712598750000\" DockedSize=\"156\" PopupSize=\"0\" FloatingLocation=\"904, 462\" FloatingSize=\"250, 400\" LastOpenDockSituation=\"Docked\" LastFixedDockSituation=\"Docked\" LastFixedDockLocation=\"Bottom\" LastFloatingWindowGuid=\"a7496d66-58ac-4c19-9b02-933be5eb72f5\" LastDockContainerCount=\"1\" LastDockContainerIndex=\"0\" DockedWorkingSize=\"250, 400\" DockedWindowGroupGuid=\"2a6b01b0-a596-4fb1-9490-6c3fcfebf9c0\" DockedIndexInWindowGroup=\"0\" DockedSplitPath=\"0\" DocumentWorkingSize=\"250, 400\" DocumentWindowGroupGuid=\"00000000-0000-0000-0000-000000000000\" DocumentIndexInWindowGroup=\"0\" DocumentSplitPath=\"0\" FloatingWorkingSize=\"250, 400\" FloatingWindowGroupGuid=\"2a6b01b0-a596-4fb1-9490-6c3fcfebf9c0\" FloatingIndexInWindowGroup=\"0\" FloatingSplitPath=\"0\" />\r\n  <Container Dock=\"2\" ContentSize=\"156\">\r\n    <SplitLayoutSystem WorkingSize=\"250, 400\" SplitMode=\"1\">\r\n      <ControlLayoutSystem WorkingSize=\"250, 400\" Guid=\"2a6b01b0-a596-4fb1-9490-6c3fcfebf9c0\" Collapsed=\"0\" SelectedControl=\"8fbfcfe0-276d-422b-8d8d-22b19824e7e5\">\r\n        <Controls>\r\n          <Control Guid=\"8fbfcfe0-276d-422b-8d8d-22b19824e7e5\" />\r\n          <Control Guid=\"ed2a7c46-3ddd-4b65-ab2b-83ef37fcbe7d\" />\r\n        </Controls>\r\n      </ControlLayoutSystem>\r\n    </SplitLayoutSystem>\r\n  </Container>\r\n  <Container Dock=\"3\" ContentSize=\"199\">\r\n    <SplitLayoutSystem WorkingSize=\"250, 400\" SplitMode=\"0\">\r\n      <ControlLayoutSystem WorkingSize=\"250, 246.491\" Guid=\"1fec9cbe-3eeb-485c-85d8-334e4dd1d9f6\" Collapsed=\"0\" SelectedControl=\"1c062ea5-0deb-4b2e-a36a-1564e1520d5f\">\r\n        <Controls>\r\n          <Control Guid=\"1c062ea5-0deb-4b2e-a36a-1564e1520d5f\" />\r\n          <Control Guid=\"b3507d09-3b20-4cd0-b887-efa787dc1720\" />\r\n          <Control Guid=\"40a3d4f5-35eb-4b2a-acec-c3ed52b8f061\" />\r\n          <Control Guid=\"3d721573-8f85-4131-b5ec-6b7e65a8b934\" />\r\n        </Controls>\r\n      </ControlLayoutSystem>\r\n    </SplitLayoutSystem>\r\n  </Container>\r\n</Layout>";

        //db Typ 2=Normal / 3=Database (für zukünfte Funktionen !)
        public const int dbTyp = 3;

        /// <summary>
        /// Starts as an empty RegData, so RegSet is never null unless a caller assigns null.
        /// </summary>
        private static RegData m_RegSet = new RegData();
        /// <summary>
        /// Empty until set and stored exactly as given, with no trailing backslash added here.
        /// </summary>
        private static string m_BackupPfad = string.Empty;
        /// <summary>
        /// Empty until set. SaveHistory's CheckPfadBackslash then turns it into a lone backslash,
        /// so History.xml is looked for at the root of the current drive.
        /// </summary>
        private static string m_HistoryPfad = string.Empty;
        /// <summary>
        /// BackRestore.SaveBackupKeys copies OSVersion into each BackupData, so an unset value is
        /// saved there as an empty string.
        /// </summary>
        private static string m_OSVersion = string.Empty;
        private static int m_OSNummer = 0;
        private static int m_tvLook = 1;
        /// <summary>
        /// Readable only through DBPassword, which has no setter, so this initializer is the only
        /// source of its value.
        /// </summary>
        private static string m_DBPassword = "<DB_PASSWORD>";

        /// <summary>
        /// These three switches start as false and stay so until a setter is called.
        /// </summary>
        private static bool m_ShowTipPfad = false;
        private static bool m_ShowRegCleaner = false;
        private static bool m_ShowTipError = false;

        /// <summary>
        /// No initializer, so UserName, UserSid and HelpFileFolder are null until set, and code
        /// that concatenates or compares them must allow for null.
        /// </summary>
        private static string m_UserName;
        private static string m_UserSid;
        private static string m_HelpFileFolder;

        private static bool m_RegFileClassic = false;
        private static bool m_PoleditADM = false;

        private static bool m_ADMTipHeaderAsGroup = false;
        /// <summary>
        /// Proxy use starts off. The address, port, user name and password fields are null until
        /// set, and the port is kept as text, not as a number.
        /// </summary>
        private static bool m_USEProxySetting = false;
        private static string m_ProxyAddress;
        private static string m_ProxyPort;
        private static string m_ProxyUsername;
        private static string m_ProxyPassword;

        /// <summary>
        /// Starts at 0 and is only stored here. If it is passed to MyTools.SetLogingLevel, a number
        /// matching no DebugLevel case is applied as FATAL.
        /// </summary>
        private static int m_LogLevel = 0;

        /// <summary>
        /// Null until an account list is assigned, so UserAccounts must be checked for null before
        /// it is indexed or enumerated.
        /// </summary>
        private static UserAccount[] m_userAccounts = null;

        /// <summary>
        /// The setter replaces the shared instance for everyone, but a reference read earlier still
        /// points at the old RegData.
        /// </summary>
        public static RegData RegSet
        {
            get { return MyVars.m_RegSet; }
            set { MyVars.m_RegSet = value; }
        }
        public static string BackupPfad
        {
            get { return m_BackupPfad; }
            set { m_BackupPfad = value; }
        }
        public static string HistoryPfad
        {
            get { return m_HistoryPfad; }
            set { m_HistoryPfad = value; }
        }
        public static string OSVersion
        {
            get { return m_OSVersion; }
            set { m_OSVersion = value; }
        }
        public static int OSNummer
        {
            get { return m_OSNummer; }
            set { m_OSNummer = value; }
        }
        public static int TVLook
        {
            get { return m_tvLook; }
            set { m_tvLook = value; }
        }
        public static string DBPassword
        {
            get { return m_DBPassword; }
        }
        public static bool ShowTipPfad
        {
            get { return MyVars.m_ShowTipPfad; }
            set { MyVars.m_ShowTipPfad = value; }
        }
        public static bool ShowRegCleaner
        {
            get { return MyVars.m_ShowRegCleaner; }
            set { MyVars.m_ShowRegCleaner = value; }
        }
        public static bool ShowTipError
        {
            get { return MyVars.m_ShowTipError; }
            set { MyVars.m_ShowTipError = value; }
        }
        public static string UserName
        {
            get { return m_UserName; }
            set { m_UserName = value; }
        }
        public static string UserSid
        {
            get { return m_UserSid; }
            set { m_UserSid = value; }
        }
        public static string HelpFileFolder
        {
            get { return m_HelpFileFolder; }
            set { m_HelpFileFolder = value; }
        }
        public static bool RegFileClassic
        {
            get { return MyVars.m_RegFileClassic; }
            set { MyVars.m_RegFileClassic = value; }
        }
        public static bool PoleditADM
        {
            get { return MyVars.m_PoleditADM; }
            set { MyVars.m_PoleditADM = value; }
        }
        public static bool ADMTipHeaderAsGroup
        {
            get { return MyVars.m_ADMTipHeaderAsGroup; }
            set { MyVars.m_ADMTipHeaderAsGroup = value; }
        }
        public static bool USEProxySetting
        {
            get { return MyVars.m_USEProxySetting; }
            set { MyVars.m_USEProxySetting = value; }
        }
        public static string ProxyAddress
        {
            get { return MyVars.m_ProxyAddress; }
            set { MyVars.m_ProxyAddress = value; }
        }
        public static string ProxyPort
        {
            get { return MyVars.m_ProxyPort; }
            set { MyVars.m_ProxyPort = value; }
        }
        public static string ProxyUsername
        {
            get { return MyVars.m_ProxyUsername; }
            set { MyVars.m_ProxyUsername = value; }
        }
        public static string ProxyPassword
        {
            get { return MyVars.m_ProxyPassword; }
            set { MyVars.m_ProxyPassword = value; }
        }
        public static int LogLevel
        {
            get { return MyVars.m_LogLevel; }
            set { MyVars.m_LogLevel = value; }
        }

        /// <summary>
        /// This fully qualified type is the same UserAccount that the field uses through the using
        /// static directive.
        /// </summary>
        public static welteMex.UserManagements.UserAccount[] UserAccounts
        {
            get { return MyVars.m_userAccounts; }
            set { MyVars.m_userAccounts = value; }
        }
    }
}
