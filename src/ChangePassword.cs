/*
 * Changes the signed-in user's password. The old entry must equal the password held in Common, and
 * the two new entries must match. The USER_INFO row is then loaded, edited and saved through
 * UpdateMultiTable.
 */
namespace ZalleVex
{
    /// <summary>
    /// 更改密码：核对原密码和两次输入的新密码，保存到 USER_INFO.PASSWORD 并更新 g_Password。
    /// </summary>
    public class ChangePassword : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared session object: it holds the current password and user id, and provides data
        /// access and the save service.
        /// </summary>
        private Common m_Common;
        private System.ComponentModel.IContainer components = null;

        public ChangePassword(Common common)
        {
            m_Common = common;
            InitializeComponent();
        }

        private void button_OK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Each failed check returns with the form still open, before anything is fetched
                // or sent.
                if (textBox_OldPassword.Text != m_Common.g_Password)
                {
                    System.Windows.Forms.MessageBox.Show("原密码错误！");
                    return;
                }
                if (textBox_NewPassword.Text != textBox_Repeat.Text)
                {
                    System.Windows.Forms.MessageBox.Show("两次输入的新密码不一致！");
                    return;
                }
                // The row is re-read on every click, so a failed save leaves no edited row behind
                // for the next try.
                System.Data.DataTable dt = m_Common.GetDataTable("USER_INFO", "USER_INFO_ID = " + m_Common.USER_INFO_ID);
                if (dt == null || dt.Rows.Count == 0)
                {
                    // No matching row: returns without showing a message.
                    return;
                }
                dt.Rows[0]["PASSWORD"] = textBox_NewPassword.Text;
                // Clears parameters left over from earlier requests.
                m_Common.ClearParam();
                // GetChanges sends only the modified row; a result above 0 means the change was
                // saved.
                if (m_Common.RequestServiceInt("UpdateMultiTable", dt.DataSet.GetChanges(), m_Common.doc) > 0)
                {
                    // Set only after the server accepts the change, so later checks compare
                    // against the stored password.
                    m_Common.g_Password = textBox_NewPassword.Text;
                    System.Windows.Forms.MessageBox.Show("密码修改成功！");
                    this.Close();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("密码修改失败，请重试！");
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions go to TrackError and the form stays open.
                m_Common.TrackError(ex);
            }
        }

        private void button_Cancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePassword));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_OldPassword = new System.Windows.Forms.TextBox();
            this.textBox_NewPassword = new System.Windows.Forms.TextBox();
            this.textBox_Repeat = new System.Windows.Forms.TextBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Snow;
            this.label1.Location = new System.Drawing.Point(30, 40);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "原密码：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.Snow;
            this.label2.Location = new System.Drawing.Point(30, 75);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "新密码：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.Color.Snow;
            this.label3.Location = new System.Drawing.Point(30, 110);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "确认新密码：";
            // 
            // textBox_OldPassword
            // 
            this.textBox_OldPassword.Location = new System.Drawing.Point(120, 36);
            this.textBox_OldPassword.Name = "textBox_OldPassword";
            this.textBox_OldPassword.PasswordChar = '*';
            this.textBox_OldPassword.Size = new System.Drawing.Size(170, 21);
            this.textBox_OldPassword.TabIndex = 1;
            // 
            // textBox_NewPassword
            // 
            this.textBox_NewPassword.Location = new System.Drawing.Point(120, 71);
            this.textBox_NewPassword.Name = "textBox_NewPassword";
            this.textBox_NewPassword.PasswordChar = '*';
            this.textBox_NewPassword.Size = new System.Drawing.Size(170, 21);
            this.textBox_NewPassword.TabIndex = 3;
            // 
            // textBox_Repeat
            // 
            this.textBox_Repeat.Location = new System.Drawing.Point(120, 106);
            this.textBox_Repeat.Name = "textBox_Repeat";
            this.textBox_Repeat.PasswordChar = '*';
            this.textBox_Repeat.Size = new System.Drawing.Size(170, 21);
            this.textBox_Repeat.TabIndex = 5;
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(120, 145);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(80, 25);
            this.button_OK.TabIndex = 6;
            this.button_OK.Text = "确定";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Location = new System.Drawing.Point(210, 145);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(80, 25);
            this.button_Cancel.TabIndex = 7;
            this.button_Cancel.Text = "取消";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // ChangePassword
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(147)))), ((int)(((byte)(223)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(330, 190);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_OldPassword);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_NewPassword);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBox_Repeat);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ChangePassword";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "更改密码";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_OldPassword;
        private System.Windows.Forms.TextBox textBox_NewPassword;
        private System.Windows.Forms.TextBox textBox_Repeat;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
    }
}
