using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using System.Runtime.InteropServices;
namespace ZalleVex
{
	/// <summary>
	/// Review 的摘要说明。
	/// </summary>
	public class Review : System.Windows.Forms.Form
	{
        /// <summary>
        /// Review tasks due for this user, filled by Load_dt_T_SENTENCE. Edits to its rows are sent
        /// to the service as DataSet.GetChanges() and then cleared with AcceptChanges, so each
        /// upload carries only the edits made since the previous one.
        /// </summary>
        DataTable m_dtT_REVIEW_TASK = null;
        /// <summary>
        /// Created empty in the constructor from the hosted player. Each play clears it and appends
        /// the one sentence file, so it holds at most that file.
        /// </summary>
        Microsoft.MediaPlayer.Interop.IWMPPlaylist Playlist = null;
        Common m_Common = null;
        Model m_Model = null;
        /// <summary>
        /// Position of the current sentence in m_dvT_SENTENCE. Next and submit push it up to Count
        /// after the last sentence. button_Quit_Click and button_SubmitArticle_Click read that
        /// value as a finished task and then skip their confirmation prompts.
        /// </summary>
        private int m_CurrentIndex = 0;
        /// <summary>
        /// Win32 show command passed to ShowWindow in BindMessage. It shows a window at its current
        /// size and position without activating it, so a popup does not take focus from the answer
        /// box.
        /// </summary>
        private const int SW_SHOWNOACTIVATE = 4;
        /// <summary>
        /// Negated client position of the last mouse press on the form. Review_MouseDown sets it
        /// and Review_MouseMove adds it to the screen cursor position.
        /// </summary>
        private Point mouse_offset;
        /// <summary>
        /// Created in LoadSentence. Its StatusChanged event calls m_TaskManager_StatusChanged,
        /// which drives the chain of audio downloads.
        /// </summary>
        private TaskManage m_TaskManager;
        private AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer Player;
        /// <summary>
        /// Playback rate applied before every play call. Review_Load sets it to 1 and the speed
        /// slider sets it to its value divided by 10, so it stays within 0.5 to 1.5 and
        /// pictureBox_Speed_Click can map it back onto the 5–15 slider.
        /// </summary>
        private double m_PlayRate;
        /// <summary>
        /// Sentence id last given to PlaySentence. The mistake report, the help link and
        /// PlayNextSentence put it unquoted into row filters.
        /// </summary>
        private string m_T_SENTENCE_ID = null;
        /// <summary>
        /// Gap between one playback ending and the next replay of the same sentence.
        /// Player_StatusChange starts it with the user's INTERVAL_TIME; its tick replays once and
        /// stops itself.
        /// </summary>
        private System.Windows.Forms.Timer timerInternal;

