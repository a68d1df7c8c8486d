/*
 * Turns one firmware-update configuration held by a CFWUDataManager into nested dictionaries for
 * display. prepareDataToShowThisConfig picks the valid, default or unknown configuration. Four
 * category helpers then each fetch that category's elements and add one entry to the caller's
 * dictionary, keyed by the category name, whose value is a dictionary that populateElements fills
 * with one entry per element. The per-type helpers write the leaf values, so a message text ends
 * up at collection[FWU_CATEGORY_MESSAGES][element name][FWU_MESSAGETEXT]. Apart from the top-level
 * check that a configuration exists, the helpers' return values are not used.
 */
using System.Collections.Generic;
using NorreTro;

namespace FWUModule
{
    public static partial class CFWUUIDisplayUtilities
    {

        /// <summary>
        /// Returns false when an argument is null or the chosen configuration is null. Otherwise it
        /// returns true, whatever the category helpers return.
        /// </summary>
        public static bool prepareDataToShowThisConfig(CFWUDataManager f_hFWUDataMgr, FWUConfigType f_eConfigType, ref Dictionary<string, object> f_hDataCollection)
        {
            CFWUConfiguration hConfigInUse = null;
            hConfigInUse = null;
            bool boRetVal = false;
            if (null == f_hFWUDataMgr || null == f_hDataCollection)
            {
                boRetVal = false;
            }
            else
            {
                // FCT_VALID_CONFIG selects m_hValidConfig and FCT_DEFAULT_CONFIG selects
                // m_hDefaultConfig. Any other value, not just a specific "unknown" one, selects
                // m_hUnknownConfig.
                if (FWUConfigType.FCT_VALID_CONFIG == f_eConfigType)
                {
                    hConfigInUse = f_hFWUDataMgr.m_hValidConfig;
                }
                else if (FWUConfigType.FCT_DEFAULT_CONFIG == f_eConfigType)
                {
                    hConfigInUse = f_hFWUDataMgr.m_hDefaultConfig;
                }
                else
                {
                    hConfigInUse = f_hFWUDataMgr.m_hUnknownConfig;
                }


                // A data manager with no configuration for the requested type gives false, and the
                // caller's dictionary is left unchanged.
                if (null == hConfigInUse)
                {
                    boRetVal = false;
                }
                else
                {
                    // Each helper uses Dictionary.Add with its category key. A collection that
                    // already holds one of these keys, such as one filled by an earlier successful
                    // call, throws ArgumentException, and any categories added before that point
                    // stay in it.
                    populateMessageCategoryElements(hConfigInUse, ref f_hDataCollection);
                    populateFWVersionCategoryElements(hConfigInUse, ref f_hDataCollection);
                    populateFWInstallnCategoryElements(hConfigInUse, ref f_hDataCollection);
                    populateFeatureUpdateCategoryElements(hConfigInUse, ref f_hDataCollection);
                    boRetVal = true;
                }
            }
            return boRetVal;
        }



        /// <summary>
        /// Fetches the message elements, builds one dictionary per element from them, and adds it
        /// under the messages category key. Returns false only for null arguments; boResult from
        /// populateElements is not used.
        /// </summary>
        private static bool populateMessageCategoryElements(CFWUConfiguration
            f_hConfigInUse, ref  Dictionary<string, object> f_hDataCollection)
        { 
            bool boRetVal = false, boResult = false;
            List<CFWUElement> hlstMessageElements = null;
            if (null == f_hConfigInUse || null == f_hDataCollection)
            {
                boRetVal = false;
            }
            else
            {
                hlstMessageElements =
                    f_hConfigInUse.getElementsOfThisCategory(CFWUpdateStrings.FWU_CATEGORY_MESSAGES);

                Dictionary<string, object> hMessageElementCollection =
                            new Dictionary<string, object>();

                // If getElementsOfThisCategory returned null, populateElements returns false and
                // adds nothing. The category is still added below, with an empty dictionary.
                boResult = populateElements(hlstMessageElements,
                    ref hMessageElementCollection);

                // Add is used, not the indexer, so a messages entry already present throws
                // ArgumentException instead of being overwritten.
                f_hDataCollection.Add(CFWUpdateStrings.FWU_CATEGORY_MESSAGES,
                    hMessageElementCollection);
                               
                boRetVal = true;
            }
            return boRetVal;
        }


