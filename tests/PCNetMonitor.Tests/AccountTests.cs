/*
 * Drives the main window's Account dialog as a user fills it in, and checks the address the window
 * keeps, the account file it saves and loads, and the text in ui.Dialogs. The constructor sets the
 * account that the WMI stub accepts (Administrator with s3cret) and shows a new MainForm1 for each
 * test, which Dispose closes. Account fills FormAdmin, clicks the given links and then the given
 * button, and returns ui so that a test can read ui.Dialogs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MIBENIX.PCNetMonitor;
using Xunit;

namespace PCNetMonitor.Tests
{
    /// <summary>
    /// The main window's FormAdmin: OK, Save, Load and Verify, as a user fills it in.
    /// </summary>
    public class AccountTests : IDisposable
    {
        private readonly MainForm1 m_form = new MainForm1(new string[0]);

        public AccountTests()
        {
            Environment.SetEnvironmentVariable("WMI_STANDIN_USER", "Administrator");
            Environment.SetEnvironmentVariable("WMI_STANDIN_PASSWORD", "s3cret");
            m_form.Show();
        }

        public void Dispose()
        {
            m_form.Close();
            m_form.Dispose();
        }

        // Opens Account..., fills the fields, clicks the links in turn and then OK or Cancel;
        // gives the dialogs that came up.
        private Ui Account(string address, string password, string button, params string[] links)
        {
            // Any form other than FormAdmin is closed at once, so that it does not stay open while
            // the test goes on.
            Ui ui = new Ui(dialog =>
            {
                if (!(dialog is FormAdmin))
                {
                    dialog.Close();
                    return;
                }
                Ui.Get<TextBox>(dialog, "ctrl_txt_IpAddress").Text = address;
                Ui.Get<TextBox>(dialog, "ctrl_txt_username").Text = "Administrator";
                Ui.Get<TextBox>(dialog, "ctrl_txt_password").Text = password;
                foreach (string link in links)
                {
                    Ui.Click(dialog, link);
                }
                Ui.Click(dialog, button);
                // When the button leaves FormAdmin showing, Close is clicked so that the dialog
                // does not stay open after Account returns.
                if (dialog.Visible)
                {
                    Ui.Click(dialog, "ctrl_btn_close");
                }
            });
            using (ui)
            {
                // ui is returned after the using block has disposed it, and the tests still read
                // its Dialogs afterwards.
                Ui.Click(m_form, "ctrl_btn_account");
            }
            return ui;
        }

        [Fact]
        public void Ok_TakesTheAddress_AndABadAddressIsRefused()
        {
            // 300 is beyond the 0 to 255 range of an IPv4 part, so OK must refuse the address and
            // m_pcAddress must stay at the local address.
            Ui ui = Account("300.1.2.3", "", "ctrl_btn_ok");
            Assert.Contains("Input Error: Input Error: Bad IP address: 300.1.2.3\nUnable to parse IP address", ui.Dialogs);
            Assert.Equal(m_form.m_localhostIPaddress, m_form.m_pcAddress);

            Account("127.0.0.2", "", "ctrl_btn_ok");
            Assert.Equal("127.0.0.2", m_form.m_pcAddress);
        }

        [Fact]
        public void Save_WritesAnEncryptedFile_ThatTheCommandLineLoads()
        {
            Ui ui = Account("127.0.0.2", "s3cret", "ctrl_btn_ok", "ctrl_link_save");
            Assert.StartsWith("File Saved: ", ui.Dialogs[1]);
            string file = m_form.m_adminFile;
            try
            {
                // The file holds the account, yet the password must not appear in it as plain
                // text.
                Assert.DoesNotContain("s3cret", File.ReadAllText(file));

                // A file path given as the only command-line argument is loaded when the window is
                // built, so the address and the account come back from the file.
                using (MainForm1 loaded = new MainForm1(new string[] { file }))
                {
                    Assert.Equal("127.0.0.2", loaded.m_pcAddress);
                    FormAdmin admin = Ui.Get<FormAdmin>(loaded, "m_formAdmin");
                    Assert.Equal("Administrator", admin.AccountInfo.Username);
                    Assert.Equal("s3cret", admin.AccountInfo.Password);
                }
            }
            finally
            {
                // The file is deleted in finally, so that a failed assertion does not leave it
                // behind.
                File.Delete(file);
            }
        }

        [Fact]
        public void Load_OfAFileThatIsNoAccountFile_ReportsIt()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "not an account");
            try
            {
                using (Ui ui = new Ui())
                using (MainForm1 loaded = new MainForm1(new string[] { file }))
                {
                    Ui.Pump(300);
                    // A file that cannot be read as an account file must leave the address at the
                    // local one.
                    Assert.Equal(loaded.m_localhostIPaddress, loaded.m_pcAddress);
                    Assert.StartsWith("File Read Error: Error: unable to read admin data file:", ui.Dialogs[0]);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Theory]
        [InlineData("127.0.0.2", "s3cret", "Successful Connection: Administrator account information for 127.0.0.2 is valid")]
        [InlineData("127.0.0.2", "wrong", "Connection Failed: Error: Administrator account information is not valid for 127.0.0.2")]
        [InlineData("198.51.100.7", "s3cret", "Connection Failed: Error: Administrator account information is not valid for 198.51.100.7")]
        public void Verify_TellsWhetherTheAccountIsValid(string address, string password, string message)
        {
            Ui ui = Account(address, password, "ctrl_btn_close", "ctrl_link_verify");

            Assert.Equal(message, ui.Dialogs[1]);
        }

        [Fact]
        public void Verify_OfThisComputer_NeedsNoCredentials()
        {
            // The local address succeeds with an empty password, because the local path does not
            // check the account.
            Ui ui = Account(m_form.m_localhostIPaddress, "", "ctrl_btn_close", "ctrl_link_verify");

            Assert.StartsWith("Local Connection: Local connection does not require credentials", ui.Dialogs[1]);
        }
    }
}
