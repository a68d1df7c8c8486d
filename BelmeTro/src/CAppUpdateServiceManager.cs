#region Using Directives
using System;

using System.Diagnostics;

using System.ServiceProcess;

using System.Runtime.InteropServices;

using RalteRia;

// Mono's ServiceController cannot query or control a service: the stand-in SCM (stubs/scm) does.
using ServiceController = ScmStandIn.CServiceController;

#endregion Using Directives /////////////////////////////////////////////////
//******************************************************

// CAppUpdateServiceManager Class

//******************************************************
internal class CAppUpdateServiceManager : IDisposable
{
    #region Member Variables
    ////////////////////////////////////////////////////////////

    //
    // log manager for logging.
    //

    private CLogManager m_hLogManager;

    //
    // service name
    //

    private string m_hStrServiceName;

    //
    // store whether service is running or throws error
    //

    private bool m_boErrorInServiceAccess;

    //
    // service conntroller
    //

    private ServiceController m_hServiceController;

    //
    // indicates whether to log events or not
    //

    private bool m_boLogEvents;

    //
    // event logs
    //

    private EventLog m_hServiceEventLogs;

    //
    // Event log source name
    //

    private string m_hServiceEventLogSourceName;

    //
    // Event log name
    //

    private string m_hServiceEventLogName;

    #endregion Member Variables /////////////////////////////////////////////

    //
    // Custom commands of the update service (its ELorneDexeCommands)
    //

    public static class ServiceCommand
    {
        public const int SERVICE_COMMAND_UPDATE_DOWNLOAD_SUCCESSFUL = 141;
        public const int SERVICE_COMMAND_CHECK_AND_INSTALL_MSVC = 144;
        // no ELorneDexeCommands member: the service logs it and does nothing
        public const int SERVICE_COMMAND_STOP_OTHER_SDFU = 150;
    }

    //
    // Constructor.
    //

    public CAppUpdateServiceManager(string f_hStrServiceName, CLogManager f_hLogManager)
    {
        m_hLogManager = f_hLogManager;
        m_hStrServiceName = f_hStrServiceName;
        m_hServiceController = new ServiceController(m_hStrServiceName);
    }

    #region Member Functions

    //
    // Destructor.
    //

    private void cleanUp()
    {
        //if we have not closed yet, lets close properly.
        freeAllResources();
    }

    //
    // Free all resources used by CAppUpdateServiceManager
    //

    public void freeAllResources()
    {
        // The field is not cleared after Close, so a second call to freeAllResources or Dispose
        // reaches Close on the same controller again.
        if (null != m_hServiceController)
        {
            m_hServiceController.Close();
        }
    }

    /////////////////////////////////////////////////////////////////////////
    // checkServiceStatus member function

    public void checkServiceStatus()
    {
        // Holds the caught exception only to build the log text below; it is never rethrown, so
        // the caller cannot tell a failed start or resume from success.
        Exception hException = null;

        //
        // Function entry messatge
        //

        writeToLog("CAppUpdateServiceManager::checkServiceStatus", "Start");

        // The "Start" entry is already logged at this point, so this early return leaves a "Start"
        // in the log with no matching "End".
        if (true == m_boErrorInServiceAccess)
        {
            return;
        }

        ////////////////////////////////////////////////////////////////
        // Start the service if the service has not been started.
        //

        try
        {
            //
            // Log progress message
            //

            writeToLog("CAppUpdateServiceManager::checkServiceStatus"
                , "Checking the service status");

            //
            // if the service status is stopped or stopspending then only start
            // the service
            //

            if (ServiceControllerStatus.Stopped == m_hServiceController.Status
                || ServiceControllerStatus.StopPending
                == m_hServiceController.Status)
            {
                //
                // Log progress message
                //

                writeToLog("CAppUpdateServiceManager::checkServiceStatus"
                    , "Service status is not running hence starting it.");

                // Start only sends the start request and does not wait, so the service may still
                // be StartPending when this method returns. If the service rejects the request,
                // for example because a stop is still in progress, the exception goes to the catch
                // below.
                m_hServiceController.Start();
            }
            else if (ServiceControllerStatus.Paused
                == m_hServiceController.Status
                || ServiceControllerStatus.PausePending
                == m_hServiceController.Status)
            {
                //
                // Log progress message
                //

                writeToLog("CAppUpdateServiceManager::checkServiceStatus"
                    , "Service status is paused hence resuming it.");

                // PausePending is resumed the same way as Paused. Running, StartPending and
                // ContinuePending match neither branch and are left as they are.
                m_hServiceController.Continue();
            }
        }
        catch (Exception hExcept)
        {
            hException = hExcept;

            // Errors are logged and swallowed so the caller always continues. The spaces inside
            // the literal become part of the logged message.
            writeToLog("CAppUpdateServiceManager::checkServiceStatus"
                , "Error occured while checking for the service                       "
                    + "status and the error message is " + hException.Message);
        }

        //
        // Exit log message
        //

        writeToLog("CAppUpdateServiceManager::checkServiceStatus", "End");
    }

