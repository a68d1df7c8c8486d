/*
 * Connects managed code to native Win32, HID and C runtime functions, and holds the support
 * routines that a mixed native and managed module needs around them. Raw pointers with fixed byte
 * offsets take the place of C++ objects: error codes and conditions are value-and-category word
 * pairs, strings keep a 16-byte inline buffer, and list nodes hold their links at +0 and +4 with
 * the data at +8. HID I/O runs on a context whose critical section sits at offset 0 and guards two
 * report lists. Reports must come from HidIoAllocateReport before HidIoOutputReport queues them,
 * and HidIoTerminate stops the context's two threads before it frees anything. Module startup and
 * shutdown share the static state fields, a reference-counted lock object reached through a
 * GCHandle, and encoded exit-function tables that _atexit_helper appends to while holding that
 * lock.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Diagnostics;
using System.Threading;

using uint8_t = System.Byte;
using int32_t = System.Int32;
using wctype_t = System.UInt16;
using uint16_t = System.UInt16;
using size_t = System.UInt32;
using uint32_t = System.UInt32;

internal partial class Module1
{
    /// <summary>
    /// Most imports below name this constant as their library. DecodePointer and EncodePointer name
    /// KERNEL32.dll instead, and LocaleGetPtr, _getFiberPtrId and __security_init_cookie have no
    /// DllImport at all.
    /// </summary>
    internal const string externDll = "";

    /// <summary>
    /// Private window-message codes. HidNotifyCallback posts WM_DEVICE_ADDED and WM_DEVICE_REMOVED
    /// to CFeatureUpdateImpl.m_hWnd. The Notify* helpers post the other three to the window stored
    /// in a notify context.
    /// </summary>
    private const uint32_t WM_DEVICE_ADDED = 0x8010;
    /// <summary>
    /// Posted with the port number as wParam and 0 as lParam, after the path's handle mapping has
    /// already been removed.
    /// </summary>
    private const uint32_t WM_DEVICE_REMOVED = 0x8011;
    /// <summary>
    /// wParam carries the address of the 524-byte process-heap block built in NotifyHandleOpened,
    /// and lParam is 0.
    /// </summary>
    private const uint32_t WM_HANDLE_OPENED = 0x8056;
    /// <summary>
    /// wParam carries the handle and lParam the port number. This is the reverse of
    /// WM_DEVICE_ADDED, which puts the port in wParam.
    /// </summary>
    private const uint32_t WM_PORT_OPENED = 0x8057;
    /// <summary>
    /// wParam carries the closed handle and lParam is 0.
    /// </summary>
    private const uint32_t WM_PORT_CLOSED = 0x8058;

    /// <summary>
    /// FixedAddressValueType gives each of these statics one fixed address, so native code that
    /// holds a pointer to one always sees the same storage. DomainUnload sets s_uninitialized to 1
    /// through Interlocked.Exchange, which makes its teardown run once, and ResetUninitialized
    /// clears it again.
    /// </summary>
    [FixedAddressValueType]
    internal static int s_uninitialized;
    /// <summary>
    /// ResetVtablesState sets this back to NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State s_vtablesState;
    /// <summary>
    /// ResetIsDefaultDomain clears this to false.
    /// </summary>
    [FixedAddressValueType]
    internal static bool s_isDefaultDomain;
    /// <summary>
    /// ResetNativeState sets this back to NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State s_nativeState;
    /// <summary>
    /// DomainUnload does nothing while this is 0. ResetInitialized sets it to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int s_initialized;
    /// <summary>
    /// ResetPerProcessState sets this back to NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State s_perProcessState;
    /// <summary>
    /// ResetPerAppDomainState sets this back to NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State s_perAppDomainState;
    /// <summary>
    /// Counts 4-byte entries, not bytes. _initatexit_app_domain sets it to 32 for a 128-byte block,
    /// and _atexit_helper raises it each time the table grows.
    /// </summary>
    [FixedAddressValueType]
    internal static uint32_t __exit_list_size_app_domain;
    /// <summary>
    /// Stored encoded through EncodePointer, so _atexit_helper has to call DecodePointer before
    /// doing arithmetic on it. Begin and end start out equal, which means the table is empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// One past the last registered entry, also stored encoded. The byte distance from begin to
    /// end, divided by 4, is the number of entries used.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// GetLockHandleValue turns this raw pointer back into a GCHandle. SetLockObject nulls it
    /// before it calls yf.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* s_lockHandle;
    /// <summary>
    /// Counts InitializeLock calls that no UninitializeLock has matched yet. RemoveLockRef calls yh
    /// when the count drops to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int s_lockRefCount;

    /// <summary>
    /// Reverses EncodePointer. _atexit_helper decodes both table bounds before it does any pointer
    /// arithmetic, then encodes them again after writing the new entry.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer"), SuppressUnmanagedCodeSecurity, SecurityCritical, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    unsafe public extern static void* DecodePointer(
        void* Ptr
    );

    /// <summary>
    /// Used to store the exit-table begin and end pointers in encoded form, both at initialization
    /// and after each append.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer"), SuppressUnmanagedCodeSecurity, SecurityCritical, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    unsafe public extern static void* EncodePointer(
        void* Ptr
    );

    /// <summary>
    /// ThisCall passes _this as the hidden object pointer, the way a C++ member function receives
    /// it.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static std.locale.id* LocaleIdConstruct(
        std.locale.id* _this,
        uint32_t _Id
    );

    /// <summary>
    /// The callers here treat a null result as an allocation failure and then call ThrowBadAlloc.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void* @new(
        uint32_t __formal0
    );

    /// <summary>
    /// Returns a nonzero BOOLEAN on success. Data obtained this way must be released with
    /// HidD_FreePreparsedData.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint8_t HidD_GetPreparsedData(
        void* __formal0,
        _HIDP_PREPARSED_DATA** __formal1
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t SendNotifyMessageW(
        HWND__* __formal0,
        uint32_t __formal1,
        uint32_t __formal2,
        int32_t __formal3
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal extern static int32_t __CxxQueryExceptionSize();

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t __CxxDetectRethrow(
        void* _ExceptionPtr
    );

    /// <summary>
    /// ValueCapsLength works in both directions: it holds the array capacity on entry and the
    /// number of entries written on return.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t HidP_GetSpecificValueCaps(
        _HIDP_REPORT_TYPE ReportType,
        wctype_t UsagePage,
        wctype_t LinkCollection,
        wctype_t Usage,
        _HIDP_VALUE_CAPS* ValueCaps,
        wctype_t* ValueCapsLength,
        _HIDP_PREPARSED_DATA* PreparsedData
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint32_t RegisterWindowMessageW(
        char* lpString
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void _CxxThrowException(
        void* pExceptionObject,
        _s__ThrowInfo* pThrowInfo
    );

    /// <summary>
    /// hypot below forwards both of its arguments here unchanged.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal extern static double _hypot(
        double __formal0,
        double __formal1
    );

    /// <summary>
    /// Queues the message and returns without waiting for it to be handled. Any data sent by
    /// pointer must therefore outlive the call, as NotifyHandleOpened arranges.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t PostMessageW(
        HWND__* __formal0,
        uint32_t __formal1,
        uint32_t __formal2,
        int32_t __formal3
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void __CxxUnregisterExceptionObject(
        void* _ExceptionPtr,
        int32_t _FrameDetection
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void delete(
        void* _Ptr
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t __CxxExceptionFilter(
        void* ExceptionPointers,
        void* pType,
        int32_t CatchableObjectCount,
        void* pCatchableObjectArray
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void ConstructException(
        void* _Ptr
    );

    /// <summary>
    /// The first byte of ReportBuffer is the report ID, and ReportBufferLength is a byte count.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint8_t HidD_SetFeature(
        void* HidDeviceObject,
        void* ReportBuffer,
        uint32_t ReportBufferLength
    );

    /// <summary>
    /// ButtonCapsLength works in both directions: it holds the capacity on entry and the number of
    /// entries filled on return.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t HidP_GetSpecificButtonCaps(
        _HIDP_REPORT_TYPE ReportType,
        wctype_t UsagePage,
        wctype_t LinkCollection,
        uint16_t Usage,
        _HIDP_BUTTON_CAPS* ButtonCaps,
        uint16_t* ButtonCapsLength,
        _HIDP_PREPARSED_DATA* PreparsedData
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t __CxxRegisterExceptionObject(
        void* _ExceptionPtr,
        void* _FrameInfo
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static HINSTANCE__* GetModuleHandleW(
        char* lpModuleName
    );

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void* LocaleGetPtr(
        uint32_t __retval
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void* memmove(
        void* _Dst,
        void* _Src,
        size_t _MaxCount
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint8_t HidD_FreePreparsedData(
        _HIDP_PREPARSED_DATA* PreparsedData
    );

    /// <summary>
    /// As with HidD_SetFeature, the first byte of the buffer selects the report ID before the call,
    /// and the device's data fills the rest.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint8_t HidD_GetFeature(
        void* HidDeviceObject,
        void* ReportBuffer,
        uint32_t ReportBufferLength
    );

    /// <summary>
    /// Reads the report lengths and capability counts out of the preparsed data obtained from
    /// HidD_GetPreparsedData.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t HidP_GetCaps(
        _HIDP_PREPARSED_DATA* PreparsedData,
        _HIDP_CAPS* Capabilities
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void __ExceptionPtrCopy(
        void* _PDest,
        void* _PSrc
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void DestroyChar(
        sbyte* _Ptr
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void DestroyWideChar(
        sbyte* _Ptr
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static std.exception* ExceptionCopyConstruct(
        std.exception* _this,
        std.exception* _Src
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.ThisCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void ExceptionDestroy(
        std.exception* _this
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal extern static void ThrowBadAlloc();

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static sbyte* AllocateCharBuffer(
        int32_t __formal0
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static sbyte* AllocateCharBufferAlt(
        int32_t __formal0
    );

    /// <summary>
    /// _MaxCount is measured in wide characters, not bytes.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint32_t mbstowcs(
        char* _Dest,
        sbyte* _Source,
        uint32_t _MaxCount
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t CloseHandle(
        void* hObject
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void DeleteCriticalSection(
        _RTL_CRITICAL_SECTION* lpCriticalSection
    );

    /// <summary>
    /// BufferLength is in bytes. HidIoGetString passes its Size straight through as this value.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint8_t HidD_GetIndexedString(
        void* HidDeviceObject,
        uint32_t StringIndex,
        void* Buffer,
        uint32_t BufferLength
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t CancelIo(
        void* hFile
    );

    /// <summary>
    /// With bWaitAll zero, the return value identifies which handle in the array was signalled.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint32_t WaitForMultipleObjects(
        uint32_t nCount,
        void** lpHandles,
        int32_t bWaitAll,
        uint32_t dwMilliseconds
    );

    /// <summary>
    /// bManualReset decides whether the event stays signalled until ResetEvent is called or resets
    /// itself after releasing one waiter.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void* CreateEventW(
        _SECURITY_ATTRIBUTES* lpEventAttributes,
        int32_t bManualReset,
        int32_t bInitialState,
        char* lpName
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t ResetEvent(
        void* hEvent
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void EnterCriticalSection(
        _RTL_CRITICAL_SECTION* lpCriticalSection
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint8_t HidD_SetNumInputBuffers(
        void* HidDeviceObject,
        uint32_t NumberBuffers
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal extern static void SetLastError(
        uint32_t dwErrCode
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal extern static uint32_t GetLastError();

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t SetThreadPriority(
        void* hThread,
        int32_t nPriority
    );

    /// <summary>
    /// With bWait nonzero, this blocks until the overlapped operation finishes and then reports the
    /// byte count.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t GetOverlappedResult(
        void* hFile,
        _OVERLAPPED* lpOverlapped,
        uint32_t* lpNumberOfBytesTransferred,
        int32_t bWait
    );

    /// <summary>
    /// With an _OVERLAPPED argument the read may still be pending when this returns, and the result
    /// is collected with GetOverlappedResult.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t ReadFile(
        void* hFile,
        void* lpBuffer,
        uint32_t nNumberOfBytesToRead,
        uint32_t* lpNumberOfBytesRead,
        _OVERLAPPED* lpOverlapped
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void LeaveCriticalSection(
        _RTL_CRITICAL_SECTION* lpCriticalSection
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint8_t HidD_GetNumInputBuffers(
        void* HidDeviceObject,
        uint32_t* NumberBuffers
    );

    /// <summary>
    /// A critical section must be initialized before EnterCriticalSection and must not be used
    /// after DeleteCriticalSection. HidIoTerminate deletes the context's section only after
    /// ClearReportLists has used it for the last time.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void InitializeCriticalSection(
        _RTL_CRITICAL_SECTION* lpCriticalSection
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t WriteFile(
        void* hFile,
        void* lpBuffer,
        uint32_t nNumberOfBytesToWrite,
        uint32_t* lpNumberOfBytesWritten,
        _OVERLAPPED* lpOverlapped
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void* GetCurrentThread();

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t SetEvent(
        void* hEvent
    );

    /// <summary>
    /// StopThread and NotifyTerminate both call this with 10000 ms, so each waits at most 10
    /// seconds.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint32_t WaitForSingleObject(
        void* hHandle,
        uint32_t dwMilliseconds
    );

    /// <summary>
    /// HidIoAllocateReport takes its blocks from here, and ClearReportLists and HidIoOutputReport
    /// give them back with free.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void* malloc(
        uint32_t _Size
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void free(
        void* _Memory
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint8_t HidD_FlushQueue(
        void* HidDeviceObject
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void HidD_GetHidGuid(
        _GUID* HidGuid
    );

    /// <summary>
    /// Fills the vendor ID, product ID and version number of an open HID device.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint8_t HidD_GetAttributes(
        void* HidDeviceObject,
        _HIDD_ATTRIBUTES* Attributes
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void* CreateFileW(
        char* lpFileName,
        uint32_t dwDesiredAccess,
        uint32_t dwShareMode,
        _SECURITY_ATTRIBUTES* lpSecurityAttributes,
        uint32_t dwCreationDisposition,
        uint32_t dwFlagsAndAttributes,
        void* hTemplateFile
    );

    /// <summary>
    /// NotifyHandleOpened allocates from this heap, so the block it posts has to be released with
    /// HeapFree on the same heap.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void* GetProcessHeap();

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t HeapFree(
        void* hHeap,
        uint32_t dwFlags,
        void* lpMem
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void* HeapAlloc(
        void* hHeap,
        uint32_t dwFlags,
        uint32_t dwBytes
    );

    /// <summary>
    /// Copies everything up to and including the NUL with no length argument, so the destination
    /// must already be large enough.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static char* lstrcpyW(
        char* lpString1,
        char* lpString2
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint32_t ResumeThread(
        void* hThread
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t DestroyWindow(
        HWND__* hWnd
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t RegCloseKey(
        HKEY__* hKey
    );

    /// <summary>
    /// Returns 0 when the two strings are equal ignoring case. FindByPath relies on exactly that
    /// value.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t lstrcmpiW(
        char* lpString1,
        char* lpString2
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t UnregisterClassW(
        char* lpClassName,
        HINSTANCE__* hInstance
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t lstrlenW(
        char* lpString
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint16_t RegisterClassExW(
        tagWNDCLASSEXW* __formal0
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t GetVersionExW(
        _OSVERSIONINFOW* lpVersionInformation
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t GetWindowLongW(
        HWND__* hWnd,
        int32_t nIndex
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t PeekMessageW(
        tagMSG* lpMsg,
        HWND__* __formal1,
        uint32_t __formal2,
        uint32_t __formal3,
        uint32_t __formal4
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static HINSTANCE__* LoadLibraryW(
        char* lpLibFileName
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t RegQueryValueExW(
        HKEY__* hKey,
        char* lpValueName,
        uint32_t* lpReserved,
        uint32_t* lpType,
        uint8_t* lpData,
        uint32_t* lpcbData
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t SetWindowLongW(
        HWND__* hWnd,
        int32_t nIndex,
        int32_t dwNewLong
    );

    /// <summary>
    /// Returns early when input of a kind selected by dwWakeMask arrives, as well as when a handle
    /// is signalled.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static uint32_t MsgWaitForMultipleObjectsEx(
        uint32_t nCount,
        void** pHandles,
        uint32_t dwMilliseconds,
        uint32_t dwWakeMask,
        uint32_t dwFlags
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static HWND__* CreateWindowExW(
        uint32_t dwExStyle,
        char* lpClassName,
        char* lpWindowName,
        uint32_t dwStyle,
        int32_t X,
        int32_t Y,
        int32_t nWidth,
        int32_t nHeight,
        HWND__* hWndParent,
        HMENU__* hMenu,
        HINSTANCE__* hInstance,
        void* lpParam
    );

    /// <summary>
    /// NotifyTerminate uses this to post message 0x12 to the notify thread, addressing it by its
    /// id.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal extern static int32_t PostThreadMessageW(
        uint32_t idThread,
        uint32_t Msg,
        uint32_t wParam,
        int32_t lParam
    );

    /// <summary>
    /// UnloadLibraries calls this for each of the two library handles it holds and nulls each one
    /// afterwards.
    /// </summary>
    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t FreeLibrary(
        HINSTANCE__* hLibModule
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t SendMessageW(
        HWND__* hWnd,
        uint32_t Msg,
        uint32_t wParam,
        int32_t lParam
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t DefWindowProcW(
        HWND__* hWnd,
        uint32_t Msg,
        uint32_t wParam,
        int32_t lParam
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t DispatchMessageW(
        tagMSG* lpMsg
    );

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static void* _getFiberPtrId();

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal extern static void _amsg_exit(
        int32_t retcode
    );

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
    internal extern static void __security_init_cookie();

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal extern static void Sleep(
        uint32_t dwMilliseconds
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal extern static void _cexit();

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    unsafe internal extern static int32_t __FrameUnwindFilter(
        _EXCEPTION_POINTERS* __formal0
    );

    [DllImport(externDll, SetLastError = true, CallingConvention = CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal extern static void terminate();

    /// <summary>
    /// Returns the Euclidean length of the two arguments through _hypot. For example, hypot(3, 4)
    /// gives 5.
    /// </summary>
    internal static double hypot(double __unnamed000, double __unnamed001)
    {
        return _hypot(__unnamed000, __unnamed001);
    }

    /// <summary>
    /// Copies _Rhs into h through __ExceptionPtrCopy and returns h, so assignments can be chained.
    /// </summary>
    [SpecialName]
    unsafe internal static std.exception_ptr* ExceptionPtrAssign(
        std.exception_ptr* h,
        std.exception_ptr* _Rhs
    )
    {
        __ExceptionPtrCopy(h, _Rhs);
        return h;
    }

    /// <summary>
    /// Placement form: it allocates nothing and returns _Where, so the caller constructs into
    /// memory it already owns. The size argument is ignored.
    /// </summary>
    unsafe internal static void* @new(
        size_t __unnamed000,
        void* _Where
    )
    {
        return _Where;
    }

    /// <summary>
    /// Frees nothing, matching the placement new above. The pointer-construct helpers below call it
    /// when their copy does not complete.
    /// </summary>
    unsafe internal static void delete(
        void* A_0,
        void* A_1
    )
    {
    }

    /// <summary>
    /// Length without the terminating NUL. "abc" gives 3, and an empty string gives 0 without
    /// entering the loop.
    /// </summary>
    unsafe internal static size_t CharTraitsLength(sbyte* _First)
    {
        sbyte* h;
        size_t t;
        // The first character is tested before the loop, because the do-while below always
        // advances at least once.
        if ((int)(*_First) == 0)
        {
            t = 0;
        }
        else
        {
            h = _First;
            do
            {
                h = h + 1;
            } while ((int)(*h) != (int)0);
            // The length is the byte distance from _First to the NUL. For "abc", h stops at _First
            // + 3, so t is 3.
            t = (uint)((int)h - (int)_First);
        }
        return t;
    }

    /// <summary>
    /// A count of 0 skips memmove and returns the destination unchanged.
    /// </summary>
    unsafe internal static sbyte* CharTraitsCopy(
        sbyte* _First1,
        sbyte* _First2,
        size_t _Count
    )
    {
        sbyte* h;
        if (_Count == (size_t)0)
        {
            h = _First1;
        }
        else
        {
            // memmove copies overlapping ranges correctly, so the source and destination may share
            // a buffer.
            h = (sbyte*)memmove(_First1, _First2, _Count);
        }
        return h;
    }

    /// <summary>
    /// Copies one character from _Right into _Left.
    /// </summary>
    unsafe internal static void CharTraitsAssign(
        sbyte* _Left,
        sbyte* _Right
    )
    {
        *(_Left) = *(_Right);
    }

    /// <summary>
    /// Does nothing: this iterator base keeps no link to a container.
    /// </summary>
    unsafe internal static void IteratorBase0Adopt(
        std._Iterator_base0* h,
        void* A_0
    )
    {
    }

    /// <summary>
    /// Copies the proxy pointer stored in _Parent's first word into the iterator's first word. A
    /// null parent leaves the iterator unchanged.
    /// </summary>
    unsafe internal static void IteratorBase12Adopt(
        std._Iterator_base12* h,
        std._Container_base12* _Parent
    )
    {
        if (_Parent != null)
        {
            *(std._Container_proxy**)(h) = *(std._Container_proxy**)(_Parent);
        }
    }

    /// <summary>
    /// Returns h unchanged and never reads A_0.
    /// </summary>
    [SpecialName]
    unsafe internal static std.bq* StringAllocatorAssign(
        std.bq* h,
        std.bq* A_0
    )
    {
        return h;
    }

    /// <summary>
    /// Destroying a runtime_error just runs the base exception destructor on the same object.
    /// </summary>
    unsafe internal static void RuntimeErrorDestroy(std.runtime_error* h)
    {
        Module1.ExceptionDestroy((std.exception*)h);
    }

    /// <summary>
    /// Categories are compared by address, so two distinct category objects are never equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool ErrorCategoryEquals(
        std.error_category* h,
        std.error_category* _Right
    )
    {
        return (h == _Right ? 1 : 0) != 0;
    }

    /// <summary>
    /// An error_code keeps its int value at +0 and its category pointer at +4. This accessor and
    /// ErrorCodeCategory read those two words.
    /// </summary>
    unsafe internal static int32_t ErrorCodeValue(std.error_code* h)
    {
        return *(int*)(h);
    }

    unsafe internal static std.error_category* ErrorCodeCategory(std.error_code* h)
    {
        return *(std.error_category**)((int)h + 4);
    }

    /// <summary>
    /// Writes the same two-word layout as error_code, with the value at +0 and the category at +4,
    /// then returns h.
    /// </summary>
    unsafe internal static std.error_condition* ErrorConditionConstruct(
        std.error_condition* h,
        int32_t _Val,
        std.error_category* _Cat
    )
    {
        *(int*)(h) = _Val;
        *(std.error_category**)((int)h + 4) = _Cat;
        return h;
    }

    unsafe internal static int32_t ErrorConditionValue(std.error_condition* h)
    {
        return *(int*)(h);
    }

    unsafe internal static std.error_category* ErrorConditionCategory(std.error_condition* h)
    {
        return *(std.error_category**)((int)h + 4);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool ErrorConditionEquals(
        std.error_condition* h,
        std.error_condition* _Right
    )
    {
        int t;
        // Two conditions are equal only when both the category pointer at +4 and the value at +0
        // match.
        if (((*(std.error_category**)((int)h + 4) == *(std.error_category**)((int)_Right + 4) ? 1 : 0) != 0) && (*(int*)h == *(int*)_Right))
        {
            t = 1;
        }
        else
        {
            t = 0;
        }
        return t != 0;
    }

    /// <summary>
    /// Builds the condition in the caller's storage t, pairing _Errval with this category h, and
    /// returns t.
    /// </summary>
    unsafe internal static std.error_condition* DefaultErrorCondition(
        std.error_category* h,
        std.error_condition* t,
        int32_t _Errval
    )
    {
        *(int*)(t) = _Errval;
        *(std.error_category**)((int)t + 4) = h;
        return t;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool ErrorCategoryEquivalent(
        std.error_category* h,
        std.error_code* _Code,
        int32_t _Errval
    )
    {
        int t;
        // The code matches when its category at +4 is this category and its value equals _Errval.
        if ((((int)h == *(int*)((int)_Code + 4) ? 1 : 0) != 0) && (*(int*)_Code == _Errval))
        {
            t = 1;
        }
        else
        {
            t = 0;
        }
        return t != 0;
    }

    /// <summary>
    /// SystemErrorBaseDestroy, SystemErrorDestroy and IosFailureDestroy all run the base exception
    /// destructor on their object and do nothing else.
    /// </summary>
    unsafe internal static void SystemErrorBaseDestroy(std._System_error* h)
    {
        Module1.ExceptionDestroy((std.exception*)h);
    }

    unsafe internal static void SystemErrorDestroy(std.system_error* h)
    {
        Module1.ExceptionDestroy((std.exception*)h);
    }

    unsafe internal static void IosFailureDestroy(std.ios_base.failure* h)
    {
        Module1.ExceptionDestroy((std.exception*)h);
    }

    /// <summary>
    /// Runs for each notification. It updates the device table and posts the result to the main
    /// window before writing a log line. An unknown tag logs an empty string.
    /// </summary>
    unsafe internal static void HidNotifyCallback(
        NotifyTagType Tag,
        NotifyDataType* pn,
        HidNotifyIdType* Id
    )
    {
        object[] h;
        string t = "";
        object[] v;
        string @as;

        switch (Tag)
        {
            case NotifyTagType.ENotifyTagTypeRemoval:
                v = new object[0];
                // Formatting with an empty argument array leaves "Device Absent" unchanged,
                // because the text has no placeholders.
                t = string.Format("Device Absent", (object[])(v));
                // A fixed log line is written before the device table changes, and the text in t
                // is logged again at the end of the method.
                FeatureUpdate.CFeatureUpdateImpl.getInstance().writeToLog("FeatureUpdate : HidNotify : DEVICE Absent");
                // The device path is a NUL-terminated wide string stored 44 bytes into the notify
                // record. FindByPath reads the path from the same offset.
                string by = new string((char*)((int)pn + 44));
                // The handle mapping for this path is dropped before WM_DEVICE_REMOVED is posted.
                // A window reacting to the message therefore no longer finds the device.
                FeatureUpdate.CFeatureUpdateImpl.getInstance().removeDeviceHandleAtThisPath(by);
                // wParam is the port from the record's varying part, and lParam is 0.
                PostMessageW(FeatureUpdate.CFeatureUpdateImpl.m_hWnd, WM_DEVICE_REMOVED, (uint)pn->Varying.Port, 0);
                break;
            case NotifyTagType.ENotifyTagTypeArrival:
                // Id is read as three consecutive 16-bit words: VID, PID and version.
                t = string.Format("Device present: VID={0} PID={1} Version={2}\n", *(uint16_t*)Id, *(((uint16_t*)Id) + 1), *(((uint16_t*)Id) + 2));
                FeatureUpdate.CFeatureUpdateImpl.getInstance().writeToLog("FeatureUpdate : HidNotify : DEVICE Present");
                @as = new string((char*)((int)pn + 44));
                // The path is registered against its port before WM_DEVICE_ADDED is posted, so a
                // window handling the message can already look the device up.
                FeatureUpdate.CFeatureUpdateImpl.getInstance().addDeviceHandleAndPath(pn->Varying.Port, @as);
                // lParam packs VID in the high 16 bits and PID in the low 16. VID 0x1234 with PID
                // 0x5678 gives 0x12345678. wParam carries the port number.
                PostMessageW(FeatureUpdate.CFeatureUpdateImpl.m_hWnd, WM_DEVICE_ADDED, (uint)(pn->Varying.Port), (int)((*((uint16_t*)Id) << (int)16) | *(((uint16_t*)Id) + 1)));
                break;
            // When enumeration finishes, only a log line results: no message is posted and the
            // device table is untouched.
            case NotifyTagType.ENotifyTagTypeEnumDone:
                v = new object[0];
                t = string.Format("Enum done", (object[])(v));
                break;
            // An error is only logged. The device table and the window are not told about it.
            case NotifyTagType.ENotifyTagTypeHandleError:
                // The four boxed values fill the four placeholders of the format string below:
                // VID, PID, then the error twice.
                h = new object[4];
                h[0] = *(uint16_t*)Id;
                h[1] = *(((uint16_t*)Id) + 1);
                h[2] = (uint)pn->Varying.Error;
                // Both placeholders receive the same error value.
                h[3] = (uint)pn->Varying.Error;
                t = string.Format("Device error: VID={0} PID={1} Error={2}={3}\n", (object[])(h));
                break;
        }

        // Runs for every tag, after the work done by the matching case.
        FeatureUpdate.CFeatureUpdateImpl.getInstance().writeToLog(t);
    }

    /// <summary>
    /// Size and reserve are zeroed before rl and rj run, so those calls see an empty string.
    /// </summary>
    [SpecialName]
    unsafe internal static std.br* StringConstruct(
        std.br* h,
        std.br* _Right
    )
    {
        h->_Mysize = 0;
        h->_Myres = 0;
        Module1.rl(h, false, 0);
        // size_t.MaxValue as the count copies all of _Right from offset 0.
        Module1.rj(h, _Right, 0, size_t.MaxValue);
        return h;
    }

    /// <summary>
    /// Measures _Ptr up to its NUL in the same way as CharTraitsLength, then passes that length to
    /// rj. An empty C string gives a length of 0.
    /// </summary>
    unsafe internal static std.br* StringConstruct(
        std.br* h,
        sbyte* _Ptr
    )
    {
        h->_Mysize = 0;
        h->_Myres = 0;
        Module1.rl(h, false, 0);
        sbyte* t;
        size_t v;
        if ((int)(*_Ptr) == 0)
        {
            v = 0;
        }
        else
        {
            t = _Ptr;
            do
            {
                t = t + 1;
            } while ((int)(*t) != (int)0);
            v = (uint)((int)t - (int)_Ptr);
        }
        Module1.rj(h, _Ptr, v);
        return h;
    }

    /// <summary>
    /// Calls rl with true, where both constructors call it with false.
    /// </summary>
    unsafe internal static void StringDestroy(std.br* h)
    {
        Module1.rl(h, true, 0);
    }

    /// <summary>
    /// The list starts with a head node from tg and a count of 0 stored at +4.
    /// </summary>
    unsafe internal static std.dd* FeatureListConstruct(std.dd* h)
    {
        *(std.dy**)(h) = null;
        *(uint*)((int)h + 4) = 0;
        *(std.dy**)(h) = Module1.tg((std.dz*)h, null, null);
        return h;
    }

    /// <summary>
    /// The end iterator is the head node itself, read from the list's first word.
    /// </summary>
    unsafe internal static std.de* FeatureListEnd(
        std.dd* h,
        std.de* t
    )
    {
        *(std.dy**)(t) = *(std.dy**)(h);
        return t;
    }

    /// <summary>
    /// Reads the count kept at +4 instead of walking the nodes, so it takes the same time for any
    /// length.
    /// </summary>
    unsafe internal static size_t FeatureListSize(std.dd* h)
    {
        return *(uint*)((int)h + 4);
    }

    /// <summary>
    /// A default iterator holds a null node and must not be dereferenced.
    /// </summary>
    unsafe internal static std.de* FeatureIteratorInit(std.de* h)
    {
        *(std.dy**)(h) = null;
        return h;
    }

    unsafe internal static FeatureInfoType* FeatureIteratorDeref(std.de* h)
    {
        // The value sits 8 bytes into the node, after the two links.
        return (FeatureInfoType*)((int)*(std.dy**)(h) + 8);
    }

    /// <summary>
    /// Returns the same address as FeatureIteratorDeref, which is the node plus 8.
    /// </summary>
    unsafe internal static FeatureInfoType* FeatureIteratorArrow(std.de* h)
    {
        return (FeatureInfoType*)((int)*(std.dy**)(h) + 8);
    }

    /// <summary>
    /// Iterators are compared by node address only.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool ConstIteratorNotEquals(
        std.df* h,
        std.df* _Right
    )
    {
        return ((*(std.dy**)(h) != *(std.dy**)(_Right)) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Frees the node stored in the first word, which the constructors fill from tg's result.
    /// </summary>
    unsafe internal static void ListValFreeHead(std.dg* h)
    {
        Module1.delete(*(void**)(h));
    }

    /// <summary>
    /// Measures _Ptr to its NUL so that rj receives an explicit count. An empty string gives 0.
    /// </summary>
    unsafe internal static std.br* AssignCString(
        std.br* h,
        sbyte* _Ptr
    )
    {
        sbyte* t;
        size_t v;
        if ((int)(*_Ptr) == 0)
        {
            v = 0;
        }
        else
        {
            t = _Ptr;
            do
            {
                t = t + 1;
            } while ((int)(*t) != (int)0);
            v = (uint)((int)t - (int)_Ptr);
        }
        return Module1.rj(h, _Ptr, v);
    }

    /// <summary>
    /// Returns the stored size and does not walk the characters.
    /// </summary>
    unsafe internal static size_t StringSize(std.br* h)
    {
        return h->_Mysize;
    }

    unsafe internal static std.dh* CharAllocatorConstruct(std.dh* h)
    {
        return h;
    }

    /// <summary>
    /// Zeroes the two words at +16 and +20 and leaves the 16 bytes before them untouched. A_0 is
    /// not read.
    /// </summary>
    unsafe internal static std.di* StringValConstruct(
        std.di* h,
        std.dh* A_0
    )
    {
        *(uint*)((int)h + 16) = 0;
        *(uint*)((int)h + 20) = 0;
        return h;
    }

    /// <summary>
    /// Returns t unchanged and never reads h.
    /// </summary>
    unsafe internal static std.dj* StringValGetAllocator(
        std.di* h,
        std.dj* t
    )
    {
        return t;
    }

    unsafe internal static std.dj* CharAllocatorCopy(
        std.dj* h,
        std.dj* t
    )
    {
        return t;
    }

    /// <summary>
    /// Same as FeatureListEnd: the end position is the head node read from the list's first word.
    /// </summary>
    unsafe internal static std.dw* FeatureListEndConst(
        std.dd* h,
        std.dw* t
    )
    {
        *(std.dy**)(t) = *(std.dy**)(h);
        return t;
    }

    /// <summary>
    /// All teardown of the list goes through rc.
    /// </summary>
    unsafe internal static void FeatureListDestroy(std.dd* h)
    {
        Module1.rc(h);
    }

    /// <summary>
    /// The head is nulled and the count zeroed before tg is called, so tg runs on a list whose head
    /// is null and whose count is 0. _Al is not read.
    /// </summary>
    unsafe internal static std.dg* ListValConstruct(
        std.dg* h,
        std.dx* _Al
    )
    {
        *(std.dy**)(h) = null;
        *(uint*)((int)h + 4) = 0;
        *(std.dy**)(h) = Module1.tg((std.dz*)h, null, null);
        return h;
    }

    /// <summary>
    /// Frees the node with delete and does nothing else.
    /// </summary>
    unsafe internal static void ListValFreeNode(
        std.dg* h,
        std.dy* _Pnode
    )
    {
        Module1.delete(_Pnode);
    }

    unsafe internal static std.dx* NodeAllocatorConstruct(std.dx* h)
    {
        return h;
    }

    unsafe internal static void ListNodFreeHead(std.dz* h)
    {
        Module1.delete(*(void**)(h));
    }

    /// <summary>
    /// A node's next link is its first word and its previous link is the word at +4. These two
    /// return the address of the link so callers can rewrite it.
    /// </summary>
    unsafe internal static std.dy** NodeNextRef(std.dy* _Pnode)
    {
        return (std.dy**)(_Pnode);
    }

    unsafe internal static std.dy** NodePrevRef(std.dy* _Pnode)
    {
        return (std.dy**)((int)_Pnode + 4);
    }

    /// <summary>
    /// _Plist is not stored. The iterator holds only the node pointer.
    /// </summary>
    unsafe internal static std.de* FeatureIteratorInit(
        std.de* h,
        std.dy* _Pnode,
        std.ea* _Plist
    )
    {
        *(std.dy**)(h) = _Pnode;
        return h;
    }

    unsafe internal static std.df* ConstIteratorInit(std.df* h)
    {
        *(std.dy**)(h) = null;
        return h;
    }

    /// <summary>
    /// Same +8 offset as FeatureIteratorDeref, reached through a const iterator.
    /// </summary>
    unsafe internal static FeatureInfoType* ConstIteratorDeref(std.df* h)
    {
        return (FeatureInfoType*)((int)*(std.dy**)(h) + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool ConstIteratorEquals(
        std.df* h,
        std.df* _Right
    )
    {
        return ((*(std.dy**)(h) == *(std.dy**)(_Right)) ? 1 : 0) != 0;
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    unsafe internal static FeatureInfoType* ForwardFeatureInfo(FeatureInfoType* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Reports whether _Ptr points inside the string's current contents. Such a pointer needs care
    /// when the string reallocates during an assign.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool StringInside(
        std.br* h,
        sbyte* _Ptr
    )
    {
        if (_Ptr != null)
        {
            sbyte* t;
            sbyte* v;
            size_t __formal0 = h->_Myres;
            // A reserve of 16 or more means the characters live in a heap buffer whose pointer is
            // stored at the start. Below 16 they are stored inline in the object itself.
            if (16u <= __formal0)
            {
                v = *(sbyte**)(h);
            }
            else
            {
                v = (sbyte*)(h);
            }
            // The lower bound is inclusive, so a pointer equal to the first character counts as
            // inside.
            if ((uint)_Ptr >= (uint)v)
            {
                if (16u <= __formal0)
                {
                    t = *(sbyte**)(h);
                }
                else
                {
                    t = (sbyte*)(h);
                }
                // The end is exclusive. For a size of 5 starting at p, p+4 is inside and p+5 is
                // not.
                if ((uint)(h->_Mysize + (int)t) > (uint)_Ptr)
                {
                    return true;
                }
            }
        }
        return false;
    }

    unsafe internal static std.dj* CharAllocatorInit(std.dj* h) { return h; }
    /// <summary>
    /// Ignores _Right and returns h.
    /// </summary>
    unsafe internal static std.dj* CharAllocatorInit(
        std.dj* h,
        std.dh* _Right
    )
    {
        return h;
    }

    /// <summary>
    /// _Count is ignored, and delete frees the whole block.
    /// </summary>
    unsafe internal static void CharAllocatorDeallocate(
        std.dj* h,
        sbyte* _Ptr,
        size_t _Count
    )
    {
        Module1.delete(_Ptr);
    }

    unsafe internal static std.dh* CharAllocatorRebind(
        std.dh* h,
        std.dh* _Al
    )
    {
        return h;
    }

    /// <summary>
    /// Zeroes the same +16 and +20 words as StringValConstruct.
    /// </summary>
    unsafe internal static std.dm* StringValInit(std.dm* h)
    {
        *(uint*)((int)h + 16) = 0;
        *(uint*)((int)h + 20) = 0;
        return h;
    }

    /// <summary>
    /// Same steps as ListValConstruct, with the head nulled and the count zeroed before tg runs.
    /// </summary>
    unsafe internal static std.dz* ListNodConstruct(
        std.dz* h,
        std.dx* A_0
    )
    {
        *(std.dy**)(h) = null;
        *(uint*)((int)h + 4) = 0;
        *(std.dy**)(h) = Module1.tg(h, null, null);
        return h;
    }

    unsafe internal static void ListNodFreeNode(
        std.dz* h,
        std.dy* _Pnode
    )
    {
        Module1.delete(_Pnode);
    }

    unsafe internal static std.ee* ListNodGetAllocator(
        std.dz* h,
        std.ee* t
    )
    {
        return t;
    }

    unsafe internal static void NodeAllocatorDeallocate(
        std.ee* h,
        std.dy* _Ptr,
        size_t _Count
    )
    {
        Module1.delete(_Ptr);
    }

    /// <summary>
    /// Same +8 offset used by FeatureIteratorDeref, taken from a raw node pointer.
    /// </summary>
    unsafe internal static FeatureInfoType* NodeValue(std.dy* _Pnode)
    {
        return (FeatureInfoType*)((int)_Pnode + 8);
    }

    /// <summary>
    /// As with the other iterator initializers, only the node is kept and _Plist is ignored.
    /// </summary>
    unsafe internal static std.df* ConstIteratorInit(
        std.df* h,
        std.dy* _Pnode,
        std.ea* _Plist
    )
    {
        *(std.dy**)(h) = _Pnode;
        return h;
    }

    unsafe internal static std.aq* UncheckedIteratorInit(std.aq* h)
    {
        *(std.dy**)(h) = null;
        return h;
    }

    unsafe internal static std.dw* ListConstIteratorInit(
        std.dw* h,
        std.dy* _Pnode,
        std.ea* _Plist
    )
    {
        *(std.dy**)(h) = _Pnode;
        return h;
    }

    /// <summary>
    /// One less than the maximum of the character allocator.
    /// </summary>
    unsafe internal static size_t StringMaxSize(std.br* h)
    {
        // 4294967294 is uint.MaxValue − 1.
        return 4294967294u;
    }

    unsafe internal static std.dh* CharAllocatorSelect(
        std.dh* h,
        std.dh* t
    )
    {
        return t;
    }

    [SpecialName]
    unsafe internal static std.dh* CharAllocatorConstruct(
        std.dh* h,
        std.dh* A_0
    )
    {
        return h;
    }

    /// <summary>
    /// The size argument is ignored, and delete frees the block.
    /// </summary>
    unsafe internal static void CharAllocatorFree(
        std.dh* h,
        sbyte* _Ptr,
        size_t __unnamed001
    )
    {
        Module1.delete(_Ptr);
    }

    [SpecialName]
    unsafe internal static std.dq* ListAllocatorAssign(
        std.dq* h,
        std.dq* A_0
    )
    {
        return h;
    }

    /// <summary>
    /// Returns a fresh head from tg without storing it into h.
    /// </summary>
    unsafe internal static std.dy* ListNodBuyHead(std.dz* h)
    {
        return Module1.tg(h, null, null);
    }

    unsafe internal static std.ee* NodeAllocatorSelf(std.ee* h)
    {
        return h;
    }

    unsafe internal static void NodeAllocatorFree(
        std.ef* h,
        std.dy* _Ptr,
        size_t __unnamed001
    )
    {
        Module1.delete(_Ptr);
    }

    /// <summary>
    /// Nulls the first word and zeroes the count word at +4.
    /// </summary>
    unsafe internal static std.ea* ListContainerInit(std.ea* h)
    {
        *(void**)(h) = null;
        *(uint*)((int)h + 4) = 0;
        return h;
    }

    unsafe internal static std.aq* UncheckedIteratorInit(
        std.aq* h,
        std.dy* _Pnode,
        std.ea* _Plist
    )
    {
        *(std.dy**)(h) = _Pnode;
        return h;
    }

    /// <summary>
    /// A count of 0 returns null without allocating. A failed allocation calls ThrowBadAlloc, so
    /// the null return after it is reached only if that call returns.
    /// </summary>
    unsafe internal static sbyte* CharAllocate(
        std.dj* h,
        size_t _Count
    )
    {
        void* t = null;
        if (_Count != 0)
        {
            t = Module1.@new(_Count);
            if (t == null)
            {
                Module1.ThrowBadAlloc();
                return null;
            }
        }
        return (sbyte*)t;
    }

    /// <summary>
    /// uint.MaxValue: with one-byte elements, the count can cover the whole 32-bit range.
    /// </summary>
    unsafe internal static size_t CharAllocatorMaxSize(std.dj* h)
    {
        return 4294967295u;
    }

    unsafe internal static std.ef* NodePtrAllocatorSelf(std.ef* h)
    {
        return h;
    }

    /// <summary>
    /// Same logic as CharAllocate, reached through the other allocator type. A count of 0 returns
    /// null without allocating.
    /// </summary>
    unsafe internal static sbyte* CharAllocateRebind(
        std.dh* h,
        size_t _Count
    )
    {
        void* t = null;
        if (_Count != 0)
        {
            t = Module1.@new(_Count);
            if (t == null)
            {
                Module1.ThrowBadAlloc();
                return null;
            }
        }
        return (sbyte*)t;
    }

    unsafe internal static size_t CharAllocatorMaxSizeRebind(std.dh* _Al)
    {
        return 4294967295u;
    }

    /// <summary>
    /// The count is capped at 214748364 so that count × 20-byte nodes fits in 32 bits: 214748364 ×
    /// 20 = 4294967280. Count 0 returns null without allocating. A failed allocation goes to
    /// ThrowBadAlloc.
    /// </summary>
    unsafe internal static std.dy* NodeAllocate(
        std.ee* h,
        size_t _Count
    )
    {
        void* t = null;
        if (_Count != 0)
        {
            if (_Count > 214748364u)
            {
                Module1.ThrowBadAlloc();
                return null;
            }
            // A node is 20 bytes: next link at +0, previous link at +4, value at +8.
            t = Module1.@new(_Count * (size_t)20);
            if (t == null)
            {
                Module1.ThrowBadAlloc();
                return null;
            }
        }
        return (std.dy*)t;
    }

    unsafe internal static size_t CharAllocatorMaxSizeAlt(std.dh* h)
    {
        return 4294967295u;
    }

    /// <summary>
    /// Same limit check and 20-byte node size as NodeAllocate, reached through the node-pointer
    /// allocator type.
    /// </summary>
    unsafe internal static std.dy* NodeAllocateRebind(
        std.ef* h,
        size_t _Count
    )
    {
        void* t = null;
        if (_Count != 0)
        {
            if (_Count > 214748364u)
            {
                Module1.ThrowBadAlloc();
                return null;
            }
            t = Module1.@new(_Count * (size_t)20);
            if (t == null)
            {
                Module1.ThrowBadAlloc();
                return null;
            }
        }
        return (std.dy*)t;
    }

    /// <summary>
    /// Copies one pointer into the slot. If that copy throws, the two-argument delete is called,
    /// and it does nothing.
    /// </summary>
    unsafe internal static void CharPtrConstruct(
        std.dj* h,
        sbyte** _Ptr,
        sbyte** t
    )
    {
        sbyte** v = _Ptr;
        bool done = false;
        try
        {
            // A null slot is skipped but still counts as done, so delete is not called.
            if (_Ptr != null)
            {
                *(sbyte**)(_Ptr) = *(sbyte**)(t);
            }
            done = true;
        }
        finally
        {
            if (!done)
            {
                Module1.delete(v, _Ptr);
            }
        }
    }

    /// <summary>
    /// Pointers need no destruction, so this does nothing.
    /// </summary>
    unsafe internal static void CharPtrDestroy(
        std.dj* h,
        sbyte** _Ptr
    )
    {
    }

    unsafe internal static sbyte* ForwardCharPtr(sbyte* _Val)
    {
        return _Val;
    }

    unsafe internal static std.dy** ForwardNodePtr(std.dy** _Val)
    {
        return _Val;
    }

    unsafe internal static void NodePtrDestroy(
        std.ee* h,
        std.dy** _Ptr
    )
    {
    }

    unsafe internal static FeatureInfoType* PassFeatureInfo(FeatureInfoType* _Val)
    {
        return _Val;
    }

    unsafe internal static void FeatureInfoDestroy(
        std.ee* h,
        FeatureInfoType* _Ptr
    )
    {
    }

    /// <summary>
    /// Same copy-with-cleanup pattern as CharPtrConstruct, applied to a node pointer.
    /// </summary>
    unsafe internal static void NodePtrConstruct(
        std.ee* h,
        std.dy** _Ptr,
        std.dy** t
    )
    {
        std.dy** v = _Ptr;
        bool done = false;
        try
        {
            if (_Ptr != null)
            {
                *(std.dy**)(_Ptr) = *(std.dy**)(t);
            }
            done = true;
        }
        finally
        {
            if (!done)
            {
                Module1.delete(v, _Ptr);
            }
        }
    }

    /// <summary>
    /// Same as CharAllocate without an allocator argument. The second parameter only selects the
    /// element type.
    /// </summary>
    unsafe internal static sbyte* AllocateChars(
        size_t _Count,
        sbyte* __unnamed001
    )
    {
        void* h = null;
        if (_Count != 0)
        {
            h = Module1.@new(_Count);
            if (h == null)
            {
                Module1.ThrowBadAlloc();
                return null;
            }
        }
        return (sbyte*)h;
    }

    /// <summary>
    /// Same limit of 214748364 nodes and 20-byte node size as NodeAllocate.
    /// </summary>
    unsafe internal static std.dy* AllocateNodes(
        size_t _Count,
        std.dy* __unnamed001
    )
    {
        void* h = null;
        if (_Count != 0)
        {
            if (_Count > 214748364u)
            {
                Module1.ThrowBadAlloc();
                return null;
            }
            h = Module1.@new(_Count * (size_t)20);
            if (h == null)
            {
                Module1.ThrowBadAlloc();
                return null;
            }
        }
        return (std.dy*)h;
    }

    unsafe internal static std.dy* UncheckedIteratorNode(std.aq* h)
    {
        return *(std.dy**)(h);
    }

    /// <summary>
    /// This matches the node-count limit checked in NodeAllocate.
    /// </summary>
    unsafe internal static size_t FeatureListMaxSize(std.dd* h)
    {
        return 214748364u;
    }

    /// <summary>
    /// Same 214748364-node limit, which keeps the node count times 20 bytes within 32 bits.
    /// </summary>
    unsafe internal static size_t NodeAllocatorMaxSize(std.ee* h)
    {
        return 214748364u;
    }

    unsafe internal static size_t NodePtrAllocatorMaxSize(std.ef* _Al)
    {
        return 214748364u;
    }

    unsafe internal static size_t NodePtrAllocatorMaxSizeAlt(std.ef* h)
    {
        return 214748364u;
    }

    unsafe internal static FeatureInfoType* ForwardFeatureInfoArg(FeatureInfoType* _Arg)
    {
        return _Arg;
    }

    unsafe internal static sbyte** ForwardCharPtrArg(sbyte** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies *h into *_Ptr. If the copy does not complete, the no-op two-argument delete runs.
    /// </summary>
    unsafe internal static void ConstructCharPtr(
        std.dh* _Al,
        sbyte** _Ptr,
        sbyte** h
    )
    {
        sbyte** t = _Ptr;
        bool done = false;
        try
        {
            if (_Ptr != null)
            {
                *(sbyte**)(_Ptr) = *(sbyte**)(h);
            }
            done = true;
        }
        finally
        {
            if (!done)
            {
                Module1.delete(t, _Ptr);
            }
        }
    }

    unsafe internal static void DestroyCharPtr(
        std.dh* _Al,
        sbyte** _Ptr
    )
    {
    }

    unsafe internal static void DestroyNodePtr(
        std.ef* _Al,
        std.dy** _Ptr
    )
    {
    }

    unsafe internal static void DestroyFeatureInfo(
        std.ef* _Al,
        FeatureInfoType* _Ptr
    )
    {
    }

    unsafe internal static std.dy** ForwardNodePtrArg(std.dy** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copies *h into *_Ptr with the same done-flag guard as ConstructCharPtr.
    /// </summary>
    unsafe internal static void ConstructNodePtr(
        std.ef* _Al,
        std.dy** _Ptr,
        std.dy** h
    )
    {
        std.dy** t = _Ptr;
        bool done = false;
        try
        {
            if (_Ptr != null)
            {
                *(std.dy**)(_Ptr) = *(std.dy**)(h);
            }
            done = true;
        }
        finally
        {
            if (!done)
            {
                Module1.delete(t, _Ptr);
            }
        }
    }

    /// <summary>
    /// Same guarded pointer copy as CharPtrConstruct, reached through the other allocator type.
    /// </summary>
    unsafe internal static void CharPtrConstructRebind(
        std.dh* h,
        sbyte** _Ptr,
        sbyte** t
    )
    {
        sbyte** v = _Ptr;
        bool done = false;
        try
        {
            if (_Ptr != null)
            {
                *(sbyte**)(_Ptr) = *(sbyte**)(t);
            }
            done = true;
        }
        finally
        {
            if (!done)
            {
                Module1.delete(v, _Ptr);
            }
        }
    }

    unsafe internal static void CharPtrDestroyRebind(
        std.dh* h,
        sbyte** _Ptr
    )
    {
    }

    unsafe internal static void NodePtrDestroyRebind(
        std.ef* h,
        std.dy** _Ptr
    )
    {
    }

    unsafe internal static void FeatureInfoDestroyRebind(
        std.ef* h,
        FeatureInfoType* _Ptr
    )
    {
    }

    /// <summary>
    /// Same guarded node-pointer copy as NodePtrConstruct.
    /// </summary>
    unsafe internal static void NodePtrConstructRebind(
        std.ef* h,
        std.dy** _Ptr,
        std.dy** t
    )
    {
        std.dy** v = _Ptr;
        bool done = false;
        try
        {
            if (_Ptr != null)
            {
                *(std.dy**)(_Ptr) = *(std.dy**)(t);
            }
            done = true;
        }
        finally
        {
            if (!done)
            {
                Module1.delete(v, _Ptr);
            }
        }
    }

    /// <summary>
    /// Signals the stop event at +16, then waits up to 10 seconds for the thread handle at +8
    /// before closing it. Both fields are nulled, so a second call does nothing. If the event is
    /// null, the thread handle is neither waited on nor closed.
    /// </summary>
    unsafe internal static void StopThread(ThreadContextType* pt)
    {
        void* h;
        void* t = *(void**)((int)pt + 16);
        if (t != null)
        {
            SetEvent(t);
            h = *(void**)((int)pt + 8);
            if (h != null)
            {
                // The wait is bounded, so the handle is closed after 10 seconds even if the thread
                // has not exited.
                WaitForSingleObject(h, 10000);
                CloseHandle(*(void**)((int)pt + 8));
                *(void**)((int)pt + 8) = null;
            }
            // The event is closed only after the thread handle, so it is still valid for as long
            // as the wait above may be running.
            CloseHandle(*(void**)((int)pt + 16));
            *(void**)((int)pt + 16) = null;
        }
    }

    /// <summary>
    /// Empties both report lists: the one headed at +100 (the output reports queued by
    /// HidIoOutputReport) and the one headed at +68. Each entry is unlinked from the front and
    /// freed until the head points back to itself. An empty list is left untouched.
    /// </summary>
    unsafe internal static void ClearReportLists(HidIoDeviceType* Ctx)
    {
        // The context starts with the critical section, so the context pointer is used as the
        // lock.
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)Ctx);
        _ListEntryType* h;
        _ListEntryType* t;
        _ListEntryType* v;
        _ListEntryType* @as = (_ListEntryType*)((int)Ctx + 100);
        v = *(_ListEntryType**)(@as);
        HidIoEntryType* by, @do;
        _ListEntryType* fi, id;
        if (v != @as)
        {
            do
            {
                @do = (HidIoEntryType*)v;
                _ListEntryType* @if;
                // @in is the entry's next link (word 0) and @if its previous link (word 1). The
                // two writes below make those neighbours point at each other, which cuts the entry
                // out.
                _ListEntryType* @in = *(_ListEntryType**)(@do);
                @if = *((_ListEntryType**)(@do) + 1);
                *(_ListEntryType**)(@if) = @in;
                *(_ListEntryType**)((int)@in + 4) = @if;
                // The entry is freed only after its neighbours are relinked, and the loop then
                // re-reads the head instead of following the freed entry.
                free(@do);
                v = *(_ListEntryType**)(@as);
            } while (v != @as);
        }
        // The second list is emptied with the same unlink-and-free loop.
        t = (_ListEntryType*)((int)Ctx + 68);
        h = *(_ListEntryType**)(t);
        if (h != t)
        {
            do
            {
                by = (HidIoEntryType*)h;
                id = *(_ListEntryType**)(by);
                fi = *((_ListEntryType**)(by) + 1);
                *(_ListEntryType**)(fi) = id;
                *(_ListEntryType**)((int)id + 4) = fi;
                free(by);
                h = *(_ListEntryType**)(t);
            } while (h != t);
        }
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)Ctx);
    }

    /// <summary>
    /// The order matters here. Both worker threads at +48 and +76 are stopped first, so no thread
    /// still waits on the event at +96 or touches the lists when they are closed and freed. The
    /// critical section is deleted last, after ClearReportLists has used it. A null context does
    /// nothing.
    /// </summary>
    unsafe internal static void HidIoTerminate(void* HidIoContext)
    {
        if (HidIoContext != null)
        {
            StopThread((ThreadContextType*)((int)HidIoContext + 48));
            StopThread((ThreadContextType*)((int)HidIoContext + 76));
            // This is the event that HidIoOutputReport signals after it queues a report.
            void* h = *(void**)((int)HidIoContext + 96);
            if (h != null)
            {
                CloseHandle(h);
                *(void**)((int)HidIoContext + 96) = null;
            }
            ClearReportLists((HidIoDeviceType*)HidIoContext);
            DeleteCriticalSection((_RTL_CRITICAL_SECTION*)HidIoContext);
            // The context itself is freed last, after every field inside it has been released.
            free(HidIoContext);
        }
    }

    /// <summary>
    /// Discards reports held by the driver for the handle at +44, then drops every report queued in
    /// this module.
    /// </summary>
    unsafe internal static void HidIoFlush(void* HidIoContext)
    {
        if (HidIoContext != null)
        {
            // The local lists are cleared whatever HidD_FlushQueue returns.
            HidD_FlushQueue(*(void**)((int)HidIoContext + 44));
            ClearReportLists((HidIoDeviceType*)HidIoContext);
        }
    }

    /// <summary>
    /// Each report is preceded by a 16-byte header: two list links that start out pointing at the
    /// header itself, the payload size at +8, and a zeroed word at +12. The caller gets the address
    /// just past the header. For Size 64 the block is 80 bytes and the returned pointer is block +
    /// 16. Returns null when malloc fails.
    /// </summary>
    unsafe internal static void* HidIoAllocateReport(size_t Size)
    {
        HidIoEntryType* h = (HidIoEntryType*)malloc(Size + 16);
        if (h != null)
        {
            *((HidIoEntryType**)(h) + 1) = h;
            *(HidIoEntryType**)(h) = h;
            *(int32_t*)((int)h + 8) = (int32_t)Size;
            *(int32_t*)((int)h + 12) = 0;
            return (void*)((int)h + 16);
        }
        return null;
    }

    unsafe internal static size_t HidIoOutputReport(
        void* HidIoContext,
        byte* Data
    )
    {
        // Data must come from HidIoAllocateReport, because the header is found by stepping back 16
        // bytes. Ownership of the block passes to this function whether or not the report is
        // queued.
        HidIoEntryType* h = (HidIoEntryType*)((int)(Data) - 16);
        _ListEntryType* t, v;
        size_t @as = 0;
        if (HidIoContext != null)
        {
            // The report is linked at the tail of the list headed at context offset +100, inside
            // the same critical section that ClearReportLists holds. This keeps output reports in
            // the order they were submitted.
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)HidIoContext);
            t = (_ListEntryType*)((int)HidIoContext + 100);
            // v is the current tail, read from the head's previous link. The writes give
            // entry.next = head, entry.prev = tail, tail.next = entry and head.prev = entry. For
            // an empty list the tail is the head itself, so both of the head's links end up
            // pointing at the entry.
            v = *(_ListEntryType**)((int)t + 4);
            *(_ListEntryType**)(h) = t;
            *((_ListEntryType**)(h) + 1) = v;
            *(HidIoEntryType**)(v) = h;
            *(HidIoEntryType**)((int)t + 4) = h;
            LeaveCriticalSection((_RTL_CRITICAL_SECTION*)HidIoContext);
            // The event at +96 is signalled only after the lock is released, so a thread woken by
            // it can take the lock straight away.
            SetEvent(*(void**)((int)HidIoContext + 96));
        }
        else
        {
            // With no context the report cannot be queued. The block is freed here and 6 is
            // returned, which is the same value HidIoGetString returns for a null context.
            @as = 6;
            free(h);
        }
        // 0 means the report was queued, and 6 means there was no context.
        return @as;
    }

    /// <summary>
    /// Returns 0 on success, the Win32 last error when HidD_GetIndexedString fails, or 6 for a null
    /// context. Size is the byte length of Data and is passed straight through to the driver.
    /// </summary>
    unsafe internal static size_t HidIoGetString(
        void* HidIoContext,
        size_t Index,
        size_t Size,
        byte* Data
    )
    {
        size_t h = 0;
        if (HidIoContext != null)
        {
            // HidD_GetIndexedString reports failure with a zero BOOLEAN, and only then is
            // GetLastError meaningful.
            if (HidD_GetIndexedString(*(void**)((int)HidIoContext + 44), Index, Data, Size) == 0)
            {
                h = GetLastError();
            }
        }
        else
        {
            h = 6;
        }
        return h;
    }

    /// <summary>
    /// Compares all 16 bytes in order. Returns 1 when equal and 0 at the first difference.
    /// </summary>
    unsafe internal static int32_t IsEqualGUID(
        _GUID* rguid1,
        _GUID* rguid2
    )
    {
        byte* left = (byte*)rguid1;
        byte* right = (byte*)rguid2;
        // A byte-by-byte loop, so neither GUID needs any particular alignment.
        for (size_t i = 0; i < 16; i++)
        {
            if (left[i] != right[i])
            {
                return 0;
            }
        }
        return 1;
    }

    /// <summary>
    /// me is cleared after termination, so repeated calls terminate once.
    /// </summary>
    unsafe internal static void HidNotifyTerminate()
    {
        if (me != null)
        {
            // Teardown goes through NotifyTerminateEx, which hands the pointer on to
            // NotifyTerminate.
            NotifyTerminateEx(me);
            me = null;
        }
    }

    /// <summary>
    /// A thin wrapper that always calls the W variant.
    /// </summary>
    unsafe internal static int32_t DispatchMessage(
        tagMSG* lpMsg
    )
    {
        return DispatchMessageW(lpMsg);
    }

    /// <summary>
    /// Forwards all four arguments to SendMessageW. Unlike the PostMessageW calls elsewhere,
    /// SendMessageW waits until the window has handled the message.
    /// </summary>
    unsafe internal static int32_t SendMessage(
        HWND__* hWnd,
        uint32_t Msg,
        uint32_t wParam,
        int32_t lParam
    )
    {
        return SendMessageW(hWnd, Msg, wParam, lParam);
    }

    /// <summary>
    /// The entries at slots 1–7 and 9–10 are cleared before the library whose handle they accompany
    /// is freed. The library handles sit in slots 0 and 8, and each is nulled after FreeLibrary so
    /// a second call does nothing.
    /// </summary>
    unsafe internal static void UnloadLibraries(NotifyCtx* h)
    {
        *((void**)(h) + 1) = null;
        *((void**)(h) + 2) = null;
        *((void**)(h) + 3) = null;
        *((void**)(h) + 4) = null;
        *((void**)(h) + 5) = null;
        *((void**)(h) + 6) = null;
        *((void**)(h) + 7) = null;
        HINSTANCE__* t;
        HINSTANCE__* v = *(HINSTANCE__**)(h);
        if (v != null)
        {
            FreeLibrary(v);
            *(void**)(h) = null;
        }
        *((void**)(h) + 9) = null;
        *((void**)(h) + 10) = null;
        t = *((HINSTANCE__**)(h) + 8);
        if (t != null)
        {
            FreeLibrary(t);
            *((void**)(h) + 8) = null;
        }
    }

    /// <summary>
    /// Walks the circular list headed at +252 and compares each record's device handle. Null and -1
    /// are rejected up front so they never match a record.
    /// </summary>
    unsafe internal static NotifyDataType* FindByHandle(
        NotifyCtx* h,
        void* Handle
    )
    {
        if ((Handle != null) && (Handle != (void*)-1))
        {
            void* v = (void*)((int)h + 252);
            // t starts at the head's first link, and the loop ends when it returns to the head
            // address v. An empty list therefore returns null at once.
            NotifyDataType* t = *(NotifyDataType**)v;
            while (t != v)
            {
                // Handles are compared by value, and the first record that matches is returned.
                if (t->Varying.DeviceHandle == Handle)
                {
                    return t;
                }
                // A record's first word is its next link, as in the other lists here.
                t = *(NotifyDataType**)t;
            }
        }
        return null;
    }

    /// <summary>
    /// Compares paths case-insensitively with lstrcmpiW against the path at record offset 44. A
    /// null path returns null.
    /// </summary>
    unsafe internal static NotifyDataType* FindByPath(
        NotifyCtx* h,
        char* DevPath
    )
    {
        if (DevPath != null)
        {
            void* v = (void*)((int)h + 252);
            NotifyDataType* t = *(NotifyDataType**)v;
            while (t != v)
            {
                // The path is compared in place at offset 44, the same place HidNotifyCallback
                // reads it from.
                if (lstrcmpiW(DevPath, (char*)((int)t + 44)) == 0)
                {
                    return t;
                }
                t = *(NotifyDataType**)t;
            }
        }
        return null;
    }

    /// <summary>
    /// Passes lpParameter, cast to NotifyCtx*, to wf and returns what wf returns.
    /// </summary>
    unsafe internal static size_t NotifyThreadProc(void* lpParameter)
    {
        return wf((NotifyCtx*)(lpParameter));
    }

    /// <summary>
    /// Posts message 0x12 to the notify thread and waits up to 10 seconds before closing its
    /// handle. Every record in the list at +252 is then removed through vy until the list head
    /// points back to itself. Libraries are unloaded last, after nothing can call into them any
    /// more.
    /// </summary>
    unsafe internal static void NotifyTerminate(NotifyCtx* h)
    {
        if (h->NotifyThread != null)
        {
            // The thread gets 10 seconds to exit before its handle is closed anyway.
            PostThreadMessageW(h->NotifyThreadId, 0x12, 0, 0);
            WaitForSingleObject(h->NotifyThread, 10000);
            CloseHandle(h->NotifyThread);
            // Nulling the handle makes a repeated call skip the thread shutdown.
            h->NotifyThread = null;
        }
        void* t = (void*)((int)h + 252);
        if (*(void**)t != t)
        {
            do
            {
                // The loop always takes the current first record, so it relies on vy unlinking it
                // on every pass.
                vy(h, *(NotifyDataType**)t, null);
            } while (*(void**)t != t);
        }
        UnloadLibraries(h);
    }

    unsafe internal static void NotifyHandleOpened(
        NotifyCtx* t,
        char* DevPath,
        void* h
    )
    {
        // Without a window there is nothing to receive the message, so no block is allocated.
        if (t->hWnd != null)
        {
            // The 524-byte heap block holds the wide device path from offset 0 and the handle at
            // offset 520. The block's address is sent as wParam, so the path must fit before
            // offset 520.
            WmHandleOpenedType* v = (WmHandleOpenedType*)HeapAlloc(GetProcessHeap(), 0, 524);
            // If HeapAlloc fails, the notification is dropped without any error.
            if (v != null)
            {
                // The 520 bytes before the handle hold 260 wide characters including the NUL, so
                // the path may be at most 259 characters long.
                lstrcpyW((char*)v, DevPath);
                *(void**)((int)v + 520) = h;
                // PostMessageW does not wait, so the block must stay allocated after this call. It
                // is never freed here.
                PostMessageW(t->hWnd, WM_HANDLE_OPENED, (uint)v, 0);
            }
        }
    }

    unsafe internal static void NotifyPortOpened(
        NotifyCtx* t,
        size_t PortNr,
        void* h
    )
    {
        // The window is read once into v, and that same value is both tested and used.
        HWND__* v = t->hWnd;
        if (v != null)
        {
            PostMessageW(v, WM_PORT_OPENED, (uint)h, (int)PortNr);
        }
    }

    unsafe internal static void NotifyHandleClosed(
        NotifyCtx* t,
        void* h
    )
    {
        // Same pattern as NotifyPortOpened, with lParam fixed at 0.
        HWND__* v = t->hWnd;
        if (v != null)
        {
            PostMessageW(v, WM_PORT_CLOSED, (uint)h, 0);
        }
    }

    /// <summary>
    /// Casts the untyped context to NotifyCtx* and runs the full NotifyTerminate sequence on it.
    /// </summary>
    unsafe internal static void NotifyTerminateEx(void* Context)
    {
        NotifyTerminate((NotifyCtx*)(Context));
    }

    /// <summary>
    /// Casts the context and forwards the path and handle unchanged.
    /// </summary>
    unsafe internal static void NotifyHandleOpenedEx(
        void* Context,
        char* DevPath,
        void* h
    )
    {
        NotifyHandleOpened((NotifyCtx*)(Context), DevPath, h);
    }

    unsafe internal static void NotifyPortOpenedEx(
        void* Context,
        size_t PortNr,
        void* h
    )
    {
        // Same message and parameters as NotifyPortOpened, taking an untyped context.
        HWND__* t = ((NotifyCtx*)(Context))->hWnd;
        if (t != null)
        {
            PostMessageW(t, WM_PORT_OPENED, (uint)h, (int)PortNr);
        }
    }

    /// <summary>
    /// Same message and parameters as NotifyHandleClosed, taking an untyped context.
    /// </summary>
    unsafe internal static void NotifyHandleClosedEx(
        void* Context,
        void* h
    )
    {
        HWND__* t = ((NotifyCtx*)(Context))->hWnd;
        if (t != null)
        {
            PostMessageW(t, WM_PORT_CLOSED, (uint)h, 0);
        }
    }

    /// <summary>
    /// Any stored reason other than uint.MaxValue, including 0 and 1, counts as being inside
    /// DllMain.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInDllMain()
    {
        int h;
        // uint.MaxValue means no DllMain call is in progress.
        if (__native_dllmain_reason == uint.MaxValue)
        {
            h = 0;
        }
        else
        {
            h = 1;
        }
        return h != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessAttach()
    {
        return ((__native_dllmain_reason == 1) ? 1 : 0) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInProcessDetach()
    {
        return ((__native_dllmain_reason == 0) ? 1 : 0) != 0;
    }

    /// <summary>
    /// True outside DllMain. Inside it, true only when the reason is neither 1 nor 0, as tested by
    /// IsInProcessAttach and IsInProcessDetach.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSafeForManagedCode()
    {
        int t;
        // This first block repeats the IsInDllMain test inline.
        if (__native_dllmain_reason == uint.MaxValue)
        {
            t = 0;
        }
        else
        {
            t = 1;
        }
        if (t == 0)
        {
            return true;
        }
        int h;
        if (((__native_dllmain_reason != 1 ? 1 : 0) & (__native_dllmain_reason != 0 ? 1 : 0)) != 0)
        {
            h = 1;
        }
        else
        {
            h = 0;
        }
        return h != 0;
    }

    /// <summary>
    /// Always throws and never returns, so callers need no code after it.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(
        System.Exception innerException,
        System.Exception nestedException
    )
    {
        throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Always throws a ModuleLoadException carrying only the message.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new b.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(
        string errorMessage,
        System.Exception innerException
    )
    {
        throw new b.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// InitializeUninitializer passes DomainUnload here.
    /// </summary>
    internal static void RegisterModuleUninitializer(System.EventHandler handler)
    {
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    [SecuritySafeCritical]
    unsafe internal static System.Guid FromGUID(_GUID* guid)
    {
        // Field layout: a 32-bit value at 0, 16-bit values at 4 and 6, then eight single bytes
        // from 8 to 15.
        System.Guid h = new System.Guid(*(uint*)(guid), *(uint16_t*)((int)guid + 4), *(uint16_t*)((int)guid + 6), *(uint8_t*)((int)guid + 8), *(uint8_t*)((int)guid + 9), *(uint8_t*)((int)guid + 0xA), *(uint8_t*)((int)guid + 11), *(uint8_t*)((int)guid + 12), *(uint8_t*)((int)guid + 13), *(uint8_t*)((int)guid + 14), *(uint8_t*)((int)guid + 15));
        return h;
    }

    [SecuritySafeCritical]
    unsafe internal static int32_t KeepAliveCallback(void* cookie)
    {
        // The method does no work and always returns 0.
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        int h;
        // The parentheses keep the startup-state test inside the second alternative only, so the
        // first alternative, wx() with nr false, is enough on its own to return true.
        if ((wx() && (!nr)) || ((wy() && (!nt)) && (__native_startup_state == __enative_startup_state.__uninitialized)))
        {
            h = 1;
        }
        else
        {
            h = 0;
        }
        return h != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsUninitialization()
    {
        // Returns the flag ns as it is stored.
        return ns;
    }

    internal static void ResetInitialized()
    {
        // Each of these Reset methods puts one state field back to its starting value and leaves
        // the others alone.
        s_initialized = 0;
    }

    internal static void ResetUninitialized()
    {
        s_uninitialized = 0;
    }

    internal static void ResetIsDefaultDomain()
    {
        s_isDefaultDomain = false;
    }

    internal static void ResetPerProcessState()
    {
        s_perProcessState = b.Progress.State.NotStarted;
    }

    internal static void ResetNativeState()
    {
        s_nativeState = b.Progress.State.NotStarted;
    }

    internal static void ResetPerAppDomainState()
    {
        s_perAppDomainState = b.Progress.State.NotStarted;
    }

    internal static void ResetVtablesState()
    {
        s_vtablesState = b.Progress.State.NotStarted;
    }

    [SecurityCritical]
    unsafe internal static void InitializeDefaultAppDomain(b.LanguageSupport* h)
    {
        // The message is stored in the handle before xb runs, so a later GcRootGet returns text
        // naming this step.
        GcRootAssign((ic*)(h), "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        xb();
    }

    [DebuggerStepThrough, SecurityCritical]
    unsafe internal static void InitializeUninitializer(b.LanguageSupport* h)
    {
        // The message is stored before registration, so a failure while DomainUnload is being
        // registered is reported with this text.
        GcRootAssign((ic*)(h), "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new System.EventHandler(DomainUnload));
    }

    [SecurityCritical]
    internal static void UninitializeAppDomain()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Native runtime teardup runs only when oc is set, and oc is then cleared so _cexit runs once.
    /// </summary>
    [SecurityCritical]
    unsafe internal static int32_t UninitializeDefaultDomain(void* cookie)
    {
        _exit_callback();
        nr = false;
        if (oc)
        {
            _cexit();
            // Putting the startup state back to uninitialized lets NeedsInitialization's second
            // condition hold again.
            __native_startup_state = __enative_startup_state.__uninitialized;
            oc = false;
        }
        nt = false;
        // Returns 0 in every case.
        return 0;
    }

    /// <summary>
    /// Interlocked.Exchange makes this run once per domain even if the event fires again. The
    /// thread that brings nu to 0 also runs xs, after the app-domain exit callbacks.
    /// </summary>
    [SecurityCritical, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), PrePrepareMethod]
    internal static void DomainUnload(object source, System.EventArgs arguments)
    {
        // If initialization never finished, an unload event does nothing and leaves
        // s_uninitialized at 0.
        if (s_initialized != 0)
        {
            if (Interlocked.Exchange(ref s_uninitialized, 1) == 0)
            {
                var value = Interlocked.Decrement(ref nu) == 0;
                UninitializeAppDomain();
                if (value)
                {
                    xs();
                }
            }
        }
    }

    /// <summary>
    /// Undoes the nu increment made in LanguageSupportInitialize. A failure here is rethrown
    /// together with the original exception.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    unsafe internal static void Cleanup(
        b.LanguageSupport* h,
        System.Exception innerException
    )
    {
        try
        {
            var value = Interlocked.Decrement(ref nu) == 0;
            UninitializeAppDomain();
            if (value)
            {
                xs();
            }
        }
        catch (System.Exception ex)
        {
            ThrowNestedModuleLoadException(innerException, ex);
        }
        catch
        {
            // The bare catch handles thrown objects that are not a System.Exception and passes
            // null as the nested exception.
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [SecurityCritical]
    unsafe internal static b.LanguageSupport* LanguageSupportConstruct(b.LanguageSupport* h)
    {
        // Allocates the GCHandle that GcRootAssign and GcRootGet use later, and that
        // LanguageSupportDestroy frees.
        GcRootConstruct((ic*)(h));
        return h;
    }

    [SecurityCritical]
    unsafe internal static void LanguageSupportDestroy(b.LanguageSupport* h)
    {
        GcRootDestroy((ic*)(h));
    }

    /// <summary>
    /// The message assigned first is what ThrowModuleLoadException reports, unless a later step
    /// replaces it.
    /// </summary>
    [DebuggerStepThrough, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), SecurityCritical]
    unsafe internal static void LanguageSupportInitialize(b.LanguageSupport* h)
    {
        bool t = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            GcRootAssign((ic*)(h), "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The increment sits in a finally block so that it cannot be interrupted part way.
            // Setting t alongside it lets the handlers call Cleanup only when nu was actually
            // incremented.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref nu);
                t = true;
            }
            xp(h);
        }
        catch (System.Exception ex)
        {
            if (t)
            {
                Cleanup(h, ex);
            }
            // GcRootGet returns whatever message the last GcRootAssign stored, so the exception
            // text names the step that failed.
            ThrowModuleLoadException(GcRootGet((ic*)(h)), ex);
        }
        catch
        {
            if (t)
            {
                Cleanup(h, (System.Exception)null);
            }
            ThrowModuleLoadException(GcRootGet((ic*)(h)), (System.Exception)null);
        }
    }

    [DebuggerStepThrough, SecuritySafeCritical]
    unsafe internal static ic* GcRootConstruct(ic* h)
    {
        // The handle starts with a null target, and GcRootAssign fills it later. GcRootDestroy
        // must free it exactly once.
        System.IntPtr value = (System.IntPtr)GCHandle.Alloc(null);
        *(void**)h = value.ToPointer();
        return h;
    }

    [SecurityCritical, DebuggerStepThrough]
    unsafe internal static void GcRootDestroy(ic* h)
    {
        // The handle is freed and the slot nulled, so a stale handle is never reused.
        GCHandle handle = (GCHandle)new System.IntPtr(*(void**)h);
        handle.Free();
        *(void**)h = null;
    }

    /// <summary>
    /// Only the handle's target changes. The handle value in *h stays the same, so every copy of
    /// that pointer remains valid.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    unsafe internal static ic* GcRootAssign(
        ic* h,
        string t
    )
    {
        GCHandle handle = (GCHandle)new System.IntPtr(*(void**)h);
        handle.Target = t;
        return h;
    }

    [SecuritySafeCritical]
    unsafe internal static string GcRootGet(ic* h)
    {
        GCHandle handle = (GCHandle)new System.IntPtr(*(void**)h);
        // The cast requires the target to be a string or null.
        return (string)handle.Target;
    }

    [SecurityCritical, DebuggerStepThrough]
    unsafe internal static System.ValueType GetLockHandleValue()
    {
        if (s_lockHandle != null)
        {
            // Returns the GCHandle boxed as a ValueType, or null when no handle pointer is stored.
            return (System.ValueType)GCHandle.FromIntPtr(new System.IntPtr(s_lockHandle));
        }
        return (null);
    }

    [DebuggerStepThrough, SecurityCritical]
    unsafe internal static void SetLockObject(object value)
    {
        s_lockHandle = null;
        // s_lockHandle is cleared before yf is called with the new object.
        yf(value);
    }

    [SecuritySafeCritical, DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool LockExists()
    {
        int h;
        // A lock exists exactly when yg returns a non-null object.
        if (yg() == null)
        {
            h = 0;
        }
        else
        {
            h = 1;
        }
        return (h != 0);
    }

    /// <summary>
    /// The first reference creates the lock object and resets the count. RemoveLockRef calls yh
    /// when the count returns to 0. Neither the count nor the check is atomic.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static void AddLockRef()
    {
        if (!LockExists())
        {
            SetLockObject(new object());
            s_lockRefCount = 0;
        }
        s_lockRefCount = s_lockRefCount + 1;
    }

    [DebuggerStepThrough, SecurityCritical]
    internal static void RemoveLockRef()
    {
        // yh runs on the call that brings the count from 1 down to 0.
        s_lockRefCount = s_lockRefCount - 1;
        if (s_lockRefCount == 0)
        {
            yh();
        }
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static void EnterLock()
    {
        // Monitor.Enter throws ArgumentNullException for a null object, which is why TryEnterLock
        // checks LockExists first.
        Monitor.Enter(yg());
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static void ExitLock()
    {
        Monitor.Exit(yg());
    }

    [SecurityCritical, DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        // Returns false without blocking when no lock exists. TryExitLock follows the same rule,
        // so the two calls stay paired.
        bool h = false;
        if (LockExists())
        {
            EnterLock();
            h = true;
        }
        return h;
    }

    [DebuggerStepThrough, SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool h = false;
        if (LockExists())
        {
            ExitLock();
            h = true;
        }
        return h;
    }

    [DebuggerStepThrough, SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        // Adds a reference first, then reports whether a lock object exists.
        AddLockRef();
        return LockExists();
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static void UninitializeLock()
    {
        // Each call drops one reference taken by InitializeLock.
        RemoveLockRef();
    }

    /// <summary>
    /// Appends func to an encoded function-pointer table and grows the table when it is full.
    /// Returns 0 on success. Returns -1 for a null func, when the lock does not exist, or when
    /// memory runs out.
    /// </summary>
    [SecurityCritical]
    unsafe internal static int32_t _atexit_helper(
        delegate*<void> func,
        uint32_t* __pexit_list_size,
        delegate*<void>** __ponexitend_e,
        delegate*<void>** __ponexitbegin_e
    )
    {
        bool locked = true;
        delegate*<void>* end;
        delegate*<void>* begin;
        delegate*<void> registered = null;
        if (func == null)
        {
            return (-1);
        }
        // TryEnterLock returns false when no lock exists, and the method then goes straight to
        // returning -1.
        if (TryEnterLock() == locked)
        {
            try
            {
                try
                {
                    begin = (delegate*<void>*)DecodePointer(*__ponexitbegin_e);
                    end = (delegate*<void>*)DecodePointer(*__ponexitend_e);
                    int32_t count = (int)end - (int)begin;
                    // The size is counted in 4-byte entries, and count is in bytes, so count >> 2
                    // is the number of entries used. The table is full once used entries exceed
                    // size − 1.
                    if (*__pexit_list_size - 1 < (uint32_t)count >> 2)
                    {
                        // Worked case: with size 32 and 32 entries written, count is 128, 128 >> 2
                        // is 32, and 31 < 32, so the table grows. With 31 entries written, 31 < 31
                        // fails and the new entry goes into the last free slot.
                        try
                        {
                            // Growth doubles the byte size but adds at most 2048 bytes. 32 entries
                            // (128 bytes) grow to 256 bytes, and the recorded size becomes 64
                            // entries.
                            uint32_t bytes = *__pexit_list_size * 4;
                            uint32_t grow;
                            if (bytes < 2048u)
                            {
                                grow = bytes;
                            }
                            else
                            {
                                grow = 2048u;
                            }
                            // ReAllocHGlobal keeps the existing contents, so the entries already
                            // registered survive the move.
                            System.IntPtr block = Marshal.ReAllocHGlobal(new System.IntPtr(begin), new System.IntPtr((int)(bytes + grow)));
                            // end keeps the same byte offset into the reallocated block, because
                            // ReAllocHGlobal may move it.
                            end = (delegate*<void>*)((int)block.ToPointer() + count);
                            begin = (delegate*<void>*)block.ToPointer();
                            uint32_t v = *__pexit_list_size;
                            uint32_t added;
                            // The size grows by at most 512 entries, which is the 2048-byte cap
                            // divided by 4. For 1024 entries, bytes is 4096 and grow is 2048, so
                            // the block becomes 6144 bytes and the size becomes 1536.
                            if (512u < v)
                            {
                                added = 512u;
                            }
                            else
                            {
                                added = v;
                            }
                            *__pexit_list_size = v + added;
                        }
                        catch (System.OutOfMemoryException)
                        {
                            // On OutOfMemoryException the table grows by just 16 bytes, four
                            // entries. end is moved by the same distance that begin moved.
                            System.IntPtr block = Marshal.ReAllocHGlobal(new System.IntPtr(begin), new System.IntPtr((int)(*__pexit_list_size * 4 + 16)));
                            end = (delegate*<void>*)((int)block.ToPointer() - (int)begin + (int)end);
                            begin = (delegate*<void>*)block.ToPointer();
                            *__pexit_list_size = *__pexit_list_size + 4;
                        }
                    }
                    *end = func;
                    end = end + 1;
                    // registered marks success. An OutOfMemoryException from the fallback growth
                    // is swallowed below and leaves it null, so the method returns -1.
                    registered = func;
                    *__ponexitbegin_e = (delegate*<void>*)EncodePointer(begin);
                    *__ponexitend_e = (delegate*<void>*)EncodePointer(end);
                }
                catch (System.OutOfMemoryException)
                {
                }
            }
            finally
            {
                // The lock is released even when the growth or write throws.
                TryExitLock();
            }
            if (registered != null)
            {
                return 0;
            }
        }
        return -1;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    unsafe internal static int32_t _initatexit_m()
    {
        bool v = true;
        int32_t t = 0;
        // 1 is returned only when InitializeLock reports a lock. Otherwise nothing is allocated
        // and 0 is returned.
        if (InitializeLock() == v)
        {
            // The initial table is 128 bytes, which is the 32 four-byte entries recorded in og.
            System.IntPtr h = Marshal.AllocHGlobal(128);
            oh = (delegate*<void>*)EncodePointer(h.ToPointer());
            oi = oh;
            og = (uint32_t)32;
            t = 1;
        }
        return t;
    }

    [DebuggerStepThrough, SecurityCritical]
    unsafe internal static int32_t _initatexit_app_domain()
    {
        bool t = true;
        // Unlike _initatexit_m, this returns 1 even when InitializeLock reports no lock. In that
        // case the three app-domain fields keep their previous values.
        if (InitializeLock() == t)
        {
            System.IntPtr h = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(h.ToPointer());
            // Begin and end start at the same encoded value, so the table is empty. Decoding
            // either one gives the block address.
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = (uint32_t)32;
        }
        return (1);
    }

    [DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        // Uses the module that contains b.ThisModule, so tokens resolve against this module's
        // metadata.
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    [DebuggerStepThrough, SecurityCritical]
    unsafe internal static delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
    {
        System.IntPtr h;
        System.RuntimeMethodHandle t;
        System.ModuleHandle v = GetThisModuleHandle();
        // The function-pointer value is treated as a metadata token of this module and resolved to
        // its native entry point.
        t = v.ResolveMethodHandle((int)methodToken);
        // GetFunctionPointer gives the native entry point as an IntPtr, which is returned here as
        // an unmanaged function pointer.
        h = t.GetFunctionPointer();
        return (delegate*<void*>)h.ToPointer();
    }
}
