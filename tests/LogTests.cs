/*
 * Checks that CLogManager writes its file in the custom folder only while the shared options
 * enable logging. A message written while logging is disabled creates no file, and the message
 * written while it is enabled appears without the hidden one.
 */
using System.IO;
using RalteRia;
using Xunit;

namespace Tests
{
    public class LogTests
    {
        [Fact]
        public void LogFileIsWrittenOnlyWhileLoggingIsOn()
        {
            string strFolder = Path.Combine(Path.GetTempPath(), "sdfu-log-test-" + Path.GetRandomFileName());
            CLogManagerOptions hOptions = CLogManagerOptions.getInstance();
            hOptions.setCustomLogFolder(strFolder);
            CLogManager hLog = new CLogManager("TestLogger");

            hOptions.setLogEnableStatus(false);
            hLog.writeLog(LogTypes.INFO, "hidden");
            Assert.False(File.Exists(Path.Combine(strFolder, "TestLogger.log")));

            hOptions.setLogEnableStatus(true);
            hLog.writeLog(LogTypes.LOG_ERROR, "shown");
            // Logging is turned off again before the file is read, so the shared options singleton
            // goes back to the disabled state.
            hOptions.setLogEnableStatus(false);
            string strText = File.ReadAllText(Path.Combine(strFolder, "TestLogger.log"));
            Assert.Contains("shown", strText);
            Assert.DoesNotContain("hidden", strText);
        }
    }
}
