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
        Default = 0,
        Anonymous = 1,
        Identify = 2,
        Impersonate = 3,
        Delegate = 4,
    }

    public enum AuthenticationLevel
    {
        Default = 0,
        None = 1,
        Connect = 2,
        Call = 3,
        Packet = 4,
        PacketIntegrity = 5,
        PacketPrivacy = 6,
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
