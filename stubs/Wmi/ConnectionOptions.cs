// Stand-in for the WMI service of the monitored Windows computer (System.Management): Mono's
// System.Management does not work and no Windows host can be had here. See README.md.
using System;

namespace System.Management
{
    /// <summary>
    /// The account and settings a connection is made with.
    /// </summary>
    public class ConnectionOptions
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public TimeSpan Timeout { get; set; }
        public ImpersonationLevel Impersonation { get; set; }
        public AuthenticationLevel Authentication { get; set; }
        public bool EnablePrivileges { get; set; }
        public string Authority { get; set; }
        public object Context { get; set; }

        public ConnectionOptions()
        {
            this.Timeout = TimeSpan.MaxValue;
            this.Impersonation = ImpersonationLevel.Impersonate;
            this.Authentication = AuthenticationLevel.Unchanged;
        }
    }

    public enum ImpersonationLevel
    {
        Impersonate = 3,
    }

    public enum AuthenticationLevel
    {
        Unchanged = -1,
    }

    /// <summary>
    /// What WMI throws for an unknown class, instance or property.
    /// </summary>
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}
