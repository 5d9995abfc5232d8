using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ZALLERIA
{
    public class cBitMaske : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        #region Dispose-Methode

        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // cBitMaske
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "cBitMaske";
            this.Size = new System.Drawing.Size(151, 148);
            this.ResumeLayout(false);

        }

        #endregion

        #region BitMaskeViewChanged

        /// <summary>
        /// falls was verändert wird in der Bitmaske wird diese Methode aufgerufen
        /// Einbinden in der Form wo man die Bitmaske auswerten will:
        /// this.cBitMaske.BitMaskeViewChanged +=new EventHandler<EventArgs>(cBitMaske_BitMaskeViewChanged);
        /// </summary>
        public event EventHandler<EventArgs> BitMaskeViewChanged;
        #endregion

        #region Variablen

        /// <summary>
        /// Label für die Bitmaske
        /// </summary>
        private System.Windows.Forms.Label lblBitMaske = new System.Windows.Forms.Label();

        string[] selectValues;
        bool[] accValues;
        long datentyp;

        /// <summary>
        /// das ist für alle Maskendatentypen außer Datentyp int
        /// </summary>
        Dictionary<Int32, bool[]> accValuesMulti;
        #endregion

        #region Konstruktor
        public cBitMaske()
        {
            InitializeComponent();

        }
        #endregion

        #region publicFunction
        public string SetLabelBitMaske
        {
            get
            {
                return lblBitMaske.Text;
            }
            set
            {
                lblBitMaske.Text = value;
            }
        }

        public string GetBitMaske
        {
            get
            {
                // All groups are joined into one binary number. Within a group, higher index means
                // a higher bit, and each later group in enumeration order sits above the earlier
                // ones. Example: key 0 {true,false}, key 1 {false,true} gives "1001", which is 9.
                if (datentyp == rswDatabase.DB_RegValueTyps.REG_DWORD) //für ein normalen Wert von 0 bis 65535 unabhängig von der Bitmaske
                {
                    string bit = string.Empty;

                    foreach (KeyValuePair<Int32, bool[]> chb in this.accValuesMulti)
                    {
                        bool[] tmp = chb.Value;
                        for (int i = 0; i < tmp.Length; i++)
                        {
                            if (tmp[i])
                            {
                                bit = "1" + bit;
                            }
                            else
                            {
                                bit = "0" + bit;
                            }
                        }
                    }
                    // Up to 64 digits parse. The int cast keeps only the low 32 bits, so longer
                    // masks can yield a wrong or negative number.
                    return ToDecimal(bit).ToString();
                }

                // Each group becomes its own hex value, space-separated. Example:
                // {true,false,false,false,false,false,false,true} gives "10000001", which is "81".
                string hexWerte = string.Empty;
                
                foreach (KeyValuePair<Int32, bool[]> chb in this.accValuesMulti)
                {

                    string bit = string.Empty;

                    bool[] tmp = chb.Value;
                    for (int i = 0; i < tmp.Length; i++)
                    {
                        if (tmp[i])
                        {
                            bit = "1" + bit;
                        }
                        else
                        {
                            bit = "0" + bit;
                        }
                    }

                    if (hexWerte.Length > 0)
                    {
                        // X2 is a minimum width. Groups wider than 8 bits give more digits, and
                        // more than 32 bits makes Convert.ToInt32 throw.
                        hexWerte = hexWerte + " " + string.Format("{0:X2}", System.Convert.ToInt32(bit, 2));
                    }
                    else
                    {
                        hexWerte = string.Format("{0:X2}", System.Convert.ToInt32(bit, 2));
                    }
                }
                return hexWerte;
            }
        }
        #endregion

        #region privateFunction

        private int ToDecimal(string bin)
        {
            Int64 val = System.Convert.ToInt64(bin, 2);
            return (int)val;
        }

        /// <summary>
        /// erzeugt die CheckBoxen
        /// </summary>
        public void CreateDesktopMulti(long datentyp, string[] selectValues, Dictionary<Int32, bool[]> accValues)
        {
            this.selectValues = selectValues;
            // The dictionary is kept by reference. Clicks write straight into the caller's arrays.
            this.accValuesMulti = accValues;
            this.datentyp = datentyp;

            int y = 10;// ytmp merker

            //lblBitMaske Label
            //------------------------
            lblBitMaske.Location = new System.Drawing.Point(5, y);
            this.Controls.Add(lblBitMaske);
            lblBitMaske.Width = this.Width - 20;
            lblBitMaske.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            y = y + lblBitMaske.Height + 2;
            //------------------------

            //breite
            //------------------------
            int breite = 0;
            foreach (string s in selectValues)
            {
                int tmp = TextRenderer.MeasureText(s, lblBitMaske.Font).Width + 20;

                if (breite < tmp)
                {
                    breite = tmp;
                }
            }
            // spaltenAnzahl is the column count: at most 4 and at most a quarter of the bits, but
            // at least 1. Example: 16 bits and breite 100 give 1000/120=8, capped to 4, so spalte
            // is 4 boxes per column.
            int spaltenAnzahl = 1000 / (breite + 20);
            // Key 0 must exist; its array length sets the layout for every group.
            if (spaltenAnzahl > accValues[0].Length / 4) spaltenAnzahl = accValues[0].Length / 4;
            if (spaltenAnzahl > 4) spaltenAnzahl = 4;//maximal 4 Spalten
            if (spaltenAnzahl == 0) spaltenAnzahl = 1;
            int spalte = accValues[0].Length / spaltenAnzahl;
            //-------------------------

            int ymax = y;
            int xtmp = 5;
            int spaltenWechsel = spalte - 1;
            int yneu = y;

            //CheckBox erzeugen
            //----------------------
            int z = 0;
            foreach (KeyValuePair<Int32, bool[]> chb in this.accValuesMulti)
            {
                for (int i = 0; i < chb.Value.Length; i++)
                {
                    CheckBox cb = new CheckBox();
                    cb.Location = new System.Drawing.Point(xtmp, y);
                    // Tag (bit index) and Name (dictionary key) locate the array slot
                    // chkBitMaske_CheckedChanged writes back to.
                    cb.Tag = i;//Wird für die rechnung verwendet
                    cb.Name = chb.Key.ToString();//wird für die Rechnung verwendet
                    try
                    {
                        // z runs across all groups. Missing labels fall back to "unbekannt"
                        // through the caught index exception.
                        cb.Text = this.selectValues[z];
                    }
                    catch
                    {
                        cb.Text = "unbekannt";
                    }
                    this.Controls.Add(cb);
                    // Set before the handler is attached, so the initial state neither fires
                    // BitMaskeViewChanged nor writes back.
                    cb.Checked = chb.Value[i];
                    cb.Width = breite;
                    cb.CheckedChanged += new EventHandler(chkBitMaske_CheckedChanged);
                    y = y + cb.Height + 2;
                    if (y > ymax)
                    {
                        ymax = y; //Maximale Höhe merken damit man sie weiter wieder verwenden kann.
                    }

                    //Spalte ist vollgeschrieben
                    if (i == spaltenWechsel & i < chb.Value.Length - 1)
                    {
                        xtmp = xtmp + breite + 5;
                        y = yneu;//zurücksetzen ab wo angefangen werden soll

                        spaltenWechsel = spaltenWechsel + spalte;
                    }
                    z++;
                }

                // Ende alle Checkboxen sind gezeichnet

                ymax += 10;
                // Each group is a separate block below the previous one. The final height is that
                // of the last block plus 10.
                this.Height = ymax;
                yneu = ymax;
                y = ymax;

                //Breite wieder auf Standard
                xtmp = 5;
                spaltenWechsel = spalte - 1;
            }
        }


        #endregion

        #region BitMaskeViewChanged

        private void chkBitMaske_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chb = (CheckBox)sender;
            accValuesMulti[System.Convert.ToInt32(chb.Name)].SetValue(chb.Checked, System.Convert.ToInt32(chb.Tag));

            if (this.BitMaskeViewChanged != null)
            {
                BitMaskeViewChanged(this, null);
            }
        }

        #endregion
    }
}
