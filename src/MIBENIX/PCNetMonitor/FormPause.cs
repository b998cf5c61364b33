/*
 * A small dialog builds a pause comment for the log: the constructor stamps the current UTC time
 * in round-trip format, Load shows that stamp in the text box with the caret kept at the end, and
 * OK stores the result in m_pauseComment before closing with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace MIBENIX.PCNetMonitor
{
    public partial class FormPause : Form
    {
        public string m_pauseComment;
        private string strDateTime;

        public FormPause()
        {
            InitializeComponent();
            this.strDateTime = string.Format("Paused at {0} (UTC)", DateTime.UtcNow.ToString("o"));
            this.m_pauseComment = this.strDateTime;
        }

        private void FormPause_Load(object sender, EventArgs e)
        {
            this.ctrl_txt_logFileComment.Text = this.m_pauseComment;
            this.ctrl_txt_logFileComment.GotFocus += (s, args) =>
            { // Place the caret at the end of the comment.
                this.ctrl_txt_logFileComment.Select(this.ctrl_txt_logFileComment.Text.Length, this.ctrl_txt_logFileComment.Text.Length);
            };
        }

        private void ctrl_btn_ok_Click(object sender, EventArgs e)
        {
            string comment = this.ctrl_txt_logFileComment.Text;
            // Text left as the bare stamp keeps m_pauseComment as just the stamp; anything else
            // becomes the stamp, a newline and the typed text indented three spaces.
            if (comment != this.strDateTime)
                this.m_pauseComment = string.Format("{0}\n   {1}", this.strDateTime, comment);

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
