using System;
using System.IO;

namespace RalteRia
{
    /// <summary>
    /// Kinds of log line; the parts name them differently, and each is written the same way.
    /// </summary>
    public enum LogTypes
    {
        INFO, INF, Info, TYPE_INFO, LOG_INFO, LOG_TYPE_INFO, LM_INFO, LOGTYPES_INFORMATION, INFORMATION_LOG,
        LOG_MSG_INFORMATION, LOG_TYPES_INFO_TO_USER, LOGTYPE_NORMAL, NORMLOG, Application, e_LogTypeInfo,
        FILE, LOG_FILE, LOGTYPE_FILE, LOG_FILE_ONLY, LOG_DETAILED_LOG, Trace,
        LOG_DEBUG, LogType_Debug, debug,
        LOG_ERROR, LOG_TYPE_ERROR
    }

    public enum LOGTYPES
    {
        DEBUG = LogTypes.LOG_DEBUG
    }

    /// <summary>
    /// Writes one log file per logger name into the folder CLogManagerOptions gives (the
    /// program's Logs folder when none is set), and only while CLogManagerOptions has logging on.
    /// </summary>
    public class CLogManager : IDisposable
    {
        private static readonly object ms_hLock = new object();
        private readonly string m_hStrName;

        public CLogManager(string f_hStrLoggerName)
        {
            m_hStrName = f_hStrLoggerName;
        }

        public void writeLog(LogTypes f_eLogType, string f_hStrMessage)
        {
            CLogManagerOptions hOptions = CLogManagerOptions.getInstance();
            if (!hOptions.getLogEnableStatus())
            {
                return;
            }
            string strFolder = hOptions.getCustomLogFolder();
            if (string.IsNullOrEmpty(strFolder))
            {
                strFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
            }
            string strTime = DateTime.Now.ToString(hOptions.getMillisecondLogStatus() ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss");
            lock (ms_hLock)
            {
                Directory.CreateDirectory(strFolder);
                File.AppendAllText(Path.Combine(strFolder, m_hStrName + ".log"), strTime + " [" + f_eLogType + "] " + f_hStrMessage + Environment.NewLine);
            }
        }

        public void Dispose()
        {
        }
    }
}
