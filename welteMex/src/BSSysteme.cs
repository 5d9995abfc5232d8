/*
 * Holds one static table shared by all instances that maps numbers to entries: keys 1 to 12 for
 * operating systems and keys 100 to 104 for other entries. Lookups by number or by column name
 * return the matching text, or a fallback string when nothing matches. Each instance also tracks
 * which systems are suitable: ISSuitable(int, bool) writes a bool array and sets or clears the
 * matching bit in bsOptions, so GetBSOptions returns the combination of all earlier calls.
 */
using System;
using System.Collections.Generic;

namespace welteMex
{
    public class BSSysteme
    {
        /// <summary>
        /// Each system has its own bit, and bits 128 and 2048 are not used. BS_All is the sum of
        /// every system bit: 127 + 256 + 512 + 1024 + 4096 + 8192 = 14207.
        /// </summary>
        [FlagsAttribute]
        public enum BSOptions
        {
            /// <summary>
            /// Has no bit of its own, and it is also the value bsOptions starts with before any
            /// system is marked suitable.
            /// </summary>
            Allgemein = 0,
            BS_95 = 1,
            BS_98 = 2,
            BS_ME = 4,
            BS_NT = 8,
            BS_2000 = 16,
            BS_XP   = 32,
            BS_2003 = 64,
            BS_VISTA = 256,
            BS_2008 = 512,
            BS_7    = 1024,
            BS_8    = 4096,
            BS_10   = 8192,
            BS_All  = 14207
        }

        /// <summary>
        /// This is the length of isSuitable. Numbers 0 to 12 are valid indexes, so a number of 13
        /// or more, including the keys from 100 up, makes both ISSuitable overloads throw
        /// IndexOutOfRangeException.
        /// </summary>
        private const int maxBS = 13;
        /// <summary>
        /// Indexed directly by system number, so index 0 is never used by the table's systems.
        /// Every entry starts as false.
        /// </summary>
        bool[] isSuitable = new bool[maxBS];
        /// <summary>
        /// Changed only by ISSuitable(int, bool), one bit per system number from 1 to 12.
        /// </summary>
        BSOptions bsOptions;

        /// <summary>
        /// Keys 1 to 12 match the cases in ISSuitable and the array indexes. Entries 100 to 104 get
        /// an empty third argument and true as the last argument.
        /// </summary>
        private static Dictionary<int, Systeme> createFilledDict()
        {
            Dictionary<int, Systeme> systeme = new Dictionary<int, Systeme>();
            systeme.Add(1, new Systeme("BS_95", "Windows 95", "95", false));
            systeme.Add(2, new Systeme("BS_98", "Windows 98", "98", false));
            systeme.Add(3, new Systeme("BS_ME", "Windows ME", "ME", false));
            systeme.Add(4, new Systeme("BS_NT", "Windows NT", "NT", false));
            systeme.Add(5, new Systeme("BS_2000", "Windows 2000", "2000", false));
            systeme.Add(6, new Systeme("BS_XP", "Windows XP", "XP", false));
            systeme.Add(7, new Systeme("BS_2003", "Windows Server 2003", "2003", false));
            systeme.Add(8, new Systeme("BS_VISTA", "Windows VISTA", "Vista", false));
            systeme.Add(9, new Systeme("BS_2008", "Windows Server 2008", "2008", false));
            systeme.Add(10, new Systeme("BS_7", "Windows 7", "Win7", false));
            systeme.Add(11, new Systeme("BS_8", "Windows 8", "Win8", false));
            systeme.Add(12, new Systeme("BS_10", "Windows 10", "Win10", false));
            systeme.Add(100, new Systeme("TIP_ALL", "Alle Betriebssysteme", "", true));
            systeme.Add(101, new Systeme("TIP_ABC", "Alphabetisch sortiert", "", true));
            systeme.Add(102, new Systeme("TIP_DATE", "Nach Datum sortiert", "", true));
            systeme.Add(103, new Systeme("TIP_Number", "Nach Tippnummern sortiert", "", true));
            systeme.Add(104, new Systeme("TIP_WINFAQ", "WinFAQ Dateiname (TipXXXX.htm)", "", true));
            return systeme;
        }

        /// <summary>
        /// Built once for the type and shared by all instances, and GetSysteme returns this same
        /// dictionary.
        /// </summary>
        public readonly static Dictionary<int, Systeme> systeme = createFilledDict();

        public Dictionary<int, Systeme> GetSysteme
        {
            get
            {
                return systeme;
            }
        }

        public string DBColumnName(int bsNumber)
        {
            if (systeme.ContainsKey(bsNumber))
            {
                return systeme[bsNumber].DBColumnName;
            }
            return "Nicht vorhanden";
        }

