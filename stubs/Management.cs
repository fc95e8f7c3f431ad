// Stand-in for the WMI host (System.Management): Mono's implementation throws
// NotImplementedException and Linux has no WMI service. Connecting works; every query finds
// no objects on this machine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    public enum ImpersonationLevel { Default, Anonymous, Identify, Impersonate, Delegate }

    public enum AuthenticationLevel { Default, None, Connect, Call, Packet, PacketIntegrity, PacketPrivacy, Unchanged }

    public class ConnectionOptions
    {
        public ImpersonationLevel Impersonation { get; set; }
        public AuthenticationLevel Authentication { get; set; }
        public bool EnablePrivileges { get; set; }
    }

    public class ManagementPath
    {
        public ManagementPath(string path) { }
    }

    public class ManagementScope
    {
        public ManagementPath Path { get; set; }
        public ConnectionOptions Options { get; set; }
        public void Connect() { }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString) { }
    }

    public class ManagementObject
    {
        public object this[string propertyName] { get { return null; } }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> items = new List<ManagementObject>();
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) { }
        // This machine has no WMI provider, so the query finds nothing.
        public ManagementObjectCollection Get() { return new ManagementObjectCollection(); }
        public void Dispose() { }
    }
}
