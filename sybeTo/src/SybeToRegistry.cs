using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Windows.Forms;
using Microsoft.Win32;

namespace sybeTo
	{
	/// <summary>
	/// Zugriffsmasken der Windows-Registry (KEY_*), wie sie KeyRights erhält.
	/// </summary>
	public enum enumRegKeyRights
		{
		KEY_QUERY_VALUE = 0x0001,
		KEY_ENUMERATE_SUB_KEYS = 0x0008
		}

	/// <summary>
	/// Registry-Cursor: Hive (RootRegistryKey), Pfad darunter (SubKey, "" = der Hive selbst) und
	/// Wertname (ValueKey, "" = Standardwert). Dazu Sichern und Wiederherstellen ganzer Schlüssel.
	/// </summary>
	public class SybeTo
		{
		#region --- Windows API ---
		private const int TOKEN_ADJUST_PRIVILEGES = 0x0020;
		private const int TOKEN_QUERY = 0x0008;
		private const int SE_PRIVILEGE_ENABLED = 0x0002;

		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		private struct TOKEN_PRIVILEGES
			{
			public int PrivilegeCount;
			public long Luid;
			public int Attributes;
			}

		[DllImport("kernel32.dll")]
		private static extern IntPtr GetCurrentProcess();

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool CloseHandle(IntPtr handle);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool OpenProcessToken(IntPtr processHandle, int desiredAccess, out IntPtr tokenHandle);

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "LookupPrivilegeValueW")]
		private static extern bool LookupPrivilegeValue(string systemName, string name, out long luid);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disableAllPrivileges, ref TOKEN_PRIVILEGES newState, int bufferLength, IntPtr previousState, IntPtr returnLength);

		[DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode, EntryPoint = "InitiateSystemShutdownW")]
		private static extern bool InitiateSystemShutdown(string machineName, string message, int timeout, bool forceAppsClosed, bool rebootAfterShutdown);
		#endregion

		#region --- Eigenschaften ---
		/// <summary>
		/// Format der Sicherung (BackupKey). Gesichert wird hier stets im RSWXMLWriter-Format.
		/// </summary>
		public enum iFlags
			{
			REG_FORMAT_ORG,
			REG_FORCE_BACKUP,
			ExportRegistryFormat5
			}

		private log4net.ILog ilog;

		public RegistryKey RootRegistryKey { get; set; }
		public string SubKey { get; set; } = string.Empty;
		public string ValueKey { get; set; } = string.Empty;
		/// <summary>
		/// true: Fehler beim Sichern und Wiederherstellen werden im Fehlerdialog gezeigt.
		/// </summary>
		public bool ShowError { get; set; }
		/// <summary>
		/// Ordner der Sicherungsdateien (BackupKey, RestorKey).
		/// </summary>
		public string BackupPfad { get; set; } = string.Empty;
		public iFlags BackupFormat { get; set; }
		/// <summary>
		/// Der Hive, der gesichert oder wiederhergestellt wird; BackupKey trägt Datei-Größen ein.
		/// </summary>
		public KeyData KeyData { get; set; }

		/// <summary>
		/// Logger für die Meldungen dieser Klasse.
		/// </summary>
		public log4net.ILog SetIlog
			{
			set { ilog = value; }
			}

		/// <summary>
		/// "HKEY_...\SubKey", z.B. als Abschnitt einer .REG-Datei.
		/// </summary>
		public string RegPfad
			{
			get { return SubKey.Length == 0 ? RootRegistryKey.Name : RootRegistryKey.Name + "\\" + SubKey; }
			}

		/// <summary>
		/// RegPfad mit dem Wertnamen ("(STANDARD)" für den Standardwert).
		/// </summary>
		public string RegFullPfad
			{
			get { return RegPfad + "\\" + (ValueKey.Length == 0 ? "(STANDARD)" : ValueKey); }
			}
		#endregion

		#region --- Lesen ---
		/// <summary>
		/// Hive zu "HKCR", "HKCU", "HKLM", "HKU" oder dem langen Namen ("HKEY_LOCAL_MACHINE" ...).
		/// </summary>
		public RegistryKey GetRootTyp(string rootKey)
			{
			switch (rootKey.ToUpper())
				{
				case "HKCR":
				case "HKEY_CLASSES_ROOT":
					return Registry.ClassesRoot;
				case "HKCU":
				case "HKEY_CURRENT_USER":
					return Registry.CurrentUser;
				case "HKLM":
				case "HKEY_LOCAL_MACHINE":
					return Registry.LocalMachine;
				case "HKU":
				case "HKEY_USERS":
					return Registry.Users;
				}
			throw new ArgumentException("Unbekannter Hive: " + rootKey);
			}

		/// <summary>
		/// true, wenn SubKey vorhanden ist und - bei gesetztem ValueKey - auch dieser Wert.
		/// </summary>
		public bool KeyExist()
			{
			try
				{
				using (RegistryKey key = RootRegistryKey.OpenSubKey(SubKey))
					return key != null && (ValueKey.Length == 0 || key.GetValue(ValueKey, null, RegistryValueOptions.DoNotExpandEnvironmentNames) != null);
				}
			catch (Exception ex) when (NoRights(ex))
				{
				// vorhanden, aber nicht lesbar
				return true;
				}
			}

		/// <summary>
		/// true, wenn SubKey mit dem verlangten Zugriff (KEY_*-Maske) geöffnet werden kann.
		/// </summary>
		public bool KeyRights(int rights)
			{
			// Schreibende Rechte: KEY_SET_VALUE, KEY_CREATE_SUB_KEY, KEY_CREATE_LINK, DELETE, WRITE_DAC, WRITE_OWNER
			const int writeRights = 0x0002 | 0x0004 | 0x0020 | 0x10000 | 0x40000 | 0x80000;
			try
				{
				using (RegistryKey key = RootRegistryKey.OpenSubKey(SubKey, (rights & writeRights) != 0))
					return key != null;
				}
			catch (Exception ex) when (NoRights(ex))
				{
				return false;
				}
			}

		public bool KeyRights(enumRegKeyRights rights)
			{
			return KeyRights((int)rights);
			}

		public bool KeyRights(RegistryRights rights)
			{
			return KeyRights((int)rights);
			}

		/// <summary>
		/// Daten von ValueKey: string, string[] (MULTI_SZ), byte[] (BINARY), int (DWORD), long (QWORD).
		/// Fehlt der Wert: "(value not set)", ohne Leserecht: "[NORights]".
		/// </summary>
		public object GetValue()
			{
			try
				{
				using (RegistryKey key = RootRegistryKey.OpenSubKey(SubKey))
					{
					object data = key == null ? null : key.GetValue(ValueKey, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
					return data ?? "(value not set)";
					}
				}
			catch (Exception ex) when (NoRights(ex))
				{
				return "[NORights]";
				}
			}

		/// <summary>
		/// Datentyp von ValueKey als Zahl (1 REG_SZ, 2 REG_EXPAND_SZ, 3 REG_BINARY, 4 REG_DWORD, ...); 0 ohne Wert.
		/// </summary>
		public long GetDatenTyp()
			{
			using (RegistryKey key = RootRegistryKey.OpenSubKey(SubKey))
				{
				if (key == null || key.GetValue(ValueKey, null, RegistryValueOptions.DoNotExpandEnvironmentNames) == null)
					return 0;
				return (long)key.GetValueKind(ValueKey);
				}
			}

		/// <summary>
		/// Namen der Unterschlüssel von SubKey; null, wenn der Schlüssel fehlt oder nicht lesbar ist.
		/// </summary>
		public string[] GetAllSubKeys()
			{
			try
				{
				using (RegistryKey key = RootRegistryKey.OpenSubKey(SubKey))
					return key == null ? null : key.GetSubKeyNames();
				}
			catch (Exception ex) when (NoRights(ex))
				{
				return null;
				}
			}

		/// <summary>
		/// Alle Werte von SubKey nach Namen ("" = Standardwert), die Daten als Text (BINARY als "0A FF",
		/// MULTI_SZ mit "\n" verbunden); null, wenn keine Werte da sind oder der Schlüssel nicht lesbar ist.
		/// </summary>
		public Dictionary<string, keyValue> GetAllSubValues()
			{
			try
				{
				using (RegistryKey key = RootRegistryKey.OpenSubKey(SubKey))
					{
					if (key == null || key.GetValueNames().Length == 0)
						return null;
					Dictionary<string, keyValue> values = new Dictionary<string, keyValue>();
					foreach (string name in key.GetValueNames())
						{
						keyValue kv = new keyValue();
						kv.setKeyValue(name, DataText(key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames)), (uint)key.GetValueKind(name));
						values.Add(name, kv);
						}
					return values;
					}
				}
			catch (Exception ex) when (NoRights(ex))
				{
				return null;
				}
			}

		/// <summary>
		/// Der Wert als Text (wie GetAllSubValues); defaultValue, wenn er fehlt.
		/// </summary>
		public string GetRegistryKey(string rootKey, string pfad, string valueName, string defaultValue)
			{
			using (RegistryKey key = GetRootTyp(rootKey).OpenSubKey(pfad))
				{
				object data = key == null ? null : key.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
				return data == null ? defaultValue : DataText(data);
				}
			}

		/// <summary>
		/// Öffnet SubKey zum Lesen (null, wenn er fehlt).
		/// </summary>
		public RegistryKey KeyList()
			{
			return RootRegistryKey.OpenSubKey(SubKey);
			}

		public string IntDatenTypToString(int datenTyp)
			{
			string[] names = { "REG_NONE", "REG_SZ", "REG_EXPAND_SZ", "REG_BINARY", "REG_DWORD", "REG_DWORD_BIG_ENDIAN", "REG_LINK",
				"REG_MULTI_SZ", "REG_RESOURCE_LIST", "REG_FULL_RESOURCE_DESCRIPTOR", "REG_RESOURCE_REQUIREMENTS_LIST", "REG_QWORD" };
			return datenTyp >= 0 && datenTyp < names.Length ? names[datenTyp] : datenTyp.ToString();
			}

		/// <summary>
		/// Bytes als Hex-Text, z.B. {0x0A, 0xFF} mit " " zu "0A FF".
		/// </summary>
		public string ByteArrayToHexString(byte[] data, string separator)
			{
			return string.Join(separator, Array.ConvertAll(data, b => b.ToString("X2")));
			}

		public byte[] HexStringToByteArray(string hex, string separator)
			{
			string[] parts = hex.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries);
			return Array.ConvertAll(parts, s => Convert.ToByte(s, 16));
			}
		#endregion

		#region --- Schreiben ---
		/// <summary>
		/// Schreibt ValueKey unter SubKey (der Schlüssel wird angelegt). Text wird für BINARY ("0A FF"),
		/// DWORD, QWORD und MULTI_SZ ("\n"-getrennt) umgewandelt.
		/// </summary>
		public void SetValue(object data, long datenTyp)
			{
			using (RegistryKey key = RootRegistryKey.CreateSubKey(SubKey))
				key.SetValue(ValueKey, ConvertData(data, datenTyp), (RegistryValueKind)datenTyp);
			}

		/// <summary>
		/// Legt SubKey an.
		/// </summary>
		public void SetKey()
			{
			RootRegistryKey.CreateSubKey(SubKey).Close();
			}

		/// <summary>
		/// Löscht den Wert ValueKey unter SubKey.
		/// </summary>
		public void Delete()
			{
			using (RegistryKey key = RootRegistryKey.OpenSubKey(SubKey, true))
				{
				if (key != null)
					key.DeleteValue(ValueKey, false);
				}
			}

		/// <summary>
		/// Löscht SubKey\name mit allen Unterschlüsseln.
		/// </summary>
		public void DeleteSubKeyTree(string name)
			{
			using (RegistryKey key = RootRegistryKey.OpenSubKey(SubKey, true))
				key.DeleteSubKeyTree(name);
			}

		/// <summary>
		/// Löscht den Schlüssel xmlKey.KeyName (Pfad unter RootRegistryKey) mit allen Unterschlüsseln und
		/// trägt vorher seine Werte und Unterschlüssel in xmlKey ein, damit er wieder geschrieben werden kann.
		/// </summary>
		public void DeleteSubKeyTree(RSWXMLKey xmlKey)
			{
			using (RegistryKey key = RootRegistryKey.OpenSubKey(xmlKey.KeyName))
				{
				if (key != null)
					ReadTree(key, xmlKey);
				}
			RootRegistryKey.DeleteSubKeyTree(xmlKey.KeyName, false);
			}
		#endregion

		#region --- Sichern / Wiederherstellen ---
		/// <summary>
		/// KeyData zu einem Eintrag unter HKLM\SYSTEM\CurrentControlSet\Control\hivelist, z.B.
		/// "\REGISTRY\MACHINE\SOFTWARE" mit "\Device\HarddiskVolume1\Windows\System32\config\SOFTWARE";
		/// null, wenn der Hive nicht gesichert werden kann.
		/// </summary>
		public KeyData GetBackupKeyInfo(string hiveName, string hivePfad)
			{
			try
				{
				string pfad;
				RegistryKey root = GetHive(hiveName, out pfad);
				if (root == null || pfad.Length == 0)
					return null;
				KeyData data = new KeyData();
				data.Backup = true;
				data.KeyPfad = hiveName;
				data.FilePfad = new DriveMapper().MapPath(hivePfad);
				// Hive eines Benutzers: \REGISTRY\USER\<SID> oder <SID>_Classes
				if (root == Registry.Users)
					data.UserName = SIDTranslator.GetName(pfad.Replace("_Classes", ""));
				data.OldSize = FileSize(data.FilePfad);
				return data;
				}
			catch (Exception ex)
				{
				ShowException(ex, "Fehler beim Lesen des Hives: " + hiveName);
				return null;
				}
			}

		/// <summary>
		/// Sichert den Schlüssel KeyData.KeyPfad mit allen Unterschlüsseln in die Datei
		/// BackupPfad\&lt;letzter Teil von KeyPfad&gt; (RSWXMLWriter-Format) und trägt die Größen ein.
		/// </summary>
		public bool BackupKey()
			{
			try
				{
				string pfad;
				RegistryKey root = GetHive(KeyData.KeyPfad, out pfad);
				RSWXMLKey xmlKey = new RSWXMLKey();
				xmlKey.KeyName = pfad;
				using (RegistryKey key = root.OpenSubKey(pfad))
					{
					if (key == null)
						throw new IOException("Schlüssel nicht vorhanden: " + KeyData.KeyPfad);
					ReadTree(key, xmlKey);
					}
				RSWXMLPfad xmlPfad = new RSWXMLPfad();
				xmlPfad.RootKey = root.Name;
				xmlPfad.EntryKeyList.Add(xmlKey);
				RSWXMLWriter writer = new RSWXMLWriter(BackupPfad, BackupFileName());
				writer.XMLKeyList = new List<RSWXMLPfad>();
				writer.XMLKeyList.Add(xmlPfad);
				writer.WriteXML(writer);

				KeyData.OldSize = FileSize(KeyData.FilePfad);
				KeyData.NewSize = FileSize(Path.Combine(BackupPfad, BackupFileName()));
				return KeyData.NewSize > 0;
				}
			catch (Exception ex)
				{
				ShowException(ex, "Fehler beim Sichern von: " + KeyData.KeyPfad);
				return false;
				}
			}

		/// <summary>
		/// Schreibt den mit BackupKey gesicherten Schlüssel zurück: danach hat er genau die gesicherten
		/// Werte und Unterschlüssel.
		/// </summary>
		public bool RestorKey()
			{
			try
				{
				RSWXMLWriter writer = new RSWXMLWriter(BackupPfad, BackupFileName()).ReadFile();
				if (writer == null)
					return false;
				foreach (RSWXMLPfad xmlPfad in writer.XMLKeyList)
					foreach (RSWXMLKey xmlKey in xmlPfad.EntryKeyList)
						using (RegistryKey key = GetRootTyp(xmlPfad.RootKey).CreateSubKey(xmlKey.KeyName))
							WriteTree(key, xmlKey);
				return true;
				}
			catch (Exception ex)
				{
				ShowException(ex, "Fehler beim Wiederherstellen von: " + KeyData.KeyPfad);
				return false;
				}
			}
		#endregion

		#region --- Rechte / Neustart ---
		/// <summary>
		/// Aktiviert im Token des Prozesses die Rechte zum Sichern, Wiederherstellen und Herunterfahren.
		/// </summary>
		public void SetPrivileges()
			{
			IntPtr token;
			if (!OpenProcessToken(GetCurrentProcess(), TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, out token))
				return;
			foreach (string privilege in new string[] { "SeBackupPrivilege", "SeRestorePrivilege", "SeShutdownPrivilege" })
				{
				TOKEN_PRIVILEGES tp = new TOKEN_PRIVILEGES();
				tp.PrivilegeCount = 1;
				tp.Attributes = SE_PRIVILEGE_ENABLED;
				if (LookupPrivilegeValue(null, privilege, out tp.Luid))
					AdjustTokenPrivileges(token, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
				}
			CloseHandle(token);
			}

		/// <summary>
		/// Startet Windows neu.
		/// </summary>
		public void RestartWindows()
			{
			SetPrivileges();
			if (!InitiateSystemShutdown(null, null, 0, false, true))
				throw new Win32Exception(Marshal.GetLastWin32Error());
			}
		#endregion

		#region --- Hilfen ---
		private static bool NoRights(Exception ex)
			{
			return ex is SecurityException || ex is UnauthorizedAccessException;
			}

		/// <summary>
		/// Registry-Daten als Text: byte[] als "0A FF", string[] mit "\n" verbunden, null (Mono: leerer REG_EXPAND_SZ) als "", sonst ToString().
		/// </summary>
		private string DataText(object data)
			{
			if (data is byte[])
				return ByteArrayToHexString((byte[])data, " ");
			if (data is string[])
				return string.Join("\n", (string[])data);
			return data == null ? "" : data.ToString();
			}

		/// <summary>
		/// Text (wie DataText ihn gibt) in die Daten des Typs umwandeln; andere Daten bleiben, wie sie sind.
		/// </summary>
		private object ConvertData(object data, long datenTyp)
			{
			string text = data as string;
			if (text != null)
				{
				switch ((RegistryValueKind)datenTyp)
					{
					case RegistryValueKind.Binary:
						return HexStringToByteArray(text, " ");
					case RegistryValueKind.DWord:
						return text.Length == 0 ? 0 : Convert.ToInt32(text);
					case RegistryValueKind.QWord:
						return text.Length == 0 ? 0L : Convert.ToInt64(text);
					case RegistryValueKind.MultiString:
						return text.Length == 0 ? new string[0] : text.Split('\n');
					}
				}
			return data;
			}

		/// <summary>
		/// Werte und Unterschlüssel von key in xmlKey eintragen: Unterschlüssel mit relativem Namen,
		/// der Standardwert als "(STANDARD)".
		/// </summary>
		private void ReadTree(RegistryKey key, RSWXMLKey xmlKey)
			{
			foreach (string name in key.GetValueNames())
				{
				RSWXMLValue value = new RSWXMLValue();
				value.ValueName = name.Length == 0 ? "(STANDARD)" : name;
				value.ValueData = DataText(key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames));
				value.ValueTyp = (long)key.GetValueKind(name);
				xmlKey.EntryValueList.Add(value);
				}
			foreach (string name in key.GetSubKeyNames())
				{
				RSWXMLKey child = new RSWXMLKey();
				child.KeyName = name;
				using (RegistryKey subKey = key.OpenSubKey(name))
					ReadTree(subKey, child);
				xmlKey.EntryKeyList.Add(child);
				}
			}

		/// <summary>
		/// xmlKey nach key schreiben; Werte und Unterschlüssel, die xmlKey nicht hat, werden gelöscht.
		/// </summary>
		private void WriteTree(RegistryKey key, RSWXMLKey xmlKey)
			{
			HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (RSWXMLValue value in xmlKey.EntryValueList)
				{
				string name = value.ValueName == "(STANDARD)" ? "" : value.ValueName;
				names.Add(name);
				key.SetValue(name, ConvertData(value.ValueData, value.ValueTyp), (RegistryValueKind)value.ValueTyp);
				}
			foreach (string name in key.GetValueNames())
				if (!names.Contains(name))
					key.DeleteValue(name);

			names.Clear();
			foreach (RSWXMLKey child in xmlKey.EntryKeyList)
				{
				names.Add(child.KeyName);
				using (RegistryKey subKey = key.CreateSubKey(child.KeyName))
					WriteTree(subKey, child);
				}
			foreach (string name in key.GetSubKeyNames())
				if (!names.Contains(name))
					key.DeleteSubKeyTree(name);
			}

		/// <summary>
		/// Hive-Name der hivelist zu Hive und Pfad: "\REGISTRY\MACHINE\..." unter HKLM, "\REGISTRY\USER\..." unter HKU.
		/// </summary>
		private static RegistryKey GetHive(string hiveName, out string pfad)
			{
			string[] parts = hiveName.TrimStart('\\').Split(new char[] { '\\' }, 3);
			pfad = parts.Length > 2 ? parts[2] : "";
			switch (parts.Length > 1 ? parts[1].ToUpper() : "")
				{
				case "MACHINE":
					return Registry.LocalMachine;
				case "USER":
					return Registry.Users;
				}
			return null;
			}

		private string BackupFileName()
			{
			return KeyData.KeyPfad.Substring(KeyData.KeyPfad.LastIndexOf("\\") + 1);
			}

		private static long FileSize(string file)
			{
			return File.Exists(file) ? new FileInfo(file).Length : 0;
			}

		private void ShowException(Exception ex, string text)
			{
			if (ShowError)
				welteMex.ErrorHandler.ShowErrorMessage(ex, text, MessageBoxIcon.Error, ilog);
			else if (ilog != null)
				ilog.Error(text, ex);
			}
		#endregion
		}
	}
