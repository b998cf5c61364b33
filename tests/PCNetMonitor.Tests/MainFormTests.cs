/*
 * Tests the main monitor window end to end through Ui. Each test gets a fresh temporary log
 * folder, stored in the saved settings before the window is built and shown. It then clicks the
 * window's buttons and pumps messages so the window's timer records samples. Results come from the
 * single PCNetMonitor_*.log written into that folder, or from the text of the output box. Clicks
 * that open dialogs run inside a Ui that answers them, and Plot is checked through captured
 * console output.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MIBENIX.PCNetMonitor;
using Xunit;

namespace PCNetMonitor.Tests
{
    public class MainFormTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps each test's log folder apart, since LogLines expects
        /// exactly one log file in it.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "pcnm-" + Guid.NewGuid().ToString("N"));
        private readonly MainForm1 m_form;

        public MainFormTests()
        {
            Directory.CreateDirectory(m_dir);
            // This has to be set before the window is constructed, which is the point where the
            // window can pick it up.
            MIBENIX.PCNetMonitor.Properties.Settings.Default.LogDirectory = m_dir;
            m_form = new MainForm1(new string[0]);
            // Showing the window makes its buttons visible and enabled, which PerformClick
            // requires before it raises Click.
            m_form.Show();
        }

        public void Dispose()
        {
            m_form.Close();
            m_form.Dispose();
            // The setting is put back to the same "null" string that
            // LogFolder_KeepsTheChosenFolder starts from, then saved so the next run does not
            // point at a deleted folder.
            MIBENIX.PCNetMonitor.Properties.Settings.Default.LogDirectory = "null";
            MIBENIX.PCNetMonitor.Properties.Settings.Default.Save();
            Directory.Delete(m_dir, true);
            // CPUInfo names it LogFilePath + "\\NetworkInfo.log".
            File.Delete(m_dir + "\\NetworkInfo.log");
        }

        private string Output
        {
            // The output box is read by field name through reflection, so renaming the control
            // breaks every assertion on Output.
            get { return Ui.Get<TextBox>(m_form, "ctrl_txt_output").Text; }
        }

        private string[] LogLines()
        {
            // Single throws if the recording produced no log or more than one, so each caller must
            // record exactly once.
            return File.ReadAllLines(Directory.GetFiles(m_dir, "PCNetMonitor_*.log").Single());
        }

        [Fact]
        public void Start_RecordsHeaderAndASampleEachSecondIntoTheLogFolder()
        {
            Ui.Click(m_form, "ctrl_btn_start");
            // Pumping for 3.5 s lets the one-second timer fire about three times while messages
            // are being processed.
            Ui.Pump(3500);
            Ui.Click(m_form, "ctrl_btn_stop");

            string[] lines = LogLines();
            // The first two lines are the host header, and the column header follows on the third
            // line.
            Assert.StartsWith("Address: " + m_form.m_localhostIPaddress + "|Host: ", lines[0]);
            Assert.Contains("|OS: Win10 (", lines[0]);
            Assert.StartsWith("Host Time: ", lines[1]);
            Assert.Equal("Time|CPU %|Memory %|Pages/sec|Disk C: %|Threads|Packets/sec|KB/sec|Connections", lines[2]);
            // Three sample rows are expected after the three header lines; the range 2 to 4
            // absorbs timer jitter around the 3.5 s pump.
            Assert.InRange(lines.Length - 3, 2, 4);
            foreach (string sample in lines.Skip(3))
            {
                string[] values = sample.Split('|');
                Assert.Equal(9, values.Length);
                // The CPU column is parsed with the invariant culture so a decimal point reads the
                // same under any locale.
                Assert.InRange(double.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture), 0.0, 100.0);
            }
            Assert.Contains("Recording stopped", Output);
        }

        [Fact]
        public void Pause_WritesTheCommentAndStopsUntilResume()
        {
            Ui.Click(m_form, "ctrl_btn_start");
            // Pause opens a modal comment dialog; the handler fills in the comment and confirms it
            // from inside that dialog's loop.
            using (Ui ui = new Ui(dialog =>
            {
                Ui.Get<TextBox>(dialog, "ctrl_txt_logFileComment").Text = "network test";
                Ui.Click(dialog, "ctrl_btn_ok");
            }))
            {
                Ui.Click(m_form, "ctrl_btn_pause");
            }
            Assert.Equal("Resume", Ui.Get<Button>(m_form, "ctrl_btn_pause").Text);
            Assert.False(Ui.Get<Timer>(m_form, "timer1").Enabled);

            Ui.Click(m_form, "ctrl_btn_pause");
            Assert.True(Ui.Get<Timer>(m_form, "timer1").Enabled);
            Ui.Click(m_form, "ctrl_btn_stop");

            string[] lines = LogLines();
            // No samples were pumped before pausing, so the pause note comes right after the three
            // header lines, and the comment follows indented by three spaces.
            Assert.StartsWith("Paused at ", lines[3]);
            Assert.Equal("   network test", lines[4]);
        }

        [Fact]
        public void Plot_OpensTheLogInExcelAndRunsMakeAllPlots()
        {
            // The second Plot, after another recording, finds Excel still running from the first.
            for (int i = 0; i < 2; i++)
            {
                Ui.Click(m_form, "ctrl_btn_start");
                Ui.Pump(1500);
                Ui.Click(m_form, "ctrl_btn_stop");
                // The path of the log just recorded, read from the window's private field, is what
                // Plot is expected to hand to the workbook.
                string strLog = Ui.Get<string>(m_form, "m_logFile");
                StringWriter console = new StringWriter();
                TextWriter stdout = Console.Out;
                // The workbook steps are reported on the console, so output is captured only
                // around the Plot click, and the finally block restores it even if the click
                // throws.
                Console.SetOut(console);
                try
                {
                    Ui.Click(m_form, "ctrl_btn_plot");
                }
                finally
                {
                    Console.SetOut(stdout);
                }

                Assert.DoesNotContain("ERROR", Output);
                // The path is escaped because its backslashes and dots are regex syntax. With 1.5
                // s of recording the rows read are the column header plus one or two samples,
                // which falls inside 2 to 9.
                Assert.Matches("OpenText " + System.Text.RegularExpressions.Regex.Escape(strLog) + ": [2-9] rows x 9 columns", console.ToString());
                Assert.Contains("Run MakeAllPlots with 0 argument(s)", console.ToString());
            }
        }

        [Fact]
        public void Start_WithADomainAccountThatVerifies_ConnectsToTheRemoteComputer()
        {
            Environment.SetEnvironmentVariable("WMI_STANDIN_USER", "Administrator");
            Environment.SetEnvironmentVariable("WMI_STANDIN_PASSWORD", "s3cret");
            Environment.SetEnvironmentVariable("WMI_STANDIN_DOMAIN", "CORP");
            try
            {
                // Dialogs other than FormAdmin are closed; this includes the verify result box,
                // which opens while the handler is still running inside FormAdmin.
                using (Ui ui = new Ui(dialog =>
                {
                    if (!(dialog is FormAdmin))
                    {
                        dialog.Close();
                        return;
                    }
                    Ui.Get<TextBox>(dialog, "ctrl_txt_IpAddress").Text = "127.0.0.2";
                    Ui.Get<TextBox>(dialog, "ctrl_txt_username").Text = "Administrator";
                    Ui.Get<TextBox>(dialog, "ctrl_txt_password").Text = "s3cret";
                    Ui.Get<TextBox>(dialog, "ctrl_txt_domain").Text = "CORP";
                    Ui.Click(dialog, "ctrl_link_verify");
                    Ui.Click(dialog, "ctrl_btn_ok");
                }))
                {
                    Ui.Click(m_form, "ctrl_btn_account");
                    // Dialogs[0] is FormAdmin itself, recorded with an empty message, so the
                    // verify result box is the second entry.
                    Assert.Equal("Successful Connection: Administrator account information for 127.0.0.2 is valid", ui.Dialogs[1]);
                }
                Ui.Click(m_form, "ctrl_btn_start");
                Ui.Click(m_form, "ctrl_btn_stop");
            }
            finally
            {
                // Only the domain variable is cleared here.
                Environment.SetEnvironmentVariable("WMI_STANDIN_DOMAIN", null);
            }

            Assert.Contains("CPU - Connection Success", Output);
            Assert.DoesNotContain("ERROR", Output);
        }

        [Fact]
        public void Plot_WithNothingRecorded_SaysSo()
        {
            Ui.Click(m_form, "ctrl_btn_plot");

            Assert.Contains("ERROR: Nothing has been recorded yet", Output);
        }

        [Fact]
        public void Start_WithAMissingLogFolder_RecordsInTheCurrentDirectory()
        {
            // Pointing the setting at a folder that does not exist makes the window record in the
            // current directory instead, so the current directory is moved into m_dir for LogLines
            // to find the file.
            MIBENIX.PCNetMonitor.Properties.Settings.Default.LogDirectory = Path.Combine(m_dir, "gone");
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(m_dir);
            try
            {
                Ui.Click(m_form, "ctrl_btn_start");
                Ui.Click(m_form, "ctrl_btn_stop");
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }

            // Stop follows Start with no pumping, so only the three header lines are written.
            Assert.Equal(3, LogLines().Length);
        }

        [Fact]
        public void LogFolder_KeepsTheChosenFolder()
        {
            MIBENIX.PCNetMonitor.Properties.Settings.Default.LogDirectory = "null";
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(m_dir);
            try
            {
                // The folder dialog's OK button is found by its caption, because it is not a field
                // that Ui.Get could reach.
                using (Ui ui = new Ui(dialog => dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick()))
                {
                    Ui.Click(m_form, "ctrl_btn_logFolder");
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }

            // Reload re-reads the stored settings, so the assertion shows the folder was saved and
            // not only held in memory.
            MIBENIX.PCNetMonitor.Properties.Settings.Default.Reload();
            Assert.Equal(m_dir, MIBENIX.PCNetMonitor.Properties.Settings.Default.LogDirectory);
        }
    }
}
