/*
 * Runs a borderless dictation window. It loads one article's sentences sorted by ORDER_NUMBER and
 * has a TaskManage instance fetch each sentence's .wma file into the Cushion folder under the
 * startup path. The current sentence plays through a hidden Windows Media Player control and is
 * replayed after every stop, delayed by the user's INTERVAL_TIME. The learner types what they
 * hear; a submit compares the text with the sentence's TEXT, colors the first differing word red,
 * stores accepted text in an added Result column and moves m_CurrentIndex on. After the last
 * sentence the article goes out through "SubmitArticle2" and the Review window opens. Server calls
 * share m_Common's one parameter set, so each call clears and refills it right before
 * RequestWorkFlow.
 */
namespace ZalleVex
{
	using System;

	public class Listen : System.Windows.Forms.Form
	{
		/// <summary>
		/// Win32 ShowWindow, used by BindMessage to show a MessageWindow through its handle with
		/// SW_SHOWNOACTIVATE, so the new window does not take focus from the sentence input box.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("User32.dll")]
		public static extern int ShowWindow(System.IntPtr hWnd,short cmdShow);

		/// <summary>
		/// Win32 show command that displays a window at its current size and position without
		/// activating it.
		/// </summary>
		const int SW_SHOWNOACTIVATE = 4;

		/// <summary>
		/// Negated cursor position inside the form at the last mouse-down. Dictate_MouseMove adds
		/// it to the screen cursor position to drag the borderless form: a press at (30,10) gives
		/// (-30,-10), and a cursor at screen (500,300) then puts the form at (470,290).
		/// </summary>
		private System.Drawing.Point mouse_offset;
		/// <summary>
		/// Download manager for the current article, replaced in LoadSentence. Its StatusChanged
		/// event calls back into LoadOneSentence, which queues the next missing sentence file.
		/// </summary>
		private TaskManage m_TaskManager;
		private AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer Player;
		/// <summary>
		/// Sentence rows of the current article with an added Result column; null until
		/// Load_dt_T_SENTENCE runs.
		/// </summary>
		private System.Data.DataTable m_T_SENTENCE = null;
		/// <summary>
		/// Playback rate applied before every play. Dictate_Load sets it to 1, and the speed slider
		/// sets it to Value/10, so it ranges from 0.5 to 1.5.
		/// </summary>
		private double m_PlayRate;
		/// <summary>
		/// Id of the sentence PlaySentence last loaded; submit, answer correction and forum help
		/// all look up rows by it.
		/// </summary>
		private string m_T_SENTENCE_ID;
		/// <summary>
		/// Set by TestDegree. SetAndExecuteTask then runs the "TestDegree" workflow first and
		/// clears this flag only when that call returns a positive number.
		/// </summary>
		private bool m_TestFlag = false;
		/// <summary>
		/// Created in the constructor; PlaySentence and PlayCurrentSentence clear it and append one
		/// item before each play.
		/// </summary>
		private Microsoft.MediaPlayer.Interop.IWMPPlaylist Playlist = null;
		/// <summary>
		/// One-shot delay between the end of playback and the next replay: Player_StatusChange
		/// starts it when the player stops, and its Tick stops it and plays again.
		/// </summary>
		private System.Windows.Forms.Timer timerInternal;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timer_TrackBar;
		/// <summary>
		/// Drives continuous play through the article: each tick moves to the next sentence once
		/// the player is stopped or undefined, and the timer stops itself after the last sentence.
		/// </summary>
		private System.Windows.Forms.Timer timer_PlayList;
		private string m_T_ARTICLE_ID;
		/// <summary>
		/// False after LoadSentence and true once PlayFirstSentence runs, so the first sentence of
		/// an article auto-plays once, even though LoadOneSentence and the download event can both
		/// reach PlayFirstSentence.
		/// </summary>
		private bool m_firstSentenceFlag;
		/// <summary>
		/// Server task id for the article being dictated; set to -1 when a task workflow returns
		/// null, and sent with every judge and submit request.
		/// </summary>
		private int m_T_CURRENT_TASK_ID;
		/// <summary>
		/// Counts sentence files under 1000 bytes met by PlaySentence. The second one switches to
		/// the next article; button_NextArticle_Click and button_SubmitArticle_Click reset it to 0.
		/// </summary>
		private int m_NullSentenceNumber = 0;
		/// <summary>
		/// Start of timing for the current sentence: DICTATE_SPEED is measured from it, and it is
		/// reset after each correct submission.
		/// </summary>
		private System.DateTime m_BeginTime;
		
		/// <summary>
		/// Maps each sentence id, as a string, to whether it has been submitted yet. Only the first
		/// submission of a sentence is reported to the server with "Judge", and only that one can
		/// create a review task.
		/// </summary>
		private System.Collections.Hashtable m_FlagTable = null;
		private Common m_Common = null;
		private Model m_Model = null;
		/// <summary>
		/// View over m_T_SENTENCE sorted by ORDER_NUMBER; m_CurrentIndex is a position in this
		/// view, not in the table.
		/// </summary>
		private System.Data.DataView m_dvT_SENTENCE = null;
		/// <summary>
		/// Start of the whole article, set in PlayFirstSentence; USED_TIME for article submission
		/// and article change is measured from it.
		/// </summary>
		private System.DateTime m_ArticleBeginTime;
		private System.Windows.Forms.Label label_Name;
		private System.Windows.Forms.TrackBar trackBar_volume;
		/// <summary>
		/// Zero-based position of the current sentence in m_dvT_SENTENCE; BindArticleInfo shows it
		/// one-based.
		/// </summary>
		private int m_CurrentIndex = 0;
		private System.Windows.Forms.RichTextBox textBox_Sentence;
		/// <summary>
		/// Time the last LoadOneSentence scan began.
		/// </summary>
		private System.DateTime m_downLoadBegin;
		private System.Windows.Forms.Button button_SubmitSentence;
		private System.Windows.Forms.Label label_Result;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label_Title;
		private System.Windows.Forms.TrackBar trackBar_SpeedControl;
		private System.Windows.Forms.Label label_ArticleInfo;
		/// <summary>
		/// Loaded with the filter 1 = 2, which matches no rows, so it holds only the table's
		/// columns; SetReviewTask calls AcceptChanges on it.
		/// </summary>
		private System.Data.DataTable m_dtREVIEW_TASK = null;
		private System.Windows.Forms.PictureBox pictureBox_Correct;
		private System.Windows.Forms.PictureBox pictureBox_Quit;
		private System.Windows.Forms.PictureBox pictureBox_Study;
		private System.Windows.Forms.PictureBox pictureBox_Review;
		private System.Windows.Forms.PictureBox pictureBoxTest;
		private System.Windows.Forms.PictureBox pictureBox_QuickStart;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox_Speed;
		private System.Windows.Forms.PictureBox pictureBox_voice;
		private System.Windows.Forms.PictureBox pictureBox_Next;
		private System.Windows.Forms.PictureBox pictureBox_Previous;
		private System.Windows.Forms.PictureBox pictureBox_Pause;
		private System.Windows.Forms.PictureBox pictureBox_Play;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ToolTip toolTip_Message;
		/// <summary>
		/// Kept apart from m_TestFlag. Dictate_Load sets it when CheckVer returns -1 or -4, and
		/// ContinuePractice uses it only to choose which message to show when the level's material
		/// has run out.
		/// </summary>
		private bool m_Test_flag = false;
		private System.Windows.Forms.PictureBox pictureBox_Tool;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip_Tool;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_UpdateRegister;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_UpdatePassword;
		private System.Windows.Forms.ToolStripMenuItem ChargeCard;
		private System.Windows.Forms.Label label_VER;
		private System.Windows.Forms.Label label_StudyTime;
		private System.Windows.Forms.LinkLabel linkLabel_Service;
		private System.Windows.Forms.LinkLabel linkLabel_Error;
		/// <summary>
		/// True at start and again after Pause. The next text change or Next click sends one
		/// "AskService" request and clears it.
		/// </summary>
		private bool m_initionalFlag = true;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Timer timer_Message;
		private System.Windows.Forms.WebBrowser webBrowser2;
		private System.Windows.Forms.WebBrowser webBrowser1;
		private System.Windows.Forms.LinkLabel linkLabel_Help;
		/// <summary>
		/// Long-lived requester whose StatusChangedRet event feeds BindMessage. Dictate_Load starts
		/// the first "GetMessageNumber" poll, and timer_Message repeats it every 6000 ms.
		/// </summary>
		private ThreadRequestService m_ThreadRequestServiceMessage;
		private System.Windows.Forms.Timer timer_AlertRecharge;
		private System.Windows.Forms.PictureBox pictureBox_MessageFlash;
		private System.Windows.Forms.Label label_ServiceOnLine;

		/// <summary>
		/// Fetches the empty review-task table, builds the controls, then creates the playlist.
		/// Player exists only after InitializeComponent, so newPlaylist must stay after it. If
		/// anything throws, Playlist stays null; an exception whose text mentions newPlaylist makes
		/// the window ask for a newer media player, and any other is logged.
		/// </summary>
		public Listen(Common common, Model model)
		{
			try
			{
				this.m_Common = common;
				this.m_Model = model;

				m_dtREVIEW_TASK = m_Common.GetDataTable("T_REVIEW_TASK"," 1 = 2");
				
				InitializeComponent();
				m_Common.AddDebugInfo(1);

				m_FlagTable = new System.Collections.Hashtable();
				m_Common.AddDebugInfo(2);

				m_Common.AddDebugInfo(3);
				Playlist = Player.newPlaylist("media", "");
				m_Common.AddDebugInfo(4);

				// Only the user whose code is "002" sees the material-correction button.
				if(m_Common.userCode=="002"){
					this.pictureBox_Correct.Visible = true;
				}
				

			}
			catch(System.Exception ex)
			{
				string strMessage = ex.ToString();

				// The exception text is searched for the method name, so this message appears only
				// when the playlist creation failed.
				if(strMessage.IndexOf("newPlaylist")!=-1){
					System.Windows.Forms.MessageBox.Show("系统要求安装Mediaplayer9以上版本播放器，否则无法正常使用");
				}else{
					m_Common.TrackError(ex);
				}
			}
		}

