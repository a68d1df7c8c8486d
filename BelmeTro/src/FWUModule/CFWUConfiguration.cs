/*
 * Holds one firmware-upgrade configuration: public settings for type, adapter, timeout, device
 * prefixes and file name, plus a private list of named elements and a current version.
 * createElement calls getElement first, so each name is added at most once, ignoring case. It
 * picks the element subclass from the element-type value. getElementsOfThisCategory filters that
 * same list by category. Dispose follows the usual two-method pattern and routes into cleanup.
 */
using System;
using System.Collections.Generic;

namespace FWUModule
{
    public class CFWUConfiguration : IDisposable
    {
        public NorreTro.FWUConfigType m_eConfigType;
        public NorreTro.FWUAdapter m_eAdapter;
        public Int32 m_lUpgradeTimeout;
        public string m_hStrHeadsetPrefix;
        public string m_hStrBasestationPrefix;
        public string m_hStrDonglePrefix;
        public string m_hStrModiDonglePrefix;
        public string m_hStrFileName;
        /// <summary>
        /// Filled only through createElement, which returns an existing entry instead of adding a
        /// second one with the same name.
        /// </summary>
        private List<CFWUElement> m_hlstElements;
        private Version m_hCurrentVersion;

        public CFWUConfiguration(NorreTro.FWUConfigType f_eConfigType)
        {
            m_eConfigType = f_eConfigType;
            m_hlstElements = new List<CFWUElement>();
            m_hStrFileName = String.Empty;
            m_hCurrentVersion = new Version("0.0.0.0");
        }

        private void cleanup()
		{
		}

        /// <summary>
        /// If the name already exists, the existing element is returned unchanged, and the
        /// requested type and category are ignored. For example, asking for "Foo" as a list element
        /// after "foo" was made without a value returns the valueless "foo".
        /// </summary>
        public CFWUElement createElement(string f_hStrElementName, NorreTro.ConfigFileElementType f_eElementType, string f_hStrCategory)
        {
            CFWUElement hElement = null;
            hElement = getElement(f_hStrElementName);
            if (null == hElement)
            {
                if (NorreTro.ConfigFileElementType.CONFIG_FILE_ELEMENT_WITHOUT_VALUE == f_eElementType)
                {
                    hElement = new CFWUElement(f_hStrElementName, f_eElementType, f_hStrCategory);
                }
                else if (NorreTro.ConfigFileElementType.CONFIG_FILE_ELEMENT_WITH_VALUE == f_eElementType)
                {
                    hElement = new CFWUElementWithValue(f_hStrElementName, f_eElementType, f_hStrCategory);
                }
                else if (NorreTro.ConfigFileElementType.CONFIG_FILE_ELEMENT_WITH_LIST == f_eElementType)
                {
                    hElement = new CFWUElementWithList(f_hStrElementName, f_eElementType, f_hStrCategory);
                }
                else if (NorreTro.ConfigFileElementType.CONFIG_FILE_MESSAGE_DETAILS == f_eElementType)
                {
                    hElement = new CFWUMessageDetails(f_hStrElementName, f_eElementType, f_hStrCategory);
                }
                m_hlstElements.Add(hElement);
            }
            return hElement;
        }

        public CFWUElement getElement(string f_hStrElementName)
        {
            CFWUElement hElement = null;
            CFWUElement hOtherElement = null;
            hElement = null;

            // A null or empty name returns null without scanning, so createElement would then
            // build an element with that name.
            if (String.IsNullOrEmpty(f_hStrElementName))
            {
                return hElement;
            }
            foreach (CFWUElement hOtherElement1 in m_hlstElements)
            {
                hOtherElement = hOtherElement1;
                // The true argument makes the match ignore case, so "Headset" finds "HEADSET"; the
                // first match in insertion order wins.
                if (0 == String.Compare(f_hStrElementName, hOtherElement.m_hStrElementName, true))
                {
                    hElement = hOtherElement;
                    break;
                }
            }
            return hElement;
        }

        public List<CFWUElement> getElementsOfThisCategory(string f_hStrCategory)
        {
            List<CFWUElement> m_hlstElementsOfThisCategory = null;
            CFWUElement hOtherElement = null;
            m_hlstElementsOfThisCategory = new List<CFWUElement>();
            // A null or empty category yields an empty list, never null.
            if (String.IsNullOrEmpty(f_hStrCategory))
            {
                return m_hlstElementsOfThisCategory;
            }
            foreach (CFWUElement hOtherElement1 in m_hlstElements)
            {
                hOtherElement = hOtherElement1;
                // This compare is case-sensitive, unlike the name lookup in getElement.
                if (0 == String.Compare(f_hStrCategory, hOtherElement.getElementCategory()))
                {
                    m_hlstElementsOfThisCategory.Add(hOtherElement);
                }
            }
            return m_hlstElementsOfThisCategory;
        }

        public void setCurrentVersion(Version f_nVersion)
        {
            // Needs all four components set: a Version parsed from "1.2" has Build and Revision of
            // -1, which this constructor rejects with ArgumentOutOfRangeException.
            m_hCurrentVersion = new Version(f_nVersion.Major, f_nVersion.Minor, f_nVersion.Build, f_nVersion.Revision);
        }

        public Version getCurrentVersion()
        {
            Version m_none = m_hCurrentVersion;
            return m_none;
        }

        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool f_bDisposing)
        {
            // cleanup runs only on the explicit Dispose path.
            if (f_bDisposing)
            {
                cleanup();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to run a finalizer for this object once it has been disposed.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
