/*
 * Contract for an FWU version record: accessors for model, device ID, URLs and per-component
 * versions, plus reading version data from an XML reader, checking whether an update is possible
 * and handling downloaded files.
 */
using System.Collections.Generic;
using System.Xml;
using System.Runtime.InteropServices;

namespace WelbeBex
{
    public interface IFWUVersionInfo
    {
        void readNewVersionInfo(XmlTextReader f_hReader);

        void setModelName(string f_hStrHSModel);
        string getHSModel();

        void setDeviceID(string f_hStrDeviceID);
        string getDeviceID();

        void setFWU_URL(string f_hStrHSFWU_URL);

        string getFWUInfoFileName();

        string getFWU_URL();

        void setNewVersion(Dictionary<string, string> f_hlstVersionInfo);
        string getNewVersion(string f_hStrComponent);
        string getNewVersion();

        string getFWUFileLocation();

        void copyValues(IFWUVersionInfo f_hFWUVersionInfo);

        /// <summary>
        /// The result is marshaled as a single byte, matching the U1 convention used by the interop
        /// delegates.
        /// </summary>
        [return : MarshalAs(UnmanagedType.U1)]
        bool isUpdatePossible(Dictionary<string, string> f_hCurrentVersion, string f_hStrDevicePath);
        
        void setReleaseNoteURL(string f_hStrReleaseNoteURL);
        string getReleaseNoteURL();
        
        string getReleaseNoteDestnPath();

        void setFWFileName(string f_hStrComponent, string f_hStrHSFileName);

        void deleteFiles();

        void setAsCannotBeUpdated(string f_hStrComponent);

        void noHeadsetConnected();

        void headsetConnected();

        /// <summary>
        /// The dictionary is passed by reference, so implementations may replace it rather than
        /// only fill it; the flag is marshaled as one byte.
        /// </summary>
        int getDownloadFileDetails(ref IDictionary<string, string> f_hlstFileDetails,
                                    [MarshalAs(UnmanagedType.U1)]bool f_boCallFromUpdateLocalServer, NorreTro.FWUDownloadPart f_eFWUDownloadPart);

        IDictionary<string, string> getDownloadedFiles();

        CFWUFileInformation getConfigFileInfo();
    }
}
