using System;
using System.IO;
using System.Windows.Forms;
using MIBENIX.PCNetMonitor;
using Xunit;

namespace PCNetMonitor.Tests
{
    /// <summary>
    /// CPUInfo against the WMI stand-in, as the main window's Start uses it.
    /// </summary>
    public class CPUInfoTests : IDisposable
    {
        /// <summary>
        /// A new GUID in the name keeps each test's log folder apart from those of other tests.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "pcnm-" + Guid.NewGuid().ToString("N"));
        private readonly MainForm1 m_form = new MainForm1(new string[0]);

        public CPUInfoTests()
        {
            Directory.CreateDirectory(m_dir);
            Environment.SetEnvironmentVariable("WMI_STANDIN_USER", "Administrator");
            Environment.SetEnvironmentVariable("WMI_STANDIN_PASSWORD", "s3cret");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WMI_STANDIN_OSVERSION", null);
            Environment.SetEnvironmentVariable("WMI_STANDIN_ADDRESSWIDTH", null);
            m_form.Dispose();
            Directory.Delete(m_dir, true);
        }

        private CPUInfo Remote(string address, string password)
        {
            return new CPUInfo(address, "Administrator", password) { ParentForm = m_form, LogFilePath = m_dir };
        }

        [Fact]
        public void RemoteConnect_EchoesTheHost_FindsTheNic_AndReadsCountersInRange()
        {
            CPUInfo cpu = Remote("127.0.0.2", "s3cret");

            Assert.Equal(1, cpu.Connect(false, true));
            string output = Ui.Get<TextBox>(m_form, "ctrl_txt_output").Text;
            Assert.Contains("CPU - Connection Success", output);
            Assert.Contains("Name --------> " + System.Net.Dns.GetHostName(), output);
            Assert.Contains("NIC Name ----> " + cpu.NicName, output);
            // The net log must record that a network interface matched, and it is deleted because
            // it is written outside m_dir.
            Assert.Contains("----->MATCH", File.ReadAllText(cpu.m_netlogPath));
            File.Delete(cpu.m_netlogPath);
            Assert.Equal(Environment.ProcessorCount, cpu.NumCPU);

            // Gives the stub's clock-based timestamps time to advance past the values read during
            // Connect.
            System.Threading.Thread.Sleep(300);
            Assert.InRange(cpu.GetCPU(), 0.0, 100.0);
            Assert.InRange(cpu.GetMem(), 0.0, 100.0);
            Assert.InRange(cpu.GetDisk(), 0.0, 100.0);
            Assert.True(cpu.GetPageRate() >= 0.0);
            Assert.True(cpu.GetThreads() > 0);
            Assert.True(cpu.GetNetPackets() >= 0.0);
            Assert.True(cpu.GetNetKBps() >= 0.0);
            // The result is not checked; the call only has to complete without throwing.
            cpu.GetNetCons();
            // 1e8 seconds is about 3.2 years, a bound on a real uptime, while under 1 second would
            // mean the boot time was misread.
            Assert.InRange(cpu.GetUptime().TotalSeconds, 1.0, 1e8);
        }

        [Fact]
        public void Connect_ToA32BitHost_ReadsItsCountersAs32Bit()
        {
            // With 32, the stub gives PacketsPersec as UInt32 instead of UInt64, so the packet
            // reading has to cope with that type.
            Environment.SetEnvironmentVariable("WMI_STANDIN_ADDRESSWIDTH", "32");
            CPUInfo cpu = Remote("127.0.0.2", "s3cret");

            using (Ui ui = new Ui())
            {
                Assert.Equal(1, cpu.Connect(false, true));
                Assert.Empty(ui.Dialogs);
            }
            File.Delete(cpu.m_netlogPath);
            Assert.False(cpu.Is64bit);
            Assert.True(cpu.GetNetPackets() >= 0.0);
        }

        [Fact]
        public void GetUptime_OfAHostAheadOfUtc_IsTheTimeSinceItsBoot()
        {
            string strTz = Environment.GetEnvironmentVariable("TZ");
            // Tokyo is 9 hours ahead of UTC, so the stub writes its CIM times with a +540 suffix.
            // ClearCachedData makes TimeZoneInfo.Local read TZ again.
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            try
            {
                CPUInfo cpu = Remote("127.0.0.2", "s3cret");
                Assert.Equal(1, cpu.Connect(false, false));

                double dUptime = double.Parse(File.ReadAllText("/proc/uptime").Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
                // Whatever the offset, the uptime must match /proc/uptime to within 5 seconds, the
                // margin for the time between the two reads.
                Assert.InRange(cpu.GetUptime().TotalSeconds, dUptime - 5.0, dUptime + 5.0);
            }
            finally
            {
                // TZ is restored and the cache is cleared again, so that later tests see the
                // original time zone.
                Environment.SetEnvironmentVariable("TZ", strTz);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Theory]
        [InlineData("127.0.0.2", "wrong", -1)]
        [InlineData("198.51.100.7", "s3cret", 0)]
        public void Connect_Fails_ForAWrongPasswordOrAnotherComputer(string address, string password, int expected)
        {
            Assert.Equal(expected, Remote(address, password).Connect(false, true));
        }

        [Theory]
        [InlineData("10.0.19045", eOSVersion.Win10)]
        [InlineData("6.3.9600", eOSVersion.Win8)]
        [InlineData("6.1.7601", eOSVersion.Win7)]
        [InlineData("6.0.6002", eOSVersion.WinVista)]
        [InlineData("5.1.2600", eOSVersion.WinXP)]
        [InlineData("5.0.2195", eOSVersion.Win2K)]
        public void GetOSVersion_NamesTheWindowsVersion(string version, eOSVersion expected)
        {
            // The stub reports this string as Win32_OperatingSystem.Version. 10.0.19045 is also
            // its default when no version is set.
            Environment.SetEnvironmentVariable("WMI_STANDIN_OSVERSION", version);
            CPUInfo cpu = Remote("127.0.0.2", "s3cret");

            Assert.Equal(1, cpu.Connect(false, false));
            Assert.Equal(expected, cpu.OSVersionName);
        }

        [Fact]
        public void Connect_ToAnUnknownWindowsVersion_GivesMinus4()
        {
            // 4.0.1381 matches none of the versions named above, and Connect must refuse it with
            // -4 instead of connecting.
            Environment.SetEnvironmentVariable("WMI_STANDIN_OSVERSION", "4.0.1381");

            Assert.Equal(-4, Remote("127.0.0.2", "s3cret").Connect(false, true));
        }
    }
}
