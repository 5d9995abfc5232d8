using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace sybeTo
	{
	public class ZALLERIADriveMapper
		{
		public readonly string Name;
		public readonly string Path;

		/// <summary>
		/// Creates a new object containing mapping information for a physical drive to a drive letter
		/// </summary>
		/// <param name="name">Drive Letter i.e. "C:"</param>
		/// <param name="path">Physical Drive Path</param>
		public ZALLERIADriveMapper(string name, string path)
			{
			this.Name = name;
			// The path is stored in lower case so that MapPath can compare it with a lower-cased
			// input.
			this.Path = path.ToLower();

			// Make sure that the path is NULL terminated
			for (int i=0; i<this.Path.Length; i++)
				if ((char)0 == this.Path.Substring(i,1)[0])
					{
					// QueryDosDevice can return several null-separated device names, so only the
					// text before the first null is kept. A leading null leaves an empty path.
					this.Path = i>0 ? this.Path.Substring(0,i) : "";
					break;
					}
			}

		/// <summary>
		/// Returns a path with the Physical Drive part converted into a Drive letter
		/// </summary>
		/// <param name="path">A file path including Physical Drive letter of drive to test for a match</param>
		/// <returns></returns>
		public string MapPath(string path)
			{
			string lCasePath = path.ToLower();

			// The device part must be followed by a separator, so that e.g. ...volume1 does not match ...volume10
			if (lCasePath.Length > this.Path.Length && this.Path == lCasePath.Substring(0, this.Path.Length) && lCasePath[this.Path.Length] == '\\')
				{
				// The tail is cut from the original path, so its case is kept. For example,
				// "\Device\HarddiskVolume1\Data\a.txt" with this drive mapped as "C:" gives
				// "C:\Data\a.txt".
				return this.Name + "\\" + path.Substring(this.Path.Length + 1, path.Length - (this.Path.Length + 1));  // Need to substitute drive letter for Physical drive, ("\\" + 1) chars are cut from the head of the string
				}



			/* Need to handle situation where a dynamic volumen drive letter is being utilized
			 * 
			 * Same volume is appearing as comared to .DynDrive due to dynamic drive device name changing each boot:
			 * Volume{HearOfVolumeGUID}\Data\ -> \\?\Device\HarddiskDmVolumes\PhysicalDmVolumes\BlockVolume1\Data\
			 * 
			 * Physical drive was the same, let's just convert it
			 * 
			 */
			if (lCasePath.Length >= @"\device\harddiskdmvolumes\".Length && this.Path.Length >= @"\device\harddiskdmvolumes\".Length &&
				lCasePath.Substring(0,@"\device\harddiskdmvolumes\".Length) == @"\device\harddiskdmvolumes\" && this.Path.ToLower().Substring(0, @"\device\harddiskdmvolumes\".Length) == @"\device\harddiskdmvolumes\")
				{
				try
					{
					char[] delims = @"\/".ToCharArray();
					string [] SplitDynPath = lCasePath.Split(delims);
					string [] SplitFixPath = this.Path.Split(delims);

					// Index 4 is the fifth element. The leading "\" makes element 0 empty, so
					// index 4 holds e.g. "blockvolume1". A shorter element or path throws, and the
					// catch turns that into "".
					if ( SplitDynPath[4].Substring(0,11) == "blockvolume" )
						{
						int nDynPath = Int32.Parse(SplitDynPath[4].Substring(11, SplitDynPath[4].Length - 11));

						SplitFixPath[4] = SplitFixPath[4].ToLower();

						if (SplitFixPath[4].Substring(0, 6) == "volume")
							{
							int nFixedPath = Int32.Parse(SplitFixPath[4].Substring(6, SplitFixPath[4].Length - 6));

							// Volume numbers match, which means that the physical drive was the same
							if (nDynPath == nFixedPath)
								{
								string[] SplitSourcePath = path.Split(delims);
								string strMapped = Name;

								// Elements from index 5 on form the file part. Both "\" and "/"
								// were split on, so the result always uses "\".
								for (int i = 5; i < SplitSourcePath.Length; ++i)
									{
									strMapped += "\\" + SplitSourcePath[i];
									}

								return strMapped;
								}
							}
						}
					}
				catch (Exception)
					{
					// Ignore it and return ""
					}
				}


			// An empty string means this drive does not match. DriveMapper relies on that.
			return "";
			}
		}
	public class DriveMapper
		{
		[ DllImport ( "KERNEL32.DLL",
		 EntryPoint = "QueryDosDeviceW",
		 CharSet = CharSet.Unicode,
		 SetLastError = true,
		 ExactSpelling = true)
		 ]
		public static extern int QueryDosDevice(string theDevice, string thePath, int theLength) ;

		[ DllImport ( "KERNEL32.DLL", EntryPoint="GetLogicalDrives") ]
		public static extern uint GetLogicalDrives() ;

		private void AddLogicalDrive(string deviceName)
			{
			// This is a 256-char buffer that QueryDosDevice fills in place. Any result longer than
			// that makes the call fail and throw.
			string path = new string(' ',256);
			int result = QueryDosDevice(deviceName,path,path.Length);
			if(result == 0)
				throw new Exception("QueryDosDevice Failed. Error Number: " + Marshal.GetLastWin32Error().ToString()) ;

			Devices.Add( new ZALLERIADriveMapper( deviceName, path));
			}

		ArrayList Devices = new ArrayList();

		public DriveMapper()
			{
			uint allDrives = GetLogicalDrives();
			if(allDrives == 0)
				throw new Exception("GetLogicalDrives() failed");
			for(int i=0;i<32;i++)
				{
				// Bit 0 stands for A:, bit 1 for B:, and so on.
				uint bit = (uint)1 << i ;
				if((bit & allDrives) != 0)
					{
					AddLogicalDrive(((char)(0x41 + i)).ToString() + ":");
					}
				}
			}

		public string MapPath(string path)
			{
			string didntMatch = String.Empty;

			for(int i=0;i<Devices.Count;i++)
				{
				ZALLERIADriveMapper dm = (ZALLERIADriveMapper)Devices[i];
				// The path of each drive tried is collected for the exception message.
				didntMatch += "\nDevices["+i.ToString()+"].Path = "+dm.Path;
				string rc = dm.MapPath( path);
				// Drives are tried in letter order, and the first one that matches wins.
				if(rc != String.Empty)
					{
					return rc;
					}
				}

			String message = "Unable To Map Path: [" + path + "]\nDevices.Count = " + Devices.Count.ToString() + didntMatch;

			throw new Exception(message);
			}
		}

	/// <summary>
	/// This holds a registry value's name, data and type exactly as given.
	/// </summary>
	public class keyValue
		{
		uint _nType = 0;
		string _strName = "";
		string _strValue = "";
		public keyValue()
			{
			}
		public void setKeyValue(string strName, string strValue, uint nType)
			{
			_strName = strName;
			_strValue = strValue;
			_nType = nType;
			}
		public string getName()
			{
			return _strName;
			}
		public string getValue()
			{
			return _strValue;
			}
		public uint getType()
			{
			return _nType;
			}
		}
	}
