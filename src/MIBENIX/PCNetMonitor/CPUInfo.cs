/*
 * Reads health figures from a Windows host, local or remote, over WMI: OS version and bitness,
 * RAM, processor count, time zone, uptime, CPU, memory, paging, C: disk use, thread count, NIC
 * packet and byte rates, and established TCP connections. Connect must run first: it opens a
 * ManagementScope on the host's root\cimv2 namespace and reads the OS version. When bSetupCounters
 * is true it also reads host facts, then builds the system and network counter objects through
 * SetupSysCounters and SetupNetCounters. The rate methods GetCPU, GetPageRate, GetNetPackets and
 * GetNetKBps each keep their previous raw value and timestamp in the u_old fields and return the
 * change over the elapsed time, so each call moves the baseline for the next one. Progress and
 * error text goes to ParentForm, which has to be assigned before Connect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;
using Microsoft.Win32;              // For RegistryKey, etc
using System.Net.NetworkInformation;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace MIBENIX.PCNetMonitor
{
	/// Provide  System CPU monitoring: System Uptime, physical memory, CPU percent,  paging rate, disk percent, thread count
    /// Provide Net monitoring:  Network packet rates, Byte/sec, Number of Connections
	
	internal class CPUInfo
	{
        /// ManagementScope is a class form the WMI and is the foundation to every CPUInfo object. 
        /// It provides all necessary connections for information requests from the remote computer.
        ManagementScope m_mgmtScope;

        /// ConnectionOptions class, defines the protocol and authentication information connecting 
        /// to a namespace on an IP address.
        ConnectionOptions options;

        // Sys Fields: 1. Physical Mem, Uptime, Managed Ojects to Win32 WMI calls
        ManagementClass mc_Mem;
        /// <summary>
        /// Class handle for the TCP connection counter. SetupNetCounters points it at the first of
        /// Win32_PerfRawData_Tcpip_TCP, _TCPv4 or _TCPv6 whose instances load, and GetNetCons
        /// enumerates it again on every call.
        /// </summary>
        ManagementClass mc_NetCon;
        /// <summary>
        /// Instance collection of the memory counter class. SetupSysCounters requires exactly one
        /// instance, and GetMem fetches the collection again on every call.
        /// </summary>
        ManagementObjectCollection moc_Mem;
        ManagementObjectCollection moc_NetCon;

        // Sys Fields: 1. CPU Percent, 2. Paging Rate, 3. Disk Percent, 4.Thread Count
        // Interface to WMI Win32 Management classes
        ManagementPath mp_CPU;
        /// <summary>
        /// Keyed to logical disk 'c:', so the disk percent always describes that drive only.
        /// </summary>
        ManagementPath mp_Disk;
        ManagementPath mp_Proc;
        ManagementPath mp_Mem;

        // Management classes managment objects
        ManagementObject mobj_CPU;
        ManagementObject mobj_Disk;
        ManagementObject mobj_Proc;
        /// <summary>
        /// The single memory counter instance taken from moc_Mem. It supplies Frequency_PerfTime
        /// for d_CpuFrequency and the raw page-fault counter for GetPageRate.
        /// </summary>
        ManagementObject mobj_Mem;

        //Net Fields: 1. Net Packet Rate, 2. Net KBps, 3. Net Connections
        //Management Path Fields
        ManagementPath mp_NetCon;
        ManagementPath mp_NetTcpIp;

        // Management Object Fields
        ManagementObject mobj_NetCon;
        /// <summary>
        /// Counter instance of the chosen NIC, read by both GetNetPackets and GetNetKBps. Each of
        /// those calls Get() on it, so the two rates come from separate samples.
        /// </summary>
        ManagementObject mobj_NetTcpIp;

        /// Saved performance counter values for calculating rate per second
        UInt32 u_oldPages;
        /// <summary>
        /// Previous raw sample and timestamp of each rate counter. They start at zero, and each
        /// rate method overwrites its own pair after computing, so a result spans the time since
        /// that method's last call.
        /// </summary>
        UInt64 u_oldCPU;
        UInt64 u_oldCPUtime;
        UInt64 u_oldPagesTime;
        UInt32 u_oldNETpps;
        UInt64 u_oldNETbps;
        UInt64 u_oldNETppsTime;
        UInt64 u_oldNETbpsTime;

        /// CPU timer frequencies of counters in Hz
        double d_NetFrequency;
        /// <summary>
        /// Ticks per second of the perf timestamps. d_CpuFrequency comes from the memory counter
        /// and is used by GetPageRate; d_NetFrequency comes from the NIC counter and is used by
        /// both network rates. Timestamp growth divided by these gives seconds.
        /// </summary>
        double d_CpuFrequency;

        // Physical Memory
        double m_physicalRAM;
        /// <summary>
        /// Logical processor count. It stays 1 unless GetNumCPU reads a value.
        /// </summary>
        int m_numCPU;
        /// <summary>
        /// Whole hours from UTC, truncated by GetTimeZone.
        /// </summary>
        int m_TimeZone;
        string m_OSVersionNum;
        eOSVersion m_OSVersionName;
        /// <summary>
        /// Set from processor AddressWidth in GetOSVersion. It also decides how GetNetPackets
        /// unboxes PacketsPersec.
        /// </summary>
        bool m_Is64Bit;
        string m_hostName;
        string m_ipAddress;
        /// <summary>
        /// These credentials go into ConnectionOptions. Connect clears both when the target is the
        /// local host.
        /// </summary>
        string m_userName;
        string m_userPasswd;
        string m_LogFilePath;
        /// <summary>
        /// An empty value makes SetupNetCounters choose and rewrite a NIC name. Any other value is
        /// put into the counter path as it stands.
        /// </summary>
        string m_NicName;

        /// <summary>
        /// Set by Connect. It selects NetworkInterface enumeration instead of WMI in
        /// GetNICnameList, and picks return code 2 instead of 1.
        /// </summary>
        bool m_bIsLocal;
        /// <summary>
        /// Status flags set during Connect and SetupNetCounters. m_GoodNumPorts gates GetNetCons,
        /// which returns 0 while the flag is false.
        /// </summary>
        bool m_GoodNet;
        bool m_GoodRtu;
        bool m_GoodNumPorts;

        /// <summary>
        /// Full path of the NIC listing written by GetNICnameList.
        /// </summary>
        public string m_netlogPath;
        /// <summary>
        /// Shared buffer for error text built in the catch blocks before it is passed to
        /// ParentForm.EchoError.
        /// </summary>
        string strMsg;

        //========================================================
        // Properties
        //-------------------------------
        public string LogFilePath
        {
            get { return m_LogFilePath; }
            set { m_LogFilePath = value; }
        }
        public string NicName
        {
            get { return m_NicName; }
            set { m_NicName = value; }
        }
        public string OSVersionNum
        {
            get { return m_OSVersionNum; }
        }
        public eOSVersion OSVersionName
        {
            get { return m_OSVersionName; }
        }
        public int NumCPU
        {
            get { return m_numCPU; }
        }
        public bool Is64bit
        {
            get { return m_Is64Bit; }
        }
        public int TimeZone
        {
            get { return m_TimeZone; }
        }
        public double Memory
        {
            get { return m_physicalRAM; }
        }
        public string HostName
        {
            get { return m_hostName; }
        }
        //-----------------------------

        public MainForm1 ParentForm
        {
            // Receives progress and error text. InitializeFields sets it to null, so the owner
            // must assign it before Connect, whose progress and error paths call it.
            get;
            set;
        }

        // The authority of a domain account, such as ntlmdomain:DOMAIN; null for an account of the
        // host itself.
        public string Authority
        {
            get;
            set;
        }

        //===================================================================================
        /// Constructor #1
		public CPUInfo(string ipAddress)
		{
            // Null credentials leave ConnectionOptions to use the identity of the running process.
            this.m_ipAddress = ipAddress;
            this.m_userName = null;
            this.m_userPasswd = null;
            // InitializeFields runs after the address and credentials are stored, and it does not
            // touch them.
            InitializeFields();
		}

		/// Constructor #2
		public CPUInfo(string ipAddress, string userName, string password)
		{
            this.m_ipAddress = ipAddress;
            this.m_userName = userName;
            this.m_userPasswd = password;
            InitializeFields();
		}

        //======================================================================
        // Initialize member field first 
        private void InitializeFields()
        {
            // An empty NIC name asks SetupNetCounters to find one.
            this.NicName = string.Empty;

            // Zero baselines mean the first call of each rate method measures from zero. Setup
            // calls GetCPU, GetNetPackets and GetNetKBps once, so later polls measure from a real
            // sample.
            u_oldCPU = 0;
            u_oldCPUtime = 0;
            u_oldNETpps = 0;
            u_oldNETppsTime = 0;
            u_oldNETbps = 0;
            u_oldNETbpsTime = 0;
            u_oldPages = 0;
            u_oldPagesTime = 0;

            // A null scope makes GetUptime, GetTime, GetNumCPU, GetOSVersion and GetTimeZone
            // return early until Connect builds one.
            m_mgmtScope = null;

            // Reset
            m_OSVersionNum = string.Empty;
            m_OSVersionName = eOSVersion.Unknown;
            m_Is64Bit = false;
            m_physicalRAM = 0.0;
            // One processor is the fallback when no count is read.
            m_numCPU = 1;
            m_bIsLocal = false;
            m_GoodNet = false;
            m_GoodRtu = false;
            m_netlogPath = string.Empty;
            //------------
            ParentForm = null;
        }

        //======================================================================
        /// <summary>
        /// Connect to a computer to specific credentials
        /// </summary>
        /// <param name="bIslocal">connect to local computer</param>
        /// <param name="bSetupCounters">Used for Data monitoring (on startup only)</param>
        /// <returns> 
        /// 1     = connected to remote host, fully functional
        /// 2     = connected to local host, fully functional
        /// 0     = general WMI exception thrown
        ///-1     = Access Denied
        ///-2     = CPU Class, memory throws exception
        ///-3     = NetClass Not Supported, Net packet, kbps, connections no function
        ///-4     = OS version unknown
        /// </returns>
        public int Connect(bool bIsLocal, bool bSetupCounters)
        {
            // Return codes follow the order of steps. Access denial and other scope errors come
            // first, then the OS version check. Host info, system counters and network counters
            // follow only when bSetupCounters is true.
            m_bIsLocal = bIsLocal;

            if (m_bIsLocal)
            {
                // WMI refuses user credentials on a local connection, so both are cleared and the
                // local host is reached with the process's own identity.
                m_userName = null;
                m_userPasswd = null;
            }

            options = new ConnectionOptions();
            options.Username = m_userName;
            options.Password = m_userPasswd;
            options.Authority = Authority;
            // The 30-second value is the one quoted in the progress message below.
            options.Timeout = TimeSpan.FromSeconds(30.0);

            if (bSetupCounters)
            {
                ParentForm.Echo2("Connecting to WMI counters, Please Wait... (Timeout = 30 sec)");
            }

            // Connect to the Target remote computer
            try
            {
                // The path is two backslashes, then ipAddress, then \root\cimv2. For example, an
                // ipAddress of "." gives \\.\root\cimv2.
                m_mgmtScope = new ManagementScope(@"\\" + m_ipAddress + @"\root\cimv2", options);
                // Connect() makes the round trip to the host. An UnauthorizedAccessException here
                // maps to -1, and any other exception maps to 0 after the settings are dumped to
                // ParentForm.
                m_mgmtScope.Connect();

            }
            catch (UnauthorizedAccessException)
            {
                return -1;
            }
            catch (Exception e)
            {
                // The message holds the full exception text followed by the connection settings in
                // use. It goes to EchoError, and 0 is returned.
                strMsg = string.Format("Exception thrown during WMI connection:\r\n\r\n{0}\r\n\r\n", e.ToString());
                strMsg += @"WMI Connection Settings" + "\r\n";
                strMsg += @"-----------------------" + "\r\n";
                // m_mgmtScope.Path is read here. If the exception came from the ManagementScope
                // constructor itself, m_mgmtScope still holds its earlier value, or null on the
                // first connect.
                strMsg += string.Format(@"ManagementScope Path = {0}" + "\r\n", m_mgmtScope == null ? null : m_mgmtScope.Path);
                // Apart from user name, password, authority and timeout, these options keep their
                // ConnectionOptions defaults, since Connect set only those four.
                strMsg += string.Format(@"  ImpersonationLevel = {0}" + "\r\n", options.Impersonation);
                strMsg += string.Format(@"    AuthenticanLevel = {0}" + "\r\n", options.Authentication);
                strMsg += string.Format(@"    EnablePrivileges = {0}" + "\r\n", options.EnablePrivileges);
                strMsg += string.Format(@"           Authority = {0}" + "\r\n", options.Authority);
                strMsg += string.Format(@"             Context = {0}" + "\r\n", options.Context);
                ParentForm.EchoError(strMsg);
                return 0;
            } // End of WMI start up exception catch

            try
            {
                // GetOSVersion fills m_OSVersionNum, m_OSVersionName and m_Is64Bit. A version
                // below 5.0 leaves the name Unknown and ends the connect with -4.
                GetOSVersion();

                if (m_OSVersionName == eOSVersion.Unknown)
                {
                    return -4;
                }

                // Without counter setup the caller gets only the OS facts. RAM stays 0, the
                // processor count stays 1, the time zone stays 0, and the host name stays null.
                if (!bSetupCounters)
                {
                    if (m_bIsLocal)
                    {
                        return 2;
                    }
                    return 1;
                }
            }
            catch (Exception e)
            {
                // A failing OS query also yields 0, the same code as a failed scope connection.
                strMsg = string.Format("Exception during GetOSVersion(): \r\n\r\n{0}\r\n\r\n", e.ToString());
                ParentForm.EchoError(strMsg);
                return 0;
            }

            // Get all Host Info
            try
            {
                // These four queries fill the read-only properties shown in the summary below. Any
                // exception from them yields 0 before any counter is built.
                GetSystemRAM();
                GetNumCPU();
                GetTimeZone();
                GetHostName();
            }
            catch (Exception e)
            {
                strMsg = string.Format("Exception during CPU Connection: \r\n\r\n{0}\r\n\r\n", e.ToString());
                ParentForm.EchoError(strMsg);
                return 0;
            }

            // Setup all Data counters
            // System data can be fined without finding the NIC name first.
            int ret = SetupSysCounters();
            // SetupSysCounters returns -2 on failure, and Connect passes that value on unchanged.
            if (ret != 1)
            {
                ParentForm.Echo2("   CPU - Connection Failed");
                return ret;
            }
            // m_GoodRtu is set only after the system counters succeed. The summary lines then
            // print what the host-info queries found.
            m_GoodRtu = true;
            string strx = " (32-bit)";
            if (Is64bit)
            {
                strx = " (64-bit)";
            }
            ParentForm.Echo2("   CPU - Connection Success");
            ParentForm.Echo2("             Name --------> " + HostName);
            ParentForm.Echo2("             OS ----------> " + OSVersionName + strx);
            ParentForm.Echo2("             Processors --> " + NumCPU.ToString());
            // Memory is in whole megabytes printed with one decimal, so 8192 shows as 8192.0.
            ParentForm.Echo2("             Memory ------> " + Memory.ToString("F1"));
            ParentForm.Echo2("             Time Zone----> " + TimeZone.ToString());

            // Network data needs the NIC name.
            ret = SetupNetCounters();
            // A network setup failure does not stop Connect. The CPU side stays usable, but the
            // return value becomes -3 instead of a success code.
            if (ret != 1)
            {
                ParentForm.Echo2("   NIC - Connection Failed");
                m_GoodNet = false;
            }
            else
            {
                ParentForm.Echo2("   NIC - Connection Success");
                ParentForm.Echo2("             NIC Name ----> " + NicName);
                m_GoodNet = true;
            }

            // gotRet sums penalties: -3 for the network side and -100 for the system counters.
            int gotRet = 0;

            if (!m_GoodNet)
            {
                gotRet += -3;
            }
            if (!m_GoodRtu)
            {
                gotRet += -100;
            }

            if (gotRet < 0)
            {
                return gotRet;
            }


            // Success tells the local host (2) apart from a remote one (1).
            if (m_bIsLocal)
            {
                return 2;
            }

            return 1;

        } // End of Connect

        //==========================================================================
        #region SetupSysCounters function
        //==========================================================================
        /// <summary>
        /// Creates the system management objects and loads the initial counter values
        /// </summary>
        /// <returns>
        ///     1   - success
        ///    -2   - Sys Memory throws exception
        /// </returns>
        /// 1. CPU Percent, 2. Paging Rate, 3. Disk Percent, 4.Thread Count
        private int SetupSysCounters()
        {
            // The paths are relative, so bound to m_mgmtScope they resolve in root\cimv2 on the
            // target. The processor and process paths use the _Total instance, so CPU time and
            // thread count cover the whole machine.
            try
            {
                // Load up management paths (counters)
                mp_CPU = new ManagementPath();
                mp_CPU.RelativePath = "Win32_PerfRawData_PerfOS_Processor.Name='_Total'";

                mp_Mem = new ManagementPath();
                mp_Mem.RelativePath = "Win32_PerfRawData_PerfOS_Memory";

                mp_Disk = new ManagementPath();
                mp_Disk.RelativePath = "Win32_logicaldisk='c:'";

                mp_Proc = new ManagementPath();
                mp_Proc.RelativePath = "Win32_PerfRawData_PerfProc_Process.Name='_Total'";

                // Generate Management Objects
                mobj_CPU = new ManagementObject(m_mgmtScope, mp_CPU, null);
                // The memory counter path names only the class, with no key, so it is opened as a
                // ManagementClass and its instances are enumerated.
                mc_Mem  = new ManagementClass(m_mgmtScope, mp_Mem, null);
                mobj_Disk = new ManagementObject(m_mgmtScope, mp_Disk, null);
                mobj_Proc = new ManagementObject(m_mgmtScope, mp_Proc, null);

                // Save Counter Frequencies in Seconds
                moc_Mem = mc_Mem.GetInstances();
                // Exactly one instance is required. Zero or several instances give -2 before any
                // counter is primed.
                if (moc_Mem.Count != 1)
                {
                    return -2;
                }

                // The loop leaves the only instance in mobj_Mem for GetPageRate.
                foreach (ManagementObject x in moc_Mem)
                {
                    mobj_Mem = x;
                }

                UInt64 udvalue;
                // Frequency_PerfTime must be boxed as UInt64 for this cast. Any other type throws
                // into the catch, which returns -2.
                udvalue = (UInt64)(mobj_Mem["Frequency_PerfTime"]);
                d_CpuFrequency = Convert.ToDouble(udvalue);

                // Init counters
                GetCPU();
                // GetCPU above stores the first CPU sample as the baseline. GetDisk reads the C:
                // drive once, and a failure there also returns -2.
                GetDisk();

                return 1;

            }
            catch (Exception e)
            {
                // Errors are logged through ParentForm and also shown in a modal MessageBox, which
                // blocks the calling thread until it is closed.
                strMsg = string.Format("Exception in SetupSysCounters:\r\n\r\n{0}", e.ToString());
                ParentForm.EchoError(strMsg);
                MessageBox.Show(strMsg, "WMI Connection Exception");
                return -2;
            }

        } // End of SetupCounters

        #endregion

        //==============================================================================
        #region SetupNetCounters function

        //==============================================================================
        /// <summary>
        /// SetupCounters
        /// All network management class objects are established and counters Loaded
        /// the hostname is needed to find the NIC name, which must be done
        /// first. If the nic name field is not empty, the NIC name will be validated.
        /// 
        /// We store the NICname field, prior to conversion of NICname for WMI 
        /// https://msdn.microsoft.com/en-us/library/aa394514%28v=vs.85%29.aspx
        /// %3c, <
        /// %3e, >
        /// %3a, :
        /// %22, "
        /// %2f, / forward slash
        /// %5c, \ back slash
        /// %7c, |
        /// %3f, ?
        /// %2a, *
        /// </summary>
        /// <returns>
        ///     1   - success
        ///    -3   - network counters not available
        /// </returns>
        /// Counter Fields: Net Packet Rate, Net KBps, Net Connections
        private int SetupNetCounters()
        {
            // is performance data disabled in the registry?
            RegistryKey regkey = Registry.LocalMachine.OpenSubKey(
                @"System\CurrentControlSet\services\Tcpip\Performance");
            // The key is read from this machine's registry even when the target is remote. Only
            // the local setting can stop network setup here.
            if (regkey == null)
            {
                return -3; // No performance counter entry in the registry
            }

            // Only a DWORD value that is nonzero stops setup. A missing value, or a value of
            // another type, lets setup continue.
            object val = regkey.GetValue("Disable Performance");
            regkey.Close();
            if (val != null && val is int)
            {
                int iVal = (int)val;
                if (iVal != 0)
                {
                    regkey.Close();
                    return -3;
                }
            }

            // Test counters for calibration
            try
            {
                // The name search and the character rewriting happen only when NicName is empty. A
                // caller-supplied name skips both.
                if (NicName == string.Empty)
                {
                    // GetNICname returns the first match from GetNICnameList, or an empty string
                    // when that list is null or empty.
                    string strNicName = GetNICname();
                    if (strNicName == string.Empty)
                    {
                        return -3; // No network card found
                    }
                    NicName = strNicName;
                    // Characters are rewritten before the name goes into the counter key: / and #
                    // become _, and parentheses become square brackets. For example, 'Adapter (2)
                    // #3' becomes 'Adapter [2] _3'.
                    NicName = NicName.Replace("/", "_");
                    NicName = NicName.Replace("#", "_");
                    NicName = NicName.Replace("(", "[");
                    NicName = NicName.Replace(")", "]");

                }

                // Load up management paths (counters)
                string meNicName = "Win32_PerfRawData_Tcpip_NetworkInterface.Name=\"" + NicName + "\"";
                // The name is quoted inside the key, giving for example
                // Win32_PerfRawData_Tcpip_NetworkInterface.Name="Adapter [2] _3".
                mp_NetTcpIp = new ManagementPath();
                mp_NetTcpIp.RelativePath = meNicName;

                // Generate Management Objects
                mobj_NetTcpIp = new ManagementObject(m_mgmtScope, mp_NetTcpIp, null);

                // Save Counter Frequencies in Seconds
                UInt64 udvalue;
                // Reading the first property fetches the instance. A name that matches no instance
                // throws here, and setup returns -3.
                udvalue = (UInt64)(mobj_NetTcpIp["Frequency_PerfTime"]);
                d_NetFrequency = Convert.ToDouble(udvalue);

                // Both network rates are primed so the first poll measures from a real sample.
                GetNetPackets();
                GetNetKBps();
            }
            catch (Exception e)
            {
                strMsg = string.Format("Exception in SetupNetCounters during management object creation:\r\n\r\n{0}", e.ToString());
                ParentForm.EchoError(strMsg);
                MessageBox.Show(strMsg, "WMI Connection Exception");
                return -3;
            }

            // Create Connection counter: Win7,   Win10, Win8, WinVista, WinXP
            try
            {
                // Connection counter classes are tried in the order TCP, TCPv4, TCPv6. The first
                // one whose class and instances load is kept and sets m_GoodNumPorts.
                mp_NetCon = new ManagementPath(@"Win32_PerfRawData_Tcpip_TCP");
                mc_NetCon = new ManagementClass(m_mgmtScope, mp_NetCon, null);
                moc_NetCon = mc_NetCon.GetInstances();
                m_GoodNumPorts = true;
            }
            catch (Exception)
            {
                try
                {
                    // Create Connection counter: TCPv4   
                    mp_NetCon = new ManagementPath(@"Win32_PerfRawData_Tcpip_TCPv4");
                    mc_NetCon = new ManagementClass(m_mgmtScope, mp_NetCon, null);
                    moc_NetCon = mc_NetCon.GetInstances();
                    m_GoodNumPorts = true;
                }
                catch (Exception)
                {
                    try
                    {
                        mp_NetCon = new ManagementPath(@"Win32_PerfRawData_Tcpip_TCPv6");
                        mc_NetCon = new ManagementClass(m_mgmtScope, mp_NetCon, null);
                        moc_NetCon = mc_NetCon.GetInstances();
                        m_GoodNumPorts = true;
                    }
                    catch (Exception e)
                    {
                        // -3 is returned only when all three fail. At that point mp_NetCon still
                        // names the TCPv6 path, which appears in the message.
                        strMsg = string.Format("Exception in SetupNetCounters during connection counter creation: {0}\r\n\r\n{1}", mp_NetCon.Path, e.ToString());
                        ParentForm.EchoError(strMsg);
                        m_GoodNumPorts = false;
                        return -3;
                    }
                }
            }

            // Reaching this line means both NIC rates and the connection count are available.
            return 1;

        } // End of SetupNetCounters() function
        #endregion

        //==============================================================================
        #region Performance Counters

        //==============================================================================
        /// <summary>
        /// Tracks CPU usage
        /// </summary>
        /// <returns>cpu percent</returns>
        public double GetCPU()
        {
            double dret = 0.0;
            // Get() refreshes the instance from WMI before reading. The formula treats the growth
            // of PercentProcessorTime as idle time and divides it by the growth of the 100-ns
            // timestamp. For example, a counter growth of 7,500,000 over a timestamp growth of
            // 10,000,000 gives 100*(1-0.75) = 25 percent busy.
            mobj_CPU.Get();
            UInt64 u1 = (UInt64)(mobj_CPU["PercentProcessorTime"]);
            UInt64 u2 = (UInt64)(mobj_CPU["TimeStamp_Sys100NS"]);
            double d1 = Convert.ToDouble(u1);
            double d2 = Convert.ToDouble(u_oldCPU);
            double d3 = Convert.ToDouble(u2);
            double d4 = Convert.ToDouble(u_oldCPUtime);
            dret = 100.0 * (1.0 - (d1 - d2) / (d3 - d4));
            // When the counter grows faster than the timestamp the result turns negative, and it
            // is clipped to zero.
            if (dret < 0.0)
            {
                dret = 0.0;
            }
            // The baselines move forward even when the result was clipped.
            u_oldCPU = u1;
            u_oldCPUtime = u2;
            return dret;
        } // End of GetCPU function

        /// <summary>
        /// Query physical memory
        /// </summary>
        /// <returns>Memory percent used</returns>
        public double GetMem()
        {
            UInt64 u1 = 0;
            // Instances are fetched anew on each call and AvailableMBytes is summed over them.
            // With the single instance required at setup, the sum is just that instance's value.
            moc_Mem = mc_Mem.GetInstances();
            foreach (ManagementObject y in moc_Mem)
            {
                u1 += (UInt64)y["AvailableMBytes"];
            }
            double dret = Convert.ToDouble(u1);
            // Both values are in megabytes. For example, 2048 available out of 8192 total gives
            // 100*(1-0.25) = 75 percent used. When total RAM is zero the ratio is set to 0, so the
            // method returns 100.
            if (m_physicalRAM != 0.0)
            {
                dret /= m_physicalRAM;
            }
            else
            {
                dret = 0.0;
            }
            dret = 100.0 * (1.0 - dret);
            return dret;
        } // End of GetMem function

        /// <summary>
        /// Tracks paging rate
        /// </summary>
        /// <returns>Page rate/sec</returns>
        public double GetPageRate()
        {
            double dret = 0.0;
            // The rate is counter growth divided by elapsed seconds, where seconds are timestamp
            // ticks over d_CpuFrequency. For example, 600 faults over 20,000,000 ticks at
            // 10,000,000 Hz is 600/2 = 300 per second. The counter is unboxed as UInt32 and the
            // timestamp as UInt64.
            mobj_Mem.Get();
            UInt32 u1 = (UInt32)(mobj_Mem["PageFaultsPerSec"]);
            UInt64 u2 = (UInt64)(mobj_Mem["TimeStamp_PerfTime"]);
            double d1 = Convert.ToDouble(u1);
            double d2 = Convert.ToDouble(u_oldPages);
            double d3 = Convert.ToDouble(u2);
            double d4 = Convert.ToDouble(u_oldPagesTime);
            dret = (d1 - d2) / ((d3 - d4) / d_CpuFrequency);
            if (dret < 0.0)
            {
                dret = 0.0;
            }
            u_oldPages = u1;
            u_oldPagesTime = u2;
            return dret;
        } // End of GetPageRate

        /// <summary>
        /// Tracks Disk usage of "C:"
        /// </summary>
        /// <returns>Disk Percent</returns>
        public double GetDisk()
        {
            double dret = 0.0;
            // Percent used of C: comes from Freespace and Size, both in bytes. For example, 40 GB
            // free out of 160 GB gives 100 - 25 = 75. A zero size returns 0 instead of dividing.
            mobj_Disk.Get();
            UInt64 u1 = (UInt64)(mobj_Disk["Freespace"]);
            UInt64 u2 = (UInt64)(mobj_Disk["Size"]);
            double d1 = Convert.ToDouble(u1);
            double d2 = Convert.ToDouble(u2);
            if (d2 <= 0.0)
            {
                dret = 0.0;
            }
            else
            {
                dret = 100.0 - 100.0 * ((d1) / (d2));
            }
            return dret;
        } // End GetDisk


        /// <summary>
        /// Returns the number of threads
        /// </summary>
        /// <returns>Number of threads</returns>
        public uint GetThreads()
        {
            // ThreadCount of the _Total process instance, refreshed by Get(). It is a plain count,
            // so no baseline is kept.
            mobj_Proc.Get();
            uint u1 = (uint)(mobj_Proc["ThreadCount"]);
            return u1;
        } // End GetThreads


        //==============================================================================
        /// <summary>
        /// Tracks packet rate
        /// </summary>
        /// <returns>Net Packet Rate</returns>
        public double GetNetPackets()
        {
            double dret = 0.0;
            // Get() refreshes the NIC instance. GetNetKBps refreshes it again on its own call.
            mobj_NetTcpIp.Get();
            UInt32 Private32;
            UInt64 Private64;

            // Krunching the 64bit to a 32bit seems to yield appropriate results.
            if (m_Is64Bit)
            {
                // On 64-bit hosts the value is unboxed as UInt64 and narrowed with
                // Convert.ToUInt32, which throws OverflowException above UInt32.MaxValue rather
                // than wrapping. On 32-bit hosts it is unboxed as UInt32 directly. In both cases a
                // 32-bit value is stored in u_oldNETpps.
                Private64 = (UInt64)(mobj_NetTcpIp["PacketsPersec"]);
                Private32 = System.Convert.ToUInt32(Private64);
            }
            else
            {
                Private32 = (UInt32)(mobj_NetTcpIp["PacketsPersec"]);
            }

            UInt64 u2 = (UInt64)(mobj_NetTcpIp["TimeStamp_PerfTime"]);
            double d1 = Convert.ToDouble(Private32);
            double d2 = Convert.ToDouble(u_oldNETpps);
            double d3 = Convert.ToDouble(u2);
            double d4 = Convert.ToDouble(u_oldNETppsTime);
            // The rate is packet growth / (tick growth / d_NetFrequency). For example, 5,000
            // packets over 30,000,000 ticks at 10,000,000 Hz is 5,000/3, about 1,667 per second. A
            // counter that went backwards gives a negative value, which is clipped to zero.
            dret = (d1 - d2) / ((d3 - d4) / d_NetFrequency);
            if (dret < 0.0)
            {
                dret = 0.0;
            }
            u_oldNETpps = Private32;
            u_oldNETppsTime = u2;
            return dret; // Return packets per second
        } // End of GetNetPackets()


        /// <summary>
        /// Tracks Bytes per second using Kilobytes per second
        /// </summary>
        /// <returns>Net KBps</returns>
        public double GetNetKBps()
        {
            double dret = 0.0;
            mobj_NetTcpIp.Get();
            UInt64 Private64;

            // BytesTotalPersec is unboxed as UInt64 on every host, unlike PacketsPersec.
            Private64 = (UInt64)(mobj_NetTcpIp["BytesTotalPersec"]);
            UInt64 u2 = (UInt64)(mobj_NetTcpIp["TimeStamp_PerfTime"]);
            double d1 = Convert.ToDouble(Private64);
            double d2 = Convert.ToDouble(u_oldNETbps);
            double d3 = Convert.ToDouble(u2);
            double d4 = Convert.ToDouble(u_oldNETbpsTime);
            // For example, 3,072,000 bytes over 30,000,000 ticks at 10,000,000 Hz is 1,024,000
            // bytes per second, and the division by 1024 below gives 1000 KB/s. Clipping happens
            // after the division.
            dret = (d1 - d2) / ((d3 - d4) / d_NetFrequency);

            // Return Kilo-Bytes per second
            dret /= 1024.0;

            if (dret < 0.0)
            {
                dret = 0.0;
            }
            u_oldNETbps = Private64;
            u_oldNETbpsTime = u2;
            return dret; // Return Kilo-Bytes per second
        } // End of GetNetKBps()


        /// <summary>
        /// Tracks number of network connections
        /// </summary>
        /// <returns>Net Connections</returns>
        public uint GetNetCons()
        { 
            // Returns 0 when setup found no connection counter class.
            if (!m_GoodNumPorts)
            {
                return 0;
            }

            // Instances are enumerated again on each call and the last one is kept.
            // ConnectionsEstablished is a current count, not a rate, so no baseline is stored.
            moc_NetCon = mc_NetCon.GetInstances();
            foreach (ManagementObject x in moc_NetCon)
            {
                mobj_NetCon = x;
            }

            uint u1 = (uint)(mobj_NetCon.GetPropertyValue("ConnectionsEstablished"));
            return u1;
        } // End GetNetCons

        #endregion
        //==============================================================================


        //==============================================================================
        #region GetNICnameList function

        //==============================================================================
        /// <summary>
        /// Gets a list of possabile network card names
        /// </summary>
        /// <returns>descriptions of the matching network cards</returns>
        public string[] GetNICnameList()
        {
            // strLNICname gathers the returned descriptions on both paths. strPNICname holds the
            // adapter captions matched in the first remote pass.
            List<string> strLNICname;
            List<string> strPNICname;

            // Local and remote card info is written out to a file
            StreamWriter nicLog = null;
            int nicCnt;


            try
            {
                strLNICname = new List<string>();
                strPNICname = new List<string>();

                nicCnt = 0;
                // The log is NetworkInfo.log under LogFilePath. StreamWriter opened on a path
                // replaces any earlier file, so the log holds only the latest listing.
                m_netlogPath = LogFilePath + "\\NetworkInfo.log";
                nicLog = new StreamWriter(m_netlogPath);
                nicLog.AutoFlush = true;

                // Local hosts are listed with NetworkInterface, which reads this machine directly.
                // m_ipAddress appears only in the log header.
                if (m_bIsLocal)
                {
                    NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
                    nicLog.WriteLine(@"Local Computer Network Card Summary: " + m_ipAddress + "\r\n");
                    nicLog.WriteLine(@"Number of Interfaces = " + nics.Length.ToString() + "\r\n");
                    foreach (NetworkInterface nic in nics)
                    {
                        nicCnt++;
                        nicLog.WriteLine(@"-----------------------------------");
                        nicLog.WriteLine(@" Interface Number " + nicCnt.ToString());
                        nicLog.WriteLine(@"-----------------------------------");
                        nicLog.WriteLine("   OperationalStatus -------{0}", nic.OperationalStatus);
                        nicLog.WriteLine("   NetworkInterfaceType ----> {0}", nic.NetworkInterfaceType);
                        nicLog.WriteLine("   Name --------------------> {0}", nic.Name);
                        nicLog.WriteLine("   ID ----------------------> {0}", nic.Id);
                        nicLog.WriteLine("   Description -------------> {0}", nic.Description);
                        nicLog.Flush();

                        // An interface matches only when it is up, is of Ethernet or 802.11 type,
                        // and its connection name contains one of four fixed substrings. Its
                        // Description is returned, in enumeration order.
                        if (nic.OperationalStatus == OperationalStatus.Up)
                        {
                            if ((nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet) ||
                                (nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211))
                            {
                                if ((nic.Name.Contains("Local Area Connection")) ||
                                    (nic.Name.Contains("Wireless Network Connection")) ||
                                    (nic.Name.Contains("Wi-Fi")) ||
                                    (nic.Name.Contains("Ethernet")))
                                {
                                    strLNICname.Add(nic.Description);
                                    nicLog.WriteLine("--->MATCH");
                                }
                            }
                        }
                    }

                    nicLog.Close();
                    // The local path returns an empty array, not null, when nothing matches.
                    return strLNICname.ToArray();
                }

                // ------------------------------ remote computer ---------------------
                // Then this is the remote NIC get the remote card name

                if (m_mgmtScope == null)
                {
                    // Without a scope there is no remote query to run, so null is returned.
                    strLNICname.Clear();
                    nicLog.Close();
                    return null;
                }

                // Remote pass one logs every adapter. It keeps the Caption of each adapter whose
                // AdapterType is 'Ethernet 802.3', whose NetConnectionStatus is 2, and whose
                // NetConnectionID contains 'Local Area Connection'.
                ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_NetworkAdapter");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(m_mgmtScope, query);
                nicLog.WriteLine(@"Remote Computer Network Card Summary: " + m_ipAddress + "\r\n");

                //Search
                string strNICn = "Not Found";
                nicCnt = 0;
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    nicCnt++;
                    nicLog.WriteLine(@"-----------------------------------");
                    nicLog.WriteLine(@" Adapter Interface Number " + nicCnt.ToString());
                    nicLog.WriteLine(@"-----------------------------------");
                    // Logging sits in its own try, so an unreadable property writes the exception
                    // into the log and the adapter is still tested.
                    try
                    {
                        nicLog.WriteLine(@"   AdapterType -------------> {0}", queryObj["AdapterType"]);
                        nicLog.WriteLine(@"   Availability ------------> {0}", queryObj["Availability"]);
                        nicLog.WriteLine(@"   Caption -----------------> {0}", queryObj["Caption"]);
                        nicLog.WriteLine(@"   Name --------------------> {0}", queryObj["Name"]);
                        nicLog.WriteLine(@"   ProductName -------------> {0}", queryObj["ProductName"]);
                        nicLog.WriteLine(@"   CreationClassName -------> {0}", queryObj["CreationClassName"]);
                        nicLog.WriteLine(@"   DeviceID ----------------> {0}", queryObj["DeviceID"]);
                        nicLog.WriteLine(@"   Description -------------> {0}", queryObj["Description"]);
                        nicLog.WriteLine(@"   MacAddress --------------> {0}", queryObj["MACAddress"]);
                        nicLog.WriteLine(@"   NetConnectionStatus -----> {0}", queryObj["NetConnectionStatus"]);
                        nicLog.WriteLine(@"   NetConnectionID ---------> {0}", queryObj["NetConnectionID"]);
                        nicLog.WriteLine(@"   Installed --------------->{0}", queryObj["Installed"]);
                        nicLog.WriteLine(@"   MaxSpeed ----------------> {0}", queryObj["MaxSpeed"]);
                        nicLog.WriteLine(@"   ConfigManagerErrorCode --> {0}", queryObj["ConfigManagerErrorCode"]);
                        nicLog.WriteLine(@"   Status ------------------> {0}", queryObj["Status"]);
                        nicLog.WriteLine(@"   StatusInfo --------------> {0}", queryObj["StatusInfo"]);
                    }
                    catch (Exception e)
                    {
                        nicLog.WriteLine("\r\n\r\n" + e.ToString() + "\r\n\r\n");
                    }
                    // ------------------------------------
                    if ((string)queryObj["AdapterType"] == "Ethernet 802.3")
                    {
                        object ob1 = queryObj["NetConnectionStatus"];
                        if (ob1 != null)
                        {
                            // NetConnectionStatus is unboxed as UInt16. A null value skips the
                            // adapter.
                            UInt16 com = (UInt16)ob1;
                            if (com == 2)
                            {
                                string str1 = (string)queryObj["NetConnectionID"];
                                if (str1.Contains("Local Area Connection"))
                                {
                                    // strNICn doubles as a found flag: it keeps 'Not Found' until
                                    // some adapter matches.
                                    strNICn = (string)queryObj["Caption"];
                                    nicLog.WriteLine("----->MATCH");
                                    strPNICname.Add(strNICn);
                                }
                            }
                        }
                    }
                }

                // When no adapter matched, the result is an empty array.
                if (strNICn == "Not Found")
                {
                    nicLog.Close();
                    strPNICname.Clear();
                    return strPNICname.ToArray();
                }

                nicLog.WriteLine("\r\nRemote Computer Network Configuration Summary\r\n");
                // Pass two maps each kept caption to a description through
                // Win32_NetworkAdapterConfiguration. Its Caption is compared with the adapter's
                // exact string.
                query = new ObjectQuery("SELECT * FROM Win32_NetworkAdapterConfiguration");
                searcher = new ManagementObjectSearcher(m_mgmtScope, query);

                nicCnt = 1;
                int nMatchCnt = 0;
                // This path is for query NICs by network configuration properties
                foreach (string strPName in strPNICname)
                {
                    // searcher.Get() runs the query again for every kept caption. nicCnt keeps
                    // counting across these passes, so configuration numbers in the log continue
                    // from one caption to the next.
                    foreach (ManagementObject queryObj in searcher.Get())
                    {
                        try
                        {
                            nicLog.WriteLine(@"-----------------------------------");
                            nicLog.WriteLine(@" Adapter Configuration Number " + nicCnt++.ToString());
                            nicLog.WriteLine(@"-----------------------------------");
                            nicLog.WriteLine("  Caption: {0}", queryObj["Caption"]);
                            nicLog.WriteLine("  Description: {0}", queryObj["Description"]);
                            nicLog.WriteLine("  MAC Address: {0}", queryObj["MACAddress"]);
                            nicLog.WriteLine("  DNS Hostname: {0}", queryObj["DNSHostName"]);
                            nicLog.WriteLine("  DNS Domain: {0}", queryObj["DNSDomain"]);
                            nicLog.WriteLine("  IP Connection Metric: {0}", queryObj["IPConnectionMetric"]);
                        }
                        catch (Exception e)
                        {
                            nicLog.WriteLine("\r\n\r\n" + e.ToString() + "\r\n\r\n");
                        }

                        // Every configuration whose Caption equals the adapter caption adds its
                        // Description, so one caption can add more than one entry.
                        if ((string)queryObj["Caption"] == strPName)
                        {
                            string str = (string)queryObj["Description"];
                            strLNICname.Add(str);
                            nicLog.WriteLine("----->MATCH");
                            nMatchCnt++;
                        }
                    }
                }

                nicLog.Close();
                // Zero configuration matches return null, while zero adapter matches above return
                // an empty array. GetNICname treats both as no NIC.
                if (nMatchCnt == 0)
                {
                    return null;
                }
                return strLNICname.ToArray();
            }
            catch (Exception e)
            {
                // Any other exception closes the log if it was opened, reports through ParentForm
                // and a MessageBox, and returns null.
                if (nicLog != null)
                {
                    nicLog.Close();
                }
                strMsg = string.Format("Exception in GetNICnameList:\r\n\r\n{0}", e.ToString());
                ParentForm.EchoError(strMsg);
                MessageBox.Show(strMsg, "Program Exception");
                return null;
            }
        }

        /// <summary>
        /// Picks the first description from GetNICnameList. An empty string means no usable NIC,
        /// which SetupNetCounters turns into -3.
        /// </summary>
        private string GetNICname()
        {
            string[] sNICa = GetNICnameList();
            if (sNICa == null)
            {
                return string.Empty;
            }
            if (sNICa.Length == 0)
            {
                return string.Empty;
            }
            return sNICa[0];
        }

        #endregion

        //==============================================================================
        #region Host info

        //==============================================================================
        /// <summary>
        /// Ask machine for total physical RAM in MBytes
        /// </summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa394239(v=vs.85).aspx
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa384763(v=vs.85).aspx
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa394591(v=vs.85).aspx
        public void GetSystemRAM()
        {
            // TotalPhysicalMemory is read in bytes, and the last instance returned is the one
            // kept.
            ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_ComputerSystem");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(m_mgmtScope, query);
            ManagementObjectCollection queryCollection = searcher.Get();
            UInt64 u1 = 0;
            foreach (ManagementObject mo in queryCollection)
            {
                u1 = (UInt64)mo.GetPropertyValue("TotalPhysicalMemory");
            }
            // Integer division by 1,048,576 gives whole megabytes before the value becomes double.
            // For example, 8,589,934,592 bytes gives 8192, and 8,500,000,000 gives 8106 with the
            // remainder dropped.
            m_physicalRAM = u1 / 1048576;
        } // End of GetSystemRAM()


        //==============================================================================
        /// <summary>
        /// Gets the machines uptime
        /// </summary>
        /// <returns>
        /// TimeSpan
        /// </returns>
        public TimeSpan GetUptime()
        {
            // Before Connect there is no scope, and a zero TimeSpan is returned.
            if (m_mgmtScope == null)
            {
                return new TimeSpan();
            }
            ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(m_mgmtScope, query);
            ManagementObjectCollection queryCollection = searcher.Get();
            string dtStr = String.Empty;
            foreach (ManagementObject mo in queryCollection)
            {
                // LastBootUpTime is a CIM datetime string: 14 digits of date and time, a dot, six
                // fraction digits, then a sign and three digits of minutes.
                dtStr = (string)mo.GetPropertyValue("LastBootUpTime");
            }

            //20080924031943.500000+540
            // The boot time is the host's local time; the last part is its minutes from UTC.
            string strOffset = dtStr.Substring(21);
            // The first 14 characters keep the date and time to the second and drop the fraction.
            // If no instance is returned, dtStr stays empty and these Substring calls throw
            // ArgumentOutOfRangeException to the caller.
            dtStr = dtStr.Substring(0, 14);

            // https://msdn.microsoft.com/en-us/library/ms131044(v=vs.110).aspx

            DateTime dt = DateTime.MinValue;
            TimeSpan ts = TimeSpan.Zero;

            // A parse failure leaves ts at zero, so the method returns a zero uptime.
            try
            {
                dt = DateTime.ParseExact(dtStr, "yyyyMMddHHmmss", null);
                // Subtracting the offset converts the boot time to UTC: '+540' subtracts 540
                // minutes, and '-480' adds 480. Convert.ToInt32 accepts the leading sign. Boot UTC
                // minus now is negative, and Negate below turns it into the elapsed uptime.
                ts = dt.AddMinutes(-Convert.ToInt32(strOffset)) - DateTime.UtcNow;
            }
            catch (Exception)
            {
            }

            return ((ts.Negate()));
        }


        //==============================================================================
        /// <summary>
        /// Gets the machines date/time via WMI
        /// </summary>
        /// <returns>
        /// 20160219234501.731999-480
        /// </returns>
        public DateTime GetTime()
        {
            // Returns a default DateTime when there is no scope.
            if (m_mgmtScope == null)
            {
                return new DateTime();
            }
            ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(m_mgmtScope, query);
            ManagementObjectCollection queryCollection = searcher.Get();
            string dtStr = String.Empty;
            foreach (ManagementObject mo in queryCollection)
            {
                dtStr = (string)mo.GetPropertyValue("LocalDateTime");
            }

            // Only the first 14 characters are kept, dropping the fraction and the offset. The
            // result is the host's wall-clock time with DateTimeKind.Unspecified.
            dtStr = dtStr.Substring(0, 14);

            // https://msdn.microsoft.com/en-us/library/ms131044(v=vs.110).aspx
            DateTime dt = DateTime.ParseExact(dtStr, "yyyyMMddHHmmss", null);

            // this returns a PC-Local timezone corrected DateTime
            return dt;
        } // End of GetTime()
        #endregion


        //======================================================================
        /// <summary>
        /// Gets the number of logical processors
        /// </summary>
        private void GetNumCPU()
        {
            if (m_mgmtScope == null)
            {
                return;
            }
            ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_ComputerSystem");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(m_mgmtScope, query);
            ManagementObjectCollection queryCollection = searcher.Get();
            // The count starts at 1, and the last instance wins. If NumberOfLogicalProcessors
            // cannot be read, the catch falls back to NumberOfProcessors. If that also throws, the
            // exception leaves the method and Connect returns 0.
            UInt32 u1 = 1;
            foreach (ManagementObject mo in queryCollection)
            {
                try
                {
                    u1 = (UInt32)mo.GetPropertyValue("NumberOfLogicalProcessors");
                }
                catch 
                {
                    u1 = (UInt32)mo.GetPropertyValue("NumberOfProcessors");
                }
            }
            m_numCPU = Convert.ToInt32(u1);
        }

        /// <summary>
        /// Gets OS versions of host machines
        /// Win7	=	6.1
        /// Win10	=	10.0
        /// Win8	=	6.2
        /// WinVista=	6.0
        /// WinXP	=	5.1
        /// </summary>
        private void GetOSVersion()
        {
            string strVers = string.Empty;
            // Without a scope the method returns before any of the three fields changes.
            if (m_mgmtScope == null)
            {
                return;
            }
            ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(m_mgmtScope, query);
            ManagementObjectCollection queryCollection = searcher.Get();
            ArrayList strNames = new ArrayList();
            ArrayList strVersions = new ArrayList();

            foreach (ManagementObject mo in queryCollection)
            {
                strNames.Add(mo.GetPropertyValue("Caption"));
                strVersions.Add(mo.GetPropertyValue("Version"));
            }

            // The version is used only when exactly one OS instance is returned. Otherwise strVers
            // stays empty, fails to parse, and is treated as 0.0.
            if (strNames.Count == 1)
            {
                strVers = (string)strVersions[0];
            }

            m_OSVersionNum = strVers;

            Version osVer;
            // Version.TryParse needs two to four numeric parts. '6.1.7601' parses to 6.1.7601,
            // while an empty string fails and becomes 0.0.
            if (!Version.TryParse(m_OSVersionNum, out osVer))
            {
                osVer = new Version(0, 0);
            }

            // Thresholds are tested from highest down, and the first one met wins. For example,
            // 6.1.7601 is below 10.0 and 6.2 but at least 6.1, so it gives Win7. Below 5.0 no
            // branch runs and m_OSVersionName keeps its earlier value, which is Unknown after
            // construction and which Connect turns into -4.
            if (osVer >= new Version(10, 0))
            {
                m_OSVersionName = eOSVersion.Win10;
            }
            else if (osVer >= new Version(6, 2))
            {
                m_OSVersionName = eOSVersion.Win8;
            }
            else if (osVer >= new Version(6, 1))
            {
                m_OSVersionName = eOSVersion.Win7;
            }
            else if (osVer >= new Version(6, 0))
            {
                m_OSVersionName = eOSVersion.WinVista;
            }
            else if (osVer >= new Version(5, 1))
            {
                m_OSVersionName = eOSVersion.WinXP;
            }
            else if (osVer >= new Version(5, 0))
            {
                m_OSVersionName = eOSVersion.Win2K;
            }

            // AddressWidth of the host's processors is 64 on a 64-bit operating system and 32 on a
            // 32-bit one, whatever this process is.
            UInt16 uWidth = 32;
            query = new ObjectQuery("SELECT * FROM Win32_Processor");
            searcher = new ManagementObjectSearcher(m_mgmtScope, query);
            // With several processors, the last one's AddressWidth is kept. If no instance is
            // returned, the default of 32 stays and m_Is64Bit becomes false.
            foreach (ManagementObject mo in searcher.Get())
            {
                uWidth = (UInt16)mo.GetPropertyValue("AddressWidth");
            }
            if (uWidth == 64)
            {
                m_Is64Bit = true;
            }
            else
            {
                m_Is64Bit = false;
            }
        }

        /// <summary>
        /// Gets time zones of host machines
        /// </summary>
        private void GetTimeZone()
        {
            if (m_mgmtScope == null)
            {
                return;
            }
            ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_ComputerSystem");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(m_mgmtScope, query);
            ManagementObjectCollection queryCollection = searcher.Get();
            Int16 u1 = 0;
            foreach (ManagementObject mo in queryCollection)
            {
                u1 = (Int16)mo.GetPropertyValue("CurrentTimeZone");
            }
            // CurrentTimeZone is minutes from UTC, taken from the last instance. Integer division
            // by 60 truncates toward zero, so -480 gives -8 and 330 gives 5, dropping the half
            // hour.
            m_TimeZone = u1 / 60;
        }

        /// <summary>
        /// Gets host names of remote machines
        /// </summary>
        public void GetHostName()
        {
            // The Caption of the last Win32_ComputerSystem instance becomes HostName. With no
            // instance, m_hostName keeps its previous value, which is null after construction.
            ObjectQuery query = new ObjectQuery("SELECT * FROM Win32_ComputerSystem");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(m_mgmtScope, query);
            ManagementObjectCollection queryCollection = searcher.Get();
            foreach (ManagementObject mo in queryCollection)
            {
                m_hostName = (string)mo.GetPropertyValue("Caption");
            }
        }

    }
}
