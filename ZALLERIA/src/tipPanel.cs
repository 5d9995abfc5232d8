/*
 * Builds a pane of editors for registry settings. The constructor creates an inner pane, and each
 * AddGroupBox call adds one checkable group box below the previous ones. The controls in that box
 * depend on the setting's InputTyp and are filled from the TipStatus entry picked by the pane's
 * integer Tag. Most controls get a TipNumber in their Tag, which records the pane number, setting
 * index, group-box index and setting data. Most handlers only raise one of the public events with
 * the control as sender. The list-view buttons and the file and colour pickers first edit the
 * DB_KeyList and DB_ValueList objects or the controls themselves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;

using System.Collections;
using Microsoft.Win32;
using welteMex;
using sybeTo;
using rswDatabase;

namespace ZALLERIA
{
    internal class tipPanel : Divelements.Navisight.ExplorerBarPane
    {
        /// <summary>
        /// Every group box goes into this inner pane rather than into this object's own control
        /// collection. AddTipPanel is the way callers reach it.
        /// </summary>
        private Divelements.Navisight.ExplorerBarPane panel;
        /// <summary>
        /// Holds one entry per AddGroupBox call, in call order. A TipNumber's cgbNumber is an index
        /// into this list. The drive and colour handlers use it to search only that setting's
        /// controls by name.
        /// </summary>
        private List<cCheckGroupBox> checkBoxes;
        #region Eventhandler from user-Event vererben
        /// <summary>
        /// Each event is raised from a private handler below and passes the changed control as
        /// sender. Where that control carries a TipNumber in its Tag, subscribers can read it to
        /// find the setting and the pane it belongs to.
        /// </summary>
        public event EventHandler GroupBoxActivatedChange;
        public event EventHandler TipCheckBoxChange;
        public event EventHandler TipTextBoxChange;
        public event EventHandler TipNumberBoxChange;
        public event EventHandler ComboBoxChange;
        public event EventHandler RadioButtonBoxChange;
        public event EventHandler DriveBoxChange;
        public event EventHandler ColorBoxChange;
        public event EventHandler RegListEditChange;
        public event EventHandler BitMaskeViewChange;
        public event EventHandler MultiStatusBoxChange;
        public event EventHandler TwoListViewChange;
        public event EventHandler DeleteBoxChange;
        public event EventHandler MultiTexViewChange;
        #endregion
        #region Propertys
        /// <summary>
        /// Returns the pane built in the constructor, which is the control that actually shows the
        /// group boxes.
        /// </summary>
        public Divelements.Navisight.ExplorerBarPane AddTipPanel
        {
            get
            {
                return panel;
            }
        }
        /// <summary>
        /// This property is write-only and inverted. Setting true clears Collapsed, so the pane
        /// opens. Setting false collapses it.
        /// </summary>
        public bool SetCollapsed
        {
            set
            {
                panel.Collapsed = !value;
            }
        } 
        #endregion
        /// <summary>
        /// Holds the column index last clicked in any list view of this pane. -1 means none yet, so
        /// the first click sorts ascending. The field is shared by all list views here, so clicking
        /// the same column index in another list toggles that list's current order instead of
        /// restarting at ascending.
        /// </summary>
        private int nSortColumn = -1;
        /// <summary>
        /// Serves two purposes: it is the y position for the next group box and the running height
        /// of the pane. It starts at 60, and AddGroupBox adds each box's height plus 30.
        /// </summary>
        private int panelHeight = 60;
        private welteMex.Tools welteMex = new welteMex.Tools();
        #region START
        /// <summary>
        /// Erstellt ein Tippfenster für die Ausgabe im Desktop
        /// </summary>
        /// <param name="caption">Name der Gruppe</param>
        /// <param name="name">Name der Gruppe</param>
        /// <param name="image">Bild des Headers der Gruppe</param>
        public tipPanel(string caption, int name, Image image)
        {
            // The list must exist before AddGroupBox runs, because each call appends to it and
            // derives cgbNumber from its count.
            checkBoxes = new List<cCheckGroupBox>();
            panel = new Divelements.Navisight.ExplorerBarPane();
            // The property changes between SuspendLayout and ResumeLayout are applied as one
            // layout pass instead of one pass per assignment.
            panel.SuspendLayout();
            panel.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
            panel.BackColor = Color.AliceBlue;
            panel.HeaderImage = image;
            panel.Location = new System.Drawing.Point(8, 212);
            // The number is stored both as the Name text and, boxed, as the Tag. Every
            // (int)panel.Tag cast below relies on the Tag being this int, and it selects which
            // TipStatus entry of a setting this pane shows.
            panel.Name = name.ToString();
            panel.Tag = name;
            panel.Size = new System.Drawing.Size(208, 190);
            panel.TabIndex = 2;
            panel.Text = caption;
            // This overrides the 190 height from Size. The empty pane starts at panelHeight + 20,
            // which is 80 with the initial value.
            panel.Height = panelHeight + 20;
            panel.ResumeLayout();
        }
        #endregion
        #region Box erstellen
        /// <summary>
        /// Erstellt die einzelnen Eingabefelder im Desktop
        /// </summary>
        /// <param name="TipData">Klasse mit den Informationen</param>
        /// <param name="index">Panelnummer</param>
        /// <returns></returns>
        public bool AddGroupBox(DB_TipData tipData, int index)
        {
            // controlTop is the running y position inside the group box. Each control moves it
            // down by its height plus a gap, usually 2 after a label and 10 after an input. Its
            // final value sets the box height.
            int controlTop = 30; // 30 sind für die Aktiv-Checkbox vorgesehen

            cCheckGroupBox chkGroupBox = new cCheckGroupBox();
            #region var
            string[] iShowEntry, iEntry;

            // Collects where this setting lives: which pane and TipStatus entry, its index in the
            // pane, and the setting data. Handlers later need exactly these to locate the data and
            // the sibling controls.
            rswTippDB.TipNumber tipNumber = new rswTippDB.TipNumber();
            tipNumber.panelNr = (int)panel.Tag;
            tipNumber.tipNumber = index;
            tipNumber.tipData = tipData;
            #endregion
            checkBoxes.Add(chkGroupBox);
            // Count - 1 is the index of the box just added, so the third call gives 2. It is set
            // before any Tag assignment below, so every control tagged afterwards carries its
            // group box's index.
            tipNumber.cgbNumber = checkBoxes.Count - 1;
            #region Groupbox definieren
            // The box sits at the pane's current panelHeight. The first box lands at y 60, and
            // later boxes sit below the ones already added.
            chkGroupBox.Location = new System.Drawing.Point(5, panelHeight);
            chkGroupBox.Width = panel.Width - 20;

            // GetStatusText builds both captions from the same existence and rights flags. For an
            // existing, writable, ordinary setting, the active caption reads "Einstellung
            // speichern [Rechte: Ändern / Gesetzt: Ja]".
            chkGroupBox.SetActiveText = GetStatusText(tipData.TipStatus[(int)panel.Tag].KeyExist, tipData.TipStatus[(int)panel.Tag].KeyRights, true, tipData.InputTyp);
            chkGroupBox.SetDeActiveText = GetStatusText(tipData.TipStatus[(int)panel.Tag].KeyExist, tipData.TipStatus[(int)panel.Tag].KeyRights, false, tipData.InputTyp);
            // This is a provisional pane height. The final size is set from panelHeight at the end
            // of this method.
            panel.Height = chkGroupBox.Height + panelHeight + 20;
            chkGroupBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            chkGroupBox.BackColor = Color.Transparent;
            panel.Controls.Add(chkGroupBox);
            chkGroupBox.Tag = tipNumber;
            chkGroupBox.CheckedChanged += new EventHandler(CheckGroupBoxChanged);
            #endregion
            #region erstelle PfadInfoLabel

            // The path line is optional. When it is shown, every later control starts below it.
            if (MyVars.ShowTipPfad)
            {
                SybeTo regTools = new SybeTo();
                chkGroupBox.Controls.Add(AddPfadInfoControl(controlTop, chkGroupBox.Width - 20, tipData.TipStatus[(int)panel.Tag].RegFullPath, regTools.IntDatenTypToString(tipData.ValueTyp)));
                // The label is found again by the name "lblInfoPfad" given in AddPfadInfoControl.
                // It pushes the following controls down by its height plus 10.
                controlTop = controlTop + chkGroupBox.Controls["lblInfoPfad"].Height + 10;
            }

            #endregion

            // An InputTyp that matches no case adds no input control. The box then keeps only its
            // check state and is sized from whatever controls exist at that point.
            switch (tipData.InputTyp)
            {
                case (int)Eingabetyp.YesNo:
                    #region Eingabetyp.YesNo
                    CheckBox chkBox = new CheckBox();

                    chkBox.Location = new System.Drawing.Point(10, controlTop);
                    chkBox.Text = tipData.Show_ValueName;
                    chkBox.AutoEllipsis = true;
                    chkBox.AutoSize = false;
                    chkBox.Tag = tipNumber;
                    chkBox.Width = chkGroupBox.Width - 20;
                    chkGroupBox.Controls.Add(chkBox);
                    controlTop = controlTop + chkBox.Height + 10;
                    chkBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                    // The initial check state is decided in three steps. First, a stored "0", "00"
                    // or "NO" counts as checked only when the key exists and Max is "0", which is
                    // an inverted setting. Otherwise "1", "01", "YES" or Max counts as checked,
                    // and so does a missing key whose Max is a delete marker. Second, after either
                    // branch, a stored value equal to Min unchecks the box. Third, a stored value
                    // equal to Max checks it again. For example, Min "1", Max "0" and stored "1"
                    // gives checked in the first step, then unchecked by the Min step.
                    if (tipData.TipStatus[(int)panel.Tag].OldValue == "0" || tipData.TipStatus[(int)panel.Tag].OldValue == "00" || tipData.TipStatus[(int)panel.Tag].OldValue.ToUpper() == "NO")
                    {//gesetzter Wert ist invers zur Max
                        if (tipData.TipStatus[(int)panel.Tag].KeyExist && tipData.Max.ToUpper() == "0")
                        {
                            chkBox.Checked = true;
                        }
                        else
                        {
                            chkBox.Checked = false;
                        }
                    }//nicht invers
                    else if (tipData.TipStatus[(int)panel.Tag].KeyExist && (tipData.TipStatus[(int)panel.Tag].OldValue == "1" || tipData.TipStatus[(int)panel.Tag].OldValue == "01" || tipData.TipStatus[(int)panel.Tag].OldValue.ToUpper() == "YES" || tipData.TipStatus[(int)panel.Tag].OldValue.ToUpper() == tipData.Max.ToUpper())
                        || (!tipData.TipStatus[(int)panel.Tag].KeyExist && tipData.Max == "[RSW:delword]") || (!tipData.TipStatus[(int)panel.Tag].KeyExist && tipData.Max == "[RSW:delkey]"))
                    {//wird für den Defaultwert auserhall der Min und Max vorgegenen hat
                        chkBox.Checked = true;
                    }
                    else
                    {
                        chkBox.Checked = false;
                    }
                    // This override runs after the branches above. When Min and Max are equal, the
                    // Max test below runs last and decides the result.
                    if (tipData.TipStatus[(int)panel.Tag].KeyExist && tipData.TipStatus[(int)panel.Tag].OldValue.ToUpper() == tipData.Min.ToUpper())
                    {
                        chkBox.Checked = false;
                    }
                    if (tipData.TipStatus[(int)panel.Tag].KeyExist && tipData.TipStatus[(int)panel.Tag].OldValue.ToUpper() == tipData.Max.ToUpper())
                    {//Wird für den Defaultwert der Max und Min vorgegenen hat
                        chkBox.Checked = true;
                    }

                    // The handler is attached only after Checked has been set, so the initial
                    // state does not raise TipCheckBoxChange.
                    chkBox.CheckedChanged += new System.EventHandler(chkYesNo_CheckedChanged);

                    break;
                #endregion
                case (int)Eingabetyp.TextBox:
                    #region Eingabetyp.TextBox
                    Label lblText = new Label();

                    lblText.Location = new System.Drawing.Point(10, controlTop);
                    lblText.Text = tipData.Show_ValueName;
                    lblText.AutoEllipsis = true;
                    lblText.AutoSize = false;
                    lblText.Tag = tipNumber;
                    lblText.Width = chkGroupBox.Width - 20;
                    chkGroupBox.Controls.Add(lblText);
                    // The gap after the caption is only 2, so the label sits close above its text
                    // box. The gap after the input is 10.
                    controlTop = controlTop + lblText.Height + 2;
                    lblText.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    TextBox txtText = new TextBox();

                    txtText.Location = new System.Drawing.Point(10, controlTop);
                    txtText.Text = tipData.TipStatus[(int)panel.Tag].OldValue;
                    txtText.AutoSize = false;
                    txtText.Tag = tipNumber;
                    txtText.Width = chkGroupBox.Width - 20;
                    chkGroupBox.Controls.Add(txtText);
                    controlTop = controlTop + txtText.Height + 10;
                    // The handler is attached after Text has been filled from OldValue, so loading
                    // the stored value does not raise TipTextBoxChange.
                    txtText.TextChanged += new System.EventHandler(txtTextBox_TextChanged);
                    txtText.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    break;
                #endregion
                case (int)Eingabetyp.NumberBox:
                    #region Eingabetyp.NumberBox
                    Label lblNumberBox = new Label();

                    lblNumberBox.Location = new System.Drawing.Point(10, controlTop);
                    lblNumberBox.Text = tipData.Show_ValueName;
                    lblNumberBox.AutoEllipsis = true;
                    lblNumberBox.AutoSize = false;
                    lblNumberBox.Tag = tipNumber;
                    lblNumberBox.Width = chkGroupBox.Width - 20;
                    chkGroupBox.Controls.Add(lblNumberBox);
                    controlTop = controlTop + lblNumberBox.Height + 2;
                    lblNumberBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    NumericUpDown nudNumberBox = new NumericUpDown();

                    nudNumberBox.Location = new System.Drawing.Point(10, controlTop);
                    nudNumberBox.Tag = tipNumber;
                    nudNumberBox.Width = chkGroupBox.Width - 20;
                    chkGroupBox.Controls.Add(nudNumberBox);
                    controlTop = controlTop + nudNumberBox.Height + 2;
                    // The handler is attached before Minimum, Maximum and Value are set below.
                    // Those assignments can therefore raise TipNumberBoxChange while the box is
                    // still being built.
                    nudNumberBox.ValueChanged += new System.EventHandler(nudNumberBox_ValueChanged);

                    nudNumberBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    // An empty stored value is replaced with Min, and this is written back into
                    // TipStatus. The shared setting data is changed here, not just the display.
                    if (tipData.TipStatus[(int)panel.Tag].OldValue == String.Empty)
                    {
                        tipData.TipStatus[(int)panel.Tag].OldValue = tipData.Min;
                    }

                    Int64 i64OldValue, i64Entry;
                    // A numeric Entry acts as a divisor that turns the stored number into display
                    // units by integer division. For example, OldValue "3600" with Entry "60"
                    // becomes "60". With an empty or non-numeric Entry, OldValue stays as it is.
                    if (tipData.Entry.Length > 0 && tipData.TipStatus[(int)panel.Tag].OldValue.Length > 0 && Int64.TryParse(tipData.TipStatus[(int)panel.Tag].OldValue, out i64OldValue) && Int64.TryParse(tipData.Entry, out i64Entry))
                    {
                        tipData.TipStatus[(int)panel.Tag].OldValue = Convert.ToString(i64OldValue / i64Entry);
                    }

                    Int64 i64OldValue2, i64Min, i64Max;
                    // The range is applied only when OldValue, Min and Max all parse as Int64. A
                    // value outside the range falls back to Min, so Min 1, Max 10 and stored "25"
                    // show 1 and write "1" back. If any of the three fails to parse, the control
                    // keeps its default range and value.
                    if (Int64.TryParse(tipData.TipStatus[(int)panel.Tag].OldValue, out i64OldValue2) && Int64.TryParse(tipData.Min, out i64Min) && Int64.TryParse(tipData.Max, out i64Max))
                    {
                        if (i64OldValue2 < i64Min || i64OldValue2 > i64Max)
                        {
                            tipData.TipStatus[(int)panel.Tag].OldValue = tipData.Min;
                            Int64.TryParse(tipData.Min, out i64OldValue2);
                        }

                        nudNumberBox.Maximum = i64Max;
                        nudNumberBox.Minimum = i64Min;
                        nudNumberBox.Value = i64OldValue2;
                    }
                    // NewValue is what the box shows (after the range check), in display units.
                    tipData.TipStatus[(int)panel.Tag].NewValue = tipData.TipStatus[(int)panel.Tag].OldValue;

                    break;
                #endregion
                case (int)Eingabetyp.ComboBox:
                    #region Eingabetyp.ComboBox
                    Label lblComboBox = new Label();

                    lblComboBox.Location = new System.Drawing.Point(10, controlTop);
                    lblComboBox.Text = tipData.Show_ValueName;
                    lblComboBox.AutoEllipsis = true;
                    lblComboBox.AutoSize = false;
                    lblComboBox.Tag = tipNumber;
                    lblComboBox.Width = chkGroupBox.Width - 20;
                    chkGroupBox.Controls.Add(lblComboBox);
                    controlTop = controlTop + lblComboBox.Height + 2;
                    lblComboBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    ComboBox cboComboBox = new ComboBox();

                    cboComboBox.Location = new System.Drawing.Point(10, controlTop);
                    cboComboBox.Tag = tipNumber;
                    cboComboBox.Width = chkGroupBox.Width - 20;
                    // DropDownList lets the user choose only from the listed entries, so the
                    // selected index always maps to a stored value.
                    cboComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    chkGroupBox.Controls.Add(cboComboBox);
                    controlTop = controlTop + cboComboBox.Height + 2;
                    cboComboBox.SelectedIndexChanged += new System.EventHandler(cboComboBox_SelectedIndexChanged);

                    cboComboBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                    #region Items hinzufügen

                    // Show_Entry holds the visible texts and Entry holds the stored values, both
                    // separated by '#' and paired by position. For example, "Aus#An" with "0#1"
                    // gives two items, and a stored "1" selects "An".
                    iShowEntry = tipData.Show_Entry.Split('#');
                    iEntry = tipData.Entry.Split('#');

                    // If the counts differ, the pairing cannot be trusted. The setting is reset to
                    // not existing, without rights and with empty values, and the list stays
                    // empty. Because KeyExist is now false, the group box also ends up unchecked
                    // below.
                    if (iShowEntry.Length != iEntry.Length)
                    {
                        MessageBox.Show("Fehler in der Tippkonfiguration", "Tippfehler");
                        tipData.TipStatus[(int)panel.Tag].KeyExist = false;
                        tipData.TipStatus[(int)panel.Tag].KeyRights = false;
                        tipData.TipStatus[(int)panel.Tag].OldValue = String.Empty;
                        tipData.TipStatus[(int)panel.Tag].NewValue = String.Empty;
                    }
                    else
                    {
                        foreach (string entry in iShowEntry)
                        {
                            cboComboBox.Items.Add(entry.ToString());
                        }

                        // The loop does not stop at the first hit, so the last matching entry
                        // wins. The comparison ignores case. An entry "[RSW:delword]" is selected
                        // when the key is missing. Because the SelectedIndexChanged handler is
                        // already attached, this selection raises ComboBoxChange during the build.
                        for (int i = 0; i < cboComboBox.Items.Count; i++)
                        {
                            if (iEntry[i].ToUpper() == tipData.TipStatus[(int)panel.Tag].OldValue.ToUpper()
                                || (iEntry[i] == "[RSW:delword]" && !tipData.TipStatus[(int)panel.Tag].KeyExist))
                            {
                                cboComboBox.SelectedIndex = i;
                            }

                        }
                    }

                    #endregion
                    break;
                #endregion
                case (int)Eingabetyp.RadioButtonBox:
                    #region
                    Label lblRadioButtonBox = new Label();
                    lblRadioButtonBox.Location = new System.Drawing.Point(10, controlTop);
                    // The caption falls back to the raw ValueName when no display name is
                    // configured.
                    if (tipData.Show_ValueName.Length > 0)
                    {
                        lblRadioButtonBox.Text = tipData.Show_ValueName;
                    }
                    else
                    {
                        lblRadioButtonBox.Text = tipData.ValueName;
                    }
                    lblRadioButtonBox.AutoEllipsis = true;
                    lblRadioButtonBox.AutoSize = false;
                    lblRadioButtonBox.Tag = tipNumber;
                    lblRadioButtonBox.Width = chkGroupBox.Width - 20;
                    chkGroupBox.Controls.Add(lblRadioButtonBox);
                    controlTop = controlTop + lblRadioButtonBox.Height + 2;
                    lblRadioButtonBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    iShowEntry = tipData.Show_Entry.Split('#');
                    iEntry = tipData.Entry.Split('#');


                    // The loop runs over the visible texts and reads iEntry at the same index.
                    // Entry must therefore have at least as many '#' parts as Show_Entry.
                    for (int i = 0; i < iShowEntry.Length; i++)
                    {
                        tipNumber.entry = iEntry[i];

                        RadioButton rbdRadioButtonBox = new RadioButton();

                        rbdRadioButtonBox.Location = new System.Drawing.Point(10, controlTop);
                        rbdRadioButtonBox.Tag = tipNumber;
                        rbdRadioButtonBox.Text = iShowEntry[i];
                        rbdRadioButtonBox.Width = chkGroupBox.Width - 20;
                        // All buttons share the group box as parent, and that box holds only this
                        // setting's controls. WinForms therefore keeps at most one of them
                        // checked.
                        chkGroupBox.Controls.Add(rbdRadioButtonBox);
                        controlTop = controlTop + rbdRadioButtonBox.Height + 2;

                        // The handler is attached before Checked is set below, so pre-selecting
                        // the stored option raises RadioButtonBoxChange.
                        rbdRadioButtonBox.CheckedChanged += new System.EventHandler(rdbRadioButtonBox_CheckedChanged);
                        rbdRadioButtonBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                        // The stored value is compared without regard to case. If it matches no
                        // entry, no button starts checked.
                        if (iEntry[i].ToLower() == tipData.TipStatus[(int)panel.Tag].OldValue.ToLower())
                        {
                            rbdRadioButtonBox.Checked = true;
                        }
                    }//Schleifen Ende
                    break;
                #endregion
                case (int)Eingabetyp.DriveBox:
                    #region
                    Label lblDriveBox = new Label();
                    lblDriveBox.Location = new System.Drawing.Point(10, controlTop);
                    // Unlike the radio-button case there is no fallback here, so the caption stays
                    // empty when Show_ValueName is empty.
                    if (tipData.Show_ValueName.Length > 0)
                    {
                        lblDriveBox.Text = tipData.Show_ValueName;
                    }
                    lblDriveBox.AutoEllipsis = true;
                    lblDriveBox.AutoSize = false;
                    lblDriveBox.Tag = tipNumber;
                    lblDriveBox.Width = chkGroupBox.Width - 20;
                    chkGroupBox.Controls.Add(lblDriveBox);
                    controlTop = controlTop + lblDriveBox.Height + 2;
                    lblDriveBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    TextBox txtDriveBox = new TextBox();
                    txtDriveBox.Location = new System.Drawing.Point(10, controlTop);
                    txtDriveBox.Text = tipData.TipStatus[(int)panel.Tag].OldValue;
                    txtDriveBox.AutoSize = false;
                    // entry decides which dialog the "..." button opens. An empty Entry gives the
                    // marker "FOLDER", which opens a folder picker. Otherwise entry is a file
                    // filter: Show_Entry "Textdateien" with Entry "*.txt" gives
                    // "Textdateien|*.txt|Alle Dateien (*.*)|*.*". When Show_Entry is empty, Entry
                    // is ignored and only the all-files filter is used.
                    if (tipData.Entry == String.Empty)
                    {
                        tipNumber.entry = "FOLDER";
                    }
                    else if (tipData.Show_Entry.Length > 0)
                    {
                        tipNumber.entry = tipData.Show_Entry.ToString() + "|" + tipData.Entry.ToString() + "|Alle Dateien (*.*)|*.*";
                    }
                    else
                    {
                        tipNumber.entry = "Alle Dateien (*.*)|*.*";
                    }
                    txtDriveBox.Tag = tipNumber;
                    // The name joins the pane number and the setting index, so pane 1 with tip 12
                    // gives "112". btmDriveBox_Click looks the text box up by this name. It
                    // searches only this setting's group box, so equal names in other boxes do not
                    // collide.
                    txtDriveBox.Name = tipNumber.panelNr.ToString() + tipNumber.tipNumber.ToString();
                    // The box is 60 narrower than the others to leave room for the 30-wide button.
                    // The button is placed 15 past the box's right edge and 1 higher so the two
                    // line up.
                    txtDriveBox.Width = chkGroupBox.Width - 60;
                    chkGroupBox.Controls.Add(txtDriveBox);
                    // The handler is attached after Text has been filled. Both typing and a path
                    // chosen in the dialog raise DriveBoxChange.
                    txtDriveBox.TextChanged += new System.EventHandler(txtDriveBox_TextChanged);
                    txtDriveBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    Button btmDriveBox = new Button();
                    btmDriveBox.Location = new System.Drawing.Point((txtDriveBox.Width + 15), (controlTop - 1));
                    btmDriveBox.Text = "...";
                    btmDriveBox.Tag = tipNumber;
                    btmDriveBox.Width = 30;
                    chkGroupBox.Controls.Add(btmDriveBox);
                    btmDriveBox.Click += new System.EventHandler(btmDriveBox_Click);
                    // Anchored to the top right, the button follows the right edge while the text
                    // box stretches with the pane.
                    btmDriveBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;

                    controlTop = controlTop + txtDriveBox.Height + 10;
                    break;
                #endregion
                case (int)Eingabetyp.ColorBox:
                    #region
                    Label lblColorLabel = new Label();
                    lblColorLabel.Location = new System.Drawing.Point(10, controlTop);
                    lblColorLabel.Text = tipData.Show_ValueName;
                    lblColorLabel.AutoEllipsis = true;
                    lblColorLabel.AutoSize = false;
                    lblColorLabel.Tag = tipNumber;
                    lblColorLabel.Width = chkGroupBox.Width - 20;
                    chkGroupBox.Controls.Add(lblColorLabel);
                    controlTop = controlTop + lblColorLabel.Height + 2;
                    lblColorLabel.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    // This empty label is the colour swatch, and its BackColor is the edited
                    // value. It is named like the drive box so the "Farbe ändern" button can find
                    // it in the group box.
                    Label lblColorBox = new Label();
                    lblColorBox.Location = new System.Drawing.Point(10, controlTop);
                    lblColorBox.Text = "";
                    lblColorBox.Name = tipNumber.panelNr.ToString() + tipNumber.tipNumber.ToString();
                    lblColorBox.AutoEllipsis = true;
                    lblColorBox.AutoSize = false;
                    lblColorBox.Tag = tipNumber;
                    lblColorBox.Width = 50;
                    chkGroupBox.Controls.Add(lblColorBox);
                    // Clicking the swatch and clicking the button run the same handler. The
                    // handler tells the two apart by the sender's type.
                    lblColorBox.Click += new System.EventHandler(lblColorBox_Click);
                    lblColorBox.Anchor = AnchorStyles.Left | AnchorStyles.Top;

                    Button btmColorBox = new Button();
                    btmColorBox.Location = new System.Drawing.Point(10 + lblColorBox.Width + 10, controlTop - 1);
                    btmColorBox.Text = "&Farbe ändern";
                    btmColorBox.Tag = tipNumber;
                    btmColorBox.Width = 100;
                    chkGroupBox.Controls.Add(btmColorBox);
                    btmColorBox.Click += new System.EventHandler(lblColorBox_Click);
                    btmColorBox.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                    controlTop = controlTop + btmColorBox.Height + 10;

                    if (tipData.TipStatus[(int)panel.Tag].OldValue.Length > 0)
                    {
                        // The stored value is read as space-separated red, green and blue parts.
                        // For Binary values they are hex bytes, so "FF 80 00" gives (255, 128, 0).
                        // Otherwise they are decimal, such as "255 128 0". With fewer than three
                        // parts the swatch keeps its default colour.
                        String[] arrFarbe = tipData.TipStatus[(int)panel.Tag].OldValue.Split(' ');

                        if (arrFarbe.Length >= 3)
                        {
                            if (tipData.ValueTyp == (int)RegistryValueKind.Binary)
                            {
                                lblColorBox.BackColor = Color.FromArgb(int.Parse(arrFarbe[0], System.Globalization.NumberStyles.HexNumber), int.Parse(arrFarbe[1], System.Globalization.NumberStyles.HexNumber), int.Parse(arrFarbe[2], System.Globalization.NumberStyles.HexNumber));
                            }
                            else
                            {
                                lblColorBox.BackColor = Color.FromArgb(Convert.ToInt32(arrFarbe[0]), Convert.ToInt32(arrFarbe[1]), Convert.ToInt32(arrFarbe[2]));
                            }
                        }
                    }

                    // The handler is attached after the stored colour has been applied, so loading
                    // it does not raise ColorBoxChange.
                    lblColorBox.BackColorChanged += new System.EventHandler(lblColorBox_BackColorChanged);

                    break;
                #endregion
                case (int)Eingabetyp.colDetailList:  // Eingabetyp: RegListBox
                    #region
                    ListView lvRegListBox = new ListView();

                    // This is the x position of the next button in the row, and it moves right as
                    // each button is added.
                    int iButtonLeft = 10;

                    // The "Neu" and "Bearbeiten" buttons exist only for context-menu and value
                    // lists. "Löschen" is also added for the uninstall list, and the key list gets
                    // no buttons. Each button's Tag is the list view itself, and the handlers
                    // reach the TipNumber through the list view's Tag.
                    if (tipData.ValueName == "[RSW:KONTEXTMENU]" || tipData.ValueName == "[RSW:VALUELIST]")
                    {
                        #region
                        Button btmRegListNew = new Button();
                        btmRegListNew.Tag = lvRegListBox;
                        btmRegListNew.Location = new System.Drawing.Point(iButtonLeft, controlTop);
                        btmRegListNew.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                        chkGroupBox.Controls.Add(btmRegListNew);
                        btmRegListNew.Text = "Neu";
                        btmRegListNew.Click += new System.EventHandler(btmRegListNew_Click);
                        iButtonLeft = btmRegListNew.Location.X + btmRegListNew.Width + 5;

                        Button btmRegListEdit = new Button();
                        btmRegListEdit.Tag = lvRegListBox;
                        btmRegListEdit.Location = new System.Drawing.Point(iButtonLeft, controlTop);
                        btmRegListEdit.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                        chkGroupBox.Controls.Add(btmRegListEdit);
                        btmRegListEdit.Text = "Bearbeiten";
                        btmRegListEdit.Click += new System.EventHandler(btmRegListEdit_Click);
                        iButtonLeft = btmRegListEdit.Location.X + btmRegListEdit.Width + 5;
                        #endregion
                    }
                    if (tipData.ValueName == "[RSW:KONTEXTMENU]" || tipData.ValueName == "[RSW:VALUELIST]" || tipData.ValueName == "[RSW:UNINST]")
                    {
                        Button btmRegListDelete = new Button();
                        btmRegListDelete.Tag = lvRegListBox;
                        btmRegListDelete.Location = new System.Drawing.Point(iButtonLeft, controlTop);
                        btmRegListDelete.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                        chkGroupBox.Controls.Add(btmRegListDelete);
                        btmRegListDelete.Text = "Löschen";
                        btmRegListDelete.Click += new System.EventHandler(btmRegListDelete_Click);

                        // controlTop moves below the button row only here. Every layout that has
                        // buttons also has the delete button, so the list view never overlaps
                        // them.
                        controlTop = controlTop + btmRegListDelete.Height + 2;
                    }

                    lvRegListBox.View = View.Details;
                    lvRegListBox.MultiSelect = false;
                    // The 200 width is temporary and is replaced by the group-box-based width
                    // further down. Some column widths below are computed from it.
                    lvRegListBox.Size = new Size(200, 100);
                    lvRegListBox.Tag = tipNumber;

                    // Each subkey becomes one row: key name, the data of its default "(STANDARD)"
                    // value, and an empty status cell. The handlers later write "Neu", "Geändert"
                    // or "Löschen" into that status cell.
                    if (tipData.ValueName == "[RSW:KONTEXTMENU]")
                    {
                        lvRegListBox.Columns.Add("Aktion");
                        lvRegListBox.Columns.Add("Anzeigetext");
                        lvRegListBox.Columns.Add("Status");
                        lvRegListBox.Columns[1].Width = lvRegListBox.Width;
                        lvRegListBox.FullRowSelect = true;
                        foreach (KeyValuePair<string, DB_KeyList> pair in tipData.TipStatus[(int)panel.Tag].KeyList)
                        {
                            ListViewItem item = new ListViewItem(pair.Value.KeyName);
                            if (pair.Value.ValueList.ContainsKey("(STANDARD)".ToUpper()))
                            {
                                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, pair.Value.ValueList["(STANDARD)".ToUpper()].ValueData));
                            }
                            else
                            {
                                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, ""));
                            }

                            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, ""));

                            item.Tag = pair.Value;

                            lvRegListBox.Items.Add(item);
                        }
                    }
                    else if (tipData.ValueName == "[RSW:VALUELIST]")
                    {
                        // The header texts come from Show_Entry, plus a trailing "Status" column.
                        // Two header parts give three columns, and rows then show name, data and
                        // status. One part gives two columns, and rows show only the data and
                        // status. The delete and edit handlers use the same column-count test.
                        String[] sHeaderEntry = tipData.Show_Entry.Split('#');

                        foreach (string el in sHeaderEntry)
                        {
                            lvRegListBox.Columns.Add(el);
                        }

                        lvRegListBox.Columns.Add("Status");
                        lvRegListBox.Columns[1].Width = lvRegListBox.Width;
                        lvRegListBox.FullRowSelect = true;

                        foreach (KeyValuePair<string, DB_ValueList> pair in tipData.TipStatus[(int)panel.Tag].ValueList)
                        {
                            if (lvRegListBox.Columns.Count > 2)
                            {
                                ListViewItem item = new ListViewItem(pair.Value.ValueName);
                                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, pair.Value.ValueData));
                                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, ""));

                                item.Tag = pair.Value;
                                lvRegListBox.Items.Add(item);
                            }
                            else
                            {
                                ListViewItem item = new ListViewItem(pair.Value.ValueData);
                                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, ""));

                                item.Tag = pair.Value;
                                lvRegListBox.Items.Add(item);
                            }
                        }
                    }
                    else if (tipData.ValueName == "[RSW:UNINST]")
                    {

                        lvRegListBox.Height = 300;
                        lvRegListBox.CheckBoxes = true;

                        lvRegListBox.Columns.Add("Status");
                        lvRegListBox.Columns[0].Width = 50;

                        lvRegListBox.Columns.Add("Programm");
                        lvRegListBox.Columns[1].Width = lvRegListBox.Width - 230;

                        lvRegListBox.Columns.Add("Hesteller");
                        lvRegListBox.Columns[2].Width = 120;

                        lvRegListBox.Columns.Add("Größe");
                        lvRegListBox.Columns[3].Width = 60;

                        lvRegListBox.FullRowSelect = true;

                        foreach (KeyValuePair<string, DB_KeyList> uninst in tipData.TipStatus[(int)panel.Tag].KeyList)
                        {
                            String Status = string.Empty;
                            String showName = string.Empty;
                            String Herst = string.Empty;
                            String Size = string.Empty;

                            String displayName = string.Empty;
                            String quietdisplayName = string.Empty;
                            String publisher = string.Empty;
                            String installsize = string.Empty;
                            String estimatedsize = string.Empty;
                            String parentkeyname = string.Empty;
                            String systemcomponent = string.Empty;
                            String uninstallstring = string.Empty;
                            String quietuninstallstring = string.Empty;
                            foreach (KeyValuePair<string, DB_ValueList> value in uninst.Value.ValueList)
                            {
                                switch (value.Value.ValueName.ToUpper())
                                {
                                    case "DISPLAYNAME":
                                        displayName = value.Value.ValueData;
                                        break;
                                    case "QUIETDISPLAYNAME":
                                        quietdisplayName = value.Value.ValueData;
                                        break;
                                    case "PUBLISHER":
                                        publisher = value.Value.ValueData;
                                        break;
                                    case "INSTALLSIZE":
                                        installsize = value.Value.ValueData;
                                        break;
                                    case "ESTIMATEDSIZE":
                                        estimatedsize = value.Value.ValueData;
                                        break;
                                    case "PARENTKEYNAME":
                                        parentkeyname = value.Value.ValueData;
                                        break;
                                    case "SYSTEMCOMPONENT":
                                        systemcomponent = value.Value.ValueData;
                                        break;
                                    case "UNINSTALLSTRING":
                                        uninstallstring = value.Value.ValueData;
                                        break;
                                    case "QUIETUNINSTALLSTRING":
                                        quietuninstallstring = value.Value.ValueData;
                                        break;

                                }
                            }
                            // The shown name prefers DisplayName, then QuietDisplayName, and
                            // finally the subkey's own name.
                            if (displayName.Length > 0)
                            {
                                showName = displayName;
                            }
                            else if (quietdisplayName.Length > 0)
                            {
                                showName = quietdisplayName;
                            }
                            else
                            {
                                showName = uninst.Value.KeyName;
                            }
                            // InstallSize is passed to ConvertSizeToString unchanged.
                            // EstimatedSize is multiplied by 1024 first, so "2048" is passed as
                            // 2097152. Text that does not parse as a number is shown raw.
                            if (installsize.Length > 0)
                            {
                                try
                                {
                                    Size = Tools.ConvertSizeToString(Convert.ToInt64(installsize));
                                }
                                catch (Exception)
                                {
                                    Size = installsize;
                                }
                            }
                            else if (estimatedsize.Length > 0)
                            {
                                try
                                {
                                    Size = Tools.ConvertSizeToString((Convert.ToInt64(estimatedsize) * 1024));
                                }
                                catch (Exception)
                                {
                                    Size = estimatedsize;
                                }
                            }

                            // Only entries with a DisplayName, no ParentKeyName and
                            // SystemComponent other than "1" get a status. Such an entry reads
                            // "OK" when an uninstall string or quiet uninstall string is present,
                            // and "Fehler" otherwise. All other entries keep an empty status cell.
                            if (displayName.Length > 0 && parentkeyname.Length == 0 && systemcomponent != "1")
                            {
                                if (uninstallstring.Length > 0 || quietuninstallstring.Length > 0)
                                {
                                    Status = "OK";
                                }
                                else
                                {
                                    Status = "Fehler";
                                }
                            }

                            ListViewItem item = new ListViewItem(Status);
                            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, showName));
                            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, publisher));
                            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, Size));
                            item.Tag = uninst.Value;

                            lvRegListBox.Items.Add(item);
                        }
                    }
                    else if (tipData.ValueName == "[RSW:KEYLIST]")
                    {
                        lvRegListBox.Height = 300;
                        lvRegListBox.CheckBoxes = true;
                        lvRegListBox.Columns.Add("Aktiv");
                        lvRegListBox.Columns[0].Width = 40;

                        lvRegListBox.Columns.Add("Beschreibung");
                        lvRegListBox.Columns[1].Width = lvRegListBox.Width - 280;

                        lvRegListBox.Columns.Add("Name");
                        lvRegListBox.Columns[2].Width = 240;

                        lvRegListBox.FullRowSelect = true;

                        iShowEntry = tipData.Show_Entry.Split('#');
                        iEntry = tipData.Entry.Split('#');

                        for (int i = 0; i < iEntry.Length; i++)
                        {
                            // The lookup upper-cases the name, matching how the key list is
                            // queried elsewhere, for example with "(STANDARD)".
                            if (!tipData.TipStatus[(int)panel.Tag].KeyList.ContainsKey(iEntry[i].ToUpper()))
                            {
                                DB_KeyList newKeyName = new DB_KeyList();
                                newKeyName.KeyName = iEntry[i];
                                newKeyName.KeyExist = false;

                                DB_ValueList newValueName = new DB_ValueList();
                                newValueName.ValueName = "";
                                newValueName.DatenTyp = (long)RegistryValueKind.String;
                                newValueName.ValueData = iShowEntry[i];
                                newValueName.KeyExist = false;

                                newKeyName.addValueList(newValueName);
                                tipData.TipStatus[(int)panel.Tag].addKeyList(newKeyName);
                            }
                        }

                        foreach (KeyValuePair<string, DB_KeyList> pair in tipData.TipStatus[(int)panel.Tag].KeyList)
                        {
                            ListViewItem item = new ListViewItem("");
                            if (pair.Value.ValueList.ContainsKey("(STANDARD)".ToUpper()))
                            {
                                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, pair.Value.ValueList["(STANDARD)".ToUpper()].ValueData));
                            }
                            else
                            {
                                item.SubItems.Add(new ListViewItem.ListViewSubItem(item, ""));
                            }
                            item.SubItems.Add(new ListViewItem.ListViewSubItem(item, pair.Value.KeyName));

                            item.Tag = pair.Value;
                            // A row is checked when its key exists. ItemChecked is attached only
                            // after all rows are added, so these initial checks do not mark
                            // anything as changed or deleted.
                            if (pair.Value.KeyExist)
                            {
                                item.Checked = true;
                            }

                            lvRegListBox.Items.Add(item);
                        }
                    }

                    lvRegListBox.Location = new System.Drawing.Point(10, controlTop);
                    lvRegListBox.Width = chkGroupBox.Width - 20;
                    lvRegListBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    chkGroupBox.Controls.Add(lvRegListBox);

                    // The first column is sized to its header text only after the control has been
                    // added and the rows filled.
                    lvRegListBox.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.HeaderSize);
                    lvRegListBox.ColumnClick += new ColumnClickEventHandler(lvRegListBox_ColumnClick);
                    lvRegListBox.ItemChecked += new ItemCheckedEventHandler(lvRegListBox_ItemChecked);
                    controlTop = controlTop + lvRegListBox.Height + 2;

                    break;
                #endregion
                case (int)Eingabetyp.SecurityBox:
                    #region
                    cBitMaske regSecurity = new cBitMaske();
                    chkGroupBox.Controls.Add(regSecurity);

                    regSecurity.Location = new Point(10, controlTop);
                    regSecurity.Width = chkGroupBox.Width - 20;
                    regSecurity.Height = 30;
                    regSecurity.Tag = tipNumber;
                    regSecurity.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
                    iShowEntry = tipData.Show_Entry.Split('#');
                    Dictionary<int, bool[]> dAccess = new Dictionary<int, bool[]>();

                    // An empty stored value is treated as 0, so every bit starts cleared.
                    string seryDWORD;
                    if (tipData.TipStatus[(int)panel.Tag].OldValue.Length > 0)
                    {
                        seryDWORD = tipData.TipStatus[(int)panel.Tag].OldValue;
                    }
                    else
                    {
                        seryDWORD = "0";
                    }
                    // A DWORD becomes a single group at key 0. Only its low 32 bits are used,
                    // padded to the number of labels. For example, 5 with 4 labels gives true,
                    // false, true, false, least significant bit first.
                    if (tipData.ValueTyp == (int)RegistryValueKind.DWord) //DWORD
                    {
                        Int64 i64DwordValue;
                        Int64.TryParse(seryDWORD, out i64DwordValue);
                        dAccess.Add(0, ToBinary(i64DwordValue & 0xFFFFFFFF, iShowEntry.Length)); //Ein Wert Berechnung für alle 32 Entries
                    }
                    else
                    {
                        // For other value types the stored data is read as space-separated hex
                        // bytes, one group per byte. Max may set the number of bits per group.
                        // When Max is empty or does not parse, the default of 8 is used.
                        int bitCount = 8; // 1 Wert pro Box --> BinaryString dementsprechend anpassen
                        if (tipData.Max.Length > 0) //Wert bestimmt ausgabe
                        {
                            try
                            {
                                bitCount = Convert.ToInt32(tipData.Max);
                            }
                            catch (Exception)
                            {
                                bitCount = 8;
                            }
                        }
                        string[] arrBinary = seryDWORD.Split(' ');
                        // Missing groups are padded with " 00". For example, 16 labels at 8 bits
                        // need 2 groups, so "0F" becomes "0F 00". Group 0 is then four true bits
                        // followed by four false, and group 1 is all false.
                        if (arrBinary.Length < (iShowEntry.Length / bitCount))
                        {
                            for (int i = 0; i < (iShowEntry.Length / bitCount) - arrBinary.Length; i++)
                            {
                                seryDWORD = seryDWORD + " 00";
                            }
                            arrBinary = seryDWORD.Split(' ');
                        }

                        for (int i = 0; i < arrBinary.Length; i++)
                        {
                            Int64 result;
                            try
                            {
                                // A part that is not valid hex counts as 0, so its bits all start
                                // cleared instead of failing the whole box.
                                result = Convert.ToInt64(arrBinary[i], 16);
                            }
                            catch (Exception)
                            {
                                result = 0;
                            }
                            dAccess.Add(i, ToBinary(result, bitCount));
                        }
                    }
                    regSecurity.CreateDesktopMulti(tipData.ValueTyp, iShowEntry, dAccess);
                    // The caption falls back to "Einstellung für: " followed by the raw value
                    // name.
                    if (tipData.Show_ValueName.Length > 0)
                    { regSecurity.SetLabelBitMaske = tipData.Show_ValueName; }
                    else
                    { regSecurity.SetLabelBitMaske = String.Format("Einstellung für: {0}", tipData.ValueName); }
                    regSecurity.BitMaskeViewChanged += new EventHandler<EventArgs>(bitMaske_BitMaskeViewChanged);
                    controlTop = controlTop + regSecurity.Height + 2;
                    break;
                #endregion
                case (int)Eingabetyp.TwoListView:
                    #region
                    ctwoListView regTwoList = new ctwoListView();
                    chkGroupBox.Controls.Add(regTwoList);
                    regTwoList.Location = new Point(10, controlTop);
                    regTwoList.Width = chkGroupBox.Width - 20;
                    regTwoList.Height = 400;
                    regTwoList.Tag = tipNumber;
                    regTwoList.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    regTwoList.SetAvailableText = "Nicht zugewiesen:";
                    regTwoList.SetSelectedText = "Zugewiesen:";
                    // The header texts are separated by ';', while the entries use the separator
                    // taken from Min below.
                    regTwoList.SetHeaderText = tipData.Show_ValueName.Split(';');

                    // The first character of Min is the list separator, so Min must not be empty.
                    // For example, Min "," with Entry "a,b,c" and stored "B" puts b in the
                    // assigned list and a and c in the unassigned list. The match ignores case,
                    // and repeated stored values count once.
                    iEntry = tipData.Entry.Split(tipData.Min[0]);
                    iShowEntry = tipData.Show_Entry.Split(tipData.Min[0]);
                    String[] vallue = tipData.TipStatus[(int)panel.Tag].OldValue.Split(tipData.Min[0]);
                    List<string> vallues = new List<string>();
                    foreach (string val in vallue)
                    {
                        if (!vallues.Contains(val.ToLower()))
                        { vallues.Add(val.ToLower()); }
                    }

                    // The loop runs over Entry and reads Show_Entry at the same index. Show_Entry
                    // must therefore have at least as many parts as Entry.
                    for (int i = 0; i < iEntry.Length; i++)
                    {
                        if (vallues.Contains(iEntry[i].ToLower()))
                        {
                            regTwoList.AddSelectedEntry(iEntry[i], iShowEntry[i]);
                        }
                        else
                        {
                            regTwoList.AddAvailableEntry(iEntry[i], iShowEntry[i]);
                        }
                    }
                    regTwoList.TwoListViewChanged += new EventHandler<EventArgs>(twoListView_SelectedChanged);
                    controlTop = controlTop + regTwoList.Height + 2;
                    break;
                #endregion
                case (int)Eingabetyp.MultiStatusBox:
                    #region MultiStatusBox
                    cMultiStatusBox multiBox = new cMultiStatusBox();
                    chkGroupBox.Controls.Add(multiBox);
                    multiBox.Location = new Point(10, controlTop);
                    multiBox.Width = chkGroupBox.Width - 20;
                    multiBox.Height = 30;
                    multiBox.Tag = tipNumber;
                    multiBox.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right);
                    #region ListView erstellen
                    // The account list is fetched only once and cached in MyVars. Later
                    // multi-status boxes reuse the cached list.
                    if (MyVars.UserAccounts == null)
                    { MyVars.UserAccounts = global::welteMex.UserManagements.GetUserAccounts(); }
                    foreach (UserManagements.UserAccount user in MyVars.UserAccounts)
                    {
                        // Each account without a value of its own gets a placeholder DWORD value
                        // marked as not existing, with empty data. The box thereby gets one entry
                        // per account.
                        if (!tipData.TipStatus[(int)panel.Tag].ValueList.ContainsKey(user.Name.ToUpper()))
                        {
                            DB_ValueList newValue = new DB_ValueList();
                            newValue.ValueName = user.Name;
                            newValue.DatenTyp = (long)RegistryValueKind.DWord;
                            newValue.ValueData = "";
                            newValue.KeyExist = false;
                            tipData.TipStatus[(int)panel.Tag].addValueList(newValue);
                        }
                    }
                    multiBox.CreateDesktop(tipData.TipStatus[(int)panel.Tag].ValueList);
                    multiBox.MultiStatusBoxChanged += new EventHandler<EventArgs>(multiBox_MultiStatusBoxChanged);
                    controlTop = controlTop + multiBox.Height + 2;
                    #endregion
                    #endregion
                    break;
                case (int)Eingabetyp.delKey:
                    #region
                    Label lblDeleteKey = new Label();

                    lblDeleteKey.Location = new System.Drawing.Point(10, controlTop);
                    if (tipData.Show_ValueName.Length > 0)
                    {
                        lblDeleteKey.Text = tipData.Show_ValueName;
                    }
                    else
                    {
                        // Without a display name, the caption is the value name followed by "
                        // löschen".
                        lblDeleteKey.Text = tipData.ValueName + " löschen";
                    }
                    lblDeleteKey.AutoEllipsis = true;
                    lblDeleteKey.AutoSize = false;
                    lblDeleteKey.Tag = tipNumber;
                    lblDeleteKey.Width = chkGroupBox.Width - 20;
                    chkGroupBox.Controls.Add(lblDeleteKey);
                    controlTop = controlTop + lblDeleteKey.Height + 2;
                    lblDeleteKey.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    Button btmDeleteBox = new Button();
                    btmDeleteBox.Location = new System.Drawing.Point(10, controlTop);
                    btmDeleteBox.AutoSize = true;
                    btmDeleteBox.Tag = tipNumber;
                    btmDeleteBox.Text = "Löschen";
                    chkGroupBox.Controls.Add(btmDeleteBox);
                    controlTop = controlTop + btmDeleteBox.Height + 2;
                    // The click only raises DeleteBoxChange. The actual deletion is left to the
                    // subscriber.
                    btmDeleteBox.Click += new EventHandler(btmDeleteBox_Click);
                    btmDeleteBox.Anchor = AnchorStyles.Left | AnchorStyles.Top;
                    if (tipData.TipStatus[(int)panel.Tag].KeyExist)
                    {
                        btmDeleteBox.Enabled = true;
                    }

                    break;
                #endregion
                case (int)Eingabetyp.MultiTextBox:
                    #region MultiTextBox
                    Label lblMultiText = new Label();

                    lblMultiText.Location = new System.Drawing.Point(10, controlTop);
                    if (tipData.Show_ValueName.Length > 0)
                    {
                        lblMultiText.Text = tipData.Show_ValueName;
                    }
                    else
                    {
                        lblMultiText.Text = tipData.ValueName;
                    }
                    lblMultiText.AutoEllipsis = true;
                    lblMultiText.AutoSize = false;
                    lblMultiText.Tag = tipNumber;
                    lblMultiText.Width = chkGroupBox.Width - 20;
                    chkGroupBox.Controls.Add(lblMultiText);
                    controlTop = controlTop + lblMultiText.Height + 2;
                    lblMultiText.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    TextBox txtMultiText = new TextBox();

                    txtMultiText.Location = new System.Drawing.Point(10, controlTop);
                    chkGroupBox.Controls.Add(txtMultiText);
                    txtMultiText.Multiline = true;
                    txtMultiText.Tag = tipNumber;
                    txtMultiText.ScrollBars = ScrollBars.Both;
                    txtMultiText.Width = chkGroupBox.Width - 20;
                    txtMultiText.Height = 200;
                    txtMultiText.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

                    // The stored text is split on '\n' and rejoined with Environment.NewLine so
                    // each entry appears on its own line. "a\nb" becomes "a\r\nb". Empty parts at
                    // the start add nothing, because a separator is inserted only once Text is
                    // non-empty, so "\na" shows just "a".
                    string[] newLine = tipData.TipStatus[(int)panel.Tag].OldValue.Split('\n');
                    foreach (string el in newLine)
                    {
                        if (txtMultiText.Text.Length > 0)
                        {
                            txtMultiText.Text = txtMultiText.Text + System.Environment.NewLine + el;
                        }
                        else
                        {
                            txtMultiText.Text = txtMultiText.Text + el;
                        }
                    }
                    // The handler is attached after the box has been filled, so loading does not
                    // raise MultiTexViewChange.
                    txtMultiText.TextChanged += new EventHandler(txtMultiText_TextChanged);
                    controlTop = controlTop + txtMultiText.Height + 2;
                    break;
                    #endregion
            }
            // 4. Zulässig und auf Desktop Anzeigen Checkbox definieren
            if (tipData.TipStatus[(int)panel.Tag].KeyExist && tipData.TipStatus[(int)panel.Tag].KeyRights)
            {
                // A box starts active only when the key exists and may be written. The same result
                // is stored in IsActive and returned to the caller.
                chkGroupBox.SetChecked = true;
                tipData.TipStatus[(int)panel.Tag].IsActive = true;
            }
            else
            {
                chkGroupBox.SetChecked = false;
                tipData.TipStatus[(int)panel.Tag].IsActive = false;
            }
            // 5. auf Desktop Anzeigen Gruppe einrichten
            #region Definiere Gruppenbox neu
            chkGroupBox.Height = (controlTop + 10);
            // The next box starts below this one with a 30-pixel gap. A first box with a final
            // controlTop of 80 gets height 90, so panelHeight becomes 60 + 90 + 30 = 180.
            panelHeight = panelHeight + chkGroupBox.Height + 30;

            // The size limits let the pane grow far beyond its initial size. The pane is then
            // resized to the accumulated height at the fixed width of 208.
            this.panel.MaximumSize = new System.Drawing.Size(3000, 5000);
            this.panel.MinimumSize = new System.Drawing.Size(100, 50);
            this.panel.Size = new System.Drawing.Size(208, panelHeight);

            #endregion
            // The return value tells the caller whether the setting starts out as active.
            return tipData.TipStatus[(int)panel.Tag].IsActive;
        }

        #region lvRegListBox_ItemChecked
        /// <summary>
        /// Handles the check boxes of the uninstall and key lists, whose row Tags are DB_KeyList
        /// objects. A checked row marks its key as changed and no longer deleted. An unchecked row
        /// marks it for deletion and not changed.
        /// </summary>
        private void lvRegListBox_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            ListView lvRegListBox = (ListView)sender;
            rswTippDB.TipNumber tipNumber = (rswTippDB.TipNumber)lvRegListBox.Tag;
            DB_KeyList keyList = (DB_KeyList)e.Item.Tag;
            if (e.Item.Checked)
            {
                keyList.IsDelete = false;
                keyList.IsChange = true;
            }
            else
            {
                keyList.IsDelete = true;
                keyList.IsChange = false;
            }
            RegListEditChange(lvRegListBox, e);
        }
        #endregion
        #region lvRegListBox_ColumnClick
        /// <summary>
        /// Clicking a new column sorts it ascending, and clicking the same column again flips the
        /// order. Sorting is set before the comparer is created, so the comparer receives the new
        /// order.
        /// </summary>
        private void lvRegListBox_ColumnClick(System.Object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            ListView lvRegListBox = (ListView)sender;
            if (e.Column != nSortColumn)
            {
                nSortColumn = e.Column;
                lvRegListBox.Sorting = System.Windows.Forms.SortOrder.Ascending;
            }
            else
            { // Check the sort order.
                if (lvRegListBox.Sorting == System.Windows.Forms.SortOrder.Ascending)
                {
                    lvRegListBox.Sorting = System.Windows.Forms.SortOrder.Descending;
                }
                else
                {
                    lvRegListBox.Sorting = System.Windows.Forms.SortOrder.Ascending;
                }
            }
            lvRegListBox.ListViewItemSorter = new ListViewItemComparer(e.Column, lvRegListBox.Sorting);
            lvRegListBox.Sort();
        }
        #endregion
        #region MyRegion
        /// <summary>
        /// Forwards edits of the multi-line box as MultiTexViewChange when anyone is subscribed.
        /// </summary>
        private void txtMultiText_TextChanged(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            TextBox txtMultiText = (TextBox)sender;
            if ((MultiTexViewChange != null))
            {
                MultiTexViewChange(txtMultiText, e);
            }
        }
        #endregion
        #region bitMaske_BitMaskeViewChanged
        /// <summary>
        /// Passes the bit-mask control on as sender, so subscribers can read the TipNumber from its
        /// Tag.
        /// </summary>
        private void bitMaske_BitMaskeViewChanged(object sender, EventArgs e)
        {
            cBitMaske reg = (cBitMaske)sender;
            if ((BitMaskeViewChange != null))
            {
                BitMaskeViewChange(reg, e);
            }
        }
        #endregion
        #region multiBox_MultiStatusBoxChanged
        /// <summary>
        /// Forwards changes of the per-account status box, again with the box itself as sender.
        /// </summary>
        private void multiBox_MultiStatusBoxChanged(object sender, EventArgs e)
        {
            cMultiStatusBox mulBox = (cMultiStatusBox)sender;
            if ((MultiStatusBoxChange != null))
            {
                MultiStatusBoxChange(mulBox, e);
            }
        }
        #endregion
        #region ToBinary
        /// <summary>
        /// Returns the bits least significant first, padded with false up to bitCount, e.g. 6 with
        /// 4 bits gives false,true,true,false. Longer numbers give more than bitCount entries, and
        /// zero or negative input gives only padding (a DWORD is passed as its low 32 bits,
        /// unsigned). The reversed string is built but not returned.
        /// </summary>
        public static bool[] ToBinary(Int64 Decimal, int bitCount)
        {
            // Convert Decimal number to Binary number
            Int64 Remainder;
            String str = "";
            ArrayList b = new System.Collections.ArrayList();

            // Each pass records the lowest bit and then halves the number. 6 records false, true,
            // true and stops at 0. A value of 0 or less skips the loop entirely.
            while (Decimal > 0)
            {
                Remainder = Decimal % 2;
                str = str + Remainder;
                if (Remainder == 1) { b.Add(true); }
                else { b.Add(false); }
                Decimal = Decimal / 2;
            }
            // Padding is counted on str, which gains one character per bit just like b. Both
            // therefore reach at least bitCount entries.
            while (str.Length < bitCount)
            {

                str = str + 0;
                b.Add(false);
            }
            char[] ch = str.ToCharArray();
            System.Array.Reverse(ch);
            str = new String(ch);
            // The typed ToArray turns the ArrayList of boxed booleans into the bool[] that the
            // bit-mask control takes.
            return (bool[])b.ToArray(typeof(bool));
        }
        #endregion
        #region AddPfadInfoControl
        /// <summary>
        /// Fügt ein Label mit dem RegPfad ein
        /// </summary>
        /// <param name="controlPos">Y- Position ab welcher das Control dargestellt werden soll</param>
        /// <param name="width">Breite des Controls</param>
        private Control AddPfadInfoControl(int controlPos, int width, string regPath, string datenTyp)
        {
            Label lblPfadInfo = new Label();

            lblPfadInfo.Location = new System.Drawing.Point(10, controlPos);
            lblPfadInfo.Text = regPath + " - (" + datenTyp + ")";
            // AddGroupBox finds this label by the name "lblInfoPfad" to measure its height.
            // Renaming it would break that lookup.
            lblPfadInfo.Name = "lblInfoPfad";
            lblPfadInfo.AutoEllipsis = true;
            lblPfadInfo.AutoSize = false;
            lblPfadInfo.Width = width;
            lblPfadInfo.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;

            return lblPfadInfo;
        }
        #endregion
        /// <summary>
        /// Forwards the yes/no box's changes to TipCheckBoxChange. The event's subscribers read the
        /// new Checked state themselves.
        /// </summary>
        private void chkYesNo_CheckedChanged(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            CheckBox chkBox = (CheckBox)sender;
            if ((TipCheckBoxChange != null))
            {
                TipCheckBoxChange(chkBox, e);
            }
        }

        /// <summary>
        /// Raises TipTextBoxChange on every text change, including each typed character.
        /// </summary>
        private void txtTextBox_TextChanged(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            TextBox txtText = (TextBox)sender;
            if ((TipTextBoxChange != null))
            {
                TipTextBoxChange(txtText, e);
            }
        }

        /// <summary>
        /// Raises TipNumberBoxChange for each change of Value. This includes changes made while
        /// AddGroupBox sets up the range and initial value.
        /// </summary>
        private void nudNumberBox_ValueChanged(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            NumericUpDown nudNumberBox = (NumericUpDown)sender;
            if ((TipNumberBoxChange != null))
            {
                TipNumberBoxChange(nudNumberBox, e);
            }
        }

        /// <summary>
        /// Raises ComboBoxChange for every selection change, including the initial selection made
        /// in AddGroupBox.
        /// </summary>
        private void cboComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            ComboBox cboComboBox = (ComboBox)sender;
            if ((ComboBoxChange != null))
            {
                ComboBoxChange(cboComboBox, e);
            }
        }

        /// <summary>
        /// Fires for both the button being unchecked and the one being checked. Subscribers see two
        /// events per user choice.
        /// </summary>
        private void rdbRadioButtonBox_CheckedChanged(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            RadioButton rdbRadioButtonBox = (RadioButton)sender;
            if ((RadioButtonBoxChange != null))
            {
                RadioButtonBoxChange(rdbRadioButtonBox, e);
            }
        }

        /// <summary>
        /// Fires for typed text and for paths set by btmDriveBox_Click, because that handler writes
        /// into the same text box.
        /// </summary>
        private void txtDriveBox_TextChanged(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            TextBox txtDriveBox = (TextBox)sender;
            if ((DriveBoxChange != null))
            {
                DriveBoxChange(txtDriveBox, e);
            }
        }

        /// <summary>
        /// Finds the setting's text box by its pane-and-index name inside its own group box. The
        /// "FOLDER" marker opens a folder picker, and anything else is used as the file dialog's
        /// filter. The pickers start from the current text. Cancelling leaves the text unchanged,
        /// and a choice is written back, which raises DriveBoxChange.
        /// </summary>
        private void btmDriveBox_Click(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            Button btmDriveBox = (Button)sender;
            rswTippDB.TipNumber tipNumber = (rswTippDB.TipNumber)btmDriveBox.Tag;
            foreach (Control ctrl in checkBoxes[tipNumber.cgbNumber].Controls)
            {
                if (ctrl.Name == tipNumber.panelNr.ToString() + tipNumber.tipNumber.ToString())
                {
                    if (tipNumber.entry == "FOLDER")
                    {
                        FolderBrowserDialog fldDialog = new FolderBrowserDialog();
                        fldDialog.SelectedPath = ctrl.Text;
                        if (fldDialog.ShowDialog() == DialogResult.OK)
                        {
                            ctrl.Text = fldDialog.SelectedPath;
                        }
                    }
                    else
                    {
                        OpenFileDialog opnDialog = new OpenFileDialog();
                        opnDialog.Filter = tipNumber.entry;
                        opnDialog.FileName = ctrl.Text;
                        if (opnDialog.ShowDialog() == DialogResult.OK)
                        {
                            ctrl.Text = opnDialog.FileName;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any change of the swatch colour, including one made through the colour dialog, is
        /// forwarded as ColorBoxChange.
        /// </summary>
        private void lblColorBox_BackColorChanged(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            Label lblColorBox = (Label)sender;
            if ((ColorBoxChange != null))
            {
                ColorBoxChange(lblColorBox, e);
            }
        }

        /// <summary>
        /// The swatch can be the sender itself, or it is found by name in the button's group box.
        /// The dialog starts at the current colour. Confirming sets BackColor, and that change then
        /// raises ColorBoxChange through lblColorBox_BackColorChanged.
        /// </summary>
        private void lblColorBox_Click(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            Label lblColorBox = new Label();
            if (sender.GetType() == typeof(Label))
            {
                lblColorBox = (Label)sender;
            }
            else
            {
                Button btmColorBox = (Button)sender;
                rswTippDB.TipNumber tipNumber = (rswTippDB.TipNumber)btmColorBox.Tag;
                foreach (Control ctrl in checkBoxes[tipNumber.cgbNumber].Controls)
                {
                    if (ctrl.Name == tipNumber.panelNr.ToString() + tipNumber.tipNumber.ToString())
                    {
                        lblColorBox = (Label)ctrl;
                    }
                }
            }
            ColorDialog clrDialog = new ColorDialog();
            clrDialog.Color = lblColorBox.BackColor;
            if (clrDialog.ShowDialog() == DialogResult.OK)
            {
                lblColorBox.BackColor = clrDialog.Color;
            }
        }

        /// <summary>
        /// Only forwards the click; what gets deleted is decided by the DeleteBoxChange subscriber.
        /// </summary>
        private void btmDeleteBox_Click(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            Button btmDeleteBox = (Button)sender;
            if ((DeleteBoxChange != null))
            {
                DeleteBoxChange(btmDeleteBox, e);
            }
        }

        /// <summary>
        /// Adds a new entry to a context-menu or value list. The dialog receives a template plus
        /// the names already in the list. On OK the result is added to the setting's status, which
        /// is marked as changed. Then RegListEditChange is raised and a row with status "Neu" is
        /// appended.
        /// </summary>
        private void btmRegListNew_Click(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            Button btmRegListNew = (Button)sender;
            ListView lvRegListBox = (ListView)btmRegListNew.Tag;
            rswTippDB.TipNumber tipNumber = (rswTippDB.TipNumber)lvRegListBox.Tag;
            if (tipNumber.tipData.ValueName == "[RSW:KONTEXTMENU]")
            {
                #region newKeyList
                // The template is a key with an empty default value and a "command" subkey with
                // its own empty default value. Both values are ExpandString and are marked as
                // changed but not yet existing.
                DB_KeyList newKeyList = new DB_KeyList();
                DB_ValueList newValue = new DB_ValueList();
                newValue.DatenTyp = (long)RegistryValueKind.ExpandString;
                newValue.ValueName = String.Empty;
                newValue.IsChange = true;
                newValue.KeyExist = false;
                newKeyList.addValueList(newValue);

                DB_KeyList newCommand = new DB_KeyList();
                newCommand.KeyName = "command";
                DB_ValueList newCommandValue = new DB_ValueList();
                newCommandValue.DatenTyp = (long)RegistryValueKind.ExpandString;
                newCommandValue.IsChange = true;
                newCommandValue.ValueName = String.Empty;
                newCommandValue.KeyExist = false;
                newCommand.addValueList(newCommandValue);

                newKeyList.addKeyList(newCommand);

                List<String> MUEntry = new List<string>();
                foreach (KeyValuePair<string, DB_KeyList> pair in tipNumber.tipData.TipStatus[(int)panel.Tag].KeyList)
                {
                    MUEntry.Add(pair.Value.KeyName);
                }
                using frmContextmenu setContextmenu = new frmContextmenu(newKeyList, true);
                setContextmenu.MUEntry = MUEntry;
                setContextmenu.SetText_MenuText = lvRegListBox.Columns[0].Text;
                if (setContextmenu.ShowDialog(this) == DialogResult.OK)
                {
                    DB_KeyList newListName = setContextmenu.KeyList;
                    // tipNumber.panelNr is the same number as (int)panel.Tag, because AddGroupBox
                    // copied it from there. Both index the same status entry.
                    tipNumber.tipData.TipStatus[tipNumber.panelNr].addKeyList(newListName);
                    tipNumber.tipData.TipStatus[tipNumber.panelNr].IsChange = true;

                    RegListEditChange(lvRegListBox, e);

                    ListViewItem item = new ListViewItem(newListName.KeyName);
                    // The row reads the default value by its "(STANDARD)" key, so the key list
                    // returned by the dialog must contain that value.
                    item.SubItems.Add(new ListViewItem.ListViewSubItem(item, newListName.ValueList["(STANDARD)"].ValueData));
                    item.SubItems.Add(new ListViewItem.ListViewSubItem(item, "Neu"));
                    item.Tag = newListName;

                    lvRegListBox.Items.Add(item);
                }
                #endregion
            }
            else if (tipNumber.tipData.ValueName == "[RSW:VALUELIST]")
            {
                #region newValueList
                DB_ValueList newValueList = new DB_ValueList();

                newValueList.DatenTyp = (long)RegistryValueKind.ExpandString;
                newValueList.ValueName = String.Empty;
                newValueList.IsChange = true;
                newValueList.KeyExist = false;

                List<String> MUEntry = new List<string>();
                foreach (KeyValuePair<string, DB_ValueList> pair in tipNumber.tipData.TipStatus[(int)panel.Tag].ValueList)
                {
                    MUEntry.Add(pair.Value.ValueName);
                }
                using frmContextmenu setContextmenu = new frmContextmenu(newValueList, tipNumber.tipData.Entry.ToString(), true);
                setContextmenu.MUEntry = MUEntry;
                setContextmenu.SetText_MenuText = lvRegListBox.Columns[0].Text;
                if (setContextmenu.ShowDialog(this) == DialogResult.OK)
                {
                    DB_ValueList newValueName = setContextmenu.ValueList;
                    tipNumber.tipData.TipStatus[tipNumber.panelNr].addValueList(newValueName);
                    tipNumber.tipData.TipStatus[tipNumber.panelNr].IsChange = true;

                    RegListEditChange(lvRegListBox, e);

                    // The new row's shape depends on Entry. "[RSW:KEYNAME]" shows the value's name
                    // and "[RSW:COUNTER]" shows its data, each with status "Neu". For any other
                    // Entry the value is stored, but no row is added.
                    if (tipNumber.tipData.Entry.ToString() == "[RSW:KEYNAME]")
                    {
                        ListViewItem item = new ListViewItem(newValueName.ValueName);
                        item.SubItems.Add(new ListViewItem.ListViewSubItem(item, "Neu"));
                        item.Tag = newValueName;

                        lvRegListBox.Items.Add(item);
                    }
                    else if (tipNumber.tipData.Entry.ToString() == "[RSW:COUNTER]")
                    {
                        ListViewItem item = new ListViewItem(newValueName.ValueData);
                        item.SubItems.Add(new ListViewItem.ListViewSubItem(item, "Neu"));
                        item.Tag = newValueName;

                        lvRegListBox.Items.Add(item);
                    }
                }
                #endregion
            }
        }

        private void btmRegListDelete_Click(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            Button btmRegListDelete = (Button)sender;
            ListView lvRegListBox = (ListView)btmRegListDelete.Tag;
            rswTippDB.TipNumber tipNumber = (rswTippDB.TipNumber)lvRegListBox.Tag;

            // In the uninstall list every checked row is deleted after one confirmation. Each
            // deleted row is flagged for deletion, removed from the view, and reported with its
            // own RegListEditChange.
            if (tipNumber.tipData.ValueName == "[RSW:UNINST]")
            {
                if (lvRegListBox.CheckedItems.Count > 0)
                {
                    if (MessageBox.Show(String.Format("Sollen die markierten Einträge gelöscht werden?")
                        , "Uninstalleinträge löschen", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        foreach (ListViewItem item in lvRegListBox.Items)
                        {
                            if (item.Checked)
                            {
                                DB_KeyList delKeyList = (DB_KeyList)item.Tag;
                                delKeyList.IsDelete = true;
                                item.Remove();
                                RegListEditChange(lvRegListBox, e);
                            }
                        }
                    }
                }
            }
            else if (lvRegListBox.SelectedItems.Count > 0)
            {
                // In the other lists only the first selected row is handled. The row stays
                // visible, and its status cell reads "Löschen".
                if (lvRegListBox.SelectedItems[0].Tag.GetType() == typeof(DB_KeyList))
                {
                    DB_KeyList delKeyList = (DB_KeyList)lvRegListBox.SelectedItems[0].Tag;
                    if (MessageBox.Show(String.Format("Soll der Kontextmenüeintrag \"{0}\" gelöscht werden?", delKeyList.KeyName)
                        , "Kontextmenüeintrag löschen", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        delKeyList.IsDelete = true;
                        lvRegListBox.SelectedItems[0].SubItems[2].Text = "Löschen";
                        RegListEditChange(lvRegListBox, e);
                    }
                }
                else if (lvRegListBox.SelectedItems[0].Tag.GetType() == typeof(DB_ValueList))
                {
                    DB_ValueList delValue = (DB_ValueList)lvRegListBox.SelectedItems[0].Tag;
                    if (MessageBox.Show(String.Format("Soll der Eintrag \"{0}\" gelöscht werden?", delValue.ValueName)
                        , "Eintrag löschen", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        delValue.IsDelete = true;
                        delValue.IsChange = true;
                        // With more than two columns the status is the third cell; otherwise it is
                        // the second. This matches the layout built in AddGroupBox.
                        if (lvRegListBox.Columns.Count > 2)
                        {
                            lvRegListBox.SelectedItems[0].SubItems[2].Text = "Löschen";
                        }
                        else
                        {
                            lvRegListBox.SelectedItems[0].SubItems[1].Text = "Löschen";
                        }
                        RegListEditChange(lvRegListBox, e);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the editor for the selected row. A key row is edited as a whole. A value row also
        /// receives the names of the other values in the list. After OK, the row's Tag and text are
        /// replaced, and the status becomes "Geändert" unless a status such as "Neu" or "Löschen"
        /// is already shown.
        /// </summary>
        private void btmRegListEdit_Click(object sender, System.EventArgs e)
        {
            //Erster Parameter ist immer der Werttyp! Also System.EventArgs e
            List<String> MUEntry = new List<string>();
            Button btmRegListEdit = (Button)sender;
            ListView lvRegListBox = (ListView)btmRegListEdit.Tag;
            rswTippDB.TipNumber tipNumber = (rswTippDB.TipNumber)lvRegListBox.Tag;
            if (lvRegListBox.SelectedItems.Count > 0)
            {
                if (lvRegListBox.SelectedItems[0].Tag.GetType() == typeof(DB_KeyList))
                {
                    DB_KeyList LoadList = (DB_KeyList)lvRegListBox.SelectedItems[0].Tag;

                    using frmContextmenu setContextmenu = new frmContextmenu(LoadList, false);
                    if (setContextmenu.ShowDialog(this) == DialogResult.OK)
                    {
                        DB_KeyList newListName = setContextmenu.KeyList;
                        lvRegListBox.SelectedItems[0].Tag = newListName;
                        lvRegListBox.SelectedItems[0].SubItems[1].Text = newListName.ValueList["(STANDARD)"].ValueData;
                        if (lvRegListBox.SelectedItems[0].SubItems[2].Text.Length == 0)
                        {
                            lvRegListBox.SelectedItems[0].SubItems[2].Text = "Geändert";
                        }
                        // The change is reported only when the setting's status is already flagged
                        // as changed. The key-list edit itself does not set that flag.
                        if (RegListEditChange != null && tipNumber.tipData.TipStatus[tipNumber.panelNr].IsChange)
                        {
                            RegListEditChange(lvRegListBox, e);
                        }
                    }
                }
                else if (lvRegListBox.SelectedItems[0].Tag.GetType() == typeof(DB_ValueList))
                {

                    //erstellt die Auswahlliste der gesetzen Einträge, die nicht in den Items Vorhanden sind
                    foreach (KeyValuePair<string, DB_ValueList> pair in tipNumber.tipData.TipStatus[(int)panel.Tag].ValueList)
                    {
                        // Other entries are collected by comparing the row's text with what the
                        // row shows of each value: its name when there are more than two columns,
                        // otherwise its data.
                        if (lvRegListBox.SelectedItems[0].Text != (lvRegListBox.Columns.Count > 2 ? pair.Value.ValueName : pair.Value.ValueData))
                        {
                            MUEntry.Add(pair.Value.ValueName);
                        }
                    }

                    // Nun öffnet sich der Editor
                    DB_ValueList LoadItem = (DB_ValueList)lvRegListBox.SelectedItems[0].Tag;
                    using frmContextmenu setContextmenu = new frmContextmenu(LoadItem, tipNumber.tipData.Entry.ToString(), false);
                    setContextmenu.MUEntry = MUEntry;
                    setContextmenu.SetText_MenuText = lvRegListBox.Columns[0].Text;
                    if (setContextmenu.ShowDialog(this) == DialogResult.OK)
                    {
                        DB_ValueList valueName = setContextmenu.ValueList;
                        lvRegListBox.SelectedItems[0].Tag = valueName;
                        // When an existing value is renamed, a copy with the old data is added
                        // under the new name. Then, on the same object, the name is switched back
                        // to the old one and the copy is marked for deletion. The renamed entry
                        // did not exist before, so the history undoes it by deleting it.
                        if (valueName.ValueName != valueName.ValueNameOld && valueName.KeyExist)
                        {
                            valueName.KeyExist = false;
                            DB_ValueList oldValueName = new DB_ValueList();
                            oldValueName.DatenTyp = valueName.DatenTyp;
                            oldValueName.ValueName = valueName.ValueName;
                            oldValueName.ValueData = valueName.ValueDataOld;
                            oldValueName.KeyExist = true;
                            tipNumber.tipData.TipStatus[(int)panel.Tag].addValueList(oldValueName);
                            oldValueName.ValueName = valueName.ValueNameOld;
                            oldValueName.IsChange = true;
                            oldValueName.IsDelete = true;
                        }
                        // The displayed data goes into the same cell that AddGroupBox used for
                        // this column layout: the second cell with three columns, or the row text
                        // with two.
                        if (lvRegListBox.Columns.Count > 2)
                        {
                            lvRegListBox.SelectedItems[0].SubItems[1].Text = valueName.ValueData;
                            if (lvRegListBox.SelectedItems[0].SubItems[2].Text.Length == 0)
                            {
                                lvRegListBox.SelectedItems[0].SubItems[2].Text = "Geändert";
                            }
                        }
                        else
                        {
                            lvRegListBox.SelectedItems[0].Text = valueName.ValueData;
                            if (lvRegListBox.SelectedItems[0].SubItems[1].Text.Length == 0)
                            {
                                lvRegListBox.SelectedItems[0].SubItems[1].Text = "Geändert";
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Forwards changes between the assigned and unassigned lists, with the two-list control as
        /// sender.
        /// </summary>
        private void twoListView_SelectedChanged(object sender, EventArgs e)
        {
            ctwoListView twoListView = (ctwoListView)sender;
            if (TwoListViewChange != null)
            {
                TwoListViewChange(twoListView, e);
            }
        }

        private void CheckGroupBoxChanged(object sender, EventArgs e)
        {
            // Löschboxen können nur aktiviert werden, wenn der Wert existiert
            cCheckGroupBox chkGroup = (cCheckGroupBox)sender;
            rswTippDB.TipNumber tipNumber = (rswTippDB.TipNumber)chkGroup.Tag;
            if (tipNumber.tipData.InputTyp == (int)Eingabetyp.delKey)
            {
                // A delete-only box whose key no longer exists is switched back off and the user
                // is told why. GroupBoxActivatedChange is still raised afterwards in every case.
                if (!tipNumber.tipData.TipStatus[tipNumber.panelNr].KeyExist && chkGroup.IsActive == true)
                {
                    chkGroup.SetChecked = false;
                    MessageBox.Show("Dieser Eintrag ist nur zum löschen von vorhandenen Werten vorhanden. Der Wert ist nicht mehr Vorhanden, weshalb diese Box nicht mehr aktiviert werden kann.");
                }
            }

            if (GroupBoxActivatedChange != null)
            {
                GroupBoxActivatedChange(chkGroup, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds a box caption from two parts: the action text, which depends on the input type
        /// and on whether the text is for the active state, and a bracket with the rights and
        /// existence flags. For example, an active delete box on an existing, read-only key reads
        /// "Eintrag vorhanden [Rechte: Lesen / Gesetzt: Ja]".
        /// </summary>
        private String GetStatusText(bool keyExist, bool keyRights, bool aktiveText, int inputTyp)
        {
            StringBuilder sbGetText = new StringBuilder(100);
            if (inputTyp == (int)Eingabetyp.delKey)
            {
                if (aktiveText)
                {
                    sbGetText.Append("Eintrag vorhanden ");
                }
                else
                {
                    sbGetText.Append("Eintrag nicht vorhanden ");
                }
            }
            else
            {
                if (aktiveText)
                {
                    sbGetText.Append("Einstellung speichern ");
                }
                else
                {
                    sbGetText.Append("Einstellung nicht aktiv ");
                }
            }
            if (keyRights)
            {
                sbGetText.Append("[Rechte: Ändern / ");
            }
            else
            {
                sbGetText.Append("[Rechte: Lesen / ");
            }
            if (keyExist)
            {
                sbGetText.Append("Gesetzt: Ja]");
            }
            else
            {
                sbGetText.Append("Gesetzt: Nein]");
            }

            return sbGetText.ToString();
        }
        #endregion
    }
}
