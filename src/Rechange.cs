/*
 * Sends a recharge card number and password, with the current user's id, to the Recharge workflow.
 * The caller learns the outcome from DialogResult: Yes after success, Cancel when the user backs
 * out.
 */
namespace ZalleVex
{
    /// <summary>
    /// 充值：把充值卡号和密码交给服务器（工作流 Recharge）。返回值大于 0 表示充值成功，窗口以 Yes 关闭。
    /// </summary>
    public class Rechange : System.Windows.Forms.Form
    {
        private Common m_Common;
        private Model m_Model;
        private System.ComponentModel.IContainer components = null;

        public Rechange(Common common, Model model)
        {
            m_Common = common;
            m_Model = model;
            InitializeComponent();
        }

        private void button_OK_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Parameters are cleared first so values left by earlier requests are not sent
                // along with the three set here.
                m_Common.ClearParam();
                m_Common.SetParam("T_USER_ID", m_Common.USER_INFO_ID.ToString());
                // Both card fields are trimmed, so stray spaces around a pasted number do not
                // reach the server.
                m_Common.SetParam("CARD_NO", textBox_CardNo.Text.Trim());
                m_Common.SetParam("CARD_PASSWORD", textBox_CardPassword.Text.Trim());
                object oRet = m_Common.RequestWorkFlow("Recharge", null, m_Common.doc);
                // The workflow result is converted to int. Only a value above 0 counts as success;
                // anything else keeps the form open for another try.
                if (m_Common.ConvertToInt(oRet) > 0)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                    this.Close();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("充值失败，请检查充值卡号和密码！");
                }
            }
            catch (System.Exception ex)
            {
                // On an exception the error goes to TrackError and DialogResult is left unchanged.
                m_Common.TrackError(ex);
            }
        }

        private void button_Cancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Rechange));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_CardNo = new System.Windows.Forms.TextBox();
            this.textBox_CardPassword = new System.Windows.Forms.TextBox();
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
            this.label1.Text = "充值卡号：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.Snow;
            this.label2.Location = new System.Drawing.Point(30, 75);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "充值密码：";
            // 
            // textBox_CardNo
            // 
            this.textBox_CardNo.Location = new System.Drawing.Point(110, 36);
            this.textBox_CardNo.Name = "textBox_CardNo";
            this.textBox_CardNo.Size = new System.Drawing.Size(180, 21);
            this.textBox_CardNo.TabIndex = 1;
            // 
            // textBox_CardPassword
            // 
            this.textBox_CardPassword.Location = new System.Drawing.Point(110, 71);
            this.textBox_CardPassword.Name = "textBox_CardPassword";
            this.textBox_CardPassword.PasswordChar = '*';
            this.textBox_CardPassword.Size = new System.Drawing.Size(180, 21);
            this.textBox_CardPassword.TabIndex = 3;
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(110, 110);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(80, 25);
            this.button_OK.TabIndex = 4;
            this.button_OK.Text = "充值";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Location = new System.Drawing.Point(210, 110);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(80, 25);
            this.button_Cancel.TabIndex = 5;
            this.button_Cancel.Text = "取消";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // Rechange
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(147)))), ((int)(((byte)(223)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(330, 160);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_CardNo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_CardPassword);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Rechange";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "充值";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_CardNo;
        private System.Windows.Forms.TextBox textBox_CardPassword;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
    }
}
