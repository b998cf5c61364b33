namespace MIBENIX.PCNetMonitor
{
    partial class FormPause
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.label1 = new System.Windows.Forms.Label();
            this.ctrl_txt_logFileComment = new System.Windows.Forms.TextBox();
            this.ctrl_btn_ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(286, 14);
            this.label1.TabIndex = 1;
            this.label1.Text = "Enter the log file pause comment  [Optional]";
            // 
            // ctrl_txt_logFileComment
            // 
            this.ctrl_txt_logFileComment.Location = new System.Drawing.Point(14, 38);
            this.ctrl_txt_logFileComment.Name = "ctrl_txt_logFileComment";
            this.ctrl_txt_logFileComment.Size = new System.Drawing.Size(359, 22);
            this.ctrl_txt_logFileComment.TabIndex = 1;
            this.ctrl_txt_logFileComment.WordWrap = false;
            // 
            // ctrl_btn_ok
            // 
            this.ctrl_btn_ok.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctrl_btn_ok.Location = new System.Drawing.Point(302, 78);
            this.ctrl_btn_ok.Name = "ctrl_btn_ok";
            this.ctrl_btn_ok.Size = new System.Drawing.Size(66, 25);
            this.ctrl_btn_ok.TabIndex = 3;
            this.ctrl_btn_ok.Text = "OK";
            this.ctrl_btn_ok.UseVisualStyleBackColor = true;
            this.ctrl_btn_ok.Click += new System.EventHandler(this.ctrl_btn_ok_Click);
            // 
            // FormPause
            // 
            this.AcceptButton = this.ctrl_btn_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(389, 119);
            this.Controls.Add(this.ctrl_btn_ok);
            this.Controls.Add(this.ctrl_txt_logFileComment);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPause";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Pause Recording  -  Log File Comment";
            this.Load += new System.EventHandler(this.FormPause_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox ctrl_txt_logFileComment;
        private System.Windows.Forms.Button ctrl_btn_ok;
    }
}
