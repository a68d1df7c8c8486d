// Stand-in for the Windows shell opening a document with the program registered for its type
// (Process.Start of a help file). Mono finds no such program here and returns no process, so on
// Linux the document, a plain text file, is shown in an X window by xmessage (package x11-utils);
// the viewer's process is returned with the document as its StartInfo, as Windows reports it.
using System;
using System.Diagnostics;
using System.IO;

internal static class CShellOpen
{
    public static Process start(string f_hStrFile, string f_hStrArguments)
    {
        ProcessStartInfo l_hInfo = new ProcessStartInfo(f_hStrFile, f_hStrArguments);
        if (PlatformID.Unix != Environment.OSVersion.Platform)
        {
            return Process.Start(l_hInfo);
        }
        string l_hStrPath = f_hStrFile.Replace('\\', '/');
        ProcessStartInfo l_hViewerInfo = new ProcessStartInfo("xmessage", "-center -xrm \"*international: true\" -title \"" + Path.GetFileName(l_hStrPath) + "\" -file \"" + l_hStrPath + "\"") { UseShellExecute = false };
        // the help files are UTF-8
        l_hViewerInfo.EnvironmentVariables["LC_ALL"] = "C.UTF-8";
        Process l_hViewer = Process.Start(l_hViewerInfo);
        l_hViewer.StartInfo = l_hInfo;
        return l_hViewer;
    }
}
