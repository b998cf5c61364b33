using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Management;

namespace MIBENIX.PCNetMonitor
{
    public class FormAdmin : Form
    {
        private System.ComponentModel.IContainer components;
        private LinkLabel ctrl_link_load;
        private LinkLabel ctrl_link_save;
        private ToolTip toolTip1;
        private TextBox ctrl_txt_username;
        private Label label1;
        private Label label2;
        private TextBox ctrl_txt_password;
        private TextBox ctrl_txt_domain;
        private Label label3;
        private Label label4;
        private TextBox ctrl_txt_IpAddress;
        private String strMsg;
        private Button ctrl_btn_ok;
        private Label label5;
        private TextBox ctrl_txt_authority;
        private Boolean bSuccess;
        private MainForm1 parentForm;
        public String strAddress;
        private LinkLabel ctrl_link_verify;
        private Button ctrl_btn_close;
        private IPAddress pcAddress;
        private String saveFilePath;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ctrl_link_load = new System.Windows.Forms.LinkLabel();
            this.ctrl_link_save = new System.Windows.Forms.LinkLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ctrl_link_verify = new System.Windows.Forms.LinkLabel();
            this.ctrl_txt_username = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ctrl_txt_password = new System.Windows.Forms.TextBox();
            this.ctrl_txt_domain = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.ctrl_txt_IpAddress = new System.Windows.Forms.TextBox();
            this.ctrl_btn_ok = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.ctrl_txt_authority = new System.Windows.Forms.TextBox();
            this.ctrl_btn_close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ctrl_link_load
            // 
            this.ctrl_link_load.AutoSize = true;
            this.ctrl_link_load.Location = new System.Drawing.Point(23, 191);
            this.ctrl_link_load.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ctrl_link_load.Name = "ctrl_link_load";
            this.ctrl_link_load.Size = new System.Drawing.Size(34, 13);
            this.ctrl_link_load.TabIndex = 9;
            this.ctrl_link_load.TabStop = true;
            this.ctrl_link_load.Text = "Load";
            this.toolTip1.SetToolTip(this.ctrl_link_load, "Load From Encrypted File");
            this.ctrl_link_load.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ctrl_link_load_LinkClicked);
            // 
            // ctrl_link_save
            // 
            this.ctrl_link_save.AutoSize = true;
            this.ctrl_link_save.Location = new System.Drawing.Point(65, 191);
            this.ctrl_link_save.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ctrl_link_save.Name = "ctrl_link_save";
            this.ctrl_link_save.Size = new System.Drawing.Size(36, 13);
            this.ctrl_link_save.TabIndex = 10;
            this.ctrl_link_save.TabStop = true;
            this.ctrl_link_save.Text = "Save";
            this.toolTip1.SetToolTip(this.ctrl_link_save, "Save To Encrypted File");
            this.ctrl_link_save.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ctrl_link_save_LinkClicked);
            // 
            // ctrl_link_verify
            // 
            this.ctrl_link_verify.AutoSize = true;
            this.ctrl_link_verify.Location = new System.Drawing.Point(109, 191);
            this.ctrl_link_verify.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ctrl_link_verify.Name = "ctrl_link_verify";
            this.ctrl_link_verify.Size = new System.Drawing.Size(41, 13);
            this.ctrl_link_verify.TabIndex = 11;
            this.ctrl_link_verify.TabStop = true;
            this.ctrl_link_verify.Text = "Verify";
            this.toolTip1.SetToolTip(this.ctrl_link_verify, "Load From Encrypted File");
            this.ctrl_link_verify.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ctrl_link_verify_LinkClicked);
            // 
            // ctrl_txt_username
            // 
            this.ctrl_txt_username.Location = new System.Drawing.Point(164, 50);
            this.ctrl_txt_username.Name = "ctrl_txt_username";
            this.ctrl_txt_username.Size = new System.Drawing.Size(200, 21);
            this.ctrl_txt_username.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(89, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Username: ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(93, 84);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Password: ";
            // 
            // ctrl_txt_password
            // 
            this.ctrl_txt_password.Location = new System.Drawing.Point(164, 79);
            this.ctrl_txt_password.Name = "ctrl_txt_password";
            this.ctrl_txt_password.PasswordChar = '*';
            this.ctrl_txt_password.Size = new System.Drawing.Size(200, 21);
            this.ctrl_txt_password.TabIndex = 4;
            // 
            // ctrl_txt_domain
            // 
            this.ctrl_txt_domain.BackColor = System.Drawing.Color.Gainsboro;
            this.ctrl_txt_domain.Location = new System.Drawing.Point(164, 108);
            this.ctrl_txt_domain.Name = "ctrl_txt_domain";
            this.ctrl_txt_domain.Size = new System.Drawing.Size(200, 21);
            this.ctrl_txt_domain.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.SlateGray;
            this.label3.Location = new System.Drawing.Point(18, 114);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(145, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Authentication Domain: ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(83, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(78, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "IP Address: ";
            // 
            // ctrl_txt_IpAddress
            // 
            this.ctrl_txt_IpAddress.Location = new System.Drawing.Point(164, 21);
            this.ctrl_txt_IpAddress.Name = "ctrl_txt_IpAddress";
            this.ctrl_txt_IpAddress.Size = new System.Drawing.Size(200, 21);
            this.ctrl_txt_IpAddress.TabIndex = 0;
            // 
            // ctrl_btn_ok
            // 
            this.ctrl_btn_ok.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSteelBlue;
            this.ctrl_btn_ok.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctrl_btn_ok.Location = new System.Drawing.Point(301, 180);
            this.ctrl_btn_ok.Name = "ctrl_btn_ok";
            this.ctrl_btn_ok.Size = new System.Drawing.Size(63, 24);
            this.ctrl_btn_ok.TabIndex = 0;
            this.ctrl_btn_ok.Text = "OK";
            this.ctrl_btn_ok.UseVisualStyleBackColor = true;
            this.ctrl_btn_ok.Click += new System.EventHandler(this.ctrl_btn_ok_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.Color.SlateGray;
            this.label5.Location = new System.Drawing.Point(93, 141);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(64, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Authority:";
            // 
            // ctrl_txt_authority
            // 
            this.ctrl_txt_authority.BackColor = System.Drawing.Color.Gainsboro;
            this.ctrl_txt_authority.Location = new System.Drawing.Point(163, 136);
            this.ctrl_txt_authority.Name = "ctrl_txt_authority";
            this.ctrl_txt_authority.Size = new System.Drawing.Size(200, 21);
            this.ctrl_txt_authority.TabIndex = 8;
            this.ctrl_txt_authority.Text = "ntlmdomain";
            // 
            // ctrl_btn_close
            // 
            this.ctrl_btn_close.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightSteelBlue;
            this.ctrl_btn_close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctrl_btn_close.Location = new System.Drawing.Point(220, 180);
            this.ctrl_btn_close.Name = "ctrl_btn_close";
            this.ctrl_btn_close.Size = new System.Drawing.Size(63, 24);
            this.ctrl_btn_close.TabIndex = 12;
            this.ctrl_btn_close.Text = "Cancel";
            this.ctrl_btn_close.UseVisualStyleBackColor = true;
            this.ctrl_btn_close.Click += new System.EventHandler(this.ctrl_btn_cancel_Click);
            // 
            // FormAdmin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 220);
            this.Controls.Add(this.ctrl_btn_close);
            this.Controls.Add(this.ctrl_link_verify);
            this.Controls.Add(this.ctrl_txt_authority);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.ctrl_btn_ok);
            this.Controls.Add(this.ctrl_txt_IpAddress);
            this.Controls.Add(this.ctrl_txt_domain);
            this.Controls.Add(this.ctrl_txt_password);
            this.Controls.Add(this.ctrl_txt_username);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ctrl_link_save);
            this.Controls.Add(this.ctrl_link_load);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAdmin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Administrator Account Information";
            this.toolTip1.SetToolTip(this, "Load From Encrypted File");
            this.Load += new System.EventHandler(this.FormAdmin_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public AccountData AccountInfo { get; set; }

        private String strKey = "REPLACE-WITH-24-CHAR-KEY";
        private String strIV = "IV-8CHAR";
  
        public FormAdmin(MainForm1 form)
        {
            parentForm = form;

            InitializeComponent();
            AccountInfo = new AccountData();
        }

        private void FormAdmin_Load(object sender, EventArgs e)
        {
            strAddress = parentForm.m_pcAddress;

            UpdateGuiData(false);

            ctrl_btn_ok.Focus();
        }

        private void ctrl_link_load_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenFileDialog myLoadDlg = new OpenFileDialog();
            myLoadDlg.InitialDirectory = Directory.GetCurrentDirectory();
            myLoadDlg.Filter = "Account Data Files (*.dat)|*.dat";
            myLoadDlg.RestoreDirectory = true;
            DialogResult myDialogResult = myLoadDlg.ShowDialog(this);
            if (myDialogResult == System.Windows.Forms.DialogResult.OK)
            {
                LoadAdminData(myLoadDlg.FileName);
            }
        }

        private void ctrl_link_save_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
        {
            bSuccess = VerifyData();
            if (!bSuccess)
            {
                return;
            }

            SaveAdminData();
        }

        private void ctrl_link_verify_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            bSuccess = VerifyData();
            if (!bSuccess)
            {
                return;
            }

            TestWmiConnection();
        }

        private void ctrl_btn_ok_Click(Object sender, EventArgs e)
        {
            bSuccess = VerifyData();
            if (!bSuccess)
            {
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void ctrl_btn_cancel_Click(Object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private Boolean VerifyData()
        {
            strAddress = ctrl_txt_IpAddress.Text;
            bSuccess = IPAddress.TryParse(strAddress, out pcAddress);
            if (!bSuccess)
            {
                strMsg = String.Format("Input Error: Bad IP address: {0}\nUnable to parse IP address", strAddress);
                MessageBox.Show(strMsg, "Input Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            UpdateGuiData(true);

            return true;
        }

        private void UpdateGuiData(Boolean bFromGui)
        {
            if (bFromGui)
            {
                AccountInfo.PCaddress = pcAddress;
                AccountInfo.Username = ctrl_txt_username.Text;
                AccountInfo.Password = ctrl_txt_password.Text;
                AccountInfo.Domain = ctrl_txt_domain.Text;
                AccountInfo.Authority = ctrl_txt_authority.Text;
            }
            else
            {
                ctrl_txt_IpAddress.Text = strAddress;
                ctrl_txt_username.Text = AccountInfo.Username;
                ctrl_txt_password.Text = AccountInfo.Password;
                ctrl_txt_domain.Text = AccountInfo.Domain;
                ctrl_txt_authority.Text = AccountInfo.Authority;
            }
        }

        private static void WriteAccountData(Stream stream, AccountData data)
        {
            BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);
            writer.Write(data.PCaddress != null ? data.PCaddress.ToString() : String.Empty);
            writer.Write(data.Username ?? String.Empty);
            writer.Write(data.Password ?? String.Empty);
            writer.Write(data.Domain ?? String.Empty);
            writer.Write(data.Authority ?? String.Empty);
            writer.Flush();
        }

        private static AccountData ReadAccountData(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream, Encoding.UTF8);
            AccountData data = new AccountData();
            data.PCaddress = IPAddress.Parse(reader.ReadString());
            data.Username = reader.ReadString();
            data.Password = reader.ReadString();
            data.Domain = reader.ReadString();
            data.Authority = reader.ReadString();
            return data;
        }

        private void SaveAdminData()
        {
            // An IPv6 address has colons, which a Windows file name cannot hold
            saveFilePath = String.Format("{0}\\PCNetMonitor_{1}.dat", Directory.GetCurrentDirectory(), strAddress.Replace(':', '-'));
            parentForm.m_adminFile = saveFilePath;

            try
            {
                MemoryStream ms = new System.IO.MemoryStream();
                WriteAccountData(ms, AccountInfo);
                ms.Flush();
                ms.Position = 0;

                TripleDESCryptoServiceProvider key = new TripleDESCryptoServiceProvider();
                key.Key = Encoding.ASCII.GetBytes(strKey);
                key.IV = Encoding.ASCII.GetBytes(strIV);
                ICryptoTransform encryptor = key.CreateEncryptor();

                byte[] serialized_data = ms.ToArray();
                MemoryStream out_stream = new System.IO.MemoryStream();
                CryptoStream encrypt_stream = new CryptoStream(out_stream, encryptor, CryptoStreamMode.Write);
                encrypt_stream.Write(serialized_data, 0, serialized_data.Length);
                encrypt_stream.FlushFinalBlock();
                byte[] encrypted_data = out_stream.ToArray();

                Stream aFile = new System.IO.FileStream(saveFilePath, FileMode.Create, FileAccess.Write, FileShare.None);
                aFile.Write(encrypted_data, 0, encrypted_data.Length);
                aFile.Close();
            }
            catch (Exception e)
            {
                strMsg = String.Format("Error: unable to save account data file:\n{0}\n\n{1}", saveFilePath, e);
                MessageBox.Show(strMsg, "File Save Error");
                return;
            }

            strMsg = String.Format("Account information was saved to the following file:\n{0}", saveFilePath);
            MessageBox.Show(strMsg, "File Saved");
        }

        public void LoadAdminData(String fileName)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    return;
                }

                byte[] encrypted_data = File.ReadAllBytes(fileName);

                TripleDESCryptoServiceProvider key = new TripleDESCryptoServiceProvider();
                key.Key = Encoding.ASCII.GetBytes(strKey);
                key.IV = Encoding.ASCII.GetBytes(strIV);
                ICryptoTransform decryptor = key.CreateDecryptor();

                MemoryStream out_stream = new System.IO.MemoryStream();
                CryptoStream decrypt_stream = new CryptoStream(out_stream, decryptor, CryptoStreamMode.Write);
                decrypt_stream.Write(encrypted_data, 0, encrypted_data.Length);
                decrypt_stream.FlushFinalBlock();

                out_stream.Flush();
                out_stream.Position = 0;

                AccountInfo = ReadAccountData(out_stream);
            }
            catch (Exception e)
            {
                strMsg = String.Format("Error: unable to read admin data file:\n{0}\n\n{1}", fileName, e);
                MessageBox.Show(strMsg, "File Read Error");
                return;
            }

            strAddress = AccountInfo.PCaddress.ToString();
            UpdateGuiData(false);
        }

        private void TestWmiConnection()
        {
            ConnectionOptions options = new ConnectionOptions();

            if (strAddress == parentForm.m_localhostIPaddress)
            {
                strMsg = String.Format("Local connection does not require credentials ({0})", strAddress);
                MessageBox.Show(strMsg, "Local Connection", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            options.Username = AccountInfo.Username;
            options.Password = AccountInfo.Password;
            options.Authority = AccountInfo.WmiAuthority();
            options.Timeout = TimeSpan.FromSeconds(30);

            Cursor = System.Windows.Forms.Cursors.WaitCursor;

            try
            {
                ManagementScope scope = new ManagementScope(@"\\" + strAddress + @"\root\cimv2", options);
                scope.Connect();
            }
            catch (Exception)
            {
                Cursor = System.Windows.Forms.Cursors.Default;
                strMsg = String.Format("Error: Administrator account information is not valid for {0}", strAddress);
                MessageBox.Show(strMsg, "Connection Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Cursor = System.Windows.Forms.Cursors.Default;
            strMsg = String.Format("Administrator account information for {0} is valid", strAddress);
            MessageBox.Show(strMsg, "Successful Connection", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
