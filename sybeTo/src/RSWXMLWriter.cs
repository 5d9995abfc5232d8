using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace sybeTo
{
    /// <summary>
    /// Sicherung der gesamten SybeTo
    /// </summary>
    public class RSWXMLWriter
    {
        /// <summary>
        /// Key-Liste mit allen Key-Pfaden
        /// </summary>
        [XmlArray("Data")]
        List<RSWXMLPfad> xmlKeyList;

        /// <summary>
        /// Key-Liste mit allen Key-Pfaden
        /// </summary>
        public List<RSWXMLPfad> XMLKeyList { get => xmlKeyList; set => xmlKeyList = value; }

        /// <summary>
        /// Der Filename aus dem die Daten geladen oder gespeichert werden sollen
        /// </summary>
        string sFileName = string.Empty;

        /// <summary>
        /// Der Pfad aus dem die Daten geladen oder gespeichert werden sollen
        /// </summary>
        string sPath = string.Empty;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while reading
        /// a file.
        /// </summary>
        public RSWXMLWriter(){}

        /// <summary>
        /// Konstruktor für das RSWXMLWriter Objekt
        /// </summary>
        /// <param name="sPath">Pfad der geladen oder gespeichert werden soll</param>
        /// <param name="sFileName">Filename der geladen oder gespeichert werden soll</param>
        public RSWXMLWriter(string sPath, string sFileName)
        {
	        this.sPath = sPath;
	        this.sFileName = sFileName;
        }

        /// <summary>
        /// Das XMLFile wird eingelesen
        /// </summary>
        /// <returns>Key-Liste mit allen Key-Werten</returns>
        public RSWXMLWriter ReadFile()
        {
	        
	        // Returns a new instance read from the file, and the list of this object is left as it
	        // is. On any failure the error is shown to the user and null is returned, so callers
	        // must check for null.
	        try
		    {
                XmlSerializer readSer = new XmlSerializer(typeof(RSWXMLWriter));
                // The file is looked up as sPath combined with sFileName, so both must be set
                // through the two-argument constructor.
                using System.IO.TextReader readFile = new System.IO.StreamReader(System.IO.Path.Combine(sPath, sFileName));
                RSWXMLWriter xmlData = (RSWXMLWriter) readSer.Deserialize(readFile);
                readFile.Close();

                return xmlData;
	        }
	        catch (System.Exception ex)
	        {
	            welteMex.ErrorHandler.ShowErrorMessage(ex, string.Format("Fehler beim Einlesen der Sicherung: {0}", sFileName),System.Windows.Forms.MessageBoxIcon.Error);
	        }

	        return null;
        }

        /// <summary>
        /// Ein File anlegen
        /// </summary>
        /// <param name="xmlData">RSWXMLWriter</param>
        /// <returns>Immer true</returns>
        public bool WriteXML(RSWXMLWriter xmlData)
        {
	        // The result is true even when an exception was caught and shown, so the return value
	        // cannot tell a caller whether the file was written.
	        try
	        {
	            // The folder is created first because XmlWriter.Create does not create missing
	            // directories.
	            if (!System.IO.Directory.Exists(sPath))
	            {
	                System.IO.Directory.CreateDirectory(sPath);
	            }

                XmlWriterSettings documentSettings = new XmlWriterSettings();
                XmlSerializer serializer = new XmlSerializer(typeof(RSWXMLWriter));
                documentSettings.Indent = true;

                // An existing file with the same name is overwritten.
                using System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(System.IO.Path.Combine(sPath, sFileName), documentSettings);
                serializer.Serialize(writer, xmlData);
                writer.Close();
	        }
	        catch (System.Exception ex)
	        {
	            welteMex.ErrorHandler.ShowErrorMessage(ex, string.Format("Fehler beim erstellen der Sicherung: {0}", sFileName), System.Windows.Forms.MessageBoxIcon.Error);
	        }
	        return true;
        }
    }
    /// <summary>
    /// Die Pfad Daten für das Serializieren (Root Key) 
    /// </summary>
    public class RSWXMLPfad : System.IComparable
    {	
    	/// <summary>
    	/// XmlSerializer writes only public fields and properties, so the elements in the file are
    	/// named after the public properties below.
    	/// </summary>
    	[XmlElement("RootKey")]
        string rootKey = string.Empty;
        
        [XmlArray("Value")]
        List<RSWXMLValue> entryValueList;
        
        [XmlArray("Key")]
        List<RSWXMLKey> entryKeyList;
       
	    /// <summary>
	    /// Only the key list is created here, so EntryValueList stays null until it is set or read
	    /// from a file.
	    /// </summary>
	    public RSWXMLPfad()
	    {
	        entryKeyList = new List<RSWXMLKey>();
	    }

	    public string RootKey { get => rootKey; set => rootKey = value; }
	    public List<RSWXMLValue> EntryValueList { get => entryValueList; set => entryValueList = value; }
	    public List<RSWXMLKey> EntryKeyList { get => entryKeyList; set => entryKeyList = value; }
        /// <summary>
        /// Sorts by RootKey using the culture-sensitive string comparison. Any object that is not
        /// an RSWXMLPfad compares as equal, and a null RootKey throws.
        /// </summary>
        public int CompareTo(object o)
        {
            if (o is RSWXMLPfad)
            {
                return RootKey.CompareTo(((RSWXMLPfad)o).RootKey);
            }
            return 0;
        }
    }
    /// <summary>
    /// Die Value Daten für das Serializieren
    /// </summary>
    public class RSWXMLValue
    {
        [XmlElement("ValueName")]
        string valueName = string.Empty;
        
        [XmlElement("ValueData")]
        string valueData = string.Empty;
        
        [XmlElement("Aktion")]
        string aktion = string.Empty;

	    public string ValueName { get => valueName; set => valueName = value; }
	    public string ValueData { get => valueData; set => valueData = value; }
	    public string Aktion { get => aktion; set => aktion = value; }
	    public long ValueTyp { get => valueTyp; set => valueTyp = value; }

		[XmlElement("ValueTyp")]
		long valueTyp;
    }

    /// <summary>
    /// Die Key Daten für das Serializieren
    /// </summary>
    public class RSWXMLKey
    {
        [XmlElement("KeyName")]
	    string keyName = string.Empty;
	
	    [XmlArray("Value")]
	    List<RSWXMLValue> entryValueList;

        [XmlArray("Key")]
        List<RSWXMLKey> entryKeyList;
   
	    /// <summary>
	    /// Both lists start empty and not null, so code walking nested keys can iterate them
	    /// without a null check.
	    /// </summary>
	    public RSWXMLKey()
	    {
	        entryValueList = new List<RSWXMLValue>();
	        entryKeyList = new List<RSWXMLKey>();
	    }

	    public string KeyName { get => keyName; set => keyName = value; }
	    public List<RSWXMLValue> EntryValueList { get => entryValueList; set => entryValueList = value; }
	    public List<RSWXMLKey> EntryKeyList { get => entryKeyList; set => entryKeyList = value; }
    }
}