    /////////////////////////////////////////////////////////////////////////
    // executeCommand member function

    [return: MarshalAs(UnmanagedType.U1)]
    public bool executeCommand(int f_nServiceCommand)
    {
        // The result is marshalled as a one-byte bool (U1) for interop callers. Both branches
        // below set it before the return.
        bool boReturn;

        if (true == m_boErrorInServiceAccess)
        {
            // Failed service access returns the same false as a service that is not running, so
            // callers cannot tell the two cases apart.
            return false;
        }

        // Status is the value cached by the controller at its last refresh, so it is refreshed
        // here before it is read.
        m_hServiceController.Refresh();
        if (ServiceControllerStatus.Running == m_hServiceController.Status)
        {
            //
            // execute the command
            //

            m_hServiceController.ExecuteCommand(f_nServiceCommand);

            // True means only that the command was sent. ExecuteCommand does not wait for the
            // service to handle it, and Windows accepts custom command codes only from 128 to 255.
            // Any exception from ExecuteCommand is not caught here and reaches the caller.
            boReturn = true;
        }
        else
        {
            boReturn = false;
        }

        return boReturn;
    }

    /////////////////////////////////////////////////////////////////////////
    // writeToEventLog member function

    public void writeToEventLog(string f_hStrMsg)
    {
        //
        // Event log
        //

        EventLog hEventLog = null;

        //
        // Variable to compose the message
        //

        string hStrMessage = null;

        //
        // Check whether event logging is enabled or not
        //

        if (false == m_boLogEvents)
        {
            // Returns before an EventLog is created, so nothing is written when event logging is
            // off.
            return;
        }

        //
        // Get the event log
        //

        hEventLog = new EventLog(m_hServiceEventLogName);

        //
        // Compose the message
        //

        hStrMessage =
            System.DateTime.Now.ToShortDateString() + " "
            + System.DateTime.Now.ToLongTimeString()
            + " : " + f_hStrMsg;

        //
        // Set the source of the message.
        //

        hEventLog.Source = m_hServiceEventLogName;

        //
        // Log the message. The type MSG.
        //

        hEventLog.WriteEntry(hStrMessage, EventLogEntryType.Information);
    }

    /////////////////////////////////////////////////////////////////////////
    // writeToLog member function

    public void writeToLog(string f_hStrSource, string f_hMessage)
    {
        //
        // Check whether the logging context is available or not
        //

        string hStrMessage;

        if (null == m_hLogManager)
        {
            // Without a log manager, messages are silently dropped rather than raising an error.
            return;
        }

        //
        // Build the trace message.
        //

        hStrMessage = string.Format("{0} {1}", f_hStrSource, f_hMessage);

        // Every message, errors included, is written as LOG_TYPES_INFO_TO_USER. Example: source
        // "CAppUpdateServiceManager::checkServiceStatus" with message "End" is logged as
        // "CAppUpdateServiceManager::checkServiceStatus End".
        m_hLogManager.writeLog(LogTypes.LOG_TYPES_INFO_TO_USER, hStrMessage);
    }

    #endregion Member Functions /////////////////////////////////////////////

    /////////////////////////////////////////////////////////////////////////
    // IDisposable interface implementation

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool f_boDisposing)
    {
        if (f_boDisposing)
        {
            // Cleanup runs only on the disposing path. The class has no finalizer, so the false
            // path does nothing.
            cleanUp();
        }
    }

    /////////////////////////////////////////////////////////////////////////
    // IDisposable interface implementation

    public void Dispose()
    {
        Dispose(true);
        // Kept so that subclasses overriding the virtual Dispose(bool) follow the standard
        // pattern.
        GC.SuppressFinalize(this);
    }
}
