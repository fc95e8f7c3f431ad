using System;
using System.Runtime.InteropServices;

namespace FTD2XX_NET
{
  /// <summary>
  /// Loads FTD2XX.DLL and calls its exports through the delegates. Where the library cannot be
  /// loaded (no FTDI driver, or no Windows loader) IsLoaded is false and every call reports
  /// FT_OTHER_ERROR.
  /// </summary>
  public partial class FTDI
  {
    [DllImport("kernel32.dll")]
    private static extern IntPtr LoadLibrary(string dllToLoad);
    [DllImport("kernel32.dll")]
    private static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate FT_STATUS OpenDelegate(UInt32 index, ref IntPtr ftHandle);

    private IntPtr hFTD2XXDLL = IntPtr.Zero;

    public FTDI()
    {
      try
      {
        hFTD2XXDLL = LoadLibrary("FTD2XX.DLL");
      }
      catch (Exception)
      {
        // DllNotFoundException or EntryPointNotFoundException: there is no Windows loader here.
        hFTD2XXDLL = IntPtr.Zero;
      }
    }

    public bool IsLoaded
    {
      get { return hFTD2XXDLL != IntPtr.Zero; }
    }

    private T Function<T>(string name) where T : class
    {
      IntPtr address = GetProcAddress(hFTD2XXDLL, name);
      return address == IntPtr.Zero ? null : Marshal.GetDelegateForFunctionPointer(address, typeof(T)) as T;
    }

    /// <summary>
    /// Has the driver build its list of attached devices again.
    /// </summary>
    public FT_STATUS CreateDeviceInfoList()
    {
      CreateDeviceInfoListDelegate create = IsLoaded ? Function<CreateDeviceInfoListDelegate>("FT_CreateDeviceInfoList") : null;
      return create == null ? FT_STATUS.FT_OTHER_ERROR : create();
    }

    /// <summary>
    /// Opens the device at index at the given baud rate; IntPtr.Zero when it cannot be opened.
    /// </summary>
    public IntPtr Open(UInt32 index, UInt32 baudRate)
    {
      IntPtr ftHandle = IntPtr.Zero;
      OpenDelegate open = IsLoaded ? Function<OpenDelegate>("FT_Open") : null;
      if (open == null || open(index, ref ftHandle) != FT_STATUS.FT_OK)
      {
        return IntPtr.Zero;
      }
      Function<SetBaudRateDelegate>("FT_SetBaudRate")(ftHandle, baudRate);
      return ftHandle;
    }
  }
}
