using System;

using System.Collections.Generic;





using HSAdapterInterface;

using ZaldaLin;



namespace RenneNex

{
	/**
		* @file		CHeadsetInfo.cs
		* @brief	This class will hold all the details related to headset and its variant.
					Class: CHeadsetInfo
	*/


    public class CHeadsetInfo  : IDisposable
	{

		#region Private Variables



		/**
		 * Defines Max Length For Headset
		 */		
		private const int MAX_BDADDR_LEN = 6;

		#endregion

		#region Public Variables
		/**
		 * Holds bluetooth address of the headset
		 */		
        public byte[] m_hpBDAddress;
		/**
		 * Holds name of the headset
		 */
		public string m_hStrHSName;
		/**
		 * Holds model of the headset
		 */
		public string m_hStrModel;
		/**
		 * Flag to show if headset is active device
		 */
		public bool m_boIsActiveDevice;
		/**
		 * Holds sescurity channel connection number  
		 */
		public byte m_bSCN;
		/**
		 * Holds if headset is paired
		 */
		public bool m_boHSPaired;
		/**
		 * Holds protocol and serive multiplexer information
		 */
		public ushort m_wPSM;
		/**
		 * Holds if headset is usb headset
		 */
		public bool m_boIsUsb;
		/**
		 * Flag to hold if headset is connected
		 */
		public bool m_boIsConnected; 
		/**
		 * Instance of IHSInterface type
		 */
		public IHSInterface m_hHeadset;
		/**
		 * Holds path of USB headset
		 */
		public string m_hStrUSBHSPath;
		/**
		 * Holds headset type(Bluetooth/USB/None)
		 */
		public HSType m_eHSType;
		/**
		 * Flag to hold if headset is set to vendor defined usage
		 */
		public bool m_boDisconnectForVendorDefinedUsage;

		#endregion



		#region Private Variables



		/**
		 * Variable to store current version of the headset
		 */
		private Dictionary<string, string> m_hHSCurrentVersion;
		/**
		 * Variable to store firmware update adapter
		 */

		private int m_nFWUAdapter;

		#endregion



		#region Public Methods

		/**
		 * Constructor for CHeadsetInfo class
		 */		
		public CHeadsetInfo()
		{
            // The address buffer is always six bytes. op_Assign and assignDefaultValues index it
            // 0..5 without checking its length, so any source instance must also hold at least six
            // bytes.
            this.m_hpBDAddress = new byte[MAX_BDADDR_LEN];
			this.m_hStrHSName = this.m_hStrModel= "";			
			this.m_boHSPaired=false;
			this.m_boIsConnected =false;
			this.m_boIsActiveDevice = false;
			this.m_bSCN=(byte)0x00;
			this.m_wPSM=(ushort)0x00;
			this.m_boIsUsb=false;
			this.m_hHeadset=null;
			this.m_hStrUSBHSPath="";
			this.m_eHSType = HSType.NoHeadsetConnected;
			this.m_boDisconnectForVendorDefinedUsage = false;
			this.m_hHSCurrentVersion = new Dictionary<string, string>();
			// -1 is the value before setFWUAdapter is called, and assignDefaultValues restores it.
			this.m_nFWUAdapter = -1;			
		}



		/**
		 * Overloaded assignment operator to assign values to this instance
		 * of CHeadsetInfo
		 * @param			f_hOtherHS - Instance to CHeadsetInfo
		 * @return			CHeadsetInfo
		 */
		public  CHeadsetInfo op_Assign(CHeadsetInfo f_hOtherHS)
		{
			// Bytes are copied into this instance's own buffer instead of sharing the other array,
			// so later changes to either address stay separate. f_hOtherHS and its address array
			// must be non-null.
			for (int nLoopCount = 0; nLoopCount <  RenneNex.CHeadsetInfo.MAX_BDADDR_LEN; ++nLoopCount)
				this.m_hpBDAddress[nLoopCount] = f_hOtherHS.m_hpBDAddress[nLoopCount];
						
			this.m_hStrHSName = f_hOtherHS.m_hStrHSName;
			this.m_hStrModel = f_hOtherHS.m_hStrModel;
			this.m_bSCN = f_hOtherHS.m_bSCN;
			this.m_boHSPaired = f_hOtherHS.m_boHSPaired;
			this.m_wPSM = f_hOtherHS.m_wPSM;
			this.m_boIsUsb = f_hOtherHS.m_boIsUsb;
			this.m_boIsConnected = f_hOtherHS.m_boIsConnected;
			// The headset interface is shared by reference, so both instances then drive the same
			// device object.
			this.m_hHeadset = f_hOtherHS.m_hHeadset;
			this.m_hStrUSBHSPath = f_hOtherHS.m_hStrUSBHSPath;
			// Version entries are copied one by one, not shared. If the other side's dictionary is
			// null, this one keeps its entries.
			this.setCurrentVersion(f_hOtherHS.m_hHSCurrentVersion);
			this.m_nFWUAdapter = f_hOtherHS.m_nFWUAdapter;
			this.m_eHSType = f_hOtherHS.m_eHSType;

			// Returns this so that calls can be chained.
			return this;
		}



