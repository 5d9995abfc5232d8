/*
 * Loads the tip database and carries its data through the program. RSWDatabase.Load reads the
 * whole file with XmlSerializer into DB_Tip objects, each with its DB_TipData rows. At runtime
 * each row collects one DB_TipStatus per panel, which holds trees of DB_KeyList and DB_ValueList
 * entries; their change flags roll up into DB_TipStatus.IsChange. Key and value names in those
 * trees are filed under DB_KeyList.ListKey, so each list has one entry per name regardless of
 * case. The remaining classes only carry data: rows for the REG and ADM exports, and the Registry
 * Cleaner's findings with the steps that remove each one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using welteMex;

namespace rswDatabase
{
    #region --- RSWDatabase ---
    /// <summary>
    /// Die Tipp-Datenbank: eine XML-Datei (XmlSerializer), die mit dem Programm ausgeliefert wird.
    /// Gespeichert sind nur die Tipps und ihre Zeilen, nicht der Zustand zur Laufzeit.
    /// </summary>
    [XmlRoot("Tippdatenbank")]
    public class RSWDatabase
    {
        /// <summary>
        /// Created up front because Tips has only a getter: XmlSerializer fills the existing list
        /// by adding to it.
        /// </summary>
        private List<DB_Tip> tips = new List<DB_Tip>();

        /// <summary>
        /// No wrapper element: every Tipp element directly under the root becomes one DB_Tip.
        /// </summary>
        [XmlElement("Tipp")]
        public List<DB_Tip> Tips
        {
            get { return tips; }
        }

        /// <summary>
        /// Liest die Tipp-Datenbank aus der Datei.
        /// </summary>
        public static RSWDatabase Load(string dbFile)
        {
            // Errors such as a missing file or malformed XML are not caught here and reach the
            // caller.
            XmlSerializer serializer = new XmlSerializer(typeof(RSWDatabase));
            using (StreamReader reader = new StreamReader(dbFile))
            {
                // Returning inside the using block still disposes the reader once Deserialize has
                // finished or thrown.
                return (RSWDatabase)serializer.Deserialize(reader);
            }
        }
    }
    #endregion

    #region --- DB_Tip ---
    /// <summary>
    /// Ein Tipp der Datenbank mit seinen Zeilen (TipData).
    /// </summary>
    public class DB_Tip
    {
        /// <summary>
        /// Stored as plain names; the Systeme property turns them into a BSSysteme on each read.
        /// </summary>
        private List<string> systemNamen = new List<string>();
        private List<DB_TipData> tipData = new List<DB_TipData>();

        public long TipID { get; set; }
        /// <summary>
        /// The empty-string defaults remain when the file has no element for the property, so these
        /// strings are not null after loading.
        /// </summary>
        public string Header { get; set; } = string.Empty;
        public string GroupName { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Die Betriebssysteme als BSSysteme.DBColumnName (BS_XP, BS_7, ...).
        /// </summary>
        [XmlArray("Systeme"), XmlArrayItem("System")]
        public List<string> SystemNamen
        {
            get { return systemNamen; }
        }

        [XmlIgnore]
        public BSSysteme Systeme
        {
            get
            {
                // A new BSSysteme is built on every get, so changes made to the returned object do
                // not reach the tip.
                BSSysteme bs = new BSSysteme();
                // Checks the indexes 1 to MaxBS - 1; index 0 is never looked up. With MaxBS = 4,
                // the indexes 1, 2 and 3 are checked.
                for (int i = 1; i < bs.MaxBS; i++)
                {
                    // Contains matches exactly and is case-sensitive, so a name must equal
                    // DBColumnName(i) letter for letter.
                    if (systemNamen.Contains(bs.DBColumnName(i)))
                    {
                        bs.ISSuitable(i, true);
                    }
                }
                return bs;
            }
        }

        public bool CheckVersion { get; set; }
        public string ReplaceVersion { get; set; } = string.Empty;
        public string DescriptionVersion { get; set; } = string.Empty;
        public bool INI { get; set; }
        public bool ValueTypCheck { get; set; }

        /// <summary>
        /// The rows sit in a TipData wrapper element, with one Zeile element per row.
        /// </summary>
        [XmlArrayItem("Zeile")]
        public List<DB_TipData> TipData
        {
            get { return tipData; }
        }

        #region Laufzeit
        /// <summary>
        /// The XmlIgnore properties below are runtime state only; they are neither read from the
        /// file nor written to it.
        /// </summary>
        [XmlIgnore]
        public string ActiveReplaceString { get; set; }
        [XmlIgnore]
        public bool IsLocked { get; set; }
        [XmlIgnore]
        public bool ActiveDefaultButton { get; set; }
        #endregion
    }
    #endregion

    #region --- DB_TipData ---
    /// <summary>
    /// Eine Zeile eines Tipps: ein Wert oder Schlüssel der Registry und sein Eingabetyp.
    /// </summary>
    public class DB_TipData
    {
        /// <summary>
        /// Keyed by panel number, so the same row can hold a different registry state for each
        /// panel.
        /// </summary>
        private Dictionary<int, DB_TipStatus> tipStatus = new Dictionary<int, DB_TipStatus>();

        public string RootKey { get; set; } = string.Empty;
        public bool PolicyKey { get; set; }
        public string Pfad { get; set; } = string.Empty;
        public string ValueName { get; set; } = string.Empty;
        public int ValueTyp { get; set; }
        public int InputTyp { get; set; }
        public string Min { get; set; } = string.Empty;
        public string Max { get; set; } = string.Empty;
        public string DefaultValue { get; set; } = string.Empty;
        public string Entry { get; set; } = string.Empty;
        public string Show_Entry { get; set; } = string.Empty;
        public string Show_ValueName { get; set; } = string.Empty;

        /// <summary>
        /// Der aus der Registry gelesene Zustand je Panel (Schlüssel = Panelnummer).
        /// </summary>
        [XmlIgnore]
        public Dictionary<int, DB_TipStatus> TipStatus
        {
            get { return tipStatus; }
        }

        /// <summary>
        /// Setzt den Zustand eines Panels; ein vorhandener Eintrag wird ersetzt.
        /// </summary>
        public void addTipStatus(int panel, DB_TipStatus ts)
        {
            // Assigning through the indexer replaces an existing panel entry, where Add would
            // throw on a duplicate key.
            tipStatus[panel] = ts;
        }
    }
    #endregion

    #region --- DB_TipStatus ---
    /// <summary>
    /// Zustand einer Zeile in einem Panel, zur Laufzeit aus der Registry gelesen.
    /// </summary>
    public class DB_TipStatus
    {
        /// <summary>
        /// Both dictionaries are keyed by DB_KeyList.ListKey, never by the raw name.
        /// </summary>
        private Dictionary<string, DB_KeyList> keyList = new Dictionary<string, DB_KeyList>();
        private Dictionary<string, DB_ValueList> valueList = new Dictionary<string, DB_ValueList>();
        private bool isChange;

        public string Pfad { get; set; }
        public string RegPath { get; set; }
        public string RegFullPath { get; set; }
        public string OldValue { get; set; } = string.Empty;
        public string NewValue { get; set; } = string.Empty;
        public long DatenTyp { get; set; }
        public bool KeyExist { get; set; }
        public bool KeyRights { get; set; }
        public bool IsActive { get; set; }

        /// <summary>
        /// Geändert ist der Zustand auch dann, wenn einer seiner Listeneinträge geändert oder
        /// gelöscht ist (die Listen-Bearbeitung markiert nur die Einträge).
        /// </summary>
        public bool IsChange
        {
            // Setting IsChange to false clears only the local flag. If any list entry below is
            // changed or deleted, the getter still returns true; for example, isChange = false and
            // one value with IsDelete = true gives true.
            get { return isChange || ListChanged(keyList, valueList); }
            set { isChange = value; }
        }

        public Dictionary<string, DB_KeyList> KeyList
        {
            get { return keyList; }
        }

        public Dictionary<string, DB_ValueList> ValueList
        {
            get { return valueList; }
        }

        public void addKeyList(DB_KeyList kl)
        {
            // Names that differ only in case share one slot, so the entry added last wins; "Run"
            // and "RUN" both go under "RUN".
            keyList[DB_KeyList.ListKey(kl.KeyName)] = kl;
        }

        public void addValueList(DB_ValueList vl)
        {
            valueList[DB_KeyList.ListKey(vl.ValueName)] = vl;
        }

        /// <summary>
        /// Searches depth first: the values of a level come before its keys, each key's own lists
        /// are searched in turn, and the search stops at the first changed or deleted entry.
        /// </summary>
        private static bool ListChanged(Dictionary<string, DB_KeyList> keys, Dictionary<string, DB_ValueList> values)
        {
            foreach (DB_ValueList vl in values.Values)
            {
                if (vl.IsChange || vl.IsDelete)
                    return true;
            }
            foreach (DB_KeyList kl in keys.Values)
            {
                // A key counts as changed if it is changed or deleted itself, or if anything in
                // its nested lists is.
                if (kl.IsChange || kl.IsDelete || ListChanged(kl.KeyList, kl.ValueList))
                    return true;
            }
            return false;
        }
    }
    #endregion

    #region --- DB_KeyList ---
    /// <summary>
    /// Ein Schlüssel mit seinen Werten und Unterschlüsseln. Beide Listen sind nach dem Namen in
    /// Großbuchstaben geordnet, der Standardwert unter "(STANDARD)".
    /// </summary>
    public class DB_KeyList
    {
        private Dictionary<string, DB_KeyList> keyList = new Dictionary<string, DB_KeyList>();
        private Dictionary<string, DB_ValueList> valueList = new Dictionary<string, DB_ValueList>();

        public string KeyName { get; set; }
        /// <summary>
        /// Defaults to true, so an entry counts as present unless the reader sets KeyExist to
        /// false.
        /// </summary>
        public bool KeyExist { get; set; } = true;
        public bool KeyError { get; set; }
        public bool IsChange { get; set; }
        public bool IsDelete { get; set; }

        public Dictionary<string, DB_KeyList> KeyList
        {
            get { return keyList; }
        }

        public Dictionary<string, DB_ValueList> ValueList
        {
            get { return valueList; }
        }

        public void addKeyList(DB_KeyList kl)
        {
            keyList[ListKey(kl.KeyName)] = kl;
        }

        public void addValueList(DB_ValueList vl)
        {
            valueList[ListKey(vl.ValueName)] = vl;
        }

        /// <summary>
        /// Also used by DB_TipStatus, so every list in the tree files its names the same way.
        /// </summary>
        internal static string ListKey(string name)
        {
            // Null and "" both map to "(STANDARD)", the same label the cleaner's backup gives the
            // default value.
            if (string.IsNullOrEmpty(name))
                return "(STANDARD)";
            // ToUpper follows the current culture's casing rules.
            return name.ToUpper();
        }
    }
    #endregion

    #region --- DB_ValueList ---
    /// <summary>
    /// Ein Wert eines Schlüssels. Der erste Name und die ersten Daten bleiben als ValueNameOld und
    /// ValueDataOld erhalten; jede spätere Änderung markiert den Wert als geändert.
    /// </summary>
    public class DB_ValueList
    {
        private string valueName;
        private string valueData;
        private string valueNameOld;
        private string valueDataOld;
        /// <summary>
        /// Separate flags mark the first assignment, because null is a valid first value and the
        /// old field alone could not tell "not yet set" apart from "set to null".
        /// </summary>
        private bool nameSet;
        private bool dataSet;

        public string ValueName
        {
            get { return valueName; }
            // Traced: setting "A" first stores "A" as the old name without marking a change;
            // setting "B" then sets IsChange while the old name stays "A"; setting "A" again
            // leaves IsChange true, because this setter never clears it.
            set
            {
                if (!nameSet)
                {
                    valueNameOld = value;
                    nameSet = true;
                }
                else if (value != valueName)
                {
                    IsChange = true;
                }
                valueName = value;
            }
        }

        public string ValueNameOld
        {
            get { return valueNameOld; }
        }

        public string ValueData
        {
            get { return valueData; }
            // Same rule as ValueName: the first data is kept as ValueDataOld, and only a later,
            // different value sets IsChange. Assigning the current value again does not.
            set
            {
                if (!dataSet)
                {
                    valueDataOld = value;
                    dataSet = true;
                }
                else if (value != valueData)
                {
                    IsChange = true;
                }
                valueData = value;
            }
        }

        public string ValueDataOld
        {
            get { return valueDataOld; }
        }

        public long DatenTyp { get; set; }
        public bool KeyExist { get; set; } = true;
        public bool IsChange { get; set; }
        public bool IsDelete { get; set; }
    }
    #endregion

    #region --- DB_RegValueTyps / DB_InputTyp ---
    /// <summary>
    /// Die Datentypen der Registry (Win32 REG_*); Konstanten, da sie als case-Marken dienen.
    /// </summary>
    public class DB_RegValueTyps
    {
        /// <summary>
        /// Constants rather than static fields, so switch statements can use them as case labels.
        /// </summary>
        public const int REG_NONE = 0;
        public const int REG_SZ = 1;
        public const int REG_EXPAND_SZ = 2;
        public const int REG_BINARY = 3;
        public const int REG_DWORD = 4;
        public const int REG_MULTI_SZ = 7;
    }

    /// <summary>
    /// Eingabetypen mit Sonderbehandlung; RecordBox ist einer der nicht umgesetzten Typen (9).
    /// </summary>
    public enum DB_InputTyp
    {
        /// <summary>
        /// InputTyp is stored as int, so callers compare it against (int)RecordBox or cast it.
        /// </summary>
        RecordBox = 9
    }
    #endregion

    #region --- REG-Export ---
    /// <summary>
    /// One exported tip; frmMain collects these by TipID and passes them to CreateREGFile.
    /// </summary>
    public class Tip_ListREG
    {
        /// <summary>
        /// Read-only property over a fixed list; the rows are added to it directly.
        /// </summary>
        private List<TipList_DataREG> tipListData = new List<TipList_DataREG>();

        public string Header { get; set; }
        public long TipID { get; set; }
        public string Description { get; set; }
        public BSSysteme Systeme { get; set; }

        public List<TipList_DataREG> TipListData
        {
            get { return tipListData; }
        }
    }

    public class TipList_DataREG
    {
        public string Pfad { get; set; }
        public string RootKey { get; set; }
        public string RegPath { get; set; }
        public string ValueName { get; set; }
        public long ValueTyp { get; set; }
        public string NewValue { get; set; }
        /// <summary>
        /// Passed along with each exported row so the REG output can take into account whether the
        /// key exists.
        /// </summary>
        public bool KeyExist { get; set; }
    }
    #endregion

    #region --- ADM-Export ---
    /// <summary>
    /// Ein Tipp für die ADM-Datei; sortiert nach GroupName.
    /// </summary>
    public class TipList_ADM : IComparable<TipList_ADM>
    {
        private List<TipList_DataADM> tipListData = new List<TipList_DataADM>();

        public string Header { get; set; }
        public string Description { get; set; }
        public long TipID { get; set; }
        public BSSysteme.BSOptions Systeme { get; set; }
        public string GroupName { get; set; }

        public List<TipList_DataADM> TipListData
        {
            get { return tipListData; }
        }

        public void addTipListData(TipList_DataADM data)
        {
            tipListData.Add(data);
        }

        /// <summary>
        /// Compares by GroupName only, using current-culture rules; tips in the same group compare
        /// as equal, and List.Sort does not keep their earlier order.
        /// </summary>
        public int CompareTo(TipList_ADM other)
        {
            return string.Compare(GroupName, other.GroupName, StringComparison.CurrentCulture);
        }
    }

    public class TipList_DataADM
    {
        public string RootKey { get; set; }
        public string Pfad { get; set; }
        /// <summary>
        /// Defaults to empty, unlike the other strings here, which stay null until they are set.
        /// </summary>
        public string VersionDescrition { get; set; } = string.Empty;
        public int InputTyp { get; set; }
        public string Min { get; set; }
        public string Max { get; set; }
        public string DefaultValue { get; set; }
        public string ValueName { get; set; }
        public int ValueTyp { get; set; }
        public string Show_ValueName { get; set; }
        public string Entry { get; set; }
        public string Show_Entry { get; set; }
    }

    /// <summary>
    /// Die Tipps der ADM-Datei, getrennt nach Computer (HKLM) und Benutzer (HKCU).
    /// </summary>
    public class Tip_ListADM
    {
        private List<TipList_ADM> tipListMac = new List<TipList_ADM>();
        private List<TipList_ADM> tipListUsr = new List<TipList_ADM>();

        public List<TipList_ADM> TipListMac
        {
            get { return tipListMac; }
        }

        public List<TipList_ADM> TipListUsr
        {
            get { return tipListUsr; }
        }
    }
    #endregion

    #region --- Registry Cleaner ---
    /// <summary>
    /// Die Funde des Registry Cleaners, nach laufender Nummer.
    /// </summary>
    public class DB_RegCleamer
    {
        /// <summary>
        /// Keyed by running number; addKeyList overwrites an existing number instead of throwing.
        /// </summary>
        private Dictionary<int, REGC_KeyList> keyList = new Dictionary<int, REGC_KeyList>();

        public Dictionary<int, REGC_KeyList> KeyList
        {
            get { return keyList; }
        }

        public void addKeyList(int id, REGC_KeyList item)
        {
            keyList[id] = item;
        }
    }

    /// <summary>
    /// Ein Fund: Anzeige im Raster und die Schritte, die ihn entfernen.
    /// </summary>
    public class REGC_KeyList
    {
        /// <summary>
        /// frmRegCleaner_Delete reads this list back from a grid cell and runs each step in list
        /// order.
        /// </summary>
        private List<REGC_RemoveKey> removeKey = new List<REGC_RemoveKey>();

        public string Group { get; set; }
        public string Path { get; set; }
        public string InfoText { get; set; }
        public string ErrorText { get; set; }
        public string ErrorTextLong { get; set; }

        public List<REGC_RemoveKey> RemoveKey
        {
            get { return removeKey; }
        }
    }

    /// <summary>
    /// Ein Schritt zum Entfernen: ganzer Schlüssel (DelTree) oder ein Wert; Aktion "", "MRUList",
    /// "HISTORY" oder "RIGHTS".
    /// </summary>
    public class REGC_RemoveKey
    {
        /// <summary>
        /// May be null for "HISTORY" steps, which remove an Explorer history URL rather than a
        /// registry entry; the backup then files them under an empty root name.
        /// </summary>
        public RegistryKey RootRegistryKey { get; set; }
        public string Path { get; set; }
        /// <summary>
        /// When true, the whole key at Path is deleted and ValueName is ignored, though "RIGHTS"
        /// and "HISTORY" steps are handled before DelTree is looked at.
        /// </summary>
        public bool DelTree { get; set; }
        public string ValueName { get; set; }
        public string ValueData { get; set; }
        public long ValueTyp { get; set; }
        /// <summary>
        /// "" means a plain delete. DeleteEntry compares this field case-sensitively with
        /// "MRUList", "HISTORY" and "RIGHTS".
        /// </summary>
        public string Aktion { get; set; } = string.Empty;
    }
    #endregion
}
