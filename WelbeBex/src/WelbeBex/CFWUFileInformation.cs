using System;
using System.Collections.Generic;
using NorreTro;
using RalteRia;

namespace WelbeBex
{
    /// <summary>
    /// One file package the updater downloads: its kind, version, server folder, file names and
    /// extra information (the headset model for config files). Filled from a FileInformation
    /// element of DFUFilesInfo.xml by CDownloadDFUFiles.readFileData, or by a version class for its
    /// own config file.
    /// </summary>
    public class CFWUFileInformation : IDisposable
    {
        private DownloadFileType m_eDownloadFileType;
        private Version m_hFileVersion;
        private string m_hStrDownloadURL;
        private string m_hStrExtraInformation;
        private List<string> m_hlstFileNames;

        public CFWUFileInformation(CLogManager f_hLogManager)
        {
            m_eDownloadFileType = DownloadFileType.NOT_INITIALIZED;
            m_hFileVersion = new Version("0.0.0.0");
            m_hStrDownloadURL = string.Empty;
            m_hStrExtraInformation = string.Empty;
            m_hlstFileNames = new List<string>();
        }

        public void setDownloadFileType(DownloadFileType f_eDownloadFileType)
        {
            m_eDownloadFileType = f_eDownloadFileType;
        }

        public DownloadFileType getDownloadFileType()
        {
            return m_eDownloadFileType;
        }

        public void setExtraInformation(string f_hStrExtraInformation)
        {
            m_hStrExtraInformation = f_hStrExtraInformation;
        }

        public string getExtraInformation()
        {
            return m_hStrExtraInformation;
        }

        public void setDownloadURL(string f_hStrDownloadURL)
        {
            m_hStrDownloadURL = f_hStrDownloadURL;
        }

        public string getDownloadURL()
        {
            return m_hStrDownloadURL;
        }

        /// <summary>
        /// A version that cannot be read keeps the previous one (0.0.0.0 at first).
        /// </summary>
        public void setFileVersion(string f_hStrVersion)
        {
            Version hVersion = CLorneDexeUtilities.convertToVersion(f_hStrVersion);
            if (null != hVersion)
            {
                m_hFileVersion = hVersion;
            }
        }

        public Version getFileVersion()
        {
            return m_hFileVersion;
        }

        public void addDownloadFile(string f_hStrFileName)
        {
            m_hlstFileNames.Add(f_hStrFileName);
        }

        /// <summary>
        /// Each file is the download URL followed by its file name, ready to be downloaded.
        /// </summary>
        public List<string> getDownloadFileList()
        {
            List<string> hlstFiles = new List<string>();
            foreach (string hStrFileName in m_hlstFileNames)
            {
                hlstFiles.Add(string.Format("{0}{1}", m_hStrDownloadURL, hStrFileName));
            }
            return hlstFiles;
        }

        public void Dispose()
        {
            m_hlstFileNames.Clear();
            GC.SuppressFinalize(this);
        }
    }
}
