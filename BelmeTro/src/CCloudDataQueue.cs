// File: CCloudDataQueue.cs
//

using System;

using System.Collections;

using System.Collections.Generic;

using System.Runtime.InteropServices;

using Microsoft.WindowsAzure.Storage.Auth;

using Microsoft.WindowsAzure.Storage.Blob;

using Microsoft.WindowsAzure.Storage.RetryPolicies;

using Microsoft.WindowsAzure.Storage;

using Microsoft.WindowsAzure.Storage.Table;

using RalteRia;

/// <summary>
/// Keeps Azure table entities waiting for upload in first-in, first-out order. Each CloudTable is
/// kept twice: the Queue holds it as the order key and the Dictionary maps it to its entity.
/// enqueue fills both, and dequeue empties both in turn. Each step of enqueue is logged through the
/// CLogManager, which cleanUp also disposes.
/// </summary>
public class CCloudDataQueue : IDisposable
{
    public Queue m_hCloudLoggingQueue; 

    /// <summary>
    /// Keys are unique, so a table still waiting cannot be queued again until dequeue has removed
    /// it.
    /// </summary>
    public Dictionary<CloudTable, DynamicTableEntity> m_hDictKeyValue;

    /// <summary>
    /// Counts successful enqueue calls; cleanUp puts it back to zero.
    /// </summary>
    public int m_iCount;

    public CLogManager m_hLogManager;

    public CCloudDataQueue(CLogManager f_hLogManager)
    {
        m_hLogManager = f_hLogManager;

        m_iCount = 0;

        m_hCloudLoggingQueue = new Queue();

        m_hDictKeyValue = new System.Collections.Generic.Dictionary<CloudTable, DynamicTableEntity>();
    }

    /// <summary>
    /// Queue and Dictionary do not implement IDisposable, so those casts give null and the fields
    /// are only cleared. The log manager is disposed when it supports it, so the caller's manager
    /// is unusable afterwards.
    /// </summary>
    private void cleanUp()
    {
        if (null != m_hCloudLoggingQueue)
        {
            IDisposable hCloudLoggingQueue
              = m_hCloudLoggingQueue as IDisposable;
            if (null != hCloudLoggingQueue)
            {
                hCloudLoggingQueue.Dispose();
            }
            m_hCloudLoggingQueue = null;
        }

        if (null != m_hDictKeyValue)
        {
            IDisposable hDictKeyValue
              = m_hDictKeyValue as IDisposable;
            if (null != hDictKeyValue)
            {
                hDictKeyValue.Dispose();
            }
            m_hDictKeyValue = null;
        }

        if (null != m_hLogManager)
        {
            IDisposable hLogManager
              = m_hLogManager as IDisposable;
            if (null != hLogManager)
            {
                hLogManager.Dispose();
            }
            m_hLogManager = null;
        }

        m_iCount = 0;
    }

    public void enqueue(CloudTable f_hKey, DynamicTableEntity f_hValue)
    {
        Exception hExcept = null;
        if (null != m_hLogManager)
        {
            m_hLogManager.writeLog(
                LogTypes.LOG_TYPES_INFO_TO_USER,
                "CCloudDataQueue::enqueue Start");
        }
        try
        {
            // Add runs before Enqueue so that a duplicate or null key throws before the queue or
            // count changes; the error is only logged. After cleanUp the null dictionary also
            // throws here, so enqueue does nothing.
            m_hDictKeyValue.Add(f_hKey, f_hValue); //fills

            m_hCloudLoggingQueue.Enqueue(f_hKey); //adds objects to the end of the queue

            m_iCount = m_iCount + 1;

        }
        catch (Exception f_hException)
        {
            hExcept = f_hException;
            if (null != m_hLogManager)
            {
                m_hLogManager.writeLog(
                    LogTypes.LOG_TYPES_INFO_TO_USER,
                    "CCloudDataQueue::enqueue Exception: " +
                        hExcept.Message);
            }
        }
        if (null != m_hLogManager)
        {
            m_hLogManager.writeLog(
                LogTypes.LOG_TYPES_INFO_TO_USER,
                "CCloudDataQueue::enqueue End");
        }
    }

    /// <summary>
    /// Takes the oldest table and its entity off the queue; false when nothing is queued.
    /// </summary>
    public bool dequeue(ref CloudTable f_hKey, ref DynamicTableEntity f_hValue)
    {
        // The null test makes dequeue on a disposed instance return false instead of throwing.
        if ((null == m_hCloudLoggingQueue) || (0 == m_hCloudLoggingQueue.Count))
        {
            return false;
        }
        f_hKey = (CloudTable)m_hCloudLoggingQueue.Dequeue();
        f_hValue = m_hDictKeyValue[f_hKey];
        // Removing the entry lets the same table be queued again later.
        m_hDictKeyValue.Remove(f_hKey);
        return true;
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool f_boDisposing)
    {
        if (f_boDisposing)
        {
            cleanUp();
        }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

} // CCloudDataQueue
