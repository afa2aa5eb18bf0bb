/*
 * A borderless WinForms chat window in which the user exchanges messages with support staff and
 * can open a recharge dialog. Each constructor seeds the transcript from m_Common.g_MessageRecode,
 * sends an initial message through m_Common and makes one immediate receive request. After Load,
 * timer_Receive sends a receive request once a second, and timer_CheckMessage moves messages out
 * of the shared m_Common.g_MessageDoc into the transcript. Outgoing text goes through a new
 * ThreadRequestService, with VerifySendMessage as its callback. The close paths undo the flags
 * that the constructor and Load set on m_Model and m_Common.
 */
#region
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
#endregion
namespace ZalleVex
{
    /// <summary>
    /// 充值提示窗口
    /// </summary>
    public class AlertRecharge : ImeForm
    {
        #region DLL名称
        /// <summary>
        /// PlaySound is called with module 0 and flags 0 when incoming messages arrive and the
        /// voice box is checked.
        /// </summary>
        [DllImport("winmm.dll")]
        public static extern long PlaySound(String lpszName, int hModule, int dwFlags);
        [DllImport("winmm.dll")]
        public static extern long auxSetVolume(int uDeviceID, ref long dwVolume);
        [DllImport("winmm.dll")]
        public static extern long auxGetVolume(int uDeviceID, ref long lpdwVolume);

        #endregion

        #region 变量定义区

        /// <summary>
        /// Holds the negated cursor position inside the form, taken at mouse down; MouseMove adds
        /// it to the screen cursor position so that the grabbed point stays under the pointer.
        /// </summary>
        private Point mouse_offset;
        private Common m_Common = null;
        private Model m_Model = null;
        /// <summary>
        /// The full transcript text. timer_CheckMessage_Tick clears the record box and rewrites it
        /// from this string, so text appended only to the box disappears when the next incoming
        /// message arrives.
        /// </summary>
        private string m_Message = "";
        /// <summary>
        /// Set only by the second constructor; no shown code reads it.
        /// </summary>
        private bool m_activeFlag = false;
        /// <summary>
        /// Replaced by a new instance on every send and every receive tick, so it refers only to
        /// the most recent request.
        /// </summary>
        private ThreadRequestService m_ThreadRequestServiceMessage = null;
        #endregion

        #region 控件定义

        private System.ComponentModel.IContainer components = null;

        private Button button_Cancel;
        private Button button_Recharge;
        private RichTextBox richTextBox_Recode;
        private RichTextBox richTextBox_Message;
        private Button button_Send;
        private Timer timer_Receive;
        private CheckBox checkBox_Voice;
        private Label label3;
        private Label label5;
        private Timer timer_CheckMessage;
        private Button button_Exit;
        #endregion


        #region 方法区

        /// <summary>
        /// 构造函数1
        /// </summary>
        public AlertRecharge(Common common, Model model, string message, string sefMessage, bool closeButtonFlag)
        {
            // Assigned before the try so that the catch block can use m_Common.TrackError.
            m_Common = common;
            m_Model = model;
            try
            {
                InitializeComponent();
                // The earlier transcript is shown and also copied into m_Message, so the later
                // rewrites keep it.
                if (m_Common.g_MessageRecode != "")
                {
                    richTextBox_Recode.Text = m_Common.g_MessageRecode;
                    m_Message += m_Common.g_MessageRecode;
                }

                m_Common.SendMessage(message, m_Common.USER_INFO_ID.ToString(), m_Common.userCode);
                m_Model.g_MessageFormFlag = true;
                // When closeButtonFlag is false the close button is hidden and the window offers
                // no Cancel path.
                if (!closeButtonFlag) button_Cancel.Visible = false;
                // Unlike the second constructor, no blank line is added after sefMessage here.
                m_Message += sefMessage;
                richTextBox_Recode.AppendText(sefMessage);
                richTextBox_Recode.ScrollToCaret();
                // Calls the tick handler directly so that one receive request goes out at once,
                // since timer_Receive starts only in Load.
                timer_Receive_Tick(null, null);
            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }

        }


