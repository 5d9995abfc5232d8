/*
 * Reads registry entries described by a tip into a new DB_TipStatus and writes or deletes them
 * again. Each Read method configures a fresh SybeTo instance with hive, path (after GetRegPfad
 * substitution) and value name. It then tests key existence and FullControl rights, fills the
 * status with old and new value, data type and optionally sub-key and value lists, and files it
 * under the panel index with addTipStatus. ConvertValueData turns raw data into display text,
 * ReadSubKey walks nested keys, and Check_DatenTyp reconciles a stored type with the expected one.
 * WriteRegTip maps edited text back into typed data, with the shared valueData field carrying
 * values between these steps.
 */
using System;
using System.Collections.Generic;


namespace ZALLERIA
{
    class RegTool
    {
        /// <summary>
        /// Scratch slot reused by the read methods for the raw result of GetValue and by
        /// WriteRegTip for the typed data handed to SetValue.
        /// </summary>
        private object valueData;

        #region ReadRegTip()
        /// <summary>
        /// Turns raw registry data into one display string. The marker text passes through
        /// unchanged, byte arrays become hex text separated by spaces via ByteArrayToHexString,
        /// string arrays are joined by newline, and anything else uses ToString.
        /// </summary>
        private string ConvertValueData(object valueData)
        {
            // The marker text is what the read methods test for to detect a missing value, so it
            // is returned as is rather than converted.
            if (valueData == "(value not set)")
            {
                return "(value not set)";
            }
            else if (valueData is byte[])
            {
                sybeTo.SybeTo rr = new sybeTo.SybeTo();
                valueData = rr.ByteArrayToHexString((byte[])valueData, " ");
                return valueData.ToString();
            }
            else if (valueData is string[])
            {
                // The first entry is taken without a separator, so the result has no leading
                // newline. An empty array yields an empty string, and ["a","b"] yields "a\nb".
                // WriteRegTip reverses this with Split('\n') for REG_MULTI_SZ.
                string text = string.Empty;
                string[] entries = (string[])valueData;
                foreach (string entry in entries)
                {
                    if (text.Length > 0)
                        text += "\n" + entry;
                    else
                        text = entry;
                }
                return text;
            }
            else
            {
                // Plain strings and numbers fall through here; a boxed integer becomes decimal
                // text, the form Convert.ToInt32 in WriteRegTip parses back.
                return valueData.ToString();
            }
        }

        /// <summary>
        /// Liest die Werte vom Registry im tipStatus ein
        /// </summary>
        /// <param name="tip">Positition in Array vom Tips</param>
        /// <param name="panel">Position in Array vom Panels</param>
        public void ReadRegTip(rswDatabase.DB_Tip dbTip, int tip, int panel)
        {

            // SetPrivileges runs before any access. Hive, substituted path and value name are then
            // set, and RegFullPfad and RegPfad are copied into the status once SubKey and ValueKey
            // hold this tip's location.
            sybeTo.SybeTo rr;
            // A new status per call; it is attached to the tip only at the end, so each outcome
            // branch below stores exactly one status.
            rswDatabase.DB_TipStatus ts = new rswDatabase.DB_TipStatus();

            // Registry initialisieren
            rr = new sybeTo.SybeTo();
            rr.SetPrivileges();
            rr.RootRegistryKey = rr.GetRootTyp(dbTip.TipData[tip].RootKey);    // Hive angeben
            // The substituted path is kept in the status so Check_DatenTyp, DeleteRegTip and later
            // reads address the same key.
            ts.Pfad = GetRegPfad(dbTip.TipData[tip].Pfad, dbTip.ActiveReplaceString);
            rr.SubKey = ts.Pfad;    // Pfad zum Wert
            rr.ValueKey = dbTip.TipData[tip].ValueName;    // Name vom Wert
            ts.RegFullPath = rr.RegFullPfad;
            ts.RegPath = rr.RegPfad;

            //Schlüssel-Test
            if (rr.KeyExist() == true)
            {   // Schlüssel vorhanden

                // Three outcomes are recorded. With FullControl, the current value is loaded.
                // Without rights, editing is blocked: the default button is off and the new value
                // resets to Min. With no key, rights are assumed, the default button is on and the
                // new value starts at Min.
                ts.KeyExist = true;
                if (rr.KeyRights(System.Security.AccessControl.RegistryRights.FullControl) == true)
                {   // Rechte am Schlüssel
                    ts.KeyRights = true;
                    // The default button is enabled as soon as rights are confirmed; a failed type
                    // check below switches it off again.
                    dbTip.ActiveDefaultButton = true;
                    ts.DatenTyp = rr.GetDatenTyp();
                    valueData = rr.GetValue();
                    // On the marker the value counts as absent: KeyExist is cleared although the
                    // key itself exists. The type falls back to the one configured in TipData, so
                    // a later write uses the expected type.
                    if (valueData == "(value not set)")
                    {   // kein Wert vorhanden
                        ts.KeyExist = false;
                        ts.DatenTyp = dbTip.TipData[tip].ValueTyp;
                        ts.OldValue = string.Empty;
                    }
                    else
                    {
                        ts.OldValue = ConvertValueData(valueData);
                    }
                    // NewValue starts equal to OldValue so an unedited entry shows no change.
                    ts.NewValue = ts.OldValue;
                    // Check_DatenTyp needs DatenTyp already read. A false result means the user
                    // declined its dialog, so the tip is locked and reset to Min as if it had no
                    // access.
                    if (Check_DatenTyp(dbTip, tip, ts) == false)
                    {
                        ts.KeyExist = false;
                        ts.KeyRights = false;
                        dbTip.IsLocked = true;
                        ts.OldValue = string.Empty;
                        ts.NewValue = dbTip.TipData[tip].Min;
                        dbTip.ActiveDefaultButton = false;
                    }
                }
                else
                {
                    ts.KeyRights = false;
                    ts.OldValue = string.Empty;
                    ts.NewValue = dbTip.TipData[tip].Min;
                    dbTip.ActiveDefaultButton = false;
                }
            }
            else
            {    // kein Schlüssel vorhanden
                ts.KeyExist = false;
                ts.KeyRights = true;
                ts.OldValue = string.Empty;
                ts.NewValue = dbTip.TipData[tip].Min;
                dbTip.ActiveDefaultButton = true;
            }
            // Stores the status under the panel index given by the caller.
            dbTip.TipData[tip].addTipStatus(panel, ts);

        }
        #endregion

