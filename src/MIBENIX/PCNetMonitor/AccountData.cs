using System;

using System.Net;
using System.Xml.Serialization;


namespace MIBENIX.PCNetMonitor
{
    [Serializable()]
    public class AccountData
    {
        public string Header       { get; set; }
        public IPAddress PCaddress { get; set; }
        public string Username     { get; set; }
        public string Password     { get; set; }
        public string Domain       { get; set; }
        public string Authority    { get; set; }

        /// <summary>
        /// Non-null defaults give an unset account every field. IPAddress.None marks that no
        /// address was chosen.
        /// </summary>
        public AccountData()
        {
            this.Header     = "PCNetMonitor Account Information";
            this.PCaddress  = IPAddress.None;
            this.Username   = string.Empty;
            this.Password   = string.Empty;
            this.Domain     = string.Empty;
            this.Authority  = string.Empty;
        }

        /// <summary>
        /// The authority of a WMI connection for a domain account: the authority, NTLM when none is
        /// given, and the domain, such as ntlmdomain:DOMAIN. Null without a domain.
        /// </summary>
        public string WmiAuthority()
        {
            if (string.IsNullOrEmpty(this.Domain))
            {
                return null;
            }
            return (string.IsNullOrEmpty(this.Authority) ? "ntlmdomain" : this.Authority) + ":" + this.Domain;
        }
    }
}
