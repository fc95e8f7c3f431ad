/*
 * Builds WMI connection options and connects a management scope on a named machine. The result of
 * CreateConnectionOptions is passed into ConnectToScope, which returns the scope already
 * connected.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Hardware.Wmi
{
    class WmiConnector
    {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Management.ConnectionOptions CreateConnectionOptions()
        {
            return new System.Management.ConnectionOptions()
            {
                Impersonation = System.Management.ImpersonationLevel.Impersonate,
                Authentication = System.Management.AuthenticationLevel.Default,
                EnablePrivileges = true
            };
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Management.ManagementScope ConnectToScope(string machineName, System.Management.ConnectionOptions options, string path)
        {
            System.Management.ManagementScope s = new System.Management.ManagementScope();
            // The path is a string-table prefix, then machineName, then path, joined with no
            // separator added between them.
            s.Path = new System.Management.ManagementPath(Localization.StringTable.Qt8DPbgXKS(41618) + machineName + path);
            s.Options = options;
            // Path and Options must be set before Connect uses them; a connection failure is not
            // caught here and reaches the caller.
            s.Connect();
            return s;
        }
    }
}
