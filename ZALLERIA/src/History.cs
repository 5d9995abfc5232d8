/*
 * Defines the data kept for the change history and stored as XML with XmlSerializer. A HistoryData
 * is one recorded action, holding a tip id, a header, a date, a computer name and a flag. It also
 * holds a list of EntryHisData, each describing one registry value with its path, name, type, old
 * and new value and whether it existed. HistoryData implements IComparable on Date, so sorting a
 * list of them puts the oldest first.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace ZALLERIA
{
    #region -- class HistoryData --
    /// <summary>
    /// CompareTo lets List.Sort order history records by date alone.
    /// </summary>
    public class HistoryData : IComparable
    {
        //--- Variablen ---//
        private Int64 tipID;
        private String header;
        private DateTime date;
        private String computerName;
        private Boolean regTip;


        [XmlArray("EntryData")]
        private List<EntryHisData> entryDataList;

        //--- Konstruktor ---//
        public HistoryData()
        {
            // The list is created here, so a freshly constructed record has an empty list rather
            // than null; the setter can still replace it.
            entryDataList = new List<EntryHisData>();
        }

        //--- Properties ---//
        public Int64 TipID
        {
            get { return this.tipID; }
            set { this.tipID = value; }
        }

        public String Header
        {
            get { return this.header; }
            set { this.header = value; }
        }

        public DateTime Date
        {
            get { return this.date; }
            set { this.date = value; }
        }

        public String ComputerName
        {
            get { return this.computerName; }
            set { this.computerName = value; }
        }

        public Boolean RegTip
        {
            get { return this.regTip; }
            set { this.regTip = value; }
        }

        public List<EntryHisData> EntryDataList
        {
            get { return this.entryDataList; }
            set { this.entryDataList = value; }
        }

        //--- IComparable Interface Method ---// 
        public Int32 CompareTo(Object o)
        {
            // Records with equal dates, or compared with anything that is not a HistoryData, count
            // as equal. List.Sort is not stable, so such records may change their relative order.
            if (o is HistoryData)
                return Date.CompareTo(((HistoryData)o).Date);
            else
                return 0;
        }

    }
    #endregion

    #region -- class EntryHisData --
    /// <summary>
    /// One registry value in a history record. The string fields start empty, OldValue and NewValue
    /// start null, and ValueExist starts true.
    /// </summary>
    public class EntryHisData
    {
        [XmlElement("XMLFile")]
        private String xmlFile = String.Empty;
        [XmlElement("RootKey")]
        private String rootKey = String.Empty;
        [XmlElement("Pfad")]
        private String pfad = String.Empty;
        [XmlElement("ValueName")]
        private String valueName = String.Empty;
        [XmlElement("ValueTyp")]
        private Int64 valueTyp;
        [XmlElement("OldValue")]
        private String oldValue;
        [XmlElement("NewValue")]
        private String newValue;
        [XmlElement("ValueExist")]
        private Boolean valueExist = true;

        public String XMLFile
        {
            get { return this.xmlFile; }
            set { this.xmlFile = value; }
        }

        public String RootKey
        {
            get { return this.rootKey; }
            set { this.rootKey = value; }
        }

        public String Pfad
        {
            get { return this.pfad; }
            set { this.pfad = value; }
        }

        public String ValueName
        {
            get { return this.valueName; }
            set { this.valueName = value; }
        }

        public Int64 ValueTyp
        {
            get { return this.valueTyp; }
            set { this.valueTyp = value; }
        }

        public String OldValue
        {
            get { return this.oldValue; }
            set { this.oldValue = value; }
        }

        public String NewValue
        {
            get { return this.newValue; }
            set { this.newValue = value; }
        }

        public Boolean ValueExist
        {
            get { return this.valueExist; }
            set { this.valueExist = value; }
        }
    }
    #endregion
}
