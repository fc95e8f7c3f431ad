/*
 * Declares the managed delegate types that native driver functions are called through. Each
 * returns the driver's FT_STATUS result code, and most take the device handle as an IntPtr first
 * argument. All of them use the stdcall convention.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace FTD2XX_NET
{
  /// <summary>
  /// Interopt wrapper class for FTD2XX.DLL
  /// </summary>
  public partial class FTDI
  {
    #region FTD2XX INTEROPT DELEGATE DEFINITIONS

    /// <summary>
    /// StdCall must match how the native library exports its functions, or the stack is left
    /// unbalanced after each call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate FT_STATUS CyclePortDelegate(IntPtr ftHandle);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate FT_STATUS PurgeDelegate(IntPtr ftHandle);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate FT_STATUS ResetDelegate(IntPtr ftHandle);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate FT_STATUS RestartDelegate(IntPtr ftHandle);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate FT_STATUS GetDriverVersionDelegate(IntPtr ftHandle, ref UInt32 lpdwDriverVersion);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate FT_STATUS CreateDeviceInfoListDelegate();
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate FT_STATUS SetVidPidDelegate(UInt16 wVID, UInt16 wPID);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate FT_STATUS SetFlowControlDelegate(IntPtr ftHandle, UInt16 usFlowControl, byte uXon, byte uXoff);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate FT_STATUS GetQueueStatusDelegate(IntPtr ftHandle, ref UInt32 dwSize);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate FT_STATUS SetBaudRateDelegate(IntPtr ftHandle, UInt32 dwCount);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate FT_STATUS CloseDelegate(IntPtr ftHandle);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate FT_STATUS GetBitModeDelegate(IntPtr ftHandle, ref byte ucMode);

    #endregion
  }
}
