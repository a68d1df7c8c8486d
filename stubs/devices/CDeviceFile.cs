// Stand-in for the connected headsets (USB HID / Bluetooth devices seen by the OS).
// One XML file lists them; its path comes from env SDFU_DEVICE_FILE, default ..\stubs\devices\devices.xml
// beside the program folder. Editing the file while a program runs is a plug-in / unplug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;

namespace DeviceStandIn
{
    public class CStandInDevice
    {
        public string Path = "", Vid = "", Pid = "", Model = "", Name = "", Adapter = "";
        public string HeadsetVersion = "", BaseVersion = "", DongleVersion = "";
        public bool Usb = true, Paired = true, DfuMode;
        // A dongle's Bluetooth headset (while Paired): its name; its version is HeadsetVersion.
        public string HeadsetName = "";
    }

    public static class CDeviceFile
    {
        private static readonly object m_hLock = new object();
        private static Action m_hChanged;
        private static Thread m_hThread;

        public static string getPath()
        {
            string l_hStrPath = Environment.GetEnvironmentVariable("SDFU_DEVICE_FILE");
            if (!string.IsNullOrEmpty(l_hStrPath))
            {
                return l_hStrPath;
            }
            return System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "stubs", "devices", "devices.xml"));
        }

        private static string readText()
        {
            for (int l_nTry = 0; l_nTry < 5; l_nTry++)
            {
                try
                {
                    return File.Exists(getPath()) ? File.ReadAllText(getPath()) : "";
                }
                catch (IOException)
                {
                    Thread.Sleep(50);
                }
            }
            return "";
        }

        private static List<CStandInDevice> parse(string f_hStrText)
        {
            List<CStandInDevice> l_hList = new List<CStandInDevice>();
            if (f_hStrText.Trim().Length == 0)
            {
                return l_hList;
            }
            XmlDocument l_hDoc = new XmlDocument();
            try
            {
                l_hDoc.LoadXml(f_hStrText);
            }
            catch (XmlException)
            {
                return null; // half-written file: seen again on the next poll
            }
            foreach (XmlElement l_hNode in l_hDoc.SelectNodes("/Devices/Device"))
            {
                CStandInDevice l_hDev = new CStandInDevice();
                l_hDev.Path = l_hNode.GetAttribute("Path");
                l_hDev.Vid = l_hNode.GetAttribute("Vid");
                l_hDev.Pid = l_hNode.GetAttribute("Pid");
                l_hDev.Model = l_hNode.GetAttribute("Model");
                l_hDev.Name = l_hNode.GetAttribute("Name");
                l_hDev.Adapter = l_hNode.GetAttribute("Adapter");
                l_hDev.HeadsetVersion = l_hNode.GetAttribute("HeadsetVersion");
                l_hDev.BaseVersion = l_hNode.GetAttribute("BaseVersion");
                l_hDev.DongleVersion = l_hNode.GetAttribute("DongleVersion");
                l_hDev.Usb = l_hNode.GetAttribute("Usb") != "false";
                l_hDev.Paired = l_hNode.GetAttribute("Paired") != "false";
                l_hDev.DfuMode = l_hNode.GetAttribute("DfuMode") == "true";
                l_hDev.HeadsetName = l_hNode.GetAttribute("HeadsetName");
                l_hList.Add(l_hDev);
            }
            return l_hList;
        }

        public static List<CStandInDevice> load()
        {
            lock (m_hLock)
            {
                return parse(readText()) ?? new List<CStandInDevice>();
            }
        }

        public static void save(List<CStandInDevice> f_hList)
        {
            lock (m_hLock)
            {
                XmlDocument l_hDoc = new XmlDocument();
                XmlElement l_hRoot = l_hDoc.CreateElement("Devices");
                l_hDoc.AppendChild(l_hRoot);
                foreach (CStandInDevice l_hDev in f_hList)
                {
                    XmlElement l_hNode = l_hDoc.CreateElement("Device");
                    l_hNode.SetAttribute("Path", l_hDev.Path);
                    l_hNode.SetAttribute("Vid", l_hDev.Vid);
                    l_hNode.SetAttribute("Pid", l_hDev.Pid);
                    l_hNode.SetAttribute("Model", l_hDev.Model);
                    l_hNode.SetAttribute("Name", l_hDev.Name);
                    l_hNode.SetAttribute("Adapter", l_hDev.Adapter);
                    l_hNode.SetAttribute("HeadsetVersion", l_hDev.HeadsetVersion);
                    l_hNode.SetAttribute("BaseVersion", l_hDev.BaseVersion);
                    l_hNode.SetAttribute("DongleVersion", l_hDev.DongleVersion);
                    l_hNode.SetAttribute("Usb", l_hDev.Usb ? "true" : "false");
                    l_hNode.SetAttribute("Paired", l_hDev.Paired ? "true" : "false");
                    l_hNode.SetAttribute("DfuMode", l_hDev.DfuMode ? "true" : "false");
                    l_hNode.SetAttribute("HeadsetName", l_hDev.HeadsetName);
                    l_hRoot.AppendChild(l_hNode);
                }
                XmlWriterSettings l_hSettings = new XmlWriterSettings();
                l_hSettings.Indent = true;
                l_hSettings.Encoding = new System.Text.UTF8Encoding(false);
                // a temp file of its own: another program (or app domain) may save at the same time
                string l_hStrTemp = getPath() + "." + Guid.NewGuid().ToString("N") + ".tmp";
                using (XmlWriter l_hWriter = XmlWriter.Create(l_hStrTemp, l_hSettings))
                {
                    l_hDoc.Save(l_hWriter);
                }
                // renamed into place, so that another program never reads a half-written file
                if (File.Exists(getPath()))
                {
                    File.Replace(l_hStrTemp, getPath(), null);
                }
                else
                {
                    File.Move(l_hStrTemp, getPath());
                }
            }
        }

        public static CStandInDevice find(string f_hStrPath)
        {
            foreach (CStandInDevice l_hDev in load())
            {
                if (string.Equals(l_hDev.Path, f_hStrPath, StringComparison.OrdinalIgnoreCase))
                {
                    return l_hDev;
                }
            }
            return null;
        }

        // part: Headset | Base | Dongle; the device leaves DFU mode
        public static bool setVersion(string f_hStrPath, string f_hStrPart, string f_hStrVersion)
        {
            lock (m_hLock)
            {
                List<CStandInDevice> l_hList = load();
                foreach (CStandInDevice l_hDev in l_hList)
                {
                    if (!string.Equals(l_hDev.Path, f_hStrPath, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    if (f_hStrPart == "Base")
                    {
                        l_hDev.BaseVersion = f_hStrVersion;
                    }
                    else if (f_hStrPart == "Dongle")
                    {
                        l_hDev.DongleVersion = f_hStrVersion;
                    }
                    else
                    {
                        l_hDev.HeadsetVersion = f_hStrVersion;
                    }
                    // A device left in DFU mode starts normally again with the new firmware.
                    l_hDev.DfuMode = false;
                    save(l_hList);
                    return true;
                }
                return false;
            }
        }

        // Raised on a background thread when the file's contents change (polled every 500 ms).
        public static event Action changed
        {
            add
            {
                lock (m_hLock)
                {
                    m_hChanged += value;
                    if (m_hThread == null)
                    {
                        m_hThread = new Thread(poll);
                        m_hThread.IsBackground = true;
                        m_hThread.Start();
                    }
                }
            }
            remove
            {
                lock (m_hLock)
                {
                    m_hChanged -= value;
                }
            }
        }

        private static void poll()
        {
            string l_hStrLast = readText();
            while (true)
            {
                Thread.Sleep(500);
                string l_hStrNow;
                // read as load does: a save of this program meanwhile would meet the open file
                lock (m_hLock)
                {
                    l_hStrNow = readText();
                }
                if (l_hStrNow == l_hStrLast || parse(l_hStrNow) == null)
                {
                    continue;
                }
                l_hStrLast = l_hStrNow;
                Action l_hHandler = m_hChanged;
                if (l_hHandler != null)
                {
                    l_hHandler();
                }
            }
        }
    }
}
