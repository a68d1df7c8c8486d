/*
 * Builds local folder paths and server file names for firmware updates, and reads version data out
 * of update info XML. Several methods strip the spaces from a model name, so "AB 12 X" becomes
 * "AB12X", and join it to the common download folder, a caller-given URL, or a per-user data
 * folder. The path builders that target the download folder create any missing folders before
 * returning. convertToVersion and readNewVersionInfo turn the text found in update info into
 * comparable versions.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using SylaZo;
using TortaDex;
using NorreTro;

namespace WelbeBex
{
    public static partial class CLorneDexeUtilities
    {
        /// <summary>
        /// Returns the space-free model name as a subfolder of the download folder, so "X 100"
        /// gives the download folder plus "X100\", creating it first so callers can write into it
        /// at once. The model must not be null, since Split is called on it directly.
        /// </summary>
        public static string getFWFileDestnPath(string f_hStrHSModel)
        {
            string strRetVal;
            // Consecutive spaces give empty entries, which append nothing, so "A  B" still becomes
            // "AB".
            string[] hStrArrayHS_Model = f_hStrHSModel.Split(' ');
            StringBuilder hSBuilderHS_Model = new StringBuilder();

            foreach (string hStrModelStr in hStrArrayHS_Model)
            {
                hSBuilderHS_Model = hSBuilderHS_Model.Append(hStrModelStr);
            }
            String hStrHS_Model = hSBuilderHS_Model.ToString();

            // getDownloadPath creates its own folder, so only the model subfolder can still be
            // missing here.
            strRetVal = string.Format("{0}{1}\\", getDownloadPath(), hStrHS_Model);

            if (!Directory.Exists(strRetVal))
            {
                Directory.CreateDirectory(strRetVal);
            }
            return strRetVal;
        }

        /// <summary>
        /// The URL, model and suffix are joined with no separator, so the URL must already end with
        /// one; an empty string comes back when either input is null or empty.
        /// </summary>
        public static string generateFWUInfoFileName(string f_hStrHSModel, string f_hStrHSFWU_URL)
        {
            string hstrRetVal = string.Empty;

            if (!string.IsNullOrEmpty(f_hStrHSModel) && !string.IsNullOrEmpty(f_hStrHSFWU_URL))
            {
                string[] hStrArrayHS_Model = f_hStrHSModel.Split(' ');
                StringBuilder hSBuilderHS_Model = new StringBuilder();

                foreach (string hStrModelStr in hStrArrayHS_Model)
                {
                    hSBuilderHS_Model = hSBuilderHS_Model.Append(hStrModelStr);
                }
                String hStrHS_Model = hSBuilderHS_Model.ToString();

                hstrRetVal = string.Format("{0}{1}{2}", f_hStrHSFWU_URL, hStrHS_Model, CPeltezaStrings.XMLTAG_FWU_INFO_FILENAME_SUFFIX);
 
                return hstrRetVal;
            }
            return hstrRetVal;
        }

        /// <summary>
        /// Works like generateFWUInfoFileName, differing only in the suffix it appends.
        /// </summary>
        public static string generateReleaseNoteFileName(string f_hStrHSModel, string f_hStrHSFWU_URL)
        {
            string hstrRetVal = string.Empty;

            if (!string.IsNullOrEmpty(f_hStrHSModel) && !string.IsNullOrEmpty(f_hStrHSFWU_URL))
            {
                string[] hStrArrayHS_Model = f_hStrHSModel.Split(' ');
                StringBuilder hSBuilderHS_Model = new StringBuilder();

                foreach (string hStrModelStr in hStrArrayHS_Model)
                {
                    hSBuilderHS_Model = hSBuilderHS_Model.Append(hStrModelStr);
                }
                String hStrHS_Model = hSBuilderHS_Model.ToString();

                hstrRetVal = string.Format("{0}{1}{2}", f_hStrHSFWU_URL, hStrHS_Model, CPeltezaStrings.XMLTAG_RELEASE_NOTE_FILENAME_SUFFIX);

                return hstrRetVal;
            }
            return hstrRetVal;
        }

        public static Version getLibraryVersion(string f_hStrFileName)
        {
            FileVersionInfo hFileVerInfo;
            Version hVerRetVal = new Version(0,0,0,0);
            
            if (!string.IsNullOrEmpty(f_hStrFileName) && File.Exists(f_hStrFileName))
            {
                hFileVerInfo = FileVersionInfo.GetVersionInfo(f_hStrFileName);
                // Uses the four numeric file version parts instead of parsing a version string.
                hVerRetVal = new Version(hFileVerInfo.FileMajorPart, hFileVerInfo.FileMinorPart, hFileVerInfo.FileBuildPart, hFileVerInfo.FilePrivatePart);
            }
            return hVerRetVal;
        }

        public static string getConfigsFileFolder()
        {
            // The executable folder already ends in a backslash, so the folder name is appended
            // directly.
            return (string.Format("{0}{1}", getApplicationExecutablePath(), CAppUpdateStrings.FIRMWARE_UPDATE_CONFIG_FOLDER_NAME));
        }

        /// <summary>
        /// Null input gives null; otherwise underscores, hyphens and spaces are replaced by the
        /// server forms.
        /// </summary>
        public static string getFileNameAtServer(string f_hStrModel)
        {
            string hstrRetVal = null;

            if (null != f_hStrModel)
            {
                // Each Replace works on the previous result, so text inserted by an earlier step
                // is seen by the later ones.
                hstrRetVal = f_hStrModel.Replace(CPeltezaStrings.FILE_NAME_PART_UNDERSCORE, CPeltezaStrings.FILE_NAME_PART_UNDERSCORE_AT_SERVER);
                hstrRetVal = hstrRetVal.Replace(CPeltezaStrings.FILE_NAME_PART_HYPHEN, CPeltezaStrings.FILE_NAME_PART_HYPHEN_AT_SERVER);
                hstrRetVal = hstrRetVal.Replace(CPeltezaStrings.FILE_NAME_PART_SPACE, CPeltezaStrings.FILE_NAME_PART_SPACE_AT_SERVER);
            }

            return hstrRetVal; 
        }

        public static string getConfigFileDownloadPath()
        {
            // The temporary folder for config downloads lies inside the download folder and is
            // created when missing.
            string hStrConfigFileDownloadFolder = string.Format("{0}{1}", getDownloadPath(), CFWUpdateStrings.FWU_CONFIG_FILE_DOWNLOAD_TEMP_FOLDER_NAME);

            if (!Directory.Exists(hStrConfigFileDownloadFolder))
            {
                Directory.CreateDirectory(hStrConfigFileDownloadFolder);
            }
            return hStrConfigFileDownloadFolder;
        }

        /// <summary>
        /// Unlike the other path builders this one never creates the folder; the model must not be
        /// null, and the result ends in a backslash.
        /// </summary>
        public static string getLocalServerPathOfThisModel(string f_hstrModel)
        {
            string hstrSDFU_Info_Common_Data_folder;
            string hstrSDFU_ProductDir_Common_Data_folder;
            
            string[] hStrArrayModel = f_hstrModel.Split(' ');
            StringBuilder hSBuilderHS_Model = new StringBuilder();

            foreach (string hStrModelStr in hStrArrayModel)
            {
                hSBuilderHS_Model = hSBuilderHS_Model.Append(hStrModelStr);
            }
            string hStrHS_Model = hSBuilderHS_Model.ToString();

            // This is the per-user data folder, whereas getDownloadPath uses the folder shared by
            // all users.
            string hStrLocalApplicationDataFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            hstrSDFU_Info_Common_Data_folder = string.Format("{0}{1}{2}", hStrLocalApplicationDataFolder, CPeltezaStrings.SDFU_UPDATE_INFO_COMMON_FOLDER, CPeltezaStrings.SDFU_APP_COMMON_DATA_FOLDER);
            hstrSDFU_ProductDir_Common_Data_folder = string.Format("{0}{1}{2}{3}", hstrSDFU_Info_Common_Data_folder, CPeltezaStrings.SDFU_APP_LOCAL_SERVER_FOLDER, hStrHS_Model, "\\");

            return (hstrSDFU_ProductDir_Common_Data_folder);
        }

        public static string getApplicationExecutablePath()
        {
            string hStrAppPath = Application.ExecutablePath;
            // Keeps everything up to and including the last backslash, so a path ending in
            // "\App\Tool.exe" gives one ending in "\App\".
            int findCharAtLocation = hStrAppPath.LastIndexOf('\\');
            return hStrAppPath.Substring(0, findCharAtLocation+1);
        }

        /// <summary>
        /// The common download folder, shared with the update service (which takes the downloaded
        /// parser and test-engine DLLs from it). It ends with a backslash, so callers append names
        /// directly, and it is created when missing.
        /// </summary>
        public static string getDownloadPath()
        {
            string hStrDownloadPath = string.Format("{0}{1}{2}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CAppUpdateStrings.SDFU_APP_UPDATE_INFO_COMMON_FOLDER, CPeltezaStrings.PELTEZA_FIRMWARE_COMMON_FOLDER);

            if (!Directory.Exists(hStrDownloadPath))
            {
                Directory.CreateDirectory(hStrDownloadPath);
            }
            return hStrDownloadPath;
        }

        /// <summary>
        /// Callers use this to clean up, so a missing file or a failed delete is not reported.
        /// </summary>
        public static void deleteThisFile(string f_hStrFileName)
        {
            // The existence check is inside the try as well, so any exception from it is also
            // swallowed.
            try
            {
                if (!string.IsNullOrEmpty(f_hStrFileName) && File.Exists(f_hStrFileName))
                {
                    File.Delete(f_hStrFileName);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Missing parts count as 0, so "2.1" gives 2.1.0.0. Text that is no version, such as the
        /// no-new-version marker "-", gives null.
        /// </summary>
        public static Version convertToVersion(string f_hStrVersion)
        {
            Version hVersion = null;

            if (!string.IsNullOrEmpty(f_hStrVersion))
            {
                string hStrVersion = f_hStrVersion.Trim();
                for (int nParts = hStrVersion.Split('.').Length; nParts < 4; ++nParts)
                {
                    hStrVersion = hStrVersion + ".0";
                }
                // On failure TryParse sets hVersion to null, which becomes the result.
                Version.TryParse(hStrVersion, out hVersion);
            }
            return hVersion;
        }

        /// <summary>
        /// Reads the elements after the Model element of a FWInfo.xml up to the end of their
        /// parent, and returns the versions of the given components. A component's firmware file
        /// (its tag with FWFile in place of Version, or the plain FWFile tag for the first
        /// component) and the release note go to f_hVersionInfo when one is given.
        /// </summary>
        public static Dictionary<string, string> readNewVersionInfo(XmlTextReader f_hReader, IFWUVersionInfo f_hVersionInfo, params string[] f_hStrComponents)
        {
            Dictionary<string, string> hlstVersionInfo = new Dictionary<string, string>();
            // The reader is expected to be on the Model element; the loop stops at the first end
            // element shallower than it, which is the end tag of its parent.
            int nDepth = f_hReader.Depth;

            while (f_hReader.Read() && !((XmlNodeType.EndElement == f_hReader.NodeType) && (f_hReader.Depth < nDepth)))
            {
                if (XmlNodeType.Element != f_hReader.NodeType)
                {
                    continue;
                }
                string hStrTag = f_hReader.Name;
                // ReadString takes the element's text and moves the reader past it, so the loop
                // continues from the following node.
                string hStrValue = f_hReader.ReadString().Trim();

                // Each tag is tested against every component, so one tag can serve several
                // components.
                foreach (string hStrComponent in f_hStrComponents)
                {
                    if (hStrTag == hStrComponent)
                    {
                        // A repeated tag overwrites the value stored earlier.
                        hlstVersionInfo[hStrComponent] = hStrValue;
                    }
                    else if ((null != f_hVersionInfo)
                        && ((hStrTag == hStrComponent.Replace(CFWUpdateStrings.FWU_VERSION_INFORMATION, CFWUpdateStrings.FWU_VERSION_INFO_FW_FILE))
                            || ((hStrTag == CFWUpdateStrings.FWU_VERSION_INFO_FW_FILE) && (hStrComponent == f_hStrComponents[0]))))
                    {
                        f_hVersionInfo.setFWFileName(hStrComponent, hStrValue);
                    }
                }
                // The release note tag is checked apart from the components, so it is picked up
                // whichever components were asked for.
                if ((null != f_hVersionInfo) && (hStrTag == CFWUpdateStrings.FWU_VERSION_INFO_RELEASE_NOTE))
                {
                    f_hVersionInfo.setReleaseNoteURL(hStrValue);
                }
            }
            // Components whose tags never appear are absent from the dictionary rather than mapped
            // to an empty string.
            return hlstVersionInfo;
        }
    }
}