		/// <summary>
		/// Loads the sentences of one article, adds a Result column for the learner's accepted
		/// answers, and marks every sentence as not yet submitted in m_FlagTable. When no rows come
		/// back, m_dvT_SENTENCE and the flags stay as they were.
		/// </summary>
		private void Load_dt_T_SENTENCE(string article_ID)
		{
			try
			{
				m_Common.AddDebugInfo(1);

				m_T_ARTICLE_ID = article_ID;

				m_T_SENTENCE = m_Common.GetDataTable("T_SENTENCE","T_ARTICLE_ID = " + article_ID + " order by ORDER_NUMBER");

				m_Common.AddDebugInfo(2);

				if(m_T_SENTENCE!=null && m_T_SENTENCE.Rows.Count>0)
				{
					m_Common.AddDebugInfo(3);

					// Client-side column only: it stays DBNull until a sentence is accepted, and
					// CheckAnswer and button_NextArticle_Click read it.
					m_T_SENTENCE.Columns.Add("Result",typeof(System.String));

					// The view sorts again by ORDER_NUMBER, so m_CurrentIndex follows reading
					// order whatever order GetDataTable returned.
					m_dvT_SENTENCE = new System.Data.DataView(m_T_SENTENCE,"","ORDER_NUMBER",System.Data.DataViewRowState.CurrentRows);

					for(int i=0;i<m_dvT_SENTENCE.Count;i++)
					{
						m_Common.AddDebugInfo(5);
						// Keys are strings; entries left by an earlier article stay in the table,
						// and a repeated id is simply overwritten with false.
						this.m_FlagTable[System.Convert.ToString(m_dvT_SENTENCE[i]["T_SENTENCE_ID"])] = false ;
					}
				}
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Left-pads a number to three digits: 7 becomes "007" in the first branch, which makes it
		/// three long, so the second check passes it by; 42 becomes "042"; 123 and 1234 come back
		/// unchanged.
		/// </summary>
		private string FormatID(int id)
		{

			try
			{
				m_Common.AddDebugInfo(1);

				string strID = id.ToString();
				if(strID.Length==1){
					strID = "00" + strID;
				}
				if(strID.Length==2){
					strID = "0" + strID;
				}

				return strID;
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
				return null;
			}
		}

		/// <summary>
		/// Queues sentence downloads one at a time. It walks the view in order: the first file
		/// missing from Cushion gets a StartTask and ends the scan, and each StatusChanged event
		/// runs this again for the next one. Once every file exists, a second pass restarts the
		/// first file that is empty or gone, and only a clean second pass calls
		/// StartDownloadUpdate. Example with five sentences where file three is missing: sentence
		/// one plays if not yet started, readyFlag reaches 1, then file three is queued and the
		/// scan stops.
		/// </summary>
		private void LoadOneSentence()
		{
			try
			{
				bool isFinish = false;

				m_downLoadBegin = System.DateTime.Now;

				m_Common.AddDebugInfo(1);

				string savePath = System.Windows.Forms.Application.StartupPath + @"\Cushion";


				if(this.m_dvT_SENTENCE!=null)
				{
					System.Data.DataView dvT_SENTENCE = this.m_dvT_SENTENCE;
					int readyFlag = 0;

					m_Common.AddDebugInfo(2);

					for(int i=0;i<dvT_SENTENCE.Count;i++)
					{
						string T_SENTENCE_ID = dvT_SENTENCE[i]["T_SENTENCE_ID"].ToString();
						// Both passes build the same path as PlaySentence: Cushion, then
						// GetSentenceNumber of the id, then ".wma".
						string filePath = savePath + string.Format(@"\{0}.wma",m_Common.GetSentenceNumber(T_SENTENCE_ID));

						m_Common.AddDebugInfo(3);

						if(!(System.IO.File.Exists(filePath)))
						{
							m_Common.AddDebugInfo(4);
							string strT_SENTENCE_ID = dvT_SENTENCE[i]["T_SENTENCE_ID"].ToString();

							// The first two sentences pass true as StartTask's last argument and
							// all later ones pass false.
							if(i<2)
							{
								m_TaskManager.StartTask(ref strT_SENTENCE_ID,m_Common.userCode,m_Common.g_Authentication,true);
							}
							else
							{
								m_TaskManager.StartTask(ref strT_SENTENCE_ID,m_Common.userCode,m_Common.g_Authentication,false);
							}
							dvT_SENTENCE[i].EndEdit();

							// A sentence is still to come: not every sentence is ready.
							readyFlag = -1;
							break;
						}

						m_Common.AddDebugInfo(5);

						// The first sentence plays as soon as its file is on disk, without waiting
						// for the rest.
						if(i==0 && !m_firstSentenceFlag)
						{
							PlayFirstSentence(dvT_SENTENCE[i]["T_SENTENCE_ID"].ToString());
						}

						dvT_SENTENCE[i].EndEdit();
						m_Common.AddDebugInfo(6);

						// readyFlag ends equal to the last index only when the loop ran to the end
						// without a break. An empty view leaves it at 0, which never equals -1, so
						// an empty article never finishes.
						readyFlag = i;

					}

					if(readyFlag == dvT_SENTENCE.Count - 1)
					{

						// Reset because the second pass uses the same end-of-loop test.
						readyFlag = 0;

						for(int i=0;i<dvT_SENTENCE.Count;i++)
						{
							string T_SENTENCE_ID = dvT_SENTENCE[i]["T_SENTENCE_ID"].ToString();
							string filePath = savePath + string.Format(@"\{0}.wma",m_Common.GetSentenceNumber(T_SENTENCE_ID));

							if(System.IO.File.Exists(filePath))
							{
								System.IO.FileInfo currentFile = new System.IO.FileInfo(filePath);

								// A zero-length file counts as a failed download and is requested
								// again.
								if(currentFile.Length == 0)
								{
									string strT_SENTENCE_ID1 = dvT_SENTENCE[i]["T_SENTENCE_ID"].ToString();
									m_TaskManager.StartTask(ref strT_SENTENCE_ID1,m_Common.userCode,m_Common.g_Authentication,false);
									dvT_SENTENCE[i].EndEdit();
									readyFlag = -1;
									break;
								}
							}
							else
							{
								string strT_SENTENCE_ID1 = dvT_SENTENCE[i]["T_SENTENCE_ID"].ToString();
								m_TaskManager.StartTask(ref strT_SENTENCE_ID1,m_Common.userCode,m_Common.g_Authentication,false);
								dvT_SENTENCE[i].EndEdit();
								readyFlag = -1;
								break;
							}

							readyFlag = i;
						}

						if(readyFlag == dvT_SENTENCE.Count - 1 )
						{
							isFinish = true;
						}
					}

					m_Common.AddDebugInfo(7);
					//当所有的声音都已经下载完了，那么通知启动下一步的过程：
					if(isFinish)
					{
						m_Common.AddDebugInfo(8);
						// Reached only when every sentence file exists and is non-empty.
						m_TaskManager.StartDownloadUpdate(m_Common.userCode,m_Common.g_Authentication);
						m_Common.AddDebugInfo(9);
					}//end if(isFinish)
				}
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Starts downloads for the article already loaded by Load_dt_T_SENTENCE. The new
		/// TaskManage must be subscribed before LoadOneSentence queues its first file, and
		/// m_firstSentenceFlag is reset first so the new article's first sentence auto-plays.
		/// </summary>
		private void LoadSentence()
		{
			try
			{
				m_Common.AddDebugInfo(1);

				// The window stops hearing from the downloads of the article before.
				if(m_TaskManager != null)
					m_TaskManager.StatusChanged -= new TaskManage.StatusEventHandler(this.m_TaskManager_StatusChanged);

				m_TaskManager = new TaskManage(m_Common.g_Url,m_Common.userCode,m_Common.USER_INFO_ID,this.m_Common);

				m_TaskManager.StatusChanged += new TaskManage.StatusEventHandler(this.m_TaskManager_StatusChanged);

				m_firstSentenceFlag = false;

				m_Common.AddDebugInfo(2);

				LoadOneSentence();

				m_Common.AddDebugInfo(3);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Handles a finished download: fileName is used as a sentence id. It queues the next
		/// missing file and, when nothing has played yet, plays the sentence whose download just
		/// finished. Null inputs are thrown into its own catch and end up in TrackError.
		/// </summary>
		private void m_TaskManager_StatusChanged(string fileName,object sender)
		{
			try
			{
				m_Common.AddDebugInfo(1);

				string T_SENTENCE_ID = fileName;

				if(this.m_T_SENTENCE == null){
					throw new System.Exception("m_T_SENTENCE 为空");
				}

				if(null == T_SENTENCE_ID){
					throw new System.Exception("T_SENTENCE_ID 为空");
				}

				

				m_Common.AddDebugInfo(2);

				LoadOneSentence();

				if(!m_firstSentenceFlag)
				{
					PlayFirstSentence(T_SENTENCE_ID);
				}

				m_Common.AddDebugInfo(4);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}
	

		/// <summary>
		/// Sets the flag before playing, so a download event that arrives during PlaySentence
		/// cannot start a second first play. It stops any pending replay from the previous article
		/// and restarts both the sentence clock and the article clock.
		/// </summary>
		private void PlayFirstSentence(string T_SENTENCE_ID)
		{
			try
			{
				m_Common.AddDebugInfo(3);
				m_firstSentenceFlag = true;

				timerInternal.Stop();

				PlaySentence(T_SENTENCE_ID);

				m_BeginTime = System.DateTime.Now;
				m_ArticleBeginTime = System.DateTime.Now;
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer-built layout. The hidden Player raises StatusChange. The volume slider runs
		/// 0–100, and the speed slider runs 5–15, which maps to rates 0.5–1.5. timer_Message fires
		/// every 6000 ms and timer_AlertRecharge every 540000 ms, that is nine minutes. The form
		/// has no border or control box, so Dictate_MouseDown and Dictate_MouseMove do the
		/// dragging.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Listen));
            this.Player = new AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer();
            this.timerInternal = new System.Windows.Forms.Timer(this.components);
            this.timer_TrackBar = new System.Windows.Forms.Timer(this.components);
            this.timer_PlayList = new System.Windows.Forms.Timer(this.components);
            this.label_Name = new System.Windows.Forms.Label();
            this.trackBar_volume = new System.Windows.Forms.TrackBar();
            this.textBox_Sentence = new System.Windows.Forms.RichTextBox();
            this.button_SubmitSentence = new System.Windows.Forms.Button();
            this.label_Result = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label_Title = new System.Windows.Forms.Label();
            this.trackBar_SpeedControl = new System.Windows.Forms.TrackBar();
            this.label_ArticleInfo = new System.Windows.Forms.Label();
            this.pictureBox_Correct = new System.Windows.Forms.PictureBox();
            this.pictureBox_Quit = new System.Windows.Forms.PictureBox();
            this.pictureBox_Study = new System.Windows.Forms.PictureBox();
            this.pictureBox_Review = new System.Windows.Forms.PictureBox();
            this.pictureBoxTest = new System.Windows.Forms.PictureBox();
            this.pictureBox_QuickStart = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox_Speed = new System.Windows.Forms.PictureBox();
            this.pictureBox_voice = new System.Windows.Forms.PictureBox();
            this.pictureBox_Next = new System.Windows.Forms.PictureBox();
            this.pictureBox_Previous = new System.Windows.Forms.PictureBox();
            this.pictureBox_Pause = new System.Windows.Forms.PictureBox();
            this.pictureBox_Play = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.toolTip_Message = new System.Windows.Forms.ToolTip(this.components);
            this.pictureBox_Tool = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip_Tool = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuItem_UpdateRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_UpdatePassword = new System.Windows.Forms.ToolStripMenuItem();
            this.ChargeCard = new System.Windows.Forms.ToolStripMenuItem();
            this.label_VER = new System.Windows.Forms.Label();
            this.label_StudyTime = new System.Windows.Forms.Label();
            this.linkLabel_Service = new System.Windows.Forms.LinkLabel();
            this.linkLabel_Error = new System.Windows.Forms.LinkLabel();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.timer_Message = new System.Windows.Forms.Timer(this.components);
            this.webBrowser2 = new System.Windows.Forms.WebBrowser();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.linkLabel_Help = new System.Windows.Forms.LinkLabel();
            this.timer_AlertRecharge = new System.Windows.Forms.Timer(this.components);
            this.pictureBox_MessageFlash = new System.Windows.Forms.PictureBox();
            this.label_ServiceOnLine = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.Player)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_volume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_SpeedControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Correct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Quit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Study)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Review)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_QuickStart)).BeginInit();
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
            this.Player.Location = new System.Drawing.Point(547, 27);
            this.Player.Name = "Player";
            this.Player.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("Player.OcxState")));
            this.Player.Size = new System.Drawing.Size(112, 27);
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
            // label_Name
            // 
            this.label_Name.AutoSize = true;
            this.label_Name.BackColor = System.Drawing.Color.Transparent;
            this.label_Name.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label_Name.Location = new System.Drawing.Point(158, 9);
            this.label_Name.Name = "label_Name";
            this.label_Name.Size = new System.Drawing.Size(0, 12);
            this.label_Name.TabIndex = 45;
            // 
            // trackBar_volume
            // 
            this.trackBar_volume.Location = new System.Drawing.Point(288, 405);
            this.trackBar_volume.Maximum = 100;
            this.trackBar_volume.Name = "trackBar_volume";
            this.trackBar_volume.Size = new System.Drawing.Size(104, 45);
            this.trackBar_volume.TabIndex = 51;
            this.trackBar_volume.TickFrequency = 10;
            this.trackBar_volume.Visible = false;
            this.trackBar_volume.MouseLeave += new System.EventHandler(this.trackBar_volume_MouseLeave);
            this.trackBar_volume.Scroll += new System.EventHandler(this.trackBar_volume_Scroll);
            // 
            // textBox_Sentence
            // 
            this.textBox_Sentence.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(147)))), ((int)(((byte)(223)))));
            this.textBox_Sentence.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_Sentence.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_Sentence.Location = new System.Drawing.Point(11, 449);
            this.textBox_Sentence.Name = "textBox_Sentence";
            this.textBox_Sentence.Size = new System.Drawing.Size(528, 107);
            this.textBox_Sentence.TabIndex = 58;
            this.textBox_Sentence.Text = "";
            this.textBox_Sentence.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_Sentence_KeyUp);
            this.textBox_Sentence.TextChanged += new System.EventHandler(this.textBox_Sentence_TextChanged);
            // 
            // button_SubmitSentence
            // 
            this.button_SubmitSentence.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(147)))), ((int)(((byte)(223)))));
            this.button_SubmitSentence.Image = ((System.Drawing.Image)(resources.GetObject("button_SubmitSentence.Image")));
            this.button_SubmitSentence.Location = new System.Drawing.Point(426, 565);
            this.button_SubmitSentence.Name = "button_SubmitSentence";
            this.button_SubmitSentence.Size = new System.Drawing.Size(116, 24);
            this.button_SubmitSentence.TabIndex = 59;
            this.toolTip_Message.SetToolTip(this.button_SubmitSentence, "提交本句");
            this.button_SubmitSentence.UseVisualStyleBackColor = false;
            this.button_SubmitSentence.Click += new System.EventHandler(this.button_SubmitSentence_Click);
            // 
            // label_Result
            // 
            this.label_Result.BackColor = System.Drawing.Color.Transparent;
            this.label_Result.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Result.ForeColor = System.Drawing.Color.Snow;
            this.label_Result.Location = new System.Drawing.Point(12, 191);
            this.label_Result.Name = "label_Result";
            this.label_Result.Size = new System.Drawing.Size(526, 158);
            this.label_Result.TabIndex = 61;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label3.Location = new System.Drawing.Point(19, 172);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 62;
            this.label3.Text = "答案提示：";
            // 
            // label_Title
            // 
            this.label_Title.AutoSize = true;
            this.label_Title.BackColor = System.Drawing.Color.Transparent;
            this.label_Title.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label_Title.Location = new System.Drawing.Point(14, 137);
            this.label_Title.Name = "label_Title";
            this.label_Title.Size = new System.Drawing.Size(0, 12);
            this.label_Title.TabIndex = 67;
            // 
            // trackBar_SpeedControl
            // 
            this.trackBar_SpeedControl.Location = new System.Drawing.Point(378, 405);
            this.trackBar_SpeedControl.Maximum = 15;
            this.trackBar_SpeedControl.Minimum = 5;
            this.trackBar_SpeedControl.Name = "trackBar_SpeedControl";
            this.trackBar_SpeedControl.Size = new System.Drawing.Size(104, 45);
            this.trackBar_SpeedControl.TabIndex = 70;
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
            this.label_ArticleInfo.Location = new System.Drawing.Point(14, 110);
            this.label_ArticleInfo.Name = "label_ArticleInfo";
            this.label_ArticleInfo.Size = new System.Drawing.Size(0, 12);
            this.label_ArticleInfo.TabIndex = 71;
            // 
            // pictureBox_Correct
            // 
            this.pictureBox_Correct.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Correct.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Correct.Image")));
            this.pictureBox_Correct.Location = new System.Drawing.Point(547, 22);
            this.pictureBox_Correct.Name = "pictureBox_Correct";
            this.pictureBox_Correct.Size = new System.Drawing.Size(90, 46);
            this.pictureBox_Correct.TabIndex = 86;
            this.pictureBox_Correct.TabStop = false;
            this.pictureBox_Correct.Visible = false;
            this.pictureBox_Correct.Click += new System.EventHandler(this.pictureBox_Correct_Click);
            // 
            // pictureBox_Quit
            // 
            this.pictureBox_Quit.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Quit.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Quit.Image")));
            this.pictureBox_Quit.Location = new System.Drawing.Point(456, 27);
            this.pictureBox_Quit.Name = "pictureBox_Quit";
            this.pictureBox_Quit.Size = new System.Drawing.Size(90, 46);
            this.pictureBox_Quit.TabIndex = 85;
            this.pictureBox_Quit.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_Quit, "退出系统，结束当前的学习");
            this.pictureBox_Quit.MouseLeave += new System.EventHandler(this.pictureBox_Quit_MouseLeave);
            this.pictureBox_Quit.Click += new System.EventHandler(this.pictureBox_Quit_Click);
            this.pictureBox_Quit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Quit_MouseDown);
            this.pictureBox_Quit.MouseEnter += new System.EventHandler(this.pictureBox_Quit_MouseEnter);
            // 
            // pictureBox_Study
            // 
            this.pictureBox_Study.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Study.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Study.Image")));
            this.pictureBox_Study.Location = new System.Drawing.Point(274, 27);
            this.pictureBox_Study.Name = "pictureBox_Study";
            this.pictureBox_Study.Size = new System.Drawing.Size(88, 46);
            this.pictureBox_Study.TabIndex = 84;
            this.pictureBox_Study.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_Study, "以文章的形式学习新内容");
            this.pictureBox_Study.MouseLeave += new System.EventHandler(this.pictureBox_Study_MouseLeave);
            this.pictureBox_Study.Click += new System.EventHandler(this.pictureBox_Study_Click);
            this.pictureBox_Study.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Study_MouseDown);
            this.pictureBox_Study.MouseEnter += new System.EventHandler(this.pictureBox_Study_MouseEnter);
            // 
            // pictureBox_Review
            // 
            this.pictureBox_Review.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Review.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Review.Image")));
            this.pictureBox_Review.Location = new System.Drawing.Point(183, 27);
            this.pictureBox_Review.Name = "pictureBox_Review";
            this.pictureBox_Review.Size = new System.Drawing.Size(90, 46);
            this.pictureBox_Review.TabIndex = 83;
            this.pictureBox_Review.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_Review, "每天都必须完成的任务");
            this.pictureBox_Review.MouseLeave += new System.EventHandler(this.pictureBox_Review_MouseLeave);
            this.pictureBox_Review.Click += new System.EventHandler(this.pictureBox_Review_Click);
            this.pictureBox_Review.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_Review_MouseDown);
            this.pictureBox_Review.MouseEnter += new System.EventHandler(this.pictureBox_Review_MouseEnter);
            // 
            // pictureBoxTest
            // 
            this.pictureBoxTest.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxTest.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxTest.Image")));
            this.pictureBoxTest.Location = new System.Drawing.Point(92, 27);
            this.pictureBoxTest.Name = "pictureBoxTest";
            this.pictureBoxTest.Size = new System.Drawing.Size(90, 46);
            this.pictureBoxTest.TabIndex = 82;
            this.pictureBoxTest.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBoxTest, "对于初学者，可以通过水平测试来帮自己选定合适的难度。");
            this.pictureBoxTest.MouseLeave += new System.EventHandler(this.pictureBoxTest_MouseLeave);
            this.pictureBoxTest.Click += new System.EventHandler(this.pictureBoxTest_Click);
            this.pictureBoxTest.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxTest_MouseDown);
            this.pictureBoxTest.MouseEnter += new System.EventHandler(this.pictureBoxTest_MouseEnter);
            // 
            // pictureBox_QuickStart
            // 
            this.pictureBox_QuickStart.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_QuickStart.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_QuickStart.Image")));
            this.pictureBox_QuickStart.Location = new System.Drawing.Point(-1, 27);
            this.pictureBox_QuickStart.Name = "pictureBox_QuickStart";
            this.pictureBox_QuickStart.Size = new System.Drawing.Size(92, 43);
            this.pictureBox_QuickStart.TabIndex = 81;
            this.pictureBox_QuickStart.TabStop = false;
            this.toolTip_Message.SetToolTip(this.pictureBox_QuickStart, "显示入门指南，以帮助用户更好的使用本系统。");
            this.pictureBox_QuickStart.MouseLeave += new System.EventHandler(this.pictureBox_QuickStart_MouseLeave);
            this.pictureBox_QuickStart.Click += new System.EventHandler(this.pictureBox_QuickStart_Click);
            this.pictureBox_QuickStart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_QuickStart_MouseDown);
            this.pictureBox_QuickStart.MouseEnter += new System.EventHandler(this.pictureBox_QuickStart_MouseEnter);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(632, 11);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(102, 30);
            this.pictureBox1.TabIndex = 87;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox_Speed
            // 
            this.pictureBox_Speed.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Speed.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Speed.Image")));
            this.pictureBox_Speed.Location = new System.Drawing.Point(378, 368);
            this.pictureBox_Speed.Name = "pictureBox_Speed";
            this.pictureBox_Speed.Size = new System.Drawing.Size(71, 31);
            this.pictureBox_Speed.TabIndex = 105;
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
            this.pictureBox_voice.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_voice.Image")));
            this.pictureBox_voice.Location = new System.Drawing.Point(288, 368);
            this.pictureBox_voice.Name = "pictureBox_voice";
            this.pictureBox_voice.Size = new System.Drawing.Size(69, 31);
            this.pictureBox_voice.TabIndex = 104;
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
            this.pictureBox_Next.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Next.Image")));
            this.pictureBox_Next.Location = new System.Drawing.Point(162, 365);
            this.pictureBox_Next.Name = "pictureBox_Next";
            this.pictureBox_Next.Size = new System.Drawing.Size(43, 46);
            this.pictureBox_Next.TabIndex = 103;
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
            this.pictureBox_Previous.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Previous.Image")));
            this.pictureBox_Previous.Location = new System.Drawing.Point(112, 365);
            this.pictureBox_Previous.Name = "pictureBox_Previous";
            this.pictureBox_Previous.Size = new System.Drawing.Size(43, 46);
            this.pictureBox_Previous.TabIndex = 102;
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
            this.pictureBox_Pause.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Pause.Image")));
            this.pictureBox_Pause.Location = new System.Drawing.Point(62, 365);
            this.pictureBox_Pause.Name = "pictureBox_Pause";
            this.pictureBox_Pause.Size = new System.Drawing.Size(43, 46);
            this.pictureBox_Pause.TabIndex = 101;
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
            this.pictureBox_Play.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Play.Image")));
            this.pictureBox_Play.Location = new System.Drawing.Point(13, 365);
            this.pictureBox_Play.Name = "pictureBox_Play";
            this.pictureBox_Play.Size = new System.Drawing.Size(43, 46);
            this.pictureBox_Play.TabIndex = 100;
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
            this.label1.TabIndex = 106;
            this.label1.Text = "超分贝英语(V5.3)";
            // 
            // label2
            // 
            this.label2.AutoEllipsis = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("SimSun", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.label2.Location = new System.Drawing.Point(548, 426);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(186, 151);
            this.label2.TabIndex = 107;
            this.label2.Text = "    请将听到的句子写在左侧的输入区内，完成后点击“OK”按钮或者回车，正确后自动进入下一句的听写。在整篇文章听写完以后系统记录学习结果。";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.label4.Location = new System.Drawing.Point(12, 426);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(425, 12);
            this.label4.TabIndex = 108;
            this.label4.Text = "输入区：系统会重复播放当前句子，直到您在下方正确输入句子的内容并提交。";
            // 
            // pictureBox_Tool
            // 
            this.pictureBox_Tool.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_Tool.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_Tool.Image")));
            this.pictureBox_Tool.Location = new System.Drawing.Point(364, 27);
            this.pictureBox_Tool.Name = "pictureBox_Tool";
            this.pictureBox_Tool.Size = new System.Drawing.Size(90, 46);
            this.pictureBox_Tool.TabIndex = 111;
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
            this.ChargeCard});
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
            // ChargeCard
            // 
            this.ChargeCard.Name = "ChargeCard";
            this.ChargeCard.Size = new System.Drawing.Size(142, 22);
            this.ChargeCard.Text = "充值";
            this.ChargeCard.Click += new System.EventHandler(this.ChargeCard_Click);
            // 
            // label_VER
            // 
            this.label_VER.AutoSize = true;
            this.label_VER.BackColor = System.Drawing.Color.Transparent;
            this.label_VER.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_VER.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.label_VER.Location = new System.Drawing.Point(159, 338);
            this.label_VER.Name = "label_VER";
            this.label_VER.Size = new System.Drawing.Size(0, 12);
            this.label_VER.TabIndex = 112;
            // 
            // label_StudyTime
            // 
            this.label_StudyTime.AutoSize = true;
            this.label_StudyTime.BackColor = System.Drawing.Color.Transparent;
            this.label_StudyTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.label_StudyTime.Location = new System.Drawing.Point(14, 338);
            this.label_StudyTime.Name = "label_StudyTime";
            this.label_StudyTime.Size = new System.Drawing.Size(0, 12);
            this.label_StudyTime.TabIndex = 115;
            // 
            // linkLabel_Service
            // 
            this.linkLabel_Service.AutoSize = true;
            this.linkLabel_Service.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel_Service.LinkColor = System.Drawing.Color.Snow;
            this.linkLabel_Service.Location = new System.Drawing.Point(584, 501);
            this.linkLabel_Service.Name = "linkLabel_Service";
            this.linkLabel_Service.Size = new System.Drawing.Size(53, 12);
            this.linkLabel_Service.TabIndex = 116;
            this.linkLabel_Service.TabStop = true;
            this.linkLabel_Service.Text = "在线客服";
            this.linkLabel_Service.Visible = false;
            this.linkLabel_Service.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_Service_LinkClicked);
            // 
            // linkLabel_Error
            // 
            this.linkLabel_Error.AutoSize = true;
            this.linkLabel_Error.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel_Error.LinkColor = System.Drawing.Color.Firebrick;
            this.linkLabel_Error.Location = new System.Drawing.Point(471, 172);
            this.linkLabel_Error.Name = "linkLabel_Error";
            this.linkLabel_Error.Size = new System.Drawing.Size(53, 12);
            this.linkLabel_Error.TabIndex = 117;
            this.linkLabel_Error.TabStop = true;
            this.linkLabel_Error.Text = "答案有误";
            this.linkLabel_Error.Visible = false;
            this.linkLabel_Error.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_Error_LinkClicked);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(545, 475);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 118;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(632, 474);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(100, 21);
            this.textBox1.TabIndex = 119;
            this.textBox1.Visible = false;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // timer_Message
            // 
            this.timer_Message.Interval = 6000;
            this.timer_Message.Tick += new System.EventHandler(this.timer_Message_Tick);
            // 
            // webBrowser2
            // 
            this.webBrowser2.Location = new System.Drawing.Point(546, 167);
            this.webBrowser2.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser2.Name = "webBrowser2";
            this.webBrowser2.ScrollBarsEnabled = false;
            this.webBrowser2.Size = new System.Drawing.Size(197, 188);
            this.webBrowser2.TabIndex = 121;
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new System.Drawing.Point(287, 65);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(455, 56);
            this.webBrowser1.TabIndex = 120;
            // 
            // linkLabel_Help
            // 
            this.linkLabel_Help.AutoSize = true;
            this.linkLabel_Help.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel_Help.LinkColor = System.Drawing.Color.Firebrick;
            this.linkLabel_Help.Location = new System.Drawing.Point(360, 172);
            this.linkLabel_Help.Name = "linkLabel_Help";
            this.linkLabel_Help.Size = new System.Drawing.Size(89, 12);
            this.linkLabel_Help.TabIndex = 122;
            this.linkLabel_Help.TabStop = true;
            this.linkLabel_Help.Text = "到论坛寻求帮助";
            this.linkLabel_Help.Visible = false;
            this.linkLabel_Help.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_Help_LinkClicked);
            // 
            // timer_AlertRecharge
            // 
            this.timer_AlertRecharge.Interval = 540000;
            this.timer_AlertRecharge.Tick += new System.EventHandler(this.timer_AlertRecharge_Tick);
            // 
            // pictureBox_MessageFlash
            // 
            this.pictureBox_MessageFlash.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_MessageFlash.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_MessageFlash.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_MessageFlash.Image")));
            this.pictureBox_MessageFlash.Location = new System.Drawing.Point(107, 68);
            this.pictureBox_MessageFlash.Name = "pictureBox_MessageFlash";
            this.pictureBox_MessageFlash.Size = new System.Drawing.Size(115, 34);
            this.pictureBox_MessageFlash.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_MessageFlash.TabIndex = 127;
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
            this.label_ServiceOnLine.Location = new System.Drawing.Point(14, 80);
            this.label_ServiceOnLine.Name = "label_ServiceOnLine";
            this.label_ServiceOnLine.Size = new System.Drawing.Size(93, 20);
            this.label_ServiceOnLine.TabIndex = 128;
            this.label_ServiceOnLine.Text = "在线客服";
            this.label_ServiceOnLine.Click += new System.EventHandler(this.label_ServiceOnLine_Click);
            // 
            // Listen
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(751, 601);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox_MessageFlash);
            this.Controls.Add(this.label_ServiceOnLine);
            this.Controls.Add(this.linkLabel_Help);
            this.Controls.Add(this.webBrowser2);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.linkLabel_Error);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.linkLabel_Service);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label_StudyTime);
            this.Controls.Add(this.label_VER);
            this.Controls.Add(this.pictureBox_Tool);
            this.Controls.Add(this.trackBar_SpeedControl);
            this.Controls.Add(this.trackBar_volume);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox_Quit);
            this.Controls.Add(this.pictureBox_Speed);
            this.Controls.Add(this.pictureBox_voice);
            this.Controls.Add(this.pictureBox_Next);
            this.Controls.Add(this.pictureBox_Previous);
            this.Controls.Add(this.pictureBox_Pause);
            this.Controls.Add(this.pictureBox_Play);
            this.Controls.Add(this.pictureBox_Study);
            this.Controls.Add(this.pictureBox_Review);
            this.Controls.Add(this.pictureBox_Correct);
            this.Controls.Add(this.pictureBoxTest);
            this.Controls.Add(this.pictureBox_QuickStart);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label_Title);
            this.Controls.Add(this.label_ArticleInfo);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label_Name);
            this.Controls.Add(this.button_SubmitSentence);
            this.Controls.Add(this.label_Result);
            this.Controls.Add(this.textBox_Sentence);
            this.Controls.Add(this.Player);
            this.Font = new System.Drawing.Font("SimSun", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Listen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "学习新文章";
            this.Load += new System.EventHandler(this.Dictate_Load);
            this.Closed += new System.EventHandler(this.Dictate_Closed);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Dictate_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Dictate_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.Player)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_volume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_SpeedControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Correct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Quit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Study)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Review)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_QuickStart)).EndInit();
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

		/// <summary>
		/// Startup sequence: reports entry, loads two embedded web pages, starts message polling,
		/// then checks the account with "CheckVer". Result -1 sets m_Test_flag; -4 warns, sets
		/// m_Test_flag and starts the nine-minute reminder; 2 only warns; -2 and -3 show a modal
		/// recharge or activation dialog and quit unless it returns Yes. It then reloads the user
		/// row and either runs a level test or resumes practice.
		/// </summary>
		private void Dictate_Load(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.SendMessage("静默消息：进入学习界面！",m_Common.USER_INFO_ID.ToString(),m_Common.userCode);

				webBrowser1.Url = new Uri("http://www.ads.example/advert_g_468.aspx");
				webBrowser2.Url = new Uri("http://www.ads.example/advert_g_200.aspx");

				this.timer_Message.Start();

				m_PlayRate = 1;
				m_Common.AddDebugInfo(1);
				// ClearParam drops parameters left over from earlier calls, since RequestWorkFlow
				// sends whatever set m_Common currently holds.
				m_Common.ClearParam();
				m_Common.SetParam("T_USER_ID",m_Common.USER_INFO_ID.ToString());
				
				object oRet = m_Common.RequestWorkFlow("CheckVer",null,m_Common.doc);

				

				// The validity label is refreshed whatever CheckVer returned.
				BindVER();

				int nRet = m_Common.ConvertToInt(oRet);
				if(nRet == -1)
				{
					this.m_Test_flag = true;
				}
				else if(nRet == -4)
				{
					System.Windows.Forms.MessageBox.Show("您的有效期即将到期，请及时充值！");
					
					this.m_Test_flag = true;
					
					this.timer_AlertRecharge.Start();
				}
				else if(nRet == 2)
				{
					System.Windows.Forms.MessageBox.Show("您的有效期即将到期，请及时充值！");
				}
				else if(nRet == -2)
				{
					AlertRecharge alertRechargeForm= new AlertRecharge(m_Common,m_Model,"系统消息：该用户有效期已过，现在已经无法再使用系统。","您的账户余额已经用完，请及时充值，以便得到持续的服务！",false);
					if(alertRechargeForm.ShowDialog() != System.Windows.Forms.DialogResult.Yes)
					{
						// No article is loaded yet, so CheckAnswer returns true and the quit
						// confirmation still appears; answering No leaves this window running.
						this.button_Quit_Click(null,null);
					}
					else
					{
						m_Common.SendMessage("静默消息：充值成功！",m_Common.USER_INFO_ID.ToString(),m_Common.userCode);
					}
				}
				else if(nRet == -3)
				{
					AlertRecharge alertRechargeForm = new AlertRecharge(m_Common,m_Model,"系统消息01：该用户需要进行激活。","",true,false);

					if(alertRechargeForm.ShowDialog() != System.Windows.Forms.DialogResult.Yes)
					{
						this.button_Quit_Click(null,null);
					}
					else{
						m_Common.SendMessage("静默消息：账号已经激活！",m_Common.USER_INFO_ID.ToString(),m_Common.userCode);
					}
				}
				
				//通讯的ServiceApp；
				m_ThreadRequestServiceMessage = new ThreadRequestService(m_Common);
				// BindMessage is subscribed before the first poll, so the first message count is
				// handled too.
				m_ThreadRequestServiceMessage.StatusChangedRet+=new ThreadRequestService.StatusEventHandlerRet(this.BindMessage);

				m_Common.ClearParam();
				m_Common.SetParam("USER_INFO_ID",m_Common.USER_INFO_ID.ToString());

				m_ThreadRequestServiceMessage.StartRequestWorkFlowEvent("GetMessageNumber",null,m_Common.doc);


				this.timer_TrackBar.Start();

				m_Common.AddDebugInfo(3);
				m_Common.g_dtUserInfo = null;
				
				// Later code reads Rows[0] of this table for TEST_GRADE, INTERVAL_TIME,
				// REPEAT_TIMES and CURRENT_DEGREE, so it assumes the user code matches a row.
				m_Common.g_dtUserInfo = m_Common.GetDataTable("USER_INFO",string.Format("USER_CODE = '{0}'",m_Common.userCode));

				m_Common.AddDebugInfo(4);

				m_Common.g_Authentication = m_Common.GetFieldFrom("USER_INFO","AUTHENTICATION",string.Format("USER_CODE = '{0}'",m_Common.userCode),null) as string;

				m_Common.AddDebugInfo(5);


				// A null TEST_GRADE or a value of "0" sends the user to a level-test article; any
				// other grade resumes normal practice.
				if( (m_Common.g_dtUserInfo.Rows[0]["TEST_GRADE"].GetType().ToString() == "System.DBNull") || (m_Common.g_dtUserInfo.Rows[0]["TEST_GRADE"].ToString() == "0"))
				{
					m_Common.AddDebugInfo(6);
					TestDegree();
				}
				else
				{
					m_Common.AddDebugInfo(7);
					ContinuePractice();
					m_Common.AddDebugInfo(8);
				}

				this.textBox_Sentence.Focus();

				m_Common.AddDebugInfo(9);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Public entry that dictates one given article. It refreshes the authentication value,
		/// creates a server task for the article with SetTask, then shows the title, loads the
		/// sentences and starts their downloads, in that order, since LoadSentence needs the view
		/// that Load_dt_T_SENTENCE builds.
		/// </summary>
		public void RunSpecialArticle(string T_ARTICLE_ID)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				this.timer_TrackBar.Start();
				m_PlayRate = 1;

				m_Common.g_Authentication = m_Common.GetFieldFrom("USER_INFO","AUTHENTICATION",string.Format("USER_CODE = '{0}'",m_Common.userCode),null) as string;

				m_Common.AddDebugInfo(2);
				m_T_CURRENT_TASK_ID = this.SetTask(T_ARTICLE_ID);

				this.BindArticleTitle(T_ARTICLE_ID);
				m_Common.AddDebugInfo(3);
				this.Load_dt_T_SENTENCE(T_ARTICLE_ID);

				m_Common.AddDebugInfo(4);
				this.LoadSentence();

				m_Common.AddDebugInfo(5);
				this.textBox_Sentence.Focus();
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Reloads the user row by id and replaces the shared g_dtUserInfo only when a row comes
		/// back. It then shows a greeting with the level from GetChangedDegree and, when
		/// TOTALE_STUDY_TIME is not null, the total study hours.
		/// </summary>
		private void BindCurrentName()
		{
			try
			{
				m_Common.AddDebugInfo(1);
				System.Data.DataTable dtUserInfo = m_Common.GetDataTable("USER_INFO","USER_INFO_ID = " + m_Common.USER_INFO_ID);

				if(dtUserInfo != null && dtUserInfo.Rows.Count > 0)
				{
					m_Common.g_dtUserInfo = dtUserInfo;

					string labelText = string.Format("{0}，您好！ 您目前级别是：{1}！",dtUserInfo.Rows[0]["USER_CODE"].ToString(),m_Common.GetChangedDegree(m_Common.g_dtUserInfo.Rows[0]["CURRENT_DEGREE"]));

					this.label_Name.Text = labelText;
					if(m_Common.g_dtUserInfo.Rows[0]["TOTALE_STUDY_TIME"].GetType()!=typeof(System.DBNull)){
						this.label_StudyTime.Text = string.Format("总学习时间：{0}小时",m_Common.g_dtUserInfo.Rows[0]["TOTALE_STUDY_TIME"].ToString());
					}
					
				}
				m_Common.AddDebugInfo(2);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Picks a test article whose degree band strictly contains the user's WEIGHT_DEGREE, then
		/// creates a task for it and loads it. With WEIGHT_DEGREE 6, a row with LOWEST_DEGREE 5 and
		/// HEIGHTEST_DEGREE 8 matches, but one with LOWEST_DEGREE 6 does not. A null weight or no
		/// matching row loads nothing, but m_TestFlag stays set.
		/// </summary>
		private void TestDegree()
		{
			try
			{
				m_Common.AddDebugInfo(1);
				m_TestFlag = true;

				System.Data.DataTable dt_T_TEST_ARTICLE_LIST = m_Common.GetDataTable("T_TEST_ARTICLE_LIST",null);

				if(m_Common.g_dtUserInfo.Rows[0]["WEIGHT_DEGREE"].GetType().ToString()!="System.DBNull")
				{
					int WEIGHT_DEGREE = System.Convert.ToInt32(m_Common.g_dtUserInfo.Rows[0]["WEIGHT_DEGREE"]);
					System.Data.DataRow drTemp = m_Common.SelectOneRow(dt_T_TEST_ARTICLE_LIST,string.Format("HEIGHTEST_DEGREE > {0} and LOWEST_DEGREE < {0}",WEIGHT_DEGREE));
					if(drTemp != null)
					{
						m_T_CURRENT_TASK_ID = this.SetTask(drTemp["T_ARTICLE_ID"].ToString());

						this.BindArticleTitle(drTemp["T_ARTICLE_ID"].ToString());
						this.BindCurrentName();
						Load_dt_T_SENTENCE(drTemp["T_ARTICLE_ID"].ToString());
						LoadSentence();
					}
				}
				m_Common.AddDebugInfo(2);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Registers a new task for the article with the current time as BEGIN_TIME and returns the
		/// id the workflow gives back through ConvertToInt, or 0 when an exception is caught.
		/// </summary>
		private int SetTask(string T_ARTICLE_ID)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				
				m_Common.ClearParam();
				m_Common.SetParam("T_ARTICLE_ID",T_ARTICLE_ID);
				m_Common.SetParam("USER_INFO_ID",m_Common.USER_INFO_ID.ToString());

				m_Common.SetParam("BEGIN_TIME",System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

				m_Common.AddDebugInfo(2);
				return m_Common.ConvertToInt(this.m_Common.RequestWorkFlow("SetTask",null,m_Common.doc));
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
				return 0;
			}
		}

		/// <summary>
		/// Makes a sentence current: it clears the answer display and the input box, records the id
		/// and hands the cached file to the player. A file under 1000 bytes is counted; the first
		/// such file still plays, and the second moves to the next article and stops all playback.
		/// A missing file plays nothing, but focus and the sentence counter still update.
		/// </summary>
		private void PlaySentence(string T_SENTENCE_ID)
		{
			try
			{
				m_Common.AddDebugInfo(1);

				if(this.label_Result.Text.Trim().Length>0){
					label_Result.Text = "";
					this.linkLabel_Error.Visible = false;
					this.linkLabel_Help.Visible = false;
				}
				textBox_Sentence.Text = "";

				m_T_SENTENCE_ID = T_SENTENCE_ID;
				int iRepeat = m_Common.ConvertToInt(m_Common.g_dtUserInfo.Rows[0]["REPEAT_TIMES"]);
				string savePath = System.Windows.Forms.Application.StartupPath + @"\Cushion";
				savePath += string.Format(@"\{0}.wma",m_Common.GetSentenceNumber(T_SENTENCE_ID));

				m_Common.AddDebugInfo(2);
				if(System.IO.File.Exists(savePath))
				{
					//当文件中没有声音的时候
					System.IO.FileInfo currentFile = new System.IO.FileInfo(savePath);
					if(currentFile.Length < 1000){
						m_Common.AddDebugInfo(3);
						m_NullSentenceNumber ++;

						if(m_NullSentenceNumber > 1){
							m_Common.AddDebugInfo(4);
							button_NextArticle_Click(null,null);
							Player.Ctlcontrols.stop();
							timer_PlayList.Stop();
							timerInternal.Stop();
							return;
						}
					}
					m_Common.AddDebugInfo(5);
					// The rate is set before the new file is given to the player. Once playback
					// stops, Player_StatusChange arms timerInternal, which gives the endless
					// replay of the current sentence.
					this.Player.settings.rate = m_PlayRate;
					this.Playlist.clear();
					Playlist.appendItem(Player.newMedia(savePath));
					Player.URL = savePath;
					m_Common.AddDebugInfo(6);
				}

				this.textBox_Sentence.Focus();

				BindArticleInfo();
				
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Switches to continuous play: the single-sentence replay timer is stopped and
		/// timer_PlayList advances through the article from m_CurrentIndex.
		/// </summary>
		private void button_PlayList_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				timerInternal.Stop();

				timer_PlayList.Start();

				PlayCurrentSentence();
				m_Common.AddDebugInfo(2);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Plays the sentence at m_CurrentIndex without touching the input box or m_T_SENTENCE_ID;
		/// an index outside the view throws and is logged.
		/// </summary>
		private void PlayCurrentSentence()
		{
			try
			{
				m_Common.AddDebugInfo(1);

				System.Data.DataView dvT_SENTENCE = this.m_dvT_SENTENCE;

				string T_SENTENCE_ID = dvT_SENTENCE[m_CurrentIndex]["T_SENTENCE_ID"].ToString();

				string savePath = System.Windows.Forms.Application.StartupPath + @"\Cushion";
				savePath += string.Format(@"\{0}.wma",m_Common.GetSentenceNumber(T_SENTENCE_ID));

				m_Common.AddDebugInfo(2);
				if(System.IO.File.Exists(savePath))
				{
					this.Player.settings.rate = this.m_PlayRate;
					this.Playlist.clear();
					Playlist.appendItem(Player.newMedia(savePath));
					Player.URL = savePath;
				}

				m_Common.AddDebugInfo(3);
				BindArticleInfo();
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void button_DictateSetting_Click(object sender, System.EventArgs e)
		{
			m_Model.ShowWindow("DictateSetting",m_Common);
		}

		/// <summary>
		/// Saves the current typed text into the Result of the current sentence before anything
		/// else. Both timers are stopped first so no replay fires during the switch, then the
		/// sentence at m_CurrentIndex is played.
		/// </summary>
		private void dataGrid_Sentence_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				timerInternal.Stop();

				timer_PlayList.Stop();

				if(this.m_T_SENTENCE_ID != null && this.m_T_SENTENCE_ID.Length>0)
				{
					m_Common.AddDebugInfo(2);

					System.Data.DataRow drTemp = m_Common.SelectOneRow(m_T_SENTENCE,"T_SENTENCE_ID = " + m_T_SENTENCE_ID);
					if(drTemp != null && this.textBox_Sentence.Text.Trim().Length>0)
					{
						m_Common.AddDebugInfo(3);
						drTemp["Result"] = this.textBox_Sentence.Text.Trim();
						textBox_Sentence.Clear();
					}
				}

				m_Common.AddDebugInfo(4);
				
				System.Data.DataView dvT_SENTENCE = this.m_dvT_SENTENCE;

				string T_SENTENCE_ID = dvT_SENTENCE[m_CurrentIndex]["T_SENTENCE_ID"].ToString();

				m_Common.AddDebugInfo(5);

				if(dvT_SENTENCE[m_CurrentIndex]["Result"].GetType().ToString() != "System.DBNull"){
					textBox_Sentence.Text = dvT_SENTENCE[m_CurrentIndex]["Result"].ToString();
				}else{
					textBox_Sentence.Clear();
				}

				m_Common.AddDebugInfo(6);
				this.PlaySentence(T_SENTENCE_ID);
				m_Common.AddDebugInfo(7);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Runs on every player state change, but acts only on Stopped: it arms timerInternal with
		/// INTERVAL_TIME milliseconds. Values below 1 become 1, because a Windows Forms timer
		/// refuses an interval of 0. With INTERVAL_TIME 3000 the sentence replays three seconds
		/// after it ends.
		/// </summary>
		private void Player_StatusChange(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				if(this.Player.playState == Microsoft.MediaPlayer.Interop.WMPPlayState.wmppsStopped)
				{
					int iSpan = System.Convert.ToInt32(m_Common.g_dtUserInfo.Rows[0]["INTERVAL_TIME"]);


					if(iSpan < 1){
						timerInternal.Interval = 1;
					}else{
						timerInternal.Interval = iSpan;
					}
					timerInternal.Start();


				}

				m_Common.AddDebugInfo(2);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// One-shot: the timer is stopped before playing, so each stop of the player schedules
		/// exactly one replay.
		/// </summary>
		private void timerInternal_Tick(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				timerInternal.Stop();

				Player.settings.rate = m_PlayRate;

				Player.Ctlcontrols.play();

				m_Common.AddDebugInfo(2);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private int CheckResult(string result,string submit,ref int errorLength)
		{
			int nErrStart = 0;

			label_Result.Text = result;

			linkLabel_Error.Visible = true;
			linkLabel_Help.Visible = true;

			// Both strings are passed by reference, so every index below refers to the text as
			// rewritten here, not as typed.
			m_Common.PretreatmentSentence(ref result,ref submit);


			System.Text.RegularExpressions.Regex rxSubmit = new System.Text.RegularExpressions.Regex(@"[a-zA-Z_$][a-zA-Z_$]*");    //匹配以字母开头的字符串，表示变量名的正则
			System.Text.RegularExpressions.Match mSubmit = rxSubmit.Match(submit);

			System.Text.RegularExpressions.Regex rxResult = new System.Text.RegularExpressions.Regex(@"[a-zA-Z_$][a-zA-Z_$]*");    //匹配以字母开头的字符串，表示变量名的正则
			System.Text.RegularExpressions.Match mResult = rxResult.Match(result);

			// Stops at the first unequal pair, when both run out, or when only one runs out. A
			// failed match has an empty Value, so a submission that is short but otherwise equal
			// gets no red word.
			while(true)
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
						break;
					}
				}
				if(!mSubmit.Success && !mResult.Success)
				{
					break;
				}
				if(mSubmit.Success != mResult.Success)
				{
					break;
				}//end if
			}//end while


			// Index 0 means the first word is already wrong, so there is no correct prefix to copy
			// before the red part.
			if(mSubmit.Index == 0)
			{
				textBox_Sentence.Clear();
				textBox_Sentence.SelectionColor = System.Drawing.Color.Firebrick;
				textBox_Sentence.AppendText(mSubmit.Value);
				textBox_Sentence.SelectionColor = System.Drawing.Color.Black;
				textBox_Sentence.AppendText(submit.Substring(mSubmit.Length));
				nErrStart = 0;
				errorLength = mSubmit.Length;
			}
			else
			{
				textBox_Sentence.Clear();
				textBox_Sentence.SelectionColor = System.Drawing.Color.Black;
				textBox_Sentence.AppendText(submit.Substring(0,mSubmit.Index));
				textBox_Sentence.SelectionColor = System.Drawing.Color.Firebrick;
				textBox_Sentence.AppendText(mSubmit.Value);
				textBox_Sentence.SelectionColor = System.Drawing.Color.Black;
				textBox_Sentence.AppendText(submit.Substring(mSubmit.Index + mSubmit.Length));
				nErrStart = mSubmit.Index;
				errorLength = mSubmit.Length;
			}
			return nErrStart;
		}

		/// <summary>
		/// Handles Enter or the OK button. The first submission of a sentence is judged, reported
		/// with "Judge" and, if wrong, also creates a review task. Later submissions are judged
		/// only locally. A JudgeSentence result of true is handled as a wrong answer: the error is
		/// highlighted and the caret placed after it. Otherwise the text is stored in Result and
		/// the next sentence plays, or the article is offered for submission.
		/// </summary>
		private void button_SubmitSentence_Click(object sender, System.EventArgs e)
		{
			try
			{
				int oriPos = 0;
				int errorLength = 0;

				// TextChanged sets this shared flag to true, and the first wrong submission sets
				// it to false.
				if(!m_Common.g_SubmitSentenceFlag){
					return;
				}

				m_Common.AddDebugInfo(1);
				bool bolJudgeFlag = false;
				
				m_Common.AddDebugInfo(2);
				m_Common.ClearParam();
				m_Common.AddDebugInfo(3);
				// An id missing from m_FlagTable, or one already marked true, takes the local-only
				// path below.
				if(m_FlagTable.Contains(m_T_SENTENCE_ID) && !((bool)m_FlagTable[m_T_SENTENCE_ID]))
				{
					m_FlagTable[m_T_SENTENCE_ID] = true;

					System.Data.DataRow drTemp = m_Common.SelectOneRow(this.m_T_SENTENCE,"T_SENTENCE_ID = " + m_T_SENTENCE_ID);
					if(drTemp != null)
					{
						m_Common.AddDebugInfo(4);
						string result = drTemp["TEXT"].ToString();

						if(m_Common.JudgeSentence(result,textBox_Sentence.Text.Trim()))
						{
							m_Common.AddDebugInfo(5);
							oriPos = this.CheckResult(result,textBox_Sentence.Text.Trim(),ref errorLength);
							System.Windows.Forms.MessageBox.Show("请更正您填写的答案，然后点击“OK”按钮或者回车！");
							m_Common.g_SubmitSentenceFlag = false;

							// SetReviewTask clears the shared parameter set, so it must run before
							// the "Judge" parameters are filled in below.
							SetReviewTask(m_T_SENTENCE_ID,result);

							//按照正确答案进行修正
							textBox_Sentence.Text = textBox_Sentence.Text.Replace("\n","");
							textBox_Sentence.Text = textBox_Sentence.Text.Replace("\r","");

							this.CheckResult(result,textBox_Sentence.Text.Trim(),ref errorLength);
						}else{
							bolJudgeFlag = true;
						}

						if(textBox_Sentence.Text.Trim() != ""){
							m_Common.SetParam("SentenceText",textBox_Sentence.Text.Trim());
						}else{
							// An empty answer is reported as the literal text "Null".
							m_Common.SetParam("SentenceText","Null");
						}
						m_Common.AddDebugInfo(6);
						m_Common.SetParam("T_SENTENCE_ID",this.m_T_SENTENCE_ID);
						m_Common.SetParam("USER_ID",m_Common.USER_INFO_ID.ToString());
						m_Common.SetParam("T_CURRENT_TASK_ID",m_T_CURRENT_TASK_ID.ToString());
						m_Common.SetParam("BEGIN_TIME",this.m_BeginTime.ToString("yyyy-MM-dd HH:mm:ss"));
						m_Common.SetParam("END_TIME",System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

						TimeSpan ts = System.DateTime.Now - this.m_BeginTime;
						// Characters per minute, rounded up: 45 characters typed over 30 seconds
						// gives ceil(45*60/30) = 90.
						m_Common.SetParam("DICTATE_SPEED",System.Convert.ToString(System.Math.Ceiling(textBox_Sentence.Text.Trim().Length*60/ts.TotalSeconds)));
						m_Common.SetParam("T_CURRENT_ARTICLE_ID",this.m_T_ARTICLE_ID);

						m_Common.AddDebugInfo(7);

						// Sent on a ThreadRequestService instance, which takes the shared
						// parameter document built just above.
						ThreadRequestService cThreadRequestService = new ThreadRequestService(m_Common);
						cThreadRequestService.StartRequestWorkFlow("Judge",null,m_Common.doc);

						m_Common.AddDebugInfo(8);
					}
					
				}
				else
				{
					m_Common.AddDebugInfo(9);
					System.Data.DataRow drTemp = m_Common.SelectOneRow(m_T_SENTENCE,"T_SENTENCE_ID = " + m_T_SENTENCE_ID);
					if(drTemp != null)
					{
						m_Common.AddDebugInfo(10);
						string result = drTemp["TEXT"].ToString();
						//比较提交结果和正确结果，如果不相符合，则显示正确答案
						m_Common.AddDebugInfo(11);
						if(m_Common.JudgeSentence(drTemp["TEXT"].ToString(),textBox_Sentence.Text.Trim()))
						{
							oriPos = this.CheckResult(result,textBox_Sentence.Text.Trim(),ref errorLength);
							System.Windows.Forms.MessageBox.Show("您所填写的答案错误，请纠正您填写的答案！");
							bolJudgeFlag = false;
							//按照正确答案进行修正
							textBox_Sentence.Text = textBox_Sentence.Text.Replace("\n","");
							textBox_Sentence.Text = textBox_Sentence.Text.Replace("\r","");
							this.CheckResult(result,textBox_Sentence.Text.Trim(),ref errorLength);
						}
						else
						{
							bolJudgeFlag = true;
						}
						m_Common.AddDebugInfo(12);
					}
				}

				int index;
				System.Data.DataView dvT_SENTENCE;
				string T_SENTENCE_ID;
				// Reached only when the answer was judged right, on either the first or a later
				// submission.
				if(bolJudgeFlag)
				{
					m_Common.AddDebugInfo(13);
					System.Data.DataRow drTemp = m_Common.SelectOneRow(m_T_SENTENCE,"T_SENTENCE_ID = " + m_T_SENTENCE_ID);
					if(drTemp != null)
					{
						drTemp["Result"] = textBox_Sentence.Text.Trim();
						textBox_Sentence.Clear();
					}
					m_Common.AddDebugInfo(14);
					// The next sentence's speed is timed from the moment this one was accepted.
					m_BeginTime = System.DateTime.Now;

					index = this.m_CurrentIndex;
					this.m_CurrentIndex ++;

					m_Common.AddDebugInfo(15);
					// After the last sentence all playback stops. The question is asked once;
					// answering No leaves the index one past the end, and the method returns
					// without placing the caret.
					if(m_CurrentIndex >= this.m_dvT_SENTENCE.Count)
					{
						//播放完毕
						this.timer_PlayList.Stop();
						this.timerInternal.Stop();
						this.Player.Ctlcontrols.stop();
						m_Common.AddDebugInfo(16);
						System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show("当前文章已经完成，您是否提交？","学习新内容",System.Windows.Forms.MessageBoxButtons.YesNo);

						m_Common.AddDebugInfo(17);
						if(dr==System.Windows.Forms.DialogResult.Yes)
						{
							this.button_SubmitArticle_Click(null,null);
						}

						return;

					}
					m_Common.AddDebugInfo(18);
					dvT_SENTENCE = this.m_dvT_SENTENCE;
					T_SENTENCE_ID = dvT_SENTENCE[m_CurrentIndex]["T_SENTENCE_ID"].ToString();

					label_Result.Text = "";
					this.linkLabel_Error.Visible = false;
					this.linkLabel_Help.Visible = false;
					textBox_Sentence.Clear();
					m_Common.AddDebugInfo(19);
					this.PlaySentence(T_SENTENCE_ID);

					m_Common.AddDebugInfo(20);

				}
				// On a wrong answer the caret goes after the red word, for example to 13 for
				// "coffee" starting at 7; after a correct answer both values are 0.
				textBox_Sentence.Select(oriPos+errorLength,0);
				
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Reports the exit, then asks for confirmation when CheckAnswer returns true. It hides the
		/// window, stops and unloads the player, deletes the cached audio and ends the application.
		/// Any exception still ends the application.
		/// </summary>
		private void button_Quit_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.SendMessage(string.Format("静默消息：{0}已退出系统",m_Common.userCode),m_Common.USER_INFO_ID.ToString(),m_Common.userCode);
				if(CheckAnswer())
				{
					if(System.Windows.Forms.MessageBox.Show("建议您听写完整篇文章后再退出，否则系统将忽略您已经听写完的内容。您确定要退出吗？","退出提醒",System.Windows.Forms.MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
					{
						return;
					}
				}

				m_Common.AddDebugInfo(1);
				this.Visible = false;
				Player.URL = "";
				Player.Ctlcontrols.stop();
				m_Common.AddDebugInfo(2);
				m_Common.DeleteAudoFile();
				System.Windows.Forms.Application.Exit();
			}
			catch{
				System.Windows.Forms.Application.Exit();
			}
		}

		private void trackBar_Play_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			timer_TrackBar.Stop();
		}



		private void button_Pause_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Continuous-play step: it advances only while the player is stopped or undefined, so a
		/// sentence that is still playing is never cut off, and it stops the timer instead of going
		/// past the last index.
		/// </summary>
		private void timer_PlayList_Tick(object sender, System.EventArgs e)
		{

			try
			{
				m_Common.AddDebugInfo(1);
				if(this.Player.playState == Microsoft.MediaPlayer.Interop.WMPPlayState.wmppsUndefined || this.Player.playState == Microsoft.MediaPlayer.Interop.WMPPlayState.wmppsStopped )
				{

					m_Common.AddDebugInfo(2);

					System.Data.DataView dvT_SENTENCE = this.m_dvT_SENTENCE;

					if(this.m_CurrentIndex < dvT_SENTENCE.Count-1)
					{
						this.m_CurrentIndex ++;
						this.PlayCurrentSentence();
					}
					else
					{
						//播放完毕
						this.timer_PlayList.Stop();
					}

					m_Common.AddDebugInfo(3);
				}
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void button_Help_Click(object sender, System.EventArgs e)
		{
			m_Common.LoadIE();
		}

		/// <summary>
		/// Closes the current article on the server with its times and task id, and
		/// "ChangePracticeTask" returns the next task (-1 when null), which ExecuteTask then loads.
		/// PlaySentence also calls it after a second near-empty sound file.
		/// </summary>
		private void button_NextArticle_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				timerInternal.Stop();
				Player.Ctlcontrols.stop();

				m_NullSentenceNumber = 0;

				m_Common.ClearParam();

				m_Common.AddDebugInfo(2);
				m_Common.SetParam("USER_ID",m_Common.USER_INFO_ID.ToString());
				m_Common.SetParam("T_ARTICLE_ID",m_T_ARTICLE_ID);
				m_Common.SetParam("BEGIN_TIME",this.m_ArticleBeginTime.ToString("yyyy-MM-dd HH:mm:ss"));
				m_Common.SetParam("END_TIME",System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

				TimeSpan ts = System.DateTime.Now - this.m_ArticleBeginTime;
				// Seconds rounded up: 90.2 seconds is sent as 91.
				m_Common.SetParam("USED_TIME",System.Math.Ceiling(ts.TotalSeconds).ToString());
				m_Common.SetParam("T_CURRENT_TASK_ID",m_T_CURRENT_TASK_ID.ToString());

				m_Common.AddDebugInfo(3);

				string strResult="";

				System.Data.DataView dv = this.m_dvT_SENTENCE;
					
				m_Common.AddDebugInfo(4);
				if(dv != null)
				{
					for(int i=0;i<dv.Count;i++)
					{
						if(dv[i]["Result"].GetType() != typeof(System.DBNull))
						{
							strResult += dv[i]["Result"].ToString();
							strResult = strResult.Trim();
							if(strResult.Length > 0)
							{
								break;
							}
						}
					}
				}

				m_Common.AddDebugInfo(5);

				m_Common.AddDebugInfo(6);

				
				m_Common.SetParam("USER_INFO_ID",m_Common.USER_INFO_ID.ToString());
				
				object objResult = m_Common.RequestWorkFlow("ChangePracticeTask",null,m_Common.doc);

				if(objResult != null){
					m_T_CURRENT_TASK_ID = m_Common.ConvertToInt(objResult);
				}else{
					m_T_CURRENT_TASK_ID = -1;
				}
				

				m_Common.AddDebugInfo(7);
				
				this.ExecuteTask();
				m_Common.AddDebugInfo(8);
				return;
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Public; not wrapped in try, so exceptions reach the caller. Right after a level test it
		/// runs "TestDegree" first, and only a positive answer clears m_TestFlag and creates a
		/// practice task; otherwise the task id is unchanged and ExecuteTask reloads the same task.
		/// Convert.ToInt32 turns a null result into 0, which counts as not positive.
		/// </summary>
		public void SetAndExecuteTask()
		{
			

			m_Common.AddDebugInfo(1);
			m_Common.ClearParam();
			
			m_Common.SetParam("T_ARTICLE_ID",m_T_ARTICLE_ID);
			m_Common.SetParam("USER_INFO_ID",m_Common.USER_INFO_ID.ToString());
			object objResult;

			if(m_TestFlag)
			{
				//如果刚刚进行过难度测试，那么直接选择本篇文章进行测试
				m_Common.AddDebugInfo(2);
				objResult = m_Common.RequestWorkFlow("TestDegree",null,m_Common.doc);

				if(System.Convert.ToInt32(objResult)>0)
				{
					m_TestFlag = false;
					m_Common.AddDebugInfo(3);
					objResult = m_Common.RequestWorkFlow("SetPracticeTask",null,m_Common.doc);
					if(objResult != null){
						m_T_CURRENT_TASK_ID = m_Common.ConvertToInt(objResult);
					}else{
						m_T_CURRENT_TASK_ID = -1;
					}
					m_Common.AddDebugInfo(4);
				}
				m_Common.AddDebugInfo(5);
			}
			else
			{
				m_Common.AddDebugInfo(6);
				objResult = m_Common.RequestWorkFlow("SetPracticeTask",null,m_Common.doc);
				m_Common.AddDebugInfo(7);
				if(objResult != null){
					m_T_CURRENT_TASK_ID = m_Common.ConvertToInt(objResult);
				}else{
					m_T_CURRENT_TASK_ID = -1;
				}
			}
			m_Common.AddDebugInfo(8);
			this.ExecuteTask();
			
			m_Common.AddDebugInfo(9);
		}

		/// <summary>
		/// Loads the article of task m_T_CURRENT_TASK_ID: greeting, title, sentences, then
		/// downloads, in that order. A task id with no row loads nothing.
		/// </summary>
		public void ExecuteTask()
		{
			try
			{
				m_Common.AddDebugInfo(1);

				System.Data.DataTable dtTemp = m_Common.GetDataTable("T_CURRENT_TASK","T_CURRENT_TASK_ID = " + m_T_CURRENT_TASK_ID.ToString());

				m_Common.AddDebugInfo(2);
				if(dtTemp.Rows.Count>0)
				{	
					m_Common.AddDebugInfo(3);
					m_T_ARTICLE_ID = dtTemp.Rows[0]["T_ARTICLE_ID"].ToString();

					this.BindCurrentName();

					this.BindArticleTitle(m_T_ARTICLE_ID);

					m_Common.AddDebugInfo(4);
					this.Load_dt_T_SENTENCE(m_T_ARTICLE_ID);

					m_Common.AddDebugInfo(5);
					this.LoadSentence();

					m_Common.AddDebugInfo(6);
				}
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Shows the article title only when the row exists and ARTICLE_TITLE is not null;
		/// otherwise the label keeps its previous text.
		/// </summary>
		private void BindArticleTitle(string T_ARTICLE_ID)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				System.Data.DataTable dtTemp = m_Common.GetDataTable("T_ARTICLE",("T_ARTICLE_ID = " + T_ARTICLE_ID));

				if(dtTemp != null && dtTemp.Rows.Count > 0 && dtTemp.Rows[0]["ARTICLE_TITLE"].GetType() != typeof(System.DBNull))
				{
					label_Title.Text = string.Format("当前短篇标题：{0}",dtTemp.Rows[0]["ARTICLE_TITLE"].ToString());
				}
				m_Common.AddDebugInfo(2);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Shows position and count in one-based form: index 2 in a ten-sentence article reads as
		/// sentence 3 of 10. The range check keeps the label unchanged while the index sits one
		/// past the end.
		/// </summary>
		private void BindArticleInfo()
		{
			try
			{
				if(m_CurrentIndex >= this.m_dvT_SENTENCE.Count || m_CurrentIndex <= -1)
				{
					return;
				}

				label_ArticleInfo.Text = string.Format("当前文章共 {1} 句，现在播放第 {0} 句",m_CurrentIndex + 1,this.m_dvT_SENTENCE.Count);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Resumes the user's first task whose FINISHED_FLAG is not 2. Without one it asks
		/// "SetPracticeTask" for a new task with article id -1. When that returns -1, the level's
		/// material is used up, and a difficulty dialog can move CURRENT_DEGREE, save it, open a
		/// new "Dictate" window and dispose this one.
		/// </summary>
		private void ContinuePractice()
		{
			try
			{
				m_Common.AddDebugInfo(1);

				string strWhere;
				
				strWhere = string.Format("USER_ID = '{0}' and FINISHED_FLAG <> '2'",m_Common.USER_INFO_ID.ToString());

				System.Data.DataTable dtTemp = m_Common.GetDataTable("T_CURRENT_TASK",strWhere);

				m_Common.AddDebugInfo(2);

				if(dtTemp.Rows.Count > 0){
					m_T_CURRENT_TASK_ID = System.Convert.ToInt32(dtTemp.Rows[0]["T_CURRENT_TASK_ID"]);
					m_Common.AddDebugInfo(3);
					ExecuteTask();
					m_Common.AddDebugInfo(4);
				}else{
					m_Common.AddDebugInfo(5);
					m_Common.SetParam("USER_INFO_ID",m_Common.USER_INFO_ID.ToString());
					m_Common.SetParam("T_ARTICLE_ID","-1");

					object objResult= m_Common.RequestWorkFlow("SetPracticeTask",null,m_Common.doc);
					m_Common.AddDebugInfo(6);
					if(objResult != null){
						m_T_CURRENT_TASK_ID = m_Common.ConvertToInt(objResult);
					}else{
						m_T_CURRENT_TASK_ID = -1;
					}

					if(m_T_CURRENT_TASK_ID == -1)
					{
						if(this.m_Test_flag){
							System.Windows.Forms.MessageBox.Show("您好！作为未充值用户当前级别的语料已经用完，您可以选择更简单或者更难的短篇进行学习！建议充值以获得更多的学习资料和良好的学习效果！");
						}else{
							System.Windows.Forms.MessageBox.Show("您好！当前级别的内容已经学完，请选择更简单或者更难的短篇进行学习！");
						}

						SelectDifficulty cDifficulty = new SelectDifficulty(m_Common,"5");
						m_Common.AddDebugInfo(17);
						
						if(cDifficulty.ShowDialog() == System.Windows.Forms.DialogResult.OK)
						{
							int DegreeLevel = m_Common.ConvertToInt(m_Common.g_dtUserInfo.Rows[0]["CURRENT_DEGREE"]);
							
							// "Easy" raises the degree and "Difficult" lowers it, kept within 3 to
							// 15: 15 with "Easy" shows a message and stays 15, while 4 with
							// "Difficult" becomes 3.
							if(m_Common.g_DifficultyFlag == "Easy"){
								if(DegreeLevel < 15)
								{
									DegreeLevel ++;	
								}
								else
								{
									System.Windows.Forms.MessageBox.Show("这已经是系统内最难的语料了！");
								}
							}
							
							if(m_Common.g_DifficultyFlag == "Difficult"){
								if(DegreeLevel>3)
								{
									DegreeLevel --;
								}
								else
								{
									System.Windows.Forms.MessageBox.Show("这已经是系统内最简单的语料了！");
								}
							}

							m_Common.g_dtUserInfo.Rows[0]["CURRENT_DEGREE"] = DegreeLevel.ToString();

							// Only the changed rows are sent; AcceptChanges then marks them saved,
							// so the next GetChanges on the shared user table carries only later
							// edits.
							m_Common.RequestServiceInt("UpdateMultiTable",m_Common.g_dtUserInfo.DataSet.GetChanges(),m_Common.doc);
							m_Common.g_dtUserInfo.AcceptChanges();

							m_Model.ShowWindow("Dictate",m_Common);
							base.Dispose();
						}

					}//end if
					else
					{
						m_Common.AddDebugInfo(7);
						ExecuteTask();
						m_Common.AddDebugInfo(8);
					}//end if
				}
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void dataGrid_Sentence_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void Dictate_Closed(object sender, System.EventArgs e)
		{
			Player.URL = "";
			Player.Ctlcontrols.stop();
		}

		/// <summary>
		/// Returns false only when the view has rows and every Result is null or blank. A null or
		/// empty view, any stored answer, or an exception returns true.
		/// </summary>
		private bool CheckAnswer()
		{
			try
			{
				m_Common.AddDebugInfo(1);
				
				System.Data.DataView dv = this.m_dvT_SENTENCE;

				if(dv!=null && dv.Count > 0)
				{
					m_Common.AddDebugInfo(2);
					string strResult="";
					for (int i=0;i<dv.Count;i++)
					{
						if(dv[i]["Result"].GetType() != typeof(System.DBNull))
						{
							strResult=strResult+dv[i]["Result"].ToString().Trim();
						}
					}
					m_Common.AddDebugInfo(3);

					if (strResult.Length<1)
					{
						return false;
					}

					m_Common.AddDebugInfo(4);

				}
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
			return true;
		}

		/// <summary>
		/// Sends the finished article: it refuses when no answer was stored, stops playback, posts
		/// "SubmitArticle2", and for results 3 and 4 offers a difficulty dialog. With result 3
		/// "Easy" adds one to CURRENT_DEGREE, and with result 4 "Difficult" subtracts one; unlike
		/// ContinuePractice, neither case is capped. It then reports the article, opens Review and
		/// disposes this window.
		/// </summary>
		private void button_SubmitArticle_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				if(!CheckAnswer())
				{
					System.Windows.Forms.MessageBox.Show("没有填写答案,无法对您的得分进行评价!");
					return;
				}

				m_Common.AddDebugInfo(2);
				timerInternal.Stop();
				Player.Ctlcontrols.stop();

				m_NullSentenceNumber = 0;

				m_Common.ClearParam();

				m_Common.SetParam("USER_ID",m_Common.USER_INFO_ID.ToString());
				m_Common.SetParam("T_ARTICLE_ID",m_T_ARTICLE_ID);
				m_Common.SetParam("BEGIN_TIME",this.m_ArticleBeginTime.ToString("yyyy-MM-dd HH:mm:ss"));
				m_Common.SetParam("END_TIME",System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

				TimeSpan ts = System.DateTime.Now - this.m_ArticleBeginTime;
				m_Common.SetParam("USED_TIME",System.Math.Ceiling(ts.TotalSeconds).ToString());
				m_Common.SetParam("T_CURRENT_TASK_ID",m_T_CURRENT_TASK_ID.ToString());

				m_Common.AddDebugInfo(3);
				object oRet = m_Common.RequestWorkFlow("SubmitArticle2",null,m_Common.doc);

				if(m_Common.ConvertToInt(oRet) == 3){
					SelectDifficulty cDifficulty = new SelectDifficulty(m_Common,"3");
					m_Common.AddDebugInfo(17);

					if(cDifficulty.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						int DegreeLevel = m_Common.ConvertToInt(m_Common.g_dtUserInfo.Rows[0]["CURRENT_DEGREE"]);

						if(m_Common.g_DifficultyFlag == "Easy"){
							DegreeLevel ++;
						}

						m_Common.g_dtUserInfo.Rows[0]["CURRENT_DEGREE"] = DegreeLevel.ToString();
						
						m_Common.RequestServiceInt("UpdateMultiTable",m_Common.g_dtUserInfo.DataSet.GetChanges(),m_Common.doc);
						m_Common.g_dtUserInfo.AcceptChanges();
					}
				}
				if(m_Common.ConvertToInt(oRet) == 4){
					SelectDifficulty cDifficulty = new SelectDifficulty(m_Common,"4");
					m_Common.AddDebugInfo(17);

					if(cDifficulty.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						int DegreeLevel = m_Common.ConvertToInt(m_Common.g_dtUserInfo.Rows[0]["CURRENT_DEGREE"]);
						
						if(m_Common.g_DifficultyFlag == "Difficult"){
							DegreeLevel --;
						}
						
						m_Common.g_dtUserInfo.Rows[0]["CURRENT_DEGREE"] = DegreeLevel.ToString();

						m_Common.RequestServiceInt("UpdateMultiTable",m_Common.g_dtUserInfo.DataSet.GetChanges(),m_Common.doc);
						m_Common.g_dtUserInfo.AcceptChanges();
					}
				}

				m_Common.AddDebugInfo(4);
				
				string strMsg = string.Format("静默消息：在学习界面提交听写文章！当前听写的文章编号是{0},标题是：{1}",this.m_T_ARTICLE_ID,this.label_Title.Text);
				
				m_Common.SendMessage(strMsg,m_Common.USER_INFO_ID.ToString(),m_Common.userCode);
				
				m_Model.ShowWindow("Review",m_Common);
				
				m_Common.AddDebugInfo(5);
				base.Dispose();
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Asks the server on a worker, through "SetNewRewViewTask", to add the sentence and its
		/// correct text to the user's review tasks. It clears the shared parameter set, so callers
		/// must fill their own parameters after it returns.
		/// </summary>
		private void SetReviewTask(string sentenceID,string strResult)
		{
			try
			{
				m_Common.ClearParam();
				m_Common.SetParam("USER_ID",m_Common.USER_INFO_ID.ToString());
				m_Common.SetParam("sentenceID",sentenceID);
				m_Common.SetParam("strResult",strResult);

				ThreadRequestService cThreadRequestService = new ThreadRequestService(m_Common);
				cThreadRequestService.StartRequestWorkFlow("SetNewRewViewTask",null,m_Common.doc);

				m_dtREVIEW_TASK.AcceptChanges();
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Hands this window to the model and opens the Navigation window on the
		/// system-configuration page.
		/// </summary>
		private void button_Admin_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				m_Model.m_Dictate = this;
				m_Model.g_PageName = "Audo/T_SYSTEM_CONFIGEdit";
				m_Model.ShowWindow("Navigation",m_Common);
				m_Common.AddDebugInfo(2);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// The crystalButton_ handlers below only forward to the button_ handlers with the same
		/// suffix.
		/// </summary>
		private void crystalButton_PlayList_Click(object sender, System.EventArgs e)
		{
			this.button_PlayList_Click(sender,e);
		}

		private void crystalButton_DictateSetting_Click(object sender, System.EventArgs e)
		{
			this.button_DictateSetting_Click(sender,e);
		}

		private void crystalButton_Help_Click(object sender, System.EventArgs e)
		{
			this.button_Help_Click(sender,e);
		}

		private void crystalButton_NextArticle_Click(object sender, System.EventArgs e)
		{
			this.button_NextArticle_Click(sender,e);
		}

		private void crystalButton_SubmitArticle_Click(object sender, System.EventArgs e)
		{
			this.button_SubmitArticle_Click(sender,e);
		}

		/// <summary>
		/// Submits the current sentence as if OK were pressed.
		/// </summary>
		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			this.button_SubmitSentence_Click(null,null);
		}

		private void trackBar_Play_MouseDown_1(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.trackBar_Play_MouseDown(sender,e);
		}

		private void pictureBox2_Click(object sender, System.EventArgs e)
		{
			WindowState = System.Windows.Forms.FormWindowState.Minimized; 
		}

		private void pictureBox_Close_Click(object sender, System.EventArgs e)
		{
			this.button_Quit_Click(null,null);
		}

		private void crystalButton_Admin_Click(object sender, System.EventArgs e)
		{
			this.button_Admin_Click(sender,e);
		}

		/// <summary>
		/// Records where the press happened; Dictate_MouseMove uses it while the left button is
		/// held.
		/// </summary>
		private void Dictate_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mouse_offset = new System.Drawing.Point(-e.X, -e.Y);
		}

		private void Dictate_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left) 
			{
				System.Drawing.Point mousepos = System.Windows.Forms.Control.MousePosition;
				mousepos.Offset(mouse_offset.X, mouse_offset.Y);
				Location = mousepos;
			}
		}

		/// <summary>
		/// Treats a mouse-up like a click: saves the typed text and replays the current sentence.
		/// </summary>
		private void dataGrid_Sentence_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.dataGrid_Sentence_Click(null,null);
		}

		/// <summary>
		/// The three radio handlers write UPGRADE_STANDARD as "1", "2" or "3" into the shared user
		/// row and save at once. The row assignment sits outside the try, so a missing user row is
		/// not caught here.
		/// </summary>
		private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Common.g_dtUserInfo.Rows[0]["UPGRADE_STANDARD"] = "1";
			try
			{
				m_Common.RequestServiceInt("UpdateMultiTable",m_Common.g_dtUserInfo.DataSet.GetChanges(),m_Common.doc);
				m_Common.g_dtUserInfo.AcceptChanges();
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void radioButton2_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Common.g_dtUserInfo.Rows[0]["UPGRADE_STANDARD"] = "2";
			try
			{
				m_Common.RequestServiceInt("UpdateMultiTable",m_Common.g_dtUserInfo.DataSet.GetChanges(),m_Common.doc);
				m_Common.g_dtUserInfo.AcceptChanges();
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void radioButton3_CheckedChanged(object sender, System.EventArgs e)
		{
			m_Common.g_dtUserInfo.Rows[0]["UPGRADE_STANDARD"] = "3";
			try
			{
				m_Common.RequestServiceInt("UpdateMultiTable",m_Common.g_dtUserInfo.DataSet.GetChanges(),m_Common.doc);
				m_Common.g_dtUserInfo.AcceptChanges();
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Runs another download scan, the same one StatusChanged triggers.
		/// </summary>
		private void timer_DownLoadSpeedControl_Tick(object sender, System.EventArgs e)
		{
			this.LoadOneSentence();
		}

		/// <summary>
		/// The slider's 0–100 range matches the player's volume scale, so the value is copied as
		/// is.
		/// </summary>
		private void trackBar_volume_Scroll(object sender, System.EventArgs e)
		{
			Player.settings.volume = this.trackBar_volume.Value;
		}

		private void trackBar_volume_MouseLeave(object sender, System.EventArgs e)
		{
			this.trackBar_volume.Visible = false;
		}

		private void trackBar_SpeedControl_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				this.trackBar_SpeedControl.Visible = false;
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Maps the slider to a rate: 8 gives 0.8 and 15 gives 1.5. The new rate applies at once to
		/// the sentence that is playing.
		/// </summary>
		private void trackBar_SpeedControl_Scroll(object sender, System.EventArgs e)
		{
			try
			{
				m_PlayRate = this.trackBar_SpeedControl.Value / 10.0;
				this.Player.settings.rate = m_PlayRate;
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Opens the level test with class "B" and disposes this window, which ends this dictation
		/// session.
		/// </summary>
		private void crystalButton_Test_Click(object sender, System.EventArgs e)
		{
			m_Model.SetTestClass("B");
			m_Model.ShowWindow("Test",m_Common);
			base.Dispose();
		}

		private void pictureBox_QuickStart_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.LoadIE();
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Stops every kind of playback before the correction window opens, so no replay fires
		/// behind it; this window stays open.
		/// </summary>
		private void pictureBox_Correct_Click(object sender, System.EventArgs e)
		{
			try
			{
				timer_PlayList.Stop();
				timerInternal.Stop();
				Player.Ctlcontrols.stop();
				m_Model.ShowWindow("CorrectMaterial",m_Common);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBoxTest_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_Model.SetTestClass("B");
				m_Model.ShowWindow("Test",m_Common);
				base.Dispose();
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Always asks for confirmation, even with no answers stored, then stops playback, opens
		/// Review and disposes this window.
		/// </summary>
		private void pictureBox_Review_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(System.Windows.Forms.MessageBox.Show("建议您听写完整篇文章后再退出，否则系统将忽略您已经听写完的内容。您确定要退出吗？","退出提醒",System.Windows.Forms.MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
				{
					return;
				}
				timerInternal.Stop();
				Player.Ctlcontrols.stop();
				m_Model.ShowWindow("Review",m_Common);
				base.Dispose();
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Study_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.MessageBox.Show("当前即在学习模式！");
		}

		private void pictureBox_Quit_Click(object sender, System.EventArgs e)
		{
			this.button_Quit_Click(sender,e);
		}

		/// <summary>
		/// Each toolbar button has three GIF states loaded from disk on every mouse event: Original
		/// on leave, MouseMove on enter and Click on press, all under Source\Image in the startup
		/// folder. A missing file is logged and the image stays as it was.
		/// </summary>
		private void pictureBox_QuickStart_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Original\QuickStart.gif";
				pictureBox_QuickStart.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_QuickStart_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Click\QuickStart.gif";
				pictureBox_QuickStart.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_QuickStart_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\MouseMove\QuickStart.gif";
				pictureBox_QuickStart.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Test button hover state: Test.gif from the MouseMove folder.
		/// </summary>
		private void pictureBoxTest_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\MouseMove\Test.gif";
				pictureBoxTest.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBoxTest_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Original\Test.gif";
				pictureBoxTest.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBoxTest_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Click\Test.gif";
				pictureBoxTest.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Review button: Review.gif from the same three folders, same pattern.
		/// </summary>
		private void pictureBox_Review_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Original\Review.gif";
				pictureBox_Review.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Review_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\MouseMove\Review.gif";
				pictureBox_Review.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Review_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Click\Review.gif";
				pictureBox_Review.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Study button: Study.gif; clicking it only reports that study mode is already active.
		/// </summary>
		private void pictureBox_Study_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Original\Study.gif";
				pictureBox_Study.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Study_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\MouseMove\Study.gif";
				pictureBox_Study.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Study_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Click\Study.gif";
				pictureBox_Study.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Quit button: Quit.gif in the three states.
		/// </summary>
		private void pictureBox_Quit_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Original\Quit.gif";
				pictureBox_Quit.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Quit_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\MouseMove\Quit.gif";
				pictureBox_Quit.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Quit_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Click\Quit.gif";
				pictureBox_Quit.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Play button: Play.gif in the three states.
		/// </summary>
		private void pictureBox_Play_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\MouseMove\Play.gif";
				pictureBox_Play.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Play_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Click\Play.gif";
				pictureBox_Play.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Play_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Original\Play.gif";
				pictureBox_Play.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Pause button: Pause.gif in the three states.
		/// </summary>
		private void pictureBox_Pause_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Original\Pause.gif";
				pictureBox_Pause.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Pause_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\MouseMove\Pause.gif";
				pictureBox_Pause.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Pause_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Click\Pause.gif";
				pictureBox_Pause.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Previous button: Previous.gif in the three states.
		/// </summary>
		private void pictureBox_Previous_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Original\Previous.gif";
				pictureBox_Previous.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Previous_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\MouseMove\Previous.gif";
				pictureBox_Previous.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Previous_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Click\Previous.gif";
				pictureBox_Previous.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Next button: Next.gif in the three states.
		/// </summary>
		private void pictureBox_Next_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Click\Next.gif";
				pictureBox_Next.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Next_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\MouseMove\Next.gif";
				pictureBox_Next.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Next_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Original\Next.gif";
				pictureBox_Next.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Volume button: Voice.gif in the three states.
		/// </summary>
		private void pictureBox_voice_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Click\Voice.gif";
				pictureBox_voice.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_voice_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\MouseMove\Voice.gif";
				pictureBox_voice.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_voice_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Original\Voice.gif";
				pictureBox_voice.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Speed button: Speed.gif in the three states.
		/// </summary>
		private void pictureBox_Speed_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Original\Speed.gif";
				pictureBox_Speed.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Speed_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\MouseMove\Speed.gif";
				pictureBox_Speed.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Speed_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Click\Speed.gif";
				pictureBox_Speed.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Sends "AskService" with the user id on a worker; Play, Previous and Next call it each
		/// time.
		/// </summary>
		private void AskService()
		{
			try
			{
				ThreadRequestService cThreadRequestService = new ThreadRequestService(m_Common);

				m_Common.ClearParam();

				m_Common.SetParam("T_USER_ID",m_Common.USER_INFO_ID.ToString());
				cThreadRequestService.StartRequestWorkFlow("AskService",null,m_Common.doc);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Leaves continuous mode and plays the current sentence now. timerInternal is also
		/// started, so play is called again after its current interval.
		/// </summary>
		private void pictureBox_Play_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				timer_PlayList.Stop();

				timerInternal.Start();
				Player.settings.rate = m_PlayRate;
				Player.Ctlcontrols.play();
				m_Common.AddDebugInfo(2);

				this.AskService();
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Both timers are stopped so no scheduled replay undoes the pause. m_initionalFlag is set
		/// again so the next typing or Next click sends "AskService", and "CheckVer" is repeated
		/// with its result ignored.
		/// </summary>
		private void pictureBox_Pause_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				timer_PlayList.Stop();

				timerInternal.Stop();
				Player.settings.rate = m_PlayRate;
				Player.Ctlcontrols.pause();
				m_Common.AddDebugInfo(2);
				m_initionalFlag = true;

				m_Common.ClearParam();
				m_Common.SetParam("T_USER_ID",m_Common.USER_INFO_ID.ToString());
				m_Common.RequestWorkFlow("CheckVer",null,m_Common.doc);
				
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Moves back one sentence; at the first sentence the index goes to -1 and is restored to
		/// 0, so nothing plays but "AskService" is still sent.
		/// </summary>
		private void pictureBox_Previous_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.m_CurrentIndex --;


				if(m_CurrentIndex >= 0)
				{
					PlaySentence(m_dvT_SENTENCE[m_CurrentIndex]["T_SENTENCE_ID"].ToString());
				}
				else
				{
					m_CurrentIndex ++;
				}

				this.AskService();
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Moves forward one sentence. The first click after start or Pause sends one extra
		/// "AskService" before the usual one. Past the last sentence, playback stops and the
		/// article is offered for submission; the index stays at the sentence count until something
		/// moves it back.
		/// </summary>
		private void pictureBox_Next_Click(object sender, System.EventArgs e)
		{
			try
			{

				if(m_initionalFlag)
				{
					ThreadRequestService cThreadRequestService = new ThreadRequestService(m_Common);

					m_Common.ClearParam();
					m_Common.SetParam("T_USER_ID",m_Common.USER_INFO_ID.ToString());
					cThreadRequestService.StartRequestWorkFlow("AskService",null,m_Common.doc);
					m_initionalFlag = false;
				}

				this.m_CurrentIndex ++;

				if(this.m_dvT_SENTENCE.Count > m_CurrentIndex)
				{
					PlaySentence(m_dvT_SENTENCE[m_CurrentIndex]["T_SENTENCE_ID"].ToString());
				}
				else
				{
					//播放完毕
					this.timer_PlayList.Stop();
					timerInternal.Stop();
					Player.Ctlcontrols.stop();
					m_Common.AddDebugInfo(16);
					System.Windows.Forms.DialogResult oDr = System.Windows.Forms.MessageBox.Show(this,"This is the end of the article!Do you want to submit the article or not?","SubmiteArticle",System.Windows.Forms.MessageBoxButtons.YesNo);
					m_Common.AddDebugInfo(17);
					if(oDr == System.Windows.Forms.DialogResult.Yes)
					{
						this.button_SubmitArticle_Click(null,null);
						return; 
					}
					return;

				}
				this.AskService();
				
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Shows the volume slider set to the player's current volume; it hides again on mouse
		/// leave.
		/// </summary>
		private void pictureBox_voice_Click(object sender, System.EventArgs e)
		{
			this.trackBar_volume.Visible = true;
			this.trackBar_volume.Value = Player.settings.volume;
		}

		/// <summary>
		/// Shows the speed slider at the current rate times ten, so rate 1 becomes 10. A value
		/// outside 5–15 would make the slider throw, which the catch logs.
		/// </summary>
		private void pictureBox_Speed_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.trackBar_SpeedControl.Visible = true;
				this.trackBar_SpeedControl.Value = System.Convert.ToInt32(m_PlayRate * 10);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Any change re-enables submission, including the ones the code makes itself when it
		/// clears or rewrites the box.
		/// </summary>
		private void textBox_Sentence_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.g_SubmitSentenceFlag = true;

				if(m_initionalFlag)
				{
					ThreadRequestService cThreadRequestService = new ThreadRequestService(m_Common);
					m_Common.ClearParam();
					m_Common.SetParam("T_USER_ID",m_Common.USER_INFO_ID.ToString());
					cThreadRequestService.StartRequestWorkFlow("AskService",null,m_Common.doc);
					m_initionalFlag = false;
				}
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Opens the tools menu 38 pixels below the top-left corner of the tool button.
		/// </summary>
		private void pictureBox_Tool_Click(object sender, System.EventArgs e)
		{
			try
			{
				//显示下拉菜单

				System.Drawing.Point loc = new System.Drawing.Point(0,38);
				contextMenuStrip_Tool.Show(pictureBox_Tool,loc);

				
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Tool_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Click\Tool.gif";
				pictureBox_Tool.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Tool_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\MouseMove\Tool.gif";
				pictureBox_Tool.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void pictureBox_Tool_MouseLeave(object sender, System.EventArgs e)
		{
			try
			{
				string szPath = System.Windows.Forms.Application.StartupPath;
				szPath += @"\Source\Image\Original\Tool.gif";
				pictureBox_Tool.Image = System.Drawing.Image.FromFile(szPath);
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Opens the registration form in "Modify" mode without blocking this window.
		/// </summary>
		private void ToolStripMenuItem_UpdateRegister_Click(object sender, System.EventArgs e)
		{
			try
			{
				StudentInformation form = new StudentInformation(m_Common,m_Model,"Modify");
				form.Show();
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void ToolStripMenuItem_UpdatePassword_Click(object sender, System.EventArgs e)
		{
			try
			{
				ChangePassword form = new ChangePassword(m_Common);
				form.Show();

			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Modal; only a Yes result refreshes the validity label.
		/// </summary>
		private void ChargeCard_Click(object sender, System.EventArgs e)
		{
			try
			{
				Rechange form = new Rechange(m_Common,m_Model);
				if(form.ShowDialog() == System.Windows.Forms.DialogResult.Yes)
				{
					this.BindVER();
				}
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Shows account validity from T_TEST4. CLASS "0" shows VER2 as an expiry date, and any
		/// other class shows VER as remaining time. A null value leaves the label as it was.
		/// </summary>
		private void BindVER()
		{
			try
			{
				System.Data.DataTable dtUserInfo = m_Common.GetDataTable("T_TEST4","T_USER_ID = " + m_Common.USER_INFO_ID);

				if(dtUserInfo != null && dtUserInfo.Rows.Count > 0)
				{
					string strClass = dtUserInfo.Rows[0]["CLASS"].ToString();
					if(strClass == "0"){
						if(dtUserInfo.Rows[0]["VER2"].GetType() != typeof(System.DBNull))
						{
							label_VER.Text = "账号有效期到：" + Convert.ToDateTime(dtUserInfo.Rows[0]["VER2"]).ToShortDateString();
						}
					}else{
						if(dtUserInfo.Rows[0]["VER"].GetType() != typeof(System.DBNull)){
							label_VER.Text = "账号剩余时间为：" + Convert.ToDecimal(dtUserInfo.Rows[0]["VER"]).ToString();
						}
					}
				}
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Acts only while no message form is open. It resets the unread count, shows a modal
		/// AlertRecharge whose first text depends on whether the link currently reports zero
		/// messages, then resets the link to zero and hides the flashing icon. The label and flash
		/// icon handlers call it with null arguments.
		/// </summary>
		private void linkLabel_Service_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{

				if(m_Model.g_MessageFormFlag == false)
				{
					m_Common.g_NewMessageCount = 0;

					AlertRecharge form;

					if(linkLabel_Service.Text.IndexOf("您有0条新的短消息") != -1)
					{
						form = new AlertRecharge(m_Common,m_Model,"系统消息：该用户目前在复习过程中。","",true);
						form.ShowInTaskbar = false;
						form.ShowDialog();
					}
					else
					{
						form = new AlertRecharge(m_Common,m_Model,"静默消息：该用户目前在复习过程中。","",true);
						form.ShowInTaskbar = false;
						form.ShowDialog();
					}

					string strDisplay = string.Format("在线客服：您有{0}条新的短消息！",0);
					linkLabel_Service.Text = strDisplay;
					pictureBox_MessageFlash.Visible = false;
				}

			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}

		}

		/// <summary>
		/// Reports that the shown answer is wrong. It does nothing when no answer is displayed.
		/// Otherwise it updates or adds the T_CORRECT_SENTENCE row with the shown text as TEXT and
		/// the learner's text as RIGHT_TEXT, and saves only the changed rows. An existing
		/// CORRECT_FLAG of "0" stays 0, any other value becomes 2, and a new row starts at 0 with a
		/// key from GetPremaryKey.
		/// </summary>
		private void linkLabel_Error_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				if(this.label_Result.Text.Trim().Length == 0)
				{
					return;
				}

				m_Common.SendMessage("静默消息：★★★★★这个句子的答案是错误的，请尽快改正！！！",m_Common.USER_INFO_ID.ToString(),m_Common.userCode);

				System.Data.DataTable dtTemp = m_Common.GetDataTable("T_CORRECT_SENTENCE","T_SENTENCE_ID = " + m_T_SENTENCE_ID);

				if(dtTemp != null && dtTemp.Rows.Count > 0)
				{
					dtTemp.Rows[0]["TEXT"] = label_Result.Text;
					dtTemp.Rows[0]["RIGHT_TEXT"] = textBox_Sentence.Text;
					dtTemp.Rows[0]["UPDATE_TIME"] = m_Common.GetSystemDateStr();
					if(dtTemp.Rows[0]["CORRECT_FLAG"].ToString() == "0")
					{
						dtTemp.Rows[0]["CORRECT_FLAG"] = 0;
					}
					else
					{
						dtTemp.Rows[0]["CORRECT_FLAG"] = 2;
					}
				}else{
					System.Data.DataRow drTemp = dtTemp.NewRow();
					int nKeyID = m_Common.GetPremaryKey("T_CORRECT_SENTENCE",1);

					drTemp["T_CORRECT_SENTENCE_ID"] = nKeyID;
					drTemp["T_SENTENCE_ID"] = m_T_SENTENCE_ID;
					drTemp["TEXT"] = label_Result.Text;
					drTemp["RIGHT_TEXT"] = textBox_Sentence.Text;
					drTemp["UPDATE_TIME"] = m_Common.GetSystemDateStr();
					drTemp["CORRECT_FLAG"] = 0;

					dtTemp.Rows.Add(drTemp);
				}

				int nRet = m_Common.RequestServiceInt("UpdateMultiTable",dtTemp.DataSet.GetChanges(),m_Common.doc);
				if(nRet > 0)
				{
					System.Windows.Forms.MessageBox.Show("对于您对答案的质疑我们尽快给予确认!谢谢!");
				}					
			}catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Starts the article whose id is typed into the hidden text box: "SetCertainTask" returns
		/// the task id, and -1 shows an error instead of loading.
		/// </summary>
		private void button1_Click_1(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.ClearParam();
				m_Common.SetParam("USER_INFO_ID",m_Common.USER_INFO_ID.ToString());
				m_Common.SetParam("T_ARTICLE_ID",this.textBox1.Text.Trim());

				object oRet = m_Common.RequestWorkFlow("SetCertainTask",null,m_Common.doc);
				if(m_Common.ConvertToInt(oRet) != -1)
				{
					m_T_CURRENT_TASK_ID = m_Common.ConvertToInt(oRet);

					this.ExecuteTask();
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("文章选择出错！");
				}
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Reuses the one long-lived requester, so every poll's result arrives through BindMessage.
		/// </summary>
		private void timer_Message_Tick(object sender, System.EventArgs e)
		{
			try
			{
				m_Common.ClearParam();
				m_Common.SetParam("USER_INFO_ID",m_Common.USER_INFO_ID.ToString());
				m_ThreadRequestServiceMessage.StartRequestWorkFlowEvent("GetMessageNumber",null,m_Common.doc);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}
		
		/// <summary>
		/// Receives the new-message count as a string. A positive count adds to the shared total
		/// and, when no message form is open, shows a MessageWindow; reading form.Handle creates
		/// the window, and ShowWindow shows it without activation. The link text and flashing icon
		/// then follow the shared total, not only this poll's count.
		/// </summary>
		private void BindMessage(string oRet,object sender)
		{
			try
			{
				int nMessageCount = m_Common.ConvertToInt(oRet);

				if(nMessageCount > 0)
				{
					if(m_Model.g_MessageFormFlag == false)
					{
						m_Common.g_NewMessageCount = m_Common.g_NewMessageCount + nMessageCount;
						MessageWindow form = new MessageWindow(m_Common,m_Model);
						form.ShowInTaskbar = false;
						ShowWindow(form.Handle , SW_SHOWNOACTIVATE);
					}

				}

				string strDisplay = string.Format("在线客服：您有{0}条新的短消息！",m_Common.g_NewMessageCount);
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
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Enter submits the sentence by clicking the OK button in code, so both paths run the same
		/// handler.
		/// </summary>
		private void textBox_Sentence_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				m_Common.AddDebugInfo(1);
				if(e.KeyCode == System.Windows.Forms.Keys.Return)
				{
					button_SubmitSentence.Focus();
					button_SubmitSentence.PerformClick();
				}
				m_Common.AddDebugInfo(2);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Opens forum help for the current sentence. An existing T_POST row gives a stored path
		/// under g_Url. Otherwise a new post is sent as XML and the returned path is opened. Either
		/// way "Judge2" then records the sentence, its text and the path.
		/// </summary>
		private void linkLabel_Help_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				System.Data.DataTable dtTemp = m_Common.GetDataTable("T_POST","T_SENTENCE_ID = " + this.m_T_SENTENCE_ID);
				string urlPath = "";
					
				if(dtTemp != null && dtTemp.Rows.Count>0)
				{
					urlPath = dtTemp.Rows[0]["URL"].ToString();

					urlPath = m_Common.g_Url + urlPath;

					m_Common.OpenIEWindow(urlPath); //打开网址
				}else{

					m_Common.SendMessage("静默消息：★★★★★我向论坛发出了一条求助贴子，请帮我解答一下好吗？",m_Common.USER_INFO_ID.ToString(),m_Common.userCode);

					RequestWebPage cRequestWebPage = new RequestWebPage(m_Common);

					// The post body is a User element holding UserCode, Password (the Md5 of the
					// stored password), Title and Content, each as a CDATA section, so the
					// sentence text needs no escaping.
					System.Xml.XmlDocument postData = new System.Xml.XmlDocument();
			
					postData.LoadXml("<?xml version=\"1.0\"?><User></User>");
					System.Xml.XmlNode Usernode = postData.CreateElement("UserCode","");
					Usernode.AppendChild(postData.CreateCDataSection(m_Common.userCode));
					postData.DocumentElement.AppendChild(Usernode);
					
					System.Xml.XmlNode Passwordnode = postData.CreateElement("Password","");
					Passwordnode.AppendChild(postData.CreateCDataSection(m_Common.Md5(m_Common.g_Password)));
					postData.DocumentElement.AppendChild(Passwordnode);
					
					System.Xml.XmlNode Titlenode = postData.CreateElement("Title","");
					Titlenode.AppendChild(postData.CreateCDataSection(label_Result.Text.Trim()));
					postData.DocumentElement.AppendChild(Titlenode);
					
					System.Xml.XmlNode Contentnode = postData.CreateElement("Content","");
					Contentnode.AppendChild(postData.CreateCDataSection(label_Result.Text.Trim() + "\r\n\r\n" + "请高手帮忙分析一下这个句子！"));
					postData.DocumentElement.AppendChild(Contentnode);

					string strXML = m_Common.FromXmlDocumentToString(postData);

					// The return value of PostToURL is used as a path relative to g_Url.
					string sURL = cRequestWebPage.PostToURL(m_Common.g_Url + @"bbs/Default.aspx?g=newlogin&f=24","","","",m_Common.g_Url,strXML);

					// The learner's code and password stay out of the address the browser keeps.
					urlPath = sURL;

					m_Common.OpenIEWindow(m_Common.g_Url +urlPath); //打开网址
				}

				m_Common.ClearParam();
				m_Common.SetParam("T_SENTENCE_ID",this.m_T_SENTENCE_ID);
				m_Common.SetParam("SENTENCE_TEXT",label_Result.Text);
				m_Common.SetParam("URL",urlPath);
				m_Common.SetParam("T_USER_ID",this.m_Common.USER_INFO_ID.ToString());

				ThreadRequestService cThreadRequestService = new ThreadRequestService(m_Common);
				cThreadRequestService.StartRequestWorkFlow("Judge2",null,m_Common.doc);
			}
			catch(System.Exception ex)
			{
				m_Common.TrackError(ex);
			}
		}

		/// <summary>
		/// Started only when CheckVer returned -4, and then repeats every nine minutes for as long
		/// as this window lives.
		/// </summary>
		private void timer_AlertRecharge_Tick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.MessageBox.Show("您好，为了不影响您的学习计划，请尽快充值！");
		}

		/// <summary>
		/// Same action as the service link, reached from the bold service label.
		/// </summary>
		private void label_ServiceOnLine_Click(object sender, System.EventArgs e)
		{
			this.linkLabel_Service_LinkClicked(null,null);
		}

		/// <summary>
		/// Same action as the service link, reached from the flashing new-message icon.
		/// </summary>
		private void pictureBox_MessageFlash_Click(object sender, System.EventArgs e)
		{
			this.linkLabel_Service_LinkClicked(null,null);
		}
	}
}
