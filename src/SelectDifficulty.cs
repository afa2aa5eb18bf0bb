/*
 * Asks how the current material felt and records the answer in Common.g_DifficultyFlag. The
 * constructor's flag chooses the message and which choice button is hidden. The caller reads the
 * flag after the form closes with OK or Cancel.
 */
namespace ZalleVex
{
    /// <summary>
    /// 选择学习材料的难度。flag "3"：可以提高难度；"4"：可以降低难度；"5"：当前级别已学完；""：难度测试。
    /// 选择写入 common.g_DifficultyFlag（"Easy" 太简单，"Fit" 合适，"Difficult" 太难），并以 OK 关闭。
    /// </summary>
    public class SelectDifficulty : System.Windows.Forms.Form
    {
        private Common m_Common;
        private System.ComponentModel.IContainer components = null;

        public SelectDifficulty(Common common, string flag)
        {
            m_Common = common;
            // Reset before the dialog opens, so after Cancel or any other close the caller finds
            // "" rather than an earlier choice.
            m_Common.g_DifficultyFlag = "";
            InitializeComponent();
            // Each known flag hides the one button that does not fit: "3" (raise level) hides
            // Difficult, "4" (lower level) hides Easy, and "5" (level finished) hides Fit. Any
            // other flag, including "", keeps the default prompt and all three buttons.
            switch (flag)
            {
                case "3":
                    label_Message.Text = "您的听写成绩很好，当前材料对您可能太简单了。是否提高学习材料的级别？";
                    button_Difficult.Visible = false;
                    break;
                case "4":
                    label_Message.Text = "当前材料对您可能太难了。是否降低学习材料的级别？";
                    button_Easy.Visible = false;
                    break;
                case "5":
                    label_Message.Text = "当前级别的内容已经学完，请选择更简单或者更难的短篇。";
                    button_Fit.Visible = false;
                    break;
            }
        }

        private void button_Easy_Click(object sender, System.EventArgs e)
        {
            Choose("Easy");
        }

        private void button_Fit_Click(object sender, System.EventArgs e)
        {
            Choose("Fit");
        }

        private void button_Difficult_Click(object sender, System.EventArgs e)
        {
            Choose("Difficult");
        }

        /// <summary>
        /// Sets the flag before closing, so it is already in place when ShowDialog returns OK.
        /// </summary>
        private void Choose(string difficulty)
        {
            m_Common.g_DifficultyFlag = difficulty;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectDifficulty));
            this.label_Message = new System.Windows.Forms.Label();
            this.button_Easy = new System.Windows.Forms.Button();
            this.button_Fit = new System.Windows.Forms.Button();
            this.button_Difficult = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_Message
            // 
            this.label_Message.BackColor = System.Drawing.Color.Transparent;
            this.label_Message.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Message.ForeColor = System.Drawing.Color.Snow;
            this.label_Message.Location = new System.Drawing.Point(15, 30);
            this.label_Message.Name = "label_Message";
            this.label_Message.Size = new System.Drawing.Size(380, 50);
            this.label_Message.TabIndex = 0;
            this.label_Message.Text = "请根据刚才听到的内容选择难度：";
            // 
            // button_Easy
            // 
            this.button_Easy.Location = new System.Drawing.Point(20, 100);
            this.button_Easy.Name = "button_Easy";
            this.button_Easy.Size = new System.Drawing.Size(110, 30);
            this.button_Easy.TabIndex = 1;
            this.button_Easy.Text = "太简单(&E)";
            this.button_Easy.Click += new System.EventHandler(this.button_Easy_Click);
            // 
            // button_Fit
            // 
            this.button_Fit.Location = new System.Drawing.Point(150, 100);
            this.button_Fit.Name = "button_Fit";
            this.button_Fit.Size = new System.Drawing.Size(110, 30);
            this.button_Fit.TabIndex = 2;
            this.button_Fit.Text = "合适(&F)";
            this.button_Fit.Click += new System.EventHandler(this.button_Fit_Click);
            // 
            // button_Difficult
            // 
            this.button_Difficult.Location = new System.Drawing.Point(280, 100);
            this.button_Difficult.Name = "button_Difficult";
            this.button_Difficult.Size = new System.Drawing.Size(110, 30);
            this.button_Difficult.TabIndex = 3;
            this.button_Difficult.Text = "太难(&D)";
            this.button_Difficult.Click += new System.EventHandler(this.button_Difficult_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Location = new System.Drawing.Point(280, 145);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(110, 30);
            this.button_Cancel.TabIndex = 4;
            this.button_Cancel.Text = "取消";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // SelectDifficulty
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(147)))), ((int)(((byte)(223)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(409, 190);
            this.Controls.Add(this.label_Message);
            this.Controls.Add(this.button_Easy);
            this.Controls.Add(this.button_Fit);
            this.Controls.Add(this.button_Difficult);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SelectDifficulty";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择难度";
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Label label_Message;
        private System.Windows.Forms.Button button_Easy;
        private System.Windows.Forms.Button button_Fit;
        private System.Windows.Forms.Button button_Difficult;
        private System.Windows.Forms.Button button_Cancel;
    }
}
