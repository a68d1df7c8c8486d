using System;
using DeviceStandIn;

namespace FeatureUpdate
{
	public partial class CFeatureUpdateImpl
	{
		// Messages posted to m_hWnd on HID arrival (wParam handle, lParam VID<<16|PID) and removal.
		private const UInt32 WM_DEVICE_ADDED = 0x8010;
		private const UInt32 WM_DEVICE_REMOVED = 0x8011;

		private void registerWindowsMessage(string f_hStrMessageName, ref int f_nMessageID)
		{
			CWindowMessages.registerWindowsMessage(f_hStrMessageName, ref f_nMessageID);
		}

		/// <summary>
		/// Starts the HID arrival/removal notification; the devices already connected are reported
		/// first.
		/// </summary>
		public void initHidNotify()
		{
			CHidStandIn.notifyInit(hidNotifyCallback);
		}

		/// <summary>
		/// Keeps the handle table and the listener's device list, then posts the arrival or removal
		/// to m_hWnd. Runs on the notification's thread.
		/// </summary>
		unsafe private void hidNotifyCallback(bool f_boArrived, int f_nHandle, string f_hStrPath, ushort f_nVid, ushort f_nPid)
		{
			if (f_boArrived)
			{
				writeToLog("FeatureUpdate : HidNotify : DEVICE Present");
				lock (m_hlstDevicesList)
				{
					m_hlstDevicesList.Add((UInt32)f_nHandle);
				}
				addDeviceHandleAndPath((void*)f_nHandle, f_hStrPath);
				Module1.PostMessageW(m_hWnd, WM_DEVICE_ADDED, (UInt32)f_nHandle, (f_nVid << 16) | f_nPid);
			}
			else
			{
				writeToLog("FeatureUpdate : HidNotify : DEVICE Absent");
				lock (m_hlstDevicesList)
				{
					m_hlstDevicesList.Remove((UInt32)f_nHandle);
				}
				removeDeviceHandleAtThisPath(f_hStrPath);
				Module1.PostMessageW(m_hWnd, WM_DEVICE_REMOVED, (UInt32)f_nHandle, 0);
			}
		}

		/// <summary>
		/// Reads a feature report of the device that arrived last.
		/// </summary>
		unsafe public bool GetFeature(UInt16 f_nFeatureID, Byte f_nLength, Byte* f_pData)
		{
			Int32 l_nHandle;
			lock (m_hlstDevicesList)
			{
				if (0 == m_hlstDevicesList.Count)
				{
					return false;
				}
				l_nHandle = (Int32)m_hlstDevicesList[m_hlstDevicesList.Count - 1];
			}
			return CHidStandIn.getFeature(l_nHandle, f_nFeatureID, f_pData, f_nLength);
		}

		/// <summary>
		/// Reads a feature report of the device at the given path; false for an unknown path.
		/// </summary>
		unsafe public bool GetFeature(string f_hStrDevicePath, UInt16 f_nFeatureID, Byte f_nLength, Byte* f_pData)
		{
			if ((null == f_hStrDevicePath) || (null == m_hDictOfHandles) || (false == m_hDictOfHandles.ContainsKey(f_hStrDevicePath.ToLower())))
			{
				return false;
			}
			return CHidStandIn.getFeature(m_hDictOfHandles[f_hStrDevicePath.ToLower()], f_nFeatureID, f_pData, f_nLength);
		}
	}
}