        #region ReadRegKontextmenu()

        /// <summary>
        /// Liest die Kontextmenu von Registry im tipStatus ein
        /// </summary>
        /// <param name="tip">Positition in Array vom Tips</param>
        /// <param name="panel">Position in Array vom Panels</param>
        public void ReadRegKontextmenu(rswDatabase.DB_Tip dbTip, int tip, int panel)
        {

            // Reads the key's default value (empty ValueKey) and, for each sub-key, its default
            // value plus its "command" and optional "ddeexec" children. Unlike ReadRegTip, it runs
            // no type check and leaves ActiveDefaultButton alone. A missing key stores a status
            // with only the path fields.
            sybeTo.SybeTo rr;
            rswDatabase.DB_TipStatus ts = new rswDatabase.DB_TipStatus();

            // Registry initialisieren
            rr = new sybeTo.SybeTo();
            rr.SetPrivileges();
            rr.RootRegistryKey = rr.GetRootTyp(dbTip.TipData[tip].RootKey);    // Hive angeben
            ts.Pfad = GetRegPfad(dbTip.TipData[tip].Pfad, dbTip.ActiveReplaceString);
            rr.SubKey = ts.Pfad;    // Pfad zum Wert
            rr.ValueKey = string.Empty;    // Name vom Wert
            ts.RegFullPath = rr.RegFullPfad;
            ts.RegPath = rr.RegPfad;

            //Schlüssel-Test
            if (rr.KeyExist() == true)
            {   // Schlüssel vorhanden

                ts.KeyExist = true;
                if (rr.KeyRights(System.Security.AccessControl.RegistryRights.FullControl) == true)
                {   // Rechte am Schlüssel
                    ts.KeyRights = true;
                    ts.DatenTyp = rr.GetDatenTyp();
                    valueData = rr.GetValue();
                    if (valueData == "(value not set)")
                    {   // kein Wert vorhanden
                        ts.KeyExist = false;
                        ts.DatenTyp = dbTip.TipData[tip].ValueTyp;
                        ts.OldValue = string.Empty;
                    }
                    else
                    {
                        ts.OldValue = ConvertValueData(valueData);
                    }
                    ts.NewValue = ts.OldValue;

                }
                // Sub-keys are enumerated whether or not the FullControl test passed; at this
                // point the instance still points at the main path.
                string[] allKeys = rr.GetAllSubKeys();

                foreach (string k in allKeys)
                {
                    rswDatabase.DB_KeyList kl = new rswDatabase.DB_KeyList();
                    kl.KeyName = k;
                    // SubKey is redirected to each child before reading its default value.
                    // ReadSubKey appends to the current SubKey, so this assignment decides where
                    // "command" is looked for.
                    rr.SubKey = ts.Pfad + "\\" + kl.KeyName; 
                    rr.ValueKey = string.Empty;
                    if (rr.KeyExist() == true)
                    {
                        rswDatabase.DB_ValueList cvl = new rswDatabase.DB_ValueList();
                        cvl.ValueName = string.Empty;
                        
                        if (rr.KeyExist() == true)
                        {
                            cvl.DatenTyp = rr.GetDatenTyp();
                            valueData = rr.GetValue();
                            cvl.ValueData = ConvertValueData(valueData);
                        }
                        kl.addValueList(cvl);
                    }

                    // ReadSubKey leaves rr.SubKey pointing at the command path. A child without a
                    // command key is flagged with KeyError.
                    rswDatabase.DB_KeyList kcmd = ReadSubKey(rr, "command", false);
                    if (kcmd != null)
                        kl.addKeyList(kcmd);
                    else
                        kl.KeyError = true;

                    // Reset needed because the previous ReadSubKey call left SubKey at
                    // ...\command; without it, ddeexec would be searched below command.
                    rr.SubKey = ts.Pfad + "\\" + kl.KeyName;
                    // With readTree true, ddeexec and all keys nested under it are read
                    // recursively; its absence is not an error.
                    rswDatabase.DB_KeyList kddeexec = ReadSubKey(rr, "ddeexec", true);
                    if (kddeexec != null)
                        kl.addKeyList(kddeexec);

                    ts.addKeyList(kl);
                   
                }

            }

            dbTip.TipData[tip].addTipStatus(panel, ts);

        }
        #endregion

