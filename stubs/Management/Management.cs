// Stand-in for WMI (System.Management; Mono's throws NotImplementedException): WQL "select * from <class>
// [where <property> = <value>]" on Win32_UserAccount and Win32_GroupUser, answered from /etc/passwd and /etc/group.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ObjectQuery
    {
        public readonly string QueryString;

        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }
    }

    public class SelectQuery : ObjectQuery
    {
        public SelectQuery(string className) : base("select * from " + className)
        {
        }
    }

    public class PropertyData
    {
        public PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public class PropertyDataCollection : Dictionary<string, PropertyData>
    {
        public PropertyDataCollection() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }

    public class ManagementObject
    {
        public PropertyDataCollection Properties { get; } = new PropertyDataCollection();

        internal ManagementObject Set(string name, object value)
        {
            Properties[name] = new PropertyData(value);
            return this;
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        // Nothing held here, unlike the WMI objects it stands for.
        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        /// <summary>
        /// Only "select * from" one class, with at most one "where" equality on a bare or
        /// single-quoted value, is accepted; real WQL also takes double-quoted strings, property
        /// lists, AND/OR and other operators.
        /// </summary>
        private static readonly Regex WQL = new Regex(@"^\s*select\s+\*\s+from\s+(?<class>\w+)(\s+where\s+(?<property>\w+)\s*=\s*'?(?<value>[^']*?)'?)?\s*$", RegexOptions.IgnoreCase);

        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectSearcher(ObjectQuery query) : this(query.QueryString)
        {
        }

        public void Dispose()
        {
        }

        public ManagementObjectCollection Get()
        {
            Match match = WQL.Match(query);
            if (!match.Success)
                throw new NotSupportedException("WQL: " + query);

            List<ManagementObject> all;
            switch (match.Groups["class"].Value.ToLowerInvariant())
            {
                case "win32_useraccount": all = UserAccounts(); break;
                case "win32_groupuser": all = GroupUsers(); break;
                default: throw new NotSupportedException("WMI class: " + match.Groups["class"].Value);
            }

            ManagementObjectCollection result = new ManagementObjectCollection();
            foreach (ManagementObject mo in all)
            {
                // A where-property the objects lack throws KeyNotFoundException from the
                // dictionary here, where real WMI rejects the query with a ManagementException.
                if (!match.Groups["property"].Success || string.Equals(Convert.ToString(mo.Properties[match.Groups["property"].Value].Value), match.Groups["value"].Value, StringComparison.OrdinalIgnoreCase))
                    result.Add(mo);
            }
            return result;
        }

        /// <summary>
        /// name:password:uid:gid:comment:home:shell, one account a line.
        /// </summary>
        private static List<string[]> Entries(string file)
        {
            List<string[]> entries = new List<string[]>();
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Length > 0 && !line.StartsWith("#"))
                    entries.Add(line.Split(':'));
            }
            return entries;
        }

        private static List<ManagementObject> UserAccounts()
        {
            string host = Environment.MachineName;
            List<ManagementObject> accounts = new List<ManagementObject>();
            foreach (string[] pw in Entries("/etc/passwd"))
            {
                // A login shell of nologin/false is what a disabled account is on Windows.
                bool disabled = pw[6].EndsWith("nologin") || pw[6].EndsWith("false");
                accounts.Add(new ManagementObject()
                    .Set("AccountType", 512)
                    .Set("Caption", host + "\\" + pw[0])
                    .Set("Description", pw[4])
                    .Set("Disabled", disabled)
                    .Set("Domain", host)
                    .Set("FullName", pw[4].Split(',')[0])
                    .Set("LocalAccount", true)
                    .Set("Lockout", false)
                    .Set("Name", pw[0])
                    .Set("PasswordChangeable", true)
                    .Set("PasswordExpires", false)
                    .Set("PasswordRequired", pw[1].Length > 0)
                    .Set("SID", "S-1-5-21-0-0-0-" + pw[2])
                    .Set("SIDType", 1)
                    .Set("Status", disabled ? "Degraded" : "OK"));
            }
            return accounts;
        }

        /// <summary>
        /// One object per group and member: the users whose primary group it is, then its listed members.
        /// </summary>
        private static List<ManagementObject> GroupUsers()
        {
            string host = Environment.MachineName;
            List<string[]> users = Entries("/etc/passwd");
            List<ManagementObject> groupUsers = new List<ManagementObject>();
            foreach (string[] gr in Entries("/etc/group"))
            {
                List<string> members = new List<string>();
                foreach (string[] pw in users)
                {
                    if (pw[3] == gr[2])
                        members.Add(pw[0]);
                }
                foreach (string name in gr[3].Split(','))
                {
                    if (name.Length > 0 && !members.Contains(name))
                        members.Add(name);
                }
                foreach (string name in members)
                {
                    groupUsers.Add(new ManagementObject()
                        .Set("GroupComponent", WmiPath(host, "Win32_Group", gr[0]))
                        .Set("PartComponent", WmiPath(host, "Win32_UserAccount", name)));
                }
            }
            return groupUsers;
        }

        private static string WmiPath(string host, string className, string name)
        {
            return string.Format(@"\\{0}\root\cimv2:{1}.Domain=""{0}"",Name=""{2}""", host, className, name);
        }
    }
}
