/*
 * Finds COM registration entries under HKEY_CLASSES_ROOT, and Browser Helper Objects under
 * HKEY_LOCAL_MACHINE, that point at missing files, classes, type libraries, ProgIDs or AppIDs, and
 * turns them into removal proposals. StartCheck runs the scans in a fixed order. The TypeLib scans
 * fill cRegCleaner.delTypeLib, which the CLSID and Interface scans then read, and several checks
 * also read cRegCleaner.delCLSID. Each scan walks its subtree with one reused sybeTo.SybeTo whose
 * SubKey it rewrites at each level, collects REGC_RemoveKey items and wraps them in REGC_KeyList
 * entries for cRegCleaner. When every child of a key is flagged, one removal of the parent
 * replaces the child removals.
 */
using System.Collections.Generic;
using System;
using Microsoft.Win32;
using System.Text.RegularExpressions;

namespace ZALLERIA
{
    public class ScanCOMObjects: ScanMain
    {
        #region private Variablen
        /// <summary>
        /// Holds the group label passed to StartCheck. It is static and written only by StartCheck,
        /// so every entry built by the scans of one run carries the same Group text. A later
        /// StartCheck call replaces it for every scan that runs afterwards.
        /// </summary>
        private static string sGroupText = string.Empty;
        #endregion

        #region public Methoden

        /// <summary>
        /// Startet die Prüfung des Programms
        /// </summary>
        /// <param name="sGText">Gruppentext</param>
        public static void StartCheck(object sGText)
        {
            // The step total is 5 on 32-bit and 9 on 64-bit, because TypeLib, CLSID, the class
            // root and Interface each get a second pass under Wow6432Node. Browser helper objects
            // get only one pass, so 5 + 4 = 9. Each scan receives a prefix such as "3/9: " for the
            // progress view.
            int iScanSteps;
            // iCurrentStep counts from 1 and is raised after each scan, so each prefix shows the
            // number of the scan about to start. On 32-bit the prefixes run from 1/5 to 5/5. On
            // 64-bit they run from 1/9 to 9/9, and the native and Wow6432Node passes of each area
            // are numbered next to each other.
            int iCurrentStep = 1;
            // Is64Bit is read here and again before every optional pass. The step total must match
            // the number of passes that actually run, or the prefixes would stop short of the
            // announced total or go past it.
            if (welteMex.Tools.Is64Bit)
                iScanSteps = 9;
            else
                iScanSteps = 5;
            // The cast requires sGText to be a string or null. Any other object type throws
            // InvalidCastException before any scan starts, and both shared lists are then left
            // untouched.
            sGroupText = (string)sGText;

            MyVars.log.Debug("Prüfe COM-Objecte (ScanCOMObjects)");
            // Both lists are emptied before any scan so that findings from an earlier run cannot
            // mark IDs as missing in this run.
            cRegCleaner.delCLSID.Clear();
            // Within this class delCLSID is only read through Contains, in ScanClasses, ScanBHObj,
            // ScanInterface, CheckShell and CheckShellEx. After this clear, those checks decide by
            // the existence test alone until IDs are added to the list again.
            cRegCleaner.delTypeLib.Clear();

            // The TypeLib scans must run before the CLSID and Interface scans. They fill
            // delTypeLib, and those later scans treat any reference to an ID in that list as
            // broken, even though its key still exists.
            ScanTypeLib(Registry.ClassesRoot, "TypeLib",
                string.Format("{0}/{1}: ", iCurrentStep, iScanSteps.ToString()));
            iCurrentStep++;

            if (welteMex.Tools.Is64Bit)
            {
                // This is the 32-bit view of the type libraries. It also feeds delTypeLib before
                // the CLSID scans run.
                ScanTypeLib(Registry.ClassesRoot, @"Wow6432Node\TypeLib",
                    string.Format("{0}/{1}: ", iCurrentStep, iScanSteps.ToString()));
                iCurrentStep++;
            }

            // The CLSID pass reports its findings class by class through AddErrorKey while it
            // runs. Its prefix is 3/9 on 64-bit, after both TypeLib passes, and 2/5 on 32-bit.
            ScanCLSID(Registry.ClassesRoot, "CLSID",
                string.Format("{0}/{1}: ", iCurrentStep, iScanSteps.ToString()));
            iCurrentStep++;

            if (welteMex.Tools.Is64Bit)
            {
                // The 32-bit class registrations are scanned with the same rules. Paths in the
                // resulting entries start with Wow6432Node\CLSID, and the helper lookups it calls
                // still search both views.
                ScanCLSID(Registry.ClassesRoot, @"Wow6432Node\CLSID",
                    string.Format("{0}/{1}: ", iCurrentStep, iScanSteps.ToString()));
                iCurrentStep++;
            }

            // An empty sub key makes ScanClasses enumerate the top level of HKEY_CLASSES_ROOT
            // itself: file extensions, "*" and ProgIDs.
            ScanClasses(Registry.ClassesRoot, "",
                string.Format("{0}/{1}: ", iCurrentStep, iScanSteps.ToString()));
            iCurrentStep++;

            if (welteMex.Tools.Is64Bit)
            {
                // Passing "Wow6432Node" as the sub key makes ScanClasses build paths such as
                // Wow6432Node\.txt. Subkeys named CLSID, TypeLib or Interface under it fall into
                // the skip list of ScanClasses, so they are not examined a second time there.
                ScanClasses(Registry.ClassesRoot, "Wow6432Node", 
                    string.Format("{0}/{1}: ", iCurrentStep, iScanSteps.ToString()));
                iCurrentStep++;
            }

            // BHO
            ScanBHObj(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\Browser Helper Objects",
                string.Format("{0}/{1}: ", iCurrentStep, iScanSteps.ToString()));
            // This single pass reads HKEY_LOCAL_MACHINE rather than the class root. It is numbered
            // 7/9 on 64-bit and 4/5 on 32-bit. It checks each helper's CLSID against both class
            // views through CLSIDIDOK.
            iCurrentStep++;

            // The Interface passes come last. By then delTypeLib holds the libraries queued in
            // both views. Their prefixes are 8/9 and 9/9 on 64-bit, or 5/5 on 32-bit.
            ScanInterface(Registry.ClassesRoot, "Interface",
                string.Format("{0}/{1}: ", iCurrentStep, iScanSteps.ToString()));
            iCurrentStep++;

            if (welteMex.Tools.Is64Bit)
            {
                ScanInterface(Registry.ClassesRoot, @"Wow6432Node\Interface",
                    string.Format("{0}/{1}: ", iCurrentStep, iScanSteps.ToString()));
                // After this final increment iCurrentStep is one greater than iScanSteps. It is
                // not read again.
                iCurrentStep++;
            }
        }
        #endregion

