using System;
using System.Text;
using System.Runtime.InteropServices;

namespace sybeTo
{
    public class SIDTranslator
    {
        /// <summary>
        /// No mapping between account names and security IDs was done.
        /// </summary>
        private const int ERROR_NONE_MAPPED = 1332;

        #region P-Invoke Declarations

        /// <summary>
        /// Enumeration enumerates value containing type of an account
        /// </summary>
        private enum SID_NAME_USE
        {
            /// <summary>
            /// User
            /// </summary>
            SidTypeUser = 1,
            /// <summary>
            /// Group
            /// </summary>
            SidTypeGroup,
            /// <summary>
            /// Domain
            /// </summary>
            SidTypeDomain,
            /// <summary>
            /// Alias
            /// </summary>
            SidTypeAlias,
            /// <summary>
            /// Well known group
            /// </summary>
            SidTypeWellKnownGroup,
            /// <summary>
            /// Deleted account
            /// </summary>
            SidTypeDeletedAccount,
            /// <summary>
            /// Invalid
            /// </summary>
            SidTypeInvalid,
            /// <summary>
            /// Unknown
            /// </summary>
            SidTypeUnknown,
            /// <summary>
            /// Computer
            /// </summary>
            SidTypeComputer
        }
	  
        /// <summary>
        /// With CharSet.Auto the Unicode variant of the function is used on Windows NT systems.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError=true, CharSet = CharSet.Auto)]
        static extern bool LookupAccountSid(
            [In, MarshalAs(UnmanagedType.LPTStr)] string systemName,
            IntPtr sid,
            [Out, MarshalAs(UnmanagedType.LPTStr)] System.Text.StringBuilder name,
            ref Int32 cbName,
            System.Text.StringBuilder referencedDomainName,
            ref Int32 cbReferencedDomainName,
            out Int32 use);


        [DllImport("advapi32.dll", SetLastError=true, CharSet = CharSet.Auto)]
        public static extern bool LookupAccountName(
            [In, MarshalAs(UnmanagedType.LPTStr)] string systemName,
            [In, MarshalAs(UnmanagedType.LPTStr)] string accountName,
            IntPtr sid,
            ref Int32 cbSid,
            System.Text.StringBuilder referencedDomainName,
            ref Int32 cbReferencedDomainName,
            out Int32 use);

        /// <summary>
        /// The structure identifies the top-level authority of a security identifier (SID).
        /// </summary>
        public struct SID_IDENTIFIER_AUTHORITY
        {
            /// <summary>
            /// 6 elements array containing top-level authority
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[]
                Value;
        }

