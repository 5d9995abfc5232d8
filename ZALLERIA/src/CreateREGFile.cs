/*
 * Writes registry values into a text file in the regedit 5.00 format. SaveRegFile picks the target
 * path (from a save dialog, or from the folder and name given), opens one UTF-16 StreamWriter,
 * writes a header and then a commented block per tip with key headers. It hands each value line to
 * REG_SaveValue, which escapes and formats it by value type. REG_SaveValue sends hex-encoded types
 * on to ConvertStringToHex, which wraps long byte lists. The two helpers write to the writer they
 * are given and leave closing it to SaveRegFile.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

using System.Reflection;
using rswDatabase;

namespace ZALLERIA
{
    public class CreateREGFile
    {
        /// <summary>
        /// Holds the cleaned name from the constructor; SaveRegFile replaces it with the full path
        /// it writes to.
        /// </summary>
        String regFileName;
        /// <summary>
        /// Read only when the dialog is off; when null, the file name stays relative to the current
        /// directory.
        /// </summary>
        String folderName;

        bool showSaveDialog = true;

        public CreateREGFile(String regFileName)
        {
            // Strips backslash, slash, colon, asterisk, question mark, double quote, angle
            // brackets, apostrophe, comma, parentheses, semicolon, #, &, $, ! and square brackets,
            // so "Tip: A/B" becomes "Tip AB". Regex.Replace throws on a null name.
            this.regFileName = Regex.Replace(regFileName, "[\\\\/:*?\"<>',();#&$!\\[\\]]", String.Empty);
        }

        public CreateREGFile(String regFileName, String folderName)
        {
            this.regFileName = Regex.Replace(regFileName, "[\\\\/:*?\"<>',();#&$!\\[\\]]", String.Empty);
            this.folderName = folderName;
        }

        public CreateREGFile(String regFileName, String folderName, bool showSaveDialog)
        {
            this.regFileName = Regex.Replace(regFileName, "[\\\\/:*?\"<>',();#&$!\\[\\]]", String.Empty);
            this.folderName = folderName;
            this.showSaveDialog = showSaveDialog;
        }
                

        #region --- CreateREG (Tip) ---
        /// <summary>
        /// Creates a REG File for a Tip, for a Undo REG File and a Before REG File
        /// </summary>
        /// <param name="tipCol">List(Tip_ListREG) with the data collection</param>
        /// <returns>true or false if sucessfull</returns>
        public bool SaveRegFile(Dictionary<long, Tip_ListREG> tipCol)
        {
            StreamWriter sw;
            // Starts every entry as "[" and is reset to "[" after each one, so each entry yields
            // "[path]" or "[-path]".
            StringBuilder sbRegPath = new StringBuilder("[");
                        
            // The last key header written, so consecutive values under one key share a single
            // header. It is kept across tips, so a tip starting with the previous tip's key writes
            // no new header; delete-key lines do not change it.
            string sLastRegPath = string.Empty;

            // Cancelling the dialog returns false before any file is created.
            if (showSaveDialog)
            {
                SaveFileDialog saveFD1 = new SaveFileDialog();
                saveFD1.Filter = "REG-File (*.REG)|*.REG";
                saveFD1.FileName = regFileName;
                if (saveFD1.ShowDialog() == DialogResult.OK)
                {
                    regFileName = saveFD1.FileName;
                }
                else
                {
                    return false;
                }
            }
            else if (folderName != null)
            {
                // Without the dialog the file is written into the folder given.
                regFileName = Path.Combine(folderName, regFileName);
            }
            
            // Overwrites any existing file (append is false) and writes UTF-16 little-endian with
            // a byte-order mark.
            sw = new StreamWriter(regFileName, false, Encoding.Unicode);

            // regedit accepts the file only when this signature is its first line.
            sw.WriteLine("Windows Registry Editor Version 5.00");
            sw.WriteLine("");
            sw.WriteLine(";Info:            Registry Datei erstellt mit dem Registry System Wizard.NET");
            sw.WriteLine(";Versionsnummer:  " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
            sw.WriteLine(";E-Mail:          author@mail.example");
            sw.WriteLine(";Copyright:       2000/2013 by Example Author");
            sw.WriteLine("");

            // Each tip is framed by start and end comment lines carrying its dictionary key and
            // Header, in dictionary enumeration order.
            foreach (KeyValuePair<long, Tip_ListREG> kv in tipCol)
            {
                sw.WriteLine("; ------ Anfang ------");
                sw.WriteLine("");
                sw.WriteLine(string.Format("; [{0}] - {1}",kv.Key, kv.Value.Header));

                for (int j = 0; j < kv.Value.TipListData.Count; j++)
                {
                    // The "[RSW:delkey]" marker deletes the whole key. RegPath
                    // "HKEY_CURRENT_USER\Software\X" becomes "[-HKEY_CURRENT_USER\Software\X]",
                    // with no value line after it.
                    if (kv.Value.TipListData[j].NewValue == "[RSW:delkey]")
                    {
                        // Schlüssel löschen
                        sbRegPath.Append("-");
                        sbRegPath.Append(kv.Value.TipListData[j].RegPath);
                        sbRegPath.Append("]");

                        sw.WriteLine(sbRegPath.ToString());
                    }
                    else
                    {
                        sbRegPath.Append(kv.Value.TipListData[j].RegPath);
                        sbRegPath.Append("]");
                        // A blank line separates a new key header from the previous key's values,
                        // but not before the first header in the file.
                        if (sLastRegPath != sbRegPath.ToString())
                        {
                            if (sLastRegPath.Length > 0)
                            {
                                sw.WriteLine("");
                            }
                            sw.WriteLine(sbRegPath.ToString());
                            sLastRegPath = String.Copy(sbRegPath.ToString());
                        }

                        // Every value is written as existing (bKeyExist is true), so only the
                        // "[RSW:delword]" marker produces a value deletion here.
                        REG_SaveValue(sw, kv.Value.TipListData[j].ValueName, kv.Value.TipListData[j].NewValue,
                                          kv.Value.TipListData[j].ValueTyp, MyVars.RegFileClassic, true);
                    }
                    // Resetting here covers both branches, so the next entry starts from "["
                    // again.
                    sbRegPath.Length = 0;
                    sbRegPath.Append("[");
                }
                sw.WriteLine("");
                sw.WriteLine("; ------ Ende  ------");
            }

            sw.Close();
            return true;
        }
        #endregion

        #region --- REG_SaveValue ---
        /// <summary>
        /// Writes one value line, "name"=data or @=data for the default value, to sw. Backslashes
        /// and quotes are escaped in the name and in the quoted-string form of the value.
        /// "[RSW:delword]" or bKeyExist false writes "=-", which deletes the value. Types 1, -1 and
        /// any unknown type become quoted strings, 4 and 5 become dword, and the rest become hex
        /// via ConvertStringToHex.
        /// </summary>
        public void REG_SaveValue(StreamWriter sw, String sKeyName, String sKeyValue, Int64 lKeyType, Boolean bClasic, Boolean bKeyExist)
        {
            StringBuilder sbKeyName   = new StringBuilder();
            StringBuilder sbKeyValue  = new StringBuilder();
            StringBuilder sbFileValue = new StringBuilder();

            sbKeyValue.Append(sKeyValue);
            // Backslashes are doubled before quotes are escaped, so the backslash added for a
            // quote is not doubled again: C:\"a" becomes C:\\\"a\".
            sbKeyValue.Replace("\\", "\\\\");
            sbKeyValue.Replace("\"", "\\\"");

            // For the default value only type 2 is written as hex; every other type becomes a
            // quoted string.
            if (sKeyName.Length == 0)
            {
                if (sKeyValue == "[RSW:delword]" || bKeyExist == false)
                {
                    sw.WriteLine("@=-");
                }
                else
                {
                    if (lKeyType == 2)
                    {
                        sw.Write("@=hex(2):");
                        ConvertStringToHex(sw, sKeyValue, lKeyType);
                    }
                    else
                    {
                        sbFileValue.Append("@=\"");
                        sbFileValue.Append(sbKeyValue.ToString());
                        sbFileValue.Append("\"");
                        sw.WriteLine(sbFileValue.ToString());
                    }
                }
            }
            else
            {
                sbKeyName.Append(sKeyName);
                sbKeyName.Replace("\\", "\\\\");
                sbKeyName.Replace("\"", "\\\"");
                
                sbFileValue.Append("\"");
                sbFileValue.Append(sbKeyName.ToString());
                sbFileValue.Append("\"=");

                if (sKeyValue == "[RSW:delword]" || bKeyExist == false)
                {
                    sbFileValue.Append("-");
                    sw.WriteLine(sbFileValue);
                }
                else
                {
                    switch (lKeyType)
                    {
                        // Unknown types fall back to the quoted-string form that type 1 uses.
                        case -1:
                        default:
                            sbFileValue.Append("\"");
                            sbFileValue.Append(sbKeyValue.ToString());
                            sbFileValue.Append("\"");
                            sw.WriteLine(sbFileValue.ToString());
                            break;
                        case 0:
                            sbFileValue.Append("hex(0):");
                            sw.Write(sbFileValue.ToString());
                            ConvertStringToHex(sw, sKeyValue, lKeyType);
                            break;
                        case 1:
                            sbFileValue.Append("\"");
                            sbFileValue.Append(sbKeyValue.ToString());
                            sbFileValue.Append("\"");
                            sw.WriteLine(sbFileValue.ToString());
                            break;
                        case 2:
                            sbFileValue.Append("hex(2):");
                            sw.Write(sbFileValue.ToString());
                            ConvertStringToHex(sw, sKeyValue, lKeyType);
                            break;
                        case 3:
                            // For type 3 the value is expected to be space-separated hex bytes,
                            // which ConvertStringToHex turns into a comma list.
                            sbFileValue.Append("hex:");
                            sw.Write(sbFileValue.ToString());
                            ConvertStringToHex(sw, sKeyValue, lKeyType);
                            break;
                        case 4:
                        case 5:
                            // Uses the raw value, not the escaped copy. An empty value becomes
                            // dword:00000000.
                            if (sKeyValue.Length == 0)
                            {
                                sKeyValue = "00000000";
                            }
                            else
                            {
                                // The stored text is decimal (as RegTool reads and writes it);
                                // regedit expects eight hex digits.
                                sKeyValue = string.Format("{0:x8}", Convert.ToInt32(sKeyValue));
                            }
                            // For example 255 becomes dword:000000ff and -1 becomes
                            // dword:ffffffff. Text that is not a decimal Int32 makes
                            // Convert.ToInt32 throw before anything of this line is written.
                            sbFileValue.Append("dword:");
                            sbFileValue.Append(sKeyValue);
                            sw.WriteLine(sbFileValue.ToString());
                            break;
                        case 6:
                            sbFileValue.Append("hex(6):");
                            sw.Write(sbFileValue.ToString());
                            ConvertStringToHex(sw, sKeyValue, lKeyType);
                            break;
                        case 7:
                            sbFileValue.Append("hex(7):");
                            sw.Write(sbFileValue.ToString());
                            ConvertStringToHex(sw, sKeyValue, lKeyType);
                            break;
                        case 8:
                            sbFileValue.Append("hex(8):");
                            sw.Write(sbFileValue.ToString());
                            ConvertStringToHex(sw, sKeyValue, lKeyType);
                            break;
                        case 9:
                            sbFileValue.Append("hex(9):");
                            sw.Write(sbFileValue.ToString());
                            ConvertStringToHex(sw, sKeyValue, lKeyType);
                            break;
                        case 10:
                            sbFileValue.Append("hex(10):");
                            sw.Write(sbFileValue.ToString());
                            ConvertStringToHex(sw, sKeyValue, lKeyType);
                            break;
                        case 11:
                            // Type 11 is written with its hex digit, hex(b).
                            sbFileValue.Append("hex(b):");
                            sw.Write(sbFileValue.ToString());
                            ConvertStringToHex(sw, sKeyValue, lKeyType);
                            break;
                    }
                }
            }
        }
        #endregion
        #region --- ConvertStringToHex ---
        /// <summary>
        /// Writes each character as its two UTF-16LE bytes, comma-separated, then a closing 00,00
        /// (type 7 closes the list with one more). For example, "AB" gives 41,00,42,00,00,00.
        /// </summary>
        public void ConvertStringToHex(StreamWriter sw, String asciiString, Int64 lKeyType)
        {
            // Collects the whole byte list first so it can be cut into lines afterwards.
            StringBuilder sb = new StringBuilder();
            StringBuilder sbTemp;

            int iPosStart;
            int iPosEnd, iLength;

            // Binary data (type 3) is already hex bytes, "0A FF", and is written as they are.
            foreach (char c in (lKeyType == 3 ? "" : asciiString))
            {
                // For type 7, '\n' separates the strings and is written as a 00,00 terminator.
                // "A\nB" gives 41,00,00,00,42,00, then 00,00,00,00 closes the list.
                if (c == '\n' && lKeyType == 7)
                {
                    sb.Append("00,00,");
                }
                else
                {
                    // Low byte first, then high byte: 'A' (0x41) gives 41,00 and '€' (0x20AC)
                    // gives ac,20.
                    sb.Append(((int)c & 0xFF).ToString("x2") + "," + ((int)c >> 8).ToString("x2") + ",");
                }
            }
            // Type 3 gets no terminator: "0A FF" is written as 0A,FF.
            sb.Append(lKeyType == 3 ? asciiString.Replace(' ', ',') : lKeyType == 7 ? "00,00,00,00" : "00,00");

            // A list of 60 characters or fewer is written on one line. Longer lists are cut into
            // 60-character pieces, 20 bytes of "xx,", with each piece except the last ending in a
            // backslash.
            if (sb.Length > 60)
            {
                sbTemp = new StringBuilder();
                iPosStart = 0;
                do
                {
                    // The last piece takes whatever remains. With 75 characters, the loop writes
                    // 0–59 with a backslash, then 60–74 without one, and stops.
                    iLength = sb.Length - iPosStart;
                    if (iLength > 60)
                        iLength = 60;
                    sbTemp.Append(sb.ToString().Substring(iPosStart, iLength));
                    iPosEnd = iPosStart + iLength;
                    iPosStart += 60;

                    if (iPosEnd < sb.Length)
                    {
                        sbTemp.Append("\\");
                    }
                    sw.WriteLine(sbTemp);
                    sbTemp.Length = 0;
                    // Continuation lines start with four spaces.
                    sbTemp.Append("    ");
                }
                while (iPosEnd < sb.Length);
            }
            else
            {
                sw.WriteLine(sb);
            }
        }
        #endregion
    }
}
