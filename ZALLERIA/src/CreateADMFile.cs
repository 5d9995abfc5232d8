/*
 * Writes a Windows policy template (ADM) file from a dictionary of registry tips. SaveADMFile
 * checks activation and asks for a target path. It then splits each tip's registry rows into a
 * USER class (HKCU rows) and a MACHINE class (HKLM rows) and writes both as nested CATEGORY and
 * POLICY blocks through ADM_SaveValue. While those classes are written, SetHelpText and SetBS
 * collect help texts and supported-system texts into two dictionaries, which go out as the
 * [Strings] section only after both classes, so that order must be kept. Indentation is shared
 * state: a StringBuilder that the writing methods grow or shrink by three spaces per nesting
 * level.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Reflection;
using Divelements.SandGrid;
using welteMex;
using rswDatabase;

namespace ZALLERIA
{
    /// <summary>
    /// One instance is meant for one export. The help-text and system dictionaries are filled while
    /// writing and are not cleared, so a second SaveADMFile call on the same instance writes the
    /// earlier entries into [Strings] again.
    /// </summary>
    public class CreateADMFile
    {

        #region Private Felder

        /// <summary>
        /// Holds the sanitized name from the constructor until the user picks a path in the save
        /// dialog, which then replaces it.
        /// </summary>
        private string admFileName;
        /// <summary>
        /// Current indentation, three spaces per open CATEGORY, POLICY, PART, ITEMLIST or #if
        /// level. Append("   ") opens a level and Remove(0, 3) closes one; Remove throws
        /// ArgumentOutOfRangeException if fewer than three spaces are left.
        /// </summary>
        private StringBuilder space = new StringBuilder("");
        /// <summary>
        /// Help texts keyed by tip ID, filled by SetHelpText and written as
        /// DESCRIPTION_HELP_&lt;id&gt; lines in [Strings].
        /// </summary>
        private Dictionary<Int64, string> description = new Dictionary<long, string>();
        /// <summary>
        /// Supported-system texts keyed by the integer value of a BSSysteme.BSOptions combination,
        /// filled by SetBS and written as SUPPORTED_OS_&lt;key&gt; lines; key 0 is used for
        /// Allgemein.
        /// </summary>
        private Dictionary<int, string> system = new Dictionary<int, string>();

        #endregion

        #region Private Funktionen

        #endregion

        #region Public Functionen

        /// <summary>
        /// Strips every character in the bracket class (backslash, slash, colon, wildcards, both
        /// quote kinds, angle and square brackets, parentheses and ,;#&amp;$!) so the name can
        /// serve as the save dialog's default file name. For example, "My Tips (v2)" becomes "My
        /// Tips v2"; spaces and dots are kept.
        /// </summary>
        public CreateADMFile(string admFileName)
        {
            this.admFileName = Regex.Replace(admFileName, @"[\\/:*?""<>',();#&$!\[\]]", string.Empty);
        }

        /// <summary>
        /// Returns false without writing anything when the license dialog or the save dialog is not
        /// confirmed with OK. Otherwise it writes the file, replacing an existing one, and returns
        /// true. Only the values of tipCol are used, never its keys.
        /// </summary>
        public Boolean SaveADMFile(Dictionary<long, TipList_ADM> tipCol)
        {
            StreamWriter sw;
            Tip_ListADM db;
            String groupNameOld = string.Empty; ;


            // When not activated, the license dialog must be confirmed; it receives the number of
            // tips to be exported.
            if (MyVars.RegSet.Activated == false)
            {
                DialogResult myDialogResult = DialogResult.None;
                frmLicense dlgLicense = new frmLicense(tipCol.Count);
                myDialogResult = dlgLicense.ShowDialog();
                if (System.Windows.Forms.DialogResult.OK != myDialogResult)
                {
                    return false;
                }

            }
            SaveFileDialog savefeledb = new SaveFileDialog();
            savefeledb.Filter = "ADM-File (*.ADM)|*.ADM";
            savefeledb.FileName = admFileName;
            // A cancelled dialog ends the export here; on OK the full chosen path replaces the
            // default name.
            if (savefeledb.ShowDialog() == DialogResult.OK)
            {
                admFileName = savefeledb.FileName;
            }
            else
            {
                return false;
            }

            // Each tip is copied into up to two entries with the same header data, one holding
            // only its HKLM rows and one only its HKCU rows. Rows with any other RootKey are
            // dropped, and a copy without rows is not added. So a tip with both kinds of rows
            // appears in both classes, and a tip with neither appears in none.
            db = new Tip_ListADM();
            foreach (KeyValuePair<long, TipList_ADM> item in tipCol)
            {
                TipList_ADM eintragUsr = new TipList_ADM();
                TipList_ADM eintragMac = new TipList_ADM();
                eintragUsr.Header = item.Value.Header;
                eintragUsr.Description = item.Value.Description;
                eintragUsr.TipID = item.Value.TipID;
                eintragUsr.Systeme = item.Value.Systeme;
                eintragUsr.GroupName = item.Value.GroupName;
                eintragMac.Header = item.Value.Header;
                eintragMac.Description = item.Value.Description;
                eintragMac.TipID = item.Value.TipID;
                eintragMac.Systeme = item.Value.Systeme;
                eintragMac.GroupName = item.Value.GroupName;

                foreach (TipList_DataADM subItem in item.Value.TipListData)
                {
                    if (subItem.RootKey == "HKLM")
                    {
                        eintragMac.addTipListData(subItem);
                    }
                    if (subItem.RootKey == "HKCU")
                    {
                        eintragUsr.addTipListData(subItem);
                    }
                }
                if (eintragMac.TipListData.Count > 0)
                {
                    db.TipListMac.Add(eintragMac);
                }
                if (eintragUsr.TipListData.Count > 0)
                {
                    db.TipListUsr.Add(eintragUsr);
                }
            }


            // The false argument truncates an existing file at the chosen path instead of
            // appending to it.
            sw = new StreamWriter(admFileName, false, Encoding.Default);


            // Lines starting with ';' are comments in ADM syntax. This header names the generator
            // and the running assembly's version.
            sw.WriteLine(";Datei:           ADM-File für den MS Policy-Editor");
            sw.WriteLine(";Info:            ADM Datei erstellt mit dem Registry System Wizard.NET");
            sw.WriteLine(";Versionsnummer:  " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
            sw.WriteLine(";E-Mail:          info@registry-wizard.example");
            sw.WriteLine(";Copyright:       2000/2013 by Max Mustermann");
            sw.WriteLine("");



            // The USER class is written only if at least one tip has HKCU rows. Everything sits
            // inside one root category, and ADM_SaveValue opens a sub-category per group.
            if (db.TipListUsr.Count > 0)
            {

                sw.WriteLine("; ------ Anfang: Useranteil ------");

                sw.WriteLine("Class USER");
                sw.WriteLine("");
                sw.WriteLine("CATEGORY \"RSW-ADM-Datei\"");


                // Sorting keeps tips of the same group together, so each group is opened once. The
                // machine list below is sorted the same way.
                db.TipListUsr.Sort();
                // groupNameOld carries the previous tip's group so ADM_SaveValue can tell a new
                // group from a continuing one. It is empty for the first tip, which makes that
                // call open the first group.
                foreach (TipList_ADM item in db.TipListUsr)
                {
                    this.ADM_SaveValue(sw, item, groupNameOld);
                    groupNameOld = item.GroupName;
                }

                // Closes the last group category and then the root category at column 0. In the
                // default layout each ADM_SaveValue call ends one level in, so space holds three
                // spaces here.
                sw.WriteLine(string.Format("{0}END CATEGORY", space.ToString()));
                space.Remove(0, 3);
                sw.WriteLine("END CATEGORY");
                sw.WriteLine("");
                sw.WriteLine("; ------ Ende: Useranteil ------");
                sw.WriteLine("");
            }
            // Reset so the first machine tip opens its group afresh instead of being treated as a
            // continuation of the last user group.
            groupNameOld = string.Empty;
            if (db.TipListMac.Count > 0)
            {

                sw.WriteLine("; ------ Anfang: Machinenanteil ------");

                sw.WriteLine("Class MACHINE");
                sw.WriteLine("");
                sw.WriteLine("CATEGORY \"RSW-ADM-Datei\"");

                db.TipListMac.Sort();
                foreach (TipList_ADM item in db.TipListMac)
                {
                    this.ADM_SaveValue(sw, item, groupNameOld);
                    groupNameOld = item.GroupName;
                }

                sw.WriteLine(string.Format("{0}END CATEGORY", space.ToString()));
                space.Remove(0, 3);
                sw.WriteLine("END CATEGORY");
                sw.WriteLine("");
                sw.WriteLine("; ------ Ende: Machinenanteil ------");
                sw.WriteLine("");
            }



            // Used languages (Not necessary for poledit.exe)

            if (!MyVars.PoleditADM)
            {
                // Written last because the DESCRIPTION_HELP and SUPPORTED_OS references used in
                // both classes are collected during the loops above. In poledit mode neither kind
                // of reference is written, so the section is skipped.
                sw.WriteLine("[Strings]");
                foreach (KeyValuePair<Int64, String> item in description)
                {
                    // For example, tip ID 42 with help text Hides drives gives
                    // DESCRIPTION_HELP_42="Hides drives". Quotes were already stripped by
                    // ConvertString, so the value cannot end the quoted string early.
                    sw.WriteLine(string.Format("DESCRIPTION_HELP_{0}=\"{1}\"", item.Key.ToString(), item.Value));
                }

                foreach (KeyValuePair<int, String> item in system)
                {
                    sw.WriteLine(string.Format("SUPPORTED_OS_{0}=\"Systeme: {1}\"", item.Key.ToString(), item.Value));
                }

            }

            // Closing flushes the writer; nothing is flushed before this point.
            sw.Close();

            return true;
        }

        /// <summary>
        /// Writes one tip. It opens or switches the group category as needed, writes a comment line
        /// with ID and header, then writes one POLICY per registry row with its KEYNAME, a part
        /// chosen by the row's input type and the help reference. Trace for the first tip of a
        /// class in the default layout (ADMTipHeaderAsGroup off): space goes from 0 to 3 on entry,
        /// the group CATEGORY is written at 3 and space grows to 6, POLICY at 6, KEYNAME at 9, END
        /// POLICY back at 6, and the final Remove leaves 3 for the next call.
        /// </summary>
        private void ADM_SaveValue(StreamWriter sw, TipList_ADM dbtip, String groupNameOld)
        {
            sw.WriteLine("");
            space.Append("   ");

            // An empty groupNameOld marks the first tip of a class, so the group category is only
            // opened, with nothing to close.
            if (groupNameOld.Length == 0)
            {
                sw.WriteLine(string.Format("{0}CATEGORY \"{1}\"", space.ToString(), this.ConvertString(dbtip.GroupName)));
                space.Append("   ");
                sw.WriteLine("");
            }

            // A group change closes the previous group one level out and opens the new one at that
            // same level. Equal names simply continue inside the open group.
            if (groupNameOld.Length > 0 && groupNameOld != dbtip.GroupName)
            {
                space.Remove(0, 3);
                sw.WriteLine(string.Format("{0}END CATEGORY", space.ToString()));
                sw.WriteLine(string.Format("{0}CATEGORY \"{1}\"", space.ToString(), this.ConvertString(dbtip.GroupName)));
                space.Append("   ");
                sw.WriteLine("");
            }
            // The leading ';' makes this an ADM comment, so the ID and header are there only for
            // readers of the file.
            sw.WriteLine(string.Format("{0};[{1}] - {2}", space.ToString(), dbtip.TipID, this.ConvertString(dbtip.Header)));
            // With this option on, each tip gets its own CATEGORY named after its header, and
            // POLICY names come from the rows. That category is closed after the row loop.
            if (MyVars.ADMTipHeaderAsGroup)
            {
                sw.WriteLine(string.Format("{0}CATEGORY \"{1}\"", space.ToString(), this.ConvertString(dbtip.Header)));
                space.Append("   ");
            }
            for (int i = 0; i < dbtip.TipListData.Count; i++)
            {


                // A non-empty VersionDescrition wraps this row's POLICY in its own category, which
                // is closed right after END POLICY below.
                if (dbtip.TipListData[i].VersionDescrition.Length > 0)
                {
                    sw.WriteLine(string.Format("{0}CATEGORY \"{1}\"", space.ToString(), this.ConvertString(dbtip.TipListData[i].VersionDescrition)));
                    space.Append("   ");

                }

                // With header categories, the policy takes the row's display name, falling back to
                // ValueName. Otherwise a single-row tip uses its header alone, and rows of a
                // multi-row tip are told apart. For example, header Explorer with rows NoRun and
                // NoDrives gives POLICY "Explorer: NoRun" and POLICY "Explorer: NoDrives".
                if (MyVars.ADMTipHeaderAsGroup)
                {
                    if (dbtip.TipListData[i].Show_ValueName.Length > 0)
                    {
                        sw.WriteLine(string.Format("{0}POLICY \"{1}\"", space.ToString(), ConvertString(dbtip.TipListData[i].Show_ValueName)));
                    }
                    else
                    {
                        sw.WriteLine(string.Format("{0}POLICY \"{1}\"", space.ToString(), ConvertString(dbtip.TipListData[i].ValueName)));
                    }
                    space.Append("   ");
                }
                else
                {
                    if (dbtip.TipListData.Count == 1)
                    {
                        sw.WriteLine(string.Format("{0}POLICY \"{1}\"", space.ToString(), ConvertString(dbtip.Header)));

                    }
                    else
                    {
                        sw.WriteLine(string.Format("{0}POLICY \"{1}: {2}\"", space.ToString(), ConvertString(dbtip.Header), ConvertString(dbtip.TipListData[i].ValueName)));
                    }
                }

                // Indents the policy body. KEYNAME is the registry path below the class's hive and
                // is written as stored, without quote stripping.
                space.Append("   ");
                sw.WriteLine(string.Format("{0}KEYNAME \"{1}\"", space.ToString(), dbtip.TipListData[i].Pfad));

                // Input types are ints compared with the Eingabetyp members. A type that matches
                // no case writes no part, so the policy then holds only KEYNAME and the help
                // reference.
                switch (dbtip.TipListData[i].InputTyp)
                {
                    // Yes-No
                    case (int)Eingabetyp.YesNo:
                        {
                            // SUPPORTED lines are only written outside poledit mode, because their
                            // !! references resolve through the [Strings] section, which exists
                            // only then.
                            if (!MyVars.PoleditADM) { SetBS(sw, dbtip.Systeme); }

                            sw.WriteLine(string.Format("{0}VALUENAME \"{1}\"", space.ToString(), dbtip.TipListData[i].ValueName));
                            // For a value type other than REG_SZ or REG_DWORD all three stay
                            // empty, which yields ValueON "" and ValueOFF "".
                            string sMax = string.Empty;
                            string sMin = string.Empty;
                            string NUMERIC = string.Empty;
                            // Value type 1 writes the on/off values as quoted strings. Type 4
                            // writes them as decimal NUMERIC. Delete markers are not parsed and
                            // become DELETE below.
                            switch (dbtip.TipListData[i].ValueTyp)
                            {
                                case DB_RegValueTyps.REG_SZ:
                                    sMax = ConvertString(dbtip.TipListData[i].Max);
                                    sMin = ConvertString(dbtip.TipListData[i].Min);
                                    NUMERIC = string.Empty;
                                    break;
                                case DB_RegValueTyps.REG_DWORD:
                                    if (dbtip.TipListData[i].Max != @"[RSW:delword]" && dbtip.TipListData[i].Max != @"[RSW:delkey]")
                                    {
                                        // Convert.ToInt64 normalizes the stored text, so "01"
                                        // becomes "1". Text that is not a number throws
                                        // FormatException and ends the export.
                                        sMax = Convert.ToInt64(dbtip.TipListData[i].Max).ToString();
                                    }
                                    if (dbtip.TipListData[i].Min != @"[RSW:delword]" && dbtip.TipListData[i].Min != @"[RSW:delkey]")
                                    {
                                        sMin = Convert.ToInt64(dbtip.TipListData[i].Min).ToString();
                                    }
                                    NUMERIC = "NUMERIC ";
                                    break;
                            }

                            // A delete marker in Max or Min turns that state into DELETE. For
                            // example, a REG_DWORD row with Max "1" and Min "[RSW:delword]" gives
                            // ValueON NUMERIC "1" and ValueOFF DELETE.
                            if (dbtip.TipListData[i].Max == @"[RSW:delword]" || dbtip.TipListData[i].Max == @"[RSW:delkey]")
                            {
                                sw.WriteLine(string.Format("{0}ValueON DELETE", space.ToString()));
                            }
                            else
                            {
                                sw.WriteLine(string.Format("{0}ValueON {1}\"{2}\"", space.ToString(), NUMERIC, sMax));
                            }
                            if (dbtip.TipListData[i].Min == @"[RSW:delword]" || dbtip.TipListData[i].Min == @"[RSW:delkey]")
                            {
                                sw.WriteLine(string.Format("{0}ValueOFF DELETE", space.ToString()));
                            }
                            else
                            {
                                sw.WriteLine(string.Format("{0}ValueOFF {1}\"{2}\"", space.ToString(), NUMERIC, sMin));
                            }
                            break;
                        }

                    // Text / EXPANDABLETEXT
                    case (int)Eingabetyp.TextBox:
                    case (int)Eingabetyp.DriveBox:
                        {
                            if (!MyVars.PoleditADM) { SetBS(sw, dbtip.Systeme); }

                            // For the TextBox and DriveBox rows that reach this case the condition
                            // holds, so the part is written for both.
                            if (dbtip.TipListData[i].InputTyp == (int)Eingabetyp.YesNo | dbtip.TipListData[i].InputTyp == (int)Eingabetyp.TextBox | dbtip.TipListData[i].InputTyp == (int)Eingabetyp.DriveBox | dbtip.TipListData[i].InputTyp == (int)Eingabetyp.ColorBox)
                            {
                                if (MyVars.PoleditADM)
                                {
                                    sw.WriteLine(string.Format("{0}ValueON ", space.ToString()));
                                    sw.WriteLine(string.Format("{0}ValueOff ", space.ToString()));
                                }

                                // DriveBox rows get the label "Pfad:" and TextBox rows get
                                // "Text:". The VALUENAME inside the part is one level deeper, and
                                // that level is removed before END PART.
                                if (dbtip.TipListData[i].InputTyp == (int)Eingabetyp.DriveBox)
                                {
                                    sw.WriteLine(string.Format("{0}PART \"Pfad:\" EDITTEXT", space.ToString()));
                                }
                                else
                                {
                                    sw.WriteLine(string.Format("{0}PART \"Text:\" EDITTEXT", space.ToString()));

                                }
                                space.Append("   ");
                                sw.WriteLine(string.Format("{0}VALUENAME \"{1}\"", space.ToString(), dbtip.TipListData[i].ValueName));

                                // Only type 2 reaches this in this case, so text fields are
                                // REQUIRED, while path fields (type 6) are not. EXPANDABLETEXT
                                // (a REG_EXPAND_SZ value) follows the row's value type 2 and is
                                // guarded for template version 2 and later.
                                if (dbtip.TipListData[i].InputTyp == (int)Eingabetyp.TextBox | dbtip.TipListData[i].InputTyp == (int)Eingabetyp.ColorBox)
                                {
                                    sw.WriteLine(string.Format("{0}REQUIRED", space.ToString()));
                                }
                                if (dbtip.TipListData[i].ValueTyp == DB_RegValueTyps.REG_EXPAND_SZ)
                                {
                                    sw.WriteLine(string.Format("{0}#if VERSION >= 2", space.ToString()));
                                    space.Append("   ");
                                    sw.WriteLine(string.Format("{0}EXPANDABLETEXT", space.ToString()));
                                    space.Remove(0, 3);
                                    sw.WriteLine(string.Format("{0}#endif", space.ToString()));
                                }

                                space.Remove(0, 3);
                                sw.WriteLine(string.Format("{0}END PART", space.ToString()));

                            }

                            break;
                        }

                    // Numeric
                    case (int)Eingabetyp.NumberBox:
                        {
                            if (!MyVars.PoleditADM) { SetBS(sw, dbtip.Systeme); }
                            // The part label is the display name if one exists, otherwise the
                            // registry value name. Quotes are stripped from the label only.
                            if (dbtip.TipListData[i].Show_ValueName.Length > 0)
                            {
                                sw.WriteLine(string.Format("{0}PART \"{1}\" NUMERIC REQUIRED", space.ToString(), ConvertString(dbtip.TipListData[i].Show_ValueName)));
                            }
                            else
                            {
                                sw.WriteLine(string.Format("{0}PART \"{1}\" NUMERIC REQUIRED", space.ToString(), ConvertString(dbtip.TipListData[i].ValueName)));
                            }
                            space.Append("   ");
                            // Min, Max and ValueName are written as stored, with none of the
                            // number parsing the Yes/No case applies.
                            sw.WriteLine(string.Format("{0}Min {1}", space.ToString(), dbtip.TipListData[i].Min));
                            sw.WriteLine(string.Format("{0}Max {1}", space.ToString(), dbtip.TipListData[i].Max));
                            sw.WriteLine(string.Format("{0}ValueName \"{1}\"", space.ToString(), dbtip.TipListData[i].ValueName));
                            // Delete markers are not numbers, so they are kept out of Default just
                            // like an empty value.
                            if (dbtip.TipListData[i].DefaultValue.Length > 0 && dbtip.TipListData[i].DefaultValue != @"[RSW:delkey]" && dbtip.TipListData[i].DefaultValue != @"[RSW:delword]")
                            {
                                sw.WriteLine(string.Format("{0}Default {1}", space.ToString(), dbtip.TipListData[i].DefaultValue));
                            }

                            // TXTCONVERT makes the policy store the number as a string value,
                            // matching a REG_SZ row.
                            if (dbtip.TipListData[i].ValueTyp == DB_RegValueTyps.REG_SZ)
                            {
                                sw.WriteLine(string.Format("{0}TXTCONVERT", space.ToString()));
                            }
                            space.Remove(0, 3);
                            sw.WriteLine(string.Format("{0}END PART", space.ToString()));
                            break;
                        }

                    // Multi-Choice
                    case (int)Eingabetyp.ComboBox:
                    case (int)Eingabetyp.RadioButtonBox:
                        {
                            if (!MyVars.PoleditADM) { SetBS(sw, dbtip.Systeme); }

                            // Combo boxes and radio-button rows both become a DROPDOWNLIST. The
                            // ITEMLIST sits two levels inside the part, and each level is removed
                            // before END ITEMLIST and END PART.
                            sw.WriteLine(string.Format("{0}PART \"Auswahl:\" DROPDOWNLIST", space.ToString()));
                            space.Append("   ");
                            sw.WriteLine(string.Format("{0}ValueName \"{1}\"", space.ToString(), dbtip.TipListData[i].ValueName));
                            sw.WriteLine(string.Format("{0}REQUIRED", space.ToString()));
                            sw.WriteLine(string.Format("{0}ITEMLIST", space.ToString()));
                            space.Append("   ");
                            // If the option of "Anzeigename" entered have been used it now divided in source "#" and write.
                            string[] sName = dbtip.TipListData[i].Show_Entry.Split('#');
                            // Display names and stored values are paired by position, and the
                            // display list sets the count. For example, under REG_DWORD,
                            // Show_Entry "Aus#An" and Entry "0#1" give NAME "Aus" VALUE NUMERIC
                            // "0", then NAME "An" VALUE NUMERIC "1". Fewer Entry pieces than
                            // display pieces throws IndexOutOfRangeException.
                            string[] sValue = dbtip.TipListData[i].Entry.Split('#');
                            int o;
                            for (o = 0; o < sName.Length; o++)
                            {
                                sw.WriteLine(string.Format("{0}NAME \"{1}\"", space.ToString(), ConvertString(sName[o])));
                                // REG_SZ values are written without quote stripping. Any value
                                // type other than REG_SZ and REG_DWORD gets NAME lines only.
                                if (dbtip.TipListData[i].ValueTyp == DB_RegValueTyps.REG_SZ)
                                {
                                    sw.WriteLine(string.Format("{0}VALUE \"{1}\"", space.ToString(), sValue[o]));
                                }
                                if (dbtip.TipListData[i].ValueTyp == DB_RegValueTyps.REG_DWORD)
                                {
                                    sw.WriteLine(string.Format("{0}VALUE NUMERIC \"{1}\"", space.ToString(), Convert.ToInt64(sValue[o]).ToString()));
                                }

                            }

                            space.Remove(0, 3);
                            sw.WriteLine(string.Format("{0}END ITEMLIST", space.ToString()));
                            space.Remove(0, 3);
                            sw.WriteLine(string.Format("{0}END PART", space.ToString()));
                            break;
                        }

                    // TEXTLIST
                    case (int)Eingabetyp.colDetailList:
                        {
                            // Only the row carrying the [RSW:VALUELIST] marker gets a LISTBOX
                            // ADDITIVE part, labelled with its display name. Other rows of this
                            // type get just KEYNAME and the help reference.
                            if (dbtip.TipListData[i].ValueName == "[RSW:VALUELIST]")
                            {
                                if (!MyVars.PoleditADM) { SetBS(sw, dbtip.Systeme); }
                                sw.WriteLine(string.Format("{0}PART \"{1}\" LISTBOX ADDITIVE", space.ToString(), dbtip.TipListData[i].Show_ValueName));
                                sw.WriteLine(string.Format("{0}END PART", space.ToString()));
                            }
                            break;
                        }

                }
                // Every row of a tip passes the tip's Description and TipID, so all policies of
                // one tip share one help entry.
                this.SetHelpText(sw, dbtip.Description, dbtip.TipID);
                // Undoes the body indent added before KEYNAME, which puts END POLICY at its
                // POLICY's level in the default layout.
                space.Remove(0, 3);
                sw.WriteLine(string.Format("{0}END POLICY", space.ToString()));

                // Closes the per-row version category, restoring the level the row started at.
                if (dbtip.TipListData[i].VersionDescrition.Length > 0)
                {
                    space.Remove(0, 3);
                    sw.WriteLine(string.Format("{0}END CATEGORY", space.ToString()));

                }

                

            }
            // Balances the Append made on entry to this method.
            space.Remove(0, 3);

            // Closes the per-tip header category opened before the row loop.
            if (MyVars.ADMTipHeaderAsGroup)
            {
                sw.WriteLine(string.Format("{0}END CATEGORY", space.ToString()));
                space.Remove(0, 3);
            }

        }

        /// <summary>
        /// Names and texts placed between double quotes in the file pass through here, so both
        /// quote kinds are removed rather than escaped. For example, It's "on" becomes Its on.
        /// </summary>
        private string ConvertString(string text)
        {

            text = text.Replace(@"'", "");
            text = text.Replace(@"""", "");
            return text;
        }

        /// <summary>
        /// Writes a SUPPORTED reference for a tip's system flags inside #if version &gt;= 4, with
        /// the inner line one level deeper. It records the reference's text for [Strings] once per
        /// distinct flag value. Allgemein maps to key 0 with a fixed text; any other value uses its
        /// integer as key and a comma-separated list of the texts BSSysteme.Description returns for
        /// each flag name.
        /// </summary>
        private void SetBS(StreamWriter sw, BSSysteme.BSOptions bs)
        {

            sw.WriteLine(string.Format("{0}#if version >= 4", space.ToString()));
            space.Append("   ");

            if (bs == BSSysteme.BSOptions.Allgemein)
            {
                sw.WriteLine(string.Format("{0}SUPPORTED !!SUPPORTED_OS_0", space.ToString()));

                if (!system.ContainsKey(0)) { system.Add(0, "Alle Windows Betriebssysteme"); }
            }
            else
            {
                BSSysteme x = new BSSysteme();
                sw.WriteLine(string.Format("{0}SUPPORTED !!SUPPORTED_OS_{1}", space.ToString(), (int)bs));
                StringBuilder sbSystems = new StringBuilder(string.Empty);
                // The system list is built from every enum flag contained in the value. The
                // zero-valued member Allgemein would always match here, and BS_All is no single
                // system, so both are left out.
                foreach (BSSysteme.BSOptions bSOption in Enum.GetValues(typeof(BSSysteme.BSOptions)))
                {
                    if (bSOption != BSSysteme.BSOptions.Allgemein && bSOption != BSSysteme.BSOptions.BS_All && (bs & bSOption) == bSOption)
                    {
                        if (sbSystems.Length > 0)
                        {
                            sbSystems.Append(", ");
                        }
                        sbSystems.Append(x.Description(bSOption.ToString()));
                    }
                }
                // The key is the whole combination, so tips with the same set of flags share one
                // SUPPORTED_OS entry, and each different set gets its own.
                if (!system.ContainsKey((int)bs))
                {
                    system.Add((int)bs, sbSystems.ToString());
                }
            }

            space.Remove(0, 3);
            sw.WriteLine(string.Format("{0}#endif", space.ToString()));
        }

        /// <summary>
        /// In poledit mode the help text is written inline as TEXT parts. Otherwise it is
        /// referenced by tip ID and collected for [Strings], with CRLF turned into a literal \n so
        /// it fits on one line. Only the first text per ID is kept. Like every quoted string, it
        /// goes through ConvertString first.
        /// </summary>
        private void SetHelpText(StreamWriter sw, String helpText, Int64 helpTextID)
        {
            // Quotes are stripped before either branch, so both the inline TEXT parts and the
            // [Strings] value stay inside their double quotes.
            helpText = this.ConvertString(helpText);
            if (MyVars.PoleditADM)
            {
                // In poledit mode the text is cut into TEXT parts of at most 78 characters, each
                // broken at the last space in its chunk.
                int length = 78;

                // An empty text still makes one pass and writes one empty TEXT part, since i = 0
                // satisfies i <= 0.
                for (int i = 0; i <= helpText.Length; i = i + length)
                {

                    string text;

                    if (helpText.Length >= (i + length))
                    {
                        text = helpText.Substring(i, length);
                        // A chunk with no space is written whole, 78 characters long. Otherwise
                        // the text is cut at the last space, and that space is written in neither
                        // chunk.
                        int lenght1 = text.LastIndexOf(" ");
                        if (lenght1 > -1 && lenght1 < length)
                        {
                            text = text.Substring(0, lenght1);
                            // Trace for a 100-character text whose last space in the first chunk
                            // is at index 70: the first pass writes characters 0 to 69 and sets i
                            // to 0 - 78 + 70 + 1 = -7. The loop step turns that into 71, just
                            // after the space. The next pass has fewer than 78 characters left and
                            // writes characters 71 to 99.
                            i = i - length + lenght1 + 1;
                        }

                    }
                    else
                    {
                        text = helpText.Substring(i, helpText.Length - i);
                    }
                    // Each chunk becomes a one-line PART ... TEXT END PART. Line breaks inside the
                    // text are not converted in this mode.
                    sw.WriteLine(string.Format("{0}PART \"{1}\" TEXT END PART", space.ToString(), text));
                    

                }
            }
            else
            {
                // Only a reference goes into the policy. The text itself is written to [Strings]
                // when SaveADMFile finishes, and a given tip ID always produces the same reference
                // name.
                sw.WriteLine(string.Format("{0}EXPLAIN !!DESCRIPTION_HELP_{1}", space.ToString(), helpTextID.ToString()));
                helpText = helpText.Replace("\r\n", @"\n");
                if (!description.ContainsKey(helpTextID))
                {
                    description.Add(helpTextID, helpText);
                }
            }



        }

        #endregion
    }

}
