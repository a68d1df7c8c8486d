using System;
using System.Collections.Generic;
using RalteRia;

namespace ModiFwuWrapper
{
    /// <summary>Results of the MODI FWU DLL's calls.</summary>
    public enum FwuError_t
    {
        FWU_ERROR_OK, FWU_ERROR, FWU_ERROR_SIZE, FWU_ERROR_ABORTED, FWU_ERROR_NOT_STARTED, FWU_ERROR_NO_REPLY
    }

    /// <summary>Devices the MODI FWU DLL reports on; 255 is an unknown device.</summary>
    public enum FwuDeviceType_t
    {
        FWU_DEVICE_WCB, FWU_DEVICE_3i1, FWU_DEVICE_IFB, FWU_DEVICE_IFB_BL, FWU_DEVICE_IFB_CSR, FWU_DEVICE_IFB_CSR_IN_PC,
        FWU_DEVICE_UNKNOWN = 255
    }

    /// <summary>Events the MODI FWU DLL reports through its callback.</summary>
    public enum FwuEvent_t
    {
        FWU_EVENT_HEADSET_ON_CRADLE, FWU_EVENT_HEADSET_OFF_CRADLE, FWU_EVENT_UP_TO_DATE, FWU_EVENT_NO_FILES,
        FWU_EVENT_NO_MATCHING, FWU_EVENT_PENDING, FWU_EVENT_IN_PROGRESS, FWU_EVENT_DEVICE_ERROR_NO_DEVICE,
        FWU_EVENT_DEVICE_ERROR_NO_RESPONSE, FWU_EVENT_DEVICE_ERROR_UNKNOWN, FWU_EVENT_DEVICE_ERROR_NO_CAPABILITY,
        FWU_EVENT_DEVICE_ERROR_BLOCKED, FWU_EVENT_DEVICE_ERROR_CONF_ERROR, FWU_EVENT_DEVICE_BUILT_IN,
        FWU_EVENT_DEVICE_DISCONNECTED, FWU_EVENT_DEVICE_BOOTED, FWU_EVENT_DEVICE_SUCCESS, FWU_EVENT_DEVICE_ERROR_FAIL,
        FWU_EVENT_DFU_ERROR_SEQUENCE, FWU_EVENT_DFU_ERROR_CONNECTION, FWU_EVENT_DFU_ERROR_FILE_OPEN_FAILED,
        FWU_EVENT_DFU_ERROR_FILE_WRITE_FAILED, FWU_EVENT_DFU_ERROR_FILE_INVALID_FORMAT, FWU_EVENT_DFU_ERROR_FILE_CRC_INCORRECT,
        FWU_EVENT_DFU_ERROR_FILE_READ_FAILED, FWU_EVENT_DFU_ERROR_UPGRADE_FAILED, FWU_EVENT_DFU_ERROR_RESET_FAILED,
        FWU_EVENT_DFU_ERROR_OUT_OF_MEM, FWU_EVENT_DFU_ERROR_INVALID_PARAMETER, FWU_EVENT_DFU_ERROR_DRIVER_INTERFACE_FAILURE,
        FWU_EVENT_DFU_ERROR_START_FAILURE, FWU_EVENT_DFU_ERROR_BUSY, FWU_EVENT_DFU_ERROR_CLEAR_STATUS_FAILED,
        FWU_EVENT_DFU_ERROR_DEVICE_FIRMWARE, FWU_EVENT_DFU_ERROR_UNKNOWN, FWU_EVENT_DFU_ERROR_SESSION_END
    }

    /// <summary>Steps of a MODI update as the listener shows them.</summary>
    public enum EFWUSteps
    {
        FWU_STEP_SW_CLEAR_TEXT, FWU_STEP_SW_CHECKINGUP_TO_DATE, FWU_STEP_SW_UPDATE_AVAILABLE, FWU_STEP_SW_SUCESS
    }

    public partial class CModiFwuWrapper
    {
        /// <summary>
        /// Keeps the logger, the listener and its window, fills the lookup tables and hooks FwuEvent
        /// as the DLL's event callback.
        /// </summary>
        private CModiFwuWrapper(CLogManager f_hLogManager, Object f_hListener, int f_hWndListener)
        {
            m_hLogManager = f_hLogManager;
            writeToLog("ModiFwuWrapper::CModiFwuWrapper::CModiFwuWrapper", "Start");
            m_hListener = f_hListener as IMODIFWUDLLEventListener;
            m_hWndAdapterListener = new IntPtr(f_hWndListener);
            m_DictModiFwuErrorType = new Dictionary<uint, string>();
            initializeMODIdictionaries();
            getModiFwuErrorType(m_DictModiFwuErrorType);
            m_eRetVal = FwuError_t.FWU_ERROR_NOT_STARTED;
            m_pModifwuDllFwuEvent = new ModiFwuDllFwuEvent(FwuEvent);
            writeToLog("ModiFwuWrapper::CModiFwuWrapper::CModiFwuWrapper", "End");
        }

        /// <summary>
        /// Unhooks the DLL's event callback.
        /// </summary>
        private void destroyMODIFWUDLL()
        {
            writeToLog("ModiFwuWrapper::CModiFwuWrapper::destroyMODIFWUDLL", " ");
            m_pModifwuDllFwuEvent = null;
        }
    }
}
