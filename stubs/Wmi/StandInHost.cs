// Stand-in for the WMI service of the monitored Windows computer (System.Management): it serves
// this machine's own figures, read from /proc and the system when asked, in the classes and
// types that a Windows host gives. WMI_STANDIN_OSVERSION sets the Windows version it reports,
// WMI_STANDIN_ADDRESSWIDTH (64 or 32) whether that Windows is 64-bit or 32-bit.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace System.Management
{
    internal static class StandInHost
    {
        // One jiffy of /proc/stat (USER_HZ = 100) in 100 ns units
        private const ulong JiffyTicks = 100000;

        /// <summary>
        /// The instances of a class, each a table of its properties.
        /// </summary>
        internal static List<Dictionary<string, object>> GetInstances(string className)
        {
            switch (className.ToLowerInvariant())
            {
                // Only the _Total instance is given here; on Windows this class also has one
                // instance per processor.
                case "win32_perfrawdata_perfos_processor":
                    string[] cpu = Fields(ReadLine("/proc/stat", "cpu"));
                    // idle + iowait, averaged over the processors
                    ulong idle = (ulong.Parse(cpu[4]) + ulong.Parse(cpu[5])) * JiffyTicks / (ulong)Environment.ProcessorCount;
                    return One(Row("Name", "_Total", "PercentProcessorTime", idle,
                        "TimeStamp_Sys100NS", (ulong)DateTime.UtcNow.ToFileTimeUtc()));

                case "win32_perfrawdata_perfos_memory":
                    return One(Row("AvailableMBytes", ReadValue("/proc/meminfo", "MemAvailable") / 1024,
                        "PageFaultsPerSec", unchecked((uint)ReadValue("/proc/vmstat", "pgfault")),
                        "TimeStamp_PerfTime", (ulong)Stopwatch.GetTimestamp(),
                        "Frequency_PerfTime", (ulong)Stopwatch.Frequency));

                // A single disk, C:, backed by the root file system, is listed here; on Windows
                // this class has one instance per logical disk, each with its own DeviceID.
                case "win32_logicaldisk":
                    DriveInfo drive = new DriveInfo("/");
                    return One(Row("DeviceID", "C:", "FreeSpace", (ulong)drive.TotalFreeSpace, "Size", (ulong)drive.TotalSize));

                // Only the _Total instance is given here; on Windows this class also has one
                // instance per running process.
                case "win32_perfrawdata_perfproc_process":
                    // The fourth field of /proc/loadavg is running/all threads
                    string threads = Fields(File.ReadAllText("/proc/loadavg"))[3].Split('/')[1];
                    return One(Row("Name", "_Total", "ThreadCount", uint.Parse(threads)));

                case "win32_perfrawdata_tcpip_networkinterface":
                    List<Dictionary<string, object>> interfaces = new List<Dictionary<string, object>>();
                    foreach (string line in File.ReadAllLines("/proc/net/dev").Skip(2))
                    {
                        string[] parts = line.Split(':');
                        string[] counts = Fields(parts[1]);
                        ulong packets = ulong.Parse(counts[1]) + ulong.Parse(counts[9]);
                        interfaces.Add(Row("Name", parts[0].Trim(),
                            // a 32-bit host gives the packet count as UInt32
                            "PacketsPersec", AddressWidth() == 64 ? (object)packets : (object)unchecked((uint)packets),
                            "BytesTotalPersec", ulong.Parse(counts[0]) + ulong.Parse(counts[8]),
                            "TimeStamp_PerfTime", (ulong)Stopwatch.GetTimestamp(),
                            "Frequency_PerfTime", (ulong)Stopwatch.Frequency));
                    }
                    return interfaces;

                case "win32_perfrawdata_tcpip_tcp":
                    string[] names = Fields(ReadLine("/proc/net/snmp", "Tcp:"));
                    string[] values = Fields(File.ReadAllLines("/proc/net/snmp").Where(l => l.StartsWith("Tcp:")).ElementAt(1));
                    return One(Row("ConnectionsEstablished", uint.Parse(values[Array.IndexOf(names, "CurrEstab")])));

                case "win32_processor":
                    return One(Row("AddressWidth", AddressWidth()));

                case "win32_computersystem":
                    return One(Row("Caption", Dns.GetHostName(),
                        "TotalPhysicalMemory", ReadValue("/proc/meminfo", "MemTotal") * 1024,
                        "NumberOfLogicalProcessors", (uint)Environment.ProcessorCount,
                        "CurrentTimeZone", (short)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes));

                // The Caption is fixed to Microsoft Windows in this stub; a Windows host gives its
                // full product name, with the edition.
                case "win32_operatingsystem":
                    double uptime = double.Parse(Fields(File.ReadAllText("/proc/uptime"))[0], System.Globalization.CultureInfo.InvariantCulture);
                    return One(Row("Caption", "Microsoft Windows",
                        "Version", Environment.GetEnvironmentVariable("WMI_STANDIN_OSVERSION") ?? "10.0.19045",
                        "LastBootUpTime", CimDateTime(DateTime.Now.AddSeconds(-uptime)),
                        "LocalDateTime", CimDateTime(DateTime.Now)));

                case "win32_networkadapter":
                case "win32_networkadapterconfiguration":
                    return NetworkAdapters(className.ToLowerInvariant() == "win32_networkadapterconfiguration");
            }
            throw new ManagementException("Invalid class ");
        }

        /// <summary>
        /// A row per interface, named as a Windows host names its adapters: Ethernet ones are
        /// Local Area Connection, Local Area Connection 2, ...; the Description is the interface
        /// name, which names its network counters.
        /// </summary>
        private static List<Dictionary<string, object>> NetworkAdapters(bool bConfiguration)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            int nEthernet = 0;
            for (int i = 0; i < nics.Length; i++)
            {
                NetworkInterface nic = nics[i];
                string strMac = string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
                Dictionary<string, object> row = Row("Caption", string.Format("[{0:D8}] {1}", i, nic.Name),
                    "Description", nic.Name, "MACAddress", strMac == string.Empty ? null : strMac);
                if (bConfiguration)
                {
                    rows.Add(Row(row, "DNSHostName", Dns.GetHostName(), "DNSDomain", null, "IPConnectionMetric", null));
                    continue;
                }
                bool bEthernet = nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet;
                string strConnection = nic.Name;
                if (bEthernet)
                {
                    nEthernet++;
                    strConnection = nEthernet == 1 ? "Local Area Connection" : "Local Area Connection " + nEthernet;
                }
                rows.Add(Row(row, "DeviceID", i.ToString(), "Name", nic.Name,
                    "AdapterType", bEthernet ? "Ethernet 802.3" : null,
                    "NetConnectionStatus", (ushort)(nic.OperationalStatus == OperationalStatus.Up ? 2 : 0),
                    "NetConnectionID", strConnection, "CreationClassName", "Win32_NetworkAdapter", "Installed", true,
                    "Availability", null, "ProductName", null, "MaxSpeed", null, "ConfigManagerErrorCode", null,
                    "Status", null, "StatusInfo", null));
            }
            return rows;
        }

        // 64 on a 64-bit Windows, 32 on a 32-bit one
        private static ushort AddressWidth()
        {
            string strWidth = Environment.GetEnvironmentVariable("WMI_STANDIN_ADDRESSWIDTH");
            return strWidth != null ? ushort.Parse(strWidth) : (ushort)(Environment.Is64BitOperatingSystem ? 64 : 32);
        }

        // yyyyMMddHHmmss.ffffff+UUU, UUU the minutes from UTC
        private static string CimDateTime(DateTime time)
        {
            int iMinutes = (int)TimeZoneInfo.Local.GetUtcOffset(time).TotalMinutes;
            return time.ToString("yyyyMMddHHmmss.ffffff") + (iMinutes < 0 ? "-" : "+") + Math.Abs(iMinutes).ToString("000");
        }

        private static Dictionary<string, object> Row(params object[] namesAndValues)
        {
            return Row(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), namesAndValues);
        }

        private static Dictionary<string, object> Row(Dictionary<string, object> row, params object[] namesAndValues)
        {
            row = new Dictionary<string, object>(row, StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                row[(string)namesAndValues[i]] = namesAndValues[i + 1];
            }
            return row;
        }

        private static List<Dictionary<string, object>> One(Dictionary<string, object> row)
        {
            return new List<Dictionary<string, object>> { row };
        }

        private static string[] Fields(string line)
        {
            return line.Split(new char[] { ' ', '\t', ':' }, StringSplitOptions.RemoveEmptyEntries);
        }

        // The first line whose first field is the key
        private static string ReadLine(string file, string key)
        {
            return File.ReadAllLines(file).First(l => Fields(l).FirstOrDefault() == key.TrimEnd(':'));
        }

        // The number after the key, as in "MemTotal: 24683716 kB" or "pgfault 2194710"
        private static ulong ReadValue(string file, string key)
        {
            return ulong.Parse(Fields(ReadLine(file, key))[1]);
        }
    }
}
