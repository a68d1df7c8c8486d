/*
 * Static helpers for a headset firmware updater: they build folder and file paths, read HKLM
 * registry values and small XML config files, and match headsets in lists by model, device path,
 * Bluetooth address or adapter. Version strings are padded to four parts by convertToVersion
 * before they are compared in canFWBeUpdated, which getCurrentHSVersion uses to pick the lowest
 * version a device reports. updateProductAdapterData turns the per-model config files into a
 * model-to-adapter map, and updateFirmwareAdapter and getListOfCapricornDevices build on that map.
 * The class keeps no state: each call reads the disk or registry again, and some path getters also
 * create their folder.
 */
using System;
using System.IO;
using System.Text;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;

using SylaZo;
using RenneNex;
using TortaDex;
using WelbeBex;
using BelmeTro;
using ZalveLin;
using NorreTro;


namespace BelmeTro
{
	public static partial class CCommonUtilities
	{
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool checkIfLanguageIsValid(string f_hStrValue)
		{
			bool boValid;
			if (null == f_hStrValue)
			{
				return false;
			}
			// The value is trimmed first, so " x " is checked as "x"; null or an all-blank string
			// is rejected before any comparison.
			f_hStrValue = f_hStrValue.Trim();
			if (f_hStrValue.Length <= 0)
			{
				return false;
			}
			boValid = false;
			// CompareTo is culture-sensitive and case-sensitive, so only the exact spelling of one
			// of the eight CLanguages constants is accepted.
			if (0 == f_hStrValue.CompareTo(CLanguages.DANISH_LANGUAGE))
			{
				boValid = true;
			}
			else if (0 == f_hStrValue.CompareTo(CLanguages.DUTCH_LANGUAGE))
			{
				boValid = true;
			}
			else if (0 == f_hStrValue.CompareTo(CLanguages.ENGLISH_LANGUAGE))
			{
				boValid = true;
			}
			else if (0 == f_hStrValue.CompareTo(CLanguages.FRENCH_LANGUAGE))
			{
				boValid = true;
			}
			else if (0 == f_hStrValue.CompareTo(CLanguages.GERMAN_LANGUAGE))
			{
				boValid = true;
			}
			else if (0 == f_hStrValue.CompareTo(CLanguages.ITALIAN_LANGUAGE))
			{
				boValid = true;
			}
			else if (0 == f_hStrValue.CompareTo(CLanguages.SPANISH_LANGUAGE))
			{
				boValid = true;
			}
			else if (0 == f_hStrValue.CompareTo(CLanguages.SWEDISH_LANGUAGE))
			{
				boValid = true;
			}
			return boValid;
		}


		public static string getApplicationExecutablePath()
		{
			string hStrSDFUApplicationPath = null;

			hStrSDFUApplicationPath = string.Empty;

			// A file in the program's folder (also under a test runner); Mono gives it with '/' separators.
			hStrSDFUApplicationPath = typeof(CCommonUtilities).Assembly.Location;
			// The slice keeps the trailing separator, so callers can append a file or folder name
			// directly after this result.
			int nLastIndexOf = hStrSDFUApplicationPath.LastIndexOf(Path.DirectorySeparatorChar);
			hStrSDFUApplicationPath = hStrSDFUApplicationPath.Substring(0, nLastIndexOf + 1);
			return hStrSDFUApplicationPath;
		}

		public static string getCurrentVersionFromRegistry()
		{
			string hStrAppCurrentVersion = null;

			// getValueFromRegistry leaves the ref value alone when the key or value is missing, so
			// "1.0" is what a machine without the registry entry reports.
			hStrAppCurrentVersion = "1.0";

			getValueFromRegistry(CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, CAppUpdateStrings.SDFU_REGNAME_CURRENT_VERSION, ref hStrAppCurrentVersion);

			return hStrAppCurrentVersion;
		}

		public static string getUITitleString(string f_hStrFormTitle)
		{
			StringBuilder hSTitleMessageBldr = null;
			String hStrMsg = null;
			// Null and empty titles are returned as they came in; any other title comes back with
			// the same text, built through the StringBuilder.
			if (String.IsNullOrEmpty(f_hStrFormTitle))
			{
				return f_hStrFormTitle;
			}

			hSTitleMessageBldr = new StringBuilder();
			hSTitleMessageBldr.Append(f_hStrFormTitle);
			hStrMsg = hSTitleMessageBldr.ToString();
			return hStrMsg;
		}

		public static CHeadsetInfo getHeadsetOfThisModel(List<CHeadsetInfo> f_hlstHeadsets, string f_hStrHSModel, CHeadsetInfo f_hPrevHS)
		{
			if ((null == f_hlstHeadsets) || (string.IsNullOrEmpty(f_hStrHSModel)))
			{
				return null;
			}
			CHeadsetInfo hstHeadset = null;
			int nStartIndex = 0;
			// Resuming after the previous hit lets a caller walk through every matching headset by
			// passing back the last result; a previous headset that is no longer in the list
			// restarts the scan at index 0.
			if (null != f_hPrevHS)
			{
				int nPrevIndex = isHeadsetInThisList(f_hPrevHS, f_hlstHeadsets);
				if (nPrevIndex >= 0)
				{
					nStartIndex = nPrevIndex + 1;
				}
			}
			for (int nIndex = nStartIndex; nIndex < f_hlstHeadsets.Count; ++nIndex)
			{
				hstHeadset = (CHeadsetInfo)f_hlstHeadsets[nIndex];

				// The match is a case-insensitive substring test in both directions, so a
				// requested "ab12" matches a listed "AB12X", and a requested "AB12X" matches a
				// listed "AB12".
				if (f_hStrHSModel.ToUpper().Contains(hstHeadset.m_hStrModel.ToUpper()) || hstHeadset.m_hStrModel.ToUpper().Contains(f_hStrHSModel.ToUpper()))
				{
					return hstHeadset;
				}
			}

			return null;
		}


