/*
 * Shows a borderless dialog where the user picks how a sentence is reviewed next: remember harder,
 * continue, stop reviewing, or report a wrong answer. Every path ends with DialogResult OK, so the
 * choice does not come back through DialogResult but through fields on the shared Common object.
 * g_RememberFlag becomes "Remember", "NotRemember" or "Error", or stays "" after Continue, and
 * g_SubmitSentenceFlag is set to false. Four picture boxes act as image buttons whose clicks
 * forward to the hidden buttons' handlers or run the error report, and the form can be dragged by
 * its background.
 */
namespace ZalleVex {
    public class SelectRemember : System.Windows.Forms.Form {
        /// <summary>
        /// Holds the negated client position of the last mouse press on the form; MouseMove adds it
        /// to the screen cursor position to place the form while dragging.
        /// </summary>
        private System.Drawing.Point mouse_offset;
        /// <summary>
        /// Shared object that carries the chosen result back to the caller and receives error
        /// reports and the wrong-answer notice.
        /// </summary>
        private Common m_Common;
        private System.ComponentModel.IContainer components = null;

        public SelectRemember(Common common) {
            m_Common = common;
            // Cleared on every construction, so a caller that reads the flag after the dialog
            // closes gets "" for Continue rather than a value left over from an earlier dialog.
            m_Common.g_RememberFlag = "";
            // Places the form at two thirds of the working area's width and one third of its
            // height; a 1920x1040 area, for example, gives (1280, 346). StartPosition is set to
            // Manual in InitializeComponent, so this location is kept.
            System.Drawing.Rectangle rect = System.Windows.Forms.Screen.GetWorkingArea(this);
            this.Location = new System.Drawing.Point(rect.Width * 2 / 3, rect.Height / 3);

            InitializeComponent();
        }

        private void crystalButton_Remember_Click(object sender, System.EventArgs e) {
            try {
                // Every choice clears g_SubmitSentenceFlag before closing; the g_RememberFlag
                // value written next is what tells the caller which choice was made.
                m_Common.g_SubmitSentenceFlag = false;
                m_Common.g_RememberFlag = "Remember";
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            } catch (System.Exception ex) {
                m_Common.TrackError(ex);
            }
        }

        /// <summary>
        /// Continue writes no g_RememberFlag, so the caller sees the "" set in the constructor.
        /// </summary>
        private void crystalButton_OK_Click(object sender, System.EventArgs e) {
            try {
                m_Common.g_SubmitSentenceFlag = false;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            } catch (System.Exception ex) {
                m_Common.TrackError(ex);
            }
        }

        private void crystalButton_NotRemember_Click(object sender, System.EventArgs e) {
            try {
                m_Common.g_SubmitSentenceFlag = false;
                // Follows the same steps as Remember and differs only in the flag value.
                m_Common.g_RememberFlag = "NotRemember";
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            } catch (System.Exception ex) {
                m_Common.TrackError(ex);
            }
        }