        /// <summary>
        /// Does the same steps as populateMessageCategoryElements, for the firmware version
        /// category.
        /// </summary>
        private static bool populateFWVersionCategoryElements(CFWUConfiguration
            f_hConfigInUse, ref Dictionary<string, object> f_hDataCollection)
        {
            bool boRetVal = false, boResult = false;
            List<CFWUElement> hlstFWVersionElements = null;
            if (null == f_hConfigInUse || null == f_hDataCollection)
            {
                boRetVal = false;
            }
            else
            {
                hlstFWVersionElements =
                    f_hConfigInUse.getElementsOfThisCategory(CFWUpdateStrings.FWU_CATEGORY_FIRMWARE_VERSION);

                Dictionary<string, object> hFWVersionElementCollection =
                            new Dictionary<string, object>();

                boResult = populateElements(hlstFWVersionElements,
                    ref hFWVersionElementCollection);

                f_hDataCollection.Add(CFWUpdateStrings.FWU_CATEGORY_FIRMWARE_VERSION,
                    hFWVersionElementCollection);

                boRetVal = true;
            }
            return boRetVal;
        }

        /// <summary>
        /// Does the same steps as populateMessageCategoryElements, for the firmware installation
        /// details category.
        /// </summary>
        private static bool populateFWInstallnCategoryElements(CFWUConfiguration
           f_hConfigInUse, ref Dictionary<string, object> f_hDataCollection)
        {
            bool boRetVal = false, boResult = false;
            List<CFWUElement> hlstFWInstallationElements = null;
            if (null == f_hConfigInUse || null == f_hDataCollection)
            {
                boRetVal = false;
            }
            else
            {
                hlstFWInstallationElements =
                    f_hConfigInUse.getElementsOfThisCategory(CFWUpdateStrings.FWU_CATEGORY_FIRMWARE_INSTALL_DETAILS);

                Dictionary<string, object> hFWInstallationElementCollection =
                            new Dictionary<string, object>();

                boResult = populateElements(hlstFWInstallationElements,
                    ref hFWInstallationElementCollection);

                f_hDataCollection.Add(CFWUpdateStrings.FWU_CATEGORY_FIRMWARE_INSTALL_DETAILS,
                    hFWInstallationElementCollection);

                boRetVal = true;
            }
            return boRetVal;
        }

        /// <summary>
        /// Does the same steps as populateMessageCategoryElements, for the feature update category.
        /// </summary>
        private static bool populateFeatureUpdateCategoryElements(CFWUConfiguration
           f_hConfigInUse, ref Dictionary<string, object> f_hDataCollection)
        {
            bool boRetVal = false, boResult = false;
            List<CFWUElement> hlstFUElements = null;
            if (null == f_hConfigInUse || null == f_hDataCollection)
            {
                boRetVal = false;
            }
            else
            {
                hlstFUElements =
                    f_hConfigInUse.getElementsOfThisCategory(CFWUpdateStrings.FWU_CATEGORY_FEATURE_UPDATE);

                Dictionary<string, object> hFUElementCollection =
                            new Dictionary<string, object>();

                boResult = populateElements(hlstFUElements,
                    ref hFUElementCollection);

                f_hDataCollection.Add(CFWUpdateStrings.FWU_CATEGORY_FEATURE_UPDATE,
                    hFUElementCollection);

                boRetVal = true;
            }
            return boRetVal;
        }

        /// <summary>
        /// Adds one dictionary per element, keyed by the element name, holding the details its type
        /// has: display details for message elements; hidden, update and locked flags for the
        /// others, plus the value for value elements and the value and list for list elements.
        /// Returns false only for null arguments.
        /// </summary>
        private static bool populateElements(List<CFWUElement> f_hlstElements, ref Dictionary<string, object> f_hDataCollection)
        {
            Dictionary<string, object> hElementDetails = null;
            ConfigFileElementType eElementType;

            if (null == f_hlstElements || null == f_hDataCollection)
            {
                return false;
            }
            foreach (CFWUElement hElement in f_hlstElements)
            {
                // Each element gets a new dictionary, so the Add calls in the type helpers cannot
                // collide across elements.
                hElementDetails = new Dictionary<string, object>();
                eElementType = hElement.getElementType();
                if (ConfigFileElementType.CONFIG_FILE_MESSAGE_DETAILS == eElementType)
                {
                    // If the element is not really a CFWUMessageDetails, the as-cast yields null.
                    // The helper then adds nothing, and the element name maps to an empty
                    // dictionary.
                    addMessageTypeElementDetails(hElement as CFWUMessageDetails, hElementDetails);
                }
                else
                {
                    addSimpleTypeElementDetails(hElement, hElementDetails);
                    // When the as-casts succeed, a list element gets the three flags plus value
                    // plus list, 5 entries. A value element gets 4, a message element 5, and any
                    // other type only the 3 flags.
                    if (ConfigFileElementType.CONFIG_FILE_ELEMENT_WITH_VALUE == eElementType || ConfigFileElementType.CONFIG_FILE_ELEMENT_WITH_LIST == eElementType)
                    {
                        addValueTypeElementDetails(hElement as CFWUElementWithValue, hElementDetails);
                    }
                    if (ConfigFileElementType.CONFIG_FILE_ELEMENT_WITH_LIST == eElementType)
                    {
                        addListTypeElementDetails(hElement as CFWUElementWithList, hElementDetails);
                    }
                }
                // The indexer is used, not Add, so when two elements share a name only the later
                // one's details remain.
                f_hDataCollection[hElement.m_hStrElementName] = hElementDetails;
            }
            return true;
        }

