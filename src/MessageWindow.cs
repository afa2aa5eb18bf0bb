/*
 * Shows a borderless pop-up that fetches the user's messages, slides up from the bottom-right
 * corner of the primary screen and then disposes itself. The constructor places the form just
 * below the working area, starts a threaded "UserGetMessageFromServer" request and starts two
 * one-second timers. The check timer polls the message document shared through m_Common, moves its
 * entries into the text box and the history, then hands over to the 10 ms slide timer. The close
 * timer disposes the window once the shared state flag is false, and clicking the text or the
 * close picture also disposes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections;    //Hashtable
using System.Resources;

namespace ZalleVex
{
    /// <summary>
    /// MessageWindow Form
    /// </summary>
    public class MessageWindow : Form
    {
        ThreadRequestService m_ThreadRequestServiceMessage;
        Common m_Common = null;
        Model m_Model=null;
        /// <summary>
        /// Constructor
        /// </summary>
        public MessageWindow(Common common, Model model)
        {
            m_Common = common;
            m_Model = model;
            //
            // Windows Form Designer support
            //
            InitializeComponent();
            // X lines the right edge up with the working area's right edge, and Y equals the
            // working area's height, so the form starts just below the visible area; StartPosition
            // is Manual, so this Location is kept.
            Location = new Point(
                 Screen.PrimaryScreen.WorkingArea.Width - this.Width, 
               Screen.PrimaryScreen.WorkingArea.Height);
            try
            {
                    m_ThreadRequestServiceMessage = null;
                    m_ThreadRequestServiceMessage = new ThreadRequestService(m_Common);
                    m_Common.ClearParam();
                    m_Common.SetParam("USER_INFO_ID", m_Common.USER_INFO_ID.ToString());
                    m_ThreadRequestServiceMessage.StartRequestWorkFlowDocEvent(
                            "UserGetMessageFromServer",null, m_Common.doc);
                
                // Both timers tick every 1000 ms. The check timer stops itself after showing one
                // batch, while the close timer keeps running until the form is disposed.
                timer_CheckMessage.Start();
                timer_Close.Start();
            }
            catch (Exception e)
            {
                m_Common.TrackError(e);
            }
        }

        private void timer_CheckMessage_Tick(object sender, EventArgs e)
        {
            try
            {
                if (m_Common.g_MessageDoc != null)
                {
                    // The document is shared through m_Common, so it is locked for the whole
                    // read-and-remove pass, and other code that locks the same object cannot
                    // change it midway.
                    lock (m_Common.g_MessageDoc)
                    {
                        if (m_Common.g_MessageDoc.DocumentElement.ChildNodes.Count > 0)
                        {
                            string strMessage = "";
                            // Counts down because each pass removes child i; counting up would
                            // shift later children into the removed slot and skip them. With
                            // children A, B, C the text lists C, then B, then A.
                            for (int i = m_Common.g_MessageDoc.DocumentElement.ChildNodes.Count - 1; i >= 0; i--)
                            {
                                strMessage += String.Format(
                                    "在线客服 ({0})\r\n",
                                    m_Common.g_MessageDoc.DocumentElement.ChildNodes[i].Attributes["TIME"].Value);
                                strMessage += String.Format(
                                 "{0}\r\n\r\n",
                                 m_Common.g_MessageDoc.DocumentElement.ChildNodes[i].InnerText);

                                m_Common.g_MessageDoc.DocumentElement.RemoveChild(
                                    m_Common.g_MessageDoc.DocumentElement.ChildNodes[i]);
                            }
                            // The batch is appended to the shared g_MessageRecode history, but the
                            // text box shows only this batch, and the slide starts once checking
                            // has stopped.
                            m_Common.g_MessageRecode = m_Common.g_MessageRecode + strMessage;
                            this.richTextBox_Message.Text = strMessage;
                            timer_CheckMessage.Stop();
                            this.timer_Move.Start();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        /// <summary>
        /// 消息窗口移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Move_Tick(object sender, EventArgs e)
        {
            try
            {
                // Raises the form 2 px per 10 ms tick while its bottom is below the working area's
                // bottom. Starting at Y = working height with the 149 px borderless form, 2k >=
                // 149 first holds at k = 75, so after 75 ticks it sits 1 px above the edge; later
                // ticks change nothing.
                if (
                    System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height 
                   < this.Location.Y +  this.Size.Height)
                {
                    this.Location = new Point(this.Location.X,
                                              this.Location.Y - 2);
                }
            }
            catch (Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void richTextBox_Message_Click(object sender, EventArgs e)
        {
            try
            {
                timer_CheckMessage.Stop();
                // The shared new-message counter is reset before an AlertRecharge window opens
                // without a taskbar button, and this pop-up is disposed last.
                m_Common.g_NewMessageCount = 0;
                AlertRecharge alertRecharge = new AlertRecharge(m_Common, m_Model, "静默消息：该用户点击弹出式消息。", "", true);
                alertRecharge.ShowInTaskbar = false;
                alertRecharge.Show();
                this.Dispose();
            }
            catch (Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void timer_Close_Tick(object sender, EventArgs e)
        {
            try
            {
                if (m_Common.g_MessageWindow_State_Flag == false)
                {
                    this.Dispose();                
                }                
            }
            catch (Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Close_Click(object sender, EventArgs e)
        {
            try
            {
                this.Dispose();                                
            }
            catch (Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }
         /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The three timers were created inside components, so disposing it here disposes them
            // too and stops their ticks.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageWindow));
            this.timer_CheckMessage = new System.Windows.Forms.Timer(this.components);
            this.timer_Move = new System.Windows.Forms.Timer(this.components);
            this.richTextBox_Message = new System.Windows.Forms.RichTextBox();
            this.timer_Close = new System.Windows.Forms.Timer(this.components);
            this.pictureBox_Close = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Close)).BeginInit();
            this.SuspendLayout();
            // 
            // timer_CheckMessage
            // 
            this.timer_CheckMessage.Interval = 1000;
            this.timer_CheckMessage.Tick += new System.EventHandler(this.timer_CheckMessage_Tick);
            // 
            // timer_Move
            // 
            this.timer_Move.Interval = 10;
            this.timer_Move.Tick += new System.EventHandler(this.timer_Move_Tick);
            // 
            // richTextBox_Message
            // 
            this.richTextBox_Message.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(219)), ((System.Byte)(239)));
            this.richTextBox_Message.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox_Message.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
            this.richTextBox_Message.Location = new System.Drawing.Point(4, 41);
            this.richTextBox_Message.Name = "richTextBox_Message";
            this.richTextBox_Message.ReadOnly = true;
            this.richTextBox_Message.Size = new System.Drawing.Size(212, 101);
            this.richTextBox_Message.TabIndex = 0;
            this.richTextBox_Message.Text = "";
            this.richTextBox_Message.Click += new System.EventHandler(this.richTextBox_Message_Click);
            // 
            // timer_Close
            // 
            this.timer_Close.Interval = 1000;
            this.timer_Close.Tick += new System.EventHandler(this.timer_Close_Tick);
            // 
            // pictureBox_Close
            // 
            this.pictureBox_Close.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Close.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Close.Image")));
            this.pictureBox_Close.Location = new System.Drawing.Point(194, 2);
            this.pictureBox_Close.Name = "pictureBox_Close";
            this.pictureBox_Close.Size = new System.Drawing.Size(23, 23);
            this.pictureBox_Close.TabIndex = 1;
            this.pictureBox_Close.TabStop = false;
            this.pictureBox_Close.Click += new System.EventHandler(this.pictureBox_Close_Click);
            // 
            // MessageWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(219, 149);
            this.Controls.Add(this.pictureBox_Close);
            this.Controls.Add(this.richTextBox_Message);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MessageWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MessageWindow";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Close)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Timer timer_CheckMessage;
        private System.Windows.Forms.Timer timer_Move;
        private System.Windows.Forms.RichTextBox richTextBox_Message;
        private System.Windows.Forms.Timer timer_Close;
        private System.Windows.Forms.PictureBox pictureBox_Close;
        private System.ComponentModel.IContainer components = null;
    }
}
