using PelteZaHSDefines;

/**
	* @file		IHSEventListener.cs
	* @brief		This file is responsible for providing the interface that will be implemented
					by UI/ other components to process various HS events raised.
					Class: IHSEventListener
*/
public interface IHSEventListener
{
    /// <summary>
    /// Returns a one-byte bool, matching the U1 marshalling used on IHSInterface. The headset
    /// argument arrives as object and must be cast by the receiver.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    bool handleHSEvents(HSEvents f_eHSEvent, object f_hObjHeadset);
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]	
	bool isConnectedToSDK(); 

}