		public static int isHeadsetInThisList(CHeadsetInfo f_hstHSInfo, List<CHeadsetInfo> f_hlstHSList)
		{
			if (null == f_hstHSInfo)
			{
				return -1;
			}

			int nResult = -1;
			CHeadsetInfo hstHSFromList = null;
			// Equality is decided by isSameHeadset, so this returns the index of the first entry
			// for the same device, not the same object.
			for (int nCount = 0; nCount < f_hlstHSList.Count; ++nCount)
			{
				hstHSFromList = (CHeadsetInfo)f_hlstHSList[nCount];
				bool bSame = isSameHeadset(hstHSFromList, f_hstHSInfo);
				if (bSame)
				{
					nResult = nCount;
					break;
				}
			}
			return nResult;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool isSameHeadset(CHeadsetInfo f_hstHeadset1, CHeadsetInfo f_hstHeadset2)
		{
			bool boIsSame = false;

			if ((null == f_hstHeadset1) || (null == f_hstHeadset2))
			{
				return false;
			}

			// A USB headset and a non-USB headset never compare as the same; each kind has its own
			// identity test below.
			if (!f_hstHeadset1.m_boIsUsb && !f_hstHeadset2.m_boIsUsb)
			{
				// Non-USB headsets are first matched on all six bytes of their Bluetooth device
				// address.
				if (f_hstHeadset1.m_hpBDAddress[0] == f_hstHeadset2.m_hpBDAddress[0] &&
					f_hstHeadset1.m_hpBDAddress[1] == f_hstHeadset2.m_hpBDAddress[1] &&
					f_hstHeadset1.m_hpBDAddress[2] == f_hstHeadset2.m_hpBDAddress[2] &&
					f_hstHeadset1.m_hpBDAddress[3] == f_hstHeadset2.m_hpBDAddress[3] &&
					f_hstHeadset1.m_hpBDAddress[4] == f_hstHeadset2.m_hpBDAddress[4] &&
					f_hstHeadset1.m_hpBDAddress[5] == f_hstHeadset2.m_hpBDAddress[5])
					boIsSame = true;

				// When both devices carry paths with the Bluetooth prefix, the path comparison
				// replaces the address result: equal addresses with different paths give false,
				// and equal paths give true.
				if ((null != f_hstHeadset1.m_hStrUSBHSPath) && (null != f_hstHeadset2.m_hStrUSBHSPath))
				{//Covering a special scenario for MB660
					//BT and USB connection at a time. We need to update both.
					if (f_hstHeadset1.m_hStrUSBHSPath.StartsWith(CFWUpdateStrings.BLUETOOTH_DEVICE_PATH_PREFIX) &&
						f_hstHeadset2.m_hStrUSBHSPath.StartsWith(CFWUpdateStrings.BLUETOOTH_DEVICE_PATH_PREFIX))
					{
						if (0 == string.Compare(f_hstHeadset1.m_hStrUSBHSPath, f_hstHeadset2.m_hStrUSBHSPath))
						{
							boIsSame = true;
						}
						else
						{
							boIsSame = false;
						}
					}
				}
			}
			else if (f_hstHeadset1.m_boIsUsb && f_hstHeadset2.m_boIsUsb)
			{
				// USB headsets are matched on their device path alone, with a case-sensitive
				// compare; two null paths compare as equal.
				if (0 == string.Compare(f_hstHeadset1.m_hStrUSBHSPath, f_hstHeadset2.m_hStrUSBHSPath))
					boIsSame = true;
			}
			return boIsSame;
		}


		public static CHeadsetInfo getHeadsetOfThisDevicePath(List<CHeadsetInfo> f_hlstHeadsets, string f_hStrDevicePath)
		{
			if ((null == f_hlstHeadsets) || (string.IsNullOrEmpty(f_hStrDevicePath)))
			{
				return null;
			}

			CHeadsetInfo hstHSInfo = null;
			CHeadsetInfo hstSearchedHS = null;
			foreach (CHeadsetInfo hstHSInfoLocal in f_hlstHeadsets)
			{
				hstHSInfo = hstHSInfoLocal;

				// Only USB headsets carry a device path to search, so the others are skipped.
				if (!hstHSInfo.m_boIsUsb)
				{
					continue;
				}
				// The true argument makes the path comparison ignore case; the first USB headset
				// whose path matches is returned.
				if (0 == string.Compare(hstHSInfo.m_hStrUSBHSPath, f_hStrDevicePath, true))
				{
					hstSearchedHS = hstHSInfo;
					break;
				}
			}
			return hstSearchedHS;
		}




		public static Version convertToVersion(string f_hStrVersion)
		{
			string hStrVersionNumber = null;
			int nCharCount;

			hStrVersionNumber = string.Empty;
			char[] delimiter = null;
			string[] strArrayValues = null;

			Version hstVersion = null;

			if (!string.IsNullOrEmpty(f_hStrVersion))
			{
				hStrVersionNumber = f_hStrVersion;
				delimiter = new char[] { '.' };
				strArrayValues = hStrVersionNumber.Split(delimiter);

				nCharCount = 4 - (strArrayValues.Length);
				if (nCharCount > 0)
				{
					while (nCharCount > 0)
					{
						hStrVersionNumber = hStrVersionNumber + ".0";
						--nCharCount;
					}
				}
				try
				{
					hstVersion = new Version(hStrVersionNumber);
				}
				catch (Exception)
				{
					// The single "-" becomes "-.0.0.0" after padding; it is put back to "-", the
					// retry also fails to parse, and the result is null.
					if (hStrVersionNumber == "-.0.0.0")
						hStrVersionNumber = "-";
					try
					{
						hstVersion = new Version(hStrVersionNumber);
					}
					catch (Exception)
					{
						// Anything that still cannot be parsed, such as "1.2.3.4.5" or "a.b", ends
						// as null rather than an exception.
						hstVersion = null;
					}
				}
			}
			return hstVersion;
		}

		public static string getFWUConfigFilesPath()
		{
			string hStrFWUConfigPath = null;

			// The two parts are joined with no separator inserted between them.
			hStrFWUConfigPath = string.Format("{0}{1}", getConfigurablesFolder(), CAppUpdateStrings.FIRMWARE_UPDATE_CONFIG_FOLDER_NAME);

			return hStrFWUConfigPath;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool isValidHeadset(CHeadsetInfo f_hstHeadset)
		{
			if (null == f_hstHeadset)
			{
				return false;
			}

			if (f_hstHeadset.m_hStrHSName.Length < 0)
			{
				return false;
			}

			// Beyond the null check, the outcome rests on whether the headset has a non-empty
			// device path.
			if (!string.IsNullOrEmpty(f_hstHeadset.m_hStrUSBHSPath))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public static List<string> getDevicePaths(List<CHeadsetInfo> f_hlstConnectedHeadsets)
		{
			List<string> hlstDevicePath = null;

			hlstDevicePath = new List<string>();
			CHeadsetInfo hHSInfo = null;

			if (null != f_hlstConnectedHeadsets)
			{
				// One entry per headset in list order, null paths included; a null list gives an
				// empty list rather than null.
				for (int nIndex = 0; nIndex < f_hlstConnectedHeadsets.Count; ++nIndex)
				{
					hHSInfo = (CHeadsetInfo)f_hlstConnectedHeadsets[nIndex];
					hlstDevicePath.Add(hHSInfo.m_hStrUSBHSPath);
				}
			}
			return hlstDevicePath;
		}


		public static string getImagesDownloadDir()
		{
			string hStrDirPath = null;
			hStrDirPath = null;

			string hStrImageDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

			// The trailing backslash lets getPathOfHSModelImage append a model name and extension
			// directly; the folder is created on first use.
			hStrDirPath = string.Format("{0}{1}{2}{3}\\", hStrImageDir, CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER, CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER, CAppStrings.IMAGES_PATH_STRING);
			if (!Directory.Exists(hStrDirPath))
			{
				Directory.CreateDirectory(hStrDirPath);
			}
			return hStrDirPath;
		}

		public static string getSDFUAppIconPath()
		{
			string hStrAppcurPath = null;

			hStrAppcurPath = string.Empty;

			hStrAppcurPath = getApplicationExecutablePath();
			// The file name is joined with a backslash after the folder path.
			hStrAppcurPath = string.Format("{0}\\{1}", hStrAppcurPath, CAppStrings.SDFU_APPLICATION_ICON_FILE_NAME);
			return hStrAppcurPath;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool isProcessRunning(string f_hStrProcessName)
		{
			Process[] hPrcsArray = null;

			hPrcsArray = Process.GetProcessesByName(f_hStrProcessName);
			// Only exactly one running process of that name counts as running; none or two or more
			// give false.
			if (hPrcsArray.Length == 1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}


		public static string getApplicationVersion()
		{
			// Unlike getCurrentVersionFromRegistry, this has no default: a missing value gives
			// null.
			string hStrVersionNumber = getRegistryValue(RegistryHive.LocalMachine, CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, CAppUpdateStrings.SDFU_REGNAME_CURRENT_VERSION);
			return hStrVersionNumber;
		}

		public static string trimVersion(Version f_hVersion)
		{
			string[] strArrVerNum = null;
			string hStrVersionNumber = null;
			int nCnt;
			string hStrVer = null;
			char[] delimiter = null;
			string sNumTrim;
			int nMaxLimit;

			if (null == f_hVersion)
				return string.Empty;
			hStrVer = f_hVersion.ToString();

			delimiter = new char[] { '.' };
			strArrVerNum = hStrVer.Split(delimiter);
			hStrVersionNumber = string.Empty;
			nCnt = strArrVerNum.Length - 1;
			nMaxLimit = strArrVerNum.Length;

			while (nCnt > 0)
			{
				sNumTrim = strArrVerNum[nCnt];
				if (sNumTrim != "0")
					break;
				else
					--nMaxLimit;
				--nCnt;
			}

			sNumTrim = strArrVerNum[0];
			for (nCnt = 1; nCnt < nMaxLimit; ++nCnt)
			{
				sNumTrim = sNumTrim + "." + strArrVerNum[nCnt];
			}

			return sNumTrim;
		}


		public static string getLocalUpdateURL()
		{
			string hStrHeadsetSetupPath = null;

			// Builds the local headset-setup folder on top of getLocalServerPath, itself under the
			// per-user configurables folder.
			hStrHeadsetSetupPath = string.Format("{0}{1}", getLocalServerPath(), CPeltezaStrings.SDFU_APP_LOCAL_SERVER_HEADSETUP_FOLDER);

			return hStrHeadsetSetupPath;
		}

		public static string getLocalServerPath()
		{
			string hStrAppconfigPath = null;

			hStrAppconfigPath = string.Format("{0}{1}", getConfigurablesFolder(), CPeltezaStrings.SDFU_APP_LOCAL_SERVER_FOLDER);

			return hStrAppconfigPath;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool isHeadsetOfThisAdapterPresent(List<CHeadsetInfo> f_hlstHeadsets, int f_nAdapter)
		{
			foreach (CHeadsetInfo hHSInfo in f_hlstHeadsets)
			{
				// Only USB headsets are counted; the adapter is the one stored on the headset, not
				// the one in the product configs.
				if (!hHSInfo.m_boIsUsb)
				{
					continue;
				}
				if (f_nAdapter == hHSInfo.getFirmwareAdapter())
				{
					return true;
				}
			}
			return false;
		}


		public static string getConfigurablesFolder()
		{
			string hStrPath = null;
			string hStrAppConfigPath = null;

			hStrPath = null;
			hStrAppConfigPath = null;
			// LocalApplicationData is per user, whereas getAppConfigurationFilePath and
			// getAppCommonFilePath sit under the machine-wide CommonApplicationData.
			hStrAppConfigPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

			hStrPath = string.Format("{0}{1}{2}", hStrAppConfigPath, CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER, CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER);
			return hStrPath;
		}

		public static string getAppConfigurationFilePath()
		{
			string hStrPath = null;
			string hStrAppConfigPath = null;

			hStrPath = null;
			hStrAppConfigPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

			hStrPath = string.Format("{0}{1}{2}", hStrAppConfigPath, CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER, CEnterpriseInstallnStrings.APPLICATION_CONFIGURATION_FOLDER_NAME);
			return hStrPath;
		}

		public static string getAppCommonFilePath()
		{
			string hStrPath = null;
			string hStrAppConfigPath = null;

			hStrPath = null;
			hStrAppConfigPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

			hStrPath = string.Format("{0}{1}", hStrAppConfigPath, CAppUpdateStrings.SDFU_APP_UPDATE_INFO_COMMON_FOLDER);
			// Unlike getAppConfigurationFilePath, this path is created when it does not exist.
			if (!Directory.Exists(hStrPath))
			{
				Directory.CreateDirectory(hStrPath);
			}

			return hStrPath;
		}

		public static string getPDSFolder()
		{
			string hStrPDSFolder = null;

			hStrPDSFolder = string.Format("{0}{1}", getConfigurablesFolder(), CAppUpdateStrings.UPDATER_PDS_FOLDER_NAME);

			return hStrPDSFolder;
		}

		public static string getHeadsetConfigFile(string f_hStrModelName)
		{
			string hStrPath = null;

			hStrPath = string.Empty;
			if (string.IsNullOrEmpty(f_hStrModelName))
			{
				// With no model the default config file in the firmware config folder is used;
				// otherwise the model name plus the valid-config suffix is used.
				hStrPath = string.Format("{0}\\{1}", getFWUConfigFilesPath(), CPeltezaStrings.FIRMWARE_DEFAULT_CONFIG_FILE_NAME);
			}
			else
			{
				hStrPath = string.Format("{0}\\{1}{2}", getFWUConfigFilesPath(), f_hStrModelName, CPeltezaStrings.FIRMWARE_VALID_CONFIG_FILE_SUFFIX);
			}

			return hStrPath;
		}

		public static string getConfigFileForHS(string f_hStrModelName)
		{
			string hStrFilePath = null;
			hStrFilePath = string.Empty;
			string hStrModelKeyString = null;

			// Split the string wherever a terminator occur
			// there can be multiple spaces. for eg:- Fenlanix MB 30   MS is the model name
			char[] delimiter = { ' ' };
			string[] arrSplittedString = f_hStrModelName.Split(delimiter);
			// Get the enumerator that seqentially iterates the splitted string
			IEnumerator enumerator = arrSplittedString.GetEnumerator();
			// convert the array of stings into the single string
			StringBuilder hStrBuilder = new StringBuilder();
			while (enumerator.MoveNext())
			{
				// Empty pieces from runs of spaces add nothing, so every space is dropped: "AB 12
				// X" becomes "AB12X", used as the model's folder name.
				hStrBuilder = hStrBuilder.Append(enumerator.Current);
			}
			// convert the builder into string
			hStrModelKeyString = hStrBuilder.ToString();

			if (string.IsNullOrEmpty(f_hStrModelName))
			{
				hStrFilePath = string.Format("{0}\\{1}", getFWUConfigFilesPath(), CPeltezaStrings.FIRMWARE_DEFAULT_CONFIG_FILE_NAME);
			}
			else
			{
                // The model's folder, named without spaces, sits under the download path, and the
                // file inside it keeps the model name as given, spaces included.
                hStrFilePath = string.Format(string.Format("{0}{1}\\{2}{3}", WelbeBex.CLorneDexeUtilities.getDownloadPath(), hStrModelKeyString, f_hStrModelName, CPeltezaStrings.FIRMWARE_VALID_CONFIG_FILE_SUFFIX));
			}

			return hStrFilePath;
		}

        public static Int32 getIndexOf1stHSOfThisAdapter(Dictionary<string, int> f_hAdapterInfo, List<CHeadsetInfo> f_hlstHeadsets, int f_nAdapter)
		{
			// Returns -1 for an empty list, a negative adapter, a null map or no match.
			if ((f_hlstHeadsets.Count <= 0) || (f_nAdapter < 0) || (null == f_hAdapterInfo))
			{
				return -1;
			}

			CHeadsetInfo hstHS = null;
			string hStrModel = null;
			int nIndex = -1;
			for (int nCpst = 0; nCpst < f_hlstHeadsets.Count; ++nCpst)
			{
				hstHS = (CHeadsetInfo)f_hlstHeadsets[nCpst];
				hStrModel = hstHS.m_hStrModel;
				// The adapter comes from the model-to-adapter map, as filled by
				// updateProductAdapterData, and the model must equal a key exactly; the first
				// headset in list order that maps to the adapter wins.
				if (f_hAdapterInfo.ContainsKey(hStrModel))
				{
					int nLocalAdapter = f_hAdapterInfo[hStrModel];
					if (f_nAdapter == nLocalAdapter)
					{
						nIndex = nCpst;
						break;
					}
				}
			}
			return nIndex;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool isFWUpdateAvailable(List<CHeadsetInfo> f_hlstHeadsets, List<IFWUVersionInfo> f_hFWUCollection)
		{
			if ((null == f_hlstHeadsets) || (null == f_hFWUCollection))
			{
				return false;
			}
			if (f_hlstHeadsets.Count <= 0)
			{
				return false;
			}
			if (f_hFWUCollection.Count <= 0)
			{
				return false;
			}

			CHeadsetInfo hstHS = null;
			IFWUVersionInfo hFWUInfo = null;
			foreach (CHeadsetInfo hstHSLocal in f_hlstHeadsets)
			{
				hstHS = hstHSLocal;

				// A headset whose model has no version info is skipped instead of ending the
				// search.
				hFWUInfo = getFWUVersionInfoOfThisModel(f_hFWUCollection, hstHS.m_hStrModel);
				if (null == hFWUInfo)
				{
					continue;
				}

				// The version info decides from the headset's current version and device path; the
				// first headset that can be updated is enough to return true.
				if (hFWUInfo.isUpdatePossible(hstHS.getCurrentVersion(), hstHS.m_hStrUSBHSPath))
				{
					return true;
				}
			}
			return false;
		}

		public static string getHelpFileName(string f_hStrLanguage)
		{
			string hStrValidLangSource = null;
			string hStrHelpFilePath = null;
			hStrHelpFilePath = string.Empty;

			// An unknown or blank language falls back to the default language, so a help file name
			// is always looked up.
			hStrValidLangSource = CPDSDataStrings.DEFAULTSTRING_LANGUAGE;
			if (checkIfLanguageIsValid(f_hStrLanguage))
				hStrValidLangSource = f_hStrLanguage;

			// The executable folder already ends in a separator, so the relative help path is
			// appended directly, and the localized file name follows a backslash.
			hStrHelpFilePath = getApplicationExecutablePath() + CAppStrings.HELP_FILE_REL_PATH_STRING + "\\" + CResourceStrings.getLocalizedString("HELP_FILE_NAME_STR", hStrValidLangSource);

			return hStrHelpFilePath;
		}


		public static string getDummyDirPath()
		{
			string hStrDirPath = null;
			hStrDirPath = null;

			string hStrImageDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

			// This path gets no trailing separator, unlike getImagesDownloadDir; the folder is
			// created when missing.
			hStrDirPath = string.Format("{0}{1}{2}{3}", hStrImageDir, CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER, CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER, CAppStrings.DUMMYDIR_PATH_STRING);
			if (!Directory.Exists(hStrDirPath))
			{
				Directory.CreateDirectory(hStrDirPath);
			}

			return hStrDirPath;
		}


		public static IFWUVersionInfo getFWUVersionInfoOfThisModel(List<IFWUVersionInfo> f_hFWUCollection, string f_hStrModel)
		{
			IFWUVersionInfo hCurVersionInfo = null;

			if ((null == f_hFWUCollection) || (string.IsNullOrEmpty(f_hStrModel)))
			{
				return null;
			}

			hCurVersionInfo = null;
			foreach (IFWUVersionInfo ihCustVersionInfoLocal in f_hFWUCollection)
			{
				hCurVersionInfo = ihCustVersionInfoLocal;

				// Null entries in the collection are skipped.
				if (null == hCurVersionInfo)
				{
					continue;
				}

				// Both sides are lowercased, so this is a case-insensitive match on the whole
				// model name, unlike the substring match in getHeadsetOfThisModel.
				if (0 == string.Compare(f_hStrModel.ToLower(), hCurVersionInfo.getHSModel().ToLower()))
				{
					return hCurVersionInfo;
				}
			}

			return null;
		}

		public static void deleteElementWithThisKeyValue(string f_hStrXMLFileName, string f_hStrElementKey, string f_hStrElementValue)
		{
			string hStrXMLFilePath = null;

			hStrXMLFilePath = f_hStrXMLFileName;
			if (!File.Exists(hStrXMLFilePath))
			{
				return;
			}

			try
			{
				XmlDocument hXmlDoc = new XmlDocument();
				// A null resolver stops the document from fetching external DTDs or entities while
				// loading.
				hXmlDoc.XmlResolver = null;
				hXmlDoc.Load(hStrXMLFilePath);
				XmlNodeList hXmlNodeList = hXmlDoc.GetElementsByTagName(f_hStrElementKey);
				if (hXmlNodeList.Count <= 0)
				{
					return;
				}

				XmlNode hXmlNode = null;
				XmlNode hXmlParentNode = null;
				XmlNode hXmlGrandParentNode = null;

				String hStrNodeValue = null;

				IEnumerator enumerator = hXmlNodeList.GetEnumerator();

				try
				{
					while (enumerator.MoveNext())
					{
						hXmlNode = (XmlNode)enumerator.Current;
						// The value is compared with '&' replaced by '~', the form this matches in
						// the file's text; the compare ignores case.
						hStrNodeValue = f_hStrElementValue.Replace('&', '~');

						if (0 == string.Compare(hStrNodeValue, hXmlNode.InnerText, true))
						{
							// The parent of the matching element is removed from its own parent,
							// so the whole record holding the key goes, not just the key element.
							hXmlParentNode = hXmlNode.ParentNode;

							hXmlGrandParentNode = hXmlParentNode.ParentNode;

							hXmlGrandParentNode.RemoveChild(hXmlParentNode);

							// The file's read-only flag is cleared for the save and set again
							// afterwards.
							changeFileAttribute(hStrXMLFilePath, false);
							hXmlDoc.Save(hStrXMLFilePath);
							changeFileAttribute(hStrXMLFilePath, true);
							// Only the first match is removed; stopping here also ends the walk
							// over a node list whose tree has just changed.
							break;
						}
					}
				}
				finally
				{
					if (enumerator is IDisposable)
						(enumerator as IDisposable).Dispose();
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				// On any failure the error is written to the console and the file is made
				// read-only again, so a failed save does not leave it writable.
				changeFileAttribute(hStrXMLFilePath, true);
			}
		}

		public static void changeFileAttribute(string f_hStrFileName, [MarshalAs(UnmanagedType.U1)] bool f_boIsReadOnlyFile)
		{
			if (File.Exists(f_hStrFileName))
			{
				if (f_boIsReadOnlyFile)
				{
					// SetAttributes replaces the whole attribute set, so the file ends with
					// ReadOnly alone and any other attributes are cleared.
					File.SetAttributes(f_hStrFileName, FileAttributes.ReadOnly);
				}
				else
				{
					bool boIsRdOnlyFile = ((File.GetAttributes(f_hStrFileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) ? true : false;
					if (boIsRdOnlyFile)
					{
						// Clearing removes only the ReadOnly bit and keeps the file's other
						// attributes.
						File.SetAttributes(f_hStrFileName, File.GetAttributes(f_hStrFileName) & ~FileAttributes.ReadOnly);
					}
				}
			}
		}


		public static void getPathOfPresenceInstructionImage(ref string f_hStrImagePath)
		{
			string hStrPath = null;

			hStrPath = string.Empty;

			hStrPath = getConfigurablesFolder();
			// Both instruction-image getters build configurables folder + images folder +
			// backslash + file name.
			hStrPath = hStrPath + CAppStrings.IMAGES_PATH_STRING + "\\";
			hStrPath = hStrPath + CAppUpdateStrings.PRESENCE_INSTARUCTION_IMAGE_FILE_NAME;

			f_hStrImagePath = hStrPath;
		}

		public static void getPathOfMBProInstructionImage(ref string f_hStrImagePath)
		{
			string hStrPath = null;

			hStrPath = string.Empty;

			hStrPath = getConfigurablesFolder();
			hStrPath = hStrPath + CAppStrings.IMAGES_PATH_STRING + "\\";
			hStrPath = hStrPath + CAppUpdateStrings.MB_PRO_INSTARUCTION_IMAGE_FILE_NAME;

			f_hStrImagePath = hStrPath;
		}

		public static void getPathOfInstructionImage(string f_hStrHeadsetName, ref string f_hStrImagePath)
		{
			string hStrPath = null;

			hStrPath = string.Empty;

			if (string.IsNullOrEmpty(f_hStrHeadsetName))
			{
				f_hStrImagePath = string.Empty;
				return;
			}

			hStrPath = getConfigurablesFolder();
			hStrPath = hStrPath + CAppStrings.IMAGES_PATH_STRING + "\\";
			// The headset name is tested in this order, so a name containing more than one of
			// these strings gets the first; a name matching none leaves the images folder path,
			// ending in a backslash.
			if (f_hStrHeadsetName.Contains("Fenlanix Presence"))
			{
				hStrPath = hStrPath + CAppUpdateStrings.PRESENCE_INSTARUCTION_IMAGE_FILE_NAME;
			}
			else if (f_hStrHeadsetName.Contains("Fenlanix MB Pro"))
			{
				hStrPath = hStrPath + CAppUpdateStrings.MB_PRO_INSTARUCTION_IMAGE_FILE_NAME;
			}
			else if (f_hStrHeadsetName.Contains("Fenlanix MB 660"))
			{
				hStrPath = hStrPath + CAppUpdateStrings.MB_660_INSTARUCTION_IMAGE_FILE_NAME;
			}

			f_hStrImagePath = hStrPath;
		}

		/// <summary>
		/// Update server address: the enterprise configuration's UpdateURL when it has one, else
		/// the UpdateURL value the installer wrote under the Configs key. Empty when neither is set.
		/// </summary>
		public static string getUpdateURL()
		{
			string hStrUpdateURL = string.Empty;
			// The enterprise setting read from the data manager takes priority over the registry.
			CAppConfigData hAppConfigData = CDataManager.getInstance().m_hAppConfigData;

			if ((null != hAppConfigData) && !string.IsNullOrEmpty(hAppConfigData.m_hStrUpdateURL))
			{
				return hAppConfigData.m_hStrUpdateURL;
			}
			getValueFromRegistry(CAppUpdateStrings.SDFU_CONFIGS_REGISTRY_KEY_PATH, CAppUpdateStrings.PELTEZA_APPLICATION_REGNAME_HSU_UPDATE_URL, ref hStrUpdateURL);
			return hStrUpdateURL;
		}

		/// <summary>
		/// Reads a value of HKLM\f_hStrKeyPath. Returns false, leaving f_hStrValue unchanged, when
		/// the key or the value is missing or cannot be read.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool getValueFromRegistry(string f_hStrKeyPath, string f_hStrValueName, ref string f_hStrValue)
		{
			string hStrValue = getRegistryValue(RegistryHive.LocalMachine, f_hStrKeyPath, f_hStrValueName);
			if (null == hStrValue)
			{
				return false;
			}
			f_hStrValue = hStrValue;
			return true;
		}

		/// <summary>
		/// Returns the value as text, or null when the key or the value is missing or unreadable.
		/// </summary>
		public static string getRegistryValue(RegistryHive f_eHive, string f_hStrKeyPath, string f_hStrValueName)
		{
			try
			{
				// RegistryView.Default reads the view that matches the process, so a 32-bit
				// process sees the redirected 32-bit branch of HKLM.
				using (RegistryKey hBaseKey = RegistryKey.OpenBaseKey(f_eHive, RegistryView.Default))
				using (RegistryKey hKey = hBaseKey.OpenSubKey(f_hStrKeyPath))
				{
					// GetValue expands environment variables in expandable strings, and ToString
					// turns a DWORD into its decimal text.
					object hValue = (null == hKey) ? null : hKey.GetValue(f_hStrValueName);
					return (null == hValue) ? null : hValue.ToString();
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Text of the first element named f_hStrTag in the XML file, else the value of the first
		/// attribute of that name. Empty when the file, the tag or the attribute is missing or the
		/// file cannot be read.
		/// </summary>
		public static string readConfigFile(string f_hStrFileName, string f_hStrTag)
		{
			string hStrValue = string.Empty;
			if (string.IsNullOrEmpty(f_hStrTag) || !File.Exists(f_hStrFileName))
			{
				return hStrValue;
			}
			try
			{
				XmlDocument hXmlDoc = new XmlDocument();
				hXmlDoc.XmlResolver = null;
				hXmlDoc.Load(f_hStrFileName);
				XmlNodeList hXmlNodeList = hXmlDoc.GetElementsByTagName(f_hStrTag);
				// Falls back to the XPath "//@tag", an attribute of that name anywhere in the
				// document, whose InnerText is the attribute value; a tag that is not valid in
				// XPath throws and ends in the catch.
				XmlNode hXmlNode = (0 < hXmlNodeList.Count) ? hXmlNodeList[0] : hXmlDoc.SelectSingleNode("//@" + f_hStrTag);
				if (null != hXmlNode)
				{
					hStrValue = hXmlNode.InnerText.Trim();
				}
			}
			catch (Exception)
			{
				hStrValue = string.Empty;
			}
			return hStrValue;
		}

		/// <summary>
		/// Ends every running process of that name.
		/// </summary>
		public static void killProcess(string f_hStrProcessName)
		{
			foreach (Process hProcess in Process.GetProcessesByName(f_hStrProcessName))
			{
				// Kill does not wait for the process to exit, so a caller that needs it gone must
				// wait for that itself.
				hProcess.Kill();
			}
		}

		/// <summary>
		/// Deletes the file, read-only or not; a missing file is left alone.
		/// </summary>
		public static void deleteThisFile(string f_hStrFileName)
		{
			if (File.Exists(f_hStrFileName))
			{
				// File.Delete refuses read-only files, so the flag is cleared first.
				changeFileAttribute(f_hStrFileName, false);
				File.Delete(f_hStrFileName);
			}
		}

		/// <summary>
		/// The version shown for a headset: the lowest of the versions read from the parts that
		/// adapter updates (headset and base station for DW, dongle for Capricorn and BTROM,
		/// headset otherwise), or "-" when none was read.
		/// </summary>
		public static string getCurrentHSVersion(Dictionary<string, string> f_hCurrentVersion, FWUAdapter f_eAdapter)
		{
			string[] astrKeys = null;
			// Starts from the no-version value, which is what a null map or keys with no values
			// return.
			string hStrVersion = CPeltezaStrings.FWU_NEXT_HEADSET_CURRENT_VERSION;

			switch (f_eAdapter)
			{
				case FWUAdapter.FWU_ADAPTER_DWO:
					astrKeys = new string[] { CFWUpdateStrings.FWU_HEADSETVERSION, CFWUpdateStrings.FWU_BASESTATIONVERSION };
					break;
				case FWUAdapter.FWU_ADAPTER_CAPRICORN:
				case FWUAdapter.FWU_ADAPTER_BTROM:
					astrKeys = new string[] { CFWUpdateStrings.FWU_DONGLEVERSION, CFWUpdateStrings.FWU_MODI_DONGLEVERSION };
					break;
				default:
					astrKeys = new string[] { CFWUpdateStrings.FWU_HEADSETVERSION };
					break;
			}
			if (null == f_hCurrentVersion)
			{
				return hStrVersion;
			}
			foreach (string hStrKey in astrKeys)
			{
				// The first non-empty value is taken; a later one replaces it only if it is lower:
				// headset "2.1" then base station "1.9" gives "1.9", since canFWBeUpdated("1.9",
				// "2.1") is true.
				if (f_hCurrentVersion.ContainsKey(hStrKey) && !string.IsNullOrEmpty(f_hCurrentVersion[hStrKey]) &&
					((CPeltezaStrings.FWU_NEXT_HEADSET_CURRENT_VERSION == hStrVersion) || canFWBeUpdated(f_hCurrentVersion[hStrKey], hStrVersion)))
				{
					hStrVersion = f_hCurrentVersion[hStrKey];
				}
			}
			return hStrVersion;
		}

		/// <summary>
		/// True when the new version is higher than the current one; false when either is "-" or
		/// not a version.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool canFWBeUpdated(string f_hStrCurrentVersion, string f_hStrNewVersion)
		{
			try
			{
				Version hCurrentVersion = convertToVersion(f_hStrCurrentVersion);
				Version hNewVersion = convertToVersion(f_hStrNewVersion);
				return (null != hCurrentVersion) && (null != hNewVersion) && (0 > hCurrentVersion.CompareTo(hNewVersion));
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Finds the model's image downloaded by updateHSImageFile (png, bmp, jpg or jpeg). Returns
		/// false, leaving f_hStrImagePath unchanged, when there is none.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool getPathOfHSModelImage(string f_hStrModel, ref string f_hStrImagePath)
		{
			if (string.IsNullOrEmpty(f_hStrModel))
			{
				return false;
			}
			// The extensions are tried in this order, so a png wins over a bmp or jpg of the same
			// model.
			string[] astrExtns = { CAppStrings.PNG_FORMAT_STRING, CAppStrings.BMP_FORMAT_STRING, CAppStrings.JPG_FORMAT_STRING, CAppStrings.JPEG_FORMAT_STRING };
			foreach (string hStrExtn in astrExtns)
			{
				// getImagesDownloadDir is called per extension and creates the images folder if it
				// is missing.
				string hStrPath = string.Format("{0}{1}{2}", getImagesDownloadDir(), f_hStrModel, hStrExtn);
				if (File.Exists(hStrPath))
				{
					// libgdiplus opens the file itself, past MONO_IOMAP: it needs the system's separators.
					f_hStrImagePath = hStrPath.Replace('\\', Path.DirectorySeparatorChar);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the models whose product config names the Capricorn adapter (not the config of a
		/// device in DFU mode, whose model is picked from this list).
		/// </summary>
		public static void getListOfCapricornDevices(ref List<string> f_hlstDevices)
		{
			Dictionary<string, int> hProductAdapterData = new Dictionary<string, int>();
			updateProductAdapterData(hProductAdapterData);
			foreach (KeyValuePair<string, int> hEntry in hProductAdapterData)
			{
				// Entries are appended without clearing the list, so anything already in it stays.
				if (((int)FWUAdapter.FWU_ADAPTER_CAPRICORN == hEntry.Value) && (CPeltezaStrings.PELTEZA_DEVICE_IN_DFU_MODE_STRING != hEntry.Key))
				{
					f_hlstDevices.Add(hEntry.Key);
				}
			}
		}

		/// <summary>
		/// Fills model -> adapter from the FirmwareAdapter of each "&lt;Model&gt;_config.dat" in
		/// the product configs folder (the default and unknown configs name no model).
		/// </summary>
		public static void updateProductAdapterData(Dictionary<string, int> f_hProductAdapterData)
		{
			string hStrConfigFolder = getFWUConfigFilesPath();
			int nAdapter;
			if (!Directory.Exists(hStrConfigFolder))
			{
				return;
			}
			// Each config file is read anew on every call; nothing is cached.
			foreach (string hStrFile in Directory.GetFiles(hStrConfigFolder, "*" + CPeltezaStrings.FIRMWARE_VALID_CONFIG_FILE_SUFFIX))
			{
				string hStrFileName = Path.GetFileName(hStrFile);
				if ((0 == string.Compare(hStrFileName, CPeltezaStrings.FIRMWARE_DEFAULT_CONFIG_FILE_NAME, true)) ||
					(0 == string.Compare(hStrFileName, CPeltezaStrings.FIRMWARE_UNKNOWN_CONFIG_FILE_NAME, true)))
				{
					continue;
				}
				// A file whose adapter value is missing or not an integer is left out of the map.
				if (int.TryParse(readConfigFile(hStrFile, CFWUpdateStrings.FWU_FIRMWARE_ADAPTER_TYPE), out nAdapter))
				{
					// The key is the file name with the suffix cut off, so "AB12_config.dat"
					// becomes "AB12"; a later file with the same key overwrites the earlier value.
					f_hProductAdapterData[hStrFileName.Substring(0, hStrFileName.Length - CPeltezaStrings.FIRMWARE_VALID_CONFIG_FILE_SUFFIX.Length)] = nAdapter;
				}
			}
		}

		/// <summary>
		/// Sets the headset's adapter from its model's product config; unknown models keep theirs.
		/// </summary>
		public static void updateFirmwareAdapter(CHeadsetInfo f_hHeadset)
		{
			Dictionary<string, int> hProductAdapterData = new Dictionary<string, int>();
			if ((null == f_hHeadset) || string.IsNullOrEmpty(f_hHeadset.m_hStrModel))
			{
				return;
			}
			// The whole configs folder is read on each call, even though only one model is looked
			// up.
			updateProductAdapterData(hProductAdapterData);
			if (hProductAdapterData.ContainsKey(f_hHeadset.m_hStrModel))
			{
				f_hHeadset.setFWUAdapter(hProductAdapterData[f_hHeadset.m_hStrModel]);
			}
		}
	}
}
