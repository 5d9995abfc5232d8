/*
 * Exposes part of MyVars' static settings as instance properties: the backup and history folders,
 * the ADM switch, the proxy settings and the log level. It holds no state of its own, since every
 * getter and setter goes straight to MyVars. All instances, and all code using MyVars directly,
 * therefore read and change the same values.
 */
using Divelements.SandRibbon;
using sybeTo;
using sybeTo.Converter;

namespace ZALLERIA
{
    public class SetMyVars
    {
        public string BackupPfad
        {
            get
            {
                return MyVars.BackupPfad;
            }
            set
            {
                // Writing here changes MyVars.BackupPfad at once for the whole program, with no
                // check on the path.
                MyVars.BackupPfad = value;
            }
        }
        public string HistoryPfad
        {
            get
            {
                return MyVars.HistoryPfad;
            }
            set
            {
                MyVars.HistoryPfad = value;
            }
        }

        public bool PoleditADM
        {
            get
            {
                return MyVars.PoleditADM;
            }
            set
            {
                MyVars.PoleditADM = value;
            }
        }

        public bool USEProxySetting
        {
            get
            {
                return MyVars.USEProxySetting;
            }
            set
            {
                MyVars.USEProxySetting = value;
            }
        }
        public string ProxyAddress
        {
            get
            {
                return MyVars.ProxyAddress;
            }
            set
            {
                MyVars.ProxyAddress = value;
            }
        }
        public string ProxyPassword
        {
            get
            {
                return MyVars.ProxyPassword;
            }
            set
            {
                MyVars.ProxyPassword = value;
            }
        }
        public string ProxyPort
        {
            get
            {
                return MyVars.ProxyPort;
            }
            set
            {
                MyVars.ProxyPort = value;
            }
        }
        public string ProxyUsername
        {
            get
            {
                return MyVars.ProxyUsername;
            }
            set
            {
                MyVars.ProxyUsername = value;
            }
        }
        public int LogLevel
        {
            get
            {
                return MyVars.LogLevel;
            }
            set
            {
                // Only stores the number; log4net is not touched here, and in the shown code,
                // levels are applied only by MyTools.SetLogingLevel.
                MyVars.LogLevel = value;
            }
        }
    }
}
