using System;
using System.Text;

namespace ZALLERIA
{
    /// <summary>
    /// Static access to the program's resource strings in the current UI language.
    /// </summary>
    internal sealed class Localization
    {
        private static System.Resources.ResourceManager resMgr;    // Referenz zur Resourcenverwaltung

        #region --- UpdateLanguage ---
        /// <summary>
        /// Updatet die Sprache des Programm
        /// </summary>
        /// <param name="langID">Culture der Sprache</param>
        public static void UpdateLanguage(string langID)
        {
            // Any failure, such as an unknown culture name, is ignored and the previous culture
            // and manager are kept. getString needs at least one successful call first.
            try
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(langID);
                resMgr = new System.Resources.ResourceManager("RSW.Properties.Resources", 
                                                              System.Reflection.Assembly.GetExecutingAssembly());                
            }
            catch (System.Exception)
            {
                /* ignore...*/
            }
        }
        #endregion

        #region --- getString ---
        /// <summary>
        /// Gibt einen String auf Basis des Schlüssels aus der Resource-Datei zurück
        /// </summary>
        /// <param name="pattern">Resource-Schlüssel</param>
        /// <returns>Textstring</returns>
        public static string getString(string pattern)
        {
            // Looks up the key using the calling thread's current UI culture. Returns null for an
            // unknown key.
            return resMgr.GetString(pattern);
        }
        #endregion
    }
}