		/**
		 * Function to allocate null values to all variables
		 */
		public void assignDefaultValues()
		{
			// Zeroes the buffer in place. The array object stays the same, so references to it see
			// the cleared address.
			for (int nLoopCount = 0; nLoopCount < RenneNex.CHeadsetInfo.MAX_BDADDR_LEN; ++nLoopCount)
				this.m_hpBDAddress[nLoopCount] = 0x00;

			this.m_hStrHSName = ""; 
			this.m_hStrModel = "";
			this.m_bSCN = 0x00;
			this.m_boHSPaired = false;
			this.m_wPSM = 0x00;
			this.m_boIsUsb = false;
			this.m_boIsConnected = false;
			this.m_hStrUSBHSPath = "";
			// This only drops the reference. The headset object itself is left untouched here.
			this.m_hHeadset = null;
			this.m_eHSType = HSType.NoHeadsetConnected;

			//Clear the device version info
			this.m_hHSCurrentVersion = new Dictionary<string, string>();
			// The version dictionary above is replaced, not cleared, so a dictionary returned
			// earlier by getCurrentVersion keeps its old entries.
			this.m_nFWUAdapter = -1;
			
		}		



        /**
         * Function to make a deep copy of dictionary class
         * @param			f_hStrVersionInfo - Dictionary containing product/firmware version information
         */
		public void setCurrentVersion(Dictionary<string, string> f_hStrVersionInfo)
		{
			// A null argument is ignored and the current entries stay. Otherwise the entries are
			// cleared before copying, so the result holds exactly the source's keys. Passing the
			// dictionary returned by getCurrentVersion empties it and copies nothing.
			if(null != f_hStrVersionInfo)
			{
				this.m_hHSCurrentVersion.Clear();
				foreach(string hStrValue in f_hStrVersionInfo.Keys)
				{
					string hTempValue = f_hStrVersionInfo[hStrValue];
					this.m_hHSCurrentVersion.Add(hStrValue,hTempValue);
				}
			}
		}



        /**
         * Function to return the private dctionary member of the class
         * @param			None
         * @return			Dictionary<string, string>
         */
		public Dictionary<string, string> getCurrentVersion()
		{
			// Returns the live dictionary, not a copy. Changes made by a caller show up here until
			// assignDefaultValues replaces it.
			return this.m_hHSCurrentVersion;
		}
		
       
        public void setFWUAdapter(int f_nAdapter)
		{
			this.m_nFWUAdapter = f_nAdapter;
		}


        public int getFirmwareAdapter()
		{
			return m_nFWUAdapter;
		}

        #endregion

		#region IDisposable Members
        /// <summary>
        /// After this the address is null, so op_Assign and assignDefaultValues throw when run on
        /// this instance or with it as the source.
        /// </summary>
        private void releaseResources()
		{
			this.m_hpBDAddress=null;
			IDisposable t =  this.m_hHSCurrentVersion as IDisposable;
			if(null != t)
			{
				t.Dispose();
			}

		}

        // Dispose() calls Dispose(true)
        protected virtual void	Dispose ([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
		{
		    // Resources are released only on the Dispose() path. With false, nothing happens.
		    if (disposing)
		        releaseResources();
		}
        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources.
            Dispose(true);

            // Suppress finalization for this object, since we 
            // have already dispsoed it. 
            System.GC.SuppressFinalize(this);
        }
		#endregion
	}

}
