/*
 * Runs a listening placement test that moves a learner's level up or down until they accept one.
 * Test_Load fetches the authentication value, asks the SetTestTask workflow for a passage at
 * m_DegreeIndex, creates a TaskManage downloader and calls LoadOneSentence. LoadOneSentence
 * fetches audio files for up to the first five sentences, one at a time, and each StatusChanged
 * event from the downloader calls it again. Once the first file exists, it starts playback and
 * timer_PlayList, which steps through the files marked ready in m_SentenceFlag. When nothing more
 * is ready, the learner rates the passage as easy, fit or difficult. Easy and difficult change
 * m_DegreeIndex by m_Step and load a new passage. Fit submits the level and opens the dictation
 * window.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using Microsoft.MediaPlayer.Interop;
using System.Collections.Generic;
namespace ZalleVex
{
	/// <summary>
	/// 水平测试窗体。
	/// </summary>
	public class Test : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the negated mouse position captured in Test_MouseDown. Test_MouseMove adds it to
        /// the screen cursor position so that the borderless form follows a left-button drag.
        /// </summary>
        private System.Drawing.Point mouse_offset;//form中用

        /// <summary>
        /// Created once in the constructor. Each play clears it and appends exactly one item, so it
        /// never holds more than one sentence. If creation fails, it stays null.
        /// </summary>
        private Microsoft.MediaPlayer.Interop.IWMPPlaylist Playlist = null;
        /// <summary>
        /// Sentence rows of the current passage. Load_dt_T_SENTENCE rebuilds it after each level
        /// change and leaves it null when no passage is found.
        /// </summary>
        private DataTable m_dtT_SENTENCE = null;
        /// <summary>
        /// Replaced by a new instance on every call to AddLoadSentenceEvent, that is, on load and
        /// after each easy or difficult rating.
        /// </summary>
        private TaskManage m_TaskManager;
        /// <summary>
        /// Hidden player control (Visible is false in the designer), used only to play the sentence
        /// audio.
        /// </summary>
        AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer Player;
        /// <summary>
        /// Row index into m_dvT_SENTENCE used by the manual play and step-back handlers. It is
        /// separate from m_SentencePlayIndex, which drives automatic playback.
        /// </summary>
        private int m_CurrentIndex = 0;
        /// <summary>
        /// Set to 1 in Test_Load and copied into Player.settings.rate before every play or replay.
        /// </summary>
        private double m_PlayRate;
        private Common m_Common = null;
        private Model m_Model=null;
        private string m_T_SENTENCE_ID;
        /// <summary>
        /// 听写级别的排序方式
        /// </summary>
        private string m_TestClass="A";//P为普通级别   A为按分级测试排序
       
        /// <summary>
        /// One-shot replay timer with a designer interval of 2000 ms. Its Tick stops it and replays
        /// the loaded media.
        /// </summary>
        private System.Windows.Forms.Timer timerInternal;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer_TrackBar;
        /// <summary>
        /// Polls the player at the default Timer interval during automatic playback; see
        /// timer_PlayList_Tick.
        /// </summary>
        private System.Windows.Forms.Timer timer_PlayList;
        /// <summary>
        /// Current test level, first read from CURRENT_DEGREE in the constructor. The rating
        /// handlers move it, Load_dt_T_SENTENCE raises it when a level has no passage, and
        /// pictureBox_Fit_Click submits it.
        /// </summary>
        private int m_DegreeIndex = 3;
        private LinkedList<string> m_list = new LinkedList<string>();
        /// <summary>
        /// Reset for each passage in Load_dt_T_SENTENCE. Once set, LoadOneSentence will not start
        /// playback again for the same passage.
        /// </summary>
        private bool m_firstSentenceFlag=false;//判断第一句话是否下载并播放
        private DateTime m_BeginTime;//当前这句话播放的开始时间
        private Button button_MyHelp;
        private DateTime m_ArticleBeginTime;//文章开始播放时间
        /// <summary>
        /// One entry for each of the first five rows of m_dvT_SENTENCE. An entry becomes true when
        /// that row's audio file is found on disk, and timer_PlayList_Tick advances only into a row
        /// whose entry is true.
        /// </summary>
        private bool[] m_SentenceFlag = new bool[5];//后台队列和数据表中句子相关标记
        /// <summary>
        /// Position of the automatic playback within the five flagged rows. It is reset to 0 for
        /// each new passage.
        /// </summary>
        private int m_SentencePlayIndex;//后台队列播放指针
        private Label label_Name;
        /// <summary>
        /// True until any rating handler runs. While it is true, reaching the end of automatic
        /// playback opens the SelectDifficulty dialog.
        /// </summary>
        private bool m_PopFlag=true;
        private TrackBar trackBar_volume;
        /// <summary>
        /// 开始下载当前播放句子的推进时间
        /// </summary>
        private DateTime m_downLoadBegin;
        private DataView m_dvT_SENTENCE;
        /// <summary>
        /// Amount an easy rating raises the level. The constructor sets it to 3 in mode "A" and to
        /// 1 otherwise. The easy handler lowers 3 to 2 after the first rise, and the difficult
        /// handler and both clamps set it to 1.
        /// </summary>
        private int m_Step=0;
        /// <summary>
        /// Passage id most recently returned by SetTestTask; it selects the sentence rows.
        /// </summary>
        private string m_T_ARTICLE_ID;
        private PictureBox pictureBox_Voice;
        private PictureBox pictureBox_Easy;
        private PictureBox pictureBox_Difficult;
        private PictureBox pictureBox_Fit;
        private Label label1;
        private Label label2;
        private ToolTip toolTip_Message;

        public Test(Common common, Model model, string testClass)
        {
            // Only "A" gets the larger first step. Any other string, including null, uses a step
            // of 1.
            m_TestClass = testClass;
            if (m_TestClass == "A")
            {
                m_Step = 3;
            }
            else
            {
                m_Step = 1;
            }
            m_Common = common;
            // Runs outside the try, so g_dtUserInfo must already hold at least one row when the
            // form is constructed.
            m_DegreeIndex = m_Common.ConvertToInt(m_Common.g_dtUserInfo.Rows[0]["CURRENT_DEGREE"]);
            m_Model = model;
            try
            {
                InitializeComponent();
                m_Common.AddDebugInfo(1);
                // InitializeComponent sits inside the same try. A failure there or here is sorted
                // by the exception text: if the text mentions newPlaylist, the learner is told a
                // newer media player is needed; anything else is logged.
                Playlist = Player.newPlaylist("media", "");
            }
            catch (System.Exception ex)
            {
                string message = ex.ToString();
                if (message.IndexOf("newPlaylist") != -1)
                {
                    MessageBox.Show("系统要求安装Mediaplayer9以上版本播放器，否则无法正常使用");
                }
                else
                {
                    m_Common.TrackError(ex);
                }
            }
        }

        private static string EscapeSql(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal; for
            // example, O'Neil becomes O''Neil. Null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

		/// <summary>
		/// Finds a test passage for m_DegreeIndex and loads its sentences ordered by ORDER_NUMBER.
		/// The method returns -1 when the workflow gives no reply or the level passes 9. It returns
		/// 0 otherwise, including after a logged exception. The table and view are cleared first,
		/// so any failure leaves both null and LoadOneSentence then does nothing.
		/// </summary>
		private int Load_dt_T_SENTENCE()
		{
            int ireturn = 0;
            try
            {
                // Playback of the new passage must start from its own first sentence, so the flag
                // is cleared before the lookup begins.
                m_firstSentenceFlag = false;//初始化首句播放标记
                if (m_dtT_SENTENCE != null)
                {
                    m_dtT_SENTENCE = null;
                }
                if (m_dvT_SENTENCE != null)
                {
                    m_dvT_SENTENCE = null;
                }
                m_Common.AddDebugInfo(1);
                bool flag = true;
                // The loop only ends on a reply other than "-2", on passing 9, or on no reply.
                while (flag)
                {
                    //获得这次测验的ID
                    m_Common.ClearParam();
                    // The parameters are rebuilt on every pass because m_DegreeIndex may have
                    // changed in the previous pass.
                    m_Common.SetParam("USER_INFO_ID", m_Common.USER_INFO_ID.ToString());
                    m_Common.SetParam("DegreeIndex", m_DegreeIndex.ToString());

                    object ret = m_Common.RequestWorkFlow("SetTestTask", null, m_Common.doc);
                    if (ret != null)
                    {
                        string T_ARTICLE_ID = ret.ToString();
                        // A reply of "-2" makes the code try the next level. Any other reply is
                        // taken as the passage id, and the per-passage playback state is reset
                        // only in that case.
                        if (T_ARTICLE_ID != "-2")
                        {
                            for (int j = 0; j < 5; j++)
                            {
                                m_SentenceFlag[j] = false;
                            }
                            m_SentencePlayIndex = 0;
                            m_T_ARTICLE_ID = T_ARTICLE_ID;
                            flag = false;
                        }
                        else
                        {
                            // The raised level stays in m_DegreeIndex, so BindUserName and
                            // pictureBox_Fit_Click later use it. For example, if levels 7 and 8
                            // both return "-2", the loop asks for 9; if 9 also returns "-2", the
                            // level becomes 10, the message is shown and -1 is returned.
                            m_DegreeIndex++;
                            if (m_DegreeIndex > 9)
                            {
                                MessageBox.Show("根据系统测试,您现在的英语水平比较适合在高级三进行学习!");
                                return -1;
                            }
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                //按数据库的ORDER_NUMBER排序
                m_dtT_SENTENCE = m_Common.GetDataTable("T_SENTENCE", string.Format("T_ARTICLE_ID = {0} order by ORDER_NUMBER", m_T_ARTICLE_ID));
                
                m_Common.AddDebugInfo(2);
                // The view is built only when rows exist. An empty passage leaves m_dvT_SENTENCE
                // null, so LoadOneSentence and the playlist timer find nothing to play.
                if (m_dtT_SENTENCE != null && m_dtT_SENTENCE.Rows.Count > 0)
                {
                    m_Common.AddDebugInfo(3);
                    // The view is sorted by ORDER_NUMBER as well, so index 0 to 4 are the first
                    // five sentences in passage order. m_SentenceFlag and timer_PlayList_Tick rely
                    // on these positions.
                    m_dvT_SENTENCE = new DataView(m_dtT_SENTENCE, "", "ORDER_NUMBER", DataViewRowState.CurrentRows);
                }
            }
            catch (System.Exception e)
            {
                m_Common.TrackError(e);
            }
            return ireturn;
        }
        /// <summary>
        /// 格式化id
        /// </summary>
        private string FormatID(int id)
        {
            m_Common.AddDebugInfo(1);
            // Left-pads to three digits: 7 becomes "007" and 42 becomes "042". Values with three
            // or more digits are returned unchanged.
            string ret = id.ToString();
            if (ret.Length == 1)
            {
                ret = "00" + ret;
            }
            if (ret.Length == 2)
            {
                ret = "0" + ret;
            }
            m_Common.AddDebugInfo(2);

            return ret;
        }

        //下载一句话
        private void LoadOneSentence()
        {
            try
            {
                // Records when this scan, and any download it starts, began.
                m_downLoadBegin = DateTime.Now;
                m_Common.AddDebugInfo(1);
                // Same folder and file naming that PlaySentence and PlayCurrentSentence use. If
                // they differ, a downloaded file would never be found or played.
                string strPath = Application.StartupPath + "\\Cushion";
                if (m_dvT_SENTENCE != null)
                {
                    DataView dv = m_dvT_SENTENCE;
                    int sentenceCount = 0;
                    // Only the first five rows are scanned, matching the five slots in
                    // m_SentenceFlag. A view with 3 rows scans 3.
                    if (dv.Count > 5)
                    {
                        sentenceCount = 5;
                    }
                    else
                    {
                        sentenceCount = dv.Count;
                    }
                    for (int index = 0; index < sentenceCount; index++)
                    {
                        string T_SENTENCE_ID = dv[index]["T_SENTENCE_ID"].ToString();
                        string fileName = strPath + string.Format("\\{0}.wma", m_Common.GetSentenceNumber(T_SENTENCE_ID));

                        // Rows are checked in order, and the first missing file starts a single
                        // download and ends the scan. For example, if files 0 and 1 exist and file
                        // 2 does not, slots 0 and 1 are flagged, file 2 is requested, and the next
                        // StatusChanged call resumes from the start.
                        if (!File.Exists(fileName))
                        {
                            string T_SENTENCE_ID1 = dv[index]["T_SENTENCE_ID"].ToString();

                            // A copy of the id is passed because StartTask takes it by ref.
                            m_TaskManager.StartTask(ref T_SENTENCE_ID1, m_Common.userCode, m_Common.g_Authentication, true);
                            dv[index].EndEdit();//向数据源提交当前数据。
                            break;
                        }
                        else
                        {
                            // Marks this slot as ready so timer_PlayList_Tick may advance into it.
                            this.m_SentenceFlag[index] = true;

                            if (index == 0)
                            {
                                // Playback and the polling timer start only the first time row 0
                                // is found. Later rescans triggered by each download leave running
                                // playback alone.
                                if (!m_firstSentenceFlag)
                                {
                                    m_Common.AddDebugInfo(5);
                                    m_firstSentenceFlag = true;
                                    this.m_SentencePlayIndex = 0;
                                    this.PlayFirstSentence(dv[0]["T_SENTENCE_ID"].ToString());
                                    this.timer_PlayList.Start();
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                m_Common.TrackError(e);
            }
        }
        //播放第一句
        private void PlayFirstSentence(string T_SENTENCE_ID)
        {
            try
            {
                m_Common.AddDebugInfo(3);
                
                m_firstSentenceFlag = true;
                // Stops any pending delayed replay so it cannot fire over the new sentence.
                if (this.timerInternal.Enabled)
                { timerInternal.Stop(); }
               
                PlaySentence(T_SENTENCE_ID);
                // Both start times are taken after PlaySentence, so they mark when playback of the
                // passage began.
                m_BeginTime = DateTime.Now;
                m_ArticleBeginTime = DateTime.Now;
            }
            catch (System.Exception e)
            {
                m_Common.TrackError(e);
            }
        }
      

		private void AddLoadSentenceEvent()
		{
			try
			{
				m_Common.AddDebugInfo(1);
                // Each call builds a new downloader from the shared URL, user code, user id and
                // Common. StartTask also relies on g_Authentication, which Test_Load sets
                // beforehand.
                m_TaskManager = new TaskManage(m_Common.g_Url, m_Common.userCode, m_Common.USER_INFO_ID, m_Common);
				m_TaskManager.StatusChanged += new TaskManage.StatusEventHandler(m_TaskManager_StatusChanged);
				m_Common.AddDebugInfo(2);

			}
			catch (System.Exception e)
			{
				m_Common.TrackError(e);
			}
		}
		/// <summary>
		/// Raised by TaskManage. The handler treats fileName as a sentence id in the row filter and
		/// then rescans with LoadOneSentence, which flags the new file and requests the next
		/// missing one.
		/// </summary>
		private void m_TaskManager_StatusChanged(string fileName, object sender)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				DataRow dr = m_Common.SelectOneRow(m_dtT_SENTENCE, "T_SENTENCE_ID = " + fileName);
				m_Common.AddDebugInfo(2);
				m_Common.AddDebugInfo(3);
				LoadOneSentence();
				m_Common.AddDebugInfo(4);
			}
			catch (System.Exception e)
			{
				m_Common.TrackError(e);
			}
        }

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only designer components (the timers and the tooltip) are disposed here. The form's
			// child controls are disposed through base.Dispose.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Test));
            this.Player = new AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer();
            this.timerInternal = new System.Windows.Forms.Timer(this.components);
            this.timer_TrackBar = new System.Windows.Forms.Timer(this.components);
            this.timer_PlayList = new System.Windows.Forms.Timer(this.components);
            this.button_MyHelp = new System.Windows.Forms.Button();
            this.label_Name = new System.Windows.Forms.Label();
            this.trackBar_volume = new System.Windows.Forms.TrackBar();
            this.pictureBox_Voice = new System.Windows.Forms.PictureBox();
            this.pictureBox_Easy = new System.Windows.Forms.PictureBox();
            this.pictureBox_Difficult = new System.Windows.Forms.PictureBox();
            this.pictureBox_Fit = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip_Message = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.Player)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_volume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Voice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Easy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Difficult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Fit)).BeginInit();
            this.SuspendLayout();
            // 
            // Player
            // 
            this.Player.Enabled = true;
            this.Player.Location = new System.Drawing.Point(566, 81);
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
            // button_MyHelp
            // 
            this.button_MyHelp.Location = new System.Drawing.Point(416, 552);
            this.button_MyHelp.Name = "button_MyHelp";
            this.button_MyHelp.Size = new System.Drawing.Size(0, 23);
            this.button_MyHelp.TabIndex = 14;
            this.button_MyHelp.Text = "&b";
            // 
            // label_Name
            // 
            this.label_Name.AutoSize = true;
            this.label_Name.BackColor = System.Drawing.Color.Transparent;
            this.label_Name.ForeColor = System.Drawing.Color.Snow;
            this.label_Name.Location = new System.Drawing.Point(143, 112);
            this.label_Name.Name = "label_Name";
            this.label_Name.Size = new System.Drawing.Size(0, 12);
            this.label_Name.TabIndex = 48;
            // 
            // trackBar_volume
            // 
            this.trackBar_volume.Location = new System.Drawing.Point(32, 152);
            this.trackBar_volume.Maximum = 100;
            this.trackBar_volume.Name = "trackBar_volume";
            this.trackBar_volume.Size = new System.Drawing.Size(104, 42);
            this.trackBar_volume.TabIndex = 50;
            this.trackBar_volume.TickFrequency = 10;
            this.trackBar_volume.Visible = false;
            this.trackBar_volume.MouseLeave += new System.EventHandler(this.trackBar_volume_MouseLeave);
            this.trackBar_volume.Scroll += new System.EventHandler(this.trackBar_volume_Scroll);
            // 
            // pictureBox_Voice
            // 
            this.pictureBox_Voice.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Voice.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Voice.Image")));
            this.pictureBox_Voice.Location = new System.Drawing.Point(6, 100);
            this.pictureBox_Voice.Name = "pictureBox_Voice";
            this.pictureBox_Voice.Size = new System.Drawing.Size(122, 62);
            this.pictureBox_Voice.TabIndex = 87;
            this.pictureBox_Voice.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_Voice, "调节音量大小");
            this.pictureBox_Voice.MouseLeave += new System.EventHandler(this.pictureBox_Voice_MouseLeave);
            this.pictureBox_Voice.Click += new System.EventHandler(this.pictureBox_Voice_Click);
            this.pictureBox_Voice.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Voice_MouseDown);
            this.pictureBox_Voice.MouseEnter += new System.EventHandler(this.pictureBox_Voice_MouseEnter);
            // 
            // pictureBox_Easy
            // 
            this.pictureBox_Easy.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Easy.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Easy.Image")));
            this.pictureBox_Easy.Location = new System.Drawing.Point(6, 162);
            this.pictureBox_Easy.Name = "pictureBox_Easy";
            this.pictureBox_Easy.Size = new System.Drawing.Size(122, 62);
            this.pictureBox_Easy.TabIndex = 88;
            this.pictureBox_Easy.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_Easy, "当您感觉到系统给出语料非常容易听懂时，请点击这里。");
            this.pictureBox_Easy.MouseLeave += new System.EventHandler(this.pictureBox_Easy_MouseLeave);
            this.pictureBox_Easy.Click += new System.EventHandler(this.pictureBox_Easy_Click);
            this.pictureBox_Easy.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Easy_MouseDown);
            this.pictureBox_Easy.MouseEnter += new System.EventHandler(this.pictureBox_Easy_MouseEnter);
            // 
            // pictureBox_Difficult
            // 
            this.pictureBox_Difficult.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Difficult.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Difficult.Image")));
            this.pictureBox_Difficult.Location = new System.Drawing.Point(6, 225);
            this.pictureBox_Difficult.Name = "pictureBox_Difficult";
            this.pictureBox_Difficult.Size = new System.Drawing.Size(122, 63);
            this.pictureBox_Difficult.TabIndex = 89;
            this.pictureBox_Difficult.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_Difficult, "当您感觉到系统给出语料听不懂时，请点击这里。");
            this.pictureBox_Difficult.MouseLeave += new System.EventHandler(this.pictureBox_Difficult_MouseLeave);
            this.pictureBox_Difficult.Click += new System.EventHandler(this.pictureBox_Difficult_Click);
            this.pictureBox_Difficult.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Difficult_MouseDown);
            this.pictureBox_Difficult.MouseEnter += new System.EventHandler(this.pictureBox_Difficult_MouseEnter);
            // 
            // pictureBox_Fit
            // 
            this.pictureBox_Fit.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Fit.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Fit.Image")));
            this.pictureBox_Fit.Location = new System.Drawing.Point(6, 287);
            this.pictureBox_Fit.Name = "pictureBox_Fit";
            this.pictureBox_Fit.Size = new System.Drawing.Size(122, 65);
            this.pictureBox_Fit.TabIndex = 90;
            this.pictureBox_Fit.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_Fit, "当认为系统级出的语料有难度但是也能听懂一些时点这里。");
            this.pictureBox_Fit.MouseLeave += new System.EventHandler(this.pictureBox_Fit_MouseLeave);
            this.pictureBox_Fit.Click += new System.EventHandler(this.pictureBox_Fit_Click);
            this.pictureBox_Fit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Fit_MouseDown);
            this.pictureBox_Fit.MouseEnter += new System.EventHandler(this.pictureBox_Fit_MouseEnter);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Snow;
            this.label1.Location = new System.Drawing.Point(12, 60);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(449, 12);
            this.label1.TabIndex = 91;
            this.label1.Text = "学习材料太容易或者太难都不利于英语水平的提高，因此请根据您的听力水平对当前";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.Snow;
            this.label2.Location = new System.Drawing.Point(12, 79);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(305, 12);
            this.label2.TabIndex = 92;
            this.label2.Text = "学习材料进行难度评价，以便您的英语得到更快的进步！";
            // 
            // Test
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(468, 358);
            this.ControlBox = false;
            this.Controls.Add(this.trackBar_volume);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox_Fit);
            this.Controls.Add(this.pictureBox_Difficult);
            this.Controls.Add(this.pictureBox_Easy);
            this.Controls.Add(this.pictureBox_Voice);
            this.Controls.Add(this.label_Name);
            this.Controls.Add(this.button_MyHelp);
            this.Controls.Add(this.Player);
            this.Font = new System.Drawing.Font("宋体", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Test";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "水平测试";
            this.Load += new System.EventHandler(this.Test_Load);
            this.Closed += new System.EventHandler(this.Dictate_Closed);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Test_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Test_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.Player)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_volume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Voice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Easy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Difficult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Fit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// The order matters here. Authentication must be set before any download starts, the
        /// passage must load before the downloader is created, and LoadOneSentence needs both the
        /// view and m_TaskManager.
        /// </summary>
        private void Test_Load(object sender, System.EventArgs e)
        {
            try
            {
                m_Common.AddDebugInfo(1);
                timer_TrackBar.Start();

                m_PlayRate = 1;

                // StartTask sends this value with each download request. The user code is escaped
                // because it is placed inside a quoted literal.
                m_Common.g_Authentication = m_Common.GetFieldFrom("USER_INFO", "AUTHENTICATION", string.Format("USER_CODE = '{0}'", EscapeSql(m_Common.userCode)), null) as string;
                Load_dt_T_SENTENCE();
                m_Common.AddDebugInfo(2);
                this.AddLoadSentenceEvent();
                m_Common.AddDebugInfo(3);
                this.LoadOneSentence();
                m_Common.AddDebugInfo(4);

                // Shows the starting level, which Load_dt_T_SENTENCE may already have raised.
                BindUserName(m_DegreeIndex);

                m_Common.AddDebugInfo(5);
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }
        /// <summary>
        /// Writes the greeting and the level text for degree into label_Name. When no user row is
        /// found, the label keeps its previous text.
        /// </summary>
        private void BindUserName(int degree)
        {
            m_Common.AddDebugInfo(1);
            DataTable dt = m_Common.GetDataTable("USER_INFO", string.Format("USER_CODE = '{0}'", EscapeSql(m_Common.userCode)));
            m_Common.AddDebugInfo(2);

            if (dt != null && dt.Rows.Count > 0)
            {
                m_Common.AddDebugInfo(3);
                // The level label comes from GetChangedDegree, not from the raw number.
                string userName = dt.Rows[0]["USER_NAME"].ToString() + "，您好！ 您目前选择级别是：" + m_Common.GetChangedDegree(degree) + "！"; ;
                this.label_Name.Text = userName;
            }
        }



        //播放句子
        private void PlaySentence(string T_SENTENCE_ID)
        {
            try
            {
                m_Common.AddDebugInfo(1);
                
                // Recorded before the file check, so PlayNextSentence's row lookup uses this id
                // even when no file exists.
                this.m_T_SENTENCE_ID = T_SENTENCE_ID;
                string strPath = Application.StartupPath + "\\Cushion";
                strPath = strPath + string.Format("\\{0}.wma", m_Common.GetSentenceNumber(T_SENTENCE_ID));
                m_Common.AddDebugInfo(2);
                // A missing file is skipped silently: nothing plays and no error is logged.
                if (File.Exists(strPath))
                {
                    m_Common.AddDebugInfo(3);
                    // The rate is applied before loading, and the playlist is cleared first so it
                    // holds only this sentence.
                    Player.settings.rate = m_PlayRate;
                    Playlist.clear();
                    Playlist.appendItem(Player.newMedia(strPath));
                    Player.URL = strPath;
                }
                m_Common.AddDebugInfo(5);
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }

        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // Opens the Navigation window through the shared model; this form stays open.
            m_Model.ShowWindow("Navigation",m_Common);
        }

        private void button2_Click(object sender, System.EventArgs e)
        {
            // Reads the authentication field again, but the result is not stored.
            m_Common.GetFieldFrom("USER_INFO", "AUTHENTICATION", string.Format("USER_CODE = '{0}'", EscapeSql(m_Common.userCode)), null);
        }

        private void button_PlayList_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_Common.AddDebugInfo(1);
                // Cancels any pending replay, restarts the polling timer and plays the first row
                // of the view.
                timerInternal.Stop();
                m_Common.AddDebugInfo(2);
                timer_PlayList.Start();
                m_Common.AddDebugInfo(3);
                m_CurrentIndex = 0;
                m_Common.AddDebugInfo(4);
                PlayCurrentSentence();
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }
        /// <summary>
        /// Plays the row at m_CurrentIndex through the same file path and player steps as
        /// PlaySentence, but does not update m_T_SENTENCE_ID. A null or empty view throws inside
        /// the try, and the exception is only logged.
        /// </summary>
        private void PlayCurrentSentence()
        {
            try
            {
                m_Common.AddDebugInfo(1);
                DataView dv = m_dvT_SENTENCE;
                string currentT_SENTENCE = dv[m_CurrentIndex]["T_SENTENCE_ID"].ToString();
                string strPath = Application.StartupPath + "\\Cushion";
                strPath = strPath + string.Format("\\{0}.wma", m_Common.GetSentenceNumber(currentT_SENTENCE));
                m_Common.AddDebugInfo(2);
                if (File.Exists(strPath))
                {
                    m_Common.AddDebugInfo(3);
                    Player.settings.rate = m_PlayRate;

                    Playlist.clear();
                    Playlist.appendItem(Player.newMedia(strPath));
                    Player.URL = strPath;
                }
            }
            catch (System.Exception e)
            {
                m_Common.TrackError(e);
            }
        }

        private void button_DictateSetting_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_Model.ShowWindow("DictateSetting", m_Common);
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void dataGrid_Sentence_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_Common.AddDebugInfo(1);
                // Both timers stop so that neither a delayed replay nor the automatic advance
                // replaces the sentence chosen here.
                timerInternal.Stop();
                timer_PlayList.Stop();
                m_Common.AddDebugInfo(2);
                DataView dv = m_dvT_SENTENCE;
                string T_SENTENCE_ID = dv[m_CurrentIndex]["T_SENTENCE_ID"].ToString();
                m_Common.AddDebugInfo(3);
                m_Common.AddDebugInfo(4);
                PlaySentence(T_SENTENCE_ID);

                m_Common.AddDebugInfo(5);
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }
        private void Player_StatusChange(object sender, System.EventArgs e)
        {
            try
            {
                m_Common.AddDebugInfo(1);
                //播放完毕
                if (Player.playState == WMPPlayState.wmppsStopped)
                {
                    m_Common.AddDebugInfo(2);
                    int interval = Convert.ToInt32(m_Common.g_dtUserInfo.Rows[0]["INTERVAL_TIME"]);
                    timerInternal.Interval = interval;
                    m_Common.AddDebugInfo(3);
                }
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }

        }

        private void timerInternal_Tick(object sender, System.EventArgs e)
        {
            m_Common.AddDebugInfo(1);
            // Stops itself first so that each start gives exactly one replay.
            timerInternal.Stop();
            m_Common.AddDebugInfo(2);
            Player.settings.rate = m_PlayRate;
            // Replays whatever media is loaded, at the current rate.
            Player.Ctlcontrols.play();
            m_Common.AddDebugInfo(3);
        }

        private void button_SubmitSentence_Click(object sender, System.EventArgs e)
        {
        }

        private void PlayNextSentence()
        {
            try
            {

                m_Common.AddDebugInfo(1);
                DataRow r = m_Common.SelectOneRow(m_dtT_SENTENCE, "T_SENTENCE_ID = " + m_T_SENTENCE_ID);
                m_Common.AddDebugInfo(2);
                //将短句子的开始计时时间指示重置为当前点
                m_BeginTime = DateTime.Now;

                m_Common.AddDebugInfo(3);




                // Row 0 is never replayed here. The row at m_CurrentIndex is played only when
                // m_CurrentIndex is above 0.
                if (m_CurrentIndex != 0)
                {
                    m_Common.AddDebugInfo(4);
                    DataView dv = m_dvT_SENTENCE;
                    string currentT_SENTENCE = dv[m_CurrentIndex]["T_SENTENCE_ID"].ToString();
                    PlaySentence(currentT_SENTENCE);

                    m_Common.AddDebugInfo(5);
                }
                m_Common.AddDebugInfo(6);
            }
            catch (System.Exception e)
            {
                m_Common.TrackError(e);
            }

        }

        private void button_Quit_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_Common.AddDebugInfo(1);
                // The form is hidden first. Then the player is emptied and stopped, the audio
                // files are deleted, and the application exits.
                this.Visible = false;

                Player.URL = "";
                Player.Ctlcontrols.stop();
                m_Common.AddDebugInfo(2);

                m_Common.DeleteAudoFile();
                Application.Exit();
            }
            catch
            {
                // Any failure during cleanup still ends the application.
                Application.Exit();
            }
        }

        private void trackBar_Play_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Stops the track bar timer.
            this.timer_TrackBar.Stop();
        }

        private void button_Pause_Click(object sender, System.EventArgs e)
        {

        }



        private void timer_PlayList_Tick(object sender, System.EventArgs e)
        {
            try
            {
                m_Common.AddDebugInfo(1);
                // Acts only when the player is idle, so a sentence is never cut off while it
                // plays.
                if (Player.playState == WMPPlayState.wmppsUndefined || Player.playState == WMPPlayState.wmppsStopped)
                {
                    // The index < 4 test keeps index + 1 inside the five-slot array. For example,
                    // at index 2 with slot 3 ready, sentence 3 plays. Otherwise (the fifth
                    // sentence is done or the next slot is not marked yet), the timer stops.
                    if (this.m_SentencePlayIndex < 4 && this.m_SentenceFlag[this.m_SentencePlayIndex + 1])
                    {
                        this.m_SentencePlayIndex += 1;
                        this.PlaySentence(this.m_dvT_SENTENCE[this.m_SentencePlayIndex]["T_SENTENCE_ID"].ToString());
                    }
                    else
                    {
                        this.timer_PlayList.Stop();
                        // m_PopFlag is still true only while no rating has been given, so the
                        // dialog appears only then.
                        if (m_PopFlag)
                        {
                            // The dialog's choice is read from g_DifficultyFlag and dispatched to
                            // the matching rating handler, as if its picture had been clicked.
                            // Closing the dialog without OK does nothing further.
                            SelectDifficulty sdfrm = new SelectDifficulty(m_Common, "");
                            if (sdfrm.ShowDialog() == DialogResult.OK)
                            {
                                if (m_Common.g_DifficultyFlag == "Easy")
                                {
                                    this.pictureBox_Easy_Click(null, null);
                                }
                                if(m_Common.g_DifficultyFlag == "Fit")
                                {
                                    this.pictureBox_Fit_Click(null, null);
                                }
                                if(m_Common.g_DifficultyFlag == "Difficult")
                                {
                                    this.pictureBox_Difficult_Click(null, null);
                                }
                            }
                        }
                    }
                }

                m_Common.AddDebugInfo(2);
            }
            catch
            {
                // Any error while polling closes the whole application.
                Application.Exit();
            }
        }

        private void button_Help_Click(object sender, System.EventArgs e)
        {
            // Opens help through Common.LoadIE.
            m_Common.LoadIE();
        }

        private void dataGrid_Sentence_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void textBox_Sentence_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // The Return key is routed to button_SubmitSentence_Click.
            if (e.KeyCode == Keys.Return)
            {
                button_SubmitSentence_Click(null, null);
            }
        }

        private void Dictate_Closed(object sender, System.EventArgs e)
        {
            // Wired to Closed, so audio stops whenever the form closes, including after a Fit
            // submission.
            Player.URL = "";
            Player.Ctlcontrols.stop();
        }

        private void button_Admin_Click(object sender, System.EventArgs e)
        {
            // The page name is set before the Navigation window is shown, and the form is then
            // hidden, not closed.
            m_Model.g_PageName = "Audo/T_SYSTEM_CONFIGEdit";
            m_Model.ShowWindow("Navigation",m_Common);
            this.Hide();
        }

        private void button_SubmitArticle_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_Common.ClearParam();
                // SubmitReview is started through ThreadRequestService with the user id as
                // USER_ID. The code then moves on at once to show the dictation window and close
                // this form.
                m_Common.SetParam("USER_ID", m_Common.USER_INFO_ID.ToString());

                ThreadRequestService Service = new ThreadRequestService(m_Common);
                Service.StartRequestWorkFlow("SubmitReview", null, m_Common.doc);

                //当加强复习听写提交后，将转入到听写界面。
                m_Model.ShowWindow("Dictate", m_Common);
                this.Close();
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox1_Click(object sender, System.EventArgs e)
        {

        }

        private void crystalButton_PlayList_Click(object sender, System.EventArgs e)
        {
            // The crystalButton handlers below forward to their button handlers with null
            // arguments.
            this.button_PlayList_Click(null, null);
        }

        private void crystalButton_DictateSetting_Click(object sender, System.EventArgs e)
        {
            this.button_DictateSetting_Click(null, null);
        }


        private void crystalButton_SubmitReinforce_Click(object sender, System.EventArgs e)
        {
            this.button_SubmitArticle_Click(null, null);
        }

        private void crystalButton_back_Click(object sender, System.EventArgs e)
        {
            this.button_Quit_Click(null, null);
        }

        private void crystalButton_Help_Click(object sender, System.EventArgs e)
        {
            this.button_Help_Click(null, null);
        }

        private void pictureBox2_Click(object sender, System.EventArgs e)
        {
            // Minimizes the form.
            this.WindowState = FormWindowState.Minimized;
        }

        private void pictureBox_Close_Click(object sender, System.EventArgs e)
        {
            this.button_Quit_Click(null, null);
        }

        private void dataGrid_Sentence_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.dataGrid_Sentence_Click(null, null);
        }

        private void Test_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Moves the form only while the left button is held. The cursor's screen position plus
            // the stored negative offset places the form's corner where it was relative to the
            // cursor.
            if (e.Button == MouseButtons.Left)
            {
                System.Drawing.Point point = System.Windows.Forms.Control.MousePosition;
                point.Offset(mouse_offset.X, mouse_offset.Y);
                Location = point;
            }
        }

        private void Test_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The offset is stored negated so that MouseMove can add it directly.
            mouse_offset = new System.Drawing.Point(-e.X, -e.Y);
        }

        private void timer_DownLoadSpeedControl_Tick(object sender, System.EventArgs e)
        {
            LoadOneSentence();
        }

        private void trackBar_volume_Scroll(object sender, System.EventArgs e)
        {
            // The track bar range of 0 to 100 maps directly onto the player volume.
            Player.settings.volume = trackBar_volume.Value;
        }

        private void crystalButton_Value_Click(object sender, System.EventArgs e)
        {
        }

        private void trackBar_volume_MouseLeave(object sender, System.EventArgs e)
        {
            // The slider hides itself once the pointer leaves it.
            trackBar_volume.Visible = false;
        }


        private void button_SubmitSentence_Click_1(object sender, System.EventArgs e)
        {
            this.button_SubmitSentence_Click(null, null);
        }

        private void crystalButton_Remember_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_Common.AddDebugInfo(5);
                DataView dv = m_dvT_SENTENCE;
                // Looks up the review task of the row at m_CurrentIndex and edits the matching row
                // in the sentence table.
                string T_REVIEW_TASK_ID = dv[m_CurrentIndex]["T_REVIEW_TASK_ID"].ToString();

                DataRow r = m_Common.SelectOneRow(m_dtT_SENTENCE, "T_REVIEW_TASK_ID = " + T_REVIEW_TASK_ID);
                m_Common.AddDebugInfo(6);
                if (r != null)
                {
                    r["REVIEW_TIME"] = m_Common.GetSystemDateStr();
                    // An offset of 1 is written here; the "not remembered" handler writes 45
                    // instead.
                    r["OFFSET_TIME"] = 1;
                }

                m_Common.AddDebugInfo(7);
                ThreadRequestService requestService = new ThreadRequestService(m_Common);
                // The DataSet's pending changes are sent by the UpdateMultiTable service, and
                // AcceptChanges follows so the next GetChanges holds only later edits. If no row
                // matched, GetChanges has nothing to return.
                requestService.StartRequestServiceInt("UpdateMultiTable", m_dtT_SENTENCE.DataSet.GetChanges(), m_Common.doc);
                m_dtT_SENTENCE.AcceptChanges();
                m_Common.AddDebugInfo(8);

                MessageBox.Show("加强记忆任务已记录，请纠正您填写的答案！");
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void crystalButton_NotRemember_Click(object sender, System.EventArgs e)
        {
            try
            {
                m_Common.AddDebugInfo(5);
                DataView dv = m_dvT_SENTENCE;
                // Same steps as crystalButton_Remember_Click, except that OFFSET_TIME is 45 and no
                // message is shown.
                string T_REVIEW_TASK_ID = dv[m_CurrentIndex]["T_REVIEW_TASK_ID"].ToString();

                DataRow r = m_Common.SelectOneRow(m_dtT_SENTENCE, "T_REVIEW_TASK_ID = " + T_REVIEW_TASK_ID);
                m_Common.AddDebugInfo(6);
                if (r != null)
                {
                    r["REVIEW_TIME"] = m_Common.GetSystemDateStr();
                    r["OFFSET_TIME"] = 45;
                }
                m_Common.AddDebugInfo(7);
                ThreadRequestService requestService = new ThreadRequestService(m_Common);
                requestService.StartRequestServiceInt("UpdateMultiTable", m_dtT_SENTENCE.DataSet.GetChanges(), m_Common.doc);
                m_dtT_SENTENCE.AcceptChanges();
                m_Common.AddDebugInfo(8);
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void crystalButton_Correct_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Both timers and the player stop before CorrectMaterial opens, so neither
                // automatic advance nor a replay continues behind it.
                timer_PlayList.Stop();
                timerInternal.Stop();
                Player.Ctlcontrols.stop();

                m_Model.ShowWindow("CorrectMaterial", m_Common);
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void crystalButton_Help_Click_1(object sender, System.EventArgs e)
        {
            try
            {
                m_Common.LoadIE();

            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void crystalButton_Forward_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Steps back one row. At row 0 the decrement is undone: 0 becomes -1 and then 0
                // again, and nothing plays.
                m_CurrentIndex--;
                DataView dv = m_dvT_SENTENCE;
                if (m_CurrentIndex >= 0)
                {
                    this.PlaySentence(dv[m_CurrentIndex]["T_SENTENCE_ID"].ToString());
                }
                else
                {
                    m_CurrentIndex++;
                }
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Voice_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                // Each picture has three images, under MouseMove for hover, Click for press and
                // Original for rest. Each is loaded from the startup folder when the event fires.
                // A missing file throws and is only logged, and the old image stays.
                string path = Application.StartupPath;
                path += "\\Source\\Image\\MouseMove\\TestVoice.gif";
                this.pictureBox_Voice.Image = Image.FromFile(path);
             
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Voice_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                string path = Application.StartupPath;
                path += "\\Source\\Image\\Click\\TestVoice.gif";
                this.pictureBox_Voice.Image = Image.FromFile(path);

            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Voice_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                string path = Application.StartupPath;
                path += "\\Source\\Image\\Original\\TestVoice.gif";
                this.pictureBox_Voice.Image = Image.FromFile(path);

            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Easy_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // The "too easy" picture follows the same three-state image swap as the volume
                // picture.
                string path = Application.StartupPath;
                path += "\\Source\\Image\\Click\\TestTooEasy.gif";
                this.pictureBox_Easy.Image = Image.FromFile(path);

            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Easy_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                string path = Application.StartupPath;
                path += "\\Source\\Image\\MouseMove\\TestTooEasy.gif";
                this.pictureBox_Easy.Image = Image.FromFile(path);

            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Easy_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                string path = Application.StartupPath;
                path += "\\Source\\Image\\Original\\TestTooEasy.gif";
                this.pictureBox_Easy.Image = Image.FromFile(path);

            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Difficult_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                // The "too difficult" picture follows the same image swap.
                string path = Application.StartupPath;
                path += "\\Source\\Image\\Original\\TestTooDifficult.gif";
                this.pictureBox_Difficult.Image = Image.FromFile(path);

            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Difficult_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                string path = Application.StartupPath;
                path += "\\Source\\Image\\MouseMove\\TestTooDifficult.gif";
                this.pictureBox_Difficult.Image = Image.FromFile(path);

            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Difficult_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                string path = Application.StartupPath;
                path += "\\Source\\Image\\Click\\TestTooDifficult.gif";
                this.pictureBox_Difficult.Image = Image.FromFile(path);

            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Fit_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                // The "fit" picture follows the same image swap.
                string path = Application.StartupPath;
                path += "\\Source\\Image\\Click\\TestFit.gif";
                this.pictureBox_Fit.Image = Image.FromFile(path);

            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Fit_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                string path = Application.StartupPath;
                path += "\\Source\\Image\\MouseMove\\TestFit.gif";
                this.pictureBox_Fit.Image = Image.FromFile(path);

            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Fit_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                string path = Application.StartupPath;
                path += "\\Source\\Image\\Original\\TestFit.gif";
                this.pictureBox_Fit.Image = Image.FromFile(path);

            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Voice_Click(object sender, System.EventArgs e)
        {
            // Shows the slider with the player's current volume. trackBar_volume_MouseLeave hides
            // it again.
            this.trackBar_volume.Visible = true;
            trackBar_volume.Value = this.Player.settings.volume;
        }

        /// <summary>
        /// Handles a "too easy" rating. The first rise uses the starting step (3 in graded mode, 1
        /// otherwise), and later rises use 2. A rise below 8 stops at 8. At 8, the level stays 8 and
        /// the learner is offered that level instead of a new passage.
        /// </summary>
        private void pictureBox_Easy_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.m_Common.AddDebugInfo(1);
                // Clearing the flag stops the end-of-playback dialog from appearing again for
                // later passages.
                this.m_PopFlag = false;
                // Below 8 the level always moves up, to 8 at most, and a new passage loads.
                if (this.m_DegreeIndex < 8)
                {
                    // Example in graded mode, starting at 3: the step is 3, so min(6, 8) = 6 and
                    // the step becomes 2. The next easy rating gives min(8, 8) = 8. Starting in
                    // normal mode at 5, each rise adds 1.
                    this.m_DegreeIndex = Math.Min(this.m_DegreeIndex + this.m_Step, 8);
                    if (this.m_Step == 3)
                    {
                        this.m_Step = 2;
                    }
                    this.m_Common.AddDebugInfo(4);
                    this.BindUserName(this.m_DegreeIndex);
                }
                else
                {
                    this.m_DegreeIndex += this.m_Step;
                    if (this.m_DegreeIndex > 8)
                    {
                        this.m_DegreeIndex = 8;
                        this.m_Step = 1;
                        // A Yes answer saves the level through pictureBox_Fit_Click. A No answer
                        // keeps level 8 with a step of 1 and loads no new passage.
                        if (MessageBox.Show("您目前适合在第六级进行学习！", "分级测试", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            this.BindUserName(this.m_DegreeIndex);
                            this.pictureBox_Fit_Click(null, null);
                        }
                        return;
                    }
                }
               
                // Same three steps as Test_Load, in the same order. A new passage at the changed
                // level is fetched, a new downloader is created and its first sentence is
                // requested.
                this.Load_dt_T_SENTENCE();
                this.m_Common.AddDebugInfo(2);
                this.AddLoadSentenceEvent();
                this.m_Common.AddDebugInfo(3);
                this.LoadOneSentence();
                this.m_Common.AddDebugInfo(5);
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Difficult_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.m_Common.AddDebugInfo(1);
                // Any difficult rating also sets the step to 1, so later easy ratings rise one
                // level at a time.
                this.m_PopFlag = false;
                this.m_Step = 1;
                // Above 3, the level drops by one and a new passage loads; for example, 5 becomes
                // 4.
                if (this.m_DegreeIndex > 3)
                {
                    this.m_DegreeIndex -= this.m_Step;
                    this.m_Common.AddDebugInfo(4);
                   
                    this.BindUserName(this.m_DegreeIndex);

                }
                else
                {
                    this.m_DegreeIndex -= this.m_Step;
                    // At 3 or below, the level is clamped to 3 (from 3, 2 becomes 3) and the
                    // learner is offered that level. Yes saves it through pictureBox_Fit_Click. No
                    // leaves it at 3 and loads nothing.
                    if (this.m_DegreeIndex < 3)
                    {
                        this.m_DegreeIndex = 3;
                        this.m_Step = 1;
                        if (MessageBox.Show("您目前的英语水平适合在第一级进行学习！您确定吗？", "分级测试", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            this.BindUserName(this.m_DegreeIndex);
                            this.pictureBox_Fit_Click(null, null);
                        }
                        return;
                    }
                }
               
                this.Load_dt_T_SENTENCE();
                this.m_Common.AddDebugInfo(2);
                this.AddLoadSentenceEvent();
                this.m_Common.AddDebugInfo(3);
                this.LoadOneSentence();
                this.m_Common.AddDebugInfo(5);
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }

        private void pictureBox_Fit_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.m_PopFlag = false;
                // With no user row, the rating does nothing.
                if (this.m_Common.g_dtUserInfo != null && this.m_Common.g_dtUserInfo.Rows.Count > 0)
                {
                    // The level is written into the cached user row first and sent to
                    // ChangeDegreeByTest with the user id.
                    this.m_Common.g_dtUserInfo.Rows[0]["CURRENT_DEGREE"] = this.m_DegreeIndex;
                    this.m_Common.ClearParam();
                    this.m_Common.SetParam("T_USER_ID", this.m_Common.USER_INFO_ID.ToString());
                    this.m_Common.SetParam("CURRENT_DEGREE", this.m_DegreeIndex.ToString());
                    object result = this.m_Common.RequestWorkFlow("ChangeDegreeByTest", null, this.m_Common.doc);
                    int nRet = m_Common.ConvertToInt(result);
                    // Only a non-negative result accepts the row change, flags a new article for
                    // the model, opens Dictate and closes this form. A negative result shows a
                    // retry message, and the edited row stays pending.
                    if (nRet >= 0)
                    {
                        this.m_Common.g_dtUserInfo.AcceptChanges();
                        this.m_Model.g_NewArticleFlag = true;
                        this.m_Model.ShowWindow("Dictate", this.m_Common);
                        this.Close();
                    }
                    else
                    {
                        MessageBox.Show("提交不成功，请重试，如果问题仍然存在请与蓝鲸软件工作人员联系！");
                    }
                }
            }
            catch (System.Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }
    }
}