        #region private Methoden
        /// <summary>
        /// Walks TypeLib\{id}\{version}\{numeric}\win*. It flags platform entries whose file is
        /// missing or empty, and HELPDIR entries that point nowhere. When every part below a level
        /// is flagged, it escalates to removing the whole version key or library key, and records
        /// the library id in delTypeLib.
        /// </summary>
        private static void ScanTypeLib(RegistryKey sRootKey, string sSubKey, string sInfoStep)
        {
            // Every scan logs the root and sub key it starts on, prefixed with the current space
            // value, and then calls AppendSpace. The matching RemoveSpace at the end of the method
            // runs on every path, including a missing root key, so the prefix has its starting
            // length again when the method returns.
            MyVars.log.Debug(string.Format(@"{0}Prüfe:{1}\{2}",
                space.ToString(), sRootKey.ToString(), sSubKey));
            AppendSpace();

            // Each scan creates its own SybeTo, so SubKey and ValueKey changes from one scan
            // cannot leak into another. It gets the shared logger, and SetPrivileges is called
            // once before any key is touched.
            sybeTo.SybeTo reg = new sybeTo.SybeTo();
            reg.SetIlog = MyVars.log;
            reg.SetPrivileges();

            reg.RootRegistryKey = sRootKey;
            reg.SubKey = sSubKey;
            // With ValueKey empty, KeyExist and GetValue address the key itself and its default
            // value. Because the same object is reused at every level, the code below sets SubKey
            // and ValueKey again before each read.
            reg.ValueKey = string.Empty;

            // fullKey1 keeps the root path, because reg.SubKey is overwritten with deeper paths on
            // every iteration.
            string fullKey1 = reg.SubKey;
            // When the TypeLib key is absent, nothing is reported for this pass, not even a rights
            // error. Only the log line is written.
            if (reg.KeyExist())
            {
                // An unreadable root is reported once through the else branch with the root path,
                // and none of its libraries is examined.
                if (reg.KeyRights(Security.EXTENDED_READ))
                {
                    // pflicht
                    string[] allSubKey1 = reg.GetAllSubKeys();
                    // A null result from GetAllSubKeys means nothing is scanned and the progress
                    // count is not set.
                    if (allSubKey1 != null)
                    {
                        // Anzahl in der Liste setzen
                        cRegCleaner.SetUpdateInfoView(allSubKey1.Length);

                        // key1 is the library id exactly as the registry returns the key name. It
                        // serves as the fallback InfoText and as the progress label. If the whole
                        // library is queued, it is also the string added to delTypeLib.
                        foreach (string key1 in allSubKey1)
                        {
                            // A fresh ErrorTexte per library, so texts from one library never
                            // carry into the next.
                            ErrorTexte fehlertexte = new ErrorTexte();
                            fehlertexte.InfoText = key1;

                            // lKeyList gathers every REGC_KeyList built for this library:
                            // per-platform entries, per-version HELPDIR entries, and either the
                            // version entry or the whole-library entry. It is handed to
                            // AddErrorEntry once, after all versions are done, and only if the
                            // condition after the version loop holds.
                            List<rswDatabase.REGC_KeyList> lKeyList = new List<rswDatabase.REGC_KeyList>();

                            MyVars.log.Debug(string.Format("{0}Key2:{1}", space.ToString(), key1));
                            // The progress label is the step prefix followed by the id, so on
                            // 64-bit the first pass shows "1/9: " and then the library key name.
                            cRegCleaner.UpdateInfoView(sInfoStep + key1);

                            // reg is reused for every level. Each level stores its own fullKeyN
                            // before descending, so paths can be rebuilt after deeper levels have
                            // changed reg.SubKey.
                            reg.SubKey = fullKey1 + @"\" + key1;
                            string fullKey2 = reg.SubKey;
                            // A library key that cannot be read is reported as a rights problem
                            // and skipped. It is never proposed for deletion.
                            if (!reg.KeyRights(Security.EXTENDED_READ))
                            {
                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                continue;
                            }

                            // lKeysSD gathers removals of whole version keys. Its count is
                            // compared with the number of versions to decide whether the library
                            // key itself is queued.
                            List<rswDatabase.REGC_RemoveKey> lKeysSD = new List<rswDatabase.REGC_RemoveKey>(); ;
                            // optional
                            string[] allSubKey2 = reg.GetAllSubKeys();
                            if (allSubKey2 != null)
                            {
                                AppendSpace();
                                foreach (string key2 in allSubKey2)
                                {
                                    MyVars.log.Debug(string.Format("{0}Key3:{1}", space.ToString(), key2));
                                    // key2 is a version key name. That name appears in the long
                                    // error text when this version is queued.
                                    reg.SubKey = fullKey2 + @"\" + key2;
                                    string fullKey3 = reg.SubKey;

                                    // bDel is set when a locale key escalated to removal of this
                                    // version. It stops the walk of the remaining subkeys of the
                                    // version and skips the version check after that walk.
                                    bool bDel = false;
                                    // bCLSID, despite its name, records whether any win* platform
                                    // key was found under any locale key of this version. The
                                    // version check after the subkey loop reads it.
                                    bool bCLSID = false;

                                    // optional
                                    reg.ValueKey = string.Empty;
                                    // The version key's default value becomes InfoText.
                                    // fehlertexte is created per library, so each version
                                    // overwrites InfoText, and an entry for the library as a whole
                                    // shows the text read for the last version.
                                    fehlertexte.InfoText = reg.GetValue().ToString();
                                    // GetValue reports an empty value as the text "(value not
                                    // set)" and missing access as "[NORights]". These strings
                                    // serve as markers throughout this class, and in those cases
                                    // the GUID key name is shown instead.
                                    if (string.IsNullOrEmpty(fehlertexte.InfoText) ||
                                        fehlertexte.InfoText.IndexOf("(value not set)") > -1 ||
                                        fehlertexte.InfoText.IndexOf("[NORights]") > -1)
                                    {
                                        fehlertexte.InfoText = key1;
                                    }

                                    // Rights are checked after the default value has been read. A
                                    // version that cannot be enumerated is reported, not queued.
                                    // Because it never reaches lKeysSD, the library can then no
                                    // longer be removed whole.
                                    if (!reg.KeyRights(Security.EXTENDED_READ))
                                    {
                                        cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                        continue;
                                    }

                                    // KeysSD
                                    List<rswDatabase.REGC_RemoveKey> lKeysSD2 = new List<rswDatabase.REGC_RemoveKey>();

                                    // The subkeys of a version key are expected to be FLAGS,
                                    // HELPDIR and digits-only locale keys. Any other name falls
                                    // through to the default branch, and only digit names are
                                    // examined there.
                                    string[] allSubKey3 = reg.GetAllSubKeys();
                                    // lKeysSD2, created just above, holds the HELPDIR removals of
                                    // this version only. It is emptied when the version escalates,
                                    // and otherwise emitted as one entry. If GetAllSubKeys returns
                                    // null, this loop is skipped and the check after it queues the
                                    // version.
                                    if (allSubKey3 != null)
                                    {
                                        AppendSpace();

                                        foreach (string key3 in allSubKey3)
                                        {
                                            MyVars.log.Debug(string.Format("{0}Key4:{1}", space.ToString(), key3));
                                            reg.SubKey = fullKey3 + @"\" + key3;
                                            string fullKey4 = reg.SubKey;

                                            // Names are compared in lower case, because registry
                                            // key names are not case sensitive.
                                            switch (key3.ToLower())
                                            {
                                                // FLAGS is not checked, but it still counts in
                                                // allSubKey3.Length. For a version that holds FLAGS,
                                                // HELPDIR and one locale key, the count test after
                                                // the loop needs three flagged entries, so a bad
                                                // HELPDIR alone cannot meet it. Only a missing win*
                                                // entry or an escalated locale key can then queue
                                                // the version.
                                                case "flags":
                                                    break;

                                                case "helpdir":
                                                    reg.ValueKey = "";
                                                    // The GetValue result is turned into text with
                                                    // ToString, so the marker strings are tested as
                                                    // plain substrings in the conditions that follow.
                                                    string key3aValue = reg.GetValue().ToString();
                                                    MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key3, key3aValue));

                                                    // This strips a trailing backslash after a dot and
                                                    // three characters. For example, "C:\Doc\app.chm\"
                                                    // becomes "C:\Doc\app.chm", so the file check can
                                                    // find it. A folder path such as "C:\Doc\" stays
                                                    // unchanged.
                                                    Regex reg3 = new Regex(@"\....\\$");
                                                    if (reg3.IsMatch(key3aValue))
                                                        key3aValue = key3aValue.Substring(0, key3aValue.Length - 1);

                                                    // The three branches split the value. Real text is
                                                    // checked on disk, an empty value or "(value not
                                                    // set)" is flagged without looking at the disk, and
                                                    // "[NORights]" is reported as a rights error without
                                                    // any removal.
                                                    if (!string.IsNullOrEmpty(key3aValue) &&
                                                        key3aValue.IndexOf("(value not set)") == -1 &&
                                                        key3aValue.IndexOf("[NORights]") == -1)
                                                    {
                                                        // HELPDIR may name either a folder or a file. It is
                                                        // flagged only when neither exists.
                                                        if (!welteMex.Tools.CheckFolderExist(key3aValue) &&
                                                            !welteMex.Tools.CheckFileExist(key3aValue))
                                                        {
                                                            // Pfad is set to the HELPDIR key. If no later
                                                            // finding overwrites it, the HELPDIR entry built
                                                            // after the subkey loop uses this path.
                                                            fehlertexte.Pfad = fullKey4;

                                                            rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                            // DelTree marks the removal of a key together with
                                                            // its subtree. The AppID case in ScanCLSID does not
                                                            // set DelTree. It fills ValueName, ValueData and
                                                            // ValueTyp to queue a single value instead.
                                                            lostrem.DelTree = true;
                                                            lostrem.Path = fehlertexte.Pfad;
                                                            lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                            lKeysSD2.Add(lostrem);

                                                            fehlertexte.ErrorMessege = string.Format("Fehlerhafter HELPDIR Eintrag");
                                                            // SetErrroMessegeLong receives the root name, the
                                                            // library key, the flagged key and the explanation.
                                                            // Every TypeLib message passes the library key, not
                                                            // the version key, as the second argument.
                                                            fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                                string.Format("Der HELPDIR Eintrag verweist auf die nicht mehr vorhandere Datei/Verzeichnis {0}. Der Eintrag kann deshalb gelöscht werden.",
                                                                key3aValue));
                                                        }
                                                    }
                                                    else if (string.IsNullOrEmpty(key3aValue) || key3aValue.IndexOf("(value not set)") > -1)
                                                    {
                                                        // An empty HELPDIR is flagged without looking at the
                                                        // disk and goes into the same lKeysSD2 list as a
                                                        // missing target.
                                                        fehlertexte.Pfad = fullKey4;

                                                        rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                        lostrem.DelTree = true;
                                                        lostrem.Path = fehlertexte.Pfad;
                                                        lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                        lKeysSD2.Add(lostrem);

                                                        fehlertexte.ErrorMessege = string.Format("Fehlerhafter HELPDIR Eintrag");
                                                        fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                            string.Format("Der HELPDIR Eintrag enthält keine Daten. Der Eintrag kann deshalb gelöscht werden."));
                                                    }
                                                    else if (key3aValue.IndexOf("[NORights]") > -1)
                                                        cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                                    break;

                                                default:
                                                    // Digits-only subkey names are treated as locale
                                                    // keys. The pattern "^[0-9]*$" also matches an empty
                                                    // name.
                                                    Regex reg1 = new Regex(@"^[0-9]*$");
                                                    // Any name made only of digits is descended, so a
                                                    // locale key such as "0" or "409" is examined. A
                                                    // name containing letters is ignored but still
                                                    // counts in allSubKey3.Length.
                                                    if (reg1.IsMatch(key3))
                                                    {
                                                        // This continue moves to the next key3 and bypasses
                                                        // the bDel check below. That is harmless, because
                                                        // bDel can only turn true later in the same
                                                        // iteration. The unreadable locale key is reported,
                                                        // not queued.
                                                        if (!reg.KeyRights(Security.EXTENDED_READ))
                                                        {
                                                            cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                                            continue;
                                                        }

                                                        // lKeysSD3 holds the removals of win* keys under
                                                        // this one locale key. Its count decides whether the
                                                        // version is queued whole.
                                                        List<rswDatabase.REGC_RemoveKey> lKeysSD3 = new List<rswDatabase.REGC_RemoveKey>();

                                                        string[] allSubKey4 = reg.GetAllSubKeys();
                                                        if (allSubKey4 != null)
                                                        {
                                                            AppendSpace();

                                                            foreach (string key4 in allSubKey4)
                                                            {
                                                                MyVars.log.Debug(string.Format("{0}Key5:{1}", space.ToString(), key4));
                                                                reg.SubKey = fullKey4 + @"\" + key4;
                                                                string fullKey5 = reg.SubKey;

                                                                // Only win* children (for example win32 or win64)
                                                                // hold a library file path. Finding one sets bCLSID,
                                                                // which keeps the version key from being treated as
                                                                // empty in the check after the loop.
                                                                if (key4.ToLower().StartsWith("win"))
                                                                {
                                                                    bCLSID = true;
                                                                    reg.ValueKey = "";
                                                                    string key4aValue = reg.GetValue().ToString();
                                                                    MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key4, key4aValue));

                                                                    if (!string.IsNullOrEmpty(key4aValue) &&
                                                                        key4aValue.IndexOf("(value not set)") == -1 &&
                                                                        key4aValue.IndexOf("[NORights]") == -1)
                                                                    {
                                                                        // This drops a trailing resource index. For example,
                                                                        // "C:\x\lib.dll\2" loses two characters and becomes
                                                                        // "C:\x\lib.dll". Only a single-digit index matches.
                                                                        Regex reg4 = new Regex(@"\\[0-9]$");
                                                                        // A two-digit index such as "\12" does not match, so
                                                                        // the value reaches the file check unchanged.
                                                                        if (reg4.IsMatch(key4aValue))
                                                                            key4aValue = key4aValue.Substring(0, key4aValue.Length - 2);

                                                                        // CheckFileExistParam is given the raw value, with
                                                                        // an empty second argument.
                                                                        if (!welteMex.Tools.CheckFileExistParam(key4aValue, ""))
                                                                        {
                                                                            // Pfad now points at the platform key. Any later
                                                                            // finding in this library overwrites it.
                                                                            fehlertexte.Pfad = fullKey5;

                                                                            rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                                            lostrem.DelTree = true;
                                                                            lostrem.Path = fehlertexte.Pfad;
                                                                            lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                                            lKeysSD3.Add(lostrem);

                                                                            // The long text names the library by InfoText. That
                                                                            // is the version key's default value when it is set,
                                                                            // otherwise the library id.
                                                                            fehlertexte.ErrorMessege = "Fehlerhafter Typelib Eintrag";
                                                                            fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                                                string.Format("Der Eintrag von der Typbiliothek {0} verweist auf die nicht mehr vorhandere Datei {1}. Der Eintrag kann deshalb gelöscht werden.",
                                                                                fehlertexte.InfoText, key4aValue));
                                                                        }
                                                                    }
                                                                    else if (string.IsNullOrEmpty(key4aValue) || key4aValue.IndexOf("(value not set)") > -1)
                                                                    {
                                                                        fehlertexte.Pfad = fullKey5;

                                                                        rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                                        lostrem.DelTree = true;
                                                                        lostrem.Path = fehlertexte.Pfad;
                                                                        lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                                        lKeysSD3.Add(lostrem);

                                                                        fehlertexte.Pfad = fullKey5;
                                                                        fehlertexte.ErrorMessege = "Leerer Typelib Eintrag";
                                                                        fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                                            string.Format("Der Eintrag von der Typbiliothek {0} enthält keine Daten. Der Eintrag kann deshalb gelöscht werden.", 
                                                                            fehlertexte.InfoText));
                                                                    }
                                                                    else if (key4aValue.IndexOf("[NORights]") > -1)
                                                                        cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                                                }
                                                            }
                                                            // This balances the AppendSpace before the platform
                                                            // loop. It runs only when that loop ran.
                                                            RemoveSpace();
                                                        }

                                                        // If the locale key has no children, or every child
                                                        // was flagged, the whole version key (fullKey3) is
                                                        // queued instead. The per-platform removals are then
                                                        // dropped and bDel ends the version's check, so the
                                                        // same subtree is not listed twice.
                                                        if ((allSubKey4 == null) || (allSubKey4.Length == 0) || (allSubKey4.Length == lKeysSD3.Count))
                                                        {
                                                            // For example, a locale key "0" with win32 and win64
                                                            // that both point at missing files gives
                                                            // lKeysSD3.Count 2, equal to allSubKey4.Length 2, so
                                                            // the version key is queued instead of two platform
                                                            // removals. A locale key with no subkeys, or one
                                                            // whose subkeys GetAllSubKeys could not list, is
                                                            // treated the same way.
                                                            bDel = true;
                                                            fehlertexte.Pfad = fullKey3;

                                                            rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                            lostrem.DelTree = true;
                                                            lostrem.Path = fullKey3;
                                                            lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                            lKeysSD.Add(lostrem);

                                                            // Clearing lKeysSD3 drops the platform removals, so
                                                            // the else branch that would list them does nothing.
                                                            // The version removal now sits in lKeysSD.
                                                            lKeysSD3.Clear();
                                                            fehlertexte.Pfad = fullKey3;
                                                            fehlertexte.ErrorMessege = "Typbiliothek fehlerhaft";
                                                            fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fullKey3, 
                                                                string.Format("Die Typbiliothek für die Version {0} enthält keine oder nur fehlerhafte Einträge und kann deshalb gelöscht werden.", 
                                                                key2));
                                                        }
                                                        else if (lKeysSD3.Count > 0)
                                                        {
                                                            // When only some platforms failed, they become one
                                                            // entry. Its Path is the last flagged platform key,
                                                            // and its texts come from that last finding.
                                                            rswDatabase.REGC_KeyList ebene5 = new rswDatabase.REGC_KeyList();
                                                            ebene5.Group = sGroupText;
                                                            ebene5.Path = fehlertexte.Pfad;
                                                            ebene5.InfoText = fehlertexte.InfoText;
                                                            ebene5.ErrorText = fehlertexte.ErrorMessege;
                                                            ebene5.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                                                            foreach (rswDatabase.REGC_RemoveKey sdElm in lKeysSD3)
                                                            {
                                                                ebene5.RemoveKey.Add(sdElm);
                                                            }
                                                            lKeyList.Add(ebene5);

                                                            lKeysSD3.Clear();
                                                        }
                                                    }
                                                    break;
                                            }
                                            // After a locale key has escalated, the HELPDIR
                                            // removals are dropped, because they lie inside the
                                            // version key now queued. The break leaves the key3
                                            // loop, so the remaining subkeys of this version are
                                            // not examined.
                                            if (bDel)
                                            {
                                                lKeysSD2.Clear();
                                                break;
                                            }
                                        }
                                        RemoveSpace();
                                    }

                                    // The version key is queued in three cases: it has no subkeys,
                                    // every subkey was flagged, or no win* entry was seen under
                                    // any locale key. In those cases it cannot describe a usable
                                    // library. The continue then skips the per-entry list, because
                                    // the whole key goes.
                                    if (!bDel)
                                    {
                                        // For example, a version whose only locale key "0" holds a
                                        // subkey whose name does not start with "win" gives no
                                        // platform finding and no escalation. bCLSID stays false,
                                        // so the version key is queued here. A version with FLAGS
                                        // and a locale key holding a win32 entry whose file exists
                                        // is kept.
                                        if ((allSubKey3 == null) || (allSubKey3.Length == lKeysSD2.Count) || (!bCLSID))
                                        {
                                            fehlertexte.Pfad = fullKey3;

                                            rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                            lostrem.DelTree = true;
                                            lostrem.Path = fullKey3;
                                            lostrem.RootRegistryKey = reg.RootRegistryKey;
                                            lKeysSD.Add(lostrem);

                                            lKeysSD2.Clear();
                                            fehlertexte.Pfad = fullKey3;
                                            fehlertexte.ErrorMessege = "Typbiliothek fehlerhaft";
                                            fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fullKey3, 
                                                string.Format("Die Typbiliothek für die Version {0} enthält keine oder nur fehlerhafte Einträge und kann deshalb gelöscht werden.",
                                                key2));
                                            continue;
                                        }
                                    }
                                    // HELPDIR removals gathered for this version are emitted as
                                    // one list entry.
                                    if (lKeysSD2.Count > 0)
                                    {
                                        // The Path is the last Pfad. That is the last flagged
                                        // HELPDIR key, unless a platform finding under a later
                                        // locale key overwrote Pfad without escalating.
                                        rswDatabase.REGC_KeyList ebene5 = new rswDatabase.REGC_KeyList();
                                        ebene5.Group = sGroupText;
                                        ebene5.Path = fehlertexte.Pfad;
                                        ebene5.InfoText = fehlertexte.InfoText;
                                        ebene5.ErrorText = fehlertexte.ErrorMessege;
                                        ebene5.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                                        foreach (rswDatabase.REGC_RemoveKey sdElm in lKeysSD2)
                                        {
                                            ebene5.RemoveKey.Add(sdElm);
                                        }
                                        lKeyList.Add(ebene5);

                                        lKeysSD2.Clear();
                                    }
                                }
                                // This balances the AppendSpace before the version loop.
                                RemoveSpace();
                            }

                            // The library key itself is judged after all its versions have been
                            // checked. This happens when versions were flagged, entries were
                            // listed, or there are no versions at all.
                            if ((lKeysSD.Count > 0) || (lKeyList.Count > 0) || (allSubKey2 == null) || (allSubKey2.Length == 0))
                            {
                                // If every version key was flagged, or none exist, the whole
                                // library GUID key replaces the collected per-version entries.
                                if ((allSubKey2 == null) || (lKeysSD.Count == allSubKey2.Length) || (allSubKey2.Length == 0))
                                {
                                    // For example, a library with versions "1.0" and "2.0" that
                                    // were both queued has lKeysSD.Count 2, equal to
                                    // allSubKey2.Length 2, so one removal of the library key
                                    // replaces them. A library with no version keys is queued the
                                    // same way. If only "1.0" was queued, the else branch lists
                                    // that version removal instead.
                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                    lostrem.DelTree = true;
                                    lostrem.Path = fullKey2;
                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                    // The library-level texts overwrite the last finding, so the
                                    // single entry describes the library key itself.
                                    fehlertexte.Pfad = fullKey2;
                                    fehlertexte.ErrorMessege = "Typbiliothek fehlerhaft";
                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fullKey2, 
                                        "Die Typbiliothek enthält keine oder nur fehlerhafte Einträge und kann deshalb gelöscht werden.");

                                    rswDatabase.REGC_KeyList ebene2 = new rswDatabase.REGC_KeyList();
                                    ebene2.Group = sGroupText;
                                    ebene2.Path = fehlertexte.Pfad;
                                    ebene2.InfoText = fehlertexte.InfoText;
                                    ebene2.ErrorText = fehlertexte.ErrorMessege;
                                    ebene2.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                                    ebene2.RemoveKey.Add(lostrem);

                                    // Clearing lKeyList drops the per-platform and HELPDIR entries
                                    // gathered so far, because they all lie inside the library
                                    // key.
                                    lKeyList.Clear();
                                    lKeyList.Add(ebene2);

                                    // Recording the GUID here makes the later CLSID and Interface
                                    // scans treat references to this library as broken. This list
                                    // matches the whole default value exactly, so braces and case
                                    // must agree.
                                    cRegCleaner.delTypeLib.Add(key1);                                    
                                }
                                else if (lKeysSD.Count > 0)
                                {
                                    // ebene3 bundles every queued version key. Its Path and texts
                                    // come from the last finding. That finding is a version
                                    // removal only if no later HELPDIR or platform finding in
                                    // another version overwrote fehlertexte.
                                    rswDatabase.REGC_KeyList ebene3 = new rswDatabase.REGC_KeyList();
                                    ebene3.Group = sGroupText;
                                    ebene3.Path = fehlertexte.Pfad;
                                    ebene3.InfoText = fehlertexte.InfoText;
                                    ebene3.ErrorText = fehlertexte.ErrorMessege;
                                    ebene3.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                                    foreach (rswDatabase.REGC_RemoveKey sdElm in lKeysSD)
                                    {
                                        ebene3.RemoveKey.Add(sdElm);
                                    }

                                    lKeyList.Add(ebene3);
                                    lKeysSD.Clear();
                                }
                                // AddErrorEntry receives all entries of this library at once. A
                                // readable library whose versions were all fine produces nothing
                                // here.
                                cRegCleaner.AddErrorEntry(lKeyList);
                            }
                        }
                    }
                }
                else
                    cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
            }
            // This balances the AppendSpace at the start of the method.
            RemoveSpace();
        }

        /// <summary>
        /// Scans each CLSID key for broken references: AppID, DefaultIcon, InprocServer(32),
        /// TypeLib, ToolboxBitmap32, LocalServer32, ProgID and VersionIndependentProgID. It also
        /// checks shell and shellex below the class. All removals for one CLSID are grouped into a
        /// single list entry.
        /// </summary>
        private static void ScanCLSID(RegistryKey sRootKey, string sSubKey, string sInfoStep)
        {
            MyVars.log.Debug(string.Format(@"{0}Prüfe:{1}\{2}",
                space.ToString(), sRootKey.ToString(), sSubKey));
            AppendSpace();

            // The *OK helpers used below create their own SybeTo instances, so an AppID, TypeLib
            // or ProgID lookup does not move reg.SubKey or reg.ValueKey of this scan.
            sybeTo.SybeTo reg = new sybeTo.SybeTo();
            reg.SetIlog = MyVars.log;
            reg.SetPrivileges();
            reg.RootRegistryKey = sRootKey;
            reg.SubKey = sSubKey;
            reg.ValueKey = string.Empty;

            // fullKey1 keeps "CLSID" or "Wow6432Node\CLSID", and every class path is rebuilt from
            // it.
            string fullKey1 = reg.SubKey;
            // A missing root produces no entry and no rights error. Only the log line is written.
            if (reg.KeyExist())
            {
                if (reg.KeyRights(Security.EXTENDED_READ))
                {
                    // Pflicht
                    string[] allSubKey1 = reg.GetAllSubKeys();
                    if (allSubKey1 != null)
                    {
                        // Anzahl in der Liste setzen
                        cRegCleaner.SetUpdateInfoView(allSubKey1.Length);

                        // key1 is the class id key name. It is the fallback InfoText and the
                        // progress label.
                        foreach (string key1 in allSubKey1)
                        {
                            MyVars.log.Debug(string.Format("{0}Key2:{1}", space.ToString(), key1));
                            cRegCleaner.UpdateInfoView(sInfoStep + key1);

                            // lKeysSD collects every removal for this class, from the AppID value
                            // and from any of the checked subkeys. It is emitted as one entry
                            // after the subkey loop.
                            List<rswDatabase.REGC_RemoveKey> lKeysSD = new List<rswDatabase.REGC_RemoveKey>();

                            ErrorTexte fehlertexte = new ErrorTexte();
                            // bDel is set by every finding that adds to lKeysSD. Shell and shellex
                            // findings leave it unchanged.
                            bool bDel = false;

                            reg.SubKey = fullKey1 + @"\" + key1;
                            string fullKey2 = reg.SubKey;

                            // Pflicht
                            reg.ValueKey = string.Empty;
                            // The class key's default value becomes InfoText when it holds real
                            // text. Otherwise the class id is shown. The same InfoText is passed
                            // to CheckShell and CheckShellEx.
                            fehlertexte.InfoText = reg.GetValue().ToString();
                            if (string.IsNullOrEmpty(fehlertexte.InfoText) ||
                                fehlertexte.InfoText.IndexOf("(value not set)") > -1 ||
                                fehlertexte.InfoText.IndexOf("[NORights]") > -1)
                            {
                                fehlertexte.InfoText = key1;
                            }

                            // With ValueKey set to "AppID", the existence check targets the AppID
                            // value of the class key. The value is then looked up under AppID in
                            // both registry views.
                            reg.ValueKey = "AppID";
                            if (reg.KeyExist())
                            {
                                // pflicht - AppID sollte checken wenn sie vorhanden ist.

                                MyVars.log.Debug(string.Format("{0}Ceck AppID", space.ToString()));
                                // AppIDOK looks for AppID\<value> under the class root and, on
                                // 64-bit, under Wow6432Node\AppID. The value is read a second time
                                // for the removal, and both reads happen while ValueKey is
                                // "AppID".
                                if (!AppIDOK(reg.GetValue().ToString()))
                                {
                                    bDel = true;
                                    // A missing AppID queues only the AppID value of the class key.
                                    fehlertexte.Pfad = reg.SubKey;

                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                    // The removal names the value and stores its current data and
                                    // type, while Path stays on the class key. DelTree is not set,
                                    // so this finding queues the AppID value alone, not the class
                                    // key.
                                    lostrem.ValueName = reg.ValueKey;
                                    lostrem.ValueData = reg.GetValue().ToString();
                                    lostrem.ValueTyp = reg.GetDatenTyp();
                                    lostrem.Path = fehlertexte.Pfad;
                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                    lKeysSD.Add(lostrem);

                                    fehlertexte.ErrorMessege = "Verweis auf fehlende AppID";
                                    // The long text names the class path with "\AppID" appended,
                                    // followed by the missing id.
                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                        string.Format("Der Eintrag {0} verweist auf die fehledne AppID {1}. Der Verweis kann deshlab gelöscht werden.",
                                        fehlertexte.Pfad + "\\" + "AppID", lostrem.ValueData));
                                }
                            }

                            // Rights are checked after the AppID lookup and before the subkeys are
                            // enumerated. An unreadable class is reported once and skipped.
                            if (!reg.KeyRights(Security.EXTENDED_READ))
                            {
                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                continue;
                            }

                            // optinoal
                            string[] allSubKey2 = reg.GetAllSubKeys();
                            // When the subkeys cannot be listed, none of them is checked, but an
                            // AppID finding is still emitted after this block because bDel was
                            // already set.
                            if (allSubKey2 != null)
                            {
                                AppendSpace();
                       
                                foreach (string key2 in allSubKey2)
                                {
                                    MyVars.log.Debug(string.Format("{0}Key3:{1}", space.ToString(), key2));
                                    // fullKey3 is the path of the subkey being checked, and most
                                    // removals below target it.
                                    reg.SubKey = fullKey2 + @"\" + key2;
                                    string fullKey3 = reg.SubKey;

                                    // Any subkey name not listed here is ignored and never
                                    // proposed for deletion.
                                    switch (key2.ToLower())
                                    {
                                        // DefaultIcon is judged by its default value. Text goes to
                                        // CheckIconExist, an empty or unset value is decided by
                                        // CheckAllSubFolders, and "[NORights]" is only reported.
                                        case "defaulticon":
                                            reg.ValueKey = "";
                                            string key2aValue = reg.GetValue().ToString();
                                            MyVars.log.Debug(string.Format("{0}DefaultIcon:{1}", space.ToString(), key2aValue));
                                            if (!string.IsNullOrEmpty(key2aValue) &&
                                                key2aValue.IndexOf("(value not set)") == -1 &&
                                                key2aValue.IndexOf("[NORights]") == -1)
                                            {
                                                // The icon value may carry an index, for example
                                                // "file.dll,-101". CheckIconExist receives it
                                                // unparsed.
                                                if (!welteMex.Tools.CheckIconExist(key2aValue))
                                                {
                                                    bDel = true;
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    // The short and long texts come from Localization by
                                                    // key. The long text is formatted with the icon
                                                    // value and the subkey name.
                                                    fehlertexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_32");
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                        string.Format(Localization.getString("cRegClean_ErrorInfo_33"), key2aValue, key2));
                                                }
                                            }
                                            else if (string.IsNullOrEmpty(key2aValue) || key2aValue.IndexOf("(value not set)") > -1)
                                            {
                                                // An empty default value marks the subkey for
                                                // removal only when CheckAllSubFolders returns false
                                                // for it. An empty exception list is passed. The
                                                // same pattern repeats for the other value-bearing
                                                // subkeys below.
                                                List<string> liExcept = new List<string>();
                                                if (!(CheckAllSubFolders(reg, fullKey3, liExcept)))
                                                {
                                                    bDel = true;

                                                    fehlertexte.Pfad = reg.SubKey;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    fehlertexte.ErrorMessege = string.Format("Leerer Eintrag {0}", key2);
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                                        string.Format("Der Eintrag {0} enthält keine Daten. Der Eintrag kann deshalb gelöscht werden.", key2));

                                                }
                                            }
                                            else if (key2aValue.IndexOf("[NORights]") > -1)
                                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                            break;

                                        // InprocServer and InprocServer32 share one branch. The
                                        // subkey name goes into the log line and into the error
                                        // texts, so the two can be told apart.
                                        case "inprocserver":
                                        case "inprocserver32":
                                            reg.ValueKey = "";
                                            string key2bValue = reg.GetValue().ToString();
                                            MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key2.ToString(), key2bValue));
                                            if (!string.IsNullOrEmpty(key2bValue) &&
                                                key2bValue.IndexOf("(value not set)") == -1 &&
                                                key2bValue.IndexOf("[NORights]") == -1)
                                            {
                                                // InprocServer values are checked with
                                                // CheckFileExist, not the parameter-aware variant
                                                // used for LocalServer32.
                                                if (!welteMex.Tools.CheckFileExist(key2bValue))
                                                {
                                                    bDel = true;
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    fehlertexte.ErrorMessege = string.Format(Localization.getString("cRegClean_ErrorInfo_34"),key2.ToString());
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                        string.Format(Localization.getString("cRegClean_ErrorInfo_35"), key2bValue, key2));
                                                }
                                            }
                                            else if (string.IsNullOrEmpty(key2bValue) || key2bValue.IndexOf("(value not set)") > -1)
                                            {
                                                List<string> liExcept = new List<string>();
                                                if (!(CheckAllSubFolders(reg, fullKey3, liExcept)))
                                                {
                                                    bDel = true;
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    fehlertexte.ErrorMessege = string.Format("Leerer Eintrag {0}", key2);
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                        string.Format("Der Eintrag {0} enthält keine Daten. Der Eintrag kann deshalb gelöscht werden.", key2));
                                                }
                                            }
                                            else if (key2bValue.IndexOf("[NORights]") > -1)
                                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                            break;

                                        // The TypeLib value is a library id. Empty or unset values
                                        // follow the same CheckAllSubFolders rule as the other
                                        // value-bearing subkeys.
                                        case "typelib":
                                            reg.ValueKey = "";
                                            string key2dValue = reg.GetValue().ToString();
                                            MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key2, key2dValue));
                                            if (!string.IsNullOrEmpty(key2dValue) &&
                                                key2dValue.IndexOf("(value not set)") == -1 &&
                                                key2dValue.IndexOf("[NORights]") == -1)
                                            {
                                                // A library that still exists but was queued by the
                                                // TypeLib scan in this run also counts as broken.
                                                // This depends on the TypeLib scans running first.
                                                if (cRegCleaner.delTypeLib.Contains(key2dValue) || !TypeLibIDOK(key2dValue))
                                                {
                                                    bDel = true;
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    fehlertexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_36");
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                        string.Format(Localization.getString("cRegClean_ErrorInfo_37"), key2dValue, key2));
                                                }
                                            }
                                            else if (string.IsNullOrEmpty(key2dValue) || key2dValue.IndexOf("(value not set)") > -1)
                                            {
                                                List<string> liExcept = new List<string>();
                                                if (!(CheckAllSubFolders(reg, fullKey3, liExcept)))
                                                {
                                                    bDel = true;
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    fehlertexte.ErrorMessege = string.Format("Leerer Eintrag {0}", key2);
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                                        string.Format("Der Eintrag {0} enthält keine Daten. Der Eintrag kann deshalb gelöscht werden.",key2));
                                                }
                                            }
                                            else if (key2dValue.IndexOf("[NORights]") > -1)
                                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                            break;

                                        case "toolboxbitmap32":
                                            reg.ValueKey = "";
                                            string key2cValue = reg.GetValue().ToString();
                                            MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key2, key2cValue));
                                            // A value containing "rundll32.exe" fails this
                                            // condition. It is neither empty nor unset, so it
                                            // matches none of the else branches either, and such a
                                            // bitmap reference is left alone.
                                            if (!string.IsNullOrEmpty(key2cValue) &&
                                                key2cValue.IndexOf("(value not set)") == -1 &&
                                                key2cValue.IndexOf("[NORights]") == -1 &&
                                                key2cValue.IndexOf("rundll32.exe") == -1)
                                            {
                                                // CheckFileExistParam receives the raw value and an
                                                // empty second argument, as in the LocalServer32
                                                // branch.
                                                if (!welteMex.Tools.CheckFileExistParam(key2cValue, ""))
                                                {
                                                    bDel = true;
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    fehlertexte.ErrorMessege = string.Format("Eintrag {0} fehlerhaft", key2);
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                        string.Format("Die Datei {0} vom Eintrag {1} wurde nicht gefunden. Der Eintrag kann deshalb gelöscht werden.", key2cValue, key2));
                                                }
                                            }
                                            else if (string.IsNullOrEmpty(key2cValue) || key2cValue.IndexOf("(value not set)") > -1)
                                            {
                                                List<string> liExcept = new List<string>();
                                                if (!(CheckAllSubFolders(reg, fullKey3, liExcept)))
                                                {
                                                    bDel = true;
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    fehlertexte.ErrorMessege = string.Format("Leerer Eintrag {0}", key2);
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                                        string.Format("Der Eintrag {0} enthält keine Daten. Der Eintrag kann deshalb gelöscht werden.", key2));
                                                }
                                            }
                                            else if (key2cValue.IndexOf("[NORights]") > -1)
                                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                            break;
                                        case "localserver32":
                                            reg.ValueKey = "";
                                            string key2eValue = reg.GetValue().ToString();
                                            MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key2, key2eValue));
                                            if (!string.IsNullOrEmpty(key2eValue) &&
                                                key2eValue.IndexOf("(value not set)") == -1 &&
                                                key2eValue.IndexOf("[NORights]") == -1)
                                            {
                                                // LocalServer32 values often carry command-line
                                                // switches. CheckFileExistParam is used so these do
                                                // not cause a false "missing file".
                                                if (!welteMex.Tools.CheckFileExistParam(key2eValue, ""))
                                                {
                                                    bDel = true;
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    fehlertexte.ErrorMessege = string.Format("Eintrag {0} fehlerhaft", key2);
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                        string.Format("Die Datei {0} vom Eintrag {1} wurde nicht gefunden. Der Eintrag kann deshalb gelöscht werden.", key2eValue, key2));
                                                }
                                            }
                                            else if (string.IsNullOrEmpty(key2eValue) || key2eValue.IndexOf("(value not set)") > -1)
                                            {
                                                List<string> liExcept = new List<string>();
                                                if (!(CheckAllSubFolders(reg, fullKey3, liExcept)))
                                                {
                                                    bDel = true;
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    fehlertexte.ErrorMessege = string.Format("Leerer Eintrag {0}", key2);
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                                        string.Format("Der Eintrag {0} enthält keine Daten. Der Eintrag kann deshalb gelöscht werden.", key2));
                                                }
                                            }
                                            else if (key2eValue.IndexOf("[NORights]") > -1)
                                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                            break;

                                        // ProgID and VersionIndependentProgID share one branch and
                                        // one message. The subkey name in the text tells them
                                        // apart.
                                        case "progid":
                                        case "versionindependentprogid":
                                            reg.ValueKey = "";
                                            string key2fValue = reg.GetValue().ToString();
                                            MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key2, key2fValue));
                                            if (!string.IsNullOrEmpty(key2fValue) &&
                                                key2fValue.IndexOf("(value not set)") == -1 &&
                                                key2fValue.IndexOf("[NORights]") == -1)
                                            {
                                                // A ProgID is accepted if a key with that name
                                                // exists directly under HKEY_CLASSES_ROOT.
                                                if (!ProgIDOK(key2fValue))
                                                {
                                                    bDel = true;
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    fehlertexte.ErrorMessege = "Programmeintrag nicht gefunden";
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                        string.Format("Der Verweis auf die ProgID {0} vom Eintrag {1} wurde nicht gefunden. Der Eintrag kann deshalb gelöscht werden.", key2fValue, key2));
                                                }
                                            }
                                            else if (string.IsNullOrEmpty(key2fValue) || key2fValue.IndexOf("(value not set)") > -1)
                                            {
                                                List<string> liExcept = new List<string>();
                                                if (!(CheckAllSubFolders(reg, fullKey3, liExcept)))
                                                {
                                                    bDel = true;
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    fehlertexte.ErrorMessege = string.Format("Leerer Eintrag {0}", key2);
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                                        string.Format("Der Eintrag {0} enthält keine Daten. Der Eintrag kann deshalb gelöscht werden.", key2));
                                                }
                                            }
                                            else if (key2fValue.IndexOf("[NORights]") > -1)
                                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                            break;

                                        case "shellex":
                                            // An unreadable shellex key is reported and skipped.
                                            // This continue moves on to the next subkey of the
                                            // class.
                                            if (!reg.KeyRights(Security.EXTENDED_READ))
                                            {
                                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                                continue;
                                            }

                                            List<rswDatabase.REGC_KeyList> lShellEx = new List<rswDatabase.REGC_KeyList>();
                                            // CheckShellEx moves reg.SubKey deeper. This is
                                            // harmless here, because the next loop iteration sets
                                            // it again from fullKey2.
                                            lShellEx = CheckShellEx(reg, fehlertexte.InfoText, fullKey2, out bool bShellExDel);

                                            // Shell and shellex findings become their own list
                                            // entries. They do not set bDel, so they are never
                                            // merged into the class entry.
                                            if (lShellEx.Count > 0)
                                            {
                                                // Each entry from CheckShellEx goes to AddErrorKey
                                                // on its own, with its own Path and texts. It stays
                                                // separate from the class entry built after the
                                                // loop.
                                                foreach (rswDatabase.REGC_KeyList delShellEx in lShellEx)
                                                {
                                                    cRegCleaner.AddErrorKey(delShellEx);
                                                }
                                            }
                                            break;

                                        // The shell subkey is handled like shellex: rights first,
                                        // then CheckShell on reg, which now points at the shell
                                        // key.
                                        case "shell":
                                            if (!reg.KeyRights(Security.EXTENDED_READ))
                                            {
                                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                                continue;
                                            }

                                            List<rswDatabase.REGC_KeyList> lShell = new List<rswDatabase.REGC_KeyList>();
                                            // CheckShell receives the class path fullKey2 as the
                                            // caller path for its long texts. The verb findings it
                                            // returns are forwarded unchanged.
                                            lShell = CheckShell(reg, fehlertexte.InfoText, fullKey2, out bool bShelDel);
                                            if (lShell.Count > 0)
                                            {
                                                foreach (rswDatabase.REGC_KeyList delShell in lShell)
                                                {
                                                    cRegCleaner.AddErrorKey(delShell);
                                                }
                                            }
                                            break;
                                    }
                                }
                                // This balances the AppendSpace before the subkey loop.
                                RemoveSpace();
                            }

                            // One entry per CLSID. Its texts come from the last finding, and
                            // RemoveKey holds every queued removal.
                            if (bDel)
                            {
                                rswDatabase.REGC_KeyList ebene2 = new rswDatabase.REGC_KeyList();
                                ebene2.Group = sGroupText;
                                // The Path is the last Pfad. For an AppID finding that is the
                                // class key, and for the other findings it is the flagged subkey.
                                ebene2.Path = fehlertexte.Pfad;
                                ebene2.InfoText = fehlertexte.InfoText;
                                ebene2.ErrorText = fehlertexte.ErrorMessege;
                                ebene2.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                                if (lKeysSD.Count > 0)
                                {
                                    foreach (rswDatabase.REGC_RemoveKey sdElm in lKeysSD)
                                    {
                                        ebene2.RemoveKey.Add(sdElm);
                                    }
                                }
                                // Each class is reported on its own with AddErrorKey. ScanTypeLib
                                // and ScanClasses instead pass a list to AddErrorEntry.
                                cRegCleaner.AddErrorKey(ebene2);
                            }
                        }
                    }
                }
                else
                    cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
            }
            // This balances the AppendSpace at the start of the method.
            RemoveSpace();
        }

        /// <summary>
        /// Scans the class root (or its Wow6432Node copy). File extensions and "*" are checked for
        /// a resolvable ProgID and a valid PersistentHandler. Applications are checked through
        /// their shell verbs. Every other key is treated as a ProgID and checked for CLSID,
        /// DefaultIcon, shellex, shell and CurVer.
        /// </summary>
        private static void ScanClasses(RegistryKey sRootKey, string sSubKey, string sInfoStep)
        {
            MyVars.log.Debug(string.Format(@"{0}Prüfe:{1}\{2}",
                space.ToString(), sRootKey.ToString(), sSubKey));
            AppendSpace();

            // This scan uses its own SybeTo, like the others, and resets SubKey from sSubKey and
            // key1 for every top-level key.
            sybeTo.SybeTo reg = new sybeTo.SybeTo();
            reg.SetIlog = MyVars.log;
            reg.SetPrivileges();
            reg.RootRegistryKey = sRootKey;
            reg.SubKey = sSubKey;
            reg.ValueKey = string.Empty;

            // A missing root produces nothing. On the Wow6432Node pass, if that key is absent only
            // the log line is written.
            if (reg.KeyExist())
            {
                if (reg.KeyRights(Security.EXTENDED_READ))
                {


                    // Pflicht
                    string[] allSubKey1 = reg.GetAllSubKeys();
                    if (allSubKey1 != null)
                    {
                        // Anzahl in der Liste setzen
                        cRegCleaner.SetUpdateInfoView(allSubKey1.Length);

                        // key1 is a top-level name such as ".txt", "*", "Applications", "CLSID" or
                        // a ProgID. The branches below choose the rules by its first character and
                        // its lower-case name.
                        foreach (string key1 in allSubKey1)
                        {
                            // A fresh ErrorTexte per top-level key, starting with the key name as
                            // InfoText, so texts from one key do not carry over into the next.
                            ErrorTexte fehlertexte = new ErrorTexte();
                            fehlertexte.InfoText = key1;

                            // lKeyList receives at most one entry per key. That entry is built at
                            // the end of the loop body and passed to AddErrorEntry.
                            List<rswDatabase.REGC_KeyList> lKeyList = new List<rswDatabase.REGC_KeyList>();
                            // lKeysSD holds removals that survive a whole-key decision: the
                            // whole-extension removal and a broken CurVer removal.
                            List<rswDatabase.REGC_RemoveKey> lKeysSD = new List<rswDatabase.REGC_RemoveKey>();
                            // lKeysSD2 holds subkey removals such as PersistentHandler, CLSID,
                            // DefaultIcon and an unset CurVer. A whole-key removal replaces them
                            // by clearing this list.
                            List<rswDatabase.REGC_RemoveKey> lKeysSD2 = new List<rswDatabase.REGC_RemoveKey>();

                            // bDel gates the emission at the end of the loop body. Every finding
                            // that adds to lKeysSD or lKeysSD2 sets it.
                            bool bDel = false;

                            MyVars.log.Debug(string.Format("{0}Key1:{1}", space.ToString(), key1));
                            cRegCleaner.UpdateInfoView(sInfoStep + key1);

                            // With an empty sSubKey, the key name alone is the path under
                            // HKEY_CLASSES_ROOT. No leading backslash is added.
                            if (sSubKey.Length > 0)
                                reg.SubKey = sSubKey + @"\" + key1;
                            else
                                reg.SubKey = key1;
                            // fullKey2 is the key path relative to the class root, for example
                            // ".txt" on the first pass and "Wow6432Node\.txt" on the second.
                            string fullKey2 = reg.SubKey;

                            // Keys starting with '*' or '.' are extension keys. Their default
                            // value names the ProgID that handles them. This reads key1[0], so it
                            // relies on subkey names never being empty.
                            if ((key1[0] == '*') || (key1[0] == '.'))
                            {
                                reg.ValueKey = "";
                                string key1aValue = reg.GetValue().ToString();
                                MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key1, key1aValue));
                                // An empty or unset default value matches neither branch below.
                                // The extension is not flagged for it and goes on to the subkey
                                // checks.
                                if (!string.IsNullOrEmpty(key1aValue) &&
                                    key1aValue.IndexOf("(value not set)") == -1 &&
                                    key1aValue.IndexOf("[NORights]") == -1)
                                {
                                    // A missing ProgID flags the whole extension key. The nested
                                    // checks below are then skipped, because bDel is already set.
                                    if (!ProgIDOK(key1aValue))
                                    {
                                        // A broken ProgID queues the whole extension key, with
                                        // DelTree, in lKeysSD. The texts come from Localization
                                        // and are formatted with the ProgID and the extension
                                        // name.
                                        bDel = true;
                                        fehlertexte.Pfad = fullKey2;

                                        rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                        lostrem.DelTree = true;
                                        lostrem.Path = fehlertexte.Pfad;
                                        lostrem.RootRegistryKey = reg.RootRegistryKey;
                                        lKeysSD.Add(lostrem);

                                        fehlertexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_39");
                                        fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                            string.Format(Localization.getString("cRegClean_ErrorInfo_31"), key1aValue, key1));
                                    }
                                }
                                else if (key1aValue.IndexOf("[NORights]") > -1)
                                    cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);

                                // KeysSD
                                if (!bDel)
                                {
                                    // The values are read before the rights check. Their count
                                    // decides below whether the key holds anything besides
                                    // subkeys.
                                    Dictionary<string, sybeTo.keyValue> allSubValueKey2 = reg.GetAllSubValues();

                                    // This continue moves to the next top-level key. bDel is still
                                    // false here, so no finding for this extension is lost.
                                    if (!reg.KeyRights(Security.EXTENDED_READ))
                                    {
                                        cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                        continue;
                                    }

                                    string[] allSubKey2 = reg.GetAllSubKeys();
                                    if (allSubKey2 != null)
                                    {
                                        AppendSpace();

                                        foreach (string key2 in allSubKey2)
                                        {
                                            MyVars.log.Debug(string.Format("{0}Key2:{1}", space.ToString(), key2));
                                            reg.SubKey = fullKey2 + @"\" + key2;
                                            string fullKey3 = reg.SubKey;

                                            // Only PersistentHandler is checked. Any other subkey
                                            // is ignored, but it counts in allSubKey2.Length and
                                            // so keeps the extension from being removed whole on
                                            // account of its subkeys.
                                            switch (key2.ToLower())
                                            {
                                                case "persistenthandler":
                                                    reg.ValueKey = "";
                                                    string key2aValue = reg.GetValue().ToString();
                                                    MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key2, key2aValue));
                                                    if (!string.IsNullOrEmpty(key2aValue) &&
                                                        key2aValue.IndexOf("(value not set)") == -1 &&
                                                        key2aValue.IndexOf("[NORights]") == -1)
                                                    {
                                                        // The handler CLSID fails if its key is missing in
                                                        // both views or if it appears in delCLSID.
                                                        if ((cRegCleaner.delCLSID.Contains(key2aValue)) || (!CLSIDIDOK(key2aValue)))
                                                        {
                                                            // Pfad points at the extension key, while the
                                                            // removal below targets the PersistentHandler
                                                            // subkey.
                                                            bDel = true;
                                                            fehlertexte.Pfad = fullKey2;

                                                            rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                            lostrem.DelTree = true;
                                                            lostrem.Path = fullKey3;
                                                            lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                            // The handler removal goes into lKeysSD2, so a
                                                            // whole-extension removal below can replace it.
                                                            lKeysSD2.Add(lostrem);

                                                            fehlertexte.ErrorMessege = "Fehlerhafter CLSID Verweis";
                                                            fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fullKey3,
                                                                string.Format("Der Eintrag verweist auf die fehlenden CLSID {0} und kann deshalb gelöscht werden.", key2aValue));
                                                        }
                                                    }
                                                    else if (string.IsNullOrEmpty(key2aValue) || key2aValue.IndexOf("(value not set)") > -1)
                                                    {
                                                        // An empty PersistentHandler is always flagged.
                                                        // There is no CheckAllSubFolders fallback here,
                                                        // unlike in ScanCLSID.
                                                        bDel = true;
                                                        fehlertexte.Pfad = fullKey2;

                                                        rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                        lostrem.DelTree = true;
                                                        lostrem.Path = fullKey3;
                                                        lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                        lKeysSD2.Add(lostrem);

                                                        fehlertexte.ErrorMessege = string.Format("Fehlerhafter PersistentHandler Eintrag");
                                                        fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fullKey3,
                                                            string.Format("Der PersistentHandler Eintrag enthält keine Daten. Der Eintrag kann deshalb gelöscht werden."));
                                                    }
                                                    else if (key2aValue.IndexOf("[NORights]") > -1)
                                                        cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                                    break;
                                            }
                                        }
                                        // This balances the AppendSpace before the subkey loop.
                                        RemoveSpace();
                                    }

                                    // The extension key is removed whole only when it has no
                                    // subkeys, or all were flagged, and it also has no values.
                                    // Keys with values are kept even if every subkey is bad,
                                    // because they still carry data.
                                    if ((allSubKey2 == null) || (allSubKey2.Length == 0) || (allSubKey2.Length == lKeysSD2.Count))
                                        if ((allSubValueKey2?.Count ?? 0) == 0)
                                        {
                                            // For example, an extension key with no values whose
                                            // only subkey, PersistentHandler, names a missing
                                            // class has allSubKey2.Length 1, equal to
                                            // lKeysSD2.Count 1. The handler removal is dropped and
                                            // the extension key is queued whole. An extension key
                                            // with neither subkeys nor values is queued the same
                                            // way. A null dictionary from GetAllSubValues counts
                                            // as zero values.
                                            bDel = true;
                                            fehlertexte.Pfad = fullKey2;

                                            rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                            lostrem.DelTree = true;
                                            lostrem.Path = fehlertexte.Pfad;
                                            lostrem.RootRegistryKey = reg.RootRegistryKey;
                                            lKeysSD.Add(lostrem);

                                            lKeysSD2.Clear();
                                            fehlertexte.ErrorMessege = string.Format("Leerer Eintrag {0}", key1);
                                            fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                string.Format("Der Eintrag {0} enthält keine oder nur fehlerhafte Einträge. Der Eintrag kann deshalb gelöscht werden.", key1));
                                        }
                                }
                            }
                            else
                                switch (key1.ToLower())
                                {
                                    // These top-level keys are not handled by this branch. CLSID,
                                    // TypeLib, Interface and Wow6432Node have their own scans, and
                                    // the others are left untouched.
                                    case "clsid":
                                    case "typelib":
                                    case "appid":
                                    case "cid":
                                    case "directshow":
                                    case "filter":
                                    case "installer":
                                    case "interface":
                                    case "licenses":
                                    case "svcid":
                                    case "systemfileassociations":
                                    case "wow6432node":
                                        // For these names bDel stays false and the lists stay
                                        // empty, so the emission at the end of the loop body adds
                                        // nothing.
                                        break;

                                    // The Applications key holds one subkey per application. Only
                                    // the shell verbs of an application decide whether its key can
                                    // go.
                                    case "applications":
                                        if (!reg.KeyRights(Security.EXTENDED_READ))
                                        {
                                            cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                            // The continue moves to the next top-level key before
                                            // any AppendSpace for this branch, so no RemoveSpace
                                            // is owed.
                                            continue;
                                        }

                                        string[] allSubKey2ApplicationTemp = reg.GetAllSubKeys();
                                        if (allSubKey2ApplicationTemp != null)
                                        {
                                            AppendSpace();
                                            // key2 is an application key name. It becomes the
                                            // InfoText if that application is queued whole.
                                            foreach (string key2 in allSubKey2ApplicationTemp)
                                            {
                                                MyVars.log.Debug(string.Format("{0}Key2:{1}", space.ToString(), key2));
                                                reg.SubKey = fullKey2 + @"\" + key2;
                                                string fullKey3 = reg.SubKey;

                                                if (!reg.KeyRights(Security.EXTENDED_READ))
                                                {
                                                    cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                                    // An unreadable application key is reported, and the
                                                    // loop moves to the next application before its
                                                    // AppendSpace, so no RemoveSpace is owed.
                                                    continue;
                                                }

                                                string[] allSubKey2Application = reg.GetAllSubKeys();
                                                // If GetAllSubKeys returns null, the application is
                                                // neither checked nor queued.
                                                if (allSubKey2Application != null)
                                                {
                                                    AppendSpace();

                                                    // iShellCount counts the subkeys of the application
                                                    // key that failed. It is compared with the subkey
                                                    // count to decide whether the whole application key
                                                    // can go.
                                                    int iShellCount = 0;
                                                    List<rswDatabase.REGC_KeyList> lShell = new List<rswDatabase.REGC_KeyList>(); ;
                                                    // The values are read while reg.SubKey is still on
                                                    // the application key, before the loop moves SubKey
                                                    // down to its children.
                                                    Dictionary<string, sybeTo.keyValue> allSubValueKey2apllication = reg.GetAllSubValues();

                                                    foreach (string key2application in allSubKey2Application)
                                                    {
                                                        MyVars.log.Debug(string.Format("{0}Key3:{1}", space.ToString(), key2application));
                                                        reg.SubKey = fullKey3 + @"\" + key2application;
                                                        string fullKey4 = reg.SubKey;
                                                        // Only a subkey named shell is examined. Any other
                                                        // subkey counts in the total but never in
                                                        // iShellCount, which keeps such an application from
                                                        // being removed whole.
                                                        switch (key2application.ToLower())
                                                        {
                                                            case "shell":
                                                                if (!reg.KeyRights(Security.EXTENDED_READ))
                                                                {
                                                                    cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                                                    continue;
                                                                }

                                                                // lShell is replaced on each "shell" subkey, so only
                                                                // the findings of the last one are kept.
                                                                lShell = CheckShell(reg,fehlertexte.InfoText, fullKey2, out bool bShellAppDel);
                                                                // bShellAppDel is true only when CheckShell queued
                                                                // the whole shell key. Partial verb findings leave
                                                                // iShellCount unchanged.
                                                                if (bShellAppDel)
                                                                    iShellCount++;

                                                                break;
                                                        }
                                                    }

                                                    // An application whose subkeys are all failed
                                                    // shells, or which has no subkeys, and which also
                                                    // has no values, is removed whole. The continue
                                                    // skips adding the separate shell entries, because
                                                    // they lie inside the removed key.
                                                    if ((allSubKey2Application.Length == 0) || (allSubKey2Application.Length == iShellCount))
                                                    {
                                                        // For example, an application key "app.exe" with no
                                                        // values and a single shell subkey whose verbs all
                                                        // failed has Length 1 and iShellCount 1, so the
                                                        // application key is queued whole. If it had a
                                                        // value, or a second subkey with any other name, its
                                                        // shell findings would be added one by one instead.
                                                        if ((allSubValueKey2apllication?.Count ?? 0) == 0)
                                                        {
                                                            // InfoText and Pfad switch to the application's name
                                                            // and key, so the entry describes the application
                                                            // rather than the Applications root.
                                                            fehlertexte.InfoText = key2;
                                                            fehlertexte.Pfad = fullKey3;
                                                            fehlertexte.ErrorMessege = @"Leerer Applications Eintrag";
                                                            // The shell finding's long text is carried over
                                                            // first, then SetErrroMessegeLong is called with
                                                            // this entry's explanation.
                                                            if (lShell.Count > 0)
                                                                fehlertexte.ErrorMessegeLong = lShell[0].ErrorTextLong;
                                                            fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fullKey3,
                                                                string.Format("Der Eintrag {0} enthält keine oder nur fehlerhafte Einträge und kann deshalb gelöscht werden.", key2));

                                                            rswDatabase.REGC_KeyList ebene3 = new rswDatabase.REGC_KeyList();
                                                            ebene3.Group = sGroupText;
                                                            ebene3.Path = fehlertexte.Pfad;
                                                            ebene3.InfoText = fehlertexte.InfoText;
                                                            ebene3.ErrorText = fehlertexte.ErrorMessege;
                                                            ebene3.ErrorTextLong = fehlertexte.ErrorMessegeLong;

                                                            rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                            lostrem.DelTree = true;
                                                            lostrem.Path = fullKey3;
                                                            lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                            ebene3.RemoveKey.Add(lostrem);

                                                            // The application entry is added on its own with
                                                            // AddErrorKey. The top-level bDel is not set, so
                                                            // nothing is emitted for Applications at the end of
                                                            // the loop body.
                                                            cRegCleaner.AddErrorKey(ebene3);
                                                            // This RemoveSpace balances the AppendSpace before
                                                            // the application's subkey loop, because the
                                                            // continue skips the one after the shell entries.
                                                            RemoveSpace();
                                                            continue;
                                                        }
                                                    }
                                                    // The entries from the last shell subkey checked are
                                                    // added unchanged, each as its own finding.
                                                    foreach (rswDatabase.REGC_KeyList dvrElm in lShell)
                                                    {
                                                        cRegCleaner.AddErrorKey(dvrElm);
                                                    }
                                                    RemoveSpace();
                                                }

                                            }
                                            // This balances the AppendSpace before the application
                                            // loop.
                                            RemoveSpace();
                                        }
                                        break;

                                    default:
                                        // Every other top-level key is treated as a ProgID. Its
                                        // default value is the display name and is used as
                                        // InfoText when set.
                                        reg.ValueKey = string.Empty;
                                        fehlertexte.InfoText = reg.GetValue().ToString();
                                        if (string.IsNullOrEmpty(fehlertexte.InfoText) ||
                                            fehlertexte.InfoText.IndexOf("(value not set)") > -1 ||
                                            fehlertexte.InfoText.IndexOf("[NORights]") > -1)
                                        {
                                            fehlertexte.InfoText = key1;
                                        }

                                        // As for extension keys, the values are read before the
                                        // rights check. Their count decides below whether the
                                        // ProgID key can be removed whole.
                                        Dictionary<string, sybeTo.keyValue> allSubValueKey1 = reg.GetAllSubValues();
                                        if (!reg.KeyRights(Security.EXTENDED_READ))
                                        {
                                            cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                            // The continue moves to the next top-level key. bDel
                                            // is still false, so nothing is emitted for this
                                            // ProgID.
                                            continue;
                                        }

                                        // optional
                                        string[] allSubKey2 = reg.GetAllSubKeys();
                                        if (allSubKey2 != null)
                                        {
                                            AppendSpace();

                                            // iShellCount counts subkeys that failed their check
                                            // or were removed whole. It is compared with
                                            // allSubKey2.Length after the loop.
                                            int iShellCount = 0;
                                            // lShell and lShellEx keep the findings of the shell
                                            // and shellex subkeys, so they are added only when the
                                            // ProgID key itself is kept.
                                            List<rswDatabase.REGC_KeyList> lShell = new List<rswDatabase.REGC_KeyList>();
                                            List<rswDatabase.REGC_KeyList> lShellEx = new List<rswDatabase.REGC_KeyList>();

                                            foreach (string key2 in allSubKey2)
                                            {
                                                MyVars.log.Debug(string.Format("{0}Key2:{1}", space.ToString(), key2));
                                                reg.SubKey = fullKey2 + @"\" + key2;
                                                string fullKey3 = reg.SubKey;

                                                // Only CLSID, DefaultIcon, shellex, shell and CurVer
                                                // are examined. Other subkeys count in
                                                // allSubKey2.Length but never in iShellCount.
                                                switch (key2.ToLower())
                                                {
                                                    // Pflicht
                                                    case "clsid":
                                                        reg.ValueKey = "";
                                                        string key2CLSIDValue = reg.GetValue().ToString();
                                                        // The CLSID may sit either in the default value of
                                                        // the CLSID subkey or in a value named "CLSID". The
                                                        // named value is tried only when the default is
                                                        // empty.
                                                        if ((string.IsNullOrEmpty(key2CLSIDValue)) || (key2CLSIDValue.IndexOf("(value not set)") > -1))
                                                        {
                                                            reg.ValueKey = "CLSID";
                                                            // With ValueKey "CLSID", KeyExist looks for a value
                                                            // of that name in the CLSID subkey. If that value is
                                                            // absent, the empty default stays and is judged
                                                            // below.
                                                            if (reg.KeyExist())
                                                                key2CLSIDValue = reg.GetValue().ToString();
                                                        }
                                                        MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key2, key2CLSIDValue));
                                                        // Any value without "[NORights]" is checked,
                                                        // including an empty one. An empty CLSID cannot
                                                        // exist as a key, so it is flagged with the "Leere
                                                        // CLSID" text.
                                                        if (key2CLSIDValue.IndexOf("[NORights]") == -1)
                                                        {
                                                            // For example, a CLSID whose key is absent under
                                                            // both CLSID and Wow6432Node\CLSID makes CLSIDIDOK
                                                            // false, so the CLSID subkey is queued and counted
                                                            // in iShellCount. A value found in delCLSID is
                                                            // queued even if its key still exists.
                                                            if ((cRegCleaner.delCLSID.Contains(key2CLSIDValue)) || (!CLSIDIDOK(key2CLSIDValue)))
                                                            {
                                                                bDel = true;
                                                                fehlertexte.Pfad = fullKey3;

                                                                rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                                lostrem.DelTree = true;
                                                                lostrem.Path = fullKey3;
                                                                lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                                lKeysSD2.Add(lostrem);

                                                                // The message is chosen in this order: an id found
                                                                // in delCLSID, then an empty value, then a missing
                                                                // class key.
                                                                if (cRegCleaner.delCLSID.Contains(key2CLSIDValue))
                                                                {
                                                                    fehlertexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_40");
                                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                                                        string.Format(Localization.getString("cRegClean_ErrorInfo_41"), key2CLSIDValue, fullKey3));
                                                                }
                                                                else if ((string.IsNullOrEmpty(key2CLSIDValue)) || (key2CLSIDValue.IndexOf("(value not set)") > -1))
                                                                {
                                                                    fehlertexte.ErrorMessege = "Leere CLSID";
                                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                                        string.Format("Im Eintrag {0} wurde keine CLSID angegeben. Der Eintrag kann gelöscht werden.", fullKey3));
                                                                }
                                                                else
                                                                {
                                                                    fehlertexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_42");
                                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                                                        string.Format(Localization.getString("cRegClean_ErrorInfo_43"), key2CLSIDValue, fullKey3)); 
                                                                }
                                                                iShellCount++;
                                                            }
                                                        }
                                                        else if (key2CLSIDValue.IndexOf("[NORights]") > -1)
                                                        {
                                                            cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                                        }
                                                        break;
                                                    // Under a ProgID, DefaultIcon follows the ScanCLSID
                                                    // check, with two differences. An unset value is
                                                    // flagged without CheckAllSubFolders, and icons
                                                    // starting with "%1" pass.
                                                    case "defaulticon":
                                                        reg.ValueKey = "";
                                                        string key2aValue = reg.GetValue().ToString();
                                                        MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key2, key2aValue));
                                                        if (!string.IsNullOrEmpty(key2aValue) &&
                                                            key2aValue.IndexOf("(value not set)") == -1 &&
                                                            key2aValue.IndexOf("[NORights]") == -1)
                                                        {
                                                            // Icons beginning with "%1" take the icon from the
                                                            // file itself, so there is no file to look for.
                                                            if (!welteMex.Tools.CheckIconExist(key2aValue) && !key2aValue.StartsWith("%1"))
                                                            {
                                                                bDel = true;
                                                                fehlertexte.Pfad = fullKey3;

                                                                rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                                lostrem.DelTree = true;
                                                                lostrem.Path = fullKey3;
                                                                lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                                lKeysSD2.Add(lostrem);

                                                                fehlertexte.ErrorMessege = "Icon nicht gefunden";
                                                                fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                                    string.Format("Der Eintrag {0} verweist auf die Symboldatei {1} welche nicht vorhanden ist. Damit nicht unnötig nach der Datei gesucht wird, sollte der Eintrag gelöscht werden.",
                                                                    fullKey3, key2aValue));
                                                                iShellCount++;
                                                            }
                                                        }
                                                        else if (key2aValue.IndexOf("(value not set)") > -1)
                                                        {
                                                            // Only the "(value not set)" marker reaches this
                                                            // branch. An empty string matches none of the three
                                                            // conditions, so such an icon key is neither flagged
                                                            // nor counted.
                                                            bDel = true;
                                                            fehlertexte.Pfad = fullKey3;

                                                            rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                            lostrem.DelTree = true;
                                                            lostrem.Path = fullKey3;
                                                            lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                            lKeysSD2.Add(lostrem);

                                                            fehlertexte.ErrorMessege = "Kein Standaricon angegeben";
                                                            fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                                string.Format("Im Eintrag {0} wurde keine Symboldatei angegeben. Der Eintrag kann gelöscht werden.",
                                                                fullKey3));
                                                            iShellCount++;
                                                        }
                                                        else if (key2aValue.IndexOf("[NORights]") > -1)
                                                            cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                                        break;

                                                    case "shellex":
                                                        if (!reg.KeyRights(Security.EXTENDED_READ))
                                                        {
                                                            cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                                            continue;
                                                        }

                                                        // The ProgID's shellex path fullKey3 is passed as
                                                        // the caller path, whereas ScanCLSID passes the
                                                        // class key.
                                                        lShellEx = CheckShellEx(reg, fehlertexte.InfoText, fullKey3, out bool bShellExDel);
                                                        // A shellex that CheckShellEx did not remove whole
                                                        // does not count toward iShellCount. Its partial
                                                        // findings stay in lShellEx for reporting below.
                                                        if (!bShellExDel)
                                                            continue;

                                                        iShellCount++;
                                                        break;

                                                    case "shell":
                                                        if (!reg.KeyRights(Security.EXTENDED_READ))
                                                        {
                                                            cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                                            continue;
                                                        }
                                                        
                                                        // bShellDel is true only when CheckShell queued the
                                                        // whole shell key. The returned findings stay in
                                                        // lShell either way and are reported only if the
                                                        // ProgID key is kept.
                                                        lShell = CheckShell(reg, fehlertexte.InfoText, fullKey3, out bool bShellDel);
                                                        if (!bShellDel)
                                                            continue;

                                                        iShellCount++;
                                                        break;

                                                    case "curver":                                                       
                                                        reg.ValueKey = "";
                                                        string key2curverValue = reg.GetValue().ToString();
                                                        if (string.IsNullOrEmpty(key2curverValue) || key2curverValue.IndexOf("(value not set)") > -1)
                                                        {
                                                            // CurVer uses the same two spellings as CLSID: the
                                                            // default value first, then a value named "CurVer".
                                                            reg.ValueKey = "CurVer";
                                                            if (reg.KeyExist())
                                                                key2curverValue = reg.GetValue().ToString();
                                                        }
                                                        MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key2, key2curverValue));
                                                        if (!string.IsNullOrEmpty(key2curverValue) &&
                                                            key2curverValue.IndexOf("(value not set)") == -1 &&
                                                            key2curverValue.IndexOf("[NORights]") == -1)
                                                        {
                                                            // ProgIDOK accepts the CurVer target when a key of
                                                            // that name exists directly under the class root. It
                                                            // has no Wow6432Node pass.
                                                            if (!ProgIDOK(key2curverValue))
                                                            {
                                                                // Unlike the other failing branches in this loop,
                                                                // this one leaves iShellCount unchanged. A broken
                                                                // CurVer alone therefore does not let the ProgID key
                                                                // count as fully failed.
                                                                bDel = true;
                                                                fehlertexte.Pfad = fullKey3;

                                                                rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                                lostrem.DelTree = true;
                                                                lostrem.Path = fullKey3;
                                                                lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                                // This finding goes into lKeysSD, not lKeysSD2. That
                                                                // list survives the whole-key replacement below, so
                                                                // a broken CurVer can appear next to the removal of
                                                                // its own parent key.
                                                                lKeysSD.Add(lostrem);

                                                                fehlertexte.ErrorMessege = "Fehlerhafte Programm ID";
                                                                fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                                    string.Format("Der Eintrag Verweist auf die nicht vorhandene Programm ID {0} und kann deshalb gelöscht werden.",
                                                                    key2curverValue));
                                                            }
                                                        }
                                                        else if (key2curverValue.IndexOf("(value not set)") > -1)
                                                        {
                                                            // An unset CurVer is flagged directly, counted in
                                                            // iShellCount, and put in lKeysSD2 like the other
                                                            // subkey findings.
                                                            bDel = true;
                                                            fehlertexte.Pfad = fullKey3;

                                                            rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                            lostrem.DelTree = true;
                                                            lostrem.Path = fullKey3;
                                                            lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                            lKeysSD2.Add(lostrem);

                                                            fehlertexte.ErrorMessege = "Kein Verweis angegeben";
                                                            fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                                string.Format("Im Eintrag {0} wurde kein Verweis angegeben. Der Eintrag kann gelöscht werden.",
                                                                fullKey3));
                                                            iShellCount++;
                                                        }
                                                        else if (key2curverValue.IndexOf("[NORights]") > -1)
                                                            cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                                        break;
                                                }
                                            }

                                            // Like extension keys, a ProgID is removed whole only
                                            // when all its subkeys failed and it has no values.
                                            // iShellCount is incremented by every failing check in
                                            // the loop above.
                                            if ((allSubKey2.Length == 0) || (allSubKey2.Length == iShellCount))
                                                if ((allSubValueKey1?.Count ?? 0) == 0)
                                                {
                                                    // For example, a ProgID with no values and two
                                                    // subkeys, a CLSID naming a missing class and a
                                                    // DefaultIcon naming a missing file, reaches
                                                    // iShellCount 2, equal to allSubKey2.Length 2. The
                                                    // two subkey removals are replaced by one removal of
                                                    // the ProgID key. A ProgID with no subkeys and no
                                                    // values is queued the same way.
                                                    bDel = true;
                                                    fehlertexte.Pfad = fullKey2;

                                                    // Individual subkey removals are replaced by the
                                                    // single removal of the ProgID key.
                                                    lKeysSD2.Clear();
                                                    // The whole-key removal goes into lKeysSD2 after the
                                                    // clear. Any CurVer removal in lKeysSD survives and
                                                    // is emitted with it.
                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fullKey2;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD2.Add(lostrem);


                                                    fehlertexte.ErrorMessege = "Keine Einträge vorhanden";
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                        string.Format("Im Eintrag {0} sind keine oder nur fehlerhafte Einträge vorhanden. Der Eintrag kann gelöscht werden.",
                                                        fullKey2));
                                                    // The break leaves the switch and skips the
                                                    // RemoveSpace at the end of this case, so the
                                                    // indentation is undone here instead.
                                                    RemoveSpace();
                                                    break;
                                                }

                                            // When the key is kept, the shell and shellex findings
                                            // are added as separate entries.
                                            if ((lShell.Count > 0) || (lShellEx.Count > 0))
                                            {
                                                // Shell and shellex findings are added one by one
                                                // through AddErrorKey, outside the lKeyList entry
                                                // built at the end of the loop body.
                                                if (lShellEx.Count > 0)
                                                    foreach (rswDatabase.REGC_KeyList sdEbeneLs in lShellEx)
                                                    {
                                                        cRegCleaner.AddErrorKey(sdEbeneLs);
                                                    }

                                                if (lShell.Count > 0)
                                                    foreach (rswDatabase.REGC_KeyList sdEbeneLs in lShell)
                                                    {
                                                        cRegCleaner.AddErrorKey(sdEbeneLs);
                                                    }
                                            }
                                            // This balances the AppendSpace before the ProgID's
                                            // subkey loop.
                                            RemoveSpace();
                                        }
                                        break;
                                }

                            if (bDel)
                            {
                                if ((lKeysSD.Count > 0) || (lKeysSD2.Count > 0))
                                {
                                    // CurVer and subkey findings for this class are merged into
                                    // one entry. It uses the texts of the last finding.
                                    rswDatabase.REGC_KeyList ebene0 = new rswDatabase.REGC_KeyList();
                                    ebene0.Group = sGroupText;
                                    // The Path and texts come from the last finding in this key.
                                    // For a whole-key removal, that is the key itself.
                                    ebene0.Path = fehlertexte.Pfad;
                                    ebene0.InfoText = fehlertexte.InfoText;
                                    ebene0.ErrorText = fehlertexte.ErrorMessege;
                                    ebene0.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                                    foreach (rswDatabase.REGC_RemoveKey sdElm in lKeysSD)
                                    {
                                        ebene0.RemoveKey.Add(sdElm);
                                    }
                                    foreach (rswDatabase.REGC_RemoveKey sdElm in lKeysSD2)
                                    {
                                        ebene0.RemoveKey.Add(sdElm);
                                    }
                                    lKeyList.Add(ebene0);
                                }

                                // At this point lKeyList holds exactly the one entry built above,
                                // because bDel is only ever set together with an addition to
                                // lKeysSD or lKeysSD2.
                                cRegCleaner.AddErrorEntry(lKeyList);
                            }
                        }
                    }
                }
                else
                    cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);      
            }
            // This balances the AppendSpace at the start of the method.
            RemoveSpace();
        }

        /// <summary>
        /// Each subkey of Browser Helper Objects is named by a CLSID. The entry is flagged when
        /// that CLSID is missing in both views or is listed in delCLSID.
        /// </summary>
        private static void ScanBHObj(RegistryKey sRootKey, string sSubKey, string sInfoStep)
        {
            MyVars.log.Debug(string.Format(@"{0}Prüfe:{1}\{2}",
                space.ToString(), sRootKey.ToString(), sSubKey));
            AppendSpace();

            // Like every scan, this one uses its own SybeTo. Here reg only addresses the Browser
            // Helper Objects key and supplies its root for the removals.
            sybeTo.SybeTo reg = new sybeTo.SybeTo();
            reg.SetIlog = MyVars.log;
            reg.SetPrivileges();

            reg.RootRegistryKey = sRootKey;
            reg.SubKey = sSubKey;
            reg.ValueKey = string.Empty;

            // Pflicht
            string fullKey1 = reg.SubKey;
            // A missing Browser Helper Objects key produces no entry and no rights error.
            if (reg.KeyExist())
            {
                if (reg.KeyRights(Security.EXTENDED_READ))
                {
                    string[] allSubKey1 = reg.GetAllSubKeys();
                    if (allSubKey1 != null)
                    {
                        // Anzahl in der Liste setzen
                        cRegCleaner.SetUpdateInfoView(allSubKey1.Length);

                        foreach (string key1 in allSubKey1)
                        {
                            bool bDel = false;
                            List<rswDatabase.REGC_RemoveKey> lKeysSD = new List<rswDatabase.REGC_RemoveKey>();

                            ErrorTexte fehlertexte = new ErrorTexte();
                            // InfoText stays the key name. The default value of a helper key is
                            // never read.
                            fehlertexte.InfoText = key1;

                            // The path is built without writing it into reg.SubKey, so reg stays
                            // on the BHO root for the whole loop.
                            string fullKey2 = fullKey1 + @"\" + key1;
                            MyVars.log.Debug(string.Format("{0}Key2:{1}", space.ToString(), key1));
                            cRegCleaner.UpdateInfoView(sInfoStep + key1);

                            // The key name itself is the CLSID under test. No value of the helper
                            // key is read.
                            string key2aValue = key1;
                            // Prüfen, ob diese CLSID nicht Bestandteil einer ValidClSID Liste ist.
                            if (cRegCleaner.delCLSID.Contains(key2aValue) || !(CLSIDIDOK(key2aValue)))
                            {
                                // For example, a helper key whose name is absent under CLSID and,
                                // on 64-bit, under Wow6432Node\CLSID is queued whole with DelTree.
                                // A name listed in delCLSID is queued even if its class key
                                // exists.
                                bDel = true;
                                fehlertexte.Pfad = fullKey2;

                                rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                lostrem.DelTree = true;
                                lostrem.Path = fehlertexte.Pfad;
                                // reg.RootRegistryKey is HKEY_LOCAL_MACHINE here, so the removal
                                // targets the helper key below Browser Helper Objects, not a key
                                // under the class root.
                                lostrem.RootRegistryKey = reg.RootRegistryKey;
                                lKeysSD.Add(lostrem);

                                fehlertexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_42");
                                // The second argument is fullKey1, the Browser Helper Objects
                                // path, where the other scans pass the entry's own parent key.
                                fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey1, fehlertexte.Pfad,
                                    string.Format("Der Eintrag verweist auf die fehlende CLSID {0} und kann deshalb gelöscht werden.", key2aValue));
                            }

                            // bDel and lKeysSD are set together, so both parts of this test hold
                            // for every flagged helper, and the entry carries one removal.
                            if ((bDel) && (lKeysSD.Count > 0))
                            {
                                rswDatabase.REGC_KeyList ebene0 = new rswDatabase.REGC_KeyList();
                                ebene0.Group = sGroupText;
                                ebene0.Path = fehlertexte.Pfad;
                                ebene0.InfoText = fehlertexte.InfoText;
                                ebene0.ErrorText = fehlertexte.ErrorMessege;
                                ebene0.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                                foreach (rswDatabase.REGC_RemoveKey sdElm in lKeysSD)
                                {
                                    ebene0.RemoveKey.Add(sdElm);
                                }

                                // Each helper is reported on its own with AddErrorKey.
                                cRegCleaner.AddErrorKey(ebene0);
                            }
                        }
                    }
                }
                else
                    cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
            }
            // This balances the AppendSpace at the start of the method.
            RemoveSpace();
        }

        /// <summary>
        /// Checks each interface's TypeLib and ProxyStubClsid(32) references. The interface key is
        /// removed whole when every subkey failed or it has none.
        /// </summary>
        private static void ScanInterface(RegistryKey sRootKey, string sSubKey, string sInfoStep)
        {
            MyVars.log.Debug(string.Format(@"{0}Prüfe:{1}\{2}",
                space.ToString(), sRootKey.ToString(), sSubKey));
            AppendSpace();

            // Like every scan, this one uses its own SybeTo. The TypeLib and CLSID lookups below
            // use separate instances inside the helpers.
            sybeTo.SybeTo reg = new sybeTo.SybeTo();
            reg.SetIlog = MyVars.log;
            reg.SetPrivileges();
            reg.RootRegistryKey = sRootKey;
            reg.SubKey = sSubKey;
            reg.ValueKey = string.Empty;

            // fullKey1 keeps "Interface" or "Wow6432Node\Interface", and every interface path is
            // rebuilt from it.
            string fullKey1 = reg.SubKey;
            if (reg.KeyExist())
            {
                if (reg.KeyRights(Security.EXTENDED_READ))
                {
                    // Pflicht
                    string[] allSubKey1 = reg.GetAllSubKeys();
                    if (allSubKey1 != null)
                    {
                        // Anzahl in der Liste setzen
                        cRegCleaner.SetUpdateInfoView(allSubKey1.Length);

                        foreach (string key1 in allSubKey1)
                        {
                            // Unlike the other scans, no debug line is written per interface key.
                            // Only the progress label is updated.
                            cRegCleaner.UpdateInfoView(sInfoStep + key1);

                            reg.SubKey = fullKey1 + @"\" + key1;
                            string fullKey2 = reg.SubKey;

                            // lKeysSD collects the reference removals of this interface. Its count
                            // is compared with the subkey count after the loop.
                            List<rswDatabase.REGC_RemoveKey> lKeysSD = new List<rswDatabase.REGC_RemoveKey>();
                            ErrorTexte fehlertexte = new ErrorTexte();

                            // Pfilcht
                            reg.ValueKey = string.Empty;
                            // The interface key's default value becomes InfoText when it holds
                            // real text. Otherwise the interface id is shown.
                            fehlertexte.InfoText = reg.GetValue().ToString();
                            if (string.IsNullOrEmpty(fehlertexte.InfoText) ||
                                fehlertexte.InfoText.IndexOf("(value not set)") > -1 ||
                                fehlertexte.InfoText.IndexOf("[NORights]") > -1)
                            {
                                fehlertexte.InfoText = key1;
                            }

                            // An unreadable interface is reported and skipped before any
                            // AppendSpace, so no RemoveSpace is owed.
                            if (!reg.KeyRights(Security.EXTENDED_READ))
                            {
                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                continue;
                            }

                            // Optional
                            string[] allSubKey2 = reg.GetAllSubKeys();
                            // If GetAllSubKeys returns null, neither the references nor the
                            // interface itself are judged.
                            if (allSubKey2 != null)
                            {
                                AppendSpace();

                                foreach (string key2 in allSubKey2)
                                {
                                    MyVars.log.Debug(string.Format("{0}Key3:{1}", space.ToString(), key2));
                                    reg.SubKey = fullKey2 + @"\" + key2;
                                    string fullKey3 = reg.SubKey;

                                    // Only TypeLib, ProxyStubClsid and ProxyStubClsid32 are
                                    // checked. Every other subkey counts in the total used for the
                                    // whole-interface decision.
                                    switch (key2.ToLower())
                                    {
                                        case "typelib":
                                            reg.ValueKey = "";
                                            string key2aValue = reg.GetValue().ToString();
                                            MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key2, key2aValue));
                                            if (!string.IsNullOrEmpty(key2aValue) &&
                                                key2aValue.IndexOf("(value not set)") == -1 &&
                                                key2aValue.IndexOf("[NORights]") == -1)
                                            {
                                                // Relies on delTypeLib having been filled by the
                                                // TypeLib scans earlier in StartCheck.
                                                if (cRegCleaner.delTypeLib.Contains(key2aValue) || !TypeLibIDOK(key2aValue))
                                                {
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    // The texts use the same Localization keys as the
                                                    // TypeLib branch in ScanCLSID, formatted with the
                                                    // library id and the subkey name.
                                                    fehlertexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_36");
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                        string.Format(Localization.getString("cRegClean_ErrorInfo_37"), key2aValue, key2));
                                                }
                                            }
                                            else if (string.IsNullOrEmpty(key2aValue) || key2aValue.IndexOf("(value not set)") > -1)
                                            {
                                                // An empty or unset TypeLib follows the
                                                // CheckAllSubFolders rule from ScanCLSID, with an
                                                // empty exception list.
                                                List<string> liExcept = new List<string>();
                                                if (!(CheckAllSubFolders(reg, fullKey3, liExcept)))
                                                {
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    fehlertexte.ErrorMessege = string.Format("Leerer Eintrag {0}", key2);
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                                        string.Format("Der Eintrag {0} enthält keine Daten. Der Eintrag kann deshalb gelöscht werden.", key2));
                                                }
                                            }
                                            else if (key2aValue.IndexOf("[NORights]") > -1)
                                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                            break;

                                        case "proxystubclsid":
                                        case "proxystubclsid32":
                                            reg.ValueKey = "";
                                            string key2bValue = reg.GetValue().ToString();
                                            MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key2, key2bValue));
                                            if (!string.IsNullOrEmpty(key2bValue) &&
                                                key2bValue.IndexOf("(value not set)") == -1 &&
                                                key2bValue.IndexOf("[NORights]") == -1)
                                            {
                                                // A proxy stub id fails when it is listed in
                                                // delCLSID or its key is missing under both CLSID
                                                // and, on 64-bit, Wow6432Node\CLSID.
                                                if ((cRegCleaner.delCLSID.Contains(key2bValue)) || (!(CLSIDIDOK(key2bValue))))
                                                {
                                                    fehlertexte.Pfad = fullKey3;

                                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                    lostrem.DelTree = true;
                                                    lostrem.Path = fehlertexte.Pfad;
                                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                    lKeysSD.Add(lostrem);

                                                    fehlertexte.ErrorMessege = "Fehlerhafter CLSID Verweis";
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                                        string.Format("Der Eintrag verweist auf die fehlenden CLSID {0} und kann deshalb gelöscht werden.", key2bValue));
                                                }
                                            }
                                            else if (string.IsNullOrEmpty(key2bValue) || key2bValue.IndexOf("(value not set)") > -1)
                                            {
                                                // An empty or unset proxy stub value is queued
                                                // directly, without the CheckAllSubFolders step that
                                                // the TypeLib branch uses.
                                                fehlertexte.Pfad = fullKey3;

                                                rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                lostrem.DelTree = true;
                                                lostrem.Path = fehlertexte.Pfad;
                                                lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                lKeysSD.Add(lostrem);

                                                fehlertexte.ErrorMessege = string.Format("Fehlerhafter {0} Eintrag", key2);
                                                fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                                    string.Format("Der {0} Eintrag enthält keine Daten. Der Eintrag kann deshalb gelöscht werden.",
                                                    key2));
                                            }
                                            else if (key2bValue.IndexOf("[NORights]") > -1)
                                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                            break;
                                    }
                                }
                                // This balances the AppendSpace before the subkey loop. Both
                                // decisions below run only when the subkeys could be listed.
                                RemoveSpace();

                                // The count is compared against all subkeys, not just the checked
                                // ones. So an interface with any other subkey, such as NumMethods,
                                // is never removed whole for bad references alone.
                                if ((lKeysSD.Count == allSubKey2.Length) || (allSubKey2.Length == 0))
                                {
                                    // For example, an interface with exactly two subkeys,
                                    // ProxyStubClsid32 and TypeLib, both flagged, gives
                                    // lKeysSD.Count 2, equal to allSubKey2.Length 2. One removal
                                    // of the interface key replaces them. With a third subkey of
                                    // any other name, the two removals are listed instead. An
                                    // interface with no subkeys is queued whole.
                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                    lostrem.DelTree = true;
                                    lostrem.Path = fullKey2;
                                    lostrem.RootRegistryKey = reg.RootRegistryKey;

                                    fehlertexte.Pfad = fullKey2;
                                    // The interface-level texts replace those of the last finding,
                                    // so the single entry describes the interface key.
                                    fehlertexte.ErrorMessege = string.Format("Interface Eintrag fehlerhaft");
                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fullKey2,
                                        string.Format("Die Interface Eintrag enthält keine oder nur fehlerhafte Einträge und kann deshalb gelöscht werden."));

                                    rswDatabase.REGC_KeyList ebene2 = new rswDatabase.REGC_KeyList();
                                    ebene2.Group = sGroupText;
                                    ebene2.Path = fehlertexte.Pfad;
                                    ebene2.InfoText = fehlertexte.InfoText;
                                    ebene2.ErrorText = fehlertexte.ErrorMessege;
                                    ebene2.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                                    // Only the interface removal is added. The reference removals
                                    // in lKeysSD lie inside it and are not emitted.
                                    ebene2.RemoveKey.Add(lostrem);

                                    cRegCleaner.AddErrorKey(ebene2);
                                }
                                else if (lKeysSD.Count > 0)
                                {
                                    // For a partly failed interface, the Path and texts come from
                                    // the last flagged reference, and every queued reference
                                    // removal is attached.
                                    rswDatabase.REGC_KeyList ebene2 = new rswDatabase.REGC_KeyList();
                                    ebene2.Group = sGroupText;
                                    ebene2.Path = fehlertexte.Pfad;
                                    ebene2.InfoText = fehlertexte.InfoText;
                                    ebene2.ErrorText = fehlertexte.ErrorMessege;
                                    ebene2.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                                    foreach (rswDatabase.REGC_RemoveKey sdElm in lKeysSD)
                                    {
                                        ebene2.RemoveKey.Add(sdElm);
                                    }

                                    cRegCleaner.AddErrorKey(ebene2);
                                }
                            }
                        }
                    }
                }
                else
                    cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
            }
            // This balances the AppendSpace at the start of the method.
            RemoveSpace();
        }

        /// <summary>
        /// Prüft und entfernt Fehlerhafte Contextmenüeinträge (Shell)
        /// </summary>
        /// <param name="reg">SybeTo Objekt (sybeTo.dll).</param>
        /// <param name="sInfoText">InfoText den der Hauptaufrufende Key hat.</param>
        /// <param name="fullKey2">FullPath des CS-Caller objektes um davon einen Fehlertext zu erstellen.</param>
        /// <returns>Gibt die Return des Entfernens zurück.</returns>
        private static List<rswDatabase.REGC_KeyList> CheckShell
            (sybeTo.SybeTo reg, string sInfoText, string fullKey2, out bool bDelShell)
        {
            // reg.SubKey must point at the shell key when this is called, because its value
            // becomes key2fullPath, the base of every path built here. On return, reg.SubKey
            // points at the last key visited, and ValueKey may still be "DelegateExecute" or
            // "Clsid". Callers must set both before reading again.
            List<rswDatabase.REGC_KeyList> lShell = new List<rswDatabase.REGC_KeyList>();
            // lKeysSD holds removals of whole verb keys. Its count is compared with the number of
            // verbs at the end.
            List<rswDatabase.REGC_RemoveKey> lKeysSD = new List<rswDatabase.REGC_RemoveKey>();
            // lKeysSD2 holds the command and DropTarget removals of the current verb. It is
            // emptied after each verb that produced any.
            List<rswDatabase.REGC_RemoveKey> lKeysSD2 = new List<rswDatabase.REGC_RemoveKey>();
            // One ErrorTexte serves all verbs, so each entry takes the Pfad and texts of the most
            // recent finding. InfoText is reset to sInfoText with every finding.
            ErrorTexte fehlertexte = new ErrorTexte();

            // Pflicht
            string key2fullPath = reg.SubKey;
            // bDelShell starts false and is set only when the whole shell key is queued.
            bDelShell = false;

            // Optinal
            string[] allSubKey = reg.GetAllSubKeys();
            // If the shell key cannot be listed, the empty list is returned and bDelShell stays
            // false.
            if (allSubKey != null)
            {
                AppendSpace();

                // key is a verb name. It appears in the long text when the whole verb is queued.
                foreach (string key in allSubKey)
                {
                    MyVars.log.Debug(string.Format("{0}Key4:{1}", space.ToString(), key));
                    reg.SubKey = key2fullPath + @"\" + key;
                    string keyfullPath = reg.SubKey;
                    // An unreadable verb is reported and skipped. It never reaches lKeysSD, so the
                    // shell key can no longer be removed whole.
                    if (!reg.KeyRights(Security.EXTENDED_READ))
                    {
                        cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                        continue;
                    }

                    string[] allSubKey2 = reg.GetAllSubKeys();
                    // If GetAllSubKeys returns null for a verb, that verb is neither checked nor
                    // queued.
                    if (allSubKey2 != null)
                    {
                        AppendSpace();

                        // bGroup is set by a command subkey, by a DropTarget naming a valid class,
                        // or by an unreadable DropTarget. A verb with none of these is queued
                        // whole.
                        bool bGroup = false;
                        foreach (string key2 in allSubKey2)
                        {
                            MyVars.log.Debug(string.Format("{0}Key5:{1}", space.ToString(), key2));
                            reg.SubKey = keyfullPath + @"\" + key2;
                            string key2Path = reg.SubKey;

                            // Only command and droptarget are examined. Other names count in
                            // allSubKey2.Length but never set bGroup.
                            switch (key2.ToLower())
                            {
                                case "command":
                                    reg.ValueKey = "";
                                    // Having a command subkey is enough to count the verb as
                                    // valid, even when the command itself is flagged below.
                                    bGroup = true;

                                    string key2aValue = reg.GetValue().ToString();
                                    // The log line names the verb, not the command subkey,
                                    // together with the command text.
                                    MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key, key2aValue));

                                    // Commands beginning with "%1" or "\"%1" run the target file
                                    // itself, so there is no program file to check.
                                    if ((key2aValue.IndexOf("[NORights]") == -1) &&
                                        (!key2aValue.StartsWith("%1")) &&
                                        (!key2aValue.StartsWith(@"""%1")))
                                    {
                                        // rundll32 commands and commands whose file exists are
                                        // accepted. An empty command falls through to the
                                        // DelegateExecute check.
                                        if ((key2aValue.IndexOf("rundll32") > -1) ||
                                            (key2aValue.IndexOf("(value not set)") <= -1 && welteMex.Tools.CheckFileExistParam(key2aValue, "")))
                                        {
                                        }
                                        else
                                        {
                                            // Noch mal checken ob es DelegateExecute gibt
                                            reg.ValueKey = @"DelegateExecute";
                                            // With ValueKey "DelegateExecute", KeyExist looks for
                                            // that value in the command key. If it exists, the
                                            // command is accepted without a valid program path, so
                                            // a command with "(value not set)" and a
                                            // DelegateExecute value is kept.
                                            if (!reg.KeyExist())
                                            {
                                                fehlertexte.Pfad = key2fullPath;
                                                fehlertexte.InfoText = sInfoText;

                                                rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                                lostrem.DelTree = true;
                                                // The removal targets the command subkey. Pfad is
                                                // the shell key, which also becomes the entry path.
                                                lostrem.Path = key2Path;
                                                lostrem.RootRegistryKey = reg.RootRegistryKey;
                                                lKeysSD2.Add(lostrem);

                                                fehlertexte.ErrorMessege = string.Format("Kontextmenüeintrag mit fehlerhafter Programmzuweisung");
                                                // The long text either says the command is empty or
                                                // names the missing program, in both cases together
                                                // with the command path.
                                                if (key2aValue.IndexOf("(value not set)") > -1)
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fehlertexte.Pfad, fullKey2,
                                                       string.Format("Der Kontextmenüeintrag unter {0} enthält keinen Eintrag. Der Eintrag kann deshalb gelöscht werden.",
                                                         key2Path));
                                                else
                                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fehlertexte.Pfad, fullKey2,
                                                       string.Format("Der Kontextmenüeintrag unter {0} verweist auf die fehlenden Anwendung {1}. Der Eintrag kann deshalb gelöscht werden.",
                                                         key2Path, key2aValue));
                                            }
                                        }
                                    }
                                    else if (key2aValue.IndexOf("[NORights]") > -1)
                                        cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                    break;

                                case "droptarget":
                                    // DropTarget is checked through its value named Clsid, not its
                                    // default value.
                                    reg.ValueKey = "Clsid";
                                    string key2aDTValue = reg.GetValue().ToString();
                                    MyVars.log.Debug(string.Format("{0}{1}:{2}", space.ToString(), key, key2aDTValue));
                                    // An empty or unset Clsid matches none of the branches. The
                                    // DropTarget is then neither flagged nor counted as valid.
                                    if (!string.IsNullOrEmpty(key2aDTValue) &&
                                        key2aDTValue.IndexOf("(value not set)") == -1 &&
                                        key2aDTValue.IndexOf("[NORights]") == -1)
                                    {
                                        // Prüfen, ob diese CLSID nicht Bestandteil einer ValidClSID Liste ist.
                                        if ((cRegCleaner.delCLSID.Contains(key2aDTValue)) || (!(CLSIDIDOK(key2aDTValue))))
                                        {
                                            fehlertexte.Pfad = key2fullPath;
                                            fehlertexte.InfoText = sInfoText;

                                            rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                            lostrem.DelTree = true;
                                            // The removal targets the DropTarget subkey. The
                                            // message again distinguishes an id listed in delCLSID
                                            // from one whose key is missing.
                                            lostrem.Path = key2Path;
                                            lostrem.RootRegistryKey = reg.RootRegistryKey;
                                            lKeysSD2.Add(lostrem);

                                            if (cRegCleaner.delCLSID.Contains(key2aDTValue))
                                            {
                                                fehlertexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_40");
                                                fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                                    string.Format(Localization.getString("cRegClean_ErrorInfo_41"), key2aDTValue, key2Path));
                                            }
                                            else
                                            {
                                                fehlertexte.ErrorMessege = Localization.getString("cRegClean_ErrorInfo_42");
                                                fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                                    string.Format(Localization.getString("cRegClean_ErrorInfo_43"), key2aDTValue, key2Path));
                                            }
                                        }
                                        else
                                            bGroup = true;
                                    }
                                    else if (key2aDTValue.IndexOf("[NORights]") > -1)
                                    {
                                        // An unreadable Clsid value is reported and counts as
                                        // valid through bGroup, so it does not cause the verb to
                                        // be queued whole.
                                        cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                        bGroup = true;
                                    }
                                    break;                                    
                            }
                        }

                        // The verb key is removed whole when it has no subkeys, when all of them
                        // were flagged, or when neither a command nor a valid DropTarget was
                        // found.
                        if ((allSubKey2.Length == 0) || (allSubKey2.Length == lKeysSD2.Count) || (!bGroup))
                        {
                            // For example, a verb "open" whose only subkey is a command naming a
                            // missing program, with no DelegateExecute, has allSubKey2.Length 1,
                            // equal to lKeysSD2.Count 1, so the verb key is queued whole. A verb
                            // whose only subkey has another name leaves bGroup false and is also
                            // queued whole.
                            fehlertexte.Pfad = keyfullPath;
                            fehlertexte.InfoText = sInfoText;

                            rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                            lostrem.DelTree = true;
                            lostrem.Path = keyfullPath;
                            lostrem.RootRegistryKey = reg.RootRegistryKey;
                            lKeysSD.Add(lostrem);

                            // Clearing lKeysSD2 drops the command and DropTarget removals, because
                            // they lie inside the verb key now queued.
                            lKeysSD2.Clear();
                            fehlertexte.ErrorMessege = string.Format("Kontextmenüeintrag mit fehlerhafter Aktion");
                            fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                string.Format("Der Kontextmenüeintrag für die Aktion {0} unterhalb von Shell enthält keine oder nur fehlerhafte Einträge und kann deshalb gelöscht werden.",
                                key));
                        }
                        else if (lKeysSD2.Count > 0)
                        {
                            // For a partly failed verb, its subkey removals become one entry,
                            // which is added to lShell at once.
                            rswDatabase.REGC_KeyList lostr = new rswDatabase.REGC_KeyList();
                            lostr.Group = sGroupText;
                            lostr.Path = fehlertexte.Pfad;
                            lostr.InfoText = fehlertexte.InfoText;
                            lostr.ErrorText = fehlertexte.ErrorMessege;
                            lostr.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                            foreach (rswDatabase.REGC_RemoveKey sdElm in lKeysSD2)
                            {
                                lostr.RemoveKey.Add(sdElm);
                            }
                            lShell.Add(lostr);

                            lKeysSD2.Clear();
                        }
                        // This balances the AppendSpace before the verb's subkey loop.
                        RemoveSpace();
                    }
                }

                // The shell key is removed whole when it has no verbs or every verb was removed
                // whole. Only then is bDelShell true.
                if ((allSubKey.Length == 0) || (allSubKey.Length == lKeysSD.Count))
                {
                    // For example, a shell key with verbs "open" and "print", both queued whole,
                    // has allSubKey.Length 2, equal to lKeysSD.Count 2, so one removal of the
                    // shell key is returned and bDelShell is true. Only partly failed verbs create
                    // their own entries, so lShell then holds just this one. If only one verb was
                    // queued, the else branch returns it as an entry.
                    fehlertexte.Pfad = key2fullPath;
                    fehlertexte.InfoText = sInfoText;
                    bDelShell = true;

                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                    lostrem.DelTree = true;
                    lostrem.Path = key2fullPath;
                    lostrem.RootRegistryKey = reg.RootRegistryKey;

                    fehlertexte.ErrorMessege = string.Format("Kontextmenüeintrag ohne Einträge");
                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                        string.Format("Der Kontextmenüeintrag {0} enthält keine oder nur fehlerhafte Einträge und kann deshalb gelöscht werden.",
                        @"Shell"));

                    rswDatabase.REGC_KeyList lostr = new rswDatabase.REGC_KeyList();
                    lostr.Group = sGroupText;
                    lostr.Path = fehlertexte.Pfad;
                    lostr.InfoText = fehlertexte.InfoText;
                    lostr.ErrorText = fehlertexte.ErrorMessege;
                    lostr.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                    lostr.RemoveKey.Add(lostrem);

                    lShell.Add(lostr);
                }
                else if (lKeysSD.Count > 0)
                {
                    // The whole-verb removals are bundled. The Path and texts come from the last
                    // finding, which may be a partial finding of a later verb.
                    rswDatabase.REGC_KeyList lostr = new rswDatabase.REGC_KeyList();
                    lostr.Group = sGroupText;
                    lostr.Path = fehlertexte.Pfad;
                    lostr.InfoText = fehlertexte.InfoText;
                    lostr.ErrorText = fehlertexte.ErrorMessege;
                    lostr.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                    foreach (rswDatabase.REGC_RemoveKey sdElm in lKeysSD)
                    {
                        lostr.RemoveKey.Add(sdElm);
                    }

                    lShell.Add(lostr);
                }
                // This balances the AppendSpace before the verb loop.
                RemoveSpace();
            }
            // The list is empty when no verb or subkey failed. Callers add its entries one by one.
            return lShell;
        }

        /// <summary>
        /// Prüft und entfernt Fehlerhafte Contextmenüeinträge (ShellEx)
        /// </summary>
        /// <param name="reg">SybeTo Objekt (sybeTo.dll).</param>
        /// <param name="sInfoText">InfoText den der Hauptaufrufende Key hat.</param>
        /// <param name="fullKey2">FullPath des CS-Caller objektes um davon einen Fehlertext zu erstellen.</param>
        /// <returns>Gibt die Return des Entfernens zurück.</returns>
        private static List<rswDatabase.REGC_KeyList> CheckShellEx
            (sybeTo.SybeTo reg, string sInfoText, string fullKey2, out bool bDelShell)
        {
            // reg.SubKey must point at the shellex key when this is called, because every path is
            // built from it. lShell collects the entries returned to the caller.
            List<rswDatabase.REGC_KeyList> lShell = new List<rswDatabase.REGC_KeyList>();
            // lKeysSD holds removals of whole handler-list keys. Its count decides whether the
            // shellex key itself is queued.
            List<rswDatabase.REGC_RemoveKey> lKeysSD = new List<rswDatabase.REGC_RemoveKey>();
            // lKeysSD2 holds handler removals under the current handler list, and also removals of
            // {CLSID}-named children of shellex.
            List<rswDatabase.REGC_RemoveKey> lKeysSD2 = new List<rswDatabase.REGC_RemoveKey>();
            ErrorTexte fehlertexte = new ErrorTexte();
            // bDelShell starts false and is set only when the whole shellex key is queued.
            bDelShell = false;

            // Pflicht
            string key2fullPath = reg.SubKey;

            // Optinal
            string[] allSubKey = reg.GetAllSubKeys();
            // If the shellex key cannot be listed, the empty list is returned and bDelShell stays
            // false.
            if (allSubKey != null)
            {
                AppendSpace();

                // key is a direct child of shellex, either a handler list or a key whose name
                // starts with '{'.
                foreach (string key in allSubKey)
                {
                    MyVars.log.Debug(string.Format("{0}Key4:{1}", space.ToString(), key));
                    reg.SubKey = key2fullPath + @"\" + key;
                    string keyfullPath = reg.SubKey;

                    // Other named subkeys are ignored unless their name starts with '{'.
                    switch (key.ToLower())
                    {
                        // The four handler-list names share one branch, and each child of such a
                        // list is treated as a handler.
                        case "contextmenuhandlers":
                        case "propertysheethandlers":
                        case "copyhookhandlers":
                        case "dragdrophandlers":
                            if (!reg.KeyRights(Security.EXTENDED_READ))
                            {
                                cRegCleaner.AddErrorEntry_NoRights(reg.SubKey, reg.RootRegistryKey);
                                // The continue moves to the next shellex child before any
                                // AppendSpace, so no RemoveSpace is owed.
                                continue;
                            }

                            string[] allSubKey2 = reg.GetAllSubKeys();
                            // If a handler list cannot be listed, it is skipped before
                            // AppendSpace, so no RemoveSpace is owed here either.
                            if (allSubKey2 == null)
                                continue;

                            AppendSpace();
                            // key2 is a handler key name. It may be a CLSID itself, or text whose
                            // default value holds the CLSID.
                            foreach (string key2 in allSubKey2)
                            {
                                MyVars.log.Debug(string.Format("{0}Key5:{1}", space.ToString(), key2));
                                reg.SubKey = keyfullPath + @"\" + key2;
                                // A handler passes if its name is a known CLSID. Otherwise its
                                // default value is tried, and the handler is flagged only when
                                // that value is also unset, listed in delCLSID or missing in both
                                // class views. A handler named with plain text whose default value
                                // names an existing class is kept.
                                string key2Path = reg.SubKey;

                                // Prüfen, ob diese CLSID nicht Bestandteil einer ValidClSID Liste ist.
                                if ((cRegCleaner.delCLSID.Contains(key2)) || (!(CLSIDIDOK(key2))))
                                {
                                    reg.ValueKey = "";
                                    string value2 = reg.GetValue().ToString();
                                    // The "(value not set)" marker must appear at the very start
                                    // of the value to count as empty.
                                    if ((value2.IndexOf("(value not set)") == 0) ||
                                        (cRegCleaner.delCLSID.Contains(value2)) ||
                                        (!(CLSIDIDOK(value2))))
                                    {
                                        fehlertexte.Pfad = key2fullPath;
                                        fehlertexte.InfoText = sInfoText;

                                        rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                        lostrem.DelTree = true;
                                        // The removal targets the handler key. Pfad is the shellex
                                        // key, which also becomes the entry path.
                                        lostrem.Path = key2Path;
                                        lostrem.RootRegistryKey = reg.RootRegistryKey;
                                        lKeysSD2.Add(lostrem);

                                        fehlertexte.ErrorMessege = string.Format("Fehlerhafter ShellEx Eintrag");
                                        fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                            string.Format("Der Eintrag {0} unterhalb von {1} verweist auf eine nicht vorhandene CLSID und kann deshalb gelöscht werden.",
                                            key2, key));
                                    }
                                }
                            }

                            // The handler list key is removed whole when it is empty or every
                            // handler in it was flagged. Its single handler removals are then
                            // dropped.
                            if ((allSubKey2.Length == 0) || (allSubKey2.Length == lKeysSD2.Count))
                            {
                                // For example, a ContextMenuHandlers key with two handlers, both
                                // flagged, has allSubKey2.Length 2, equal to lKeysSD2.Count 2. The
                                // list key is queued whole and the two handler removals are
                                // dropped. An empty handler list is queued the same way.
                                fehlertexte.Pfad = keyfullPath;
                                fehlertexte.InfoText = sInfoText;

                                rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                lostrem.DelTree = true;
                                lostrem.Path = keyfullPath;
                                lostrem.RootRegistryKey = reg.RootRegistryKey;
                                lKeysSD.Add(lostrem);

                                lKeysSD2.Clear();
                                fehlertexte.ErrorMessege = string.Format("Fehlerhafter ShellEx Eintrag");
                                fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad,
                                    string.Format("Der Eintrag {0} enthält keine oder nur fehlerhafte Einträge und kann deshalb gelöscht werden.",
                                    key));
                            }
                            else if (lKeysSD2.Count > 0)
                            {
                                // A partly failed handler list becomes its own entry at once, with
                                // the texts of its last flagged handler.
                                rswDatabase.REGC_KeyList lostr = new rswDatabase.REGC_KeyList();
                                lostr.Group = sGroupText;
                                lostr.Path = fehlertexte.Pfad;
                                lostr.InfoText = fehlertexte.InfoText;
                                lostr.ErrorText = fehlertexte.ErrorMessege;
                                lostr.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                                foreach (rswDatabase.REGC_RemoveKey sdElm in lKeysSD2)
                                {
                                    lostr.RemoveKey.Add(sdElm);
                                }
                                lShell.Add(lostr);

                                lKeysSD2.Clear();
                            }
                            // This balances the AppendSpace before the handler loop.
                            RemoveSpace();
                            break;

                        // Names that do not start with '{' are ignored entirely, and they still
                        // count in allSubKey.Length.
                        default:
                            // A subkey named by a CLSID is checked through its default value, not
                            // its name.
                            if (key[0] == '{')
                            {
                                reg.ValueKey = "";
                                // The {CLSID}-named key is judged by its default value. An unset
                                // value, an id listed in delCLSID, or an id missing in both views
                                // flags it.
                                string key2aValue = reg.GetValue().ToString();
                                if ((key2aValue.IndexOf("(value not set)") == 0) ||
                                    (cRegCleaner.delCLSID.Contains(key2aValue)) ||
                                    (!(CLSIDIDOK(key2aValue))))
                                {
                                    fehlertexte.Pfad = key2fullPath;
                                    fehlertexte.InfoText = sInfoText;

                                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                                    lostrem.DelTree = true;
                                    // This removal goes into lKeysSD2, not lKeysSD, so a {CLSID}
                                    // child never counts toward removing the shellex key whole.
                                    lostrem.Path = keyfullPath;
                                    lostrem.RootRegistryKey = reg.RootRegistryKey;
                                    lKeysSD2.Add(lostrem);

                                    fehlertexte.ErrorMessege = string.Format("Fehlerhafter ShellEx Eintrag");
                                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                                        string.Format("Der Eintrag {0} verweist auf eine nicht vorhandene CLSID und kann deshalb gelöscht werden.",
                                        key));
                                }
                            }
                            break;
                    }
                }

                // The shellex key is removed whole when it has no children or every handler list
                // was removed whole. Otherwise the handler lists removed whole and the single
                // {CLSID} findings gathered in lKeysSD2 give one finding.
                if ((allSubKey.Length == 0) || (allSubKey.Length == lKeysSD.Count))
                {
                    // For example, a shellex key whose only child is ContextMenuHandlers, queued
                    // whole, has allSubKey.Length 1, equal to lKeysSD.Count 1. The shellex key is
                    // returned as one entry and bDelShell is true. A shellex key whose only child
                    // is a bad {CLSID} key gives lKeysSD.Count 0, so it is reported through the
                    // combined entry below.
                    fehlertexte.Pfad = key2fullPath;
                    fehlertexte.InfoText = sInfoText;
                    bDelShell = true;

                    rswDatabase.REGC_RemoveKey lostrem = new rswDatabase.REGC_RemoveKey();
                    lostrem.DelTree = true;
                    lostrem.Path = key2fullPath;
                    lostrem.RootRegistryKey = reg.RootRegistryKey;

                    fehlertexte.ErrorMessege = string.Format("Fehlerhafter ShellEx Eintrag");
                    fehlertexte.SetErrroMessegeLong(reg.RootRegistryKey.ToString(), fullKey2, fehlertexte.Pfad, 
                        string.Format("Der Eintrag {0} enthält keine oder nur fehlerhafte Einträge und kann deshalb gelöscht werden.",
                        @"ShellEx"));

                    rswDatabase.REGC_KeyList lostr = new rswDatabase.REGC_KeyList();
                    lostr.Group = sGroupText;
                    lostr.Path = fehlertexte.Pfad;
                    lostr.InfoText = fehlertexte.InfoText;
                    lostr.ErrorText = fehlertexte.ErrorMessege;
                    lostr.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                    lostr.RemoveKey.Add(lostrem);

                    lShell.Add(lostr);
                    // Every child was removed whole, so lShell holds only this entry. This
                    // RemoveSpace balances the AppendSpace before the child loop, which the early
                    // return would otherwise skip.
                    RemoveSpace();
                    return lShell;
                }
                else if ((lKeysSD.Count > 0) || (lKeysSD2.Count > 0))
                {
                    // The whole handler-list removals and the single {CLSID} removals are merged
                    // into one entry.
                    lKeysSD.AddRange(lKeysSD2);
                    rswDatabase.REGC_KeyList lostr = new rswDatabase.REGC_KeyList();
                    lostr.Group = sGroupText;
                    // The Path and texts come from the last finding in this shellex key.
                    lostr.Path = fehlertexte.Pfad;
                    lostr.InfoText = fehlertexte.InfoText;
                    lostr.ErrorText = fehlertexte.ErrorMessege;
                    lostr.ErrorTextLong = fehlertexte.ErrorMessegeLong;
                    foreach (rswDatabase.REGC_RemoveKey sdElm in lKeysSD)
                    {
                        lostr.RemoveKey.Add(sdElm);
                    }

                    lShell.Add(lostr);
                }
                // This balances the AppendSpace before the child loop.
                RemoveSpace();
            }

            // The list is empty when nothing failed or the shellex key could not be listed.
            return lShell;
        }

        /// <summary>
        /// Prüft ob eine AppID vorhanden ist.
        /// </summary>
        /// <param name="sAppID">Diese AppID ist zu prüfen</param>
        /// <returns>Gibt die ERgebnis der Prüfung zurück</returns>
        private static bool AppIDOK(string sAppID)
        {
            // Each call creates its own SybeTo without a logger, so the calling scan's reg keeps
            // its SubKey and ValueKey.
            sybeTo.SybeTo reg = new sybeTo.SybeTo();
            reg.SetPrivileges();

                reg.RootRegistryKey = Registry.ClassesRoot;
                // The id is appended exactly as read from the class key, so it is looked up
                // literally as a key name below AppID.
                reg.SubKey = @"AppID\" + sAppID;
                reg.ValueKey = string.Empty;
                if (reg.KeyExist())
                {
                    return true;
                }

                // On 32-bit, an id absent under AppID returns false at once. On 64-bit,
                // Wow6432Node\AppID is tried second, and either hit returns true.
                if (welteMex.Tools.Is64Bit)
                {
                    reg.RootRegistryKey = Registry.ClassesRoot;
                    reg.SubKey = @"Wow6432Node\AppID\" + sAppID;
                    reg.ValueKey = string.Empty;
                    if (reg.KeyExist())
                    {
                        return true;
                    }
                }
                return false;
            
        }
        /// <summary>
        /// Reports whether a library id exists under TypeLib in either registry view.
        /// </summary>
        private static bool TypeLibIDOK(string sTypeLib)
        {
            // Like AppIDOK, this uses its own SybeTo, so the scan's reg is not moved.
            sybeTo.SybeTo reg = new sybeTo.SybeTo();
            reg.SetPrivileges();

            reg.RootRegistryKey = Registry.ClassesRoot;
            // This lookup is case-insensitive, as registry key names are. The delTypeLib.Contains
            // test that callers run before it compares exact strings.
            reg.SubKey = @"TypeLib\" + sTypeLib;
            reg.ValueKey = string.Empty;
            if (reg.KeyExist())
            {
                return true;
            }

            if (welteMex.Tools.Is64Bit)
            {
                reg.RootRegistryKey = Registry.ClassesRoot;
                reg.SubKey = @"Wow6432Node\TypeLib\" + sTypeLib;
                reg.ValueKey = string.Empty;
                if (reg.KeyExist())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Prüft ob eine Prog ID Registry EIntrag vorhanden ist.
        /// </summary>
        /// <param name="sProgID">Prog ID die es zu prüfen gilt.</param>
        /// <returns>Ergebnis der Prüfung zurück.</returns>
        private static bool ProgIDOK(string sProgID)
        {
            // Only the class root view is searched. Unlike the other helpers, there is no
            // Wow6432Node pass.
            sybeTo.SybeTo reg = new sybeTo.SybeTo();
            reg.SetPrivileges();

            reg.RootRegistryKey = Registry.ClassesRoot;
            // The ProgID is used directly as the sub key, so a value containing backslashes
            // addresses a nested key.
            reg.SubKey = sProgID;
            reg.ValueKey = string.Empty;
            if (reg.KeyExist())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Prüft ob ein CLSID Registry Eintrag vorhanden ist.
        /// </summary>
        /// <param name="sCLSIDID">Clsid die es zu prüfen gilt.</param>
        /// <returns>Ergebnis der Prüfung zurück.</returns>
        private static bool CLSIDIDOK(string sCLSIDID)
        {
            // An id that exists in either view counts as present, so a class registered only under
            // Wow6432Node\CLSID passes on 64-bit.
            sybeTo.SybeTo reg = new sybeTo.SybeTo();
            reg.SetPrivileges();

            reg.RootRegistryKey = Registry.ClassesRoot;
            reg.SubKey = @"CLSID\" + sCLSIDID;
            reg.ValueKey = string.Empty;
            if (reg.KeyExist())
            {
                return true;
            }

            if (welteMex.Tools.Is64Bit)
            {
                reg.RootRegistryKey = Registry.ClassesRoot;
                reg.SubKey = @"Wow6432Node\CLSID\" + sCLSIDID;
                reg.ValueKey = string.Empty;
                if (reg.KeyExist())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Prüft ob ein Interface vorhanden ist.
        /// </summary>
        /// <param name="sInterfaceID">Interface ID die es zu prüfen gilt.</param>
        /// <returns>Ergebnis der Prüfung zurück.</returns>
        private static bool InterfaceIDOK(string sInterfaceID)
        {
            // This uses the same two-view lookup under Interface. It returns true if the id exists
            // under Interface or, on 64-bit, under Wow6432Node\Interface.
            sybeTo.SybeTo reg = new sybeTo.SybeTo();
            reg.SetPrivileges();

            reg.RootRegistryKey = Registry.ClassesRoot;
            reg.SubKey = @"Interface\" + sInterfaceID;
            reg.ValueKey = string.Empty;
            if (reg.KeyExist())
            {
                return true;
            }

            if (welteMex.Tools.Is64Bit)
            {
                reg.RootRegistryKey = Registry.ClassesRoot;
                reg.SubKey = @"Wow6432Node\Interface\" + sInterfaceID;
                reg.ValueKey = string.Empty;
                if (reg.KeyExist())
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
