using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace BelmeTro
{
    /// <summary>
    /// The one string table behind every (id, language) look-up of the application. Each language
    /// has one file, Strings\&lt;language&gt;.xml beside the program, holding
    /// &lt;String id="..."&gt;text&lt;/String&gt; elements. An id missing from the language's file
    /// is taken from the English file; an id missing there too gives null.
    /// </summary>
    public class CStringTable
    {
        private static Dictionary<string, Dictionary<string, string>> ms_hdictTables = new Dictionary<string, Dictionary<string, string>>();

        public static string getString(string f_hStrId, string f_hStrLanguage)
        {
            string l_hStrText = null;
            if (!getTable(f_hStrLanguage).TryGetValue(f_hStrId, out l_hStrText))
            {
                getTable(SylaZo.CLanguages.ENGLISH_LANGUAGE).TryGetValue(f_hStrId, out l_hStrText);
            }
            return l_hStrText;
        }

        public static string getLocalizedText(string f_hStrId, string f_hStrLanguage) { return getString(f_hStrId, f_hStrLanguage); }

        public static string getLocalizedString(string f_hStrId, string f_hStrLanguage) { return getString(f_hStrId, f_hStrLanguage); }

        public static string getLocalizedMessageString(string f_hStrId, string f_hStrLanguage) { return getString(f_hStrId, f_hStrLanguage); }

        public static string getLabelText(string f_hStrId, string f_hStrLanguage) { return getString(f_hStrId, f_hStrLanguage); }

        /// <summary>
        /// Text of a form's literal: the table's "&lt;form class&gt;.&lt;literal id&gt;" entry,
        /// else the form's own resources, else the literal id itself.
        /// </summary>
        public static string getFormString(Type f_hFormType, string f_hStrLiteralId, string f_hStrLanguage)
        {
            string l_hStrText = getString(f_hFormType.Name + "." + f_hStrLiteralId, f_hStrLanguage) ?? new ComponentResourceManager(f_hFormType).GetString(f_hStrLiteralId);
            return string.IsNullOrEmpty(l_hStrText) ? f_hStrLiteralId : l_hStrText;
        }

        private static Dictionary<string, string> getTable(string f_hStrLanguage)
        {
            Dictionary<string, string> l_hdictTable = null;
            string l_hStrFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Strings\\" + f_hStrLanguage + ".xml");
            XmlDocument l_hXmlDoc = new XmlDocument();
            lock (ms_hdictTables)
            {
                if (!ms_hdictTables.TryGetValue("" + f_hStrLanguage, out l_hdictTable))
                {
                    l_hdictTable = new Dictionary<string, string>();
                    if (File.Exists(l_hStrFile))
                    {
                        l_hXmlDoc.Load(l_hStrFile);
                        foreach (XmlElement l_hElement in l_hXmlDoc.DocumentElement.GetElementsByTagName("String"))
                        {
                            l_hdictTable[l_hElement.GetAttribute("id")] = l_hElement.InnerText;
                        }
                    }
                    ms_hdictTables["" + f_hStrLanguage] = l_hdictTable;
                }
            }
            return l_hdictTable;
        }
    }

    /// <summary>The other names the forms look strings up under.</summary>
    public class CStringResources : CStringTable { }
    public class CLocalizedStrings : CStringTable { }
    public class CResourceStrings : CStringTable { }
}

namespace SylaZo
{
    public class CFWUUILabelTextTranslator : BelmeTro.CStringTable { }
}
