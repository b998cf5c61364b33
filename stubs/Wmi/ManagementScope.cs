// Stand-in for the WMI service of the monitored Windows computer (System.Management): Mono's
// System.Management does not work and no Windows host can be had here. See README.md.
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace System.Management
{
    /// <summary>
    /// A connection to the namespace \\address\root\cimv2. The host answers only for this
    /// machine's own addresses, and takes the account given by WMI_STANDIN_USER and
    /// WMI_STANDIN_PASSWORD, or the current user when no user name is given. With
    /// WMI_STANDIN_DOMAIN that account is of the domain, which the authority must name as
    /// ntlmdomain:DOMAIN.
    /// </summary>
    public class ManagementScope
    {
        public ManagementPath Path { get; set; }
        private ConnectionOptions m_options;

        public ManagementScope(string path, ConnectionOptions options)
        {
            this.Path = new ManagementPath(path);
            this.m_options = options ?? new ConnectionOptions();
        }

        public void Connect()
        {
            // \\server\root\cimv2
            string strServer = this.Path.Path.TrimStart('\\').Split('\\')[0];
            if (!IsThisMachine(strServer))
            {
                throw new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));
            }

            if (!string.IsNullOrEmpty(this.m_options.Username))
            {
                string strUser = Environment.GetEnvironmentVariable("WMI_STANDIN_USER");
                string strPassword = Environment.GetEnvironmentVariable("WMI_STANDIN_PASSWORD");
                string strDomain = Environment.GetEnvironmentVariable("WMI_STANDIN_DOMAIN");
                string strAuthority = string.IsNullOrEmpty(strDomain) ? string.Empty : "ntlmdomain:" + strDomain;
                if (string.IsNullOrEmpty(strUser) ||
                    !string.Equals(this.m_options.Username, strUser, StringComparison.OrdinalIgnoreCase) ||
                    this.m_options.Password != (strPassword ?? string.Empty) ||
                    !string.Equals(this.m_options.Authority ?? string.Empty, strAuthority, StringComparison.OrdinalIgnoreCase))
                {
                    throw new UnauthorizedAccessException("Access is denied. (Exception from HRESULT: 0x80070005 (E_ACCESSDENIED))");
                }
            }
        }

        // The loopback range and the addresses of this machine's interfaces.
        private static bool IsThisMachine(string strServer)
        {
            IPAddress address;
            if (!IPAddress.TryParse(strServer, out address))
            {
                return false;
            }
            if (IPAddress.IsLoopback(address))
            {
                return true;
            }
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation ip in nic.GetIPProperties().UnicastAddresses)
                {
                    if (ip.Address.Equals(address))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// A namespace path, or the relative path of a class or instance such as
    /// Win32_PerfRawData_PerfOS_Processor.Name='_Total'.
    /// </summary>
    public class ManagementPath
    {
        public string Path { get; set; }

        public string RelativePath
        {
            get { return this.Path; }
            set { this.Path = value; }
        }

        public ManagementPath()
        {
            this.Path = string.Empty;
        }

        public ManagementPath(string path)
        {
            this.Path = path;
        }

        public override string ToString()
        {
            return this.Path;
        }
    }

    public class ObjectQuery
    {
        public string QueryString { get; set; }

        public ObjectQuery(string query)
        {
            this.QueryString = query;
        }
    }
}
