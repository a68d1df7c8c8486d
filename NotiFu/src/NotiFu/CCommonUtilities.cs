/*
 * Builds per-user configuration paths under the local application data folder and works out which
 * UI language to use. getCurrentLanguage first reads the language from the PDS file. If that file
 * is missing, it turns a numeric code from the registry into a language name through
 * getLanguageFromLanguageCode. English is used whenever neither source gives a value.
 */
namespace NotiFu
{
  using System;
  using System.IO;
  using ConfigDefines = Notify_Application.ConfigDefines;

  /**
  *  \class        CCommonUtilities
  *  \file         CCommonUtilities.cs.
  *  \brief        This class contains definitions for common utilites used by notification app.
  **/
  public static partial class CCommonUtilities
  {
    public static string getConfigurablesFolder()
    {
        string strCommonAppPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);

        // Plain concatenation adds no separators, so the two constants must carry their own
        // backslashes.
        string strConfigurablesFolder = strCommonAppPath + ConfigDefines.CConfigDataStrings.LANVIVO_UPDATE_INFO_COMMON_FOLDER + ConfigDefines.CConfigDataStrings.LANVIVO_APP_COMMON_DATA_FOLDER;

        return strConfigurablesFolder;
    }
    public static string getApplicationExecutablePath()
    {
        string strExePath = System.Windows.Forms.Application.ExecutablePath;

        // If the path has no backslash, this index is -1 and the Substring below returns an empty
        // string.
        int nLastIndexOfDoubleback = strExePath.LastIndexOf('\\');

        // The trailing backslash is kept: C:\App\NotiFu.exe gives C:\App\.
        string strAppExePath = strExePath.Substring(0, nLastIndexOfDoubleback + 1);

        return strAppExePath;
    }
    public static string getCurrentLanguage()
    {
        string strCommonAppPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
        
        // Same base path as getConfigurablesFolder, with the PDS folder name appended.
        string strConfigurablesFolder = strCommonAppPath + ConfigDefines.CConfigDataStrings.LANVIVO_UPDATE_INFO_COMMON_FOLDER + ConfigDefines.CConfigDataStrings.LANVIVO_APP_COMMON_DATA_FOLDER + ConfigDefines.CConfigDataStrings.UPDATER_PDS_FOLDER_NAME;

        // Unlike the folder parts, the file name is joined with an explicit backslash.
        string strPDSFileName = string.Format("{0}\\{1}", strConfigurablesFolder, ConfigDefines.CConfigDataStrings.PDSFILENAME);

        // English is the default returned when no source yields a language.
        string strLanguage = ConfigDefines.CLanguages.ENGLISH_LANGUAGE;

        if (File.Exists(strPDSFileName))
        {
            strLanguage = getValueForThisKey(strPDSFileName, ConfigDefines.CConfigDataStrings.XMLTAG_LANGUAGE_USED);
            // If the PDS file exists but gives a null or empty value, English is used and the
            // registry is not consulted.
            if (string.IsNullOrEmpty(strLanguage))
            {
                strLanguage = ConfigDefines.CLanguages.ENGLISH_LANGUAGE;
            }
        }
        else //! PDS file not found, so take language from registry
        {
            string strInstallationInfo = string.Empty;

            getValueFromRegistry(Notify_Application.ConfigDefines.CConfigDataStrings.LANVIVO_CONFIGS_REGISTRY_KEY_PATH, ConfigDefines.CConfigDataStrings.LANVIVO_REGNAME_INSTALLATION_INFORMATION, ref strInstallationInfo);
            // Without installation information, the English default stands.
            if (!string.IsNullOrEmpty(strInstallationInfo))
            {
                // The first four characters are read as a decimal code, so information starting
                // with 1036 becomes 1036 and maps to French.
                string strLanguageCode = strInstallationInfo.Substring(0, 4);

                int nLanguageCode = Convert.ToInt32(strLanguageCode);

                strLanguage = getLanguageFromLanguageCode(nLanguageCode);
            }
        }

        return strLanguage;
    }
    public static string getLanguageFromLanguageCode(int f_nLanguageCode)
    {
        string strLanguage = ConfigDefines.CLanguages.ENGLISH_LANGUAGE;

        // Any code not listed here returns English.
        switch (f_nLanguageCode)
        {
            case 1030: strLanguage = ConfigDefines.CLanguages.DANISH_LANGUAGE; break;

            case 1031: strLanguage = ConfigDefines.CLanguages.GERMAN_LANGUAGE; break;

            case 1034: strLanguage = ConfigDefines.CLanguages.SPANISH_LANGUAGE; break;

            case 1036: strLanguage = ConfigDefines.CLanguages.FRENCH_LANGUAGE; break;

            case 1040: strLanguage = ConfigDefines.CLanguages.ITALIAN_LANGUAGE; break;

            case 1043: strLanguage = ConfigDefines.CLanguages.DUTCH_LANGUAGE; break;

            case 1053: strLanguage = ConfigDefines.CLanguages.SWEDISH_LANGUAGE; break;

            default: strLanguage = ConfigDefines.CLanguages.ENGLISH_LANGUAGE; break;
        }

        return strLanguage;
    }
  }
}
