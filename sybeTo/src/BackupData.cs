using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace sybeTo
{
    /// <summary>
    /// A backup entry that sorts by its date, oldest first when used with List.Sort.
    /// </summary>
    public class BackupData : System.IComparable
    {
        /// <summary>
        /// Die Nummer der Sicherung
        /// </summary>
        int number = 0;

        /// <summary>
        /// Der Computername von dem die Sicherung erstellt wurde
        /// </summary>
        string computerName = string.Empty;

        /// <summary>
        /// Der Sicherungsordner
        /// </summary>
        string folder = string.Empty;

        /// <summary>
        /// Der Name des Benutzers (Anwender der Sicherung heraus erstellt hat)
        /// </summary>
        string userName = string.Empty;

        /// <summary>
        /// Datum der Sicherung
        /// </summary>
        System.DateTime date;

        /// <summary>
        /// Die Betriebssystem version
        /// </summary>
        string os = string.Empty;

        /// <summary>
        /// Die Beschreibung/Bemerkung der Sicherung
        /// </summary>
        string description = string.Empty;

        /// <summary>
        /// Liste der ZALLERIAKeyDaten 
        /// </summary>
        [XmlArray("KeyList")]
        List<KeyData> keyDataListe;

	    public int Number { get => number; set => number = value; }
	    public string ComputerName { get => computerName; set => computerName = value; }
	    public string Folder { get => folder; set => folder = value; }
	    public string UserName { get => userName; set => userName = value; }
	    /// <summary>
	    /// Until it is set this holds DateTime.MinValue, which sorts before every real backup.
	    /// </summary>
	    public System.DateTime Date { get => date; set => date = value; }
	    public string OS { get => os; set => os = value; }
	    public string Description { get => description; set => description = value; }
	    /// <summary>
	    /// Stays null until it is assigned, because no constructor creates the list.
	    /// </summary>
	    public List<KeyData> KeyDataListe { get => keyDataListe; set => keyDataListe = value; }

        public int CompareTo(object o)
        {
            if (o is BackupData)
            {
                // DateTime.CompareTo compares ticks only and ignores Kind, so a local and a UTC
                // time with the same ticks count as equal. Any object that is not a BackupData
                // compares as equal.
                return Date.CompareTo(((BackupData)o).Date);
            }
            return 0;
        }
    }

    public class KeyData
    {
    	/// <summary>
	    /// Flag, ob der Key zurückgesichert werden soll
	    /// </summary>
	    bool backup = false;

	    /// <summary>
	    /// Der RegistryKey Pfad
	    /// </summary>
        [XmlElement("KeyPfad")]
        string keyPfad = string.Empty;

        /// <summary>
	    /// Der Datei Pfad
	    /// </summary>
        [XmlElement("FilePfad")]
        string filePfad = string.Empty;

        /// <summary>
	    /// Der Anwender
	    /// </summary>
        [XmlElement("UserName")]
        string userName = string.Empty;

        /// <summary>
	    /// Die alte Datei Größe in Bytes
	    /// </summary>
        [XmlElement("OldSize")]
        long oldSize = 0;

        /// <summary>
	    /// Die neue Datei Größe in Bytes
	    /// </summary>
        [XmlElement("NewSize")]
        long newSize = 0;

	    /// <summary>
	    /// When true, this key is meant to be restored from the backup.
	    /// </summary>
	    public bool Backup { get => backup; set => backup = value; }
	    public string KeyPfad { get => keyPfad; set => keyPfad = value; }
	    public string FilePfad { get => filePfad; set => filePfad = value; }
	    public string UserName { get => userName; set => userName = value; }
	    /// <summary>
	    /// Both sizes are in bytes and default to 0 when not set.
	    /// </summary>
	    public long OldSize { get => oldSize; set => oldSize = value; }
	    public long NewSize { get => newSize; set => newSize = value; }
    }
}