        // 替换所有鼠标按下时的图片
        private void pictureBox_Remember_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            try {
                // Builds the GIF path under the startup folder. The Click, MouseMove and Original
                // folders hold the pressed, hover and normal images under the same file name, and
                // all twelve image handlers follow this pattern.
                string sourcePath = System.Windows.Forms.Application.StartupPath;
                sourcePath += "\\Source\\Image\\Click\\SelectRemember_Remember.gif";
                // Image.FromFile throws when the file is missing or is not a valid image; the
                // catch logs it and the picture box keeps its previous image.
                pictureBox_Remember.Image = System.Drawing.Image.FromFile(sourcePath);
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        // 替换所有鼠标进入时的图片
        private void pictureBox_Remember_MouseEnter(object sender, System.EventArgs e) {
            try {
                string sourcePath = System.Windows.Forms.Application.StartupPath;
                sourcePath += "\\Source\\Image\\MouseMove\\SelectRemember_Remember.gif";
                pictureBox_Remember.Image = System.Drawing.Image.FromFile(sourcePath);
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        // 替换所有鼠标离开时的图片
        private void pictureBox_Remember_MouseLeave(object sender, System.EventArgs e) {
            try {
                string sourcePath = System.Windows.Forms.Application.StartupPath;
                sourcePath += "\\Source\\Image\\Original\\SelectRemember_Remember.gif";
                pictureBox_Remember.Image = System.Drawing.Image.FromFile(sourcePath);
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        // 替换所有鼠标离开时的图片
        private void pictureBox_Continue_MouseLeave(object sender, System.EventArgs e) {
            try {
                string sourcePath = System.Windows.Forms.Application.StartupPath;
                sourcePath += "\\Source\\Image\\Original\\SelectRemember_Continue.gif";
                pictureBox_Continue.Image = System.Drawing.Image.FromFile(sourcePath);
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        // 替换所有鼠标进入时的图片
        private void pictureBox_Continue_MouseEnter(object sender, System.EventArgs e) {
            try {
                string sourcePath = System.Windows.Forms.Application.StartupPath;
                sourcePath += "\\Source\\Image\\MouseMove\\SelectRemember_Continue.gif";
                pictureBox_Continue.Image = System.Drawing.Image.FromFile(sourcePath);
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        // 替换所有鼠标按下时的图片
        private void pictureBox_Continue_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            try {
                string sourcePath = System.Windows.Forms.Application.StartupPath;
                sourcePath += "\\Source\\Image\\Click\\SelectRemember_Continue.gif";
                pictureBox_Continue.Image = System.Drawing.Image.FromFile(sourcePath);
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        // 替换所有鼠标按下时的图片
        private void pictureBox_NotRemember_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            try {
                string sourcePath = System.Windows.Forms.Application.StartupPath;
                sourcePath += "\\Source\\Image\\Click\\SelectRemember_NotRemember.gif";
                pictureBox_NotRemember.Image = System.Drawing.Image.FromFile(sourcePath);
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        // 替换所有鼠标进入时的图片
        private void pictureBox_NotRemember_MouseEnter(object sender, System.EventArgs e) {
            try {
                string sourcePath = System.Windows.Forms.Application.StartupPath;
                sourcePath += "\\Source\\Image\\MouseMove\\SelectRemember_NotRemember.gif";
                pictureBox_NotRemember.Image = System.Drawing.Image.FromFile(sourcePath);
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        // 替换所有鼠标离开时的图片
        private void pictureBox_NotRemember_MouseLeave(object sender, System.EventArgs e) {
            try {
                string sourcePath = System.Windows.Forms.Application.StartupPath;
                sourcePath += "\\Source\\Image\\Original\\SelectRemember_NotRemember.gif";
                pictureBox_NotRemember.Image = System.Drawing.Image.FromFile(sourcePath);
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        // 替换所有鼠标离开时的图片
        private void pictureBox_Error_MouseLeave(object sender, System.EventArgs e) {
            try {
                string sourcePath = System.Windows.Forms.Application.StartupPath;
                sourcePath += "\\Source\\Image\\Original\\SelectRemember_Error.gif";
                pictureBox_Error.Image = System.Drawing.Image.FromFile(sourcePath);
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        // 替换所有鼠标进入时的图片
        private void pictureBox_Error_MouseEnter(object sender, System.EventArgs e) {
            try {
                string sourcePath = System.Windows.Forms.Application.StartupPath;
                sourcePath += "\\Source\\Image\\MouseMove\\SelectRemember_Error.gif";
                pictureBox_Error.Image = System.Drawing.Image.FromFile(sourcePath);
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        // 替换所有鼠标按下时的图片
        private void pictureBox_Error_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            try {
                string sourcePath = System.Windows.Forms.Application.StartupPath;
                sourcePath += "\\Source\\Image\\Click\\SelectRemember_Error.gif";
                pictureBox_Error.Image = System.Drawing.Image.FromFile(sourcePath);
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        /// <summary>
        /// The forwarded handlers never read sender or e, so passing null does not affect them.
        /// </summary>
        private void pictureBox_Remember_Click(object sender, System.EventArgs e) {
            this.crystalButton_Remember_Click(null, null);
        }

        private void pictureBox_Continue_Click(object sender, System.EventArgs e) {
            this.crystalButton_OK_Click(null, null);
        }

        private void pictureBox_NotRemember_Click(object sender, System.EventArgs e) {
            this.crystalButton_NotRemember_Click(null, null);
        }

        private void pictureBox_Error_Click(object sender, System.EventArgs e) {
            try {
                m_Common.g_SubmitSentenceFlag = false;
                // Sends a fixed notice with the user's id and code before the flag is set. If
                // sending throws, the catch logs it, the flag stays "" and the dialog stays open.
                this.m_Common.SendMessage("静默消息：★★★★★这个句子的答案是错误的，请尽快改正！！！", m_Common.USER_INFO_ID.ToString(),
                    m_Common.userCode);

                m_Common.g_RememberFlag = "Error";

                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();

            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        /// <summary>
        /// Records, negated, where inside the form the press happened. With FormBorderStyle None,
        /// the client origin is the form's top-left corner, so this is also the offset from the
        /// form's Location.
        /// </summary>
        private void SelectRemember_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            try {
                mouse_offset = new System.Drawing.Point(-e.X, -e.Y);
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        private void SelectRemember_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
            try {
                if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                    System.Drawing.Point mousePos = System.Windows.Forms.Control.MousePosition;
                    // Example: a press at client (40, 10) stores (-40, -10); with the cursor at
                    // screen (500, 300) the form moves to (460, 290), keeping the grabbed point
                    // under the cursor.
                    mousePos.Offset(mouse_offset.X, mouse_offset.Y);
                    Location = mousePos;
                }
            } catch (System.Exception exc) {
                m_Common.TrackError(exc);
            }
        }

        private void SelectRemember_Load(object sender, System.EventArgs e) {
            // Gives initial focus to the zero-width Continue button, which also has TabIndex 0.
            this.button_OK.Focus();
        }

        private void SelectRemember_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
            // Releasing Return takes the Continue path, leaving g_RememberFlag at "".
            if (e.KeyCode == System.Windows.Forms.Keys.Return) {
                this.crystalButton_OK_Click(null, null);
            }
        }

        #region Windows Form Designer generated code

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectRemember));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBox_Continue = new System.Windows.Forms.PictureBox();
            this.pictureBox_NotRemember = new System.Windows.Forms.PictureBox();
            this.pictureBox_Error = new System.Windows.Forms.PictureBox();
            this.pictureBox_Remember = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.button_Remember = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_NotRemember = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Continue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_NotRemember)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Error)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Remember)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Snow;
            this.label1.Location = new System.Drawing.Point(131, 91);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(203, 12);
            this.label1.TabIndex = 62;
            this.label1.Text = "提高复习频率，以加强记忆。(Alt+R)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.Snow;
            this.label2.Location = new System.Drawing.Point(131, 142);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(179, 12);
            this.label2.TabIndex = 63;
            this.label2.Text = "按照系统默认频率复习。(Alt+C)";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Snow;
            this.label3.Location = new System.Drawing.Point(131, 201);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(179, 12);
            this.label3.TabIndex = 64;
            this.label3.Text = "以后将不再复习该句子。(Alt+N)";
            // 
            // label5
            // 
            this.label5.AutoEllipsis = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.ForeColor = System.Drawing.Color.Snow;
            this.label5.Location = new System.Drawing.Point(15, 37);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(389, 50);
            this.label5.TabIndex = 66;
            this.label5.Text = "请将错误的答案更正后点击“OK”按钮或者回车。如果需要改变记忆模式请在下面选择！";
            // 
            // pictureBox_Continue
            // 
            this.pictureBox_Continue.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Continue.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Continue.Image")));
            this.pictureBox_Continue.Location = new System.Drawing.Point(3, 123);
            this.pictureBox_Continue.Name = "pictureBox_Continue";
            this.pictureBox_Continue.Size = new System.Drawing.Size(119, 51);
            this.pictureBox_Continue.TabIndex = 88;
            this.pictureBox_Continue.TabStop = false;
            this.pictureBox_Continue.MouseLeave += new System.EventHandler(this.pictureBox_Continue_MouseLeave);
            this.pictureBox_Continue.Click += new System.EventHandler(this.pictureBox_Continue_Click);
            this.pictureBox_Continue.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Continue_MouseDown);
            this.pictureBox_Continue.MouseEnter += new System.EventHandler(this.pictureBox_Continue_MouseEnter);
            // 
            // pictureBox_NotRemember
            // 
            this.pictureBox_NotRemember.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_NotRemember.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_NotRemember.Image")));
            this.pictureBox_NotRemember.Location = new System.Drawing.Point(3, 175);
            this.pictureBox_NotRemember.Name = "pictureBox_NotRemember";
            this.pictureBox_NotRemember.Size = new System.Drawing.Size(119, 50);
            this.pictureBox_NotRemember.TabIndex = 89;
            this.pictureBox_NotRemember.TabStop = false;
            this.pictureBox_NotRemember.MouseLeave += new System.EventHandler(this.pictureBox_NotRemember_MouseLeave);
            this.pictureBox_NotRemember.Click += new System.EventHandler(this.pictureBox_NotRemember_Click);
            this.pictureBox_NotRemember.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_NotRemember_MouseDown);
            this.pictureBox_NotRemember.MouseEnter += new System.EventHandler(this.pictureBox_NotRemember_MouseEnter);
            // 
            // pictureBox_Error
            // 
            this.pictureBox_Error.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Error.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Error.Image")));
            this.pictureBox_Error.Location = new System.Drawing.Point(3, 227);
            this.pictureBox_Error.Name = "pictureBox_Error";
            this.pictureBox_Error.Size = new System.Drawing.Size(119, 45);
            this.pictureBox_Error.TabIndex = 90;
            this.pictureBox_Error.TabStop = false;
            this.pictureBox_Error.MouseLeave += new System.EventHandler(this.pictureBox_Error_MouseLeave);
            this.pictureBox_Error.Click += new System.EventHandler(this.pictureBox_Error_Click);
            this.pictureBox_Error.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Error_MouseDown);
            this.pictureBox_Error.MouseEnter += new System.EventHandler(this.pictureBox_Error_MouseEnter);
            // 
            // pictureBox_Remember
            // 
            this.pictureBox_Remember.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Remember.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Remember.Image")));
            this.pictureBox_Remember.Location = new System.Drawing.Point(3, 73);
            this.pictureBox_Remember.Name = "pictureBox_Remember";
            this.pictureBox_Remember.Size = new System.Drawing.Size(119, 51);
            this.pictureBox_Remember.TabIndex = 91;
            this.pictureBox_Remember.TabStop = false;
            this.pictureBox_Remember.MouseLeave += new System.EventHandler(this.pictureBox_Remember_MouseLeave);
            this.pictureBox_Remember.Click += new System.EventHandler(this.pictureBox_Remember_Click);
            this.pictureBox_Remember.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Remember_MouseDown);
            this.pictureBox_Remember.MouseEnter += new System.EventHandler(this.pictureBox_Remember_MouseEnter);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.Snow;
            this.label4.Location = new System.Drawing.Point(131, 246);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(233, 12);
            this.label4.TabIndex = 92;
            this.label4.Text = "如认为系统提供答案错误，可以在此提出。";
            // 
            // button_Remember
            // 
            this.button_Remember.Location = new System.Drawing.Point(309, 64);
            this.button_Remember.Name = "button_Remember";
            this.button_Remember.Size = new System.Drawing.Size(0, 23);
            this.button_Remember.TabIndex = 1;
            this.button_Remember.Text = "加强记忆(&R)";
            this.button_Remember.UseVisualStyleBackColor = true;
            this.button_Remember.Click += new System.EventHandler(this.crystalButton_Remember_Click);
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(309, 106);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(0, 23);
            this.button_OK.TabIndex = 0;
            this.button_OK.Text = "继续学习(&C)";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.crystalButton_OK_Click);
            // 
            // button_NotRemember
            // 
            this.button_NotRemember.Location = new System.Drawing.Point(309, 157);
            this.button_NotRemember.Name = "button_NotRemember";
            this.button_NotRemember.Size = new System.Drawing.Size(0, 23);
            this.button_NotRemember.TabIndex = 3;
            this.button_NotRemember.Text = "不需记忆(&N)";
            this.button_NotRemember.UseVisualStyleBackColor = true;
            this.button_NotRemember.Click += new System.EventHandler(this.crystalButton_NotRemember_Click);
            // 
            // SelectRemember
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(409, 276);
            this.Controls.Add(this.button_NotRemember);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Remember);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox_Remember);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.pictureBox_Continue);
            this.Controls.Add(this.pictureBox_Error);
            this.Controls.Add(this.pictureBox_NotRemember);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label5);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SelectRemember";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SelectRemember";
            this.Load += new System.EventHandler(this.SelectRemember_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SelectRemember_MouseDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SelectRemember_KeyUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SelectRemember_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Continue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_NotRemember)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Error)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Remember)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.Label label1;
        #endregion
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox pictureBox_Continue;
        private System.Windows.Forms.PictureBox pictureBox_NotRemember;
        private System.Windows.Forms.PictureBox pictureBox_Error;
        private System.Windows.Forms.PictureBox pictureBox_Remember;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Width 0 hides these three buttons while keeping their Click handlers and the &amp;
        /// mnemonics R, C and N that the labels' Alt hints refer to.
        /// </summary>
        private System.Windows.Forms.Button button_Remember;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_NotRemember;
    }
}
