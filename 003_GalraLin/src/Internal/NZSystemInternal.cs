/*
 * Gathers device and locale facts once, in the constructor, and serves them through read-only
 * properties of a single lazily created instance. Locale values come from the Windows user default
 * LCID through kernel32. The device id comes from an editor setting or from a network adapter's
 * physical address. Several values are fixed strings, and networkType and isNetworkConnected
 * return constants.
 */
using GalraLin.Common;
using System;
using System.Text;
using System.Globalization;

namespace GalraLin.Internal
{
	public sealed class NZSystemInternal
	{
		private string _deviceId;
		private string _countryCode;
		private string _languageCode;
		private string _deviceModel;
		private string _os;
		private string _osVersion;
		private string _serialNo;
		private string _telecom;
		private string _bundleId;

		/// <summary>
		/// Every value is read here once, so later changes to the system do not show through the
		/// properties.
		/// </summary>
		internal NZSystemInternal()
		{
			_deviceId = GetDeviceID();
			_countryCode = GetCountryCode();
			_languageCode = GetLanguageCode();

			_deviceModel = GetDeviceModel();
			_os = GetOS();
			_osVersion = GetOSVersion();

			_serialNo = GetSerialNo();
			_telecom = GetTelecom();
			_bundleId = "BUNDLE_ID";
		}

		private static NZSystemInternal _instance = null;
		public static NZSystemInternal instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new NZSystemInternal();
				}

				return _instance;
			}
		}

		/// <summary>
		/// Creates the instance before first use; like the instance getter, it does nothing when
		/// one already exists.
		/// </summary>
		public static void CreateInstance()
		{
			if (_instance == null)
			{
				_instance = new NZSystemInternal();
			}
		}

		private string GetDeviceID()
		{
			try
			{
				// A custom device key from the editor configuration takes precedence over the
				// hardware address.
				if (NZEditorSDKConfiguration.instance.useCustomDeviceKey)
				{
					return NZEditorSDKConfiguration.instance.deviceKey;
				}

				// This returns on the first iteration, so only the first adapter the system lists
				// is used. With no adapters, or if the lookup throws, the id is an empty string.
				foreach (System.Net.NetworkInformation.NetworkInterface nif in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
				{
					return nif.GetPhysicalAddress().ToString();
				}
			}
			catch (Exception e)
			{
				NZDebug.Exception(e);
			}

			return "";
		}

		[System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
		public static extern int GetLocaleInfoEx(string lpLocaleName, long LCType, System.Text.StringBuilder lpLCData, int cchData);

		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		private static extern int GetUserDefaultLCID();

		private string GetCountryCode()
		{
			int lcid = GetUserDefaultLCID();
			// Only the listed LCIDs map to a code, and some codes have several LCIDs; any other
			// value yields "zz".
			switch (lcid)
			{
				case 1033: return "us";
				case 1042: return "kr";
				case 2052: return "cn";
				case 4100: case 18441: return "sg";
				case 1036: return "fr";
				case 4105: return "ca";
				case 2057: return "uk";
				case 1041: return "jp";
				case 3076: case 15369: return "hk";
				case 3081: return "au";
				case 1049: return "ru";
				case 1054: return "th";

				default: return "zz";
			}
		}

		/// <summary>
		/// CultureInfo throws for an LCID the runtime cannot resolve; the current culture is used
		/// in that case.
		/// </summary>
		private string GetLanguageCode()
		{
			int lcid = GetUserDefaultLCID();
			CultureInfo ci;
			try
			{
				ci = new CultureInfo(lcid);
			}
			catch (ArgumentException e)
			{
				NZDebug.Exception(e);
				ci = CultureInfo.CurrentCulture;
			}

			// A Korean culture, for example, yields "ko".
			return ci.TwoLetterISOLanguageName;
		}

		private string GetDeviceModel()
		{
			return Environment.OSVersion.VersionString;
		}

		private string GetOS()
		{
			return "android";
		}

		private string GetOSVersion()
		{
			return Environment.OSVersion.VersionString;
		}

		private string GetSerialNo()
		{
			return "windows";
		}

		private string GetTelecom()
		{
			return "unknown";
		}

		public string deviceId { get { return _deviceId; } }
		public string countryCode { get { return _countryCode; } }
		public string languageCode { get { return _languageCode; } }
		public string deviceModel { get { return _deviceModel; } }
		public string os { get { return _os; } }
		public string osVersion { get { return _osVersion; } }

		/// <summary>
		/// Always yields "wifi"; both branches return the same string.
		/// </summary>
		public string networkType
		{
			get
			{
				try
				{
					return "wifi";
				}
				catch (Exception e)
				{
					NZDebug.Exception(e);
					return "wifi";
				}
			}
		}

		public string serialNo { get { return _serialNo; } }
		public string telecom { get { return _telecom; } }
		public string bundleId { get { return _bundleId; } }

		/// <summary>
		/// Always reports connected; nothing here checks the network.
		/// </summary>
		internal bool isNetworkConnected { get { return true; } }
	}
}
