// Stand-in for Windows starting a program's .exe as a process named after the program.
// Under Mono a process is named after the binary it was started as (/proc/<pid>/exe), and a
// managed .exe runs in the mono binary its starter was started as. The README makes bin/<Name>
// a hard link of mono-sgen, so an .exe is started through bin/<Name> when that link exists.
using System;
using System.Diagnostics;
using System.IO;

internal static class CProgramLink
{
    public static Process start(string f_hStrExePath, string f_hStrArguments)
    {
        string l_hStrExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f_hStrExePath);
        string l_hStrLink = Path.ChangeExtension(l_hStrExePath, null);
        if (File.Exists(l_hStrLink))
        {
            return Process.Start(l_hStrLink, "\"" + l_hStrExePath + "\" " + f_hStrArguments);
        }
        return Process.Start(l_hStrExePath, f_hStrArguments);
    }
}
