/*
 * Builds a list of DeviceInfo records from a WMI query against the local machine. GetDevices opens
 * a scope through WmiConnector and runs a query; both the scope path and the query text are looked
 * up from StringTable. It then walks the results and keeps only those whose caption contains a
 * marker string. Each kept caption becomes one record, with a short name cut from the caption's
 * tail and the full caption as its description.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Hardware.Devices
{
    /// <summary>
    /// Stores a name and a description as plain strings, with no checks on either value.
    /// </summary>
    class DeviceInfo
    {
        private string name;
        private string description;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetName()
        {
            return name;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetName(string value)
        {
            name = value;
        }

        public string Description
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return description;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                description = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Collections.Generic.List<DeviceInfo> GetDevices()
        {
            List<DeviceInfo> devices = new List<DeviceInfo>();
            System.Management.ConnectionOptions options = Hardware.Wmi.WmiConnector.CreateConnectionOptions();
            // The connection targets the machine named by Environment.MachineName, so the query
            // always describes the local host.
            System.Management.ManagementScope scope = Hardware.Wmi.WmiConnector.ConnectToScope(System.Environment.MachineName, options, Localization.StringTable.Qt8DPbgXKS(41626));
            System.Management.ObjectQuery query = new System.Management.ObjectQuery(Localization.StringTable.Qt8DPbgXKS(41652));
            System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher(scope, query);

            DeviceInfo device;
            string caption;
            object value;

            using (searcher)
            {
                caption = null;
                foreach (System.Management.ManagementObject item in searcher.Get())
                {
                    // Null results, and results with no value for the looked-up property, are
                    // skipped and add nothing to the list.
                    if (item != null)
                    {
                        value = item[Localization.StringTable.Qt8DPbgXKS(41780)];
                        if (value != null)
                        {
                            caption = value.ToString();
                            // Captions without the marker are dropped, so the returned list can be
                            // empty but is never null.
                            if (caption.Contains(Localization.StringTable.Qt8DPbgXKS(41798)))
                            {
                                device = new DeviceInfo();
                                // The name runs from the last occurrence of a separator string to
                                // the end of the caption, with two further looked-up substrings
                                // removed.
                                device.SetName(caption.Substring(caption.LastIndexOf(Localization.StringTable.Qt8DPbgXKS(41832))).Replace(Localization.StringTable.Qt8DPbgXKS(8340), string.Empty).Replace(Localization.StringTable.Qt8DPbgXKS(23578), string.Empty));
                                // The description keeps the whole caption unchanged, so the
                                // original text stays available after the name is trimmed.
                                device.Description = caption;
                                devices.Add(device);
                            }
                        }
                    }
                }
            }
            // The list follows the order the searcher returned its results; the using block
            // disposes the searcher before this return.
            return devices;
        }
    }
}
