using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace MIBENIX.PCNetMonitor
{
    public partial class MainForm1 : Form
    {
        public string m_localhostIPaddress;
        public string m_pcAddress;
        public string m_adminFile;

        private FormAdmin m_formAdmin;
        private CPUInfo m_cpuInfo;
        private SxExcel m_sxExcel;
        private StreamWriter m_logWriter;
        // The log being recorded, or the last one recorded; Plot opens it.
        private string m_logFile;
        private bool m_bGoodNet;
        private string strMsg;

        private const string strColumns = "Time|CPU %|Memory %|Pages/sec|Disk C: %|Threads|Packets/sec|KB/sec|Connections";

        public MainForm1(string[] args)
        {
            InitializeComponent();

            // This computer is the first IPv4 address of its host name that is not a loopback one.
            m_localhostIPaddress = "127.0.0.1";
            try
            {
                IPAddress address = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(
                    a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
                if (address != null)
                {
                    m_localhostIPaddress = address.ToString();
                }
            }
            catch (SocketException)
            {
            }
            m_pcAddress = m_localhostIPaddress;

            m_formAdmin = new FormAdmin(this);
            // The command line may name an account data file.
            if (args.Length > 0)
            {
                m_adminFile = args[0];
                m_formAdmin.LoadAdminData(m_adminFile);
                if (m_formAdmin.strAddress != null)
                {
                    m_pcAddress = m_formAdmin.strAddress;
                }
            }
            Echo2("Computer: " + m_pcAddress);
        }

        public void Echo2(string strText)
        {
            ctrl_txt_output.AppendText(strText + Environment.NewLine);
        }

        public void EchoError(string strText)
        {
            ctrl_txt_output.AppendText("ERROR: " + strText + Environment.NewLine);
        }

        // The chosen log folder; the current directory while none is chosen or it is gone.
        private string LogDirectory()
        {
            string strDir = Properties.Settings.Default.LogDirectory;
            if (string.IsNullOrEmpty(strDir) || strDir == "null" || !Directory.Exists(strDir))
            {
                return Directory.GetCurrentDirectory();
            }
            return strDir;
        }

        private void ctrl_btn_account_Click(object sender, EventArgs e)
        {
            if (m_formAdmin.ShowDialog(this) == DialogResult.OK)
            {
                m_pcAddress = m_formAdmin.strAddress;
                Echo2("Computer: " + m_pcAddress);
            }
        }

        private void ctrl_btn_logFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog myFolderDlg = new FolderBrowserDialog())
            {
                myFolderDlg.SelectedPath = LogDirectory();
                if (myFolderDlg.ShowDialog(this) == DialogResult.OK)
                {
                    Properties.Settings.Default.LogDirectory = myFolderDlg.SelectedPath;
                    Properties.Settings.Default.Save();
                    Echo2("Log folder: " + myFolderDlg.SelectedPath);
                }
            }
        }

        private void ctrl_btn_start_Click(object sender, EventArgs e)
        {
            StopRecording();

            bool bLocal = (m_pcAddress == m_localhostIPaddress);
            if (bLocal)
            {
                m_cpuInfo = new CPUInfo(m_pcAddress);
            }
            else
            {
                m_cpuInfo = new CPUInfo(m_pcAddress, m_formAdmin.AccountInfo.Username, m_formAdmin.AccountInfo.Password);
                m_cpuInfo.Authority = m_formAdmin.AccountInfo.WmiAuthority();
            }
            m_cpuInfo.ParentForm = this;
            m_cpuInfo.LogFilePath = LogDirectory();

            Cursor = Cursors.WaitCursor;
            int ret = m_cpuInfo.Connect(bLocal, true);
            Cursor = Cursors.Default;

            // 0, -1, -2 and -4 stop here; -3 (no network counters) goes on without them.
            switch (ret)
            {
                case 0:
                    EchoError("Unable to connect to " + m_pcAddress + " through WMI");
                    return;
                case -1:
                    EchoError("Access denied: the administrator account is not valid for " + m_pcAddress);
                    return;
                case -2:
                    EchoError("Unable to set up the CPU and memory counters of " + m_pcAddress);
                    return;
                case -4:
                    EchoError("Unknown operating system version on " + m_pcAddress + ": " + m_cpuInfo.OSVersionNum);
                    return;
            }
            m_bGoodNet = (ret != -3 && ret != -103);

            m_logFile = Path.Combine(LogDirectory(), string.Format("PCNetMonitor_{0}_{1}.log", m_pcAddress.Replace(':', '-'), DateTime.Now.ToString("yyyyMMdd_HHmmss")));
            m_logWriter = new StreamWriter(new FileStream(m_logFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
            m_logWriter.AutoFlush = true;
            m_logWriter.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "Address: {0}|Host: {1}|OS: {2} ({3}-bit)|Processors: {4}|Memory MB: {5:F0}|Time Zone: {6}|NIC: {7}",
                m_pcAddress, m_cpuInfo.HostName, m_cpuInfo.OSVersionName, m_cpuInfo.Is64bit ? 64 : 32, m_cpuInfo.NumCPU,
                m_cpuInfo.Memory, m_cpuInfo.TimeZone, m_bGoodNet ? m_cpuInfo.NicName : "none"));
            m_logWriter.WriteLine("Host Time: {0}|Uptime: {1}", m_cpuInfo.GetTime().ToString("yyyy-MM-dd HH:mm:ss"), m_cpuInfo.GetUptime().ToString(@"d\.hh\:mm\:ss"));
            m_logWriter.WriteLine(strColumns);

            Echo2("Recording to " + m_logFile);
            timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            double dPackets = 0.0;
            double dKBps = 0.0;
            uint uCons = 0;
            double dCpu = m_cpuInfo.GetCPU();
            double dMem = m_cpuInfo.GetMem();
            double dPages = m_cpuInfo.GetPageRate();
            double dDisk = m_cpuInfo.GetDisk();
            uint uThreads = m_cpuInfo.GetThreads();
            if (m_bGoodNet)
            {
                dPackets = m_cpuInfo.GetNetPackets();
                dKBps = m_cpuInfo.GetNetKBps();
                uCons = m_cpuInfo.GetNetCons();
            }

            strMsg = string.Format(CultureInfo.InvariantCulture, "{0}|{1:F1}|{2:F1}|{3:F1}|{4:F1}|{5}|{6:F1}|{7:F1}|{8}",
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), dCpu, dMem, dPages, dDisk, uThreads, dPackets, dKBps, uCons);
            m_logWriter.WriteLine(strMsg);

            string[] values = strMsg.Split('|');
            ctrl_lbl_values.Text = string.Join("    ", strColumns.Split('|').Select((name, i) => name + ": " + values[i]));
        }

        private void ctrl_btn_pause_Click(object sender, EventArgs e)
        {
            if (m_logWriter == null)
            {
                return;
            }

            if (timer1.Enabled)
            {
                using (FormPause myPauseDlg = new FormPause())
                {
                    if (myPauseDlg.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                    m_logWriter.WriteLine(myPauseDlg.m_pauseComment);
                }
                timer1.Stop();
                ctrl_btn_pause.Text = "Resume";
                Echo2("Recording paused");
            }
            else
            {
                timer1.Start();
                ctrl_btn_pause.Text = "Pause";
                Echo2("Recording resumed");
            }
        }

        private void ctrl_btn_stop_Click(object sender, EventArgs e)
        {
            StopRecording();
        }

        private void MainForm1_FormClosing(object sender, FormClosingEventArgs e)
        {
            StopRecording();
        }

        private void StopRecording()
        {
            timer1.Stop();
            ctrl_btn_pause.Text = "Pause";
            if (m_logWriter == null)
            {
                return;
            }
            m_logWriter.Close();
            m_logWriter = null;
            Echo2("Recording stopped: " + m_logFile);
        }

        private void ctrl_btn_plot_Click(object sender, EventArgs e)
        {
            if (m_logFile == null)
            {
                EchoError("Nothing has been recorded yet: Start a recording, then Plot it");
                return;
            }

            if (m_sxExcel == null)
            {
                m_sxExcel = new SxExcel();
            }
            // Start stops a running Excel and that clears DataFile, so the last Plot's Excel goes first.
            if (m_sxExcel.IsRunning)
            {
                m_sxExcel.Stop();
            }
            m_sxExcel.DataFile = m_logFile;
            if (!m_sxExcel.Start(SxExcel.ExcelStartOptions.PerfLog) ||
                !m_sxExcel.VbaLoadModule(Properties.Resources.MakeAllPlots, "MakeAllPlots", true))
            {
                EchoError(m_sxExcel.GetError());
                return;
            }
            Echo2("Plotted " + m_logFile + " in Excel");
        }
    }
}
