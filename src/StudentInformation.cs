/*
 * Shows and edits the current user's registration record. In "Modify" mode the constructor loads
 * the USER_INFO row into m_dtUserInfo and fills the boxes; Save writes the edited name back
 * through UpdateMultiTable. The loaded table is shared between the constructor and Save, so in any
 * other mode Save does nothing.
 */
namespace ZalleVex
{
    /// <summary>
    /// 注册信息。"Modify"：载入用户自己的 USER_INFO 记录，保存修改后的姓名。
    /// </summary>
    public class StudentInformation : System.Windows.Forms.Form
    {
        private Common m_Common;
        private Model m_Model;
        private string m_Mode;
        /// <summary>
        /// Holds the loaded USER_INFO row. It stays null outside "Modify" mode or when loading
        /// fails.
        /// </summary>
        private System.Data.DataTable m_dtUserInfo = null;
        private System.ComponentModel.IContainer components = null;

        public StudentInformation(Common common, Model model, string mode)
        {
            m_Common = common;
            m_Model = model;
            m_Mode = mode;
            InitializeComponent();
            // A load failure goes to TrackError, and the form still opens with empty boxes.
            try
            {
                if (m_Mode == "Modify")
                {
                    m_dtUserInfo = m_Common.GetDataTable("USER_INFO", "USER_INFO_ID = " + m_Common.USER_INFO_ID);
                    if (m_dtUserInfo != null && m_dtUserInfo.Rows.Count > 0)
                    {
                        // USER_CODE is shown read-only; only USER_NAME is editable and saved.
                        textBox_UserCode.Text = m_dtUserInfo.Rows[0]["USER_CODE"].ToString();
                        textBox_UserName.Text = m_dtUserInfo.Rows[0]["USER_NAME"].ToString();
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void button_OK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Nothing was loaded, so it returns silently.
                if (m_dtUserInfo == null || m_dtUserInfo.Rows.Count == 0)
                {
                    return;
                }
                m_dtUserInfo.Rows[0]["USER_NAME"] = textBox_UserName.Text.Trim();
                m_Common.ClearParam();
                // GetChanges sends only the modified row; a result above 0 means it was saved.
                if (m_Common.RequestServiceInt("UpdateMultiTable", m_dtUserInfo.DataSet.GetChanges(), m_Common.doc) > 0)
                {
                    // Marks the row unchanged after a save. On failure it stays modified, so a
                    // retry sends the edit again.
                    m_dtUserInfo.AcceptChanges();
                    System.Windows.Forms.MessageBox.Show("注册信息修改成功！");
                    this.Close();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("注册信息修改失败，请重试！");
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged and the form stays open.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StudentInformation));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_UserCode = new System.Windows.Forms.TextBox();
            this.textBox_UserName = new System.Windows.Forms.TextBox();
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
            this.label1.Text = "用户代码：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.Snow;
            this.label2.Location = new System.Drawing.Point(30, 75);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "姓名：";
            // 
            // textBox_UserCode
            // 
            this.textBox_UserCode.Location = new System.Drawing.Point(110, 36);
            this.textBox_UserCode.Name = "textBox_UserCode";
            this.textBox_UserCode.ReadOnly = true;
            this.textBox_UserCode.Size = new System.Drawing.Size(180, 21);
            this.textBox_UserCode.TabIndex = 1;
            // 
            // textBox_UserName
            // 
            this.textBox_UserName.Location = new System.Drawing.Point(110, 71);
            this.textBox_UserName.Name = "textBox_UserName";
            this.textBox_UserName.Size = new System.Drawing.Size(180, 21);
            this.textBox_UserName.TabIndex = 3;
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(110, 110);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(80, 25);
            this.button_OK.TabIndex = 4;
            this.button_OK.Text = "保存";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Location = new System.Drawing.Point(210, 110);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(80, 25);
            this.button_Cancel.TabIndex = 5;
            this.button_Cancel.Text = "关闭";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // StudentInformation
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(147)))), ((int)(((byte)(223)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(330, 160);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_UserCode);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_UserName);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "StudentInformation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "更改注册信息";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_UserCode;
        private System.Windows.Forms.TextBox textBox_UserName;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
    }
}