        // Category specific functions

        private static bool addMessageTypeElementDetails(CFWUMessageDetails f_hMessageElement,
            Dictionary<string, object> f_hCollection)
        {
            // f_hCollection is not null-checked; populateElements always passes a new dictionary.
            // A null element adds nothing and returns false.
            bool boRetVal = false;
            if (null == f_hMessageElement)
            {
                boRetVal = false;
            }
            else
            {
                f_hCollection.Add(CFWUpdateStrings.FWU_MESSAGETEXT, f_hMessageElement.m_hStrMessageText);
                f_hCollection.Add(CFWUpdateStrings.FWU_MESSAGE_ELEMENT_COLOR, f_hMessageElement.m_Color);
                f_hCollection.Add(CFWUpdateStrings.FWU_MESSAGE_ELEMENT_BOLDSTYLE, f_hMessageElement.m_boSetAsBold);
                f_hCollection.Add(CFWUpdateStrings.FWU_MESSAGE_ELEMENT_FONTSIZE, f_hMessageElement.m_fSize);
                f_hCollection.Add(CFWUpdateStrings.FWU_MESSAGE_CENTERALIGN, f_hMessageElement.m_boCenterAlignText);
                boRetVal = true;
            }
            return boRetVal;
        }



        private static bool addSimpleTypeElementDetails(CFWUElement f_hMessageElement,
            Dictionary<string, object> f_hCollection)
        {
            // Writes the three flags that every non-message element carries.
            // addValueTypeElementDetails and addListTypeElementDetails add more entries to the
            // same dictionary afterwards.
            bool boRetVal = false;
            if (null == f_hMessageElement)
            {
                boRetVal = false;
            }
            else
            {
                f_hCollection.Add(CFWUpdateStrings.FWU_HIDDEN_VALUE, f_hMessageElement.m_boHideValue);

                f_hCollection.Add(CFWUpdateStrings.FWU_UPDATE_VALUE, f_hMessageElement.m_boUpdateValue);

                f_hCollection.Add(CFWUpdateStrings.FWU_LOCKED_VALUE, f_hMessageElement.m_boLockValue);
                boRetVal = true;
            }
            return boRetVal;
        }



        private static bool addValueTypeElementDetails(CFWUElementWithValue f_hMessageElement,
            Dictionary<string, object> f_hCollection)
        {
            // This also runs for list elements, so a list element exposes m_hStrValue under
            // FWU_ELEMENT_DATA_VALUE in addition to its list.
            bool boRetVal = false;
            if (null == f_hMessageElement)
            {
                boRetVal = false;
            }
            else
            {

                f_hCollection.Add(CFWUpdateStrings.FWU_ELEMENT_DATA_VALUE,
                    f_hMessageElement.m_hStrValue);
                boRetVal = true;
            }
            return boRetVal;
        }


        private static bool addListTypeElementDetails(CFWUElementWithList f_hMessageElement,
            Dictionary<string, object> f_hCollection)
        {
            bool boRetVal = false;
            if (null == f_hMessageElement)
            {
                boRetVal = false;
            }
            else
            {
                // The list is stored as the element's m_hlstData field value under FWU_DATA_LIST.
                // A null element leaves the dictionary with only its flags and value.
                f_hCollection.Add(CFWUpdateStrings.FWU_DATA_LIST,
                    f_hMessageElement.m_hlstData);
                boRetVal = true;
            }
            return boRetVal;
        }
    }
}
