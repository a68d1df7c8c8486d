/*
 * Turns status callbacks from a firmware-update library into calls on a listener, through one
 * shared instance that getInstance creates on first use. initializeMODIdictionaries must fill the
 * event-text table before FwuEvent runs; with an empty table every event maps to "Unknown".
 * FwuEvent maps each library event to a higher-level event and a step number. It forwards rising
 * progress percentages at once and uses the static last-event text to suppress repeated
 * notifications. releaseAllResources resets the flags, stored percentage and return value, then
 * calls destroyMODIFWUDLL; Dispose goes through it and also clears the singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalteRia;


/// <summary>
/// Implemented by whatever receives update status. FwuEvent calls handleMODIFWUDLLEvents with the
/// translated event, a step number and a percentage, and calls manageRunningProgBarInFWUDisp(false)
/// on the first in-progress event whose param is 0 or 1.
/// </summary>
public interface IMODIFWUDLLEventListener
{
    void handleMODIFWUDLLEvents(NorreTro.FWUEvents f_eFWUEvents, int f_nCurrentStepNum, uint f_unPercentComplete);
    /// <summary>
    /// Only ever called with false in this class, from the in-progress branch of FwuEvent.
    /// </summary>
    void manageRunningProgBarInFWUDisp(bool f_boDispRunningProgBar);
}

namespace ModiFwuWrapper
{
   public partial class CModiFwuWrapper : IDisposable
    {       
        
       //MODI DEVICE UPDATE START EVENT STATUS
       public bool m_boModiDeviceUpdateStartInitiated;
       //EVENT SEND TO CORE STATUS
       public bool m_boEventSendToCoreStatus;
       //ERROR IN LOADING MODI DLL STATUS
       public bool m_boErrorInLoadingModiDll;
       //MODI DEVICE PATH
       public bool bo_mModiDevicePath;
       //Modi Function Call Ret value
       public FwuError_t m_eRetVal;
       //Storing Modi Fwu Dll Ret Values
       public Dictionary<uint, string> m_DictModiFwuErrorType;

       //objects of enums and Dictionaries
       public delegate void ModiFwuDllFwuEvent(FwuDeviceType_t id, FwuEvent_t @event, int param);
       //modifwu dll eveent hooking for getting status updates
       public ModiFwuDllFwuEvent m_pModifwuDllFwuEvent;

       //Event from modi dll to string converter 
       Dictionary<int, string> m_eventDict = new Dictionary<int, string>();
       /// <summary>
       /// Filled with device-type names by initializeMODIdictionaries; key 255 is added as a
       /// literal rather than through the enum.
       /// </summary>
       Dictionary<int, string> m_deviceDict = new Dictionary<int, string>();

       //Singleton instance of this class
       private static CModiFwuWrapper ms_hActiveInstance = null;

       //Listenor
       IMODIFWUDLLEventListener m_hListener;       
       //Logger Manager
       CLogManager m_hLogManager;

       //MODI Event listener hanlder ptr and Hwnd
       unsafe IntPtr m_hWndAdapterListener;

       /// <summary>
       /// Holds the param of the last event received, whatever its type. The in-progress branch
       /// compares against it so that only a rising percentage is forwarded at once.
       /// releaseAllResources sets it back to 0.
       /// </summary>
       int m_nPercentagecomplete = 0;
       /// <summary>
       /// Static, so it is shared by every instance and survives destroyInstance. FwuEvent compares
       /// new event text against it to avoid logging and forwarding the same status twice in a row.
       /// It starts null, and releaseAllResources only overwrites it when it is already non-null.
       /// </summary>
       static string m_StrLastModiEventReceived;           

       #region Implementaion of IDisposable
       //Dispose Method
       protected virtual void Dispose(bool disposing)
       {
           // Both branches end in releaseAllResources; only the disposing branch also clears the
           // singleton reference.
           if (disposing)
           {
               //To Release Managed resources
               destroyInstance();
           }
           else
           {
               //To release Unmanaged Resource              
               finalizeInstance();
           }
       }

       // Dispose() calls Dispose(true)
       public void Dispose()
       {
           Dispose(true);
           // Resources were just released, so a later finalizer pass has nothing left to do.
           GC.SuppressFinalize(this);
       }
       #endregion

       #region "Public Methods "

       //Get Instance of this class
       public unsafe static CModiFwuWrapper getInstance(CLogManager f_hLogManager, Object f_hListener, int f_hWndListener)
       {
           // Lazy creation: once an instance exists, the logger, listener and window handle passed
           // on later calls are ignored.
           if (null == ms_hActiveInstance)
           {
               ms_hActiveInstance = new CModiFwuWrapper(f_hLogManager, f_hListener, f_hWndListener);
           }

           return ms_hActiveInstance;
       }

       //Release All Resource
       public void releaseAllResources()              //1
       {
           Exception exp = null;
           writeToLog("ModiFwuWrapper::CModiFwuWrapper::releaseAllResources", "Start");

           try
           {
               // Each check resets a value only when it differs from its default, so the result is
               // the same as assigning the default unconditionally.
               if (true == bo_mModiDevicePath)
               {
                   bo_mModiDevicePath = false;
               }

               if (true == m_boErrorInLoadingModiDll)
               {
                   m_boErrorInLoadingModiDll = false;
               }

               if (true == m_boEventSendToCoreStatus)
               {
                   m_boEventSendToCoreStatus = false;
               }

               if (0 < m_nPercentagecomplete)
               {
                   m_nPercentagecomplete = 0;
               }

               //Reset the modi event received flag to default. This will ensure that the event to modi listener is fired atleast once if modi update is initiated and not succeded. Defect #Omaps00214989
               if (null != m_StrLastModiEventReceived)
               {
                   // The placeholder matches no text in m_eventDict and is not "Unknown", so the
                   // next event of any kind compares as different and is forwarded.
                   m_StrLastModiEventReceived = "First Event from D3.0 device is Received"; //Not assigned to NULL as it is a ststic variable
               }

               // Only a success code is turned into NOT_STARTED; any other error code is kept as
               // it is across the release.
               if (FwuError_t.FWU_ERROR_OK == m_eRetVal)
               {
                   m_eRetVal = FwuError_t.FWU_ERROR_NOT_STARTED; //default assignment to return value 
               }
           // Runs after the state reset. An exception from it, or from any step above, is logged
           // and not rethrown, so Dispose does not fail here.
           destroyMODIFWUDLL();
           }
           catch (Exception e)
           {
               exp = e;
               writeToLog("ModiFwuWrapper::CModiFwuWrapper::releaseAllResources : Exception ", exp.Message);
           }
           writeToLog("ModiFwuWrapper::CModiFwuWrapper::releaseAllResources", "End");
       }

       //Initialize Modi wrapper dicionaries
       public void initializeMODIdictionaries()              //2
       {
           // Cleared before refilling so that repeated calls do not throw on duplicate keys. Add
           // throws if two enum members share the same integer value.
           lock (m_eventDict)
           {
               m_eventDict.Clear();
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_HEADSET_ON_CRADLE), "Headset on cradle");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_HEADSET_OFF_CRADLE), "Headset off cradle");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_UP_TO_DATE), "Up to date");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_NO_FILES), "No files found");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_NO_MATCHING), "No files matching");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_PENDING), "Update pending");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_IN_PROGRESS), "Device firmware upgrade in progress");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DEVICE_ERROR_NO_DEVICE), "No device");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DEVICE_ERROR_NO_RESPONSE), "No response");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DEVICE_ERROR_UNKNOWN), "Unknown");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DEVICE_ERROR_NO_CAPABILITY), "No capability");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DEVICE_ERROR_BLOCKED), "Blocked");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DEVICE_ERROR_CONF_ERROR), "Configuration error");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DEVICE_BUILT_IN), "Device connected");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DEVICE_DISCONNECTED), "Device disconnected");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DEVICE_BOOTED), "Device booting");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DEVICE_SUCCESS), "Device firmware update success");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DEVICE_ERROR_FAIL), "Device firmware update failed");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_SEQUENCE), "DFU_ERROR_SEQUENCE");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_CONNECTION), "DFU_ERROR_CONNECTION");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_FILE_OPEN_FAILED), "ERROR_FILE_OPEN_FAILED");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_FILE_WRITE_FAILED), "DFU_ERROR_FILE_WRITE_FAILED");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_FILE_INVALID_FORMAT), "DFU_ERROR_FILE_INVALID_FORMAT");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_FILE_CRC_INCORRECT), "DFU_ERROR_FILE_CRC_INCORRECT");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_FILE_READ_FAILED), "DFU_ERROR_FILE_READ_FAILED");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_UPGRADE_FAILED), "DFU_ERROR_UPGRADE_FAILED");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_RESET_FAILED), "DFU_ERROR_RESET_FAILED");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_OUT_OF_MEM), "DFU_ERROR_OUT_OF_MEM");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_INVALID_PARAMETER), "DFU_ERROR_INVALID_PARAMETER");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_DRIVER_INTERFACE_FAILURE), "DFU_ERROR_DRIVER_INTERFACE_FAILURE");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_START_FAILURE), "DFU_ERROR_OPERATION_FAILED_TO_START");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_BUSY), "DFU_ERROR_BUSY");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_CLEAR_STATUS_FAILED), "DFU_ERROR_CLEAR_STATUS_FAILED");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_DEVICE_FIRMWARE), "DFU_ERROR_DEVICE_FIRMWARE");
               m_eventDict.Add((int)(FwuEvent_t.FWU_EVENT_DFU_ERROR_UNKNOWN), "DFU_ERROR_UNKNOWN");
           }

           lock (m_deviceDict)
           {
               m_deviceDict.Clear();

               m_deviceDict.Add((int)(FwuDeviceType_t.FWU_DEVICE_WCB), "FWU_DEVICE_WCB");
               m_deviceDict.Add((int)(FwuDeviceType_t.FWU_DEVICE_3i1), "FWU_DEVICE_3i1");
               m_deviceDict.Add((int)(FwuDeviceType_t.FWU_DEVICE_IFB), "FWU_DEVICE_IFB");
               m_deviceDict.Add((int)(FwuDeviceType_t.FWU_DEVICE_IFB_BL), "FWU_DEVICE_IFB_BL");
               m_deviceDict.Add((int)(FwuDeviceType_t.FWU_DEVICE_IFB_CSR), "FWU_DEVICE_IFB_CSR");
               m_deviceDict.Add((int)(FwuDeviceType_t.FWU_DEVICE_IFB_CSR_IN_PC), "FWU_DEVICE_IFB_CSR_IN_PC");
               m_deviceDict.Add(255, "FWU_DEVICE_UNKNOWN");
           }
       }
       
       //Get the Modi Fwu Error Type
       public void getModiFwuErrorType(Dictionary<uint,string> f_DictDeviceDfuType)   //3
       {
           // Refills the instance table with the names of six FwuError_t values, keyed by their
           // unsigned codes, under a lock on the table itself.
           lock (m_DictModiFwuErrorType)
           {
               m_DictModiFwuErrorType.Clear();
               m_DictModiFwuErrorType.Add((uint)FwuError_t.FWU_ERROR_OK, "FWU_ERROR_OK");
               m_DictModiFwuErrorType.Add((uint)(FwuError_t.FWU_ERROR), "FWU_ERROR");
               m_DictModiFwuErrorType.Add((uint)(FwuError_t.FWU_ERROR_SIZE), "FWU_ERROR_SIZE");
               m_DictModiFwuErrorType.Add((uint)(FwuError_t.FWU_ERROR_ABORTED), "FWU_ERROR_ABORTED");
               m_DictModiFwuErrorType.Add((uint)(FwuError_t.FWU_ERROR_NOT_STARTED), "FWU_ERROR_NOT_STARTED");
               m_DictModiFwuErrorType.Add((uint)(FwuError_t.FWU_ERROR_NO_REPLY), "FWU_ERROR_NO_REPLY");
           }
       }

        //MODIFwuDll even handling function
       public void FwuEvent(FwuDeviceType_t id, FwuEvent_t @event, int param)                                    //4
       {          

           // Start and End are logged only for particular events: Start for unknown-error or
           // disconnect, End for success or session end.
           if (FwuEvent_t.FWU_EVENT_DEVICE_ERROR_UNKNOWN == @event || FwuEvent_t.FWU_EVENT_DEVICE_DISCONNECTED == @event)
           {
               writeToLog("ModiFwuWrapper::CModiFwuWrapper::FwuEvent", "Start");
           }

           //Event code to clear text
           FwuEvent_t           eMODIfwuEventValue = @event;
           // An unmapped code falls back to "Unknown", the same text stored for
           // DEVICE_ERROR_UNKNOWN. The duplicate check below therefore treats those two cases as
           // the same status.
           string              hEventString = m_eventDict.ContainsKey((int)eMODIfwuEventValue) ? m_eventDict[(int)eMODIfwuEventValue] : "Unknown";

           if (m_StrLastModiEventReceived != hEventString)
           {
               writeToLog("ModiFwuWrapper::CModiFwuWrapper::FwuEvent", "Event received from ModiFwuDll : " + hEventString);
           }

           // Defaults used by the default case: an unhandled event is reported as NOT_STARTED with
           // step 0.
           int FWUStepNum = 0;
           NorreTro.FWUEvents eFWUEvent = NorreTro.FWUEvents.EVENT_FWU_NOT_STARTED;

          
           switch (@event)
           {
               case FwuEvent_t.FWU_EVENT_UP_TO_DATE:
                   eFWUEvent = NorreTro.FWUEvents.EVENT_FWU_COMPLETED;
                   FWUStepNum = (int)EFWUSteps.FWU_STEP_SW_SUCESS;
                   m_boEventSendToCoreStatus = false;
                   break;

               case FwuEvent_t.FWU_EVENT_IN_PROGRESS:
               {
                     
                    // A param of 0 or 1 on the first in-progress event after a different status
                    // turns the running progress bar off. Later in-progress events have the same
                    // text and skip this.
                    if (0 == param || 1 == param) //Defect #Omaps00215907 - Start download when show pop up is clicked or when D3.0 device is detected automatically
                    {
                        if (m_StrLastModiEventReceived != hEventString)
                        { 
                             
                            m_hListener.manageRunningProgBarInFWUDisp(false); //Bug OMAPS00199828 - Disable the running progress bar until the first update status is recieved 
                        }

                    }

                   eFWUEvent = NorreTro.FWUEvents.EVENT_FWU_VERIFICATION_COMPLETED;//OMAPS00241422

                   FWUStepNum = (int)EFWUSteps.FWU_STEP_SW_UPDATE_AVAILABLE;

                   // Worked case: stored 40, event param 55, so 55 is forwarded here and the flag
                   // is set, which skips the forward at the end. The same event again with 55
                   // clears the flag, but its text equals the last text, so nothing is sent.
                   if (param > m_nPercentagecomplete)
                   {
                       writeToLog("ModiFwuWrapper::CModiFwuWrapper::FwuEvent", "Modi " + hEventString + " : " + param + " % completed");
                       m_boEventSendToCoreStatus = true; //Sending only percentage and not the status  

                       m_hListener.handleMODIFWUDLLEvents(eFWUEvent, FWUStepNum, (uint)param);
                   }
                   else
                   {
                       // With the flag false the final forward can still fire. For example, after
                       // "Device booting", an in-progress event with param 0 is not greater than
                       // the stored 0, yet its new text makes it go out at the end with 0%.
                       m_boEventSendToCoreStatus = false;
                   }
                   break;
               }

               case FwuEvent_t.FWU_EVENT_DEVICE_ERROR_UNKNOWN:
               {
                   eFWUEvent = NorreTro.FWUEvents.EVENT_FWU_NOT_STARTED;
                   FWUStepNum = (int)EFWUSteps.FWU_STEP_SW_CLEAR_TEXT;
                   m_boEventSendToCoreStatus = false;
               }break;

               case FwuEvent_t.FWU_EVENT_DEVICE_BOOTED:
               {
                   eFWUEvent = NorreTro.FWUEvents.EVENT_FWU_PROGRESS;
                   FWUStepNum = (int)EFWUSteps.FWU_STEP_SW_CHECKINGUP_TO_DATE;
                   m_boEventSendToCoreStatus = false;
               }break;

               case FwuEvent_t.FWU_EVENT_DEVICE_SUCCESS:
               {
                   eFWUEvent = NorreTro.FWUEvents.EVENT_FWU_COMPLETED;
                   FWUStepNum = (int)EFWUSteps.FWU_STEP_SW_SUCESS;
                   m_boEventSendToCoreStatus = false;
                   // A successful update resets the stored return value to the not-started state,
                   // the same state releaseAllResources leaves.
                   m_eRetVal = FwuError_t.FWU_ERROR_NOT_STARTED;
                   break;
               }

               case FwuEvent_t.FWU_EVENT_DEVICE_ERROR_FAIL:
               {
                   eFWUEvent = NorreTro.FWUEvents.EVENT_FWU_ERROR;
                   FWUStepNum = (int)EFWUSteps.FWU_STEP_SW_CLEAR_TEXT;
                   m_boEventSendToCoreStatus = false;
               }break;

               //Start of modi errors
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_SEQUENCE:
               // Every DFU error code falls through to one handler: an error event with the
               // clear-text step.
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_CONNECTION:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_FILE_OPEN_FAILED:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_FILE_WRITE_FAILED:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_FILE_INVALID_FORMAT:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_FILE_CRC_INCORRECT:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_FILE_READ_FAILED:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_UPGRADE_FAILED:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_RESET_FAILED:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_OUT_OF_MEM:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_INVALID_PARAMETER:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_DRIVER_INTERFACE_FAILURE:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_START_FAILURE:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_BUSY:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_CLEAR_STATUS_FAILED:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_DEVICE_FIRMWARE:
               case FwuEvent_t.FWU_EVENT_DFU_ERROR_UNKNOWN:
               {
                   eFWUEvent = NorreTro.FWUEvents.EVENT_FWU_ERROR;
                   m_boEventSendToCoreStatus = false;
                   FWUStepNum = (int)EFWUSteps.FWU_STEP_SW_CLEAR_TEXT;
               }break;
               //End of modi errors

               default:
               {
                   // Reached by event texts that have no case here, such as headset on or off
                   // cradle, no files, no matching files, pending or no device. These still reach
                   // the listener as NOT_STARTED, step 0, whenever their text changes.
                   writeToLog("ModiFwuWrapper::CModiFwuWrapper::FwuEvent", "Default switch case with event : " + hEventString);
                   m_boEventSendToCoreStatus = false;
               }break;
           }
           // Overwritten for every event type, so a later in-progress event is compared against
           // the param of whatever event came just before it.
           m_nPercentagecomplete = param;    
           //Storing this value in the message handler

           //Update the status message only if it is different from the previous one
           //Defect Repro - Flash a modi device with required updates missing. Clear the FWU session for commom resource folders
           //                Try flashing the D3.0 device again, we receive Event msg which asks to proceed directly for firmware download 
           //                This means that MODI v3 headset is not Up to date. Then within 15 sec we receive FWU_EVENT_NO_FILES.
           //                First “u310VVxLDOS_3_03_20-3.5.bin is not newer than device firmware verion” is sent to CORE
           //                Then CORE will send “no matching images found for selection”
           //Fixed OMAPS00197914

           if (!m_boEventSendToCoreStatus && (m_StrLastModiEventReceived != hEventString))
           {
               // Sends the translated status unless the in-progress branch already sent a
               // percentage for this event, and only when the text differs from the previous
               // event's.
               m_hListener.handleMODIFWUDLLEvents(eFWUEvent, FWUStepNum, (uint)m_nPercentagecomplete);
           }

           // Updated only after both comparisons above, so they saw the previous event's text.
           m_StrLastModiEventReceived = hEventString;

           // SESSION_END has no entry in m_eventDict, so its text was "Unknown" in the checks
           // above.
           if (FwuEvent_t.FWU_EVENT_DEVICE_SUCCESS == @event || FwuEvent_t.FWU_EVENT_DFU_ERROR_SESSION_END == @event)
           {
               writeToLog("ModiFwuWrapper::CModiFwuWrapper::FwuEvent", "End");
           }

       }

       #endregion

       #region "Private Methods"
       //Releases the resources and clears the singleton instance
       private void destroyInstance()
       {          
           // Resources are released first; the shared reference is then cleared so that the next
           // getInstance builds a new instance.
           finalizeInstance();
           ms_hActiveInstance = null;
       }

       //Releases the resources
       private void finalizeInstance()
       {
           releaseAllResources();
       }

       private void writeToLog(string f_hStrFuncnName, string f_hStrMessage)
       {
           // With no logger, messages are dropped. A message is written when either the function
           // name or the text is non-empty.
           if (null != m_hLogManager)
           {
               if (!string.IsNullOrEmpty(f_hStrFuncnName) || !string.IsNullOrEmpty(f_hStrMessage))
               {
                   m_hLogManager.writeLog(LogTypes.LOG_INFO, string.Format("{0}: {1}", f_hStrFuncnName, f_hStrMessage));
               }
           }
       }
       #endregion
   }
}