        /// <summary>
        /// Scans the entries in order and returns the first one whose column name is equal. A miss
        /// returns "Nicht bekannt", while the number lookups return "Nicht vorhanden".
        /// </summary>
        public string Description(string columnName)
        {
            foreach (KeyValuePair<int, Systeme> system in systeme)
            {
                if (system.Value.DBColumnName == columnName)
                {
                    return system.Value.Description;
                }
            }
         
            return "Nicht bekannt" ;
        }

        public string Description(int bsNumber)
        {
            if (systeme.ContainsKey(bsNumber))
            {
                return systeme[bsNumber].Description;
            }
            return "Nicht vorhanden";
        }

        public string ShortDescription(string columnName)
        {
            foreach (KeyValuePair<int, Systeme> system in systeme)
            {
                if (system.Value.DBColumnName == columnName)
                {
                    return system.Value.ShortDescription;
                }
            }

            return "Nicht bekannt";
        }

        public string ShortDescription(int bsNumber)
        {
            if (systeme.ContainsKey(bsNumber))
            {
                return systeme[bsNumber].ShortDescription;
            }
            return "Nicht vorhanden";
        }

        /// <summary>
        /// An unknown number gives false, so only existing entries can count as no operating
        /// system.
        /// </summary>
        public bool IsNoBS(int bsNumber)
        {
            return systeme.ContainsKey(bsNumber) && systeme[bsNumber].IsNoBS;
        }

        /// <summary>
        /// Example: calling (6, true) and then (10, true) gives 32 | 1024 = 1056, and calling (6,
        /// false) next leaves 1024. Number 0 updates only the array, because no case matches it.
        /// </summary>
        public void ISSuitable(int bsNumber, bool isSuitable)
        {
            this.isSuitable[bsNumber] = isSuitable;

            if (isSuitable)
            {
                switch (bsNumber)
                {
                    case 1:
                        bsOptions |= BSOptions.BS_95;
                        break;

                    case 2:
                        bsOptions |= BSOptions.BS_98;
                        break;

                    case 3:
                        bsOptions |= BSOptions.BS_ME;
                        break;

                    case 4:
                        bsOptions |= BSOptions.BS_NT;
                        break;

                    case 5:
                        bsOptions |= BSOptions.BS_2000;
                        break;

                    case 6:
                        bsOptions |= BSOptions.BS_XP;
                        break;

                    case 7:
                        bsOptions |= BSOptions.BS_2003;
                        break;

                    case 8:
                        bsOptions |= BSOptions.BS_VISTA;
                        break;

                    case 9:
                        bsOptions |= BSOptions.BS_2008;
                        break;

                    case 10:
                        bsOptions |= BSOptions.BS_7;
                        break;

                    case 11:
                        bsOptions |= BSOptions.BS_8;
                        break;

                    case 12:
                        bsOptions |= BSOptions.BS_10;
                        break;
                }
            }
            else
            {
                // Clears the system's bit, whether or not it was set before.
                switch (bsNumber)
                {
                    case 1:
                        bsOptions &= ~BSOptions.BS_95;
                        break;

                    case 2:
                        bsOptions &= ~BSOptions.BS_98;
                        break;

                    case 3:
                        bsOptions &= ~BSOptions.BS_ME;
                        break;

                    case 4:
                        bsOptions &= ~BSOptions.BS_NT;
                        break;

                    case 5:
                        bsOptions &= ~BSOptions.BS_2000;
                        break;

                    case 6:
                        bsOptions &= ~BSOptions.BS_XP;
                        break;

                    case 7:
                        bsOptions &= ~BSOptions.BS_2003;
                        break;

                    case 8:
                        bsOptions &= ~BSOptions.BS_VISTA;
                        break;

                    case 9:
                        bsOptions &= ~BSOptions.BS_2008;
                        break;

                    case 10:
                        bsOptions &= ~BSOptions.BS_7;
                        break;

                    case 11:
                        bsOptions &= ~BSOptions.BS_8;
                        break;

                    case 12:
                        bsOptions &= ~BSOptions.BS_10;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns false for any number that was never set, because the array starts as all false.
        /// </summary>
        public bool ISSuitable(int bsNumber)
        {
            return isSuitable[bsNumber];
        }

        public BSOptions GetBSOptions()
        {
            return bsOptions;
        }

        /// <summary>
        /// Returns 13, the array length, which is one more than the highest system number.
        /// </summary>
        public int MaxBS
        {
            get
            {
                return maxBS;
            }
        }
    }
}
