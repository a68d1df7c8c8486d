using System;
using System.Collections.Generic;

namespace LorneDex
{
    /// <summary>       IUpdatableComponentEventListener interface.   
    /// This interface provides methos to accept the instance of Hook class.
    /// </summary>
    public interface IUpdatableComponentEventListener
    {
        /// <summary>
        /// Update thiscomponent
        /// This function will update the components like application and display
        /// </summary>
        /// <param name="f_boIsHeadset"></param>
        /// <param name="f_hStrComponentName"></param>
        /// <param name="f_hStrComponentPath"></param>
        void updateThisComponent(bool f_boIsHeadset, string f_hStrComponentName,
                                         string f_hStrComponentPath);

        /// <summary>
        /// Mark this headset for upgrade
        /// This function will update components state in mark or unmark form 
        /// </summary>
        /// <param name="f_bochkBoxval"></param>
        /// <param name="f_hStrComponentName"></param>
        /// <param name="f_hStrComponentPath"></param>
        /// <returns></returns>
        bool markThisHeadsetForUpgrade(bool f_bochkBoxval, string f_hStrComponentName,
                                              string f_hStrComponentPath);

        /// <summary>
        /// Display Release note
        /// This will display the Release note for the current release 
        /// </summary>
        /// <param name="f_hStrReleaseNoteFile"></param>
        /// <param name="f_hStrUSBPath"></param>
        void displayReleaseNote(string f_hStrReleaseNoteFile, string f_hStrUSBPath);

        /// <summary>
        /// is Device Already Present In List
        /// This methods indicates that Device is already present or not
        /// </summary>
        /// <param name="f_hStrComponentPath"></param>
        /// <returns></returns>
        bool isDeviceAlreadyPresentInList(string f_hStrComponentPath);

        /// <summary>
        /// Change Headset Name
        /// This method will change the name of Headset
        /// </summary>
        /// <param name="f_boChangeHeadsetName"></param>
        /// <param name="f_hStrChangedHeadsetName"></param>
        void changeHeadsetName(bool f_boChangeHeadsetName, string f_hStrChangedHeadsetName);

        /// <summary>
        /// Update HeadsetImage File
        /// This will update the image of Headset
        /// </summary>
        /// <param name="m_hStrHSModel"></param>
        void updateHSImageFile(string m_hStrHSModel);

        /// <summary>
        /// Show Warning Message For Aplication Upgrade
        /// This method wil display the warning message for application upgrade
        /// </summary>
        bool showWarningMessageForAplicationUpgrade();

        /// <summary>
        /// Enable Or Disable Check Boxes Of Headset For Application Upgrade        
        /// </summary>
        /// <param name="f_boEnableStatus"></param>
        void enableOrDisableCheckboxesOfHeadsetForApplicationUpgrade(bool f_boEnableStatus);

        /// <summary>
        /// Enable Or Disable Update Selected Button
        /// This method will enable the Update selected button
        /// </summary>
        /// <param name="f_boButtonStatus"></param>
        void enableOrDisableUpdateSelectedButton(bool f_boButtonStatus);

        /// <summary>
        /// Are Headsets Marked For Upgrade
        /// This method will confirm weather any headset is marked for the upgrade
        /// </summary>
        /// <returns></returns>
        bool areHeadsetsMarkedForUpgrade();

        /// <summary>
        /// Set Application Selected For Upgrade Boolean
        /// </summary>
        /// <param name="f_boStatus"></param>
        void setApplicationSelectedForUpgradeBoolean(bool f_boStatus);

        /// <summary>
        /// Is SDF Upgrade Selected For Upgrade
        /// </summary>
        /// <returns></returns>
        bool isSDFUSelectedForUpgrade();

        /// <summary>
        /// Mark this Device for FU
        /// </summary>
        /// <param name="f_hStrComponentPath"></param>
        void MarkThisDeviceForFU(String f_hStrComponentPath);
    }
}
