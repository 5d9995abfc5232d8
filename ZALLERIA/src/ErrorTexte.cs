/*
 * Collects the texts that describe a failed registry deletion: an info text, a path, and a short
 * and a long error message. On its first use, SetErrroMessegeLong starts the long message with a
 * header built from a localized template, the root key and the subkey path. Later calls append
 * only the deleted key and the error description, so entries build up until Clear empties all four
 * fields. GetErrorMessage is static and can build a single entry on its own.
 */
using System;
using System.Text;

namespace ZALLERIA
{
    public class ErrorTexte
    {

        /// <summary>
        /// Fields start empty rather than null, because SetErrroMessegeLong reads the Length of the
        /// long message.
        /// </summary>
        public ErrorTexte()
        {
            sInfoText = String.Empty;
            sPfad = String.Empty;
            sErrorMessege = String.Empty;
            sErrorMessegeLong = String.Empty;
        }


        /// <summary>
        /// The long message passed here must not be null, because SetErrroMessegeLong reads its
        /// Length.
        /// </summary>
        public ErrorTexte(string sInfoText, string sPfad, string sErrorMessege, string sErrorMessegeLong)
        {
            this.sInfoText = sInfoText;
            this.sPfad = sPfad;
            this.sErrorMessege = sErrorMessege;
            this.sErrorMessegeLong = sErrorMessegeLong;
        }

        /// <summary>
        /// Resetting to empty makes the next SetErrroMessegeLong call write a new header.
        /// </summary>
        public void Clear()
        {
            sInfoText = String.Empty;
            sPfad = String.Empty;
            sErrorMessege = String.Empty;
            sErrorMessegeLong = String.Empty;
        }

        private string sInfoText;
        public string InfoText
        {
            get { return sInfoText; }
            set { sInfoText = value; }
        }

        private string sPfad;
        public string Pfad
        {
            get { return sPfad; }
            set { sPfad = value; }
        }

        private string sErrorMessege;
        public string ErrorMessege
        {
            get { return sErrorMessege; }
            set { sErrorMessege = value; }
        }

        private string sErrorMessegeLong;
        public string ErrorMessegeLong
        {
           get{return sErrorMessegeLong;}
           set{sErrorMessegeLong = value;}
        }

        public void SetErrroMessegeLong(string rootKey, string regPfad, string delKey, string message)
        {
            // A non-empty text means the header already exists, so rootKey and regPfad are ignored
            // and only delKey and message are added.
            if(sErrorMessegeLong.Length > 0 )
            {
                sErrorMessegeLong = AddErrorMessage(sErrorMessegeLong,delKey, message);
                return;
            }
            sErrorMessegeLong = GetErrorMessage(rootKey, regPfad, delKey, message);

        }

      
        /// <param name="sText">added error text</param>
        private string AddErrorMessage(string sText, string delKey, string message)
        {
            // The existing text already ends in a newline, so this extra newline leaves a blank
            // line between entries.
            StringBuilder strB = new StringBuilder(sText);
            strB.Append(Environment.NewLine);
            strB.Append("Lösche: ");
            strB.Append(delKey);
            strB.Append(Environment.NewLine);
            strB.Append("Fehlerbeschreibung: ");
            strB.Append(message);
            strB.Append(Environment.NewLine);

            return strB.ToString();

        }

        /// <param name="rootKey">RegistryKey name</param>
        /// <param name="regPfad">RegistrySubKey name</param>
        /// <param name="message">Exception Message </param>
        public static string GetErrorMessage(string rootKey, string regPfad, string delKey, string message)
        {
            StringBuilder strB = new StringBuilder();
            // The template gets rootKey as {0} and regPfad as {1}.
            strB.Append(String.Format(Localization.getString("cRegClean_ErrorInfo_01"), rootKey, regPfad));
            strB.Append(Environment.NewLine);
            strB.Append("Lösche: ");
            strB.Append(delKey);
            strB.Append(Environment.NewLine);
            strB.Append("Fehlerbeschreibung: ");
            strB.Append(message);
            strB.Append(Environment.NewLine);

            return strB.ToString();

        }

    }
}
