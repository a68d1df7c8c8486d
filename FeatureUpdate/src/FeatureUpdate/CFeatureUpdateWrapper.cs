/*
 * Keeps a single form-based instance that logs messages and tracks device handles by lowercased
 * device path. Each tracked path change is passed on to the IFEUEventListener in m_hListener.
 * Disposing the form releases the logger and the map, then calls Module1.HidNotifyTerminate.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using RalteRia;

namespace FeatureUpdate
{
	/// <summary>
	/// Receives device path changes from CFeatureUpdateImpl; the paths it gets are already
	/// lowercased.
	/// </summary>
	public interface IFEUEventListener
	{
		void handleFEUEvents(NorreTro.FEUEvents f_eFEUEvents);
		void addDevicePath(string f_hStrDevicePath);
		void removeDevicePath(string f_hStrDevicePath);
	}

	public partial class CFeatureUpdateImpl : FeatureUpdate.FUEventListener
	{
		/// <summary>
		/// getInstance creates this on first use and returns it afterwards, since the constructor
		/// is private.
		/// </summary>
		private static CFeatureUpdateImpl m_hActiveInstance;

		private CLogManager m_hLogManager;

		/// <summary>
		/// Keys are lowercased device paths and values are handles cast to Int32.
		/// </summary>
		private Dictionary<string, int> m_hDictOfHandles;

		static unsafe private HWND__ *	m_shWindowHandle;

		private static string DRIVER_INSTALLATION_DONE_MSG = "DriverInstallationDone";
		private int m_nDriverInstallationDone;
		private System.Threading.Thread m_hDriverInstallationWaitThread;
		private List<UInt32> m_hlstDevicesList;

		unsafe public static HWND__ *				m_hWnd;

		public IFEUEventListener m_hListener;

		/// <summary>
		/// Resources are released before base disposal, so the logger and map are gone before the
		/// form itself is torn down.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			releaseResources();

			base.Dispose (disposing);
		}

		private void releaseResources()
		{
			if (null != m_hLogManager)
			{
				m_hLogManager.Dispose();
				m_hLogManager = null;
			}

			if (null != m_hDictOfHandles)
			{
				IDisposable m_hDictOfHandlesAsIDisposable = m_hDictOfHandles as IDisposable;
				if (m_hDictOfHandlesAsIDisposable != null)
				{
					m_hDictOfHandlesAsIDisposable.Dispose();
				}
				m_hDictOfHandles = null;
			}

			Module1.HidNotifyTerminate();
		}

		public static CFeatureUpdateImpl getInstance()
		{
			if (null == m_hActiveInstance)
			{
				m_hActiveInstance = new CFeatureUpdateImpl();
			}
			return m_hActiveInstance;
		}

		public void writeToLog(string f_hStrMessage)
		{
			if ((null == m_hLogManager) || (null == f_hStrMessage))
			{
				return;
			}
			m_hLogManager.writeLog(LogTypes.LOGTYPE_NORMAL, f_hStrMessage);
		}

		/// <summary>
		/// A path already present is removed and re-added, so the newest handle wins; "\\?\HID#A"
		/// and "\\?\hid#a" map to one key. m_hListener must be set before a valid call reaches the
		/// notification.
		/// </summary>
		unsafe public void addDeviceHandleAndPath( void * f_HANDLE, string f_hDevicePath)
		{
			// ADD NEW 'f_HANDLE'
			if ((0 == (int)f_HANDLE) || (null == f_hDevicePath) || (null == m_hDictOfHandles)) return;
			if(true == m_hDictOfHandles.ContainsKey(f_hDevicePath.ToLower()))
			{
				m_hDictOfHandles.Remove(f_hDevicePath.ToLower());
			}
			m_hDictOfHandles.Add(f_hDevicePath.ToLower(), (Int32)(f_HANDLE));
			m_hListener.addDevicePath (f_hDevicePath.ToLower());
		}

		/// <summary>
		/// An unknown or untracked path returns silently; for a known one, the listener is told
		/// before the entry is dropped.
		/// </summary>
		public void removeDeviceHandleAtThisPath(string f_hDevicePath)
		{
			if ((null == m_hDictOfHandles) || (false == m_hDictOfHandles.ContainsKey(f_hDevicePath.ToLower()))) return;
			m_hListener.removeDevicePath (f_hDevicePath.ToLower());
			m_hDictOfHandles.Remove(f_hDevicePath.ToLower());
		}

		/// <summary>
		/// Reading Handle forces the window handle into existence. On any failure the form is
		/// disposed and the exception rethrown, so m_hActiveInstance stays null and the next
		/// getInstance call tries again.
		/// </summary>
		unsafe private CFeatureUpdateImpl()
		{
			try
			{
				Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

				string hStrApplicationName = "FeatureUpdate";

				m_hLogManager = new CLogManager(hStrApplicationName);

				m_hWnd = (HWND__ *)(Handle.ToPointer());

				m_hDictOfHandles = new Dictionary<string, int>();

				m_hDictOfHandles.Clear();

				m_hlstDevicesList = new List<UInt32>();

				m_hlstDevicesList.Clear();

				m_shWindowHandle = (HWND__ *) this.Handle.ToPointer();
				registerWindowsMessage(DRIVER_INSTALLATION_DONE_MSG, ref m_nDriverInstallationDone);
			}
			catch
			{
				base.Dispose(true);
				throw;
			}
		}

	}
}
