/*
 * Reviews sentences whose answers are flagged for correction. It loads T_CORRECT_SENTENCE rows
 * with CORRECT_FLAG 0 or 2 into a grid and plays each sentence's cached .wma from the Cushion
 * folder under the startup path through a hidden media player control. It shows the original
 * answer beside an editable corrected text. Missing audio is requested from TaskManage one row at
 * a time: its StatusChanged event marks the row ready and rescans, which requests the next missing
 * file. Three timers share the player: timerInternal for timed replays, timer_TrackBar for syncing
 * the slider, and timer_PlayList for stepping through rows. Confirming writes the text to
 * T_SENTENCE and T_REVIEW_TASK and moves the flag in one UpdateMultiTable request.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data;
using Microsoft.MediaPlayer.Interop;

namespace ZalleVex
{
	public class CorrectMaterial : System.Windows.Forms.Form
	{
		/// <summary>
		/// Created by LoadSentence; raises StatusChanged with a sentence id once a requested audio
		/// file has been fetched.
		/// </summary>
		private TaskManage m_TaskManager;
        private System.Windows.Forms.DataGrid dataGrid_Sentence;
		private AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer Player;
		/// <summary>
		/// Rate applied to the player before each play: 1.0 after Load, 0.5 while the slow toggle
		/// is on.
		/// </summary>
		private double m_PlayRate;
        /// <summary>
        /// Id of the sentence last passed to PlaySentence; PlayNextSentence and both confirmation
        /// buttons use it to find their rows.
        /// </summary>
        private string m_T_SENTENCE_ID;
		/// <summary>
		/// One-shot replay delay; the designer's 2000 ms is overwritten from INTERVAL_TIME each
		/// time playback stops.
		/// </summary>
		private System.Windows.Forms.Timer timerInternal;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// The grid's table; Load_dt_T_SENTENCE also stores this same reference in
        /// m_Old_correct_material, so changes through either field affect both.
        /// </summary>
        private System.Data.DataTable m_dtT_CORRECT_SENTENCE = null; 

		/// <summary>
		/// m_Common is assigned before InitializeComponent so the catch block can still report
		/// through it if a later step throws.
		/// </summary>
		public CorrectMaterial( Common common,Model model)
		{
            try
            {
                m_Common = common;
                m_Model = model;

                //
                // Windows 窗体设计器支持所必需的
                //
                InitializeComponent();

                // If this call fails, Playlist stays null and every later play path that uses it
                // will throw.
                Playlist = Player.newPlaylist("media","");
            }
            catch(Exception err)
            {
                string disp = err.ToString();
                // The missing-player case is detected only by the method name appearing in the
                // exception text; every other failure is tracked.
                if(disp.IndexOf("newPlaylist")!=-1)
                {
                    MessageBox.Show("系统要求安装Mediaplayer9以上版本播放器，否则无法正常使用");
                }
                else
                {
                    m_Common.TrackError(err);
                }
            }
		}

		/// <summary>
		/// The style applies only if the bound table is named E_T_CORRECT_SENTENCE, because
		/// WinForms matches MappingName against the table name; otherwise the grid falls back to
		/// showing every column.
		/// </summary>
		private void SetDataGridStyle()
		{
            try
            {
                DataGridTableStyle tableUserStyle = new DataGridTableStyle();
                tableUserStyle.MappingName = "E_T_CORRECT_SENTENCE";
                tableUserStyle.RowHeadersVisible = false;
                tableUserStyle.AllowSorting = false;

                DataGridTextBoxColumn ID_Style = new DataGridTextBoxColumn();
                ID_Style.HeaderText = "序号";
                ID_Style.MappingName = "ID";
                ID_Style.Width = 30;

                // State is drawn by DataGridImageColumn from the "1", "2" or "3" codes set by
                // LoadOneSentence, and it is added before ID so it becomes the first column.
                DataGridImageColumn State_Style = new DataGridImageColumn(m_Common);
                State_Style.HeaderText = "";
                State_Style.MappingName = "State";
                State_Style.Width = 20;

                tableUserStyle.GridColumnStyles.Add(State_Style);
                tableUserStyle.GridColumnStyles.Add(ID_Style);

                this.dataGrid_Sentence.TableStyles.Add(tableUserStyle);
            }
            catch(Exception err)
            {
                m_Common.TrackError(err);
            }
		}

		/// <summary>
		/// Returns the number of loaded rows, or 0 when the query yields null, no rows, or throws;
		/// Load only starts fetching audio when this is positive.
		/// </summary>
		private int Load_dt_T_SENTENCE()
		{
            int returnValue = 0;
            try
            {
                String sysdate = m_Common.GetSystemDateStr();

                m_dtT_CORRECT_SENTENCE = m_Common.GetDataTable("T_CORRECT_SENTENCE", " CORRECT_FLAG = 0 or CORRECT_FLAG = 2");
                m_Old_correct_material = m_dtT_CORRECT_SENTENCE;


                if(m_dtT_CORRECT_SENTENCE != null && m_dtT_CORRECT_SENTENCE.Rows.Count >0  )
                {
                    returnValue = m_dtT_CORRECT_SENTENCE.Rows.Count;

                    // These display-only columns are added only when rows exist; adding them a
                    // second time would throw a duplicate-name error, so the method runs once per
                    // form.
                    this.m_dtT_CORRECT_SENTENCE.Columns.Add("ID" , typeof(String));
                    this.m_dtT_CORRECT_SENTENCE.Columns.Add("State" , typeof(String));
                    this.m_dtT_CORRECT_SENTENCE.Columns.Add("Result" , typeof(String));
                    // The empty filter and sort keep the table's row order, so the numbering and
                    // the scan in LoadOneSentence follow that order.
                    DataView dataview = new DataView( m_dtT_CORRECT_SENTENCE , "" , "" ,DataViewRowState.CurrentRows   );                       
                    for(int i = 0 ; i < dataview.Count ; i ++)
                    {
                        // The numbering is by view position: the first row gets "001" and the
                        // twelfth gets "012"; "3" marks every row as not yet checked.
                        dataview[i]["ID"] = FormatID(i+1);
                        dataview[i]["State"] = "3";
                    }
                    dataGrid_Sentence.SetDataBinding(dataview, "");
                    dataGrid_Sentence.Select(0);
                }

               
            }
            catch(Exception err)
            {
                m_Common.TrackError(err);
            }
            return returnValue;
		}

        /// <summary>
        /// Pads to at least three digits: 7 becomes "00" + "7" = "007", which is then long enough
        /// to skip the second check; 42 becomes "042"; 1234 stays "1234".
        /// </summary>
        private string FormatID(int id)
        {
            string returnValue = id.ToString();
            if (returnValue.Length == 1)
            {
                returnValue = "00" + returnValue;
            }
            if (returnValue.Length == 2)
            {
                returnValue = "0" + returnValue;
            }
            return returnValue;
        }

		/// <summary>
		/// Scans rows from the top. Rows whose file exists are marked "1", and the first of them is
		/// auto-played. At the first missing file it requests a download, marks the row "2" and
		/// stops scanning, so only one request is started per scan. Each StatusChanged calls this
		/// again to continue from the top.
		/// </summary>
		private void LoadOneSentence()
		{
            try
            {
                string strDir = Application.StartupPath + "\\Cushion";
                DataView dataview = dataGrid_Sentence.DataSource as DataView;
                if(dataGrid_Sentence.DataSource != null)
                {
                    for(int i = 0 ; i < dataview.Count ;i ++)
                    {
                        string sENTENCE_ID = dataview[i]["T_SENTENCE_ID"].ToString();
                        string path = strDir + string.Format("\\{0}.wma" , m_Common.GetSentenceNumber(sENTENCE_ID));
                        // The file name comes from GetSentenceNumber, not from the raw id, so the
                        // same mapping must be used wherever this path is built.
                        if(!File.Exists(path))
                        {
                            String str_sentence_id = dataview[i]["T_SENTENCE_ID"].ToString() ;
                            // The last StartTask argument is true only when the missing row is one
                            // of the first two in the view.
                            if(i < 2)
                            {
                                this.m_TaskManager.StartTask(  ref str_sentence_id , m_Common.userCode , m_Common.g_Authentication,true );
                            }
                            else
                            {
                                this.m_TaskManager.StartTask( ref str_sentence_id , m_Common.userCode , m_Common.g_Authentication , false );
                            }
                            // EndEdit commits the change so the grid redraws the state image right
                            // away.
                            dataview[i]["State"] = "2";
                            dataview[i].EndEdit();
                            break;
                        }
                        else
                        {
                            dataview[i]["State"] = "1";
                            dataview[i].EndEdit();
                            // The flag allows only one auto-play per load. Stopping timerInternal
                            // prevents a pending replay of another sentence. One play is
                            // subtracted because the first play counts: REPEAT_TIMES 3 leaves 2
                            // replays for timerInternal_Tick.
                            if(!m_firstSentenceFlag)
                            {
                                m_firstSentenceFlag = true;
                                this.timerInternal.Stop();
                                this.m_PlayTimes = Convert.ToInt32(m_Common.g_dtUserInfo.Rows[0]["REPEAT_TIMES"])-1;
                                PlaySentence(sENTENCE_ID , dataview[i]["T_CORRECT_SENTENCE_ID"].ToString() );
                                m_BeginTime = DateTime.Now;
                                m_ArticleBeginTime = DateTime.Now;
                            }
                        }
                    }

                }
            }
            catch(Exception err)
            {
                m_Common.TrackError(err);
            }
		}

		/// <summary>
		/// Builds a new TaskManage, subscribes to it, and clears the auto-play flag before the
		/// first scan; Load calls it only when rows were loaded.
		/// </summary>
		private void LoadSentence()
		{
            try
            {
                this.m_TaskManager = new TaskManage( m_Common.g_Url , this.m_Common.userCode , m_Common.USER_INFO_ID , m_Common  );
                m_TaskManager.StatusChanged += new  ZalleVex.TaskManage.StatusEventHandler(m_TaskManager_StatusChanged);
                m_firstSentenceFlag = false;
                LoadOneSentence();
            }
            catch(Exception err)
            {
                m_Common.TrackError(err);
            }
		}

		/// <summary>
		/// fileName is used as a sentence id in the row filter. If no row matches, the indexer
		/// throws inside the try, so the rescan and the play are skipped.
		/// </summary>
		private void m_TaskManager_StatusChanged(string fileName , object sender)
		{
            try
            {
                DataRow dr = this.m_Common.SelectOneRow(this.m_dtT_CORRECT_SENTENCE , "T_SENTENCE_ID = " + fileName);
                dr["State"] = "1";
                // The rescan can itself auto-play the first ready row; the branch below plays the
                // reported sentence only if nothing has played yet.
                LoadOneSentence();
                if(!m_firstSentenceFlag)
                {
                    m_firstSentenceFlag = true;
                    this.timerInternal.Stop();
                    this.m_PlayTimes = Convert.ToInt32(m_Common.g_dtUserInfo.Rows[0]["REPEAT_TIMES"]) - 1;
                    PlaySentence(fileName , dr["T_CORRECT_SENTENCE_ID"].ToString() );
                    m_BeginTime = DateTime.Now;
                    m_ArticleBeginTime = DateTime.Now;
                }
            }
            catch(Exception err)
            {
                m_Common.TrackError(err);
            }
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CorrectMaterial));
            this.dataGrid_Sentence = new System.Windows.Forms.DataGrid();
            this.Player = new AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer();
            this.textBox_Sentence = new System.Windows.Forms.TextBox();
            this.trackBar_Play = new System.Windows.Forms.TrackBar();
            this.timerInternal = new System.Windows.Forms.Timer(this.components);
            this.timer_TrackBar = new System.Windows.Forms.Timer(this.components);
            this.timer_PlayList = new System.Windows.Forms.Timer(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_Result = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.button_Play = new System.Windows.Forms.Button();
            this.button_Slowly = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid_Sentence)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Player)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_Play)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid_Sentence
            // 
            this.dataGrid_Sentence.AllowSorting = false;
            this.dataGrid_Sentence.BackColor = System.Drawing.SystemColors.ControlLight;
            this.dataGrid_Sentence.BackgroundColor = System.Drawing.SystemColors.ControlLight;
            this.dataGrid_Sentence.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGrid_Sentence.CaptionVisible = false;
            this.dataGrid_Sentence.DataMember = "";
            this.dataGrid_Sentence.ForeColor = System.Drawing.Color.Lime;
            this.dataGrid_Sentence.HeaderBackColor = System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(78)), ((System.Byte)(120)));
            this.dataGrid_Sentence.HeaderForeColor = System.Drawing.SystemColors.ControlLight;
            this.dataGrid_Sentence.Location = new System.Drawing.Point(40, 35);
            this.dataGrid_Sentence.Name = "dataGrid_Sentence";
            this.dataGrid_Sentence.ParentRowsForeColor = System.Drawing.SystemColors.ControlLight;
            this.dataGrid_Sentence.RowHeaderWidth = 5;
            this.dataGrid_Sentence.Size = new System.Drawing.Size(71, 241);
            this.dataGrid_Sentence.TabIndex = 0;
            this.dataGrid_Sentence.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid_Sentence_MouseUp);
            this.dataGrid_Sentence.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_Sentence_MouseDown);
            this.dataGrid_Sentence.Click += new System.EventHandler(this.dataGrid_Sentence_Click);
            // 
            // Player
            // 
            this.Player.Enabled = true;
            this.Player.Location = new System.Drawing.Point(148, 35);
            this.Player.Name = "Player";
            this.Player.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("Player.OcxState")));
            this.Player.Size = new System.Drawing.Size(138, 21);
            this.Player.TabIndex = 1;
            this.Player.Visible = false;
            this.Player.StatusChange += new System.EventHandler(this.Player_StatusChange);
            // 
            // textBox_Sentence
            // 
            this.textBox_Sentence.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.textBox_Sentence.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_Sentence.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.textBox_Sentence.Location = new System.Drawing.Point(146, 182);
            this.textBox_Sentence.Multiline = true;
            this.textBox_Sentence.Name = "textBox_Sentence";
            this.textBox_Sentence.Size = new System.Drawing.Size(626, 64);
            this.textBox_Sentence.TabIndex = 16;
            this.textBox_Sentence.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_Sentence_KeyDown);
            this.textBox_Sentence.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_Sentence_KeyUp);
            // 
            // trackBar_Play
            // 
            this.trackBar_Play.Location = new System.Drawing.Point(132, -10);
            this.trackBar_Play.Name = "trackBar_Play";
            this.trackBar_Play.Size = new System.Drawing.Size(644, 42);
            this.trackBar_Play.TabIndex = 19;
            this.trackBar_Play.TickFrequency = 50;
            this.trackBar_Play.Visible = false;
            this.trackBar_Play.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trackBar_Play_MouseDown);
            this.trackBar_Play.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_Play_MouseUp);
            // 
            // timerInternal
            // 
            this.timerInternal.Interval = 2000;
            this.timerInternal.Tick += new System.EventHandler(this.timerInternal_Tick);
            // 
            // timer_TrackBar
            // 
            this.timer_TrackBar.Interval = 20;
            this.timer_TrackBar.Tick += new System.EventHandler(this.timer_TrackBar_Tick);
            // 
            // timer_PlayList
            // 
            this.timer_PlayList.Tick += new System.EventHandler(this.timer_PlayList_Tick);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(38, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 16);
            this.label2.TabIndex = 23;
            this.label2.Text = "句子：";
            // 
            // textBox_Result
            // 
            this.textBox_Result.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(255)), ((System.Byte)(192)));
            this.textBox_Result.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox_Result.Enabled = false;
            this.textBox_Result.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.textBox_Result.Location = new System.Drawing.Point(146, 62);
            this.textBox_Result.Multiline = true;
            this.textBox_Result.Name = "textBox_Result";
            this.textBox_Result.Size = new System.Drawing.Size(626, 64);
            this.textBox_Result.TabIndex = 46;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(144, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 47;
            this.label1.Text = "原有答案";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(144, 146);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 48;
            this.label3.Text = "更正答案";
            // 
            // button_Play
            // 
            this.button_Play.Location = new System.Drawing.Point(211, 277);
            this.button_Play.Name = "button_Play";
            this.button_Play.Size = new System.Drawing.Size(75, 23);
            this.button_Play.TabIndex = 52;
            this.button_Play.Text = "播  放";
            this.button_Play.UseVisualStyleBackColor = true;
            this.button_Play.Click += new System.EventHandler(this.crystalButton_Play_Click);
            // 
            // button_Slowly
            // 
            this.button_Slowly.Location = new System.Drawing.Point(341, 277);
            this.button_Slowly.Name = "button_Slowly";
            this.button_Slowly.Size = new System.Drawing.Size(75, 23);
            this.button_Slowly.TabIndex = 53;
            this.button_Slowly.Text = "慢速";
            this.button_Slowly.UseVisualStyleBackColor = true;
            this.button_Slowly.Click += new System.EventHandler(this.button_Slowly_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(468, 278);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 54;
            this.button1.Text = "纠正确认";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.crystalButton1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(593, 277);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 55;
            this.button2.Text = "原答案正确";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.crystalButton2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(701, 280);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 56;
            this.button3.Text = "关闭";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.crystalButton3_Click);
            // 
            // CorrectMaterial
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(792, 353);
            this.ControlBox = false;
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button_Slowly);
            this.Controls.Add(this.button_Play);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox_Result);
            this.Controls.Add(this.dataGrid_Sentence);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_Sentence);
            this.Controls.Add(this.Player);
            this.Controls.Add(this.trackBar_Play);
            this.Font = new System.Drawing.Font("宋体", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "CorrectMaterial";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CorrectMaterial";
            this.Load += new System.EventHandler(this.CorrectMaterial_Load);
            this.Closed += new System.EventHandler(this.Dictate_Closed);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid_Sentence)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Player)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_Play)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		/// <summary>
		/// Order matters. The table style must exist before binding. g_Authentication must be set
		/// before LoadSentence, because StartTask passes it on. timer_TrackBar starts at once to
		/// drive the Play button caption.
		/// </summary>
		private void CorrectMaterial_Load(object sender, System.EventArgs e)
		{
            try
            {
                this.SetDataGridStyle();
                this.timer_TrackBar.Start();
                this.m_PlayRate = 1.0;
                // Single quotes in the user code are doubled so they cannot end the quoted filter
                // value.
                this.m_Common.g_Authentication = this.m_Common.GetFieldFrom("USER_INFO" , "AUTHENTICATION" , string.Format( "USER_CODE = '{0}'" , this.m_Common.userCode.Replace("'", "''") ) , null) as string;
                int count = this.Load_dt_T_SENTENCE();
                if(count > 0)
                {
                    LoadSentence();
                    this.textBox_Sentence.Focus();
                }
            }
            catch(Exception err)
            {
                m_Common.TrackError(err);
            }
		}

		/// <summary>
		/// The caption is rewritten every 20 ms by timer_TrackBar_Tick, so it reflects the player
		/// state. When the slider is at 0 the sentence is reloaded; otherwise playback resumes at
		/// the slider position in milliseconds, so 2500 seeks to 2.5 seconds.
		/// </summary>
		private void button_Play_Click(object sender, System.EventArgs e)
		{
			this.timer_PlayList.Stop();
			if(this.button_Play.Text == "播放")
			{
				if(this.trackBar_Play.Value == 0)
				{
					PlaySentence(this.m_T_SENTENCE_ID,this.m_T_CORRECT_SENTENCE_ID);
				}
				else
				{
					this.Player.Ctlcontrols.currentPosition = Convert.ToDouble(this.trackBar_Play.Value)/1000;
					this.Player.settings.rate = this.m_PlayRate;
					this.Player.Ctlcontrols.play();
				}
			}
			else
			{
				this.Player.Ctlcontrols.pause();
				this.button_Play.Text = "播放";
			}

		}

		/// <summary>
		/// Records the ids as the current sentence even when the file is missing; in that case
		/// nothing is loaded and the slider range is left unchanged.
		/// </summary>
		private void PlaySentence(string T_SENTENCE_ID,string T_CORRECT_SENTENCE_ID)
		{
			this.m_T_SENTENCE_ID = T_SENTENCE_ID;
			this.m_T_CORRECT_SENTENCE_ID=T_CORRECT_SENTENCE_ID;
			int play_times = m_Common.ConvertToInt(this.m_Common.g_dtUserInfo.Rows[0]["REPEAT_TIMES"]);
			string strDir = Application.StartupPath + "\\Cushion";			

			string path = strDir + string.Format("\\{0}.wma" , this.m_Common.GetSentenceNumber(T_SENTENCE_ID));
			if(  File.Exists(path) )
			{
				Player.settings.rate = this.m_PlayRate;
				Playlist.clear();
				Playlist.appendItem(Player.newMedia(path));
				Player.URL = path;
				// The slider range is the duration in whole milliseconds, rounded up: 2.3451
				// seconds gives 2346.
				int length = Convert.ToInt32(Math.Ceiling(this.Playlist[0].duration * 1000));
				this.trackBar_Play.SetRange( 0 ,length  );
			}
			this.textBox_Sentence.Focus();
		}

		/// <summary>
		/// Toggles between 0.5 and 1.0 and flips the caption between slow and normal. It also calls
		/// play, so pressing the button starts or resumes playback.
		/// </summary>
		private void button_Slowly_Click(object sender, System.EventArgs e)
		{
			this.timer_PlayList.Stop();
			try
			{
				if(this.button_Slowly.Text == "慢速")
				{
					this.m_PlayRate = 0.50;
					this.button_Slowly.Text = "常速";
				}
				else
				{
					m_PlayRate = 1d;
					this.button_Slowly.Text = "慢速";
				}

				this.Player.settings.rate = this.m_PlayRate;
				this.Player.Ctlcontrols.play();
			}
			catch(Exception err)
			{
				m_Common.TrackError(err);
			}

		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			m_Model.ShowWindow("Navigation",m_Common);
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			this.m_Common.GetFieldFrom("USER_INFO" , "AUTHENTICATION" , string.Format( "USER_CODE = '{0}'" , this.m_Common.userCode.Replace("'", "''") ) , null);
		}
		
		/// <summary>
		/// Jumps to the first row and plays it. timer_PlayList, at the default 100 ms interval,
		/// then advances one row each time the player is stopped.
		/// </summary>
		private void button_PlayList_Click(object sender, System.EventArgs e)
		{
			this.timerInternal.Stop();
			this.timer_PlayList.Start();
			this.dataGrid_Sentence.CurrentRowIndex = 0;
			PlayCurrentSentence();
		}

		/// <summary>
		/// Plays the grid's current row without updating m_T_SENTENCE_ID or the text boxes, so the
		/// confirmation buttons still act on the sentence last loaded through PlaySentence.
		/// </summary>
		private void PlayCurrentSentence()
		{
            DataView dataview = dataGrid_Sentence.DataSource as DataView;
            string t_SENTENCE_ID = dataview[dataGrid_Sentence.CurrentRowIndex]["T_SENTENCE_ID"].ToString();
            string strDir = Application.StartupPath + "\\Cushion";			
            string path = strDir + string.Format("\\{0}.wma" , m_Common.GetSentenceNumber( t_SENTENCE_ID ) );
            if(  File.Exists(path) )
            {
                Player.settings.rate = m_PlayRate;
                Playlist.clear();
                Playlist.appendItem(Player.newMedia(path));
                Player.URL = path;
                int length = Convert.ToInt32(Math.Ceiling(Playlist[0].duration * 1000));
                trackBar_Play.SetRange( 0 ,length  );
            }
		}

		private void button_DictateSetting_Click(object sender, System.EventArgs e)
		{
			this.m_Model.ShowWindow("DictateSetting",m_Common);
		}


		/// <summary>
		/// Also run from MouseUp. Both timers are stopped and the replay count is reset before the
		/// row loads. RIGHT_TEXT fills the editable box and TEXT fills the read-only
		/// original-answer box.
		/// </summary>
		private void dataGrid_Sentence_Click(object sender, System.EventArgs e)
		{
			this.timerInternal.Stop();
			this.timer_PlayList.Stop();
			this.m_PlayTimes = Convert.ToInt32(m_Common.g_dtUserInfo.Rows[0]["REPEAT_TIMES"])-1;
			DataView dataview = dataGrid_Sentence.DataSource as DataView;
			string T_SENTENCE_ID = dataview[dataGrid_Sentence.CurrentRowIndex]["T_SENTENCE_ID"].ToString();

            // Column values are DBNull when empty. An empty corrected text or original answer
            // clears its box.
            if(dataview[dataGrid_Sentence.CurrentRowIndex]["RIGHT_TEXT"].GetType().ToString() != "System.DBNull")
                this.textBox_Sentence.Text = dataview[dataGrid_Sentence.CurrentRowIndex]["RIGHT_TEXT"].ToString();
            else
                this.textBox_Sentence.Clear();

            if(dataview[dataGrid_Sentence.CurrentRowIndex]["TEXT"].GetType().ToString() != "System.DBNull")
                this.textBox_Result.Text = dataview[dataGrid_Sentence.CurrentRowIndex]["TEXT"].ToString();
            else
                this.textBox_Result.Clear();

			// Going through PlaySentence makes this row the current sentence for the confirmation
			// buttons.
			this.PlaySentence(T_SENTENCE_ID,dataview[dataGrid_Sentence.CurrentRowIndex]["T_CORRECT_SENTENCE_ID"].ToString() );
		}

		private void Player_StatusChange(object sender, System.EventArgs e)
		{
			// Each time a play ends, the replay delay starts.
			if( this.Player.playState == Microsoft.MediaPlayer.Interop.WMPPlayState.wmppsStopped)
			{
				// INTERVAL_TIME is used directly as milliseconds. Values below 1 are raised to 1
				// because a Forms timer rejects a non-positive interval: 0 becomes 1 ms, while
				// 1500 waits 1.5 seconds.
				int interval = Convert.ToInt32(m_Common.g_dtUserInfo.Rows[0]["INTERVAL_TIME"]) ;
				if(interval < 1 )
					this.timerInternal.Interval = 1;
				else
					this.timerInternal.Interval = interval ;
              
				this.timerInternal.Start();
			}
		}

		/// <summary>
		/// Stopping first makes each delay fire once. Each replay ends in Stopped again, which
		/// restarts the delay, so the chain ends when m_PlayTimes reaches 0: REPEAT_TIMES 3 gives
		/// three plays in all.
		/// </summary>
		private void timerInternal_Tick(object sender, System.EventArgs e)
		{
			this.timerInternal.Stop();
			if(m_PlayTimes > 0)
			{
				m_PlayTimes --;
				this.Player.settings.rate = this.m_PlayRate;
				this.Player.Ctlcontrols.play();
			}
		}

		/// <summary>
		/// Reached from the Enter key and from pictureBox1; errors are tracked here as well as
		/// inside PlayNextSentence.
		/// </summary>
		private void button_SubmitSentence_Click(object sender, System.EventArgs e)
		{
            try
            {
                PlayNextSentence();
            }
            catch(Exception err)
            {
                m_Common.TrackError(err);
            }
		}

		/// <summary>
		/// Saves the trimmed typed text into the local Result column of the current sentence's row
		/// and clears the box. It resets the replay count, then moves the selection down one row
		/// and plays that row.
		/// </summary>
		private void PlayNextSentence()
		{
            try
            {
                DataRow dr = this.m_Common.SelectOneRow(this.m_dtT_CORRECT_SENTENCE , "T_SENTENCE_ID = " + m_T_SENTENCE_ID);
                if(dr != null)
                {
                    dr["Result"] = textBox_Sentence.Text.Trim();
                    this.textBox_Sentence.Clear();
                }

                m_BeginTime = DateTime.Now;
                this.m_PlayTimes = Convert.ToInt32(m_Common.g_dtUserInfo.Rows[0]["REPEAT_TIMES"])-1;
                // The last row is never advanced from here.
                if(dataGrid_Sentence.CurrentRowIndex < ((DataView)dataGrid_Sentence.DataSource).Count-1)
                {
                    this.dataGrid_Sentence.UnSelect(dataGrid_Sentence.CurrentRowIndex);
                    dataGrid_Sentence.CurrentRowIndex  = dataGrid_Sentence.CurrentRowIndex+1;
                    dataGrid_Sentence.Select(dataGrid_Sentence.CurrentRowIndex);
                    DataView dataview = dataGrid_Sentence.DataSource as DataView;
                    string T_SENTENCE_ID = dataview[dataGrid_Sentence.CurrentRowIndex]["T_SENTENCE_ID"].ToString();
                    PlaySentence(T_SENTENCE_ID,dataview[dataGrid_Sentence.CurrentRowIndex]["T_CORRECT_SENTENCE_ID"].ToString() );
                }
            }
            catch(Exception err)
            {
                m_Common.TrackError(err);
            }
		}

		/// <summary>
		/// KeyDown has already submitted and cleared the box; clearing again on KeyUp drops
		/// anything Enter added between the two events and puts the caret back at the start.
		/// </summary>
		private void textBox_Sentence_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				this.textBox_Sentence.Clear();
				this.textBox_Sentence.Focus();
				this.textBox_Sentence.SelectionStart = 0;
			}
		}

		private void button_Quit_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// MouseDown stopped timer_TrackBar so the slider could be dragged without being
		/// overwritten. On release, playback seeks to the value in seconds (value / 1000), and
		/// syncing resumes.
		/// </summary>
		private void trackBar_Play_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.timer_PlayList.Stop();
			this.timer_TrackBar.Start();
			int currentValue = this.trackBar_Play.Value;
			this.Player.Ctlcontrols.currentPosition = Convert.ToDouble(currentValue)/1000;
			this.Player.settings.rate = this.m_PlayRate;
			this.Player.Ctlcontrols.play();
		}

		private void timer_TrackBar_Tick(object sender, System.EventArgs e)
		{
			// Position in seconds times 1000, rounded up: 1.2341 seconds sets 1235. The value must
			// lie within the range set by PlaySentence.
			this.trackBar_Play.Value = Convert.ToInt32(Math.Ceiling(this.Player.Ctlcontrols.currentPosition * 1000)) ;
			if( this.Player.playState ==Microsoft.MediaPlayer.Interop.WMPPlayState.wmppsPlaying)
			{
				// The Play button's click handler reads this caption: Pause while playing, Play
				// otherwise.
				this.button_Play.Text = "暂停";
			}
			else
			{
				this.button_Play.Text = "播放";
			}
		}

		private void trackBar_Play_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.timer_TrackBar.Stop();
		}

		private void button_Pause_Click(object sender, System.EventArgs e)
		{
		}

		private void timer_PlayList_Tick(object sender, System.EventArgs e)
		{
			// Undefined is accepted alongside Stopped, so the step also happens when the player
			// has nothing loaded; on the last row the stepping ends.
			if(this.Player.playState == Microsoft.MediaPlayer.Interop.WMPPlayState.wmppsUndefined ||
				this.Player.playState == Microsoft.MediaPlayer.Interop.WMPPlayState.wmppsStopped)
			{
				DataView dataview = dataGrid_Sentence.DataSource as DataView;
				if(this.dataGrid_Sentence.CurrentRowIndex < dataview.Count-1)
				{
					this.dataGrid_Sentence.CurrentRowIndex = this.dataGrid_Sentence.CurrentRowIndex +1;
					this.PlayCurrentSentence();
				}
				else
				{
					this.timer_PlayList.Stop();
				}
			}
		}

		private void dataGrid_Sentence_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void textBox_Sentence_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
				this.button_SubmitSentence_Click(null,null);
		}

		/// <summary>
		/// Clearing URL and stopping releases the media so no sound continues after the form
		/// closes.
		/// </summary>
		private void Dictate_Closed(object sender, System.EventArgs e)
		{
            this.Player.URL = "";
            this.Player.Ctlcontrols.stop();
		}

		private void button_Admin_Click(object sender, System.EventArgs e)
		{
			// Zeroing the replay count keeps a pending timerInternal tick from replaying after the
			// form is hidden; the page name must be set before the navigation window is shown.
			this.m_PlayTimes = 0;
			m_Model.g_PageName = @"Audo/T_SYSTEM_CONFIGEdit";
			m_Model.ShowWindow("Navigation",m_Common);
			this.Hide();
		}

		private void button_Skip_Click(object sender, System.EventArgs e)
		{
			PlayNextSentence();
		}

		/// <summary>
		/// The window switch and Close happen only after RequestWorkFlow returns; if it throws, the
		/// error is tracked and this form stays open.
		/// </summary>
		private void button_SubmitArticle_Click(object sender, System.EventArgs e)
		{
            try
            {
                m_Common.ClearParam();
                m_Common.SetParam("USER_ID",m_Common.USER_INFO_ID.ToString());
                m_Common.RequestWorkFlow("SubmitReview" , null , m_Common.doc );
                m_Model.ShowWindow("Dictate",m_Common);
                this.Close();
            }
            catch(Exception err)
            {
                m_Common.TrackError(err);
            }

		}

		/// <summary>
		/// These handlers forward to the matching button logic with null arguments, and none of the
		/// targets read sender or e.
		/// </summary>
		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			button_SubmitSentence_Click(null,null);
		}

		private void crystalButton_Play_Click(object sender, System.EventArgs e)
		{
			button_Play_Click(null,null);
		}

		private void crystalButton_Slowly_Click(object sender, System.EventArgs e)
		{
			button_Slowly_Click(null,null);
		}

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
			button_SubmitArticle_Click(null,null);
		}

		private void crystalButton_back_Click(object sender, System.EventArgs e)
		{
			button_Quit_Click(null,null);
		}

		private void pictureBox2_Click(object sender, System.EventArgs e)
		{
			this.WindowState = FormWindowState.Minimized;
		}

		private void pictureBox_Close_Click(object sender, System.EventArgs e)
		{
			button_Quit_Click(null,null);
		}

		/// <summary>
		/// Set once a sentence has auto-played in the current load; LoadSentence clears it.
		/// </summary>
		private bool m_firstSentenceFlag;

		private DateTime m_BeginTime;
		private DateTime m_ArticleBeginTime;
		/// <summary>
		/// Replays still owed for the current sentence; each timerInternal tick consumes one.
		/// </summary>
		private int m_PlayTimes  = 0;

		private void dataGrid_Sentence_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			dataGrid_Sentence_Click(null,null);
		}

        /// <summary>
        /// Hides the form and stops playback before Close; Dictate_Closed then repeats the stop.
        /// </summary>
        private void crystalButton3_Click(object sender, System.EventArgs e)
        {
            this.Visible = false;
            this.Player.URL = "";
            this.Player.Ctlcontrols.stop();
            this.Close();
        }

        /// <summary>
        /// Reloads the current sentence and calls AcceptChanges so only the new TEXT edit counts as
        /// a change. Matching T_REVIEW_TASK rows get the same text and are merged in with their
        /// modified state. The correction flag moves from 0 to 1 or from 2 to 3; any other value is
        /// left as is, so a second confirm sends only the text. GetChanges gathers every modified
        /// row into one request.
        /// </summary>
        private void crystalButton1_Click(object sender, System.EventArgs e)
        {
            try
            {
                DataTable dt = this.m_Common.GetDataTable("T_SENTENCE" , "T_SENTENCE_ID = " + this.m_T_SENTENCE_ID );
                if(dt != null && dt.Rows.Count > 0)
                {
                    dt.AcceptChanges();
                    dt.Rows[0]["TEXT"] = this.textBox_Sentence.Text.Trim();

                    DataTable dt_review = this.m_Common.GetDataTable("T_REVIEW_TASK" , "T_SENTENCE_ID = " + this.m_T_SENTENCE_ID );
                    if(dt_review != null && dt_review.Rows.Count > 0)
                    {
                        for(int i = 0 ;i < dt_review.Rows.Count;i++)
                            dt_review.Rows[i]["text"] = this.textBox_Sentence.Text.Trim();
                        dt.DataSet.Merge(dt_review,true,System.Data.MissingSchemaAction.Add);
                    }
                    DataRow correct_material_row = m_Common.SelectOneRow(m_Old_correct_material , "T_SENTENCE_ID = " + this.m_T_SENTENCE_ID );
                    if(correct_material_row != null)
                    {
                        // The grid's own columns and edits are accepted first, so that of this
                        // table only the flag change below is sent.
                        m_Old_correct_material.AcceptChanges();
                        if(correct_material_row["CORRECT_FLAG"].ToString() == "0")
                            correct_material_row["CORRECT_FLAG"] = "1";
                        else if(correct_material_row["CORRECT_FLAG"].ToString() == "2")
                            correct_material_row["CORRECT_FLAG"] = "3";
                        dt.DataSet.Merge(m_Old_correct_material , true , System.Data.MissingSchemaAction.Add);
                    }
                    int ret = this.m_Common.RequestServiceInt("UpdateMultiTable" , dt.DataSet.GetChanges() ,this.m_Common.doc );
                    if(ret > 0 )
                    {
                        MessageBox.Show("句子纠正完成!");
                    }
                }
            }
            catch(Exception err)
            {
                m_Common.TrackError(err);
            }

        }

        private void crystalButton2_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Accepting everything in the DataSet first means the only pending change is this
                // flag, which becomes 3 whether it was 0 or 2.
                this.m_Old_correct_material.DataSet.AcceptChanges();
                DataRow dr = this.m_Common.SelectOneRow(this.m_Old_correct_material ,  "T_SENTENCE_ID = " + this.m_T_SENTENCE_ID );
                if(dr != null)
                {
                    dr["CORRECT_FLAG"] = "3";
                }
                int ret = this.m_Common.RequestServiceInt("UpdateMultiTable" , this.m_Old_correct_material.DataSet.GetChanges() , this.m_Common.doc );
                if(ret > 0 )
                {
                    MessageBox.Show("纠正标志已更改!");
                }
            }
            catch(Exception err)
            {
                m_Common.TrackError(err);
            }
        }

        private System.Windows.Forms.TextBox textBox_Sentence;
        private System.Windows.Forms.TrackBar trackBar_Play;
        private System.Windows.Forms.Timer timer_TrackBar;
        private Microsoft.MediaPlayer.Interop.IWMPPlaylist Playlist = null;
        private System.Windows.Forms.Timer timer_PlayList;
        private Common m_Common=null;
        private Model m_Model=null;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_Result;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private string m_T_CORRECT_SENTENCE_ID;
        /// <summary>
        /// Same table object as the grid's, so AcceptChanges on it also clears the state of the
        /// grid's edits.
        /// </summary>
        private System.Data.DataTable m_Old_correct_material;
        private System.Windows.Forms.Button button_Play;
        private System.Windows.Forms.Button button_Slowly;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
    }
}
