/*
 * Holds static references to the main, threshold and settings forms, plus a localized scanner type
 * string.
 */
using System.Runtime.CompilerServices;
namespace ObnoBex
{
    public class Global
    {

        public static string ScannerDeviceType = Localization.StringTable.Qt8DPbgXKS(40978);
        internal static frmMain MainForm;
        internal static frmThreshold ThresholdForm;
        internal static frmSettings SettingsForm;


        [MethodImpl(MethodImplOptions.NoInlining)]
        public Global()
        {
            MainForm = null;
            ThresholdForm = null;
            SettingsForm = null;
        }

    }
}
