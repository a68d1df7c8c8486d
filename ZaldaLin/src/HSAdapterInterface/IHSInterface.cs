/*
 * Declares the contract a headset adapter fulfils. It has call-control commands that return an int
 * result, state queries that return bool, and setters for device and audio configuration.
 * CHeadsetInfo keeps one implementation in m_hHeadset, and setEventListener hands over the
 * listener through which headset events can come back. Every bool parameter and return value is
 * marshalled as UnmanagedType.U1, a single byte, rather than the default four-byte Win32 BOOL, so
 * the layout matches a one-byte native bool wherever the implementation crosses into unmanaged
 * code.
 */
using System;

namespace HSAdapterInterface
{
    public interface IHSInterface
    {
        /// <summary>
        /// True asks for muted audio and false for unmuted; the meaning of the int result is left
        /// to each implementation.
        /// </summary>
        int mute([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool f_bMuteStatus);
        int outGoingCall();
        /// <summary>
        /// Takes how many calls are on hold as a count, not an identifier of one call.
        /// </summary>
        int unHoldCall(int f_nHoldCallCount);
		void changeUSBHSstateForConf(int A_0);
        int  holdCall();
        int inComingCall();
        int endCall();
        int endCallWhenAnotherRinging();
        int endActiveWhenCallOnHold();
        int callOnHoldEnded();
        int acceptIncomingButEndActive();
        int acceptIncomingAndHoldActive();
        int swapActiveAndHeldCall();
        int activateHeldCallWhenSwapping();
        int rejectCall();
        int acceptIncomingCall();
        /// <summary>
        /// Sets five flags in one call, in the order mute, hold, ring, active and set-to-idle;
        /// there is no way to leave one out, so a caller changing one flag passes values for all
        /// five.
        /// </summary>
        void setDeviceState([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool f_boMuteState, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool f_boHoldState, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool f_boRingState, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool f_boActiveState, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool f_boSetToIdleState);
        void setThisDeviceAsActive([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool f_boActiveStatus);
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool getThisDeviceState();
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool isCapricornDevice();
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool isThisCapricornDevice();
        int acceptOutgoingCall();
        int setVolume(byte f_bLevel);
        /// <summary>
        /// The level parameter is typed ValueType, so any struct or boxed number is accepted at
        /// compile time.
        /// </summary>
        int getVolume(ValueType f_hbLevel);
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool isHeadsetIdle();
        /// <summary>
        /// Hands over an IHSEventListener, whose handleHSEvents takes an HSEvents value and a
        /// headset object.
        /// </summary>
        void setEventListener(IHSEventListener f_hEventListener);
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool createAudioLink();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool removeAudioLink();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool onHook();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool onHookWhenCallOnHold();
        void setCallControlState([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool f_boCallControlState);
        void setIgnoreInputReportState([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool f_boIgnoreState);
		void setAudioModeSupported();
		void setPrimaryUsagePageforHeadset(int f_boVendoeDefinedSupport);
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		bool isDeviceVendorDefinedUsageSupported();
    }
}
