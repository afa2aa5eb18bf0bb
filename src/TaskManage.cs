/*
 * Downloads sentence audio and program updates from the server in Common.g_Url and swaps the
 * updates into the program folder. StartTask runs a download on a background delegate and raises
 * StatusChanged with the file name when it ends. StartDownloadUpdate fetches an update list into
 * m_UpdateXmlDoc and downloads each listed file into Update\Files on that same background thread.
 * EndCheckUpdate then saves the list as Update\Update.xml and moves the files into place, keeping
 * replaced files in TempFile so a failure can move them back. Both download paths use
 * ContinueDownload, which resumes partial files and checks their length against the server's.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;
using System.Data;
using System.Windows.Forms;
using System.Xml;

namespace ZalleVex
{
	/// <summary>
	/// Task Manage
	/// </summary>
	public class TaskManage
	{
		#region Variables
		#region Delegates
		/// <summary>
		/// Handlers get the file name passed to StartTask, with this TaskManage as sender.
		/// </summary>
		public delegate void StatusEventHandler(string fileName, object sender);
		/// <summary>
		/// fileName is passed by ref so that EndTask can read it back through EndInvoke.
		/// </summary>
		private delegate void TaskDelegate(ref string fileName, string userCode, string authentication, bool firstSentenceFlag);
        private delegate void UpdateDelegate(string userCode, string authentication, string usefulFlag);
        private delegate void CheckForUpdateDelegate(string userCode, string authentication);
		#endregion
		/// <summary>
		/// Backing field for StatusChanged; it is changed only under lock(this) in the event
		/// accessors.
		/// </summary>
		private StatusEventHandler	m_StatusChanged			= null;
        /// <summary>
        /// Every method here uses this object for the server base URL, web requests, response
        /// checks, version data and error logging.
        /// </summary>
        private Common              m_Common                = null;
        /// <summary>
        /// Holds the update list from the last successful check. It is null when the server
        /// answered "false" or the answer was not XML. GetUpdateFiles reads it for downloading,
        /// applying and rolling back.
        /// </summary>
        private XmlDocument         m_UpdateXmlDoc          = null;
		#endregion

		#region Constructor
		/// <summary>
		/// Only common is stored; all server addresses come from its g_Url.
		/// </summary>
		public TaskManage(string	url,
						  string	strUserCode, 
						  int		UserID,
                          Common    common)
        {
            m_Common = common;
        }
        #endregion

        #region Methods
        #region Events 
        /// <summary>
        /// Subscribing and unsubscribing lock this object, the same lock EndTask holds while
        /// firing, so the field keeps one value across FireStatusChangedEvent's checks and its
        /// call.
        /// </summary>
        public event StatusEventHandler StatusChanged
		{
			add
			{
				lock (this)
				{
					m_StatusChanged += value;
				}
			}
			remove
			{
				lock (this)
				{
					m_StatusChanged -= value;
				}
			}
		}

		/// <summary>
		/// Target of a multicast delegate is that of its last-added handler. When that handler
		/// belongs to a Control, the whole list is posted to that control's thread; otherwise every
		/// handler runs on the calling background thread. Exceptions from the direct call are
		/// logged, not thrown.
		/// </summary>
		private void FireStatusChangedEvent(string fileName)
		{
			try
			{
				if (m_StatusChanged != null)
				{
					if (m_StatusChanged.Target is Control)
					{
						// Posted, not waited for: the caller holds this object's lock, which the window's
						// thread needs to stop listening.
						Control senderControl = m_StatusChanged.Target as Control;
						senderControl.BeginInvoke(this.m_StatusChanged, new object[] { fileName, this });
					}
					else
					{
						m_StatusChanged(fileName, this);
					}
				}
			}
			catch (Exception exp)
			{ 
                m_Common.TrackError(exp);
            }
		}
        #endregion 

        #region Common
        /// <summary>
        /// Returns at once: Task runs in the background through the delegate's BeginInvoke. The
        /// delegate itself is passed as the async state so that EndTask can call EndInvoke on it.
        /// Task does not change fileName, so StatusChanged reports the name passed in.
        /// </summary>
        public void StartTask(ref string fileName, string userCode, string authentication, bool firstSentenceFlag)
        {
            try
            {
                TaskDelegate dlgt = new TaskDelegate(Task);
                dlgt.BeginInvoke(ref fileName, userCode, authentication, firstSentenceFlag, new AsyncCallback(this.EndTask), dlgt);
            }
            catch (Exception exp)
            {
                // Only a failure to start the delegate reaches this catch; download errors are
                // logged inside Task.
                m_Common.TrackError(exp);
            }
        }
        #endregion

        #region Check For Update
        /// <summary>
        /// StartDownloadUpdate
        /// </summary>
        public void StartDownloadUpdate(string userCode, string authentication)
        {
            // Stale TempFile and Update\Files folders are removed first. Any failure there is
            // ignored, and the finally block starts the check regardless.
            try
            {
                try
                {
                    DeleteTempFiles();
                }
                catch
                { }
            }
            finally
            {
                // CheckForUpdate runs in the background. EndCheckUpdate runs once it has returned,
                // which is after all its downloads.
                CheckForUpdateDelegate dlgt = new CheckForUpdateDelegate(CheckForUpdate);
                dlgt.BeginInvoke(userCode, authentication, new AsyncCallback(this.EndCheckUpdate), dlgt);
            }
        }

        /// <summary>
        /// Asks the server whether an update exists for this version. On any reply other than
        /// "false", it parses the reply into m_UpdateXmlDoc and downloads the listed files on this
        /// same thread, so they are all on disk before EndCheckUpdate applies them.
        /// </summary>
        private void CheckForUpdate(string userCode, string authentication)
        {
            try
            {
                string version      = "";
                string usefulFlag   = "";
                string flag         = "";
                m_Common.ReadVersion(ref version, ref usefulFlag, ref flag);

                // When the stored flag is "false", the server is asked as if for one version
                // older; for example, version "35" is sent as "34".
                if (flag == "false")
                {
                    version = m_Common.ConvertToString(m_Common.ConvertToInt(version) - 1);
                }

                RequestWebPage requestWebPage = new RequestWebPage(m_Common);
                string urlUpdate = string.Format(m_Common.g_Url + "Register/Update30/Update35.aspx?u={0}&a={1}&n={2}&UserfulFlag={3}&Version=30", userCode, authentication, version, usefulFlag);
                // An exception from this first request skips the retries and is logged by the
                // outer catch.
                string response = requestWebPage.PostToURL(urlUpdate, "", "", "", m_Common.g_Url, version);
                string newResponse = "";
                int tries = 1;
                // VerifyResponse puts the usable reply in newResponse; while it rejects the reply,
                // the request is repeated.
                while (!m_Common.VerifyResponse(response, out newResponse))
                {
                    // Asked 10 times at most, 0.3 s apart.
                    if (tries++ >= 10)
                    {
                        throw new Exception("请求次数已经大于10次,仍未得到所需结果");
                    }
                    Thread.Sleep(300);
                    // A retry that throws is ignored, and the previous response is checked again.
                    try
                    {
                        response = requestWebPage.PostToURL(urlUpdate, "", "", "", m_Common.g_Url, version);
                    }
                    catch
                    { }
                }
                response = newResponse;
                // The literal "false" means no update; anything else must be the update list as
                // XML.
                if (response != "false")
                {
                    if (m_UpdateXmlDoc != null)
                    {
                        m_UpdateXmlDoc = null;
                    }

                    try
                    {
                        m_UpdateXmlDoc = m_Common.FromStringToXmlDocument(response);                        
                    }
                    catch
                    {
                        // A reply that is not XML is thrown with the reply text as the message, so
                        // the log shows what the server sent. m_UpdateXmlDoc stays null, so
                        // EndCheckUpdate does nothing.
                        throw new Exception(response);
                    }                    
                    
                    BeginDownloadUpdate(userCode, authentication, usefulFlag);
                }
                else
                {
                    if (m_UpdateXmlDoc != null)
                    {
                        m_UpdateXmlDoc = null;
                    }
                }
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// Picks which file set of the update list applies. It returns "Normal" when ZalleVex.exe
        /// in the startup folder is larger than 400000 bytes (e.g. 512000). Otherwise it returns
        /// "Simple", which is also the result when the file is missing or cannot be read.
        /// </summary>
        private string GetNormalFlag()
        {
            string normalFlag = "Simple";
            try
            {
                string fileName = Application.StartupPath + "\\ZalleVex.exe";
                if (File.Exists(fileName))
                {
                    FileInfo fi = new FileInfo(fileName);
                    if (fi.Length > 400000)
                    {
                        normalFlag = "Normal";
                    }
                    else
                    {
                        normalFlag = "Simple";
                    }
                }
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
            return normalFlag;
        }

        /// <summary>
        /// Clears StartupPath\Update\Files, then downloads each File node of the matching
        /// VersionClass into it, by its FileName attribute.
        /// </summary>
        private void BeginDownloadUpdate(string userCode, string authentication, string usefulFlag)
        {
            try
            {
                string updatePath   = Application.StartupPath + "\\" + "Update" + "\\" + "Files";
                
                // Emptying the folder first means a file left half-finished by an earlier run is
                // fetched whole instead of being resumed by ContinueDownload.
                DeleteUpdateFiles(updatePath);
                Directory.CreateDirectory(updatePath);

                if (m_UpdateXmlDoc != null)
                {
                    string normalFlag = GetNormalFlag();
                    XmlNodeList nodFiles = GetUpdateFiles(normalFlag);
                    if (nodFiles.Count > 0)
                    {
                        for (int i = 0; i < nodFiles.Count; i++)
                        {
                            string fileName = nodFiles[i].Attributes.GetNamedItem("FileName").Value;
                            // DownLoadUpdateFile logs its own errors, so one failed file does not
                            // stop the rest.
                            DownLoadUpdateFile(fileName, userCode, authentication, usefulFlag, normalFlag);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// Recursive delete whose errors are swallowed; the caller's CreateDirectory still runs
        /// afterwards.
        /// </summary>
        private void DeleteUpdateFiles(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    DirectoryInfo di = new DirectoryInfo(path);
                    di.Delete(true);
                }
            }
            catch (Exception exp)
            {
                string s = exp.ToString();
            }
        }

        /// <summary>
        /// Any flag other than "Normal" selects the Simple set. Returns an empty list when that
        /// class has no files, and null if the query throws.
        /// </summary>
        private XmlNodeList GetUpdateFiles(string normalFlag)
        {
            XmlNodeList nodFiles = null;
            try
            {
                if (normalFlag == "Normal")
                {
                    nodFiles    = m_UpdateXmlDoc.SelectNodes("//VersionClass[@ClassName=\'Normal\']/Files/File");
                }
                else
                {
                    nodFiles    = m_UpdateXmlDoc.SelectNodes("//VersionClass[@ClassName=\'Simple\']/Files/File");
                }
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
            return nodFiles;
        }

        /// <summary>
        /// The list is saved to Update\Update.xml before UpdateFiles runs, because UpdateFiles
        /// reads the UpdateFlag attribute from that saved copy.
        /// </summary>
        private void EndCheckUpdate(IAsyncResult ar)
        {
            try
            {
                if (m_UpdateXmlDoc != null)
                {
                    lock (this)
                    {
                        m_UpdateXmlDoc.Save(Application.StartupPath + "\\Update\\Update.xml");
                    }

                    UpdateFiles();
                }
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// Applies the downloaded files only while the saved list's first child node has UpdateFlag
        /// "false". After all files are moved, the flag is set to "true" and saved, so a later call
        /// does not move them again. The file nodes come from m_UpdateXmlDoc, not from the loaded
        /// copy.
        /// </summary>
        private void UpdateFiles()
        {
            try
            {
                string fileName = Application.StartupPath + "\\Update\\Update.xml";
                if (File.Exists(fileName))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(fileName);
                    
                    string updateFlag = xmlDoc.ChildNodes[0].Attributes.GetNamedItem("UpdateFlag").Value;
                    if (updateFlag == "false")
                    {
                        string normalFlag = GetNormalFlag();
                        XmlNodeList nodFiles = GetUpdateFiles(normalFlag);
                        if (nodFiles != null && nodFiles.Count > 0)
                        {
                            for (int i = 0; i < nodFiles.Count; i++)
                            {
                                // UpdateFile has no catch of its own, so the first failing file
                                // ends the loop. The flag is then not set, and every listed file
                                // is rolled back.
                                UpdateFile(nodFiles[i]);
                            }

                            ((XmlElement)(xmlDoc.ChildNodes[0])).SetAttribute("UpdateFlag", "true");
                            xmlDoc.Save(fileName);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
                // Rollback walks every listed file, including those not yet moved.
                RoolBackUpdate();
            }
        }

        /// <summary>
        /// Moves each listed file's backup from TempFile back to its place. RoolBackFile logs its
        /// own errors, so the remaining files are still tried.
        /// </summary>
        private void RoolBackUpdate()
        {
            try
            {
                string fileName = Application.StartupPath + "\\Update\\Update.xml";
                if (File.Exists(fileName))
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(fileName);

                    string normalFlag = GetNormalFlag();
                    XmlNodeList nodFiles = GetUpdateFiles(normalFlag);
                    if (nodFiles != null && nodFiles.Count > 0)
                    {
                        for (int i = 0; i < nodFiles.Count; i++)
                        {
                            RoolBackFile(nodFiles[i]);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// TempFile and Update\Files are relative paths, so they resolve against the process's
        /// current directory, while downloads go under Application.StartupPath. The two match only
        /// when the current directory is the startup folder.
        /// </summary>
        private void DeleteTempFiles()
        {
            try
            {
                if (Directory.Exists("TempFile"))
                {
                    Directory.Delete("TempFile", true);
                }

                if (Directory.Exists(LocalPath("Update\\Files")))
                {
                    Directory.Delete(LocalPath("Update\\Files"), true);
                }
            }
            catch (Exception exp)
            {
                string s = exp.ToString();
            }
        }

        /// <summary>
        /// Restores one file from its TempFile backup. The target is FilePath\FileName, or FileName
        /// alone when FilePath is empty, relative to the current directory.
        /// </summary>
        private void RoolBackFile(XmlNode nodFile)
        {
            try
            {
                string fileName     = nodFile.Attributes.GetNamedItem("FileName").Value;
                string newFilePath  = nodFile.Attributes.GetNamedItem("FilePath").Value;

                // Without a TempFile folder there is no backup to restore.
                if (Directory.Exists("TempFile"))
                {
                }
                else
                {
                    return;
                }

                string updateFilePath = "";
                if (newFilePath != "")
                {
                    updateFilePath = newFilePath + "\\" + fileName;
                }
                else
                {
                    updateFilePath = fileName;
                }

                // Both paths must resolve inside their folders: a FileName such as ..\x.dll would
                // leave TempFile and is refused.
                if (!IsInsideFolder("TempFile", "TempFile\\" + fileName) || !IsInsideFolder(".", updateFilePath))
                {
                    throw new Exception("Invalid update file path.");
                }

                // File.Move fails if the target already exists; that error is logged below, and
                // the backup stays in TempFile.
                File.Move(LocalPath("TempFile\\" + fileName), LocalPath(updateFilePath));
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// Swaps one downloaded file into place, first backing up any existing file into TempFile.
        /// Errors are thrown rather than logged, so that UpdateFiles can roll back.
        /// </summary>
        private void UpdateFile(XmlNode nodFile)
        {
            string fileName     = nodFile.Attributes.GetNamedItem("FileName").Value;
            string newFilePath  = nodFile.Attributes.GetNamedItem("FilePath").Value;

            if (!Directory.Exists("TempFile"))
            {
                Directory.CreateDirectory("TempFile");
            }

            string updateFilePath = "";
            if (newFilePath != "")
            {
                updateFilePath = newFilePath + "\\" + fileName;
            }
            else
            {
                updateFilePath = fileName;
            }

            // All three places the name is used are checked before any file is moved.
            if (!IsInsideFolder("Update\\Files", "Update\\Files\\" + fileName) ||
                !IsInsideFolder("TempFile", "TempFile\\" + fileName) ||
                !IsInsideFolder(".", updateFilePath))
            {
                throw new Exception("Invalid update file path.");
            }

            // The replaced file is kept for rollback. If TempFile already holds that name,
            // numbered names are tried: for a.dll, first temp0a.dll, then temp1a.dll, and so on.
            if (File.Exists(LocalPath(updateFilePath)))
            {
                string moveFilePath = "TempFile\\" + fileName;
                int i = 0;
                while (File.Exists(LocalPath(moveFilePath)))
                {
                    moveFilePath = "TempFile\\" + "temp" + i.ToString() + fileName;
                    i++;
                }
                File.Move(LocalPath(updateFilePath), LocalPath(moveFilePath));
            }

            // If the downloaded copy is absent, the update fails with "File lost." and UpdateFiles
            // rolls back.
            if (File.Exists(LocalPath("Update\\Files\\" + fileName)))
            {
                File.Move(LocalPath("Update\\Files\\" + fileName), LocalPath(updateFilePath));
            }
            else
            {
                throw new Exception("File lost.");
            }
        }
        #endregion

        #region Task
        /// <summary>
        /// Errors are logged here, so EndInvoke succeeds and EndTask still raises StatusChanged.
        /// </summary>
        private void Task(ref string fileName, string userCode, string authentication, bool firstSentenceFlag)
        {
            try
            {
                DownLoad(fileName, userCode, authentication, firstSentenceFlag);
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// Finishes the background call and reads fileName back through EndInvoke on the delegate
        /// taken from the async state. It then raises StatusChanged under the same lock the event
        /// accessors use.
        /// </summary>
        private void EndTask(IAsyncResult ar)
        {
            try
            {
                string fileName = "";
                TaskDelegate dlgt = (TaskDelegate)ar.AsyncState;
                dlgt.EndInvoke(ref fileName, ar);

                lock (this)
                {
                    FireStatusChangedEvent(fileName);
                }
            }
            catch (Exception exp)
            { 
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// Fetches one sentence file into StartupPath\Cushion. The check URL differs from the
        /// download URL only by Flag=check and is used to ask for the file's length.
        /// </summary>
        private void DownLoad(string fileName, string userCode, string authentication, bool firstSentenceFlag)
        {
            string downloadUrlAddress   = "";
            string urlAddress           = "";

            try
            {
                downloadUrlAddress = Application.StartupPath + "\\" + "Cushion";
                if (!Directory.Exists(downloadUrlAddress))
                {
                    Directory.CreateDirectory(downloadUrlAddress);
                }

				urlAddress = string.Format(m_Common.g_Url + "Register/Update30/AudoLib30.aspx?FileName={0}&u={1}&a={2}", fileName, userCode, authentication);   
				string urlCheck = string.Format(m_Common.g_Url + "Register/Update30/AudoLib30.aspx?FileName={0}&u={1}&a={2}&Flag=check", fileName, userCode, authentication);

                // sentenceFlag true makes ContinueDownload store the file as
                // m_Common.SetSentenceNumber(fileName) plus .wma. The caller's firstSentenceFlag
                // decides whether the throttle applies.
                ContinueDownload(downloadUrlAddress, urlAddress, fileName, userCode, authentication, firstSentenceFlag, urlCheck, true);
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// Fetches one update file into StartupPath\Update\Files under its listed name; the query
        /// also carries usefulFlag and normalFlag.
        /// </summary>
        private void DownLoadUpdateFile(string fileName, string userCode, string authentication, string usefulFlag, string normalFlag)
        {
            string path         = "";
            string urlAddress   = "";

            try
            {
                path = Application.StartupPath + "\\" + "Update" + "\\" + "Files";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                urlAddress = string.Format(m_Common.g_Url + "Register/Update30/AudoLib30.aspx?FileName={0}&u={1}&a={2}&usefulFlag={3}&normalFlag={4}", fileName, userCode, authentication, usefulFlag, normalFlag);   
				string urlCheck = string.Format(m_Common.g_Url + "Register/Update30/AudoLib30.aspx?FileName={0}&u={1}&a={2}&usefulFlag={3}&normalFlag={4}&Flag=check", fileName, userCode, authentication, usefulFlag, normalFlag);

                // Update files are always throttled (firstSentenceFlag false) and keep their
                // listed name (sentenceFlag false).
                ContinueDownload(path, urlAddress, fileName, userCode, authentication, false, urlCheck, false);
            }
            catch (Exception exp)
            {
                m_Common.TrackError(exp);
            }
        }

        /// <summary>
        /// Downloads urlAddress into path and stops when the local length matches what the check
        /// URL reports. A partial file left by an earlier pass is resumed by sending its length as
        /// StartPos. Exceptions from a check request, or from parsing the length, go to the caller.
        /// </summary>
        private void ContinueDownload(string path, string urlAddress, string fileName, string userCode, string authentication, bool firstSentenceFlag, string urlCheck, bool sentenceFlag)
        {
            string fullPath = "";
            if (sentenceFlag)
            {
                string setFileName  = m_Common.SetSentenceNumber(fileName);
                fullPath            = path + "\\" + setFileName + ".wma";
            }
            else
            {
                fullPath            = path + "\\" + fileName;
            }

            // Refuses a name that resolves outside path, such as one containing ..\.
            if (!IsInsideFolder(path, fullPath))
            {
                throw new Exception("Invalid download file path.");
            }

            RequestWebPage requestWebPage   = new RequestWebPage(m_Common);
            bool checkFlag                  = true;
            string newResponse              = "";
            long wantLength                 = 0;
            int tries                       = 0;
            while (checkFlag)
            {                
                // Each length check is asked 10 times at most, 0.3 s apart.
                if (tries++ >= 10)
                {
                    throw new Exception("请求次数已经大于10次,仍未得到所需结果");
                }
                string response = requestWebPage.PostToURL(urlCheck, "", "", "", m_Common.g_Url, "");
                if (m_Common.VerifyResponse(response, out newResponse))
                {
                    // The accepted reply must be a whole number of bytes; Convert.ToInt64 throws
                    // otherwise.
                    wantLength      = System.Convert.ToInt64(newResponse);
                    checkFlag       = false;
                }
                else
                {
                    Thread.Sleep(300);
                }
            }            

            long startPos       = 0;
            bool dowloadFlag    = true;
            int failures        = 0;
            while (dowloadFlag)
            {
                FileStream fs;
                Stream responseStream = null;
                // An existing file is opened and positioned at its end, so this pass appends and
                // asks the server from that offset. For example, a 4096-byte partial file is
                // requested with StartPos=4096. A file that is already complete reads no bytes and
                // passes the length check.
                if (File.Exists(fullPath))
                {
                    fs = File.OpenWrite(fullPath);
                    startPos = fs.Length;
                    fs.Seek(startPos, SeekOrigin.Current);
                }
                else
                {
                    fs      = new FileStream(fullPath, System.IO.FileMode.Create);
                    startPos = 0;
                }

                try
                {
                    string url                          = urlAddress + "&StartPos=" + startPos.ToString();
                    HttpWebRequest httpWebRequest       = m_Common.CreateWebRequestWithProxy(url);
                    responseStream                      = httpWebRequest.GetResponse().GetResponseStream();
                    byte[] buffer                       = new byte[512];
                    int actureReadBytes                 = 0;

                    // Reads 512 bytes at a time until the stream returns 0.
                    actureReadBytes = responseStream.Read(buffer, 0, 512);

                    startPos += actureReadBytes;
                    while (actureReadBytes > 0)
                    {
                        DateTime td1 = DateTime.Now;

                        fs.Write(buffer, 0, actureReadBytes);
                        actureReadBytes = responseStream.Read(buffer, 0, 512);
                        startPos += actureReadBytes;

                        DateTime td2 = DateTime.Now;
                        TimeSpan ts = td2 - td1;

                        // Throttle: each write-and-read is padded to about 50 ms, so one that took
                        // 20 ms is followed by a 30 ms sleep. That caps speed near 512 bytes per
                        // 50 ms, about 10 KB/s.
                        if (firstSentenceFlag == false)
                        {
                            if (50 - ts.Milliseconds > 0)
                            {
                                Thread.Sleep(50 - ts.Milliseconds);
                            }
                        }
                    }

                    fs.Close();
                    responseStream.Close();
                }
                catch
                {
                    // The file is closed so the next pass can reopen it and resume from what was
                    // written. The failure count runs for the whole call, not per pass.
                    fs.Close();
                    if (responseStream != null)
                    {
                        responseStream.Close();
                    }
                    // A failed read is tried again from where it stopped, 10 times at most, 0.3 s apart.
                    if (++failures >= 10)
                    {
                        throw;
                    }
                    Thread.Sleep(300);
                    continue;
                }

                if (File.Exists(fullPath))
                {
                    FileInfo fileInfo           = new FileInfo(fullPath);
                    long actureReadLength       = fileInfo.Length;

                    // On a mismatch the server is asked again, with a fresh budget of 10 requests.
                    // If it still reports the first length, the local file is wrong, so it is
                    // deleted and fetched whole. If the local file matches the new length, that
                    // length is accepted and the loop ends. Any other answer also deletes and
                    // restarts. For example, expected 1000 and got 900: a new answer of 1000 or
                    // 950 restarts, and 900 is accepted.
                    if (!(actureReadLength == wantLength))
                    {
                        dowloadFlag = false;
                        checkFlag   = true;
                        long checkDownLength = 0;
                        tries = 0;
                        while (checkFlag)
                        {                
                            if (tries++ >= 10)
                            {
                                throw new Exception("请求次数已经大于10次,仍未得到所需结果");
                            }
                            string response = requestWebPage.PostToURL(urlCheck, "", "", "", m_Common.g_Url, "");
                            if (m_Common.VerifyResponse(response, out newResponse))
                            {
                                checkDownLength      = System.Convert.ToInt64(newResponse);
                                checkFlag            = false;
                            }
                            else
                            {
                                Thread.Sleep(300);
                            }
                        }
                        if (checkDownLength == wantLength)
                        {
                            dowloadFlag      = true;
                            File.Delete(fullPath);
                        }
                        else if (actureReadLength == checkDownLength)
                        {
                            wantLength = checkDownLength;
                        }
                        else
                        {
                            dowloadFlag      = true;
                            File.Delete(fullPath);
                        }
                    }
                    else
                    {
                        dowloadFlag     = false;
                    }
                }
                else
                {
                    // dowloadFlag stays true here, so the loop creates the file and downloads
                    // again.
                    m_Common.TrackError(new Exception("系统在完成下载过程以后还没有相应的文件存在."));
                }
            }
        }

        /// <summary>
        /// A relative path with backslashes as this system's separators: Mono maps backslashes in
        /// absolute paths only.
        /// </summary>
        private static string LocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// True when candidate resolves under baseFolder, with relative paths taken from the
        /// current directory. A separator is appended to the base so that C:\App\ does not match
        /// C:\AppData\x, and case is ignored. For example, with current directory C:\App, base "."
        /// gives C:\App\, and candidate ..\Other\x.dll gives C:\Other\x.dll, which is refused. A
        /// candidate equal to the base folder itself is refused too.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string candidate)
        {
            string basePath = Path.GetFullPath(LocalPath(baseFolder)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(LocalPath(candidate));
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #endregion
	}
}
