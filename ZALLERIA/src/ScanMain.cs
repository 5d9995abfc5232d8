using System;
using System.Collections.Generic;
using System.Text;
using log4net;
using log4net.Appender;

namespace ZALLERIA
{
    /// <summary>
    /// abstrakten, hier liegt die gemeinsame Funktionalitaet fuer die Registry- und die Filesearch-Stuff
    /// </summary>
    public abstract class ScanMain
    {

        #region helper

        /// <summary>
        /// Textausgabeformatierung, fuegt 3 Leerzeichen hinzu
        /// </summary>
        public static void AppendSpace()
        {
            space.Append("   ");
        }

        /// <summary>
        /// textausgabeformatierung, loescht 3 Leerzeichen
        /// </summary>
        public static void RemoveSpace()
        {
            // Never leaves a negative length: with three or fewer characters the buffer is simply
            // emptied.
            if (space.Length > 3) space.Remove(0, 3);
            else space.Remove(0, space.Length);
        }

        /// <summary>
        /// sucht die enthaltenden keys in der Liste, geht rekursiv in Registry durch und schaut welche Keys die Dateien/Keys aus der Liste beinhalten
        /// </summary>
        /// <param name="reg">das Registry-Objekt</param>
        /// <param name="sSubKey">mit welchem SubKey soll es beginnen</param>
        /// <param name="existKey">die Liste mit der gesucht wird</param>
        /// <returns>true, wenn dieser Key enthalten ist</returns>
        public static bool CheckAllSubFolders(sybeTo.SybeTo reg, string sSubKey, List<string> existKey)
        {
            reg.SubKey = sSubKey;

            // Recursive calls overwrite reg.SubKey, so child paths are built from this saved copy.
            string saveSubKey = reg.SubKey;
            
            reg.ValueKey = "";
           
            if (reg.KeyExist())
            {
                if (reg.KeyRights(sybeTo.enumRegKeyRights.KEY_QUERY_VALUE))
                {
                    var subValue = reg.GetAllSubValues();
                    
                    // Any named value counts as data; a lone default value counts only when it is
                    // non-empty and not "(value not set)".
                    if (subValue != null && subValue.Count > 0)
                        if (subValue.Count == 1 && subValue.ContainsKey(""))
                        {
                            if (subValue[""].getValue() != "(value not set)" && !String.IsNullOrEmpty(subValue[""].getValue())) return true;
                        }
                        else return true;
                }
                else
                {
                    // Unreadable keys are recorded and reported as holding data, which also ends
                    // the search.
                    cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                    return true;
                }
            }
            
            // Also reached when the key does not exist or holds no data; then its subkeys decide.
            if (reg.KeyRights(sybeTo.enumRegKeyRights.KEY_ENUMERATE_SUB_KEYS))
            {
                var sKey = reg.GetAllSubKeys();
                if (sKey != null)
                    foreach (string oneSubkey in sKey)
                    {
                        // Only the subkey name is lowered, so existKey must hold lower-case
                        // entries to match.
                        if (existKey.Contains(oneSubkey.ToLower())) return true;
                        if (CheckAllSubFolders(reg, saveSubKey + "\\" + oneSubkey, existKey)) return true;
                    }
            }
            else
            {
                MyVars.log.Debug(String.Format("{0}Rechte nicht ausreichend:{1}", "   ", saveSubKey));
                // Rechte nicht ausreichend -> im Log notieren
                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                return true;
            }

            return false;
        }
        #endregion
        
        /// <summary>
        /// Textausgabeformatierung
        /// </summary>
        public static StringBuilder space = new StringBuilder();
    }
}
