/*
 * Reads Windows user data through WMI. GetGroupUsers enumerates Win32_GroupUser associations and
 * passes each pair of GroupComponent and PartComponent reference paths to GroupUser. GroupUser
 * uses regular expressions to pull the Name and Domain values out of those paths. GetUserAccounts
 * selects only local Win32_UserAccount instances and copies their properties into read-only
 * UserAccount fields. In both methods, the searcher and the result collection are disposed by
 * using declarations when the method returns.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions; 
using System.Management;
namespace welteMex
{
	public class UserManagements
	{
		#region GroupUser
		public class GroupUser
		{
            /// <summary>
            /// Regex.Replace replaces the whole match with the name group. Example:
            /// Win32_Group.Domain="D",Name="Users" gives Users. If the input does not match, it
            /// comes back unchanged.
            /// </summary>
            private const string PATTERNNAME = @".*Name=""(?'name'.*)"".*";
            /// <summary>
            /// Needs a quote and a comma after the domain value, so Domain must be followed by
            /// another key. The same example gives D.
            /// </summary>
            private const string PATTERNDOMAIN = @".*Domain=""(?'domain'.*)"",.*";

			public readonly string groupName;
			public readonly string partName;

			public readonly string groupDomain;
			public readonly string partDomain;

			public GroupUser(string groupComponent, string partComponent)
			{
				groupName  = Regex.Replace(groupComponent, PATTERNNAME, "${name}");
				partName   = Regex.Replace(partComponent, PATTERNNAME, "${name}");

				groupDomain = Regex.Replace(groupComponent, PATTERNDOMAIN, "${domain}");
				partDomain = Regex.Replace(partComponent, PATTERNDOMAIN, "${domain}");
			}
		}

		#endregion 

		#region UserAccount

		public class UserAccount
		{
			public readonly int AccountType;
			public readonly string Caption;
			public readonly string Description;
			public readonly bool Disabled;
			public readonly string Domain;
			public readonly string FullName;
			public readonly bool LocalAccount;
			public readonly bool Lockout;
			public readonly string Name;
			public readonly bool PasswordChangeable;
			public readonly bool PasswordExpires;
			public readonly bool PasswordRequired;
			public readonly string SID;
			public readonly int SIDType;
			public readonly string Status;

			public UserAccount(ManagementObject userMO)
			{
				// Convert turns a null value into 0 or false, and "as string" gives null for a
				// missing or non-string value, so absent properties don't throw here.
				AccountType = Convert.ToInt32(userMO.Properties["AccountType"].Value);
				Caption = userMO.Properties["Caption"].Value as string;
				Description = userMO.Properties["Description"].Value as string;
				Disabled = Convert.ToBoolean(userMO.Properties["Disabled"].Value);
				Domain = userMO.Properties["Domain"].Value as string;
				FullName = userMO.Properties["FullName"].Value as string;
				LocalAccount = Convert.ToBoolean(userMO.Properties["LocalAccount"].Value);
				Lockout = Convert.ToBoolean(userMO.Properties["Lockout"].Value);
				Name = userMO.Properties["Name"].Value as string;
				PasswordChangeable = Convert.ToBoolean(userMO.Properties["PasswordChangeable"].Value);
				PasswordExpires = Convert.ToBoolean(userMO.Properties["PasswordExpires"].Value);
				PasswordRequired = Convert.ToBoolean(userMO.Properties["PasswordRequired"].Value);
				SID = userMO.Properties["SID"].Value as string;
				SIDType = Convert.ToInt32(userMO.Properties["SIDType"].Value);
				Status = userMO.Properties["Status"].Value as string;
			}
		}

		#endregion

		public static UserManagements.GroupUser[] GetGroupUsers()
		{
			List<UserManagements.GroupUser> users = new List<UserManagements.GroupUser>();

			// A SelectQuery built from just a class name selects all instances of that class.
			ObjectQuery oQuery   = new SelectQuery("Win32_GroupUser");
			using ManagementObjectSearcher mSearcher = new ManagementObjectSearcher(oQuery);
			using ManagementObjectCollection mCollection = mSearcher.Get();

			foreach (ManagementObject mObject in mCollection)
			{
				string groupComponent = mObject.Properties["GroupComponent"].Value as string;
				string partComponent = mObject.Properties["PartComponent"].Value as string;

				UserManagements.GroupUser newUser = new UserManagements.GroupUser(groupComponent, partComponent);

				users.Add(newUser);
			}

			return users.ToArray();
		}

		public static UserManagements.UserAccount[] GetUserAccounts()
		{
			List<UserManagements.UserAccount> useraccounts = new List<UserManagements.UserAccount>();

			// The WQL filter keeps only accounts on the local machine.
			string SelectQuery = "Select * from Win32_UserAccount Where LocalAccount = True";

			using ManagementObjectSearcher mSearcher = new ManagementObjectSearcher(SelectQuery);
			using ManagementObjectCollection mCollection = mSearcher.Get();

			foreach (ManagementObject userMO in mCollection)
			{
				useraccounts.Add(new UserManagements.UserAccount(userMO));
			}

			return useraccounts.ToArray();
		}
	}
}