        #region ReadRegValues()
        /// <summary>
        /// Liest die Werte vom Registry im tipStatus ein
        /// </summary>
        /// <param name="tip">Positition in Array vom Tips</param>
        /// <param name="panel">Position in Array vom Panels</param>
        public void ReadRegValues(rswDatabase.DB_Tip dbTip, int tip, int panel)
        {

            // Lists every value of the key with name, type and data from GetAllSubValues, and also
            // reads the default value into OldValue and NewValue when FullControl is granted.
            // Unlike ReadRegTip, a marker result keeps KeyExist true.
            sybeTo.SybeTo rr;
            rswDatabase.DB_TipStatus ts = new rswDatabase.DB_TipStatus();

            // Registry initialisieren
            rr = new sybeTo.SybeTo();
            rr.SetPrivileges();
            rr.RootRegistryKey = rr.GetRootTyp(dbTip.TipData[tip].RootKey);    // Hive angeben
            ts.Pfad = GetRegPfad(dbTip.TipData[tip].Pfad, dbTip.ActiveReplaceString);
            rr.SubKey = ts.Pfad;    // Pfad zum Wert
            rr.ValueKey = string.Empty;    // Name vom Wert
            ts.RegFullPath = rr.RegFullPfad;
            ts.RegPath = rr.RegPfad;

            //Schlüssel-Test
            if (rr.KeyExist() == true)
            {   // Schlüssel vorhanden
                ts.KeyExist = true;
                if (rr.KeyRights(System.Security.AccessControl.RegistryRights.FullControl) == true)
                {   // Rechte am Schlüssel
                    ts.KeyRights = true;
                    ts.DatenTyp = rr.GetDatenTyp();
                    valueData = rr.GetValue();
                    if (valueData == "(value not set)")
                    {   // kein Wert vorhanden
                        ts.DatenTyp = dbTip.TipData[tip].ValueTyp;
                        ts.OldValue = string.Empty;
                    }
                    else
                    {
                        ts.OldValue = ConvertValueData(valueData);
                    }
                    ts.NewValue = ts.OldValue;

                }

                // Enumeration runs regardless of the rights result; a null dictionary adds no
                // entries.
                Dictionary<string, sybeTo.keyValue> allValues = rr.GetAllSubValues();

                if (allValues != null)
                {

                    foreach (KeyValuePair<string, sybeTo.keyValue> item in allValues)
                    {
                        rswDatabase.DB_ValueList vl = new rswDatabase.DB_ValueList();
                        vl.ValueName = item.Value.getName();
                        vl.DatenTyp = item.Value.getType();
                        vl.ValueData = item.Value.getValue();
                        ts.addValueList(vl);
                    }
                }
            }
            else
            {
                // Missing key: rights are assumed, the type comes from the tip definition and both
                // values are empty.
                ts.KeyExist = false;
                ts.KeyRights = true;
                ts.DatenTyp = dbTip.TipData[tip].ValueTyp;
                ts.OldValue = string.Empty;
                ts.NewValue = ts.OldValue;

            }

            dbTip.TipData[tip].addTipStatus(panel, ts);

        }

