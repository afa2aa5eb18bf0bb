/*
 * Shows a fixed-size borderless notice form with a red bold heading, an empty label, a link label
 * and an OK button over a background image taken from resources. The OK button is the control
 * wired to close it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace ZalleVex
{
    /// <summary>
    /// 公告类.
    /// </summary>
    public class Public : Form
    {
        /// <summary>
        /// 构造方法.
        /// </summary>
        public Public()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        /// <summary>
        /// 关闭窗口.
        /// </summary>
        /// <param name="sender">
        /// 事件源.
        /// </param>
        /// <param name="e">
        /// 事件对象.
        /// </param>
        private void button_OK_Click(object sender, EventArgs e)
        {
            // FormBorderStyle is None, so there is no title-bar close box and this button is the
            // visible way to close the form.
            Close();
        }

        private void linkLabel_Recharge_LinkClicked(object sender,
              System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
        }

        /// <summary>
        /// 清理所有正在使用的资源.
        /// </summary>
        /// <param name="disposing">
        ///  如果应释放托管资源，为true；否则为 false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // InitializeComponent here never creates a container, so components stays null and
                // this check skips it; base.Dispose still disposes the child controls.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用
        /// 代码编辑器修改此方法的内容.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(Public));
            this.label5 = new System.Windows.Forms.Label();
            this.button_OK = new System.Windows.Forms.Button();
            this.label_Public = new System.Windows.Forms.Label();
            this.linkLabel_Recharge = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("SimSun", 12F, 
                 System.Drawing.FontStyle.Bold, 
                 System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.label5.ForeColor = System.Drawing.Color.Red;
            this.label5.Location = new System.Drawing.Point(41, 4);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(76, 16);
            this.label5.TabIndex = 103;
            this.label5.Text = "紧急公告";
            //
            // button_OK
            //
            this.button_OK.BackColor = System.Drawing.Color.Transparent;
            this.button_OK.BackgroundImage = ((System.Drawing.Image)(resources.
                     GetObject("button_OK.BackgroundImage")));
            this.button_OK.Location = new System.Drawing.Point(266, 136);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(69, 23);
            this.button_OK.TabIndex = 104;
            this.button_OK.Text = "确定";
            this.button_OK.UseVisualStyleBackColor = false;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            //
            // label_Public
            //
            this.label_Public.AutoSize = true;
            this.label_Public.BackColor = System.Drawing.Color.Transparent;
            this.label_Public.ForeColor = System.Drawing.Color.Snow;
            this.label_Public.Location = new System.Drawing.Point(21, 47);
            this.label_Public.Name = "label_Public";
            this.label_Public.Size = new System.Drawing.Size(0, 12);
            this.label_Public.TabIndex = 105;
            //
            // linkLabel_Recharge
            //
            this.linkLabel_Recharge.AutoSize = true;
            this.linkLabel_Recharge.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel_Recharge.LinkColor = System.Drawing.Color.Purple;
            this.linkLabel_Recharge.Location = new System.Drawing.Point(21, 141);
            this.linkLabel_Recharge.Name = "linkLabel_Recharge";
            this.linkLabel_Recharge.Size = new System.Drawing.Size(53, 12);
            this.linkLabel_Recharge.TabIndex = 108;
            this.linkLabel_Recharge.TabStop = true;
            this.linkLabel_Recharge.Text = "服务网站";
            this.linkLabel_Recharge.LinkClicked += new 
                      System.Windows.Forms.LinkLabelLinkClickedEventHandler
                      (this.linkLabel_Recharge_LinkClicked);
            //
            // Public
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.
                          GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(371, 185);
            this.Controls.Add(this.linkLabel_Recharge);
            this.Controls.Add(this.label_Public);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.label5);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Public";
            this.Text = "公告";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Label label_Public;
        private System.Windows.Forms.LinkLabel linkLabel_Recharge;
        private System.ComponentModel.IContainer components = null;
    }
}