        /// <summary>
        /// The ConvertSidToStringSid function converts a security identifier (SID) to a string format suitable for display, storage, or transmission.
        /// </summary>
        [DllImport("advapi32", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern bool ConvertSidToStringSid(
            IntPtr sid,
            [In, Out, MarshalAs(UnmanagedType.LPTStr)] ref string pStringSid);

        /// <summary>
        /// Returns nonzero on success. The SID pointer comes back in an int, so it only holds
        /// addresses that fit in 32 bits.
        /// </summary>
        [DllImport("advapi32.dll")]
        public static extern int AllocateAndInitializeSid(
            ref SID_IDENTIFIER_AUTHORITY pIdentifierAuthority,
            byte nSubAuthorityCount,
            int nSubAuthority0,
            int nSubAuthority1,
            int nSubAuthority2,
            int nSubAuthority3,
            int nSubAuthority4,
            int nSubAuthority5,
            int nSubAuthority6,
            int nSubAuthority7,
            ref IntPtr lpPSid);

        /// <summary>
        /// The ConvertStringSidToSid function converts a string-format security identifier (SID) into a valid, functional SID.
        /// </summary>
        [DllImport("advapi32", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern bool ConvertStringSidToSid(
            [In, MarshalAs(UnmanagedType.LPTStr)] string pStringSid,
            ref IntPtr sid);

        #endregion

        /// <summary>
        /// Converts text-formated SID into a pointer to SID structure
        /// </summary>
        /// <param name="str">Text-formated SID</param>
        /// <returns>Pointer to SID structure</returns>
        private static IntPtr ConvertSid(string str)
        {
            string[] parts;

            int[] subauth = new int[8];

            // Retrieve all the parts of the SID
            parts = str.Split(new char[] { '-' });
            // A SID string is S, revision, authority, then 1 to 8 subauthorities, which gives 4 to
            // 11 parts. For example "S-1-5-21-1-2-3-500" has 8 parts, so it has 5 subauthorities.
            if (parts.Length < 4 || parts.Length > 11)
                throw new Exception("SID Länge außerhalb der Größe");

            // Make sure it's actually and S---SID string
            if (parts[0] != "S")
                throw new Exception("Fehlerhafter SID Header");

            // We don't understand other revs
            if (parts[1] != "1")
                throw new Exception("Unbekannte SID Version (" + parts[1] + ")");

            // Get number of dashes, can calculate number of sub authorities
            byte cSubs = Convert.ToByte(parts.Length - 3);

            // SID Identifier Authority
            SID_IDENTIFIER_AUTHORITY SIDAuth;

            SIDAuth.Value = new byte[6];

            // Retrieve the longer value
            long IDAuth;
            // The authority may be written in hex with a 0x prefix or in decimal.
            if (parts[2].StartsWith("0x"))
                IDAuth = Convert.ToInt64(parts[2], 16);
            else
                IDAuth = Convert.ToInt64(parts[2], 10);

            // Authority 5 is not built here. The zero pointer returned makes GetName report "Logon
            // SID".
            if (IDAuth == 5)
                return new IntPtr(0);

            // Compose the SID Identifier Auth
            SIDAuth.Value[5] = (byte)(IDAuth & 0xFF);
            // The 48-bit authority is stored big-endian in 6 bytes. For example, 0x010203 gives
            // Value[3]=1, Value[4]=2 and Value[5]=3, with the other bytes 0.
            SIDAuth.Value[4] = (byte)((IDAuth & 0xFF00) >> 8);
            SIDAuth.Value[3] = (byte)((IDAuth & 0xFF0000) >> 16);
            SIDAuth.Value[2] = (byte)((IDAuth & 0xFF000000) >> 24);
            SIDAuth.Value[1] = (byte)((IDAuth & 0xFF00000000) >> 32);
            SIDAuth.Value[0] = (byte)((IDAuth & 0xFF0000000000) >> 40);

            // All other parts are sub auths, put them in the int array
            for (int n = 0; n < cSubs; n++)
            {
                // Each subauthority must fit in an Int32, and larger values throw
                // OverflowException. Unused slots stay 0 because AllocateAndInitializeSid always
                // takes eight values.
                subauth[n] = Convert.ToInt32(parts[n + 3]);
            }

            IntPtr pSid = IntPtr.Zero;

            // Get out pointer....
            int ret = AllocateAndInitializeSid(ref SIDAuth, cSubs, subauth[0], subauth[1], subauth[2],
                subauth[3], subauth[4], subauth[5], subauth[6], subauth[7], ref pSid);

            // A nonzero result means the SID was allocated and pSid points to it.
            if (ret != 0)
            {
                string sidString = "                                 ";
                ConvertSidToStringSid(pSid, ref sidString);
                return pSid;
            }
            else
            {
                throw new Exception("Fehler: AllocateAndInitializeSid()");
            }
        }

        /// <summary>
        /// Gets an SID as a string by user name.
        /// </summary>
        /// <param name="userName">User name.</param>
        /// <returns>SID.</returns>
        public static string GetSid(string userName)
        {
            // pointer to the SID
            IntPtr sid = IntPtr.Zero;

            // obtain the length of the SID
            int sidLength = 0;

            // obtain the length of domain name
            int domainNameLength = 0;
            int error;
            int use;

            // create a string builder for domain name
            System.Text.StringBuilder domainName = new System.Text.StringBuilder();

            // Filled in by ConvertSidToStringSid with text such as "S-1-5-...".
            string strSid = string.Empty;

            // obtain the length of the SID and domain name
            LookupAccountName(null, userName, sid, ref sidLength, domainName, ref domainNameLength, out use);

            // if got an error with code other than insufficient buffer, it means no access rights;
            // marshal the integer to an error code
            error = Marshal.GetLastWin32Error();


            // error other than insufficient buffer
            if (error != 122)
            {
                // The sizing call with zero lengths is expected to fail with 122, meaning the
                // buffer is too small, and to report the needed sizes. Any other code, such as an
                // unknown account, is turned into an exception with the system message.
                throw new Exception(new System.ComponentModel.Win32Exception(error).Message);
            }

            // create a new domain name StringBuilder of the required size
            domainName = new System.Text.StringBuilder(domainNameLength);

            // allocate variable space for the length of SID bytes
            sid = Marshal.AllocHGlobal(sidLength);

            // obtain the SID
            if (LookupAccountName(null, userName, sid, ref sidLength, domainName, ref domainNameLength, out use) == false)
            {
                // got some error... free the SID and throw an exception
                error = Marshal.GetLastWin32Error();

                // free the memory we allocated for SID
                Marshal.FreeHGlobal(sid);

                // The SID buffer is freed before throwing, so no allocation is held when the
                // lookup fails.
                throw new Exception(new System.ComponentModel.Win32Exception(error).Message);
            }

            // convert the SID to a string
            if (ConvertSidToStringSid(sid, ref strSid) == false)
            {
                // error converting the SID, free the resources and throw an exception
                error = Marshal.GetLastWin32Error();
                Marshal.FreeHGlobal(sid);

                throw new Exception(new System.ComponentModel.Win32Exception(error).Message);
            }

            // Freed on the success path too, after the string copy has been made.
            Marshal.FreeHGlobal(sid);
            return strSid;
        }

        /// <summary>
        /// Gets a name by SID.
        /// </summary>
        /// <param name="sidString">SID.</param>
        /// <returns>A user name.</returns>
        public static string GetName(string sidString)
        {
            System.IntPtr sid = System.IntPtr.Zero;

            int sidLength = 0;

            // size of domain name    
            int domainNameLength = 0;

            Int32 err;

            System.Text.StringBuilder domainName = new System.Text.StringBuilder();

            // stores SID type; ignored
            Int32 use;

            // create user name string builder
            System.Text.StringBuilder name = new System.Text.StringBuilder();

            // convert string sid to a valid, functional sid struct
            try
            {
                // The fallback parser runs only if this call throws. A false return leaves sid at
                // zero, which is then reported as "Logon SID".
                ConvertStringSidToSid(sidString, ref sid);
            }
            catch (Exception )
            {
                sid = ConvertSid(sidString);
            }

            // A zero pointer means there is no SID to look up, so a fixed label is returned
            // instead of calling LookupAccountSid.
            if (sid == IntPtr.Zero)
            {
                return "Logon SID";
            }

            // Sizing call: with zero lengths it fails and writes the needed name and domain
            // lengths in characters into sidLength and domainNameLength.
            LookupAccountSid(null, sid, name, ref sidLength, domainName, ref domainNameLength, out use);

            // create new string builder instances based on the result we've got
            domainName = new System.Text.StringBuilder(domainNameLength);
            // Here sidLength holds the required length of the account name, not of the SID.
            name = new System.Text.StringBuilder(sidLength);

            // obtain the name
            if (LookupAccountSid(null, sid, name, ref sidLength, domainName, ref domainNameLength, out use) != true)
            {
                // something goes wrong
                err = Marshal.GetLastWin32Error();
                // Both branches throw with the system message for the error code.
                if (err == ERROR_NONE_MAPPED)
                {
                    Marshal.FreeHGlobal(sid);
                    throw new Exception(new System.ComponentModel.Win32Exception(err).Message);
                }
                else
                {
                    // dealocate memory if we've got an SID but no rights to obtain the user name
                    Marshal.FreeHGlobal(sid);

                    throw new Exception(new System.ComponentModel.Win32Exception(err).Message);
                }
            }

            // free the memory before returning a value
            Marshal.FreeHGlobal(sid);

            // combine the domain and user name 
            return domainName.ToString() + "\\" + name.ToString();
        }
    }
}