        #endregion

        #region ReadRegKeys()

        /// <summary>
        /// Liest die Keys vom Registry im tipStatus ein
        /// </summary>
        /// <param name="tip">Positition in Array vom Tips</param>
        /// <param name="panel">Position in Array vom Panels</param>
        public void ReadRegKeys(rswDatabase.DB_Tip dbTip, int tip, int panel, bool bReadValues)
        {

            // Lists the direct sub-keys of the key and, with bReadValues, every value of each
            // sub-key. There is no else branch, so a missing key yields a status holding only the
            // path fields.
            sybeTo.SybeTo rr;
            rswDatabase.DB_TipStatus ts = new rswDatabase.DB_TipStatus();

            // Registry initialisieren
            rr = new sybeTo.SybeTo();
            rr.SetPrivileges();
            rr.RootRegistryKey = rr.GetRootTyp(dbTip.TipData[tip].RootKey);    // Hive angeben
            ts.Pfad = GetRegPfad(dbTip.TipData[tip].Pfad, dbTip.ActiveReplaceString);
            rr.SubKey = ts.Pfad;    // Pfad zum Wert
            rr.ValueKey = string.Empty;    // Name vom Wert
            ts.RegFullPath = rr.RegFullPfad;
            ts.RegPath = rr.RegPfad;

            //Schlüssel-Test
            if (rr.KeyExist() == true)
            {   // Schlüssel vorhanden

                ts.KeyExist = true;
                if (rr.KeyRights(System.Security.AccessControl.RegistryRights.FullControl) == true)
                {   // Rechte am Schlüssel
                    ts.KeyRights = true;
                    ts.DatenTyp = rr.GetDatenTyp();
                    valueData = rr.GetValue();
                    if (valueData == "(value not set)")
                    {   // kein Wert vorhanden
                        ts.DatenTyp = dbTip.TipData[tip].ValueTyp;
                        ts.OldValue = string.Empty;
                    }
                    else
                    {   // Wert vorhanden
                        ts.OldValue = ConvertValueData(valueData);
                    }

                    ts.NewValue = ts.OldValue;
                }
                string[] allKeys = rr.GetAllSubKeys();

                foreach (string k in allKeys)
                {
                    rswDatabase.DB_KeyList kl = new rswDatabase.DB_KeyList();
                    kl.KeyName = k;
                    if (bReadValues == true)
                    {
                        // SubKey is changed per child and never restored. That is harmless because
                        // each child path is built from ts.Pfad, not from the current SubKey.
                        rr.SubKey = ts.Pfad + "\\" + kl.KeyName; 
                        rr.ValueKey = string.Empty;
                        Dictionary<string, sybeTo.keyValue> allValues = rr.GetAllSubValues();

                        if (allValues != null)
                        {

                            foreach (KeyValuePair<string, sybeTo.keyValue> item in allValues)
                            {
                                rswDatabase.DB_ValueList vl = new rswDatabase.DB_ValueList();
                                vl.ValueName = item.Value.getName();
                                vl.DatenTyp = item.Value.getType();
                                vl.ValueData = item.Value.getValue();
                                kl.addValueList(vl);

                            }
                        }
                    }
                    ts.addKeyList(kl);
                }

            }

            dbTip.TipData[tip].addTipStatus(panel, ts);

        }
        #endregion