        /// <summary>
        /// 构造函数2
        /// </summary>
        public AlertRecharge(Common common, Model model, string message, string sefMessage, bool activeFlag, bool closeButtonFlag)
        {
            try
            {
                m_Common = common;
                m_Model = model;
                m_activeFlag = activeFlag;
                InitializeComponent();
                if (m_Common.g_MessageRecode != "")
                {
                    richTextBox_Recode.Text = m_Common.g_MessageRecode;
                    m_Message += m_Common.g_MessageRecode;
                }
                m_Common.SendMessage(message, m_Common.USER_INFO_ID.ToString(), m_Common.userCode);

                m_Model.g_MessageFormFlag = true;

                if (!closeButtonFlag) button_Cancel.Visible = false;
                // Activation mode relabels the recharge button and reveals the exit button, which
                // the designer hides.
                if (activeFlag)
                {
                    button_Recharge.Text = "激活";
                    button_Exit.Visible = true;
                }
                // The two CRLFs give the same blank line that follows every other transcript
                // entry.
                m_Message = m_Message + sefMessage + "\r\n\r\n";
                richTextBox_Recode.AppendText(sefMessage + "\r\n\r\n");
                richTextBox_Recode.ScrollToCaret();
                timer_Receive_Tick(null, null);
            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }

        }



        /// <summary>
        /// 关闭按钮：关闭窗口
        /// </summary>
        private void button_OK_Click(object sender, EventArgs e)
        {
            try
            {
                // Closes with DialogResult.Yes and reverses the flags set by the constructor and
                // Load.
                m_Model.g_MessageFormFlag = false;
                DialogResult = DialogResult.Yes;
                m_Common.g_MessageWindow_State_Flag = true;
                this.Dispose();
            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }
        }