        /// <summary>
        /// Win32 ShowWindow from User32, called by BindMessage with SW_SHOWNOACTIVATE.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern int ShowWindow(IntPtr hWnd, short cmdShow);

		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Started in Review_Load with the 20 ms interval set in InitializeComponent;
        /// trackBar_Play_MouseDown stops it.
        /// </summary>
        System.Windows.Forms.Timer timer_TrackBar;
        /// <summary>
        /// Drives the walk through all sentences begun by button_PlayList_Click. Each tick moves on
        /// only once the player reports stopped or undefined.
        /// </summary>
        System.Windows.Forms.Timer timer_PlayList;
        /// <summary>
        /// False until a first sentence begins playing. LoadOneSentence and
        /// m_TaskManager_StatusChanged both check it and set it just before calling PlaySentence,
        /// so downloads that finish later do not restart playback.
        /// </summary>
        private bool m_firstSentenceFlag;
        /// <summary>
        /// Timestamp taken when the first sentence plays, and again in PlayNextSentence for each
        /// following sentence.
        /// </summary>
        DateTime m_BeginTime;
        DateTime m_ArticleBeginTime;
        /// <summary>
        /// Review task id of the sentence on screen, set by PlaySentence. The submit handler uses
        /// it to find the row to judge and to name the task in the SetReview request.
        /// </summary>
        private string m_T_REVIEW_TASK_ID;
        private System.Windows.Forms.Label label_Name;
        private System.Windows.Forms.Label label_StudyInfo;
        private System.Windows.Forms.TrackBar trackBar_volume;
        /// <summary>
        /// Stamped with the current time each time LoadOneSentence runs.
        /// </summary>
        private DateTime m_downLoadBegin = new DateTime();
        /// <summary>
        /// Set only when the learner finishes every sentence through the submit path and chooses to
        /// study new content. button_SubmitArticle_Click then skips its unfinished-task prompt and
        /// both silent messages.
        /// </summary>
        bool m_StudyModelFlag = false;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label_Result;
        private System.Windows.Forms.RichTextBox textBox_Sentence;
        private System.Windows.Forms.TrackBar trackBar_SpeedControl;
        private System.Windows.Forms.Label label_ArticleInfo;
        private System.Windows.Forms.PictureBox pictureBox_QuickStart;
        private System.Windows.Forms.PictureBox pictureBoxTest;
        private System.Windows.Forms.PictureBox pictureBox_Review;
        private System.Windows.Forms.PictureBox pictureBox_Study;
        private System.Windows.Forms.PictureBox pictureBox_Quit;
        private System.Windows.Forms.PictureBox pictureBox_Correct;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox_Speed;
        private System.Windows.Forms.PictureBox pictureBox_voice;
        private System.Windows.Forms.PictureBox pictureBox_Next;
        private System.Windows.Forms.PictureBox pictureBox_Previous;
        private System.Windows.Forms.PictureBox pictureBox_Pause;
        private System.Windows.Forms.PictureBox pictureBox_Play;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button_SubmitSentence;
        /// <summary>
        /// Unfiltered, unsorted view over the current rows of m_dtT_REVIEW_TASK. Every index-based
        /// step (next, previous, play list, remember) reads rows through it by m_CurrentIndex. It
        /// stays null when no task is due or loading fails.
        /// </summary>
        private System.Data.DataView m_dvT_SENTENCE;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolTip toolTip_Message;
        private System.Windows.Forms.PictureBox pictureBox_Tool;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_Tool;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_UpdateRegister;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_UpdatePassword;
        private System.Windows.Forms.ToolStripMenuItem Recharge;
        private System.Windows.Forms.Label label_VER;
        private System.Windows.Forms.Label label_StudyTime;
        private System.Windows.Forms.LinkLabel linkLabel_Service;
        private System.Windows.Forms.Timer timer_Message;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.WebBrowser webBrowser2;
        private System.Windows.Forms.LinkLabel linkLabel_Help;
        /// <summary>
        /// One service object shared by Review_Load and timer_Message_Tick for the message-count
        /// request. Its StatusChangedRet result goes to BindMessage.
        /// </summary>
        private ThreadRequestService m_ThreadRequestServiceMessage;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Timer timer_AlertRecharge;
        private System.Windows.Forms.Timer timer_ForHelp;
        private System.Windows.Forms.PictureBox pictureBox_MessageFlash;
        private System.Windows.Forms.Label label_ServiceOnLine;
        /// <summary>
        /// True at start and after each pause. The first text change afterwards sends one
        /// AskService request and clears the flag, so typing does not send a request per keystroke.
        /// </summary>
        bool m_initionalFlag = true;
		/// <summary>
		/// Stores the shared objects, builds the controls and creates an empty playlist called
		/// "media" on the hosted player. If that throws and the exception text mentions
		/// newPlaylist, the user is told Media Player 9 or later is required; other failures go to
		/// TrackError.
		/// </summary>
		public Review(Common common,Model model)
		{
            m_Common = common;
            m_Model = model;

			//
			// Windows 窗体设计器支持所必需的
			//
            try
            {
                InitializeComponent();
                m_Common.AddDebugInfo(1);
                Playlist = Player.newPlaylist("media", "");
                m_StudyModelFlag = false;
                // The correction button is shown only for this one user code; for everyone else it
                // stays hidden as InitializeComponent leaves it.
                if (m_Common.userCode == "002")
                {
                    pictureBox_Correct.Visible = true;
                }
            }
            catch (System.Exception e)
            {
                string strMessage = e.ToString();
                if (strMessage.IndexOf("newPlaylist") != -1)
                {
                    MessageBox.Show("系统要求安装Mediaplayer9以上版本播放器，否则无法正常使用");
                
                }
                else
                {
                    m_Common.TrackError(e);
                }
            }
		}
        /// <summary>
        /// 转义过滤条件中的单引号
        /// </summary>
        private static string EscapeQuote(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted filter literal: a'b
            // becomes a''b. Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 加载复习任务
        /// </summary>
        /// <returns>返回句子的数量</returns>
        private int Load_dt_T_SENTENCE()
        {
            // Result: the number of due tasks, 0 when none are due or the table comes back null,
            // and -1 when anything throws. Review_Load handles each of the three cases
            // differently.
            int returnInt = 0;
            try
            {

                m_Common.AddDebugInfo(1);
                string reviewTime,filter;

                // The cutoff is midnight today plus two days minus eleven hours, which is 13:00
                // tomorrow. Every task whose REVIEW_TIME is at or before that is loaded.
                DateTime currentDay = DateTime.Today;
                currentDay = currentDay.AddDays(2);
                currentDay = currentDay.AddHours(-11);
                reviewTime = currentDay.ToString("yyyy-MM-dd HH:mm:ss");
                // The user id is an integer and is written unquoted; the cutoff time is quoted.
                filter = string.Format(" USER_ID = {0} and REVIEW_TIME <= '{1}'", m_Common.USER_INFO_ID.ToString(), reviewTime);
                m_Common.AddDebugInfo(2);
                m_dtT_REVIEW_TASK = m_Common.GetDataTable("T_REVIEW_TASK", filter);
                m_Common.AddDebugInfo(3);
                if(m_dtT_REVIEW_TASK != null && m_dtT_REVIEW_TASK.Rows.Count > 0)
                {
                    m_Common.AddDebugInfo(4);
                    returnInt = m_dtT_REVIEW_TASK.Rows.Count;
                    // With empty filter and sort strings, the view lists rows in table order and
                    // shows only rows in their current state.
                    m_dvT_SENTENCE = new DataView(m_dtT_REVIEW_TASK,"","",DataViewRowState.CurrentRows);
                    m_Common.AddDebugInfo(9);
                }
            }
            catch(System.Exception e)
            {
                m_Common.TrackError(e);
                returnInt = -1;
            }
            return returnInt;
        }
        /// <summary>
        /// 格式化ID
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>ID格式化后的结果</returns>
        private string FormatID(int id)
        {
            m_Common.AddDebugInfo(1);
            // Pads to at least three digits: 7 becomes "007" and 42 becomes "042", while 123 or
            // 1234 come back unchanged.
            string strID = id.ToString();
            if (strID.Length == 1)
            {
                strID = "00" + strID;
            }
            if (strID.Length == 2)
            {
                strID = "0" + strID;
            }
            m_Common.AddDebugInfo(2);
            return strID;
        }
        /// <summary>
        /// 单句加载
        /// </summary>
        private void LoadOneSentence()
        {
            try
            {
                // Set only when a second pass finds every file present and non-empty.
                bool forceLoadFlag = false;
                m_downLoadBegin = System.DateTime.Now;
                m_Common.AddDebugInfo(1);
                // Sentence audio lives in the Cushion folder beside the executable, one .wma file
                // per sentence named by GetSentenceNumber.
                string DirectoryPath = Application.StartupPath + "\\Cushion";
                if (m_dvT_SENTENCE != null)
                {
                    // Index of the last row passed while every file so far existed. It is compared
                    // below with Count - 1 to tell whether the whole list is already cached.
                    int lastIndex = 0;
                    DataView dv = m_dvT_SENTENCE;
                    // First pass, in view order. Rows whose file exists are passed over, and the
                    // first of them is played if nothing is playing yet. The first row without a
                    // file gets one download task and ends the pass, so each call requests at most
                    // one file here. Example: rows 0 and 1 cached, row 2 missing: row 0 plays,
                    // lastIndex ends at 1, and row 2 is requested.
                    for (int i = 0; i < dv.Count; i++)
                    {
                        string T_SENTENCE_ID = dv[i]["T_SENTENCE_ID"].ToString();
                        string filePath = DirectoryPath + string.Format("\\{0}.wma", m_Common.GetSentenceNumber(T_SENTENCE_ID));
                        if (!File.Exists(filePath))
                        {
                            string t_SENTENCE_ID = dv[i]["T_SENTENCE_ID"].ToString();
                            // Only the first two rows of the view get the priority flag, so the
                            // sentences the learner reaches first are fetched ahead of the rest.
                            if (i < 2) //发送优级请求
                            {
                                m_TaskManager.StartTask(ref t_SENTENCE_ID, m_Common.userCode, m_Common.g_Authentication, true);
                            }
                            else
                            {
                                m_TaskManager.StartTask(ref t_SENTENCE_ID, m_Common.userCode, m_Common.g_Authentication, false);
                            }
                            dv[i].EndEdit();
                            break;
                        }
                        else
                        {
                            dv[i].EndEdit();
                            // The first cached row met starts playback when nothing has started
                            // yet. timerInternal is stopped first so a pending replay tick does
                            // not fire during the switch.
                            if (!m_firstSentenceFlag)
                            {
                                m_firstSentenceFlag = true;
                                timerInternal.Stop();
                                m_Common.AddDebugInfo(16);
                                PlaySentence(T_SENTENCE_ID, dv[i]["T_REVIEW_TASK_ID"].ToString());
                                m_Common.AddDebugInfo(17);
                                m_BeginTime = System.DateTime.Now;
                                m_ArticleBeginTime = System.DateTime.Now;
                            }
                        }
                        lastIndex = i;
                    }
                    // Reached when every row had a file, and also when the view has a single row.
                    // The second pass also catches zero-length files, which the first pass counts
                    // as present, and requests the first missing or empty one without priority.
                    if (lastIndex == dv.Count - 1)
                    {
                        lastIndex = 0;
                        for (int i = 0; i < dv.Count; i++)
                        {
                            string T_SENTENCE_ID = dv[i]["T_SENTENCE_ID"].ToString();
                            string filePath = DirectoryPath + string.Format("\\{0}.wma", m_Common.GetSentenceNumber(T_SENTENCE_ID));
                            if (File.Exists(filePath))
                            {
                                FileInfo f = new FileInfo(filePath);
                                if (f.Length == 0)
                                {
                                    string t_SENTENCE_ID = dv[i]["T_SENTENCE_ID"].ToString();
                                    m_TaskManager.StartTask(ref t_SENTENCE_ID, m_Common.userCode, m_Common.g_Authentication, false);
                                    dv[i].EndEdit();
                                    break;
                                }
                            }
                            else
                            {
                                string t_SENTENCE_ID = dv[i]["T_SENTENCE_ID"].ToString();
                                m_TaskManager.StartTask(ref t_SENTENCE_ID, m_Common.userCode, m_Common.g_Authentication, false);
                                dv[i].EndEdit();
                                break;
                            }
                            lastIndex = i;
                        }
                        // lastIndex reaches Count - 1 only when the second pass made no request,
                        // so forceLoadFlag means every file is present and non-empty.
                        if (lastIndex == dv.Count - 1)//表示全部下载完成
                        {
                            forceLoadFlag = true;
                        }
                    }
                    // StartDownloadUpdate runs only when everything is cached and lastIndex is
                    // above 10, that is, when the view holds at least twelve rows. With eleven or
                    // fewer rows it is not called.
                    if (lastIndex > 10 && forceLoadFlag)
                    {
                        m_Common.AddDebugInfo(8);
                        m_TaskManager.StartDownloadUpdate(m_Common.userCode, m_Common.g_Authentication);
                        m_Common.AddDebugInfo(9);
                    }

                }

            }
            catch (System.Exception e)
            {
                m_Common.TrackError(e);
            }
        }
        /// <summary>
        /// 多线程语句加载
        /// </summary>
        private void LoadSentence()
        {
            try
            {
                m_Common.AddDebugInfo(1);
                // A new task manager is built from the service address, user code and user id.
                // StatusChanged is hooked before LoadOneSentence starts the first task, so that
                // task's completion reaches the handler.
                m_TaskManager = new TaskManage(m_Common.g_Url,m_Common.userCode,m_Common.USER_INFO_ID,m_Common);
                m_TaskManager.StatusChanged += new TaskManage.StatusEventHandler(m_TaskManager_StatusChanged);
                m_Common.AddDebugInfo(2);
                // Reset so that the first cached sentence found starts playback.
                m_firstSentenceFlag = false;
                m_Common.AddDebugInfo(3);
                LoadOneSentence();
                m_Common.AddDebugInfo(4);
            }
            catch(System.Exception e)
            {
                m_Common.TrackError(e);
            }
        }
        /// <summary>
        /// Handler for each finished download; fileName is used as the sentence id. It first runs
        /// LoadOneSentence again, which requests the next missing file and may itself start
        /// playback from the cache. Only if playback still has not begun does it play the sentence
        /// just delivered.
        /// </summary>
        private void m_TaskManager_StatusChanged(string fileName, object sender)
        {
            try
            {
                m_Common.AddDebugInfo(1);
                // The id is placed unquoted into the filter, as a bare number.
                DataRow dr = m_Common.SelectOneRow(m_dtT_REVIEW_TASK, "T_SENTENCE_ID = " + fileName);
                m_Common.AddDebugInfo(2);
                m_Common.AddDebugInfo(3);
                LoadOneSentence();
                m_Common.AddDebugInfo(4);
                if (!m_firstSentenceFlag)
                {
                    m_Common.AddDebugInfo(5);
                    m_firstSentenceFlag = true;
                    m_Common.AddDebugInfo(6);
                    timerInternal.Stop();
                    m_Common.AddDebugInfo(7);
                    m_Common.AddDebugInfo(8);
                    PlaySentence(fileName,dr["T_REVIEW_TASK_ID"].ToString());
                    m_Common.AddDebugInfo(9);
                    m_BeginTime = System.DateTime.Now;
                    m_Common.AddDebugInfo(10);
                    m_ArticleBeginTime = System.DateTime.Now;
                }
                
            }
            catch(System.Exception e)
            {
                m_Common.TrackError(e);
            }
        }
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing the designer container also disposes the timers and tooltip created with
			// it, and a disposed timer stops ticking.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Review));
            this.Player = new AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer();
            this.timerInternal = new System.Windows.Forms.Timer(this.components);
            this.timer_TrackBar = new System.Windows.Forms.Timer(this.components);
            this.timer_PlayList = new System.Windows.Forms.Timer(this.components);
            this.label_StudyInfo = new System.Windows.Forms.Label();
            this.label_Name = new System.Windows.Forms.Label();
            this.trackBar_volume = new System.Windows.Forms.TrackBar();
            this.label3 = new System.Windows.Forms.Label();
            this.label_Result = new System.Windows.Forms.Label();
            this.textBox_Sentence = new System.Windows.Forms.RichTextBox();
            this.trackBar_SpeedControl = new System.Windows.Forms.TrackBar();
            this.label_ArticleInfo = new System.Windows.Forms.Label();
            this.pictureBox_QuickStart = new System.Windows.Forms.PictureBox();
            this.pictureBoxTest = new System.Windows.Forms.PictureBox();
            this.pictureBox_Review = new System.Windows.Forms.PictureBox();
            this.pictureBox_Study = new System.Windows.Forms.PictureBox();
            this.pictureBox_Quit = new System.Windows.Forms.PictureBox();
            this.pictureBox_Correct = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox_Speed = new System.Windows.Forms.PictureBox();
            this.pictureBox_voice = new System.Windows.Forms.PictureBox();
            this.pictureBox_Next = new System.Windows.Forms.PictureBox();
            this.pictureBox_Previous = new System.Windows.Forms.PictureBox();
            this.pictureBox_Pause = new System.Windows.Forms.PictureBox();
            this.pictureBox_Play = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button_SubmitSentence = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.toolTip_Message = new System.Windows.Forms.ToolTip(this.components);
            this.pictureBox_Tool = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip_Tool = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItem_UpdateRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_UpdatePassword = new System.Windows.Forms.ToolStripMenuItem();
            this.Recharge = new System.Windows.Forms.ToolStripMenuItem();
            this.label_VER = new System.Windows.Forms.Label();
            this.label_StudyTime = new System.Windows.Forms.Label();
            this.linkLabel_Service = new System.Windows.Forms.LinkLabel();
            this.timer_Message = new System.Windows.Forms.Timer(this.components);
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.webBrowser2 = new System.Windows.Forms.WebBrowser();
            this.linkLabel_Help = new System.Windows.Forms.LinkLabel();
            this.button1 = new System.Windows.Forms.Button();
            this.timer_AlertRecharge = new System.Windows.Forms.Timer(this.components);
            this.timer_ForHelp = new System.Windows.Forms.Timer(this.components);
            this.pictureBox_MessageFlash = new System.Windows.Forms.PictureBox();
            this.label_ServiceOnLine = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.Player)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_volume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_SpeedControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_QuickStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Review)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Study)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Quit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Correct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Speed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_voice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Next)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Previous)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Pause)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Play)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Tool)).BeginInit();
            this.contextMenuStrip_Tool.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_MessageFlash)).BeginInit();
            this.SuspendLayout();
            // 
            // Player
            // 
            this.Player.Enabled = true;
            this.Player.Location = new System.Drawing.Point(540, 36);
            this.Player.Name = "Player";
            this.Player.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("Player.OcxState")));
            this.Player.Size = new System.Drawing.Size(55, 23);
            this.Player.TabIndex = 1;
            this.Player.Visible = false;
            this.Player.StatusChange += new System.EventHandler(this.Player_StatusChange);
            // 
            // timerInternal
            // 
            this.timerInternal.Interval = 2000;
            this.timerInternal.Tick += new System.EventHandler(this.timerInternal_Tick);
            // 
            // timer_TrackBar
            // 
            this.timer_TrackBar.Interval = 20;
            // 
            // timer_PlayList
            // 
            this.timer_PlayList.Tick += new System.EventHandler(this.timer_PlayList_Tick);
            // 
            // label_StudyInfo
            // 
            this.label_StudyInfo.AutoSize = true;
            this.label_StudyInfo.BackColor = System.Drawing.Color.Transparent;
            this.label_StudyInfo.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label_StudyInfo.Location = new System.Drawing.Point(18, 136);
            this.label_StudyInfo.Name = "label_StudyInfo";
            this.label_StudyInfo.Size = new System.Drawing.Size(0, 12);
            this.label_StudyInfo.TabIndex = 47;
            // 
            // label_Name
            // 
            this.label_Name.AutoSize = true;
            this.label_Name.BackColor = System.Drawing.Color.Transparent;
            this.label_Name.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_Name.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label_Name.Location = new System.Drawing.Point(158, 9);
            this.label_Name.Name = "label_Name";
            this.label_Name.Size = new System.Drawing.Size(0, 12);
            this.label_Name.TabIndex = 48;
            // 
            // trackBar_volume
            // 
            this.trackBar_volume.Location = new System.Drawing.Point(277, 408);
            this.trackBar_volume.Maximum = 100;
            this.trackBar_volume.Name = "trackBar_volume";
            this.trackBar_volume.Size = new System.Drawing.Size(104, 45);
            this.trackBar_volume.TabIndex = 50;
            this.trackBar_volume.TickFrequency = 10;
            this.trackBar_volume.Visible = false;
            this.trackBar_volume.MouseLeave += new System.EventHandler(this.trackBar_volume_MouseLeave);
            this.trackBar_volume.Scroll += new System.EventHandler(this.trackBar_volume_Scroll);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(18, 208);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 55;
            this.label3.Text = "答案提示：";
            // 
            // label_Result
            // 
            this.label_Result.BackColor = System.Drawing.Color.Transparent;
            this.label_Result.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Result.ForeColor = System.Drawing.Color.Snow;
            this.label_Result.Location = new System.Drawing.Point(14, 193);
            this.label_Result.Name = "label_Result";
            this.label_Result.Size = new System.Drawing.Size(515, 119);
            this.label_Result.TabIndex = 56;
            // 
            // textBox_Sentence
            // 
            this.textBox_Sentence.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(147)))), ((int)(((byte)(223)))));
            this.textBox_Sentence.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_Sentence.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_Sentence.Location = new System.Drawing.Point(12, 435);
            this.textBox_Sentence.Name = "textBox_Sentence";
            this.textBox_Sentence.Size = new System.Drawing.Size(528, 118);
            this.textBox_Sentence.TabIndex = 57;
            this.textBox_Sentence.Text = "";
            this.textBox_Sentence.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_Sentence_KeyUp);
            this.textBox_Sentence.TextChanged += new System.EventHandler(this.textBox_Sentence_TextChanged);
            // 
            // trackBar_SpeedControl
            // 
            this.trackBar_SpeedControl.Location = new System.Drawing.Point(378, 408);
            this.trackBar_SpeedControl.Maximum = 15;
            this.trackBar_SpeedControl.Minimum = 5;
            this.trackBar_SpeedControl.Name = "trackBar_SpeedControl";
            this.trackBar_SpeedControl.Size = new System.Drawing.Size(104, 45);
            this.trackBar_SpeedControl.TabIndex = 72;
            this.trackBar_SpeedControl.Value = 5;
            this.trackBar_SpeedControl.Visible = false;
            this.trackBar_SpeedControl.MouseLeave += new System.EventHandler(this.trackBar_SpeedControl_MouseLeave);
            this.trackBar_SpeedControl.Scroll += new System.EventHandler(this.trackBar_SpeedControl_Scroll);
            // 
            // label_ArticleInfo
            // 
            this.label_ArticleInfo.AutoSize = true;
            this.label_ArticleInfo.BackColor = System.Drawing.Color.Transparent;
            this.label_ArticleInfo.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label_ArticleInfo.Location = new System.Drawing.Point(18, 109);
            this.label_ArticleInfo.Name = "label_ArticleInfo";
            this.label_ArticleInfo.Size = new System.Drawing.Size(0, 12);
            this.label_ArticleInfo.TabIndex = 73;
            // 
            // pictureBox_QuickStart
            // 
            this.pictureBox_QuickStart.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_QuickStart.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_QuickStart.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_QuickStart.Image")));
            this.pictureBox_QuickStart.Location = new System.Drawing.Point(-1, 27);
            this.pictureBox_QuickStart.Name = "pictureBox_QuickStart";
            this.pictureBox_QuickStart.Size = new System.Drawing.Size(92, 43);
            this.pictureBox_QuickStart.TabIndex = 74;
            this.pictureBox_QuickStart.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_QuickStart, "显示入门指南，以帮助用户更好的使用本系统。");
            this.pictureBox_QuickStart.MouseLeave += new System.EventHandler(this.pictureBox_QuickStart_MouseLeave);
            this.pictureBox_QuickStart.Click += new System.EventHandler(this.pictureBox_QuickStart_Click);
            this.pictureBox_QuickStart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_QuickStart_MouseDown);
            this.pictureBox_QuickStart.MouseEnter += new System.EventHandler(this.pictureBox_QuickStart_MouseEnter);
            // 
            // pictureBoxTest
            // 
            this.pictureBoxTest.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxTest.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxTest.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTest.Image")));
            this.pictureBoxTest.Location = new System.Drawing.Point(92, 27);
            this.pictureBoxTest.Name = "pictureBoxTest";
            this.pictureBoxTest.Size = new System.Drawing.Size(90, 46);
            this.pictureBoxTest.TabIndex = 75;
            this.pictureBoxTest.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBoxTest, "对于初学者，可以通过水平测试来帮自己选定合适的难度。");
            this.pictureBoxTest.MouseLeave += new System.EventHandler(this.pictureBoxTest_MouseLeave);
            this.pictureBoxTest.Click += new System.EventHandler(this.pictureBoxTest_Click);
            this.pictureBoxTest.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxTest_MouseDown);
            this.pictureBoxTest.MouseEnter += new System.EventHandler(this.pictureBoxTest_MouseEnter);
            // 
            // pictureBox_Review
            // 
            this.pictureBox_Review.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Review.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_Review.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Review.Image")));
            this.pictureBox_Review.Location = new System.Drawing.Point(183, 27);
            this.pictureBox_Review.Name = "pictureBox_Review";
            this.pictureBox_Review.Size = new System.Drawing.Size(90, 46);
            this.pictureBox_Review.TabIndex = 76;
            this.pictureBox_Review.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_Review, "每天都必须完成的任务");
            this.pictureBox_Review.MouseLeave += new System.EventHandler(this.pictureBox_Review_MouseLeave);
            this.pictureBox_Review.Click += new System.EventHandler(this.pictureBox_Review_Click);
            this.pictureBox_Review.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Review_MouseDown);
            this.pictureBox_Review.MouseEnter += new System.EventHandler(this.pictureBox_Review_MouseEnter);
            // 
            // pictureBox_Study
            // 
            this.pictureBox_Study.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Study.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_Study.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Study.Image")));
            this.pictureBox_Study.Location = new System.Drawing.Point(274, 27);
            this.pictureBox_Study.Name = "pictureBox_Study";
            this.pictureBox_Study.Size = new System.Drawing.Size(88, 46);
            this.pictureBox_Study.TabIndex = 77;
            this.pictureBox_Study.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_Study, "以文章的形式学习新内容");
            this.pictureBox_Study.MouseLeave += new System.EventHandler(this.pictureBox_Study_MouseLeave);
            this.pictureBox_Study.Click += new System.EventHandler(this.pictureBox_Study_Click);
            this.pictureBox_Study.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Study_MouseDown);
            this.pictureBox_Study.MouseEnter += new System.EventHandler(this.pictureBox_Study_MouseEnter);
            // 
            // pictureBox_Quit
            // 
            this.pictureBox_Quit.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Quit.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_Quit.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Quit.Image")));
            this.pictureBox_Quit.Location = new System.Drawing.Point(455, 27);
            this.pictureBox_Quit.Name = "pictureBox_Quit";
            this.pictureBox_Quit.Size = new System.Drawing.Size(90, 46);
            this.pictureBox_Quit.TabIndex = 78;
            this.pictureBox_Quit.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_Quit, "退出系统，结束当前的学习");
            this.pictureBox_Quit.MouseLeave += new System.EventHandler(this.pictureBox_Quit_MouseLeave);
            this.pictureBox_Quit.Click += new System.EventHandler(this.pictureBox_Quit_Click);
            this.pictureBox_Quit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Quit_MouseDown);
            this.pictureBox_Quit.MouseEnter += new System.EventHandler(this.pictureBox_Quit_MouseEnter);
            // 
            // pictureBox_Correct
            // 
            this.pictureBox_Correct.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Correct.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_Correct.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Correct.Image")));
            this.pictureBox_Correct.Location = new System.Drawing.Point(546, 23);
            this.pictureBox_Correct.Name = "pictureBox_Correct";
            this.pictureBox_Correct.Size = new System.Drawing.Size(90, 46);
            this.pictureBox_Correct.TabIndex = 79;
            this.pictureBox_Correct.TabStop = false;
            this.pictureBox_Correct.Visible = false;
            this.pictureBox_Correct.Click += new System.EventHandler(this.pictureBox_Correct_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(630, 9);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 29);
            this.pictureBox1.TabIndex = 80;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox_Speed
            // 
            this.pictureBox_Speed.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Speed.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_Speed.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Speed.Image")));
            this.pictureBox_Speed.Location = new System.Drawing.Point(377, 369);
            this.pictureBox_Speed.Name = "pictureBox_Speed";
            this.pictureBox_Speed.Size = new System.Drawing.Size(71, 31);
            this.pictureBox_Speed.TabIndex = 99;
            this.pictureBox_Speed.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_Speed, "调节句子播放速度");
            this.pictureBox_Speed.MouseLeave += new System.EventHandler(this.pictureBox_Speed_MouseLeave);
            this.pictureBox_Speed.Click += new System.EventHandler(this.pictureBox_Speed_Click);
            this.pictureBox_Speed.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Speed_MouseDown);
            this.pictureBox_Speed.MouseEnter += new System.EventHandler(this.pictureBox_Speed_MouseEnter);
            // 
            // pictureBox_voice
            // 
            this.pictureBox_voice.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_voice.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_voice.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_voice.Image")));
            this.pictureBox_voice.Location = new System.Drawing.Point(287, 369);
            this.pictureBox_voice.Name = "pictureBox_voice";
            this.pictureBox_voice.Size = new System.Drawing.Size(69, 31);
            this.pictureBox_voice.TabIndex = 98;
            this.pictureBox_voice.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_voice, "调节音量大小");
            this.pictureBox_voice.MouseLeave += new System.EventHandler(this.pictureBox_voice_MouseLeave);
            this.pictureBox_voice.Click += new System.EventHandler(this.pictureBox_voice_Click);
            this.pictureBox_voice.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_voice_MouseDown);
            this.pictureBox_voice.MouseEnter += new System.EventHandler(this.pictureBox_voice_MouseEnter);
            // 
            // pictureBox_Next
            // 
            this.pictureBox_Next.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Next.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_Next.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Next.Image")));
            this.pictureBox_Next.Location = new System.Drawing.Point(161, 366);
            this.pictureBox_Next.Name = "pictureBox_Next";
            this.pictureBox_Next.Size = new System.Drawing.Size(43, 46);
            this.pictureBox_Next.TabIndex = 97;
            this.pictureBox_Next.TabStop = false;
            this.pictureBox_Next.Tag = "";
            this.toolTip_Message.SetToolTip(this.pictureBox_Next, "下一句");
            this.pictureBox_Next.MouseLeave += new System.EventHandler(this.pictureBox_Next_MouseLeave);
            this.pictureBox_Next.Click += new System.EventHandler(this.pictureBox_Next_Click);
            this.pictureBox_Next.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Next_MouseDown);
            this.pictureBox_Next.MouseEnter += new System.EventHandler(this.pictureBox_Next_MouseEnter);
            // 
            // pictureBox_Previous
            // 
            this.pictureBox_Previous.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Previous.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_Previous.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Previous.Image")));
            this.pictureBox_Previous.Location = new System.Drawing.Point(111, 366);
            this.pictureBox_Previous.Name = "pictureBox_Previous";
            this.pictureBox_Previous.Size = new System.Drawing.Size(43, 46);
            this.pictureBox_Previous.TabIndex = 96;
            this.pictureBox_Previous.TabStop = false;
            this.pictureBox_Previous.Tag = "";
            this.toolTip_Message.SetToolTip(this.pictureBox_Previous, "上一句");
            this.pictureBox_Previous.MouseLeave += new System.EventHandler(this.pictureBox_Previous_MouseLeave);
            this.pictureBox_Previous.Click += new System.EventHandler(this.pictureBox_Previous_Click);
            this.pictureBox_Previous.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Previous_MouseDown);
            this.pictureBox_Previous.MouseEnter += new System.EventHandler(this.pictureBox_Previous_MouseEnter);
            // 
            // pictureBox_Pause
            // 
            this.pictureBox_Pause.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Pause.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_Pause.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Pause.Image")));
            this.pictureBox_Pause.Location = new System.Drawing.Point(61, 366);
            this.pictureBox_Pause.Name = "pictureBox_Pause";
            this.pictureBox_Pause.Size = new System.Drawing.Size(43, 46);
            this.pictureBox_Pause.TabIndex = 95;
            this.pictureBox_Pause.TabStop = false;
            this.pictureBox_Pause.Tag = "";
            this.toolTip_Message.SetToolTip(this.pictureBox_Pause, "暂停");
            this.pictureBox_Pause.MouseLeave += new System.EventHandler(this.pictureBox_Pause_MouseLeave);
            this.pictureBox_Pause.Click += new System.EventHandler(this.pictureBox_Pause_Click);
            this.pictureBox_Pause.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Pause_MouseDown);
            this.pictureBox_Pause.MouseEnter += new System.EventHandler(this.pictureBox_Pause_MouseEnter);
            // 
            // pictureBox_Play
            // 
            this.pictureBox_Play.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Play.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_Play.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Play.Image")));
            this.pictureBox_Play.Location = new System.Drawing.Point(12, 366);
            this.pictureBox_Play.Name = "pictureBox_Play";
            this.pictureBox_Play.Size = new System.Drawing.Size(43, 46);
            this.pictureBox_Play.TabIndex = 94;
            this.pictureBox_Play.TabStop = false;
            this.pictureBox_Play.Tag = "";
            this.toolTip_Message.SetToolTip(this.pictureBox_Play, "播放");
            this.pictureBox_Play.MouseLeave += new System.EventHandler(this.pictureBox_Play_MouseLeave);
            this.pictureBox_Play.Click += new System.EventHandler(this.pictureBox_Play_Click);
            this.pictureBox_Play.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Play_MouseDown);
            this.pictureBox_Play.MouseEnter += new System.EventHandler(this.pictureBox_Play_MouseEnter);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label1.Location = new System.Drawing.Point(52, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 101;
            this.label1.Text = "超分贝英语(V5.3)";
            // 
            // button_SubmitSentence
            // 
            this.button_SubmitSentence.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(147)))), ((int)(((byte)(223)))));
            this.button_SubmitSentence.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button_SubmitSentence.Image = ((System.Drawing.Image)(resources.GetObject("button_SubmitSentence.Image")));
            this.button_SubmitSentence.Location = new System.Drawing.Point(424, 563);
            this.button_SubmitSentence.Name = "button_SubmitSentence";
            this.button_SubmitSentence.Size = new System.Drawing.Size(116, 24);
            this.button_SubmitSentence.TabIndex = 102;
            this.toolTip_Message.SetToolTip(this.button_SubmitSentence, "提交本句");
            this.button_SubmitSentence.UseVisualStyleBackColor = false;
            this.button_SubmitSentence.Click += new System.EventHandler(this.button_SubmitSentence_Click);
            // 
            // label2
            // 
            this.label2.AutoEllipsis = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("SimSun", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.label2.Location = new System.Drawing.Point(546, 424);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(193, 129);
            this.label2.TabIndex = 108;
            this.label2.Text = "    请将听到的句子写在左侧的输入区内，完成后点击“OK”按钮或者回车,输入正确后自动进入下一句的听写。复习任务必须每天完成，否则会影响学习效果。";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.label4.Location = new System.Drawing.Point(10, 420);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(425, 12);
            this.label4.TabIndex = 109;
            this.label4.Text = "输入区：系统会重复播放当前句子，直到您在下方正确输入句子的内容并提交。";
            // 
            // pictureBox_Tool
            // 
            this.pictureBox_Tool.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Tool.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_Tool.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Tool.Image")));
            this.pictureBox_Tool.Location = new System.Drawing.Point(364, 27);
            this.pictureBox_Tool.Name = "pictureBox_Tool";
            this.pictureBox_Tool.Size = new System.Drawing.Size(90, 46);
            this.pictureBox_Tool.TabIndex = 110;
            this.pictureBox_Tool.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_Tool, "提供一些日常管理功能的修改");
            this.pictureBox_Tool.MouseLeave += new System.EventHandler(this.pictureBox_Tool_MouseLeave);
            this.pictureBox_Tool.Click += new System.EventHandler(this.pictureBox_Tool_Click);
            this.pictureBox_Tool.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Tool_MouseDown);
            this.pictureBox_Tool.MouseEnter += new System.EventHandler(this.pictureBox_Tool_MouseEnter);
            // 
            // contextMenuStrip_Tool
            // 
            this.contextMenuStrip_Tool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_UpdateRegister,
            this.ToolStripMenuItem_UpdatePassword,
            this.Recharge});
            this.contextMenuStrip_Tool.Name = "contextMenuStrip1";
            this.contextMenuStrip_Tool.Size = new System.Drawing.Size(143, 70);
            // 
            // ToolStripMenuItem_UpdateRegister
            // 
            this.ToolStripMenuItem_UpdateRegister.Name = "ToolStripMenuItem_UpdateRegister";
            this.ToolStripMenuItem_UpdateRegister.Size = new System.Drawing.Size(142, 22);
            this.ToolStripMenuItem_UpdateRegister.Text = "更改注册信息";
            this.ToolStripMenuItem_UpdateRegister.Click += new System.EventHandler(this.ToolStripMenuItem_UpdateRegister_Click);
            // 
            // ToolStripMenuItem_UpdatePassword
            // 
            this.ToolStripMenuItem_UpdatePassword.Name = "ToolStripMenuItem_UpdatePassword";
            this.ToolStripMenuItem_UpdatePassword.Size = new System.Drawing.Size(142, 22);
            this.ToolStripMenuItem_UpdatePassword.Text = "更改密码";
            this.ToolStripMenuItem_UpdatePassword.Click += new System.EventHandler(this.ToolStripMenuItem_UpdatePassword_Click);
            // 
            // Recharge
            // 
            this.Recharge.Name = "Recharge";
            this.Recharge.Size = new System.Drawing.Size(142, 22);
            this.Recharge.Text = "充值";
            this.Recharge.Click += new System.EventHandler(this.Recharge_Click);
            // 
            // label_VER
            // 
            this.label_VER.AutoSize = true;
            this.label_VER.BackColor = System.Drawing.Color.Transparent;
            this.label_VER.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_VER.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.label_VER.Location = new System.Drawing.Point(159, 336);
            this.label_VER.Name = "label_VER";
            this.label_VER.Size = new System.Drawing.Size(0, 12);
            this.label_VER.TabIndex = 113;
            // 
            // label_StudyTime
            // 
            this.label_StudyTime.AutoSize = true;
            this.label_StudyTime.BackColor = System.Drawing.Color.Transparent;
            this.label_StudyTime.Font = new System.Drawing.Font("SimSun", 9F);
            this.label_StudyTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.label_StudyTime.Location = new System.Drawing.Point(13, 336);
            this.label_StudyTime.Name = "label_StudyTime";
            this.label_StudyTime.Size = new System.Drawing.Size(0, 12);
            this.label_StudyTime.TabIndex = 114;
            // 
            // linkLabel_Service
            // 
            this.linkLabel_Service.AutoSize = true;
            this.linkLabel_Service.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel_Service.Font = new System.Drawing.Font("SimSun", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel_Service.LinkColor = System.Drawing.Color.Firebrick;
            this.linkLabel_Service.Location = new System.Drawing.Point(556, 480);
            this.linkLabel_Service.Name = "linkLabel_Service";
            this.linkLabel_Service.Size = new System.Drawing.Size(110, 24);
            this.linkLabel_Service.TabIndex = 115;
            this.linkLabel_Service.TabStop = true;
            this.linkLabel_Service.Text = "在线客服";
            this.linkLabel_Service.Visible = false;
            this.linkLabel_Service.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_Service_LinkClicked);
            // 
            // timer_Message
            // 
            this.timer_Message.Interval = 6000;
            this.timer_Message.Tick += new System.EventHandler(this.timer_Message_Tick);
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new System.Drawing.Point(287, 65);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(455, 56);
            this.webBrowser1.TabIndex = 116;
            // 
            // webBrowser2
            // 
            this.webBrowser2.Location = new System.Drawing.Point(546, 167);
            this.webBrowser2.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser2.Name = "webBrowser2";
            this.webBrowser2.ScrollBarsEnabled = false;
            this.webBrowser2.Size = new System.Drawing.Size(197, 188);
            this.webBrowser2.TabIndex = 117;
            // 
            // linkLabel_Help
            // 
            this.linkLabel_Help.AutoSize = true;
            this.linkLabel_Help.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel_Help.LinkColor = System.Drawing.Color.Firebrick;
            this.linkLabel_Help.Location = new System.Drawing.Point(440, 174);
            this.linkLabel_Help.Name = "linkLabel_Help";
            this.linkLabel_Help.Size = new System.Drawing.Size(89, 12);
            this.linkLabel_Help.TabIndex = 123;
            this.linkLabel_Help.TabStop = true;
            this.linkLabel_Help.Text = "到论坛寻求帮助";
            this.linkLabel_Help.Visible = false;
            this.linkLabel_Help.VisibleChanged += new System.EventHandler(this.linkLabel_Help_VisibleChanged);
            this.linkLabel_Help.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_Help_LinkClicked);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(560, 480);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 124;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // timer_AlertRecharge
            // 
            this.timer_AlertRecharge.Interval = 540000;
            // 
            // timer_ForHelp
            // 
            this.timer_ForHelp.Interval = 500;
            this.timer_ForHelp.Tick += new System.EventHandler(this.timer_ForHelp_Tick);
            // 
            // pictureBox_MessageFlash
            // 
            this.pictureBox_MessageFlash.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_MessageFlash.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_MessageFlash.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_MessageFlash.Image")));
            this.pictureBox_MessageFlash.Location = new System.Drawing.Point(111, 69);
            this.pictureBox_MessageFlash.Name = "pictureBox_MessageFlash";
            this.pictureBox_MessageFlash.Size = new System.Drawing.Size(115, 34);
            this.pictureBox_MessageFlash.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_MessageFlash.TabIndex = 125;
            this.pictureBox_MessageFlash.TabStop = false;
            this.pictureBox_MessageFlash.Visible = false;
            this.pictureBox_MessageFlash.Click += new System.EventHandler(this.pictureBox_MessageFlash_Click);
            // 
            // label_ServiceOnLine
            // 
            this.label_ServiceOnLine.AutoSize = true;
            this.label_ServiceOnLine.BackColor = System.Drawing.Color.Transparent;
            this.label_ServiceOnLine.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_ServiceOnLine.Font = new System.Drawing.Font("SimSun", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_ServiceOnLine.ForeColor = System.Drawing.Color.Firebrick;
            this.label_ServiceOnLine.Location = new System.Drawing.Point(18, 81);
            this.label_ServiceOnLine.Name = "label_ServiceOnLine";
            this.label_ServiceOnLine.Size = new System.Drawing.Size(93, 20);
            this.label_ServiceOnLine.TabIndex = 126;
            this.label_ServiceOnLine.Text = "在线客服";
            this.label_ServiceOnLine.Click += new System.EventHandler(this.label_ServiceOnLine_Click);
            // 
            // Review
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(751, 600);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox_MessageFlash);
            this.Controls.Add(this.label_ServiceOnLine);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.linkLabel_Help);
            this.Controls.Add(this.webBrowser2);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.label_StudyTime);
            this.Controls.Add(this.label_VER);
            this.Controls.Add(this.linkLabel_Service);
            this.Controls.Add(this.trackBar_volume);
            this.Controls.Add(this.trackBar_SpeedControl);
            this.Controls.Add(this.pictureBox_Tool);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_Sentence);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.button_SubmitSentence);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox_Speed);
            this.Controls.Add(this.pictureBox_voice);
            this.Controls.Add(this.pictureBox_Next);
            this.Controls.Add(this.pictureBox_Previous);
            this.Controls.Add(this.pictureBox_Pause);
            this.Controls.Add(this.pictureBox_Play);
            this.Controls.Add(this.pictureBox_Quit);
            this.Controls.Add(this.pictureBox_Study);
            this.Controls.Add(this.pictureBox_Review);
            this.Controls.Add(this.pictureBoxTest);
            this.Controls.Add(this.pictureBox_QuickStart);
            this.Controls.Add(this.label_Result);
            this.Controls.Add(this.label_Name);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label_ArticleInfo);
            this.Controls.Add(this.Player);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label_StudyInfo);
            this.Controls.Add(this.pictureBox_Correct);
            this.Font = new System.Drawing.Font("SimSun", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Review";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "复习";
            this.Load += new System.EventHandler(this.Review_Load);
            this.Closed += new System.EventHandler(this.Dictate_Closed);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Review_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Review_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.Player)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_volume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_SpeedControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_QuickStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Review)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Study)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Quit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Correct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Speed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_voice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Next)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Previous)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Pause)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Play)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Tool)).EndInit();
            this.contextMenuStrip_Tool.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_MessageFlash)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
        /// <summary>
        /// Callback for the statistics request sent in Review_Load. It reads the first row of the
        /// E_T_DICTATE_ARTICLE_HIS table from the returned set, plus the cached user info row, and
        /// fills the statistics and total-time labels. A null set, a missing table or an empty
        /// table leaves the labels unchanged.
        /// </summary>
        private void BindStudyInfo(DataSet ds, object sender)
        {
            try
            {
                if(ds != null && ds.Tables["E_T_DICTATE_ARTICLE_HIS"] != null)
                {
                    DataTable dt = ds.Tables["E_T_DICTATE_ARTICLE_HIS"];
                    if(dt.Rows.Count > 0)
                    {
                        int wordTotalNumber = m_Common.ConvertToInt(dt.Rows[0]["WORD_TOTAL_NUMBER"]);
                        int rightWordNumber = m_Common.ConvertToInt(dt.Rows[0]["RIGHT_WORD_NUMBER"]);
                        int totalSentenceNumber = m_Common.ConvertToInt(dt.Rows[0]["TOTAL_SENTENCE_NUMBER"]);
                        int wrongSentenceNumber = m_Common.ConvertToInt(dt.Rows[0]["WRONG_SENTENCE_NUMBER"]);
                        int masteSentenceNumber = m_Common.ConvertToInt(m_Common.g_dtUserInfo.Rows[0]["MASTE_SENTENCE_NUMBER"]);
                        label_StudyInfo.Text = string.Format("您已经听写过的词汇总量为{0}，正确词汇总量为{1}，句子总数为{2}，错误总数为{3}，经复习纠正句子为{4}。",
                                                            wordTotalNumber.ToString(),rightWordNumber.ToString(),totalSentenceNumber.ToString(),
                                                            wrongSentenceNumber.ToString(),masteSentenceNumber.ToString());
                        // A null total study time leaves the time label as it was instead of
                        // showing an empty value.
                        if(m_Common.g_dtUserInfo.Rows[0]["TOTALE_STUDY_TIME"].GetType() != typeof(System.DBNull))
                        {
                            label_StudyTime.Text = string.Format("总学习时间：{0}小时",m_Common.g_dtUserInfo.Rows[0]["TOTALE_STUDY_TIME"].ToString());
                        }
                    }
                }
            }
            catch(System.Exception e)
            {
                m_Common.TrackError(e);
            }
        }

        /// <summary>
        /// Runs when the form loads. It first checks the account with CheckVer, which may quit the
        /// application, then sends two background requests for statistics and message count. Next
        /// it fetches the authentication value that download tasks need, and only then loads the
        /// due tasks and starts downloads. With no due tasks it opens the Dictate window and
        /// disposes this form; on a load error it returns and leaves the form without sentences.
        /// </summary>
        private void Review_Load(object sender, System.EventArgs e)
        {
            try
            {
                
                // The two browser panes are pointed at fixed pages once, at load.
                webBrowser1.Url = new Uri("http://www.ad-board.example/advert_g_468.aspx");

                webBrowser2.Url = new Uri("http://www.ad-board.example/advert_g_200.aspx");

                // Polls for new messages every six seconds through m_ThreadRequestServiceMessage,
                // which is created further down.
                timer_Message.Start();
                BindVER();
                m_Common.SendMessage("静默消息：进入复习界面", m_Common.USER_INFO_ID.ToString(), m_Common.userCode);
                // Request parameters live on the shared m_Common object, so every request in this
                // class clears them and sets its own immediately before the call.
                m_Common.ClearParam();
                m_Common.SetParam("T_USER_ID", m_Common.USER_INFO_ID.ToString());
                object O_OBJECT = m_Common.RequestWorkFlow("CheckVer",null,m_Common.doc);
                int ret = m_Common.ConvertToInt(O_OBJECT);
                // CheckVer results: -4 warns and starts timer_AlertRecharge with its 540000 ms
                // (nine-minute) interval. -2 and -3 each open an AlertRecharge dialog and quit
                // unless it returns Yes. Any other value lets loading continue.
                if(ret == -4)
                {
                    MessageBox.Show("您的有效期即将到期，请及时充值！");
                    timer_AlertRecharge.Start();
                }
                if (ret == -2)
                {
                    AlertRecharge ar = new AlertRecharge(m_Common,m_Model,"系统消息：该用户有效期已过，现在已经无法再使用系统。","您的账户余额已经用完，请及时充值，以便得到持续的服务！",false);
                    if(ar.ShowDialog() != DialogResult.Yes)
                    {
                        button_Quit_Click(null,null);
                    }
                }
                if (ret == -3)
                {
                    AlertRecharge ar = new AlertRecharge(m_Common, m_Model,"系统消息01：该用户需要进行激活。","", true, false);
                    if(ar.ShowDialog() != DialogResult.Yes)
                    {
                        button_Quit_Click(null,null);
                    }
                }


                // The result arrives later through BindStudyInfo.
                ThreadRequestService service1 = new ThreadRequestService(m_Common);
                service1.StatusChanged += new ZalleVex.ThreadRequestService.StatusEventHandler(BindStudyInfo);
                service1.GetDataTableEvent("T_DICTATE_ARTICLE_HIS","USER_STATIC","USER_ID = " + m_Common.USER_INFO_ID);

                // Its count is delivered to BindMessage, and timer_Message_Tick repeats the same
                // request on this object.
                m_ThreadRequestServiceMessage = new ThreadRequestService(m_Common);
                m_ThreadRequestServiceMessage.StatusChangedRet += new ThreadRequestService.StatusEventHandlerRet(BindMessage);
                m_Common.ClearParam();
                m_Common.SetParam("USER_INFO_ID",m_Common.USER_INFO_ID.ToString());
                m_ThreadRequestServiceMessage.StartRequestWorkFlowEvent("GetMessageNumber",null,m_Common.doc);

                m_Common.AddDebugInfo(1);
                timer_TrackBar.Start();
                // Normal speed until the speed slider changes it.
                m_PlayRate = 1;
                // Must be set before LoadSentence, because every StartTask call passes
                // g_Authentication.
                m_Common.g_Authentication = m_Common.GetFieldFrom("USER_INFO","AUTHENTICATION",string.Format("USER_CODE = '{0}'",EscapeQuote(m_Common.userCode)),null) as string;
                int rowCount = Load_dt_T_SENTENCE();
                if (rowCount == 0)
                {
                    // Nothing is due, so the learner goes straight to the Dictate window.
                    m_Model.ShowWindow("Dictate", m_Common);
                    this.Dispose();
                    return;
                }
                else if(rowCount == -1)
                {
                    return;
                }
                else
                {
                    m_Common.AddDebugInfo(2);
                    LoadSentence();
                    m_Common.AddDebugInfo(3);
                    textBox_Sentence.Focus();
                    m_Common.AddDebugInfo(4);
                    BindUserName();
                }
                m_Common.AddDebugInfo(5);
                // Reached only from the non-empty branch, since both other branches return.
                RemindUserTheBestWay();
            }
            catch(System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }
        /// <summary>
        /// Shows at most one hint. More than 50 due sentences (51 or more) gives the long-task
        /// hint. Otherwise a study hint appears only while the total study time is below 2.
        /// </summary>
        private void RemindUserTheBestWay()
        {
            try
            {
                if(m_dvT_SENTENCE.Count > 50)
                {
                    MessageBox.Show("您好！您目前的复习任务很多，如果您没有足够的时间完成它们，您可以学习一段时间后退出系统，下次继续完成这些复习任务，这样也能得到最佳学习效果！","学习提示！");
                }
                else
                {
                    int totaleStudyTime = m_Common.ConvertToInt(m_Common.g_dtUserInfo.Rows[0]["TOTALE_STUDY_TIME"]);
                    if (totaleStudyTime < 2)
                    {
                       MessageBox.Show("您好！您现在复习模式，请认真完成复习任务，这会给您带来良好的学习效果！", "学习提示！");
                    }
                }
            }
            catch(System.Exception e)
            {
                m_Common.TrackError(e);
            }
        }
        /// <summary>
        /// label_Name shows the user code from USER_INFO and the degree text that GetChangedDegree
        /// makes from CURRENT_DEGREE in the cached user row. With no matching user row the label
        /// stays empty.
        /// </summary>
        private void BindUserName()
        {
            m_Common.AddDebugInfo(1);
            DataTable dtUser = m_Common.GetDataTable("USER_INFO",string.Format("USER_CODE = '{0}'",EscapeQuote(m_Common.userCode)));
            m_Common.AddDebugInfo(2);
            if (dtUser!=null && dtUser.Rows.Count >0)
            {
                m_Common.AddDebugInfo(3);
                string strName = string.Format("{0}，您好！ 您目前的级别是：{1}",dtUser.Rows[0]["USER_CODE"].ToString(),
                    m_Common.GetChangedDegree(m_Common.g_dtUserInfo.Rows[0]["CURRENT_DEGREE"]));
                label_Name.Text = strName;
            }
        }
        /// <summary>
        /// Switches the form to a sentence. It clears the previous answer display and the input,
        /// records the sentence and task ids that submit, report and help use, loads the cached
        /// file into the player at m_PlayRate, and refreshes the position label. If the file is not
        /// cached, the ids still change but the player keeps its old file.
        /// </summary>
        private void PlaySentence(string T_SENTENCE_ID, string T_REVIEW_TASK_ID)
        {
            m_Common.AddDebugInfo(1);
            // Hiding the help link here also stops its flashing through
            // linkLabel_Help_VisibleChanged.
            if (label_Result.Text.Trim().Length > 0)
            {
                label_Result.Text = "";
                linkLabel_Help.Visible = false;
            }
            // Clearing a non-empty box raises TextChanged, which enables submit again.
            textBox_Sentence.Clear();
            m_T_SENTENCE_ID = T_SENTENCE_ID;
            m_T_REVIEW_TASK_ID = T_REVIEW_TASK_ID;
            int repeatTimes = m_Common.ConvertToInt(m_Common.g_dtUserInfo.Rows[0]["REPEAT_TIMES"]);
            string DirectoryPath = Application.StartupPath + "\\Cushion";
            DirectoryPath = DirectoryPath + string.Format("\\{0}.wma", m_Common.GetSentenceNumber(T_SENTENCE_ID));
            m_Common.AddDebugInfo(2);
            if (File.Exists(DirectoryPath))
            {
                m_Common.AddDebugInfo(3);
                Player.settings.rate = m_PlayRate;
                Playlist.clear();
                Playlist.appendItem(Player.newMedia(DirectoryPath));
                // Assigning URL hands the file to the player. When playback ends,
                // Player_StatusChange starts the replay gap.
                Player.URL = DirectoryPath;
            }
            // The label is built from m_CurrentIndex, not from the ids passed in.
            BindArticleInfo();
            m_Common.AddDebugInfo(5);
            textBox_Sentence.Focus();
        }
        /// <summary>
        /// Opens the Navigation window through the model.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            m_Model.ShowWindow("Navigation",m_Common);
        }
        private void button2_Click(object sender, System.EventArgs e)
        {
            m_Common.GetFieldFrom("USER_INFO","AUTHENTICATION",string.Format("USER_CODE = '{0}'",EscapeQuote(m_Common.userCode)),null);
        }
        /// <summary>
        /// Play-list mode: stops the single-sentence replay, starts timer_PlayList and plays from
        /// row 0. timer_PlayList_Tick then advances one row each time the player has stopped.
        /// </summary>
        private void button_PlayList_Click(object sender, System.EventArgs e)
        {
            m_Common.AddDebugInfo(1);
            timerInternal.Stop();
            m_Common.AddDebugInfo(2);
            timer_PlayList.Start();
            m_Common.AddDebugInfo(3);
            m_CurrentIndex = 0;
            m_Common.AddDebugInfo(4);
            PlayCurrentSentence();
        }
        /// <summary>
        /// Loads the file of the row at m_CurrentIndex into the player and refreshes the position
        /// label. It does not touch the input box or the current ids, and a missing file leaves the
        /// player as it was.
        /// </summary>
        private void PlayCurrentSentence()
        {
            m_Common.AddDebugInfo(1);
            DataView dv = m_dvT_SENTENCE;
            string T_SENTENCE_ID = dv[m_CurrentIndex]["T_SENTENCE_ID"].ToString();
            string DirectoryPath = Application.StartupPath + "\\Cushion";
            DirectoryPath = DirectoryPath + string.Format("\\{0}.wma", m_Common.GetSentenceNumber(T_SENTENCE_ID));
            m_Common.AddDebugInfo(2);
            if(File.Exists(DirectoryPath))
            {
                m_Common.AddDebugInfo(3);
                Player.settings.rate = m_PlayRate;
                Playlist.clear();
                Playlist.appendItem(Player.newMedia(DirectoryPath));
                Player.URL = DirectoryPath;
            }
            BindArticleInfo();
        }
        private void button_DictateSetting_Click(object sender, System.EventArgs e)
        {
            m_Model.ShowWindow("DictateSetting",m_Common);
        }
        /// <summary>
        /// Stops both timers and replays the row at m_CurrentIndex through PlaySentence.
        /// </summary>
        private void dataGrid_Sentence_Click(object sender, System.EventArgs e)
        {
            m_Common.AddDebugInfo(1);
            timerInternal.Stop();
            timer_PlayList.Stop();
            m_Common.AddDebugInfo(2);
            DataView dv = m_dvT_SENTENCE;
            string T_SENTENCE_ID = dv[m_CurrentIndex]["T_SENTENCE_ID"].ToString();
            m_Common.AddDebugInfo(3);
            if(dv[m_CurrentIndex]["Result"].GetType().ToString() != "System.DBNull")
            {
                textBox_Sentence.Text = dv[m_CurrentIndex]["Result"].ToString();
            }
            else
            {
                textBox_Sentence.Clear();
            }
            m_Common.AddDebugInfo(4);
            PlaySentence(T_SENTENCE_ID,dv[m_CurrentIndex]["T_REVIEW_TASK_ID"].ToString());
            m_Common.AddDebugInfo(5);
        }
        /// <summary>
        /// Part of the replay loop. Each time the player reaches Stopped, timerInternal is armed
        /// with the user's INTERVAL_TIME in milliseconds, and its tick plays the same file again.
        /// Example: 3000 gives a three-second pause between repeats.
        /// </summary>
        private void Player_StatusChange(object sender, System.EventArgs e)
        {
            m_Common.AddDebugInfo(1);
            if(Player.playState == Microsoft.MediaPlayer.Interop.WMPPlayState.wmppsStopped)
            {
                m_Common.AddDebugInfo(2);
                int intervalTime = Convert.ToInt32(m_Common.g_dtUserInfo.Rows[0]["INTERVAL_TIME"]);
                // Timer intervals must be positive, so zero or negative values become 1 ms, an
                // almost immediate replay.
                if (intervalTime < 1)
                {
                    timerInternal.Interval = 1;
                }
                else
                {
                    timerInternal.Interval = intervalTime;
                }
                timerInternal.Start();
                m_Common.AddDebugInfo(3);
            }
        }
        /// <summary>
        /// Stops first so it fires once per stop; the next stop re-arms it through
        /// Player_StatusChange.
        /// </summary>
        private void timerInternal_Tick(object sender, System.EventArgs e)
        {
            m_Common.AddDebugInfo(1);
            timerInternal.Stop();
            m_Common.AddDebugInfo(2);
            // Re-applied so that a slider change made during the pause takes effect on the replay.
            Player.settings.rate = m_PlayRate;
            Player.Ctlcontrols.play();
            m_Common.AddDebugInfo(3);
        }
        /// <summary>
        /// 对答案和风格进行判断
        /// </summary>
        /// <returns>第一个错误单词的位置</returns>
        private int CheckResult(string result, string submit,ref int errorLength)
        {
            // Puts the expected text in label_Result and shows the help link, then compares the
            // expected and typed texts word by word after PretreatmentSentence has rewritten both.
            // The first differing word of the typed text is painted Firebrick in the input box;
            // its start is returned and its length written to errorLength. On an exception the
            // return is 0 and errorLength keeps its previous value.
            int firstErrorIndex = 0;
            try
            {
                
                // The label gets the text as passed in, before PretreatmentSentence changes it;
                // the input box below is rebuilt from the pretreated submission.
                label_Result.Text = result;
                linkLabel_Help.Visible = true;
                m_Common.PretreatmentSentence(ref result,ref submit);
                // A word is a run of ASCII letters, underscores and dollar signs, so digits,
                // apostrophes and punctuation separate words: "don't" yields "don" and "t".
                Regex r= new Regex("[a-zA-Z_$][a-zA-Z_$]*");
                Match mSubmit = r.Match(submit);
                Regex r2= new Regex("[a-zA-Z_$][a-zA-Z_$]*");
                Match mResult = r2.Match(result);
                bool firstErrorFlag = false;//循环退出标记
                while(!firstErrorFlag)
                {
                    if(mSubmit.Success && mResult.Success)
                    {
                        if(mSubmit.Value.ToLower() == mResult.Value.ToLower())
                        {
                            mSubmit = mSubmit.NextMatch();
                            mResult = mResult.NextMatch();
                        }
                        else
                        {
                            firstErrorFlag = true;
                            break;
                        }
                    }
                    if (!mSubmit.Success && !mResult.Success)
                    {
                        break;
                    }
                    if (!mSubmit.Success || !mResult.Success)
                    {
                        firstErrorFlag = true;
                        break;
                    }
                }
                // Index 0 covers a wrong first word, which is coloured while the rest stays black.
                // It also covers the case where the typed text runs out or everything matches: the
                // failed match is empty, so nothing is coloured and the whole text returns in
                // black.
                if(mSubmit.Index == 0)
                {
                    textBox_Sentence.Clear();
                    textBox_Sentence.SelectionColor = Color.Firebrick;
                    textBox_Sentence.AppendText(mSubmit.Value);
                    textBox_Sentence.SelectionColor = Color.Black;
                    textBox_Sentence.AppendText(submit.Substring(mSubmit.Length));
                    firstErrorIndex = 0;
                    errorLength = mSubmit.Length;
                }
                else
                {
                    textBox_Sentence.Clear();
                    textBox_Sentence.SelectionColor = Color.Black;
                    textBox_Sentence.AppendText(submit.Substring(0,mSubmit.Index));
                    textBox_Sentence.SelectionColor = Color.Firebrick;
                    textBox_Sentence.AppendText(mSubmit.Value);
                    textBox_Sentence.SelectionColor = Color.Black;
                    textBox_Sentence.AppendText(submit.Substring(mSubmit.Index + mSubmit.Length));
                    firstErrorIndex = mSubmit.Index;
                    errorLength = mSubmit.Length;
                }
            }
            catch(System.Exception e)
            {
                m_Common.TrackError(e);
            }
            return firstErrorIndex;

        }
        /// <summary>
        /// 绑定件的值
        /// </summary>
        private  void BindArticleInfo()
        {
            try
            {
                // Writes the task size and the one-based position: index 0 of 12 rows shows 12
                // sentences, playing number 1. Out-of-range indexes, including Count after the
                // last sentence, leave the label unchanged.
                if(m_CurrentIndex < m_dvT_SENTENCE.Count && m_CurrentIndex >= 0)
                {
                    label_ArticleInfo.Text = string.Format("当前任务共 {1} 句，现在播放第 {0} 句 ",
                        m_CurrentIndex + 1,m_dvT_SENTENCE.Count);

                }
            }
            catch(System.Exception e)
            {
                m_Common.TrackError(e);
            }
        }
        /// <summary>
        /// Handles submission, from the button or from Enter via textBox_Sentence_KeyUp. A true
        /// JudgeSentence result takes the error path: mark the mistake, show the SelectRemember
        /// dialog and act on its choice. A false result counts the answer as accepted: SetReview is
        /// sent and the index moves on. The next sentence then plays, or at the end the learner is
        /// offered new study.
        /// </summary>
        private void button_SubmitSentence_Click(object sender, System.EventArgs e)
        {
            try
            {
                int firstErrorIndex = 0;
                int errorLength = 0;//错误长度
                // Submit is ignored until the input box has raised TextChanged at least once.
                if(!m_Common.g_SubmitSentenceFlag)
                    return;
                // Clears pending edits first, so the GetChanges upload made by the remember
                // handlers carries only this submission's row.
                m_dtT_REVIEW_TASK.AcceptChanges();
                m_Common.AddDebugInfo(1);
                m_Common.AddDebugInfo(2);
                // Finds the row by the review task id stored by PlaySentence; with no match
                // nothing happens.
                DataRow dr = m_Common.SelectOneRow(m_dtT_REVIEW_TASK,"T_REVIEW_TASK_ID",m_T_REVIEW_TASK_ID);
                if(dr != null)
                {
                    m_Common.AddDebugInfo(3);

                    // The expected text comes from the row's text column. The typed text is
                    // trimmed, which also drops the line break that Enter leaves in the box.
                    string result = dr["text"].ToString();
                    string submit = textBox_Sentence.Text.Trim();
                    if(m_Common.JudgeSentence(result,submit))
                    {
                        m_Common.AddDebugInfo(4);
                        // The returned index and errorLength place the caret after the marked word
                        // at the end of this handler.
                        firstErrorIndex = CheckResult(result,submit,ref errorLength);

                        // Modal choice; its answer comes back through m_Common.g_RememberFlag.
                        SelectRemember selectRememberForm = new SelectRemember(m_Common);
                        selectRememberForm.ShowDialog();
                        selectRememberForm.Dispose();
                        // "Remember" keeps the sentence and sets its REVIEW_TIME to the system
                        // time. "Error" files a mistake report. Except for "NotRemember", the
                        // answer is marked again below.
                        if(m_Common.g_RememberFlag == "Remember")
                        {
                            this.crystalButton_Remember_Click(null,null);
                        }
                        if(m_Common.g_RememberFlag =="NotRemember")
                        {
                            // The next sentence is loaded (or the window left): the answer just judged is done with.
                            this.crystalButton_NotRemember_Click(null,null);
                            return;
                        }
                        if(m_Common.g_RememberFlag == "Error")
                        {
                           this.crystalButton_MistakeReport_Click(null,null);
                        }
                        // CheckResult rebuilt the box from the pretreated text. Line breaks are
                        // removed before the second marking so it compares a single line.
                        textBox_Sentence.Text = textBox_Sentence.Text.Replace("\n","");
                        textBox_Sentence.Text = textBox_Sentence.Text.Replace("\r","");
                        CheckResult(result,textBox_Sentence.Text,ref errorLength);

                    }
                    else
                    {
                        m_Common.AddDebugInfo(12);
                        // Accepted path. The SetReview parameters are set just before the request,
                        // as the shared parameter store requires.
                        m_Common.ClearParam();
                        m_Common.SetParam("USER_ID",m_Common.USER_INFO_ID.ToString());
                        m_Common.SetParam("T_REVIEW_TASK_ID",m_T_REVIEW_TASK_ID);
                        ThreadRequestService service = new ThreadRequestService(m_Common);
                        service.StartRequestWorkFlow("SetReview",null,m_Common.doc);
                        m_dtT_REVIEW_TASK.AcceptChanges();
                        m_Common.AddDebugInfo(13);
                        m_CurrentIndex = m_CurrentIndex + 1;
                        m_Common.AddDebugInfo(14);
                        // Past the last row, everything stops, the answer is copied to the
                        // clipboard and the learner may move to study mode. m_CurrentIndex stays
                        // equal to Count.
                        if(m_CurrentIndex >= m_dvT_SENTENCE.Count)
                        {
                            m_Common.AddDebugInfo(15);
                            timer_PlayList.Stop();
                            timerInternal.Stop();
                            Player.Ctlcontrols.stop();
                            m_Common.AddDebugInfo(16);
                            // With false as the second argument, the copied text is not kept on
                            // the clipboard after the application exits.
                            Clipboard.SetDataObject(textBox_Sentence.Text,false);
                            DialogResult dr2 = MessageBox.Show(this,"当前复习任务已经完成，您是否要学习新的内容？","SubmiteArticle",MessageBoxButtons.YesNo);
                            if(dr2 == DialogResult.Yes)
                            {
                                m_StudyModelFlag = true;
                                button_SubmitArticle_Click(null,null);
                                return;
                            }
                            return;
                        }
                        else
                        {
                            m_Common.AddDebugInfo(17);
                            Clipboard.SetDataObject(textBox_Sentence.Text,false);
                            PlayNextSentence();
                            m_Common.AddDebugInfo(18);
                        }
                    }
                    // The caret goes just after the marked word. On the accepted path both values
                    // are still 0, so it goes to the start.
                    textBox_Sentence.Select(firstErrorIndex + errorLength,0);
                }
            }
            catch(System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }
        /// <summary>
        /// Clears the answer display and the input, then plays the row at m_CurrentIndex. Index 0
        /// plays nothing, a case the submit path never reaches because it increments first.
        /// </summary>
        private void PlayNextSentence()
        {
            
            try
            {
                if (label_Result.Text.Trim().Length > 0)
                {
                    label_Result.Text = "";
                    linkLabel_Help.Visible = false;
                }
                textBox_Sentence.Text = "";
                m_Common.AddDebugInfo(1);
                DataRow dr = m_Common.SelectOneRow(m_dtT_REVIEW_TASK,"T_SENTENCE_ID = " + m_T_SENTENCE_ID);
                m_Common.AddDebugInfo(2);
                // Restarts the per-sentence timestamp.
                m_BeginTime = System.DateTime.Now;
                m_Common.AddDebugInfo(3);
                if(m_CurrentIndex != 0)
                {
                    m_Common.AddDebugInfo(4);
                    DataView dv = m_dvT_SENTENCE;
                    string T_SENTENCE_ID = dv[m_CurrentIndex]["T_SENTENCE_ID"].ToString();
                    PlaySentence(T_SENTENCE_ID,dv[m_CurrentIndex]["T_REVIEW_TASK_ID"].ToString());
                    m_Common.AddDebugInfo(5);
                }
                m_Common.AddDebugInfo(6);
            }
            catch(System.Exception e)
            {
                m_Common.TrackError(e);
            }
        }
        /// <summary>
        /// While sentences remain, asks for confirmation. It then hides the form, unloads and stops
        /// the player, calls DeleteAudoFile and exits the application. The catch also exits, so a
        /// failure during cleanup still ends the program; if the view was never built, the failed
        /// access lands there too and exits without asking.
        /// </summary>
        private void button_Quit_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (m_CurrentIndex < m_dvT_SENTENCE.Count)
                {
                    DialogResult dResult = MessageBox.Show(this,"您还未完成当前的复习任务，您确定要退出吗？","复习确认",MessageBoxButtons.YesNo);
                    if(dResult == DialogResult.No)
                    {
                        return;
                    }
                }
                m_Common.AddDebugInfo(1);
                this.Visible = false;
                // The URL is emptied and playback stopped before the cached files are handed to
                // DeleteAudoFile.
                Player.URL = "";
                Player.Ctlcontrols.stop();
                m_Common.AddDebugInfo(2);
                m_Common.DeleteAudoFile();
                Application.Exit();
            }
            catch
            {
                Application.Exit();
            }
        }
        /// <summary>
        /// Stops timer_TrackBar while the mouse is pressed on a track bar.
        /// </summary>
        private void trackBar_Play_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            timer_TrackBar.Stop();
        }

        private void button_Pause_Click(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Advances one row only while the player is idle (stopped, or in the undefined state); at
        /// the last row the timer stops itself. No interval is set in InitializeComponent, so it
        /// ticks at the Windows Forms default of 100 ms.
        /// </summary>
        private void timer_PlayList_Tick(object sender, System.EventArgs e)
        {
            m_Common.AddDebugInfo(1);
            if(Player.playState == Microsoft.MediaPlayer.Interop.WMPPlayState.wmppsStopped
                || Player.playState == Microsoft.MediaPlayer.Interop.WMPPlayState.wmppsUndefined)
            {
                DataView dv = m_dvT_SENTENCE;
                if(m_CurrentIndex < dv.Count -1)
                {
                    m_CurrentIndex = m_CurrentIndex + 1;
                    PlayCurrentSentence();
                }
                else
                {
                    timer_PlayList.Stop();
                }
            }
            m_Common.AddDebugInfo(2);
        }
        private void button_Help_Click(object sender, System.EventArgs e)
        {
            m_Common.LoadIE();
        }

        /// <summary>
        /// Wired to the form's Closed event, so audio stops when the form goes away.
        /// </summary>
        private void Dictate_Closed(object sender, System.EventArgs e)
        {
            Player.URL = "";
            Player.Ctlcontrols.stop();
        }

        /// <summary>
        /// The page name is set on the model before the Navigation window is shown; this form is
        /// then hidden, not closed.
        /// </summary>
        private void button_Admin_Click(object sender, System.EventArgs e)
        {
            m_Model.g_PageName = "Audo/T_SYSTEM_CONFIGEdit";
            m_Model.ShowWindow("Navigation",m_Common);
            this.Hide();
        }

        /// <summary>
        /// Leaves review for new study. Unless study mode was already chosen, an unfinished task
        /// needs confirmation and sends a silent message, and then a completion message with the
        /// task count goes out. SubmitReview is sent in the background, the Dictate window opens
        /// and this form is disposed.
        /// </summary>
        private void button_SubmitArticle_Click(object sender, System.EventArgs e)
        {
            try
            {
                if(!m_StudyModelFlag)
                {
                    if (m_CurrentIndex < m_dvT_SENTENCE.Count)
                    {
                        if (MessageBox.Show("您还未完成今天的复习任务，如现在学习新内容，将使您的学习效果降低！您确定进入学习模式吗？", "复习提示", MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            return;
                        }
                        m_Common.SendMessage("静默消息：学员未完成复习，就强行结束了复习任务。",m_Common.USER_INFO_ID.ToString(),m_Common.userCode);
                    }
                    // The count is every loaded task row, not the number the learner completed.
                    string sendMessage = string.Format("静默消息：学员完成了听写任务！当前听写任务共有{0}句",m_dtT_REVIEW_TASK.Rows.Count); 
                    m_Common.SendMessage(sendMessage, m_Common.USER_INFO_ID.ToString(),m_Common.userCode);
                }
                m_Common.ClearParam();
                m_Common.SetParam("USER_ID",m_Common.USER_INFO_ID.ToString());
                ThreadRequestService service = new ThreadRequestService(m_Common);
                service.StartRequestWorkFlow("SubmitReview",null,m_Common.doc);
                m_Model.ShowWindow("Dictate",m_Common);

                this.Dispose();
            }
            catch(System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox1_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Play-list entry point, forwarding to button_PlayList_Click.
        /// </summary>
        private void crystalButton_PlayList_Click(object sender, System.EventArgs e)
        {
            button_PlayList_Click(null,null);
        }

        private void crystalButton_DictateSetting_Click(object sender, System.EventArgs e)
        {
            button_DictateSetting_Click(null,null);
        }

        private void crystalButton_SubmitReinforce_Click(object sender, System.EventArgs e)
        {
        }

        private void crystalButton_back_Click(object sender, System.EventArgs e)
        {
        }

        private void crystalButton_Help_Click(object sender, System.EventArgs e)
        {
            button_Help_Click(null,null);
        }

        /// <summary>
        /// Minimises the borderless form.
        /// </summary>
        private void pictureBox2_Click(object sender, System.EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Closing goes through the same confirmation and cleanup as quitting.
        /// </summary>
        private void pictureBox_Close_Click(object sender, System.EventArgs e)
        {
            button_Quit_Click(null,null);
        }

        private void dataGrid_Sentence_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            dataGrid_Sentence_Click(null,null);
        }
        /// <summary>
        /// Drags the borderless form. While the left button is held, the form moves so the point
        /// that was pressed stays under the cursor. Example: pressed at client (30, 10) with the
        /// cursor now at screen (500, 300), the form goes to (470, 290).
        /// </summary>
        private void Review_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Left)
            {
                Point ptMouse;

                ptMouse = Control.MousePosition;
                ptMouse.Offset(this.mouse_offset.X,this.mouse_offset.Y);
                this.Location = ptMouse; // set the formLocation;

            }
        }

        private void Review_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The negated press position becomes the offset Review_MouseMove adds to the cursor.
            this.mouse_offset = new Point(- e.X,- e.Y);
        }

        private void timer_DownLoadSpeedControl_Tick(object sender, System.EventArgs e)
        {
            // Runs one more download step through LoadOneSentence.
            LoadOneSentence();
        }

        private void trackBar_volume_Scroll(object sender, System.EventArgs e)
        {
            // Volume is 0–100, the range InitializeComponent gives the slider.
            Player.settings.volume = trackBar_volume.Value;
        }

        private void trackBar_volume_MouseLeave(object sender, System.EventArgs e)
        {
            // The slider hides as soon as the mouse leaves it; pictureBox_voice_Click shows it
            // again.
            trackBar_volume.Visible = false;
        }

        private void button_SubmitSentence_Click_1(object sender, System.EventArgs e)
        {
            button_SubmitSentence_Click(null,null);            
        }

        /// <summary>
        /// Handles the "Remember" choice. It sets REVIEW_TIME of the row at m_CurrentIndex to
        /// GetSystemDateStr and OFFSET_TIME to 1, sends the table's pending changes with
        /// UpdateMultiTable in the background, and accepts them locally.
        /// </summary>
        private void crystalButton_Remember_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_Common.AddDebugInfo(5);
                DataView dv = m_dvT_SENTENCE;
                string T_REVIEW_TASK_ID = dv[m_CurrentIndex]["T_REVIEW_TASK_ID"].ToString();
                DataRow dr = m_Common.SelectOneRow(m_dtT_REVIEW_TASK,"T_REVIEW_TASK_ID = " + T_REVIEW_TASK_ID);
                m_Common.AddDebugInfo(6);
                if(dr != null)
                {
                    dr["REVIEW_TIME"] = m_Common.GetSystemDateStr();
                    dr["OFFSET_TIME"] = 1;
                }
                m_Common.AddDebugInfo(7);
                ThreadRequestService service = new ThreadRequestService(m_Common);
                // GetChanges returns a copy, so the AcceptChanges on the next line does not empty
                // what was handed to the request.
                service.StartRequestServiceInt("UpdateMultiTable",m_dtT_REVIEW_TASK.DataSet.GetChanges(),m_Common.doc);
                m_dtT_REVIEW_TASK.AcceptChanges();
                m_Common.AddDebugInfo(8);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        /// <summary>
        /// Handles the "NotRemember" choice. It sets REVIEW_TIME to 90 days from now and
        /// OFFSET_TIME to 45, uploads the changes like the Remember handler, then moves on through
        /// pictureBox_Next_Click.
        /// </summary>
        private void crystalButton_NotRemember_Click(object sender, System.EventArgs e)
        {

            try
            {
                m_Common.AddDebugInfo(5);
                DataView dv = m_dvT_SENTENCE;
                string T_REVIEW_TASK_ID = dv[m_CurrentIndex]["T_REVIEW_TASK_ID"].ToString();
                DataRow dr = m_Common.SelectOneRow(m_dtT_REVIEW_TASK,"T_REVIEW_TASK_ID = " + T_REVIEW_TASK_ID);
                m_Common.AddDebugInfo(6);
                if(dr != null)
                {
                    // Written in the same text format that the load filter compares against.
                    dr["REVIEW_TIME"] = DateTime.Now.AddDays(90).ToString("yyyy-MM-dd HH:mm:ss");
                    dr["OFFSET_TIME"] = 45;
                }
                m_Common.AddDebugInfo(7);
                ThreadRequestService service = new ThreadRequestService(m_Common);
                service.StartRequestServiceInt("UpdateMultiTable",m_dtT_REVIEW_TASK.DataSet.GetChanges(),m_Common.doc);
                m_dtT_REVIEW_TASK.AcceptChanges();
                m_Common.AddDebugInfo(8);
                
                pictureBox_Next_Click(null,null);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        /// <summary>
        /// Files the shown answer as a mistake report for the current sentence, and runs only after
        /// CheckResult has filled label_Result. An existing T_CORRECT_SENTENCE row gets the
        /// expected text, the input box text and the time; otherwise a new row with a fresh key and
        /// CORRECT_FLAG 0 is added. The upload is synchronous, and a positive result thanks the
        /// user.
        /// </summary>
        private void crystalButton_MistakeReport_Click(object sender, System.EventArgs e)
        {
            try
            {
                if(label_Result.Text.Trim().Length > 0)
                {
                    DataTable dt = m_Common.GetDataTable("T_CORRECT_SENTENCE",string.Format("T_SENTENCE_ID = {0}",m_T_SENTENCE_ID));
                    if(dt != null && dt.Rows.Count > 0)
                    {
                        dt.Rows[0]["TEXT"] = label_Result.Text;
                        dt.Rows[0]["RIGHT_TEXT"] = textBox_Sentence.Text;
                        dt.Rows[0]["UPDATE_TIME"] = m_Common.GetSystemDateStr();
                        // A flag of 0 stays 0; any other flag becomes 2.
                        if(dt.Rows[0]["CORRECT_FLAG"].ToString() == "0")
                        {
                            dt.Rows[0]["CORRECT_FLAG"] = 0;
                        }
                        else
                        {
                            dt.Rows[0]["CORRECT_FLAG"] = 2;
                        }
                        
                    }
                    else
                    {
                        DataRow dr = dt.NewRow();
                        // The new key comes from GetPremaryKey for this table, with argument 1.
                        int premaryKey = m_Common.GetPremaryKey("T_CORRECT_SENTENCE",1);
                        dr["T_CORRECT_SENTENCE_ID"] = premaryKey;
                        dr["T_SENTENCE_ID"] = m_T_SENTENCE_ID;
                        dr["TEXT"] = label_Result.Text;
                        dr["RIGHT_TEXT"] = textBox_Sentence.Text;
                        dr["UPDATE_TIME"] = m_Common.GetSystemDateStr();
                        dr["CORRECT_FLAG"] = 0;
                        dt.Rows.Add(dr);
                    }
                    int ret = m_Common.RequestServiceInt("UpdateMultiTable",dt.DataSet.GetChanges(),m_Common.doc);
                    if(ret > 0)
                    {
                        MessageBox.Show("对于您对答案的质疑我们尽快给予确认!谢谢!");
                    }
                }
            }
            catch(System.Exception ex)
            {
                m_Common.TrackError(ex);
            }


        }

        private void crystalButton_Correct_Click(object sender, System.EventArgs e)
        {
        }

        private void crystalButton_Help_Click_1(object sender, System.EventArgs e)
        {
            try
            {
                // Opens the help page through LoadIE; failures are only logged.
                m_Common.LoadIE();
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void trackBar_SpeedControl_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                this.trackBar_SpeedControl.Visible = false;
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void trackBar_SpeedControl_Scroll(object sender, System.EventArgs e)
        {
            try
            {
                // Slider values 5–15 map to rates 0.5–1.5, so 12 gives 1.2. The rate is applied to
                // the player at once and kept for later plays.
                m_PlayRate = trackBar_SpeedControl.Value/10.0;
                this.Player.settings.rate = m_PlayRate;
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_QuickStart_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The quick-start picture opens the same help page as the help button.
                crystalButton_Help_Click_1(null,null);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_QuickStart_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                // Hover images come from three folders under Source\Image beside the executable:
                // Original on leave, MouseMove on enter, Click on press. Every toolbar picture
                // below follows this pattern; a missing file is reported to TrackError and the old
                // image stays.
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Original\\QuickStart.gif";
                this.pictureBox_QuickStart.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_QuickStart_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // A press shows the Click image; the next leave restores the Original one, so a
                // press without a later leave keeps the pressed look.
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Click\\QuickStart.gif";
                this.pictureBox_QuickStart.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_QuickStart_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\MouseMove\\QuickStart.gif";
                this.pictureBox_QuickStart.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBoxTest_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                // Same three-state images for the test picture, named Test.gif in each folder.
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\MouseMove\\Test.gif";
                this.pictureBoxTest.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBoxTest_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Original\\Test.gif";
                this.pictureBoxTest.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBoxTest_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Click\\Test.gif";
                this.pictureBoxTest.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Review_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                // Review picture images are named Review.gif.
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Original\\Review.gif";
                this.pictureBox_Review.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Review_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\MouseMove\\Review.gif";
                this.pictureBox_Review.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Review_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Click\\Review.gif";
                this.pictureBox_Review.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Study_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                // Study picture images are named Study.gif.
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Original\\Study.gif";
                this.pictureBox_Study.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Study_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\MouseMove\\Study.gif";
                this.pictureBox_Study.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Study_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Click\\Study.gif";
                this.pictureBox_Study.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Quit_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                // Quit picture images are named Quit.gif.
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Original\\Quit.gif";
                this.pictureBox_Quit.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Quit_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\MouseMove\\Quit.gif";
                this.pictureBox_Quit.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Quit_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Click\\Quit.gif";
                this.pictureBox_Quit.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBoxTest_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Sets the test class to "B" on the model, opens the Test window and disposes this
                // form.
                m_Model.SetTestClass("B");
                m_Model.ShowWindow("Test",m_Common);
                this.Dispose();
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Study_Click(object sender, System.EventArgs e)
        {
            // Only learners with TOTALE_STUDY_TIME above 30 may leave review for study; a value of
            // exactly 30 still gets the message.
            int totaleLearnTime = m_Common.ConvertToInt(m_Common.g_dtUserInfo.Rows[0]["TOTALE_STUDY_TIME"]);
            if (totaleLearnTime > 30)
            {
                button_SubmitArticle_Click(null, null);
            }
            else
            {
                MessageBox.Show("您好！您目前还是本系统新用户，请完成复习任务，以便取得最佳学习效果！");
            }
        }

        private void pictureBox_Quit_Click(object sender, System.EventArgs e)
        {
            // The exit message is sent before button_Quit_Click, so it goes out even if the
            // learner then cancels the confirmation.
            m_Common.SendMessage(string.Format("静默消息：{0}已退出系统" ,m_Common.userCode),m_Common.USER_INFO_ID.ToString(),m_Common.userCode);
            button_Quit_Click(null,null);
        }

        private void pictureBox_Correct_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Everything that could replay the sentence is stopped before the correction
                // window opens.
                timer_PlayList.Stop();
                timerInternal.Stop();
                Player.Ctlcontrols.stop();
                m_Model.ShowWindow("CorrectMaterial",m_Common);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Review_Click(object sender, System.EventArgs e)
        {
            // Informational only, because this form is already the review mode.
            System.Windows.Forms.MessageBox.Show("当前即在复习模式！");
        }

        private void pictureBox_Play_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                // Play button images are named Play.gif in each of the three folders.
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\MouseMove\\Play.gif";
                this.pictureBox_Play.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Play_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Click\\Play.gif";
                this.pictureBox_Play.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Play_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Original\\Play.gif";
                this.pictureBox_Play.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Pause_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                // Pause button images are named Pause.gif.
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Original\\Pause.gif";
                this.pictureBox_Pause.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Pause_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\MouseMove\\Pause.gif";
                this.pictureBox_Pause.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Pause_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Click\\Pause.gif";
                this.pictureBox_Pause.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Previous_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                // Previous button images are named Previous.gif.
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Original\\Previous.gif";
                this.pictureBox_Previous.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Previous_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\MouseMove\\Previous.gif";
                this.pictureBox_Previous.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Previous_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Click\\Previous.gif";
                this.pictureBox_Previous.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Next_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // Next button images are named Next.gif.
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Click\\Next.gif";
                this.pictureBox_Next.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Next_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\MouseMove\\Next.gif";
                this.pictureBox_Next.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Next_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Original\\Next.gif";
                this.pictureBox_Next.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_voice_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // Volume button images are named Voice.gif.
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Click\\Voice.gif";
                this.pictureBox_voice.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_voice_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\MouseMove\\Voice.gif";
                this.pictureBox_voice.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_voice_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Original\\Voice.gif";
                this.pictureBox_voice.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Speed_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                // Speed button images are named Speed.gif.
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Original\\Speed.gif";
                this.pictureBox_Speed.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Speed_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\MouseMove\\Speed.gif";
                this.pictureBox_Speed.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Speed_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Click\\Speed.gif";
                this.pictureBox_Speed.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Play_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Stops play-list mode and arms timerInternal with its current interval, which is
                // 2000 ms until Player_StatusChange first changes it. It then plays at m_PlayRate
                // and sends AskService.
                this.timer_PlayList.Stop();
                this.timerInternal.Start();
                this.Player.settings.rate = m_PlayRate;
                this.Player.Ctlcontrols.play();
                AskService();

            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Pause_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Stops both timers so no replay follows, then pauses. It re-arms the one-time
                // AskService in textBox_Sentence_TextChanged through m_initionalFlag and runs
                // CheckVer again synchronously.
                timer_PlayList.Stop();
                timerInternal.Stop();
                Player.Ctlcontrols.pause();
                m_initionalFlag = true;
                m_Common.ClearParam();
                m_Common.SetParam("T_USER_ID",m_Common.USER_INFO_ID.ToString());
                object O_OBJECT = m_Common.RequestWorkFlow("CheckVer",null,m_Common.doc);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Previous_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Steps back one row. At row 0 the index goes to -1 and is restored to 0, so
                // nothing plays. AskService is sent either way.
                m_CurrentIndex--;
                if(m_CurrentIndex >= 0)
                {
                    PlaySentence(m_dvT_SENTENCE[m_CurrentIndex]["T_SENTENCE_ID"].ToString(),m_dvT_SENTENCE[m_CurrentIndex]["T_REVIEW_TASK_ID"].ToString());
                }
                else
                {
                    m_CurrentIndex++;
                }
                AskService();
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Next_Click(object sender, System.EventArgs e)
        {
            try
            {
                
                // AskService is sent first, then the index moves on. If the new index is in range,
                // that row plays; past the end, playback stops and the learner is offered new
                // study, leaving m_CurrentIndex equal to Count.
                AskService();
                m_CurrentIndex++;
                if(m_dvT_SENTENCE.Count > m_CurrentIndex)
                {
                    PlaySentence(m_dvT_SENTENCE[m_CurrentIndex]["T_SENTENCE_ID"].ToString(),m_dvT_SENTENCE[m_CurrentIndex]["T_REVIEW_TASK_ID"].ToString());
                }
                else
                {
                    timer_PlayList.Stop();
                    timerInternal.Stop();
                    Player.Ctlcontrols.stop();
                    m_Common.AddDebugInfo(16);
                    DialogResult dr = MessageBox.Show(this,"想要学习新知识吗？","本次复习任务结束",MessageBoxButtons.YesNo);
                    m_Common.AddDebugInfo(17);
                    if(dr == DialogResult.Yes)
                    {
                        button_SubmitArticle_Click(null,null);
                        return;
                    }
                    return;
                }
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }
        /// <summary>
        /// Background AskService request for this user, sent by play, previous and next, and once
        /// after load or pause.
        /// </summary>
        private void AskService()
        {
            try
            {
                ThreadRequestService threadRequestService = new ThreadRequestService(m_Common);
                m_Common.ClearParam();
                m_Common.SetParam("T_USER_ID",m_Common.USER_INFO_ID.ToString());
                threadRequestService.StartRequestWorkFlow("AskService",null,m_Common.doc);
            }
            catch(System.Exception e)
            {
                m_Common.TrackError(e);
            }
        }
        private void pictureBox_voice_Click(object sender, System.EventArgs e)
        {
            this.trackBar_volume.Visible = true;
            // The slider value is taken from the player, so it opens at the current volume.
            this.trackBar_volume.Value = this.Player.settings.volume;
        }

        private void pictureBox_Speed_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.trackBar_SpeedControl.Visible = true;
                // Shows the speed slider at m_PlayRate × 10, rounded by Convert.ToInt32, so a rate
                // of 1.2 gives 12. m_PlayRate only takes the value 1 or values from the slider, so
                // this stays within 5–15.
                this.trackBar_SpeedControl.Value = System.Convert.ToInt32(m_PlayRate*10);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void textBox_Sentence_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Any text change, including the ones PlaySentence and CheckResult make, enables
                // submit.
                m_Common.g_SubmitSentenceFlag = true;
                if(m_initionalFlag)
                {
                    ThreadRequestService threadRequestService = new ThreadRequestService(m_Common);
                    m_Common.ClearParam();
                    m_Common.SetParam("T_USER_ID",m_Common.USER_INFO_ID.ToString());
                    threadRequestService.StartRequestWorkFlow("AskService",null,m_Common.doc);
                    m_initionalFlag = false;
                }
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Tool_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Opens the tool menu 38 pixels below the tool picture's top-left corner.
                Point point = new Point(0,38);
                contextMenuStrip_Tool.Show(this.pictureBox_Tool,point);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Tool_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Click\\Tool.gif";
                // Tool picture images are named Tool.gif.
                this.pictureBox_Tool.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Tool_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\MouseMove\\Tool.gif";
                this.pictureBox_Tool.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void pictureBox_Tool_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                string Path = Application.StartupPath;
                Path += "\\Source\\Image\\Original\\Tool.gif";
                this.pictureBox_Tool.Image = Image.FromFile(Path);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }
        //更改个人注册信息
        private void ToolStripMenuItem_UpdateRegister_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Opens the registration form in "Modify" mode without blocking; this form stays
                // usable.
                StudentInformation s = new StudentInformation(m_Common,m_Model,"Modify");
                s.Show();
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }
        //本地修改密码
        private void ToolStripMenuItem_UpdatePassword_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The password form also opens without blocking.
                ChangePassword up = new ChangePassword(m_Common);
                up.Show();
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void Recharge_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The recharge form opens without blocking.
                Rechange re = new Rechange(m_Common, m_Model);
                re.Show();
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }
        //VER有效期
        private void BindVER()
        {
            // Shows account validity from the user's T_TEST4 row. CLASS "0" shows the VER2 date;
            // any other class shows VER as a number. A null value leaves the label empty.
            try
            {

                DataTable dt = m_Common.GetDataTable("T_TEST4", "T_USER_ID = " + m_Common.USER_INFO_ID.ToString());
                if (dt != null && dt.Rows.Count > 0)
                {
                    string _class = dt.Rows[0]["CLASS"].ToString();
                    if (_class == "0")//学生
                    {
                        if (dt.Rows[0]["VER2"].GetType() != typeof(System.DBNull))
                        {
                            label_VER.Text = "账号有效期到：" + Convert.ToDateTime(dt.Rows[0]["VER2"]).ToShortDateString();
                        }
                    }
                    else
                    {
                        if (dt.Rows[0]["VER"].GetType() != typeof(System.DBNull))
                        {
                            label_VER.Text = "账号剩余时间为：" + Convert.ToDecimal(dt.Rows[0]["VER"]).ToString();
                        }
                    }
                }
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        /// <summary>
        /// When no message form is open, shows an AlertRecharge dialog, then resets the new-message
        /// count, the link text and the flash picture. The dialog title depends on whether the link
        /// still reads zero new messages. label_ServiceOnLine and pictureBox_MessageFlash also call
        /// here with null arguments, which this handler does not use.
        /// </summary>
        private void linkLabel_Service_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (!m_Model.g_MessageFormFlag)
                {
                    m_Common.g_NewMessageCount = 0;
                    if (linkLabel_Service.Text.IndexOf("您有0条新的短消息") != -1)
                    {
                        AlertRecharge ar = new AlertRecharge(m_Common, m_Model, "系统消息：该用户目前在复习过程中。", "", true);
                        ar.ShowInTaskbar = false;
                        ar.ShowDialog();
                    }
                    else
                    {
                        AlertRecharge ar = new AlertRecharge(m_Common, m_Model, "静默消息：该用户目前在复习过程中。", "", true);
                        ar.ShowInTaskbar = false;
                        ar.ShowDialog();
                    }
                    string strDisplay = string.Format("在线客服：您有{0}条新的短消息！", 0);
                    pictureBox_MessageFlash.Visible = false;
                    linkLabel_Service.Text = strDisplay;
                }
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void timer_Message_Tick(object sender, System.EventArgs e)
        {
            try
            {
                // Every six seconds, sends the same GetMessageNumber request as Review_Load on
                // m_ThreadRequestServiceMessage; results go to BindMessage.
                m_Common.ClearParam();
                m_Common.SetParam("USER_INFO_ID",m_Common.USER_INFO_ID.ToString());
                m_ThreadRequestServiceMessage.StartRequestWorkFlowEvent("GetMessageNumber",null,m_Common.doc);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }
        /// <summary>
        /// Adds a positive count to g_NewMessageCount and, when no message form is open, shows a
        /// MessageWindow. The link and the flash reflect the running total: starting from 0, a
        /// result of 2 shows 2 and turns the flash on. A result of zero leaves the total as it was.
        /// </summary>
        private void BindMessage(string oRet, object sender)
        {
            try
            {
                int iNewMessageNumeber = m_Common.ConvertToInt(oRet);
                if(iNewMessageNumeber > 0)
                {
                    if(!m_Model.g_MessageFormFlag)
                    {
                        m_Common.g_NewMessageCount += iNewMessageNumeber;
                        MessageWindow message = new MessageWindow(m_Common,m_Model);
                        message.ShowInTaskbar = false;
                        // Reading Handle creates the window; ShowWindow with SW_SHOWNOACTIVATE
                        // then shows it without taking focus from the input box.
                        ShowWindow(message.Handle,SW_SHOWNOACTIVATE);
                    }
                }
                string strDisplay = string.Format("在线客服：您有{0}条新的短消息！", m_Common.g_NewMessageCount);
                linkLabel_Service.Text = strDisplay;
                if(m_Common.g_NewMessageCount > 0)
                {
                    pictureBox_MessageFlash.Visible = true;
                }
                else
                {
                    pictureBox_MessageFlash.Visible = false;
                }
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void textBox_Sentence_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter submits: focus moves to the submit button and PerformClick raises its Click,
            // which reaches button_SubmitSentence_Click.
            if(e.KeyCode == Keys.Return)
            {
                button_SubmitSentence.Focus();
                button_SubmitSentence.PerformClick();
            }
        }

        /// <summary>
        /// Opens forum help for the current sentence. An existing T_POST row supplies the address
        /// directly. Otherwise a silent message is sent, a new post built from the expected text is
        /// submitted, and the returned path is opened. Either way Judge2 is then sent with the
        /// sentence id, the text, the address and the user id.
        /// </summary>
        private void linkLabel_Help_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                DataTable dt = m_Common.GetDataTable("T_POST",string.Format("T_SENTENCE_ID = {0}",m_T_SENTENCE_ID));
                string URL = "";
                if(dt!= null && dt.Rows.Count > 0)
                {
                    URL = dt.Rows[0]["URL"].ToString();
                    URL = m_Common.g_Url + URL;
                    m_Common.OpenIEWindow(URL);
                }
                else
                {
                    m_Common.SendMessage("静默消息：★★★★★我向论坛发出了一条求助贴子，请帮我解答一下好吗？",m_Common.USER_INFO_ID.ToString(),m_Common.userCode);
                    RequestWebPage r = new RequestWebPage(m_Common);
                    // The post body is XML with UserCode, Password (the Md5 of the stored
                    // password), Title and Content, each wrapped in CDATA so the text needs no
                    // escaping.
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml("<?xml version=\"1.0\"?><User></User>");
                    XmlNode xmlNodeUserCode = doc.CreateElement("UserCode","");
                    xmlNodeUserCode.AppendChild(doc.CreateCDataSection(m_Common.userCode));
                    doc.DocumentElement.AppendChild(xmlNodeUserCode);
                    XmlNode xmlNodePassword = doc.CreateElement("Password","");
                    xmlNodePassword.AppendChild(doc.CreateCDataSection(m_Common.Md5(m_Common.g_Password)));
                    doc.DocumentElement.AppendChild(xmlNodePassword);
                    XmlNode xmlNodeTitle = doc.CreateElement("Title","");
                    xmlNodeTitle.AppendChild(doc.CreateCDataSection(label_Result.Text.Trim()));
                    doc.DocumentElement.AppendChild(xmlNodeTitle);
                    XmlNode xmlNodeContent = doc.CreateElement("Content","");
                    xmlNodeContent.AppendChild(doc.CreateCDataSection(label_Result.Text.Trim() + "\r\n\r\n请高手帮忙分析一下这个句子！"));
                    doc.DocumentElement.AppendChild(xmlNodeContent);
                    string poststr = m_Common.FromXmlDocumentToString(doc);

                    // Posted to the forum under g_Url; the return value is used as a path relative
                    // to g_Url.
                    string strUrl = r.PostToURL(m_Common.g_Url+"/bbs/Default.aspx?g=newlogin&f=24", "", "", "", m_Common.g_Url, poststr);
                    // The learner's code and password stay out of the address the browser keeps.
                    URL = strUrl;
                    m_Common.OpenIEWindow(m_Common.g_Url + URL);
                }
                m_Common.ClearParam();
                m_Common.SetParam("T_SENTENCE_ID",m_T_SENTENCE_ID);
                m_Common.SetParam("SENTENCE_TEXT",label_Result.Text);
                m_Common.SetParam("URL",URL);
                m_Common.SetParam("T_USER_ID",m_Common.USER_INFO_ID.ToString());                
                ThreadRequestService service = new ThreadRequestService(m_Common);
                service.StartRequestWorkFlow("Judge2",null,m_Common.doc);
            }
            catch(System.Exception exception)
            {
                m_Common.TrackError(exception);
            }
        }

        private void button1_Click_1(object sender, System.EventArgs e)
        {
            // The hidden button writes the sentence list through WriteDownSentenceList.
            m_Common.WriteDownSentenceList();
        }

        private void linkLabel_Help_VisibleChanged(object sender, System.EventArgs e)
        {
            // Flashing runs while the help link is visible: CheckResult shows the link, and
            // PlaySentence and PlayNextSentence hide it.
            if (linkLabel_Help.Visible)
            {
                timer_ForHelp.Start();
            }
            else
            {
                timer_ForHelp.Stop();
            }
        }

        private void timer_ForHelp_Tick(object sender, System.EventArgs e)
        {
            // Toggles between Transparent and Yellow on each 500 ms tick, a one-second blink
            // cycle; any other colour is left alone.
            if (linkLabel_Help.BackColor == System.Drawing.Color.Transparent)
            {
                linkLabel_Help.BackColor = System.Drawing.Color.Yellow;
            }
            else if (linkLabel_Help.BackColor == System.Drawing.Color.Yellow)
            {
                linkLabel_Help.BackColor = System.Drawing.Color.Transparent;
            }
        }

        private void label_ServiceOnLine_Click(object sender, System.EventArgs e)
        {
          // The service label opens the same message dialog as the service link.
          linkLabel_Service_LinkClicked(null,null); 
        }

        private void pictureBox_MessageFlash_Click(object sender, System.EventArgs e)
        {
          linkLabel_Service_LinkClicked(null, null); 
        }
	}
}