        #region ReadSubKey()
        /// <summary>
        /// Recursive reader that extends reg.SubKey by keyName. If that key exists, it returns a
        /// DB_KeyList with the default value and, when readTree is set, one entry per nested
        /// sub-key; otherwise it returns null. The passed instance keeps the extended path, so
        /// callers must reset SubKey before reuse. Example: SubKey "x\\open" with "command" reads
        /// "x\\open\\command".
        /// </summary>
        private rswDatabase.DB_KeyList ReadSubKey(sybeTo.SybeTo reg, string keyName, bool readTree)
        {
            reg.SubKey = reg.SubKey + "\\" + keyName; 
            reg.ValueKey = string.Empty;

            if (reg.KeyExist() == true)
            {
                rswDatabase.DB_KeyList kl = new rswDatabase.DB_KeyList();
                kl.KeyName = keyName;

                rswDatabase.DB_ValueList vl = new rswDatabase.DB_ValueList();
                vl.ValueName = string.Empty;

                if (reg.KeyExist() == true)
                {
          
                    vl.DatenTyp = reg.GetDatenTyp();
                    valueData = reg.GetValue();
                    vl.ValueData = ConvertValueData(valueData);

                }
                kl.addValueList(vl);
                if (readTree == true)
                {
                    string[] allKeys = reg.GetAllSubKeys();
                    
                    foreach (string k in allKeys)
                    {
                        // Each child gets a fresh instance with the same hive and current path, so
                        // recursion cannot alter reg.SubKey while this loop still needs it.
                        sybeTo.SybeTo reg2 = new sybeTo.SybeTo();
                        reg2.RootRegistryKey = reg.RootRegistryKey;
                        reg2.SubKey = reg.SubKey;
                        kl.addKeyList(ReadSubKey(reg2, k, readTree));
                    }
                    
                }

                return kl;
            }
            return null;

        }
        #endregion
        #region Check DatenTyp
        /// <summary>
        /// Returns true when the read type matches the expected type or the mismatch is acceptable.
        /// Otherwise it may ask the user and, unless declined, deletes the existing value so it can
        /// be rewritten with the expected type. A stored REG_EXPAND_SZ upgrades a REG_SZ tip so
        /// later writes keep the expandable form. A stored REG_SZ under a REG_EXPAND_SZ tip is
        /// accepted unchanged.
        /// </summary>
        private bool Check_DatenTyp(rswDatabase.DB_Tip dbTip, int tip, rswDatabase.DB_TipStatus tipStatus)
        {

            if (tipStatus.DatenTyp != dbTip.TipData[tip].ValueTyp)
            {

                if (tipStatus.DatenTyp == rswDatabase.DB_RegValueTyps.REG_EXPAND_SZ && dbTip.TipData[tip].ValueTyp == rswDatabase.DB_RegValueTyps.REG_SZ)
                {
                    dbTip.TipData[tip].ValueTyp = rswDatabase.DB_RegValueTyps.REG_EXPAND_SZ;
                    return true;
                }
                else if (tipStatus.DatenTyp == rswDatabase.DB_RegValueTyps.REG_SZ && dbTip.TipData[tip].ValueTyp == rswDatabase.DB_RegValueTyps.REG_EXPAND_SZ)
                {
                    return true;
                }

                // The dialog appears only when ValueTypCheck is set and the input is not a
                // RecordBox, and any answer other than Yes returns false. Without ValueTypCheck,
                // or for a RecordBox, the value is deleted with no prompt.
                if (dbTip.ValueTypCheck && dbTip.TipData[tip].InputTyp != (int)rswDatabase.DB_InputTyp.RecordBox)
                {
                    System.Windows.Forms.DialogResult res = System.Windows.Forms.DialogResult.None;
                    System.Windows.Forms.Form frm = new frmDatentyp(dbTip, tip, tipStatus);
                    res = frm.ShowDialog();

                    if (System.Windows.Forms.DialogResult.Yes != res)
                        return false;
                }

                //Key löschen
                sybeTo.SybeTo rr = new sybeTo.SybeTo();
                rr.SetPrivileges();
                rr.RootRegistryKey = rr.GetRootTyp(dbTip.TipData[tip].RootKey);    // Hive angeben
                rr.SubKey = tipStatus.Pfad;    // Pfad zum Wert
                rr.ValueKey = dbTip.TipData[tip].ValueName;     // Name vom Wert
                rr.Delete();
                // The caller's status object is changed in place to record that the value is gone.
                tipStatus.KeyExist = false;
            }
            return true;
        }
        #endregion

        #region DeleteRegTip()
        /// <summary>
        /// Deletes the tip's value at the path stored in TipStatus[status], so a Read method must
        /// have filled that status index first.
        /// </summary>
        public void DeleteRegTip(rswDatabase.DB_TipData tipData, int status)
        {
            sybeTo.SybeTo rr = new sybeTo.SybeTo();
            rr.SetPrivileges();
            rr.RootRegistryKey = rr.GetRootTyp(tipData.RootKey);    // Hive angeben
            rr.SubKey = tipData.TipStatus[status].Pfad;    // Pfad zum Wert
            rr.ValueKey = tipData.ValueName;    // Name vom Wert
            rr.Delete();
        }
        #endregion