        /// <summary>
        /// 关闭按钮：关闭窗口
        /// </summary>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // The same as the Yes path, but the caller sees DialogResult.No.
                m_Model.g_MessageFormFlag = false;
                DialogResult = DialogResult.No;
                m_Common.g_MessageWindow_State_Flag = true;
                this.Dispose();
            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }
        }

        /// <summary>
        /// 充值按钮单击
        /// </summary>
        private void button_Recharge_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the recharge dialog modally. Only a Yes result closes this window, with
                // Yes; any other result leaves the chat open.
                Rechange rechange = new Rechange(m_Common, m_Model);

                if (rechange.ShowDialog() == DialogResult.Yes)
                {
                    m_Model.g_MessageFormFlag = false;
                    DialogResult = DialogResult.Yes;
                    m_Common.g_MessageWindow_State_Flag = true;
                    this.Dispose();
                }
            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }

        }

        /// <summary>
        /// 发送按钮
        /// </summary>
        private void button_Send_Click(object sender, EventArgs e)
        {
            try
            {
                m_ThreadRequestServiceMessage = null;
                m_ThreadRequestServiceMessage = new ThreadRequestService(m_Common);
                // The send result comes back through StatusChangedRet to VerifySendMessage; the
                // receive tick attaches no handler.
                m_ThreadRequestServiceMessage.StatusChangedRet += new ThreadRequestService.StatusEventHandlerRet(this.VerifySendMessage);

                // The parameters are kept on the shared m_Common, which is cleared and refilled
                // here and in timer_Receive_Tick. They must be set before the request below
                // starts.
                m_Common.ClearParam();
                m_Common.SetParam("USER_INFO_ID", m_Common.USER_INFO_ID.ToString());
                m_Common.SetParam("USER_CODE", m_Common.userCode);
                m_Common.SetParam("MESSAGE", richTextBox_Message.Text);
                // Local echo: a header line "userCode (yyyy-MM-dd HH:mm:ss)", then the text and a
                // blank line. This goes into both m_Message and the box, so it survives the next
                // rewrite. The two Now calls can differ by a second.
                m_Message += string.Format("{0} ({1})\r\n", m_Common.userCode, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                richTextBox_Recode.AppendText(string.Format("{0} ({1})\r\n", m_Common.userCode, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                m_Message += string.Format("{0}\r\n\r\n", richTextBox_Message.Text);
                richTextBox_Recode.AppendText(string.Format("{0}\r\n\r\n", richTextBox_Message.Text));
                // The input box is cleared after its text has been copied into the MESSAGE
                // parameter and the transcript.
                this.richTextBox_Message.Clear();
                richTextBox_Recode.ScrollToCaret();
                // The request is started only after the transcript is updated, so the echo appears
                // whether or not the send succeeds.
                m_ThreadRequestServiceMessage.StartRequestWorkFlowObjEvent("SendMessageToServer", null, m_Common.doc);
            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }
        }

        /// <summary>
        /// 窗口加载事件
        /// </summary>
        private void AlertRecharge_Load(object sender, EventArgs e)
        {
            try
            {
                // 1000 ms makes the receive poll run once a second. timer_CheckMessage keeps the
                // designer's default interval.
                timer_Receive.Interval = 1000;
                timer_Receive.Start();
                timer_CheckMessage.Start();
                // Kept false while the window is open; each close path sets it back to true.
                m_Common.g_MessageWindow_State_Flag = false;
            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }
        }

        /// <summary>
        /// 从服务器获取消息
        /// </summary>
        private void timer_Receive_Tick(object sender, EventArgs e)
        {
            try
            {
                m_ThreadRequestServiceMessage = null;
                m_ThreadRequestServiceMessage = new ThreadRequestService(m_Common);
                m_Common.ClearParam();
                m_Common.SetParam("USER_INFO_ID", m_Common.USER_INFO_ID.ToString());
                // Sends only USER_INFO_ID; the receive request carries no message text.
                m_ThreadRequestServiceMessage.StartRequestWorkFlowDocEvent("UserGetMessageFromServer", null, m_Common.doc);

            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }

        }


        private void VerifySendMessage(string strRet, object sender)
        {
            try
            {
                // A result below 1 counts as a failure. For example, "0" gives 0 and shows the
                // failure box, while "1" shows nothing.
                int sendResult = m_Common.ConvertToInt(strRet);
                if (sendResult < 1) MessageBox.Show("发送失败");
            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }
        }


        #endregion

        #region 窗口移动

        private void AlertRecharge_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // A click at client point (30,10) stores (-30,-10).
                mouse_offset = new Point(-e.X, -e.Y);
            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }
        }

        private void AlertRecharge_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    // With the offset (-30,-10) and the cursor at screen point (500,300), the form
                    // moves to (470,290).
                    Point mousePos = Control.MousePosition;
                    mousePos.Offset(mouse_offset.X, mouse_offset.Y);
                    Location = mousePos;
                }
            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }
        }

        #endregion

        private void richTextBox_Message_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyData holds all the modifiers, so only Ctrl+Enter exactly triggers a send;
                // Ctrl+Shift+Enter does not.
                if (e.KeyData == (Keys.Enter | Keys.Control))
                {
                    button_Send_Click(sender, e);
                }
            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }
        }

        private void timer_CheckMessage_Tick(object sender, EventArgs e)
        {
            try
            {
                if (m_Common.g_MessageDoc != null)
                {
                    // The lock excludes other code only if that code also locks this same document
                    // object while it changes it.
                    lock (m_Common.g_MessageDoc)
                    {
                        if (m_Common.g_MessageDoc.DocumentElement.ChildNodes.Count > 0)
                        {
                            // The sound plays once per batch, not once per message.
                            if (checkBox_Voice.Checked == true)
                            {
                                PlaySound("Message.wav", 0, 0);
                            }
                            // Runs once per child, each time taking the first child and removing
                            // it, so messages are added to the transcript in document order.
                            for (int i = m_Common.g_MessageDoc.DocumentElement.ChildNodes.Count - 1; i >= 0; i--)
                            {
                                // Each child must have a TIME attribute. If one lacks it, the
                                // exception reaches TrackError: children already removed stay
                                // removed and are in m_Message, but the box is not refreshed until
                                // a later batch.
                                m_Message += string.Format("在线客服 ({0})\r\n", m_Common.g_MessageDoc.DocumentElement.ChildNodes[0].Attributes["TIME"].Value);
                                m_Message += string.Format("{0}\r\n\r\n", m_Common.g_MessageDoc.DocumentElement.ChildNodes[0].InnerText);
                                m_Common.g_MessageDoc.DocumentElement.RemoveChild(m_Common.g_MessageDoc.DocumentElement.ChildNodes[0]);
                            }
                            // The whole transcript is rewritten from m_Message, not appended, so
                            // the box always matches that string.
                            richTextBox_Recode.Clear();
                            richTextBox_Recode.AppendText(m_Message);
                            richTextBox_Recode.ScrollToCaret();

                        }
                    }
                }
            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }
        }

        private void button_Exit_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a Yes answer exits the whole application; No leaves the chat open.
                if (MessageBox.Show("您确定现在要退出系统吗？", "退出确认", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    System.Windows.Forms.Application.Exit();
                }

            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }
        }

        private void richTextBox_Recode_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            try
            {
                // The clicked link text is passed unchanged to m_Common.OpenIEWindow.
                m_Common.OpenIEWindow(e.LinkText);
            }
            catch (Exception E)
            {
                m_Common.TrackError(E);
            }
        }


        #region 自动产生的代码

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Both timers were created with the components container, so disposing it here also
            // disposes them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Designer layout: the voice box starts checked, the exit button starts hidden, and the
        /// form has no border. This is why the MouseDown and MouseMove handlers provide dragging.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertRecharge));
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_Recharge = new System.Windows.Forms.Button();
            this.richTextBox_Recode = new System.Windows.Forms.RichTextBox();
            this.richTextBox_Message = new System.Windows.Forms.RichTextBox();
            this.button_Send = new System.Windows.Forms.Button();
            this.timer_Receive = new System.Windows.Forms.Timer(this.components);
            this.checkBox_Voice = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.timer_CheckMessage = new System.Windows.Forms.Timer(this.components);
            this.button_Exit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button_Cancel
            // 
            this.button_Cancel.BackColor = System.Drawing.Color.Transparent;
            this.button_Cancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_Cancel.BackgroundImage")));
            this.button_Cancel.Location = new System.Drawing.Point(443, 333);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(69, 23);
            this.button_Cancel.TabIndex = 110;
            this.button_Cancel.Text = "关闭窗口";
            this.button_Cancel.UseVisualStyleBackColor = false;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_Recharge
            // 
            this.button_Recharge.BackColor = System.Drawing.Color.Transparent;
            this.button_Recharge.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_Recharge.BackgroundImage")));
            this.button_Recharge.Location = new System.Drawing.Point(443, 285);
            this.button_Recharge.Name = "button_Recharge";
            this.button_Recharge.Size = new System.Drawing.Size(69, 23);
            this.button_Recharge.TabIndex = 111;
            this.button_Recharge.Text = "充值";
            this.button_Recharge.UseVisualStyleBackColor = false;
            this.button_Recharge.Click += new System.EventHandler(this.button_Recharge_Click);
            // 
            // richTextBox_Recode
            // 
            this.richTextBox_Recode.BackColor = System.Drawing.Color.White;
            this.richTextBox_Recode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox_Recode.Font = new System.Drawing.Font("SimSun", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.richTextBox_Recode.Location = new System.Drawing.Point(10, 75);
            this.richTextBox_Recode.Name = "richTextBox_Recode";
            this.richTextBox_Recode.ReadOnly = true;
            this.richTextBox_Recode.Size = new System.Drawing.Size(410, 203);
            this.richTextBox_Recode.TabIndex = 113;
            this.richTextBox_Recode.Text = "";
            this.richTextBox_Recode.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBox_Recode_LinkClicked);
            // 
            // richTextBox_Message
            // 
            this.richTextBox_Message.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox_Message.Font = new System.Drawing.Font("SimSun", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.richTextBox_Message.Location = new System.Drawing.Point(10, 290);
            this.richTextBox_Message.Name = "richTextBox_Message";
            this.richTextBox_Message.Size = new System.Drawing.Size(410, 76);
            this.richTextBox_Message.TabIndex = 114;
            this.richTextBox_Message.Text = "";
            this.richTextBox_Message.KeyDown += new System.Windows.Forms.KeyEventHandler(this.richTextBox_Message_KeyDown);
            // 
            // button_Send
            // 
            this.button_Send.BackColor = System.Drawing.Color.Transparent;
            this.button_Send.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_Send.BackgroundImage")));
            this.button_Send.Location = new System.Drawing.Point(299, 372);
            this.button_Send.Name = "button_Send";
            this.button_Send.Size = new System.Drawing.Size(119, 28);
            this.button_Send.TabIndex = 115;
            this.button_Send.UseVisualStyleBackColor = false;
            this.button_Send.Click += new System.EventHandler(this.button_Send_Click);
            // 
            // timer_Receive
            // 
            this.timer_Receive.Tick += new System.EventHandler(this.timer_Receive_Tick);
            // 
            // checkBox_Voice
            // 
            this.checkBox_Voice.AutoSize = true;
            this.checkBox_Voice.Checked = true;
            this.checkBox_Voice.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Voice.Location = new System.Drawing.Point(443, 245);
            this.checkBox_Voice.Name = "checkBox_Voice";
            this.checkBox_Voice.Size = new System.Drawing.Size(48, 16);
            this.checkBox_Voice.TabIndex = 116;
            this.checkBox_Voice.Text = "声音";
            this.checkBox_Voice.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("KaiTi_GB2312", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Snow;
            this.label3.Location = new System.Drawing.Point(11, 43);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(169, 19);
            this.label3.TabIndex = 117;
            this.label3.Text = "与客服人员交谈中";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Snow;
            this.label5.Location = new System.Drawing.Point(180, 382);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(113, 12);
            this.label5.TabIndex = 127;
            this.label5.Text = "快捷键(Ctrl+Enter)";
            // 
            // timer_CheckMessage
            // 
            this.timer_CheckMessage.Tick += new System.EventHandler(this.timer_CheckMessage_Tick);
            // 
            // button_Exit
            // 
            this.button_Exit.BackColor = System.Drawing.Color.Transparent;
            this.button_Exit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button_Exit.BackgroundImage")));
            this.button_Exit.Location = new System.Drawing.Point(443, 375);
            this.button_Exit.Name = "button_Exit";
            this.button_Exit.Size = new System.Drawing.Size(69, 23);
            this.button_Exit.TabIndex = 128;
            this.button_Exit.Text = "退出系统";
            this.button_Exit.UseVisualStyleBackColor = false;
            this.button_Exit.Visible = false;
            this.button_Exit.Click += new System.EventHandler(this.button_Exit_Click);
            // 
            // AlertRecharge
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(147)))), ((int)(((byte)(223)))));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(541, 445);
            this.Controls.Add(this.button_Exit);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.checkBox_Voice);
            this.Controls.Add(this.button_Send);
            this.Controls.Add(this.richTextBox_Message);
            this.Controls.Add(this.richTextBox_Recode);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_Recharge);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AlertRecharge";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "客户服务";
            this.Load += new System.EventHandler(this.AlertRecharge_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AlertRecharge_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AlertRecharge_MouseMove);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
