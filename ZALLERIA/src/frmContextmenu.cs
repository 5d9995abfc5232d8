/*
 * Edits one context-menu entry in one of two modes, chosen by the constructor: a DB_KeyList
 * main-menu entry with a command line and optional DDE subkeys, or a single DB_ValueList entry
 * whose handling depends on the typ string ("[RSW:KEYNAME]" or "[RSW:COUNTER]"). The constructor
 * copies the passed object's data into the text boxes. btmOK_Click writes the boxes back into that
 * same object, creating missing subkeys through addKeyEntry, and closes with DialogResult.OK.
 * Cancel closes without writing anything. MUEntry, which the caller sets, holds the names already
 * in use; the leave handlers check it for duplicates, and getNextFreeID uses it to pick a numeric
 * name for counter entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using rswDatabase;

namespace ZALLERIA
{
    /// <summary>
    /// eine Maske um Kontextmenueeintraege zu erstellen oder zu ändern
    /// </summary>
    public partial class frmContextmenu : Form
    {
        /// <summary>
        /// Only the DB_KeyList constructor sets this, so it stays null in value mode; btmOK_Click
        /// writes into whatever object it holds when OK is pressed.
        /// </summary>
        private DB_KeyList keyList;

        public DB_KeyList KeyList
        {
            get { return keyList; }
            set { keyList = value; }
        }
        /// <summary>
        /// Only the DB_ValueList constructor sets this; the setter swaps the object that
        /// btmOK_Click will modify.
        /// </summary>
        private DB_ValueList valueList;

        public DB_ValueList ValueList
        {
            get { return valueList; }
            set { valueList = value; }
        }
        //Liste aller Kontextmenneinträge
        private List<string> muEntry;

        /// <summary>
        /// Checked with List.Contains, so a name counts as taken only on an exact, case-sensitive
        /// match; if left null, all duplicate checks are skipped.
        /// </summary>
        public List<string> MUEntry
        {
            get { return muEntry; }
            set { muEntry = value; }
        }
        /// <summary>
        /// new / change
        /// </summary>
        private bool isNew;
        
        /// <summary>
        /// gibt an ob es sich um einen Hauptmenueintrag handelt
        /// </summary>
        private bool isKeyList;
        
        /// <summary>
        /// gibt den Typ des Eintrages an
        /// </summary>
        private string typ;

        /// <summary>
        /// The constructors put localized text on this label, so a value set here only sticks if it
        /// is assigned after construction.
        /// </summary>
        public string SetText_InternalName
        {
            set { lblInternalName.Text = value; }
        }
        public string SetText_MenuText
        {
            set { lblMenuText.Text = value; }
        }
        /// <summary>
        /// zum editieren eines Kontextmeneueinträge, wenn es sich nicht um einen Hauptmenueintrag handlet
        /// </summary>
        /// <param name="valueList">die aktuell editierten Daten</param>
        /// <param name="typ">der Knotentyp</param>
        /// <param name="isNew">gibt an ob es ein neuer Eintrag ist</param>
        public frmContextmenu(DB_ValueList valueList, string typ, bool isNew)
        {
            // Must run first, since every control used below is created there.
            InitializeComponent();

            isKeyList = false;

            //Text's Stand by
            lblMenuText.Text = Localization.getString("frmContextmenu_lblMenuText");
            lblCMDLine.Text = Localization.getString("frmContextmenu_lblCMDLine");
            lblInternalName.Text = Localization.getString("frmContextmenu_lblInternalName");
            lblDDEMessage.Text = Localization.getString("frmContextmenu_lblDDEMessage");
            lblApplication.Text = Localization.getString("frmContextmenu_lblApplication");
            lblAPPNotRun.Text = Localization.getString("frmContextmenu_lblAPPNotRun");
            lblTopic.Text = Localization.getString("frmContextmenu_lblTopic");
            btmOK.Text = Localization.getString("btmOK");
            btmCancel.Text = Localization.getString("btmCancel");

            //nicht relevante Felder Ausblenden
            gbDDE.Visible = false;
            txtCMDLine.Visible = false;
            lblCMDLine.Visible = false;
            btmfolder1.Visible = false;
            // Counter entries get their name from getNextFreeID when OK is pressed, so the name
            // field is hidden and the menu text is moved up into the rows the name field used (y 9
            // and 24).
            if (typ == "[RSW:COUNTER]")
            {//Counter Eintrag
                txtInternalName.Visible = false;
                lblInternalName.Visible = false;
                txtMenuText.TabIndex = 0;
                lblMenuText.Location = new System.Drawing.Point(lblMenuText.Location.X, 9);
                txtMenuText.Location = new System.Drawing.Point(lblMenuText.Location.X, 24);
            }

            //Größenanpassung
            this.Size = new System.Drawing.Size(this.Size.Width, 185);
            
            //Daten speichern
            this.isNew = isNew;
            // Kept so that btmOK_Click writes the edits back into the caller's object.
            this.valueList = valueList;
            this.typ = typ;

            //Daten anzeigen
            txtInternalName.Text = ValueList.ValueName;

            if (isNew)
                this.Text = Localization.getString("frmContextmenu_Text_01");
            else
                this.Text = string.Format(Localization.getString("frmContextmenu_Text_02"), ValueList.ValueName);

            // The name can't be typed in this mode; for KEYNAME entries it is filled in by
            // txtMenuText_Leave instead.
            txtInternalName.ReadOnly = true;
            this.txtMenuText.TabIndex = 0;
            this.txtMenuText.Focus();
            txtMenuText.Text = ValueList.ValueData;

        }

        /// <summary>
        /// dient zum Editieren von Kontextmenueinträgen, wenn es sich um einen Hauptmenüeintrag handelt
        /// </summary>
        /// <param name="keyList">der editierte Eintrag</param>
        /// <param name="isNew">gibt an ob es ein neuer Eintrag ist</param>
        public frmContextmenu(DB_KeyList keyList, bool isNew)
        {
            InitializeComponent();

            isKeyList = true;

            //Text's
            this.btmOK.Text = Localization.getString("btmOK");
            btmCancel.Text = Localization.getString("btmCancel");
            // Only this mode leaves the DDE group visible, so only here are its captions for the
            // active and inactive states set.
            gbDDE.SetActiveText = Localization.getString("frmContextmenu_gbDDE_Active");
            gbDDE.SetDeActiveText = Localization.getString("frmContextmenu_gbDDE_DeActive");
            lblInternalName.Text = Localization.getString("frmContextmenu_lblInternalName");
            lblMenuText.Text = Localization.getString("frmContextmenu_lblMenuText");
            lblCMDLine.Text = Localization.getString("frmContextmenu_lblCMDLine");
            lblDDEMessage.Text = Localization.getString("frmContextmenu_lblDDEMessage");
            lblApplication.Text = Localization.getString("frmContextmenu_lblApplication");
            lblAPPNotRun.Text = Localization.getString("frmContextmenu_lblAPPNotRun");
            lblTopic.Text = Localization.getString("frmContextmenu_lblTopic");


            //Daten
            this.isNew = isNew;
            this.keyList = keyList;

            //Form aufbereiten
            if (isNew)
            {//neuer Eintrag
                this.Text = Localization.getString("frmContextmenu_Text_01");
                // A new main entry needs a name typed by the user; btmOK_Click refuses to save
                // while it is empty.
                txtInternalName.ReadOnly = false;
            }
            else
            {
                this.Text = string.Format(Localization.getString("frmContextmenu_Text_02"), keyList.KeyName);
                txtInternalName.ReadOnly = true;
                this.txtMenuText.TabIndex = 0;
                txtMenuText.Focus();

            }
            //Namen der Key
            txtInternalName.Text = this.KeyList.KeyName;  

            //StandardValue
            if (keyList.ValueList.ContainsKey("(STANDARD)"))
            {
                // The default value, stored under the key "(STANDARD)", is what is shown and
                // edited as the menu text.
                this.txtMenuText.Text = keyList.ValueList["(STANDARD)"].ValueData;
            }
            //CommandLine
            if (!keyList.KeyError && 
                keyList.KeyList.ContainsKey("COMMAND") && 
                keyList.KeyList["COMMAND"].ValueList.ContainsKey("(STANDARD)")){
                // The command line is read only when the key has no error and has a COMMAND subkey
                // with a default value; otherwise the box stays empty.
                txtCMDLine.Text = keyList.KeyList["COMMAND"].ValueList["(STANDARD)"].ValueData;
            }
                

            //DDE
            if (keyList.KeyList.ContainsKey("DDEEXEC"))
            {
                // The presence of a DDEEXEC subkey alone is what switches the DDE group on.
                gbDDE.SetChecked = true;
                this.txtDDEMessage.Text = keyList.KeyList["DDEEXEC"].ValueList["(STANDARD)"].ValueData;
                // Each of the three DDE subkeys is optional; a missing one leaves its box empty,
                // and btmOK_Click creates it later if DDE stays active.
                if (keyList.KeyList["DDEEXEC"].KeyList.ContainsKey("APPLICATION"))
                {//wenn Application dann
                    this.txtApplication.Text = keyList.KeyList["DDEEXEC"].KeyList["APPLICATION"].ValueList["(STANDARD)"].ValueData;
                }

                if (keyList.KeyList["DDEEXEC"].KeyList.ContainsKey("IFEXEC"))
                {//wenn IFEXEC dann
                    this.txtAPPNotRun.Text = keyList.KeyList["DDEEXEC"].KeyList["IFEXEC"].ValueList["(STANDARD)"].ValueData;
                }
                if (keyList.KeyList["DDEEXEC"].KeyList.ContainsKey("TOPIC"))
                {//wenn TOPIC dann
                    this.txtTopic.Text = keyList.KeyList["DDEEXEC"].KeyList["TOPIC"].ValueList["(STANDARD)"].ValueData;
                }
            }
        }

        #region Button

        private void btmCancel_Click(object sender, EventArgs e)
        {//Abbruch buttom
            // No data is written back, so the passed object keeps whatever the caller gave it.
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btmOK_Click(object sender, EventArgs e)
        {
            // isKeyList, fixed by the constructor that was used, decides which object receives the
            // edits.
            if (isKeyList)
            {//Eintrag ist vom Type Keylist

                //für alle Einträge
                //Standard Wert
                keyList.ValueList["(STANDARD)"].ValueData = txtMenuText.Text;                

                //CommandLine
                if (!keyList.KeyError)
                {//Key Existiert
                    // If the key exists, the command line is saved only when a COMMAND subkey is
                    // already there; if KeyError is set, a new "command" subkey is built with
                    // addKeyEntry instead.
                    if (keyList.KeyList.ContainsKey("COMMAND"))
                        keyList.KeyList["COMMAND"].ValueList["(STANDARD)"].ValueData = txtCMDLine.Text;
                }
                else
                    //neuen Eintrag anlegen
                    keyList.addKeyList(addKeyEntry("command", txtCMDLine.Text));

                //neuer Eintrag
                if (isNew)
                    //Namen setzen
                    if (txtInternalName.Text.Length == 0)
                    {//wenn InternalName nicht gesetzt wurde dann abbruch
                        // The save stops here with the dialog still open, but the menu text and
                        // command line written above are already on the keyList object.
                        MessageBox.Show(Localization.getString("frmContextmenu_msgbox_text_01"));
                        return;
                    }
                    else
                        KeyList.KeyName = txtInternalName.Text;

                //DDE
                if (gbDDE.IsActive)
                {//DDE wird benutzt

                    // If a DDEEXEC subkey exists, its default value takes the message, and each of
                    // APPLICATION, IFEXEC and TOPIC is updated or, if missing, created.
                    if (keyList.KeyList.ContainsKey("DDEEXEC"))
                    {//DDE Eintrag exist

                        keyList.KeyList["DDEEXEC"].ValueList["(STANDARD)"].ValueData = txtDDEMessage.Text;

                        //Applikationsname
                        if (keyList.KeyList["DDEEXEC"].KeyList.ContainsKey("APPLICATION"))
                            keyList.KeyList["DDEEXEC"].KeyList["APPLICATION"].ValueList["(STANDARD)"].ValueData = txtApplication.Text;
                        else
                            //neuer Eintrag anlegen
                            keyList.KeyList["DDEEXEC"].addKeyList(addKeyEntry("application", txtApplication.Text));

                        //APP not Run
                        if (keyList.KeyList["DDEEXEC"].KeyList.ContainsKey("IFEXEC"))
                            keyList.KeyList["DDEEXEC"].KeyList["IFEXEC"].ValueList["(STANDARD)"].ValueData = txtAPPNotRun.Text;
                        else
                            //neuer Eintrag anlegen
                            keyList.KeyList["DDEEXEC"].addKeyList(addKeyEntry("ifexec", txtAPPNotRun.Text));

                        //Topic
                        if (keyList.KeyList["DDEEXEC"].KeyList.ContainsKey("TOPIC"))
                            keyList.KeyList["DDEEXEC"].KeyList["TOPIC"].ValueList["(STANDARD)"].ValueData = txtTopic.Text;
                        else
                            //neuer Eintrag anlegen
                            keyList.KeyList["DDEEXEC"].addKeyList(addKeyEntry("topic", txtTopic.Text));
                    }
                    else
                    {//DDE Eintrag nicht vorhanden, neuen erstellen
                        // With no DDEEXEC subkey, a "ddeexec" subkey is built with an empty-named,
                        // empty-data default value, and then the three child subkeys are added.
                        DB_KeyList ddeKeyList = new DB_KeyList();
                        ddeKeyList.KeyName = "ddeexec";
                        DB_ValueList valWert = new DB_ValueList();
                        valWert.DatenTyp = DB_RegValueTyps.REG_EXPAND_SZ;
                        valWert.ValueName = string.Empty;
                        valWert.ValueData = "";
                        valWert.IsChange = true;
                        valWert.KeyExist = false;
                        ddeKeyList.addValueList(valWert);
                        //Applikationsname
                        ddeKeyList.addKeyList(addKeyEntry("application", txtApplication.Text));
                        //Topic
                        ddeKeyList.addKeyList(addKeyEntry("topic", txtTopic.Text));
                        //APP not Run
                        ddeKeyList.addKeyList(addKeyEntry("ifexec", txtAPPNotRun.Text));


                        // After the subkey is attached, the message is written through the same
                        // "DDEEXEC" lookup used for existing entries; it is set only if that
                        // lookup finds the new subkey.
                        keyList.addKeyList(ddeKeyList);

                        if (keyList.KeyList.ContainsKey("DDEEXEC"))
                            keyList.KeyList["DDEEXEC"].ValueList["(STANDARD)"].ValueData = txtDDEMessage.Text;
                    }
                }
                else
                    //Wenn DDE nicht Aktiviert DDE für löschung vorbereiten
                    if (keyList.KeyList.ContainsKey("DDEEXEC"))
                        keyList.KeyList["DDEEXEC"].IsDelete = true;   

            }
            else
                if (typ == "[RSW:KEYNAME]")
                {//Eintrag vom Type [RSW:KEYNAME]
                    // The name box is read-only here, so the name is whatever txtMenuText_Leave
                    // copied from the menu text, or the original ValueName.
                    ValueList.ValueName = txtInternalName.Text;
                    ValueList.ValueData = txtMenuText.Text;

                }
                else
                    if (typ == "[RSW:COUNTER]")
                    {//Eintrag vom Type [RSW:COUNTER]
                        // Example: with MUEntry holding "1", "2" and "4", the entry is named "3".
                        ValueList.ValueName = getNextFreeID();
                        ValueList.ValueData = txtMenuText.Text;
                    }
            
            //für alle Typen
            DialogResult = DialogResult.OK;
            // Reached for every mode; a value entry whose typ is neither KEYNAME nor COUNTER is
            // left unchanged but still returns OK.
            this.Close();
            return;
        }

        #endregion

        #region Sub


        /// <summary>
        /// erstellt einen neuen Eintrag vom Typ DB_KeyList
        /// </summary>
        /// <param name="keyName">der Keyname</param>
        /// <param name="valueData">der Standartwert</param>
        /// <returns></returns>
        private DB_KeyList addKeyEntry(string keyName, string valueData)
        {
            // Builds a subkey marked as changed, holding one value with an empty name (its
            // default) of type REG_EXPAND_SZ, flagged KeyExist false.
            DB_KeyList newKeyList = new DB_KeyList();
            newKeyList.KeyName = keyName;
            newKeyList.IsChange = true;
            DB_ValueList valWert = new DB_ValueList();
            valWert.DatenTyp = DB_RegValueTyps.REG_EXPAND_SZ;
            valWert.IsChange = true;
            valWert.ValueName = string.Empty;
            valWert.ValueData = valueData;
            valWert.KeyExist = false;
            newKeyList.addValueList(valWert);
            return newKeyList;
        }
        #endregion

        private void btmfolder1_Click(object sender, EventArgs e)
        {//einen Pfad auswählen
            // Choosing a file replaces the whole command line with the bare path, without quotes
            // or arguments; cancelling leaves the box as it was.
            OpenFileDialog oDIalog = new OpenFileDialog();
            if (oDIalog.ShowDialog() == DialogResult.OK)
            {
                txtCMDLine.Text = oDIalog.FileName;
            }
        }

        private void txtInternalName_Leave(object sender, EventArgs e)
        {// prüft ob ein Namen schon vorhanden ist
            // On a duplicate, the message is shown and focus goes back to the name box, but
            // nothing stops OK from saving the name anyway.
            if (muEntry != null && muEntry.Contains(txtInternalName.Text))
            {//Eintrag ist bereits vorhanden
                MessageBox.Show(string.Format(Localization.getString("frmContextmenu_msgbox_text_02"), txtInternalName.Text), Localization.getString("frmContextmenu_msgbox_cption_02"));
                this.txtInternalName.Focus();
            }
        }

        private void txtMenuText_Leave(object sender, EventArgs e)
        {//prüft ob ein Eintrag mit diesem Namen schon Vorhanden ist

            // typ is null in key mode, so this check and the copy into the name run only for
            // KEYNAME value entries.
            if (typ == "[RSW:KEYNAME]")
            {//hat nur beim Hauptmenue belang
                if (muEntry != null && muEntry.Contains(txtMenuText.Text))
                {//Eintrag ist bereits vorhanden
                    MessageBox.Show(string.Format(Localization.getString("frmContextmenu_msgbox_text_02"), txtMenuText.Text), Localization.getString("frmContextmenu_msgbox_cption_02"));
                    this.txtMenuText.Focus();
                }
                else //internen Namen automatisch setzen.
                    this.txtInternalName.Text = txtMenuText.Text;
            }
        }

        /// <summary>
        /// sucht nach einem Eintrag im Kontekstmenue der noch nicht besetzt ist.
        /// </summary>
        /// <returns></returns>
        private string getNextFreeID()
        {
            // Counting starts at 1; with MUEntry null, the loop is skipped and "1" is returned.
            int i = 1;
            if (muEntry != null)
            {
                while (muEntry.Contains(i.ToString()))
                {
                    i++;
                } 
            }
            return i.ToString();
        }
    }
}