        #region WriteHistoryRegTip()
        /// <summary>
        /// Writes one history entry back to the registry. Two marker strings in NewValue select
        /// deletion instead: [RSW:delword] removes the named value and [RSW:delkey] removes the
        /// whole key tree. Otherwise the NewValue text is converted according to ValueTyp into the
        /// data SetValue receives.
        /// </summary>
        public void WriteRegTip(EntryHisData tipData)
        {
            sybeTo.SybeTo rr = new sybeTo.SybeTo();
            rr.SetPrivileges();

            if (tipData.NewValue.ToString() == "[RSW:delword]")
            {      // Wert löschen
                rr.RootRegistryKey = rr.GetRootTyp(tipData.RootKey);    // Hive angeben
                rr.SubKey = tipData.Pfad;    // Pfad zum Wert
                rr.ValueKey = tipData.ValueName;    // Name vom Wert
                rr.Delete();
                return;
            }
            else if (tipData.NewValue.ToString() == "[RSW:delkey]")
            {      // Schlüssel löschen
                rr.RootRegistryKey = rr.GetRootTyp(tipData.RootKey);    // Hive angeben
                // The path is split at its last backslash: the parent becomes SubKey and the final
                // segment is the tree deleted. Example: "A\\B\\C" opens "A\\B" and deletes "C".
                // Pfad must contain a backslash, or Substring(0, -1) throws.
                rr.SubKey = tipData.Pfad.Substring(0, tipData.Pfad.LastIndexOf("\\"));   // Pfad zum Wert
                rr.ValueKey = string.Empty;    // Name vom Wert
                rr.DeleteSubKeyTree(tipData.Pfad.Substring(tipData.Pfad.LastIndexOf("\\") + 1));
                return;
            }

            switch (tipData.ValueTyp)
            {
                case rswDatabase.DB_RegValueTyps.REG_NONE:
                    break;
                case rswDatabase.DB_RegValueTyps.REG_SZ:
                case rswDatabase.DB_RegValueTyps.REG_EXPAND_SZ:
                    valueData = tipData.NewValue.ToString();   // as String
                    break;
                case rswDatabase.DB_RegValueTyps.REG_BINARY:  // binäre Daten (beliebige Form)
                    // Parses hex text in the space-separated form ConvertValueData produces back
                    // into bytes.
                    valueData = rr.HexStringToByteArray(tipData.NewValue.ToString(), " ");   // as Binary
                    break;
                case rswDatabase.DB_RegValueTyps.REG_DWORD:
                    int tmpDWord;
                    // An empty field writes 0. Other text must parse as a 32-bit signed integer,
                    // or Convert.ToInt32 throws; "4294967295", for example, overflows.
                    if (tipData.NewValue.Length == 0) tmpDWord = 0;
                    else tmpDWord = Convert.ToInt32(tipData.NewValue);
                    valueData = tmpDWord;   // as Integer
                    break;

                case rswDatabase.DB_RegValueTyps.REG_MULTI_SZ:  // mehrere nullterminierte Strings
                    // Splitting on newline reverses the join in ConvertValueData, so "a\nb"
                    // becomes two strings.
                    valueData = tipData.NewValue.Split('\n');   // as String Array
                    break;
            }

            // The location is set only after conversion, directly before SetValue.
            rr.RootRegistryKey = rr.GetRootTyp(tipData.RootKey);    // Hive angeben
            rr.SubKey = tipData.Pfad;    // Pfad zum Wert
            rr.ValueKey = tipData.ValueName;    // Name vom Wert
            rr.SetValue(valueData, tipData.ValueTyp);

        }
        #endregion

        #region GetRegPfad()
        /// <summary>
        /// Replaces every [SID] with MyVars.UserSid and every [Version] with replaceString; a path
        /// without placeholders is returned unchanged. Example: "Software\\X\\[Version]" with
        /// "12.0" becomes "Software\\X\\12.0".
        /// </summary>
        public string GetRegPfad(string regPfad, string replaceString)
        {
            regPfad = regPfad.Replace("[SID]", MyVars.UserSid);
            regPfad = regPfad.Replace("[Version]", replaceString);
            return regPfad;
        }
        #endregion

        #region Rechte
        private bool Check_KeyRights()
        {

            return true;
        }
        #endregion
    }
}
