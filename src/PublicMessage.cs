/*
 * Shows a borderless, screen-centered notice form: the text passed to the constructor goes into
 * the large body label, under a fixed title and beside a close button. Clicking the button
 * disposes the form, and any exception raised there is passed to TrackError on the shared Common
 * object.
 */
namespace ZalleVex {
    public class PublicMessage : System.Windows.Forms.Form {

        #region "声明常量"
        private Common m_Common = null;
        private Model m_Model = null;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region "构造函数"

        public PublicMessage(Common common, Model model, string PublicMessage) {
            m_Common = common;
            m_Model = model;

            InitializeComponent();
            // Must come after InitializeComponent, which creates the label; before that call the
            // field is still null.
            this.label_PublicMessage.Text = PublicMessage;
        }

        #endregion

        #region "成员方法"

        private void button_Close_Click(object sender, System.EventArgs e) {
            try {
                // Dispose() reaches the Dispose(bool) override below, so the components are
                // released along with the form.
                base.Dispose();
            } catch (System.Exception exc) {
                this.m_Common.TrackError(exc);
            }
        }

        #endregion

        #region "Windows Form Designer generated code"

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublicMessage));
            this.button_Close = new System.Windows.Forms.Button();
            this.label_PublicMessage = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button_Close
            // 
            this.button_Close.BackColor = System.Drawing.Color.Transparent;
            this.button_Close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_Close.BackgroundImage")));
            this.button_Close.Font = new System.Drawing.Font("SimSun", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_Close.Location = new System.Drawing.Point(440, 345);
            this.button_Close.Name = "button_Close";
            this.button_Close.Size = new System.Drawing.Size(121, 49);
            this.button_Close.TabIndex = 3;
            this.button_Close.Text = "关 闭";
            this.button_Close.UseVisualStyleBackColor = false;
            this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
            // 
            // label_PublicMessage
            // 
            this.label_PublicMessage.BackColor = System.Drawing.Color.Transparent;
            this.label_PublicMessage.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_PublicMessage.ForeColor = System.Drawing.Color.Black;
            this.label_PublicMessage.Location = new System.Drawing.Point(9, 34);
            this.label_PublicMessage.Name = "label_PublicMessage";
            this.label_PublicMessage.Size = new System.Drawing.Size(406, 364);
            this.label_PublicMessage.TabIndex = 62;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("SimSun", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(50, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 19);
            this.label1.TabIndex = 63;
            this.label1.Text = "电子公告";
            // 
            // PublicMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(602, 441);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_PublicMessage);
            this.Controls.Add(this.button_Close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PublicMessage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PublicMessage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.Button button_Close;
        private System.Windows.Forms.Label label_PublicMessage;
        private System.Windows.Forms.Label label1;
    }
}
