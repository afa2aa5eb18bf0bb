/*
 * Gathers the client's shared plumbing in one class: it locates a reachable server, sends remote
 * requests through a single gateway page, converts DataSets and XML to and from Base64 text, logs
 * and reports errors, and compares a typed English answer with a model sentence. A constructor
 * first reads the version attributes from Update\Update.xml and the encrypted proxy settings file;
 * then Init_Url, or the three-argument constructor, fills g_Url, which every gateway request uses
 * as its base address. Query helpers such as GetDataTable and GetFieldFrom clear and refill the
 * one shared parameter document doc and hand it to RequestService or RequestServiceObj, which
 * serialize it before sending, so parameters must be written just before each call. Failures in
 * most methods go to TrackError, which appends to a local log and then tries to store the error as
 * a row on the server through those same request methods, guarded against re-entering itself.
 */
namespace ZalleVex {
  using System;
  using System.Collections;
  using System.Windows.Forms;
  using System.Data;
  using System.Xml;
  using System.Data.SqlClient;
  using System.Threading;
  using System.Data.OleDb;
  using System.Net;
  using System.IO;
  using System.Xml.Serialization;
  using System.Runtime.Serialization.Formatters.Binary;
  using System.Text;
  using System.Diagnostics;
  using System.Text.RegularExpressions;
  using System.Security.Cryptography;

  /// <summary>
  /// State is kept per instance; the collaborators WebSvcCaller, ThreadCheckServer and
  /// ThreadRequestService are all constructed with this instance passed in.
  /// </summary>
  public class Common {
    /// <summary>
    /// Written into the OPERATE_PERSON_NAME column of each error row that TrackError sends; set by
    /// the three-argument constructor.
    /// </summary>
    public int USER_INFO_ID;
    /// <summary>
    /// The proxy fields are filled from the encrypted Note file by ReadConfig or directly by
    /// SetConfig; the IP and port are joined as host:port in CreateWebRequestWithProxy.
    /// </summary>
    public string g_HttpAgentIP;
    public string g_HttpAgentPort;
    public string g_HttpAgentUserCode;
    public string g_HttpAgentPassword;
    public string g_HttpAgentDomain;
    public string g_Password;
    /// <summary>
    /// 将全角数字转化为半角的数字
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public string ToDBC(string input) {
      //全角转半角： 
      char[] c2 = input.ToCharArray();
      // Works on a char array copy, so the caller's string is not changed and the length stays the
      // same; a null input throws from ToCharArray.
      for (int i = 0; i < c2.Length; i++) {
        if (c2[i] == 12288) {
          c2[i] = (char) 32;
          continue;
        }
        // Both bounds are exclusive, so U+FF01..U+FF5E (65281..65374) is shifted down by 65248
        // into ASCII 33..126: '１' (65297) becomes '1' (49) and 'Ａ' (65313) becomes 'A' (65). The
        // ideographic space 12288 was already turned into 32 above, and CJK text passes unchanged.
        if (c2[i] > 65280 && c2[i] < 65375)
          c2[i] = (char)(c2[i] - 65248);
      }
      return new string(c2);

    }

    /// <summary>
    /// 获得服务器地址列表
    /// </summary>
    /// <returns></returns>
    private string get_ServerUrl()
    {
        // Returns a comma-separated list of server addresses from the host named by the
        // ServiceHost appSetting. A null reply, or one shorter than 7 characters (the shortest
        // possible dotted IPv4 text, four digits and three dots), is replaced by a built-in list.
        // If reading the setting throws, TrackError is called and an empty string comes back.
        string strServerUrl = "";
        try
        {            
            strServerUrl = GetServerUrlList("http://" + System.Configuration.ConfigurationManager.AppSettings["ServiceHost"] + "/bbsList.aspx?u=client");
            if (strServerUrl == null || strServerUrl.Length < 7)
            {
                strServerUrl = "203.0.113.10,203.0.113.11,203.0.113.12";
            }
        }
        catch (Exception ex)
        {
            TrackError(ex);
        }
        return strServerUrl;
    }

    /// <summary>
    /// Downloads the body of url as text through CreateWebRequestWithProxy, so the user's proxy
    /// settings apply. Any failure, including a null request from that method, is written only to
    /// the local ErrorLog.txt through writeError and yields null, which get_ServerUrl turns into
    /// its built-in list.
    /// </summary>
    private string GetServerUrlList(string url)
    {
        try
        {
            HttpWebRequest webRequest = CreateWebRequestWithProxy(url);
            // A 3000 ms timeout bounds each attempt, and Init_Url may repeat the fetch up to 20
            // times.
            webRequest.Timeout = 3000;

            HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();

            Stream ResponseStream = webResponse.GetResponseStream();

            // Encoding.Default decodes with the machine's ANSI code page, unlike GetURLData, which
            // takes the encoding from its caller.
            StreamReader sr = new StreamReader(ResponseStream, Encoding.Default);

            string Result = sr.ReadToEnd();
            ResponseStream.Close();
            sr.Close();

            return Result;
        }
        catch (Exception ex)
        {
            writeError(ex);
            return null;
        }
    }

    /// <summary>
    /// Builds an HttpWebRequest for Url. With g_HttpAgentFlag set, the request goes through the
    /// proxy read by ReadConfig or set by SetConfig; otherwise a plain request with default
    /// settings is returned. Any exception, such as a malformed Url or a null domain while the
    /// proxy is on, is passed to TrackError and null is returned, so callers must expect null.
    /// </summary>
    public HttpWebRequest CreateWebRequestWithProxy(string Url)
    {
        try
        {
            if (g_HttpAgentFlag)
            {
                System.Net.NetworkCredential nd = new System.Net.NetworkCredential(g_HttpAgentUserCode, g_HttpAgentPassword, g_HttpAgentDomain);
                // The proxy address is host:port and bypassOnLocal is true, so local addresses
                // skip the proxy; the credentials given in this constructor are replaced just
                // below.
                System.Net.WebProxy proxy = new WebProxy(g_HttpAgentIP + ":" + g_HttpAgentPort, true, null, nd);
                // A non-empty domain gives domain credentials and an empty one gives plain user
                // name and password credentials; a null domain throws here and ends in the catch.
                if (g_HttpAgentDomain.Length > 0)
                {
                    proxy.Credentials = new System.Net.NetworkCredential(g_HttpAgentUserCode, g_HttpAgentPassword, g_HttpAgentDomain);
                }
                else
                {
                    proxy.Credentials = new System.Net.NetworkCredential(g_HttpAgentUserCode, g_HttpAgentPassword);
                }

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                request.Proxy = proxy;

                // Only the proxied request asks for HTTP/1.0 and sends fixed Accept,
                // Accept-Language, UA-CPU and browser User-Agent headers; the direct request gets
                // none of these.
                request.Accept = "*/*";
                request.ProtocolVersion = System.Net.HttpVersion.Version10;

                request.Headers.Add("Accept-Language", "zh-cn");
                request.Headers.Add("UA-CPU", "x86");
                request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.1; .NET CLR 2.0.50727)";
                return request;
            }
            else
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                return request;
            }
        }
        catch (Exception ex)
        {
            TrackError(ex);
        }
        return null;
    }

    /// <summary>
    /// Fetches url as text decoded with the given encoding. It calls WebRequest.Create directly, so
    /// the proxy built in CreateWebRequestWithProxy is not applied, and no timeout is set here,
    /// leaving the framework default. Errors go to TrackError and null is returned.
    /// </summary>
    private string GetURLData(string url, Encoding encoding)
    {
      try {

          WebRequest request = WebRequest.Create(url);

          WebResponse response = request.GetResponse();
          Stream ResponseStream = response.GetResponseStream();

          StreamReader sr = new StreamReader(ResponseStream, encoding);

          string Result = sr.ReadToEnd();
          sr.Close();
          return Result;
      }
      catch (Exception ex) {
        TrackError(ex);
      }
      return null;
    }

    /// <summary>
    /// 获得升级信息
    /// </summary>
    /// <returns></returns>
    private string GetAlertPublic() {
      // Reads the notice text from AlertPublic.aspx on the ServiceHost host as UTF-8; null means
      // the page could not be fetched. Init_Url treats the reply "ok" as a server upgrade and
      // shows any other text to the user as it is.
      try {

        string strAlert = GetURLData("http://" + System.Configuration.ConfigurationManager.AppSettings["ServiceHost"] + "/AlertPublic.aspx?u=client", Encoding.UTF8);
        if (strAlert != null) {
          return strAlert;
        }

      }
      catch (Exception ex) {
        TrackError(ex);
      }
      return null;
    }

    /// <summary>
    /// 初始化服务器地址
    /// </summary>
    /// <returns></returns>
    public bool Init_Url() {
      // Repeats discovery until strIP holds a single dotted IPv4 address. Each pass fetches the
      // list with get_ServerUrl and lets ThreadCheckServer.CheckFastServer choose from it; any
      // exception in a pass is swallowed by the empty catch, so the loop simply tries again.
      try {
        string strIP = "";
        int n = 0;
        // Each of the four parts allows 0-99 (one or two digits), 100-199 or 200-255, and the
        // anchors reject ports, paths and comma-separated lists, so a host name or an address with
        // a port never ends the loop.
        while (Regex.IsMatch(strIP, @"^(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$") == false) {
          try {
            n++;
            // n is raised before this test, so passes 1 to 20 try discovery and the 21st pass
            // gives up: it shows a message chosen from the notice page and returns false without
            // setting g_Url.
            if (n > 20) {
              string strRead = GetAlertPublic();
              if (strRead == null) {
                MessageBox.Show("无法连接服务器,请检查您的网络是否正常,如果需要使用代理请点击“设置”按钮！");
                return false;
              }
              // A null notice gets the no-connection message, which asks the user to check the
              // network or use the Settings button for a proxy; "ok" gets the message that the
              // server is being upgraded and to try again later.
              if (strRead == "ok") {
                MessageBox.Show("服务器正在升级，请稍后再试");
                return false;
              }
              MessageBox.Show(strRead);
              return false;
            }
            strIP = get_ServerUrl();
            ThreadCheckServer checkThreads = new ThreadCheckServer(this);
            // CheckFastServer receives the whole list and its return value replaces strIP; the
            // loop condition then decides whether that value is usable.
            strIP = checkThreads.CheckFastServer(strIP);
          }
          catch { }
        }
        // Only an address that passed the pattern reaches here, and g_Url ends with a slash
        // because the request methods append the gateway path directly to it.
        g_Url = "http://" + strIP + "/";
        return true;
      }
      catch (Exception ex) {
        TrackError(ex);
      }
      return false;
    }

    /// <summary>
    /// Points g_Url at the local machine, replacing any discovered server.
    /// </summary>
    private void InitLocalHostUrl() {
      g_Url = "http://127.0.0.1/";
    }


    /// <summary>
    /// 语句对应编号的hashtable
    /// </summary>
    private Hashtable m_htSentenceNumber = new Hashtable();
    public bool g_SubmitSentenceFlag = false;
    /// <summary>
    /// Each constructor gives this document an empty &lt;Param&gt; root. SetParam appends children,
    /// ClearParam empties it, and GetDataTable, GetFieldFrom, GetPremaryKey, GetSystemDateStr,
    /// TrackError and SendMessage all share this one instance.
    /// </summary>
    public XmlDocument doc = null;     //存储服务端执行方法调用时传递的参数
    public string userCode = "";
    public System.Data.DataTable g_dtUserInfo = null;
    public string g_Authentication = "";
    /// <summary>
    /// Collects the Track elements written by AddDebugInfo; it has no root element until
    /// initDebugDoc loads one.
    /// </summary>
    private XmlDocument m_Debug_doc = new XmlDocument();
    public string g_UpdateTimes = "";
    public string g_UsefulFlag="";
    /// <summary>
    /// Created on first use by any of the request methods and then kept for the life of this
    /// object.
    /// </summary>
    WebSvcCaller m_WebSvcCaller = null;
    /// <summary>
    /// Set to true only by initDebugDoc; while it is false AddDebugInfo does nothing.
    /// </summary>
    private bool m_DebugFlag = false;
    public string g_DifficultyFlag = "";
    public string g_RememberFlag = "";
    /// <summary>
    /// Holds the proxy settings last read by ReadConfig or written by SetConfig or ClearConfig.
    /// </summary>
    public XmlDocument m_ConfigDoc = null;
    /// <summary>
    /// Chooses between the proxied and the plain request in CreateWebRequestWithProxy; within this
    /// class only ReadConfig assigns it.
    /// </summary>
    public bool g_HttpAgentFlag = false;
    public XmlDocument g_MessageDoc = null;
    public string g_MessageRecode = "";
    /// <summary>
    /// 收到的新消息条数
    /// </summary>
    public int g_NewMessageCount = 0;
    /// <summary>
    /// 消息窗口状态标识(true 俩边的状态  false 收缩之后的状态)
    /// </summary>
    public bool g_MessageWindow_State_Flag = true;
    /// <summary>
    /// Base address for every gateway request; the empty host here stays until Init_Url runs or the
    /// three-argument constructor supplies a url.
    /// </summary>
    public string g_Url = "http:///";
    /// <summary>
    /// Reads the version attributes and the proxy settings, while g_Url keeps its empty host until
    /// Init_Url runs. ReadVersion rethrows its errors, so a malformed Update.xml makes construction
    /// fail, while ReadConfig reports its own errors through TrackError.
    /// </summary>
    public Common() {
      string UpdateTimes = "", UsefulFlag = "",UpdateFlag="";
      //验证数据文件
      ReadVersion(ref UpdateTimes, ref UsefulFlag, ref UpdateFlag);
      // doc is still null here because its field initializer is null, so each new instance gets an
      // empty <Param> root for SetParam.
      if (doc == null)
      {
          doc = new XmlDocument();
          doc.LoadXml("<?xml version=\"1.0\"?><Param></Param>");
      }
      ReadConfig();
    }
    /// <summary>
    /// Takes an already known server base url and the user's code and id in place of discovery; the
    /// rest of the set-up matches the default constructor.
    /// </summary>
    public Common(string url, string strUserCode, int UserID)
    {
        g_Url = url;
        userCode = strUserCode;
        USER_INFO_ID = UserID;
        string UpdateTimes = "", UsefulFlag = "", UpdateFlag = "";
        //验证数据文件
        ReadVersion(ref UpdateTimes, ref UsefulFlag, ref UpdateFlag);
        if (doc == null)
        {
            doc = new XmlDocument();
            doc.LoadXml("<?xml version=\"1.0\"?><Param></Param>");
        }
        ReadConfig();
    }

    /// <summary>
    /// 供Remeber窗口使用,读取配置文件
    /// </summary>
    public void ReadConfig() {
      // Reads the Note file beside the executable: its text is decrypted with SymmetricMethod and
      // then Base64-decoded into XML by FromStringToXmlDocument, reversing the steps in SetConfig.
      // AgentConfigFlag equal to "false" turns the proxy off, and any other value turns it on and
      // loads IP, port, userCode, password and domain. A missing file turns the proxy off; a
      // missing element throws a NullReferenceException that goes to TrackError, and if the flag
      // was already read as on, g_HttpAgentFlag stays true.
      try {
        string path = Application.StartupPath + "\\Note";
        //读取配置文件
        if (System.IO.File.Exists(path)) {
          string encryStr;
          using (StreamReader sr = new StreamReader(path))
          {
              encryStr = sr.ReadToEnd();
          }
          SymmetricMethod mySymmetricMethod = new SymmetricMethod();

          string xmlString = mySymmetricMethod.Decrypto(encryStr);

          m_ConfigDoc = FromStringToXmlDocument(xmlString);

          XmlNode xmlNodeFlag = m_ConfigDoc.SelectSingleNode("Param/AgentConfigFlag");
          if (xmlNodeFlag.InnerText == "false") {

            g_HttpAgentFlag = false;
          }
          else {
            g_HttpAgentFlag = true;
            XmlNode xmlNodeIP = m_ConfigDoc.SelectSingleNode("Param/IP"); g_HttpAgentIP = xmlNodeIP.InnerText;
            XmlNode xmlNodePort = m_ConfigDoc.SelectSingleNode("Param/port"); g_HttpAgentPort = xmlNodePort.InnerText;
            XmlNode xmlNodeUserCode = m_ConfigDoc.SelectSingleNode("Param/userCode"); g_HttpAgentUserCode = xmlNodeUserCode.InnerText;
            XmlNode xmlNodePassword = m_ConfigDoc.SelectSingleNode("Param/password"); g_HttpAgentPassword = xmlNodePassword.InnerText;
            XmlNode xmlNodeDomain = m_ConfigDoc.SelectSingleNode("Param/domain"); g_HttpAgentDomain = xmlNodeDomain.InnerText;
          }
        }
        else {
          g_HttpAgentFlag = false;
        }
      }
      catch (Exception ex) {
        TrackError(ex);
      }
    }

    /// <summary>
    /// 设置代理服务器参数
    /// </summary>
    /// <param name="IP"></param>
    /// <param name="port"></param>
    /// <param name="userCode"></param>
    /// <param name="password"></param>
    /// <param name="domain"></param>
    public void SetConfig(string IP, string port, string userCode, string password, string domain) {
      // Stores the five proxy values in the fields, rebuilds m_ConfigDoc as <Param> with
      // AgentConfigFlag set to true and one element per value, then writes it Base64-encoded and
      // encrypted with SymmetricMethod over the Note file. The element names must match the XPath
      // paths that ReadConfig selects, including the lowercase port, userCode, password and
      // domain.
      try {
        g_HttpAgentDomain = domain;
        g_HttpAgentIP = IP;
        g_HttpAgentPassword = password;
        g_HttpAgentPort = port;
        g_HttpAgentUserCode = userCode;
        if (m_ConfigDoc != null) {
          m_ConfigDoc = null;
        }
        m_ConfigDoc = new XmlDocument();
        m_ConfigDoc.LoadXml("<?xml version=\"1.0\"?><Param></Param>");
        XmlNode xmlNodeParam = m_ConfigDoc.DocumentElement;

        XmlElement El = m_ConfigDoc.CreateElement("AgentConfigFlag", "");
        El.InnerText = "true";
        xmlNodeParam.AppendChild(El);

        El = m_ConfigDoc.CreateElement("IP", "");
        El.InnerText = IP;
        xmlNodeParam.AppendChild(El);

        El = m_ConfigDoc.CreateElement("port", "");
        El.InnerText = port;
        xmlNodeParam.AppendChild(El);

        El = m_ConfigDoc.CreateElement("userCode", "");
        El.InnerText = userCode;
        xmlNodeParam.AppendChild(El);

        El = m_ConfigDoc.CreateElement("password", "");
        El.InnerText = password;
        xmlNodeParam.AppendChild(El);

        El = m_ConfigDoc.CreateElement("domain", "");
        El.InnerText = domain;
        xmlNodeParam.AppendChild(El);

        string s = FromXmlDocumentToString(m_ConfigDoc);
        SymmetricMethod mySymmetricMethod = new SymmetricMethod();
        string encryStr = mySymmetricMethod.Encrypto(s);
        using (StreamWriter sw = new StreamWriter(Application.StartupPath + "\\Note", false))
        {
            sw.WriteLine(encryStr);
        }
      }
      catch (Exception ex) {
        TrackError(ex);
      }
    }

    /// <summary>
    /// 清除配置文件内容
    /// </summary>
    public void ClearConfig() {
      // Overwrites the Note file with a document holding only AgentConfigFlag false, which
      // ReadConfig reads as no proxy; the proxy fields and g_HttpAgentFlag in memory are left as
      // they are.
      try {
        if (m_ConfigDoc != null) {
          m_ConfigDoc = null;
        }
        m_ConfigDoc = new XmlDocument();
        m_ConfigDoc.LoadXml("<?xml version=\"1.0\"?><Param></Param>");

        XmlNode xmlNodeParam = m_ConfigDoc.DocumentElement;
        XmlElement El = m_ConfigDoc.CreateElement("AgentConfigFlag", "");
        El.InnerText = "false";
        xmlNodeParam.AppendChild(El);

        string s = FromXmlDocumentToString(m_ConfigDoc);
        SymmetricMethod mySymmetricMethod = new SymmetricMethod();
        string encryStr = mySymmetricMethod.Encrypto(s);
        using (StreamWriter sw = new StreamWriter(Application.StartupPath + "\\Note", false))
        {
            sw.WriteLine(encryStr);
        }
      }
      catch (Exception ex) {
        TrackError(ex);
      }
    }
    /// <summary>
    /// Reads the UpdateTimes, UsefulFlag and UpdateFlag attributes of Update\Update.xml into the
    /// ref arguments and copies the first two into g_UpdateTimes and g_UsefulFlag, which TrackError
    /// writes with every error. Without the file the arguments keep their values; any failure, such
    /// as a missing attribute, is rethrown to the caller.
    /// </summary>
    public void ReadVersion(ref string UpdateTimes, ref string UsefulFlag,ref string UpdateFlag) {
      try {
        string path = Application.StartupPath + "\\Update\\Update.xml";
        if (File.Exists(path)) {
          XmlDocument doc = new XmlDocument();
          doc.Load(path);
          // ChildNodes[0] must be the element carrying the attributes, so the file cannot begin
          // with an XML declaration or a comment; GetNamedItem returns null for a missing
          // attribute and reading Value then throws.
          UpdateTimes = doc.ChildNodes[0].Attributes.GetNamedItem("UpdateTimes").Value;
          UsefulFlag = doc.ChildNodes[0].Attributes.GetNamedItem("UsefulFlag").Value;
          UpdateFlag = doc.ChildNodes[0].Attributes.GetNamedItem("UpdateFlag").Value;
          g_UpdateTimes = UpdateTimes;
          g_UsefulFlag = UsefulFlag;
        }
      }
      catch (Exception ex) {
        throw ex;
      }
    }
    /// <summary>
    /// Resets m_Debug_doc to an empty &lt;Param&gt; root and turns tracing on when the DebugFlag
    /// attribute of the Update.xml root element is anything but "false"; a missing attribute
    /// throws. The path starts with a backslash, so Windows resolves it from the root of the
    /// current drive.
    /// </summary>
    public void initDebugDoc() {
      m_Debug_doc.LoadXml("<?xml version=\"1.0\"?><Param></Param>");
      if (File.Exists("\\Update\\Update.xml")) {
        XmlDocument doc = new XmlDocument();
        doc.Load("\\Update\\Update.xml");
        if (doc.DocumentElement.Attributes.GetNamedItem("DebugFlag").Value != "false")
          m_DebugFlag = true;
      }
    }
    /// <summary>
    /// When tracing is on, appends a Track element with the server time, the calling method's file
    /// and signature and the caller-supplied Order, then rewrites Debug.xml in the current
    /// directory. StackTrace(1, true) skips this method's own frame, so frame 0 is the caller; its
    /// file name is null unless debug symbols are present. Each call also costs a server round trip
    /// through GetSystemDateStr.
    /// </summary>
    public void AddDebugInfo(int Order) {
      if (m_DebugFlag) {
        StackTrace st = new StackTrace(1, true);
        XmlNode Param = m_Debug_doc.DocumentElement;
        XmlNode node = m_Debug_doc.CreateElement("Track", "");
        node.InnerText = GetSystemDateStr();
        ((XmlElement)node).SetAttribute("FileName", st.GetFrame(0).GetFileName());
        ((XmlElement)node).SetAttribute("Method", st.GetFrame(0).GetMethod().ToString());
        ((XmlElement)node).SetAttribute("LineNumber", Order.ToString());
        Param.AppendChild(node);
        m_Debug_doc.Save("Debug.xml");
      }
    }
    /// <summary>
    /// Reverses FromDataSetToString: Base64 text to bytes, then BinaryFormatter back to a DataSet.
    /// An empty string gives null; bad Base64, or a payload that is not a serialized DataSet,
    /// throws to the caller.
    /// </summary>
    public DataSet FromStringToDataSet(string strData) {
      if (strData != "") {
        try {
          string base64Str = strData;

          byte[] bytes = System.Convert.FromBase64String(base64Str);

          BinaryFormatter b = new BinaryFormatter();

          // MemoryStream 类的实例化
          MemoryStream objMemoryStream = new MemoryStream(bytes, 0, bytes.Length);
          //DataSet对象
          DataSet ds = (DataSet)b.Deserialize(objMemoryStream);
          objMemoryStream.Close();
          return ds;
        }
        catch (Exception ex) {
          throw ex;
        }
      }
      return null;
    }
    /// <summary>
    /// Reverses FromXmlDocumentToString by decoding Base64 to UTF-8 XML text and loading it; an
    /// empty string gives null. Setting XmlResolver to null keeps the load from fetching external
    /// DTDs or entities.
    /// </summary>
    public XmlDocument FromStringToXmlDocument(string strDoc) {
      try {
        if (strDoc.Length > 0) {
          string base64Str = strDoc;

          byte[] bytes = System.Convert.FromBase64String(base64Str);
          XmlDocument doc = new XmlDocument();
          doc.XmlResolver = null;
          doc.LoadXml(Encoding.UTF8.GetString(bytes));
          return doc;
        }
        return null;
      }
      catch (Exception ex) {
        throw ex;
      }
    }
    /// <summary>
    /// Serializes the DataSet with BinaryFormatter and Base64-encodes the bytes for the gateway's
    /// strdsInput parameter; null becomes an empty string, which FromStringToDataSet maps back to
    /// null.
    /// </summary>
    public string FromDataSetToString(DataSet ds) {
      if (ds!=null)
      {
          BinaryFormatter b = new BinaryFormatter();

          // 创建内存库流实例ms,用于存储序列化后的数据流
          MemoryStream ms = new MemoryStream();
          b.Serialize(ms, ds);//将对象数据流化
          byte[] arrBytes = ms.ToArray();
          string str = Convert.ToBase64String(arrBytes, 0, arrBytes.Length);
          ms.Close();
          return str;
      }
      else
      {
          return "";
      }
    }
    /// <summary>
    /// Encodes the document's OuterXml as UTF-8 and then as Base64, so any XML travels as plain
    /// ASCII text; a null document throws NullReferenceException.
    /// </summary>
    public string FromXmlDocumentToString(XmlDocument xmlDoc) {
      byte[] arrBytes = System.Text.Encoding.UTF8.GetBytes(xmlDoc.OuterXml);
      string str = Convert.ToBase64String(arrBytes, 0, arrBytes.Length);
      return str;
    }
    /// <summary>
    /// Decodes Base64 text into a UTF-8 string and is applied to gateway replies that carry text;
    /// "PGEvPg==" becomes "&lt;a/&gt;". Invalid Base64 throws FormatException to the caller.
    /// </summary>
    public string FromBase64ToString(string base64Str) {
      try {
        byte[] bytes = System.Convert.FromBase64String(base64Str);
        return System.Text.Encoding.UTF8.GetString(bytes);
      }
      catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// 利用服务器上的桥梁类中的方法处理ds中的数据后，返回一个int类型的值
    /// </summary>
    /// <param name="method"></param>
    /// <param name="dsChange"></param>
    /// <param name="nodeDoc"></param>
    /// <returns></returns>
    public int RequestServiceInt(string method, DataSet dsChange, XmlNode nodeDoc) {
      // Calls the gateway operation RequestServiceInt with the service name, the Base64 DataSet
      // and the Base64 parameter document, then decodes the reply and converts it with
      // ConvertToInt, so a non-numeric reply yields 0. A null reply, or a failure that is not
      // retried, returns -1.
      bool bIsRetry = true;
      int nRetry = 0;
      if (m_WebSvcCaller == null) {
        m_WebSvcCaller = new WebSvcCaller(this);
      }

      // The parameters are serialized once before the loop, so every retry sends the same values
      // even if doc changes later.
      Hashtable paramHashtable = new Hashtable();
      paramHashtable["serviceCode"] = method;
      paramHashtable["strdsInput"] = FromDataSetToString(dsChange);
      paramHashtable["docXml"] = FromXmlDocumentToString((XmlDocument)nodeDoc);

      while (bIsRetry) {
        try {
          string strRead = m_WebSvcCaller.QuerySafeWebPageService(g_Url + "Register/Update30/PageServiceGate35.aspx", "RequestServiceInt", paramHashtable);
          if (strRead != null) {
            strRead = FromBase64ToString(strRead);
            return ConvertToInt(strRead);
          }
          return -1;
        }
        catch (Exception ex) {
          string strError = ex.ToString();

          // nRetry is raised before the comparison, so the tenth matching failure ends the loop.
          // Only exceptions whose text contains the Chinese phrases for an unresolved remote name,
          // a remote server error or a closed connection are retried, so the check matches only
          // where the framework reports errors in Chinese; any other error stops at once and goes
          // to TrackError.
          if (++nRetry < 10 && (strError.IndexOf("无法解析此远程名称") != -1
                  || strError.IndexOf("远程服务器") != -1
                  || strError.IndexOf("关闭") != -1)) {
            // A network failure is tried again, 10 times at most, 0.3 s apart.
            Thread.Sleep(300);
            bIsRetry = true;
            continue;
          }

          bIsRetry = false;
          TrackError(ex);
          
        }
      }
      return -1;
    }
    /// <summary>
    /// Uses the retry scheme of RequestServiceInt without a DataSet. The reply is Base64-decoded
    /// and returned as a string, null when the service returns nothing, and a boxed int -1 after a
    /// failed call, so callers receive a string, null or -1; GetPremaryKey, converting through
    /// ConvertToInt, therefore sees -1 on failure.
    /// </summary>
    public object RequestServiceObj(string method, XmlNode nodeDoc) {
        bool bIsRetry = true;
        int nRetry = 0;
        if (m_WebSvcCaller == null)
        {
            m_WebSvcCaller = new WebSvcCaller(this);
        }

        Hashtable paramHashtable = new Hashtable();
        paramHashtable["serviceCode"] = method;
        paramHashtable["docXml"] = FromXmlDocumentToString((XmlDocument)nodeDoc);

        while (bIsRetry)
        {
            try
            {
                string strRead = m_WebSvcCaller.QuerySafeWebPageService(g_Url + "Register/Update30/PageServiceGate35.aspx", "RequestServiceObj", paramHashtable);

                if (strRead != null)
                {
                    strRead = FromBase64ToString(strRead);

                    return strRead;
                }
                return null;
            }
            catch (Exception ex)
            {
                string strError = ex.ToString();

                if (++nRetry < 10 && (strError.IndexOf("无法解析此远程名称") != -1
                        || strError.IndexOf("远程服务器") != -1
                        || strError.IndexOf("关闭") != -1))
                {
                    // A network failure is tried again, 10 times at most, 0.3 s apart.
                    Thread.Sleep(300);
                    bIsRetry = true;
                    continue;
                }

                bIsRetry = false;
                TrackError(ex);
            }
        }
        return -1;
    }
    /// <summary>
    /// 利用远端程序处理数据，并将处理结果以数据集的的方式返回到客应端
    /// </summary>
    /// <param name="serviceCode">执行方法名</param>
    /// <param name="dsInput">执行方法联合所需要的数据集合</param>
    /// <param name="nodeDoc">执行方法联合所需的参数</param>
    /// <returns></returns>
    public DataSet RequestService(string serviceCode, DataSet dsInput, XmlNode nodeDoc) {
      // Calls the RequestService operation; the reply is a Base64 BinaryFormatter DataSet and goes
      // whole to FromStringToDataSet without text decoding. An empty reply gives null from that
      // method, a null reply or a failed call returns null, and a reply that cannot be
      // deserialized throws inside the try and is handled like a failed call.
      bool bIsRetry = true;
      int nRetry = 0;
      if (m_WebSvcCaller == null) {
        m_WebSvcCaller = new WebSvcCaller(this);
      }

      Hashtable paramHashtable = new Hashtable();
      paramHashtable["serviceCode"] = serviceCode;
      paramHashtable["strdsInput"] = FromDataSetToString(dsInput);
      paramHashtable["docXml"] = FromXmlDocumentToString((XmlDocument)nodeDoc);

      while (bIsRetry) {
        try {
          DataSet ds = new DataSet();

          string strRead = m_WebSvcCaller.QuerySafeWebPageService(g_Url + "Register/Update30/PageServiceGate35.aspx", "RequestService", paramHashtable);
        
          if (strRead != null) {
            ds = FromStringToDataSet(strRead);
            return ds;
          }
          return null;
        }
        catch (Exception ex) {
          string strError = ex.ToString();

          if (++nRetry < 10 && (strError.IndexOf("无法解析此远程名称") != -1
                  || strError.IndexOf("远程服务器") != -1
                  || strError.IndexOf("关闭") != -1)) {
            // A network failure is tried again, 10 times at most, 0.3 s apart.
            Thread.Sleep(300);
            bIsRetry = true;
            continue;
          }

          bIsRetry = false;
          TrackError(ex);
        }
      }
      return null;
    }

    /// <summary>
    /// 执行工作流方法
    /// </summary>
    /// <param name="method"></param>
    /// <param name="dsChange"></param>
    /// <param name="nodeDoc"></param>
    /// <returns></returns>
    public object RequestWorkFlow(string method, DataSet dsChange, XmlNode nodeDoc) {
      // Follows RequestServiceObj but sends a DataSet as well, under the RequestWorkFlow
      // operation: a decoded string on success, null on an empty reply, and a boxed -1 after a
      // failed call.
      bool bIsRetry = true;
      int nRetry = 0;
      if (m_WebSvcCaller == null) {
        m_WebSvcCaller = new WebSvcCaller(this);
      }

      Hashtable paramHashtable = new Hashtable();
      paramHashtable["serviceCode"] = method;
      paramHashtable["strdsInput"] = FromDataSetToString(dsChange);
      paramHashtable["docXml"] = FromXmlDocumentToString((XmlDocument)nodeDoc);

      while (bIsRetry) {
        try {
          string strRead = m_WebSvcCaller.QuerySafeWebPageService(g_Url + "Register/Update30/PageServiceGate35.aspx", "RequestWorkFlow", paramHashtable);

          if (strRead != null) {
            strRead = FromBase64ToString(strRead);

            return strRead;
          }
          return null;
        }
        catch (Exception ex) {
          string strError = ex.ToString();

          if (++nRetry < 10 && (strError.IndexOf("无法解析此远程名称") != -1
                  || strError.IndexOf("远程服务器") != -1
                  || strError.IndexOf("关闭") != -1)) {
            // A network failure is tried again, 10 times at most, 0.3 s apart.
            Thread.Sleep(300);
            bIsRetry = true;
            continue;
          }

          bIsRetry = false;
          TrackError(ex);
        }
      }
      return -1;
    }
    /// <summary>
    /// Same flow as RequestWorkFlow; only the operation name sent to the gateway,
    /// RequestWorkFlowObj, differs.
    /// </summary>
    public object RequestWorkFlowObj(string method, DataSet dsChange, XmlNode nodeDoc) {
      bool bIsRetry = true;
      int nRetry = 0;
      if (m_WebSvcCaller == null) {
        m_WebSvcCaller = new WebSvcCaller(this);
      }

      Hashtable paramHashtable = new Hashtable();
      paramHashtable["serviceCode"] = method;
      paramHashtable["strdsInput"] = FromDataSetToString(dsChange);
      paramHashtable["docXml"] = FromXmlDocumentToString((XmlDocument)nodeDoc);

      while (bIsRetry) {
        try {
          string strRead = m_WebSvcCaller.QuerySafeWebPageService(g_Url + "Register/Update30/PageServiceGate35.aspx", "RequestWorkFlowObj", paramHashtable);

          if (strRead != null) {
              strRead = FromBase64ToString(strRead);

            return strRead;
          }
          return null;
        }
        catch (Exception ex) {
          string strError = ex.ToString();

          if (++nRetry < 10 && (strError.IndexOf("无法解析此远程名称") != -1
                  || strError.IndexOf("远程服务器") != -1
                  || strError.IndexOf("关闭") != -1)) {
            // A network failure is tried again, 10 times at most, 0.3 s apart.
            Thread.Sleep(300);
            bIsRetry = true;
            continue;
          }

          bIsRetry = false;
          TrackError(ex);
        }
      }
      return -1;
    }
    /// <summary>
    /// 取得字段值
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="fieldName"></param>
    /// <param name="filter"></param>
    /// <param name="code"></param>
    /// <returns></returns>
    public object GetFieldFrom(string tableName, string fieldName, string filter, string code) {
      // Fetches one field value through the GetFieldFrom service: TableName and FieldName are
      // always sent, Code and filter only when they are not null. The result is whatever
      // RequestServiceObj returns: a string, null or -1.
      ClearParam();
      SetParam("TableName", tableName);
      SetParam("FieldName", fieldName);
      if (code != null) {
        SetParam("Code", code);
      }
      if (filter != null) {
        SetParam("filter", filter);
      }
      return RequestServiceObj("GetFieldFrom", doc);
    }
    /// <summary>
    /// 设置服务器端参数项
    /// </summary>
    /// <param name="ParamName"></param>
    /// <param name="ParamValue"></param>
    public void SetParam(string ParamName, string ParamValue) {
      // Appends an element named ParamName with the text ParamValue under the <Param> root without
      // replacing an earlier one, so setting the same name twice sends two elements; a name that
      // is not valid XML makes CreateElement throw.
      XmlNode xmlNodeParam = doc.DocumentElement;

      XmlNode node = doc.CreateElement(ParamName, "");
      node.InnerText = ParamValue;
      xmlNodeParam.AppendChild(node);
    }
    /// <summary>
    /// 清空服务器端参数
    /// </summary>
    public void ClearParam() {

      // RemoveAll drops every child and any attributes of <Param>, leaving the empty root that
      // SetParam expects.
      XmlNode xmlNodeParam = doc.DocumentElement;
      if (xmlNodeParam.ChildNodes.Count > 0) {
        xmlNodeParam.RemoveAll();
      }
    }
    /// <summary>
    /// 设置表格按回车键跳到下一个控件
    /// </summary>
    /// <param name="control"></param>
    /// <param name="e"></param>
    public void TransEnterToTab(Control control, KeyEventArgs e) {
      // Only the Return key moves focus to control; the event is not marked handled.
      if (e.KeyCode == Keys.Return) {
        control.Focus();
      }

    }
    /// <summary>
    /// 通过filter过滤器查询数据库，将结果返回到客户端。
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    public DataTable GetDataTable(string tableName, string filter) {
      // Runs the Select service for tableName with an optional filter and returns the table named
      // "E_" plus the table name, so "ERROR" is read back as "E_ERROR"; no reply or no such table
      // gives null.
      ClearParam();
      SetParam("TableName", tableName);
      if (filter != null) {
        SetParam("filter", filter);
      }
      DataSet ds = null;
      ds = RequestService("Select", null, doc);
      if (ds != null && ds.Tables["E_" + tableName] != null) {
        return ds.Tables["E_" + tableName];
      }
      return null;
    }

    /// <summary>
    /// 查询代号
    /// </summary>
    /// <param name="tableName"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    public DataTable GetDataTable(string tableName, string code, string filter) {
      // Same as the two-argument form, with an optional Code parameter added after the filter.
      ClearParam();
      SetParam("TableName", tableName);
      if (filter != null) {
        SetParam("filter", filter);
      }
      if (code != null) {
        SetParam("Code", code);
      }
      DataSet ds = null;
      ds = RequestService("Select", null, doc);
      if (ds != null && ds.Tables["E_" + tableName] != null) {
        return ds.Tables["E_" + tableName];
      }
      return null;
    }

    /// <summary>
    /// 获得主键
    /// </summary>
    /// <param name="tableName">表名</param>
    /// <returns>主键值</returns>
    public int GetPremaryKey(string tableName, int n) {
      // Asks the GetPrimaryKey service for n keys of tableName and returns the converted reply as
      // one int: a failed call arrives as -1 and a non-numeric reply as 0.
      ClearParam();
      SetParam("TableName", tableName);
      SetParam("Count", n.ToString());
      Object ret = RequestServiceObj("GetPrimaryKey", doc);
      return ConvertToInt(ret);
    }

    /// <summary>
    /// 获得系统当前的日期
    /// </summary>
    /// <returns>日期</returns>
    public DateTime GetSystemDate() {
      // Returns the local clock's DateTime.Now, not the server time that GetSystemDateStr fetches;
      // the loop repeats only on an exception whose text mentions Int32 and rethrows any other.
      bool bIsRetry = true;
      DateTime beginTime;

      while (bIsRetry) {
        try {
          beginTime = DateTime.Now;
          return beginTime;
        }
        catch (Exception ex) {
          if (ex.ToString().IndexOf("Int32") != -1) {
            continue;
          }
          throw ex;
        }
      }

      beginTime = DateTime.Now;
      return beginTime;

    }
    /// <summary>
    /// 获得系统当前的日期
    /// </summary>
    /// <returns></returns>
    public string GetSystemDateStr() {
      // Asks the GetSysteDate service, named exactly as spelled here, for the server time and
      // formats it with a 24-hour clock. doc is sent with whatever it currently holds, and the -1
      // that RequestServiceObj returns after a failure cannot be converted to a date, so an
      // InvalidCastException is thrown.
      return Convert.ToDateTime(RequestServiceObj("GetSysteDate", doc)).ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// 转化为decimal
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public decimal ConvertToDecimal(object obj) {
      // null, DBNull.Value and text such as "abc" all give 0 in place of an exception, so a 0
      // result cannot be told apart from a real zero.
      try {
        return Convert.ToDecimal(obj);
      }
      catch {
        return 0;
      }
    }

    /// <summary>
    /// 转化为int
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public int ConvertToInt(object obj) {
      // Same rule for int: "12" gives 12, while "1.5", "abc" and "3000000000" give 0 because
      // string parsing rejects decimals and overflow; a double 2.5 is rounded to even and gives 2.
      try {
        return Convert.ToInt32(obj);
      }
      catch {
        return 0;
      }
    }

    /// <summary>
    /// 转换成string
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public string ConvertToString(object obj) {
      // Convert.ToString turns null into an empty string, and any conversion failure also gives
      // "".
      try {
        return Convert.ToString(obj);
      }
      catch {
        return "";
      }
    }
    /// <summary>
    /// Builds a DataTable.Select expression from the value's runtime type: an Int32 is written
    /// bare, so 7 for column ID gives "ID =7", and a string is quoted with single quotes doubled,
    /// so it's becomes 'it''s'. Any other type, such as long or decimal, builds no expression and
    /// returns null; a null value throws from GetType. Only the first matching row is returned.
    /// </summary>
    public DataRow SelectOneRow(DataTable dt, string columnName, object columnvalue) {
      DataRow[] drs = null;
      try {
        switch (columnvalue.GetType().ToString()) {
          case "System.Int32":
            drs = dt.Select(columnName + " =" + Convert.ToInt32(columnvalue));

            break;
          case "System.String":
            drs = dt.Select(columnName + " ='" + Convert.ToString(columnvalue).Replace("'", "''") + "'");

            break;
        }
        if (drs != null && drs.Length > 0) {
          return drs[0];
        }

        return null;
      }
      catch (Exception ex) {
        throw ex;
      }
    }

    /// <summary>
    /// Returns the first row matching filter, or null when none does; an invalid filter expression
    /// is rethrown.
    /// </summary>
    public DataRow SelectOneRow(DataTable dt, string filter) {
      DataRow[] drs = null;
      try {
        drs = dt.Select(filter);
        if (drs != null && drs.Length > 0) {
          return drs[0];
        }

        return null;
      }
      catch (Exception ex) {
        throw ex;
      }
    }
    /// <summary>
    /// Returns the row holding the largest integer in columnName; the test is strict, so ties keep
    /// the earliest row, and values 3, 7, 7 return the second row. An empty array gives null, and a
    /// DBNull or non-numeric value throws.
    /// </summary>
    public DataRow MaxInt(DataRow[] drs, string columnName) {
      DataRow ResultDr = null;
      if (drs.Length > 0) {
        int Max = Convert.ToInt32(drs[0][columnName]);
        ResultDr = drs[0];
        foreach (DataRow dr in drs) {
          if (Max < Convert.ToInt32(dr[columnName])) {
            Max = Convert.ToInt32(dr[columnName]);
            ResultDr = dr;
          }
        }
      }
      return ResultDr;
    }
    /// <summary>
    /// Same search with decimal comparison, so 2.5 beats 2.4, where MaxInt would convert both to 2
    /// and keep the first.
    /// </summary>
    public DataRow MaxDecimal(DataRow[] drs,string columnName) {
      DataRow ResultDr = null;
      if (drs.Length > 0) {
          decimal Max = Convert.ToDecimal(drs[0][columnName]);
        ResultDr = drs[0];
        foreach (DataRow dr in drs) {
            if (Max < Convert.ToDecimal(dr[columnName])) {
            Max = Convert.ToDecimal(dr[columnName]);
            ResultDr = dr;
          }
        }
      }
      return ResultDr;
    }
    /// <summary>
    /// 将两个句子中跳过的词语内容用等价词来代替
    /// </summary>
    /// <param name="standardSentence"></param>
    /// <param name="answer"></param>
    /// <param name="original"></param>
    /// <param name="abrevation"></param>
    private void AbrevationSentence(ref string standardSentence, ref string Answer, string original, string abrevation) {
      // Replaces every occurrence of original with abrevation in both strings, case-sensitively
      // and also inside longer words; the IndexOf checks only skip Replace when there is nothing
      // to change.
      try {
        if (standardSentence.IndexOf(original) != -1) {
          standardSentence = standardSentence.Replace(original, abrevation);
        }
        if (Answer.IndexOf(original) != -1) {
          Answer = Answer.Replace(original, abrevation);
        }
      }
      catch (Exception ex) {
          throw ex;
      }
    }
    /// <summary>
    /// 求min1,min2和min3中的最小值
    /// </summary>
    /// <param name="min1"></param>
    /// <param name="min2"></param>
    /// <param name="min3"></param>
    /// <returns></returns>
    private static int Min(int min1, int min2, int min3) {
      // Returns the smallest of three values: the delete, insert and substitute costs in Distance.
      int minValue = min1;
      try {
        if (min2 < minValue) {
          minValue = min2;
        }
        if (min3 < minValue) {
          minValue = min3;
        }

      }
      catch (Exception ex) {
          throw ex;
      }
      return minValue;

    }
    /// <summary>
    /// 求出编辑距离
    /// </summary>
    /// <param name="strSource"></param>
    /// <param name="strResult"></param>
    /// <returns></returns>
    public int Distance(string strSource, string strResult, out int outResultNumber) {
      // Computes a word-level Levenshtein distance: words are runs of letters, underscore and $,
      // so digits and apostrophes split them and "don't" counts as "don" and "t", and words are
      // compared ignoring case. outResultNumber receives the number of words in strResult.
      outResultNumber = 0;
      Match strSentence1;
      int nSelectedNumber = 0;  //被选择的语句的词语数量
      int nResultNumber = 0;    //用户答案的词语数量

      Regex reg = new Regex(@"[a-zA-Z_$][a-zA-Z_$]*");
      strSentence1 = reg.Match(strSource);
      for (; strSentence1.Success; strSentence1 = strSentence1.NextMatch()) {
        nSelectedNumber++;
      }

      // Counting consumed the match chain, so it is restarted at the first source word before the
      // table is filled.
      strSentence1 = reg.Match(strSource);

      Regex reg1 = new Regex(@"[a-zA-Z_$][a-zA-Z_$]*");
      Match strSentence2 = reg1.Match(strResult);
      for (; strSentence2.Success; strSentence2 = strSentence2.NextMatch()) {
        nResultNumber++;
      }
      outResultNumber = nResultNumber;

      // With no words on one side, the distance is the other side's word count.
      if (nSelectedNumber == 0) {
        return nResultNumber;
      }
      if (nResultNumber == 0) {
        return nSelectedNumber;
      }

      // matrix[i, j] is the distance between the first i source words and the first j result
      // words; row and column 0 hold 0..n, the cost of deleting or inserting every word.
      int[,] matrix = new int[nSelectedNumber + 1, nResultNumber + 1];
      for (int i = 0; i <= nSelectedNumber; i++) {
        matrix[i, 0] = i;
      }
      for (int j = 0; j <= nResultNumber; j++) {
        matrix[0, j] = j;
      }
      for (int i = 1; i <= nSelectedNumber; i++) {
        string strSelectedResultWords = strSentence1.Value;
        strSentence2 = reg1.Match(strResult);
        for (int j = 1; j <= nResultNumber; j++) {
          int cost;
          string strResultWords = strSentence2.Value;
          if (strSelectedResultWords.ToLower() == strResultWords.ToLower()) {
            cost = 0;
          }
          else {
            cost = 1;
          }
          // Keeps the cheapest of deleting a source word, inserting a result word, or
          // substituting, which costs 0 for equal words and 1 otherwise.
          matrix[i, j] = Min(matrix[i - 1, j] + 1, matrix[i, j - 1] + 1, matrix[i - 1, j - 1] + cost);
          strSentence2 = strSentence2.NextMatch();
        }
        strSentence1 = strSentence1.NextMatch();
      }
      return matrix[nSelectedNumber, nResultNumber];
    }
    /// <summary>
    /// 判断resultText是否是句子sentenceText的答案
    /// </summary>
    /// <param name="resultText"></param>
    /// <param name="sentenceText"></param>
    /// <returns></returns>
    public bool JudgeSentence(string resultText, string sentenceText) {
      // Normalizes contractions in local copies of both strings, then walks their words in
      // parallel, comparing case-insensitively. It returns true when the sequences differ, in a
      // word or in length, and false when they match word for word; punctuation, digits and
      // spacing are ignored.
      PretreatmentSentence(ref  resultText, ref  sentenceText);

      Regex strReg2 = new Regex(@"[a-zA-Z_$][a-zA-Z_$]*");
      Match strResult = strReg2.Match(sentenceText);
      Regex strReg3 = new Regex(@"[a-zA-Z_$][a-zA-Z_$]*");
      Match strAnswer = strReg3.Match(resultText);
      bool bIsErrorSentence = false;
      while (bIsErrorSentence == false) {
        if (strResult.Success && strAnswer.Success) {
          if (strResult.Value.ToLower() == strAnswer.Value.ToLower()) {
            strResult = strResult.NextMatch();
            strAnswer = strAnswer.NextMatch();
          }
          else {
            bIsErrorSentence = true;
            break;
          }
        }

        if (!strResult.Success && !strAnswer.Success) {
          break;
        }
        else {
          if (!strResult.Success || !strAnswer.Success) {
            bIsErrorSentence = true;
            break;
          }
        }
      }
      return bIsErrorSentence;
    }
    /// <summary>
    /// 对于两个句子进行预处理
    /// </summary>
    /// <param name="standardSentence"></param>
    /// <param name="answer"></param>
    public void PretreatmentSentence(ref string standardSentence, ref string answer) {
      // For each contraction found in either string, rewrites its long form into that contraction
      // in both strings, so "do not" and "don't" compare equal afterwards. Replacement is
      // case-sensitive, which is why most forms appear twice, lowercase and capitalized; a long
      // form in other casing, such as "DO NOT", is left as it is.
      try {
        if (standardSentence.IndexOf("haven't") != -1 || answer.IndexOf("haven't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "have not", "haven't");
        }
        if (standardSentence.IndexOf("Haven't") != -1 || answer.IndexOf("Haven't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Have not", "Haven't");
        }

        // A few entries handle spelling variants rather than contractions: learned becomes learnt,
        // gotten becomes got and okay becomes ok.
        if (standardSentence.IndexOf("learned") != -1 || answer.IndexOf("learned") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "learned", "learnt");
        }
        if (standardSentence.IndexOf("gotten") != -1 || answer.IndexOf("gotten") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "gotten", "got");
        }
        if (standardSentence.IndexOf("wasn't") != -1 || answer.IndexOf("wasn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "was not", "wasn't");
        }
        if (standardSentence.IndexOf("Wasn't") != -1 || answer.IndexOf("Wasn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Was not", "Wasn't");
        }

        if (standardSentence.IndexOf("okay") != -1 || answer.IndexOf("okay") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "okay", "ok");
        }
        if (standardSentence.IndexOf("Okay") != -1 || answer.IndexOf("Okay") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Okay", "OK");
        }
        if (standardSentence.IndexOf("mustn't") != -1 || answer.IndexOf("mustn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "must not", "mustn't");
        }
        if (standardSentence.IndexOf("Mustn't") != -1 || answer.IndexOf("Mustn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Must not", "Mustn't");
        }

        if (standardSentence.IndexOf("aren't") != -1 || answer.IndexOf("aren't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "are not", "aren't");
        }
        if (standardSentence.IndexOf("Aren't") != -1 || answer.IndexOf("Aren't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Are not", "Aren't");
        }
        if (standardSentence.IndexOf("isn't") != -1 || answer.IndexOf("isn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "is not", "isn't");
        }
        if (standardSentence.IndexOf("Isn't") != -1 || answer.IndexOf("Isn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Is not", "Isn't");
        }
        // cannot is rewritten to can't before the later can not rule runs, so once can't or cannot
        // appears, all three forms end up as can't.
        if (standardSentence.IndexOf("cannot") != -1 || answer.IndexOf("cannot") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "cannot", "can't");
        }
        if (standardSentence.IndexOf("Cannot") != -1 || answer.IndexOf("Cannot") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Cannot", "Can't");
        }
        if (standardSentence.IndexOf("hasn't") != -1 || answer.IndexOf("hasn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "has not", "hasn't");
        }
        if (standardSentence.IndexOf("Hasn't") != -1 || answer.IndexOf("Hasn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Has not", "Hasn't");
        }
        if (standardSentence.IndexOf("how's") != -1 || answer.IndexOf("how's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "how is", "how's");
        }
        if (standardSentence.IndexOf("How's") != -1 || answer.IndexOf("How's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "How is", "How's");
        }
        if (standardSentence.IndexOf("i'll") != -1 || answer.IndexOf("i'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "i will", "i'll");
        }
        if (standardSentence.IndexOf("I'll") != -1 || answer.IndexOf("I'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "I will", "I'll");
        }

        // "There is" is also rewritten to the lowercase "there's" here, which JudgeSentence still
        // matches because it ignores case.
        if (standardSentence.IndexOf("there's") != -1 || answer.IndexOf("there's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "there is", "there's");
          this.AbrevationSentence(ref standardSentence, ref answer, "There is", "there's");
        }
        if (standardSentence.IndexOf("There's") != -1 || answer.IndexOf("There's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "There is", "There's");
        }

        if (standardSentence.IndexOf("you'll") != -1 || answer.IndexOf("you'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "you will", "you'll");
        }
        if (standardSentence.IndexOf("You'll") != -1 || answer.IndexOf("You'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "You will", "You'll");
        }
        if (standardSentence.IndexOf("we'll") != -1 || answer.IndexOf("we'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "we will", "we'll");
        }
        if (standardSentence.IndexOf("We'll") != -1 || answer.IndexOf("We'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "We will", "We'll");
        }

        if (standardSentence.IndexOf("she'll") != -1 || answer.IndexOf("she'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "she will", "she'll");
        }
        if (standardSentence.IndexOf("She'll") != -1 || answer.IndexOf("She'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "She will", "She'll");
        }
        if (standardSentence.IndexOf("he'll") != -1 || answer.IndexOf("he'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "he will", "he'll");
        }
        if (standardSentence.IndexOf("He'll") != -1 || answer.IndexOf("He'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "He will", "He'll");
        }
        if (standardSentence.IndexOf("it'll") != -1 || answer.IndexOf("it'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "it will", "it'll");
        }
        if (standardSentence.IndexOf("It'll") != -1 || answer.IndexOf("It'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "It will", "It'll");
        }
        if (standardSentence.IndexOf("they'll") != -1 || answer.IndexOf("they'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "they will", "they'll");
        }

        if (standardSentence.IndexOf("They'll") != -1 || answer.IndexOf("They'll") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "They will", "They'll");
        }

        if (standardSentence.IndexOf("i'm") != -1 || answer.IndexOf("i'm") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "i am", "i'm");
        }
        if (standardSentence.IndexOf("I'm") != -1 || answer.IndexOf("I'm") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "I am", "I'm");
        }
        if (standardSentence.IndexOf("you're") != -1 || answer.IndexOf("you're") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "you are", "you're");
        }
        if (standardSentence.IndexOf("You're") != -1 || answer.IndexOf("You're") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "You are", "You're");
        }

        if (standardSentence.IndexOf("we're") != -1 || answer.IndexOf("we're") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "we are", "we're");
        }
        if (standardSentence.IndexOf("We're") != -1 || answer.IndexOf("We're") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "We are", "We're");
        }
        if (standardSentence.IndexOf("they're") != -1 || answer.IndexOf("they're") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "they are", "they're");
        }
        if (standardSentence.IndexOf("They're") != -1 || answer.IndexOf("They're") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "They are", "They're");
        }

        if (standardSentence.IndexOf("i've") != -1 || answer.IndexOf("i've") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "i have", "i've");
        }
        if (standardSentence.IndexOf("I've") != -1 || answer.IndexOf("I've") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "I have", "I've");
        }
        if (standardSentence.IndexOf("you've") != -1 || answer.IndexOf("you've") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "you have", "you've");
        }
        if (standardSentence.IndexOf("You've") != -1 || answer.IndexOf("You've") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "You have", "You've");
        }
        if (standardSentence.IndexOf("we've") != -1 || answer.IndexOf("we've") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "we have", "we've");
        }
        if (standardSentence.IndexOf("We've") != -1 || answer.IndexOf("We've") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "We have", "We've");
        }
        if (standardSentence.IndexOf("they've") != -1 || answer.IndexOf("they've") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "they have", "they've");
        }
        if (standardSentence.IndexOf("They've") != -1 || answer.IndexOf("They've") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "They have", "They've");
        }

        // One contraction stands for two long forms, so both are rewritten: "she has" and "she is"
        // each become "she's".
        if (standardSentence.IndexOf("she's") != -1 || answer.IndexOf("she's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "she has", "she's");
          this.AbrevationSentence(ref standardSentence, ref answer, "she is", "she's");
        }
        if (standardSentence.IndexOf("She's") != -1 || answer.IndexOf("She's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "She has", "She's");
          this.AbrevationSentence(ref standardSentence, ref answer, "She is", "She's");
        }
        if (standardSentence.IndexOf("he's") != -1 || answer.IndexOf("he's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "he has", "he's");
          this.AbrevationSentence(ref standardSentence, ref answer, "he is", "he's");
        }
        if (standardSentence.IndexOf("He's") != -1 || answer.IndexOf("He's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "He has", "He's");
          this.AbrevationSentence(ref standardSentence, ref answer, "He is", "He's");
        }
        if (standardSentence.IndexOf("it's") != -1 || answer.IndexOf("it's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "it has", "it's");
          this.AbrevationSentence(ref standardSentence, ref answer, "it is", "it's");
        }
        if (standardSentence.IndexOf("It's") != -1 || answer.IndexOf("It's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "It has", "It's");
          this.AbrevationSentence(ref standardSentence, ref answer, "It is", "It's");
        }

        if (standardSentence.IndexOf("i'd") != -1 || answer.IndexOf("i'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "i would", "i'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "i had", "i'd");
        }
        if (standardSentence.IndexOf("I'd") != -1 || answer.IndexOf("I'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "I would", "I'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "I had", "I'd");
        }
        if (standardSentence.IndexOf("you'd") != -1 || answer.IndexOf("you'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "you would", "you'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "you had", "you'd");
        }
        if (standardSentence.IndexOf("You'd") != -1 || answer.IndexOf("You'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "You would", "You'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "You had", "You'd");
        }

        if (standardSentence.IndexOf("we'd") != -1 || answer.IndexOf("we'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "we would", "we'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "we had", "we'd");
        }
        if (standardSentence.IndexOf("We'd") != -1 || answer.IndexOf("We'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "We would", "We'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "We had", "We'd");
        }
        if (standardSentence.IndexOf("she'd") != -1 || answer.IndexOf("she'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "she would", "she'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "she had", "she'd");
        }
        if (standardSentence.IndexOf("She'd") != -1 || answer.IndexOf("She'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "She would", "She'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "She had", "She'd");
        }

        if (standardSentence.IndexOf("he'd") != -1 || answer.IndexOf("he'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "he would", "he'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "he had", "he'd");
        }
        if (standardSentence.IndexOf("He'd") != -1 || answer.IndexOf("He'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "He would", "He'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "He had", "He'd");
        }
        if (standardSentence.IndexOf("it'd") != -1 || answer.IndexOf("it'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "it would", "it'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "it had", "it'd");
        }
        if (standardSentence.IndexOf("It'd") != -1 || answer.IndexOf("It'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "It would", "It'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "It had", "It'd");
        }

        if (standardSentence.IndexOf("they'd") != -1 || answer.IndexOf("they'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "they would", "they'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "they had", "they'd");
        }
        if (standardSentence.IndexOf("They'd") != -1 || answer.IndexOf("They'd") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "They would", "They'd");
          this.AbrevationSentence(ref standardSentence, ref answer, "They had", "They'd");
        }

        // By this point "is not" and "are not" have already been rewritten if isn't or aren't
        // appeared, so ain't only replaces the long forms left over.
        if (standardSentence.IndexOf("ain't") != -1 || answer.IndexOf("ain't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "is not", "ain't");
          this.AbrevationSentence(ref standardSentence, ref answer, "am not", "ain't");
          this.AbrevationSentence(ref standardSentence, ref answer, "are not", "ain't");
        }
        if (standardSentence.IndexOf("shan't") != -1 || answer.IndexOf("shan't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "shall not", "shan't");
        }
        if (standardSentence.IndexOf("Shan't") != -1 || answer.IndexOf("Shan't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Shall not", "Shan't");
        }
        if (standardSentence.IndexOf("won't") != -1 || answer.IndexOf("won't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "will not", "won't");
        }

        if (standardSentence.IndexOf("Won't") != -1 || answer.IndexOf("Won't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Will not", "Won't");
        }
        if (standardSentence.IndexOf("didn't") != -1 || answer.IndexOf("didn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "did not", "didn't");
        }
        if (standardSentence.IndexOf("Didn't") != -1 || answer.IndexOf("Didn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Did not", "Didn't");
        }
        if (standardSentence.IndexOf("don't") != -1 || answer.IndexOf("don't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "do not", "don't");
        }
        if (standardSentence.IndexOf("Don't") != -1 || answer.IndexOf("Don't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Do not", "Don't");
        }
        if (standardSentence.IndexOf("doesn't") != -1 || answer.IndexOf("doesn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "does not", "doesn't");
        }
        if (standardSentence.IndexOf("Doesn't") != -1 || answer.IndexOf("Doesn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Does not", "Doesn't");
        }

        if (standardSentence.IndexOf("wouldn't") != -1 || answer.IndexOf("wouldn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "would not", "wouldn't");
        }
        if (standardSentence.IndexOf("Wouldn't") != -1 || answer.IndexOf("Wouldn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Would not", "Wouldn't");
        }
        if (standardSentence.IndexOf("hadn't") != -1 || answer.IndexOf("hadn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "had not", "hadn't");
        }
        if (standardSentence.IndexOf("Hadn't") != -1 || answer.IndexOf("Hadn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Had not", "Hadn't");
        }
        if (standardSentence.IndexOf("couldn't") != -1 || answer.IndexOf("couldn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "could not", "couldn't");
        }
        if (standardSentence.IndexOf("Couldn't") != -1 || answer.IndexOf("Couldn't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Could not", "Couldn't");
        }
        if (standardSentence.IndexOf("can't") != -1 || answer.IndexOf("can't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "can not", "can't");
        }
        if (standardSentence.IndexOf("Can't") != -1 || answer.IndexOf("Can't") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "Can not", "Can't");
        }

        if (standardSentence.IndexOf("what's") != -1 || answer.IndexOf("what's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "what is", "what's");
        }
        if (standardSentence.IndexOf("What's") != -1 || answer.IndexOf("What's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "What is", "What's");
        }
        if (standardSentence.IndexOf("that's") != -1 || answer.IndexOf("that's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "that is", "that's");
        }
        if (standardSentence.IndexOf("That's") != -1 || answer.IndexOf("That's") != -1) {
          this.AbrevationSentence(ref standardSentence, ref answer, "That is", "That's");
        }

      }
      catch (Exception ex) {
          throw ex;
      }
    }

    /// <summary>
    /// 在当前路径下的ErrorLog.txt文件中写入异常信息
    /// </summary>
    /// <param name="ex"></param>
    public void writeError(Exception ex) {
        // Appends the time, message and stack trace to ErrorLog.txt beside the executable; it
        // neither reports to the server nor takes TrackError's lock, and a failure to write
        // reaches the caller.
        using (StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ErrorLog.txt"))
        {
            sw.WriteLine(DateTime.Now.ToString());
            sw.WriteLine(ex.Message);
            sw.WriteLine(ex.StackTrace);
        }
    }

    /// <summary>True on a thread while TrackError reports an error to the service.</summary>
    [ThreadStatic]
    private static bool m_TrackingError;

    /// <summary>
    /// 将错误信息写入，并封送给服务器（记录每一个客户端的错误信息，以便进行统计）
    /// </summary>
    /// <param name="ex"></param>
    public void TrackError(Exception ex) {
      // Logs ex locally, then reports it: it fetches the ERROR table's columns, adds one row with
      // a key from GetPremaryKey, the version flags, message, stack, server time and user, and
      // sends the change set through UpdateMultiTable. lock(this) serializes the file append
      // between threads sharing this object.
      lock (this) {
          using (StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ErrorLog.txt"))
          {
              sw.WriteLine(DateTime.Now.ToString());
              sw.WriteLine("UpdateTimes:" + g_UpdateTimes);
              sw.WriteLine("UserFulFlag:" + g_UsefulFlag);
              sw.WriteLine(ex.Message);
              sw.WriteLine(ex.StackTrace);
          }
      }
      // An error met while reporting one is only written to the file above: reporting it would
      // call the service again, without end while the service fails.
      if (m_TrackingError) {
        return;
      }
      // The flag is per thread, so another thread can still report its own error, and the finally
      // clears it even when reporting fails.
      m_TrackingError = true;
      try {
        // The filter "1 =2" is never true, so the reply holds an empty E_ERROR table whose schema
        // is used to build the new row.
        DataTable dt = this.GetDataTable("ERROR", "1 =2");
        if (dt != null) {
          DataRow dr = dt.NewRow();
          int Premarykey = this.GetPremaryKey("ERROR", 1);
          dr["ERROR_ID"] = Premarykey;
          dr["MESSAGE"] ="UpdateTimes:"+ g_UpdateTimes + "UserFulFlag:" + g_UsefulFlag + ex.Message;
          dr["STACKTRACE"] = ex.StackTrace;
          dr["SYSTEM_ID"] = 3;
          dr["ARISETIME"] = GetSystemDateStr();
          dr["OPERATE_PERSON_CODE"] = userCode;
          dr["OPERATE_PERSON_NAME"] = USER_INFO_ID;

          dt.Rows.Add(dr);

          // ClearParam sends UpdateMultiTable an empty doc, since the data travels as the DataSet
          // whose GetChanges holds only the added row; any parameters a caller had put in doc are
          // gone after TrackError returns.
          ClearParam();
          this.RequestServiceInt("UpdateMultiTable", dt.DataSet.GetChanges(), doc);
          // The disk-space notice, asking the user to keep at least 20 MB free, appears only when
          // reporting got this far.
          if (ex.Message.IndexOf("磁盘空间不足") != -1) {
            MessageBox.Show("请检查您的磁盘空间，至少保证其有一定的20M以上的可用空间？");
          }

        }
      }
      catch (Exception ex1) {
        // Any failure while reporting, including a failed server-time lookup, goes to the separate
        // ErrorLog1.txt and never back through TrackError.
        string strError = ex1.ToString();
          using (StreamWriter sw = System.IO.File.AppendText(Application.StartupPath + "\\ErrorLog1.txt"))
          {
              sw.WriteLine(DateTime.Now.ToString());
              sw.WriteLine("UpdateTimes:" + g_UpdateTimes);
              sw.WriteLine("UserFulFlag:" + g_UsefulFlag);
              sw.WriteLine(ex1.Message);
              sw.WriteLine(ex1.StackTrace);
          }


      }
      finally {
        m_TrackingError = false;
      }
    }
    /// <summary>
    /// 删除过时的语音文件
    /// </summary>
    public void DeleteAudoFile() {
      // Deletes the Cushion folder under the executable's directory with all its contents; errors
      // such as a file in use are caught and dropped without logging.
      try {
        string strFilePath = Application.StartupPath + "\\Cushion";
        if (Directory.Exists(strFilePath)) {
          DirectoryInfo cushionDirectory = new DirectoryInfo(strFilePath);
          cushionDirectory.Delete(true);
        }
      }
      catch (Exception ex) {
        string strError = ex.ToString();
      }
    }
    //获得MD5加密后的字符串值
    public string Md5(string str) {
      // Returns the MD5 of the UTF-8 bytes as 32 uppercase hexadecimal digits, with the dashes of
      // BitConverter.ToString removed; on failure TrackError is called and an empty string is
      // returned.
      string ret = "";
      try {
        byte[] arrBytes = Encoding.UTF8.GetBytes(str);
        //获得MD5加密码算法
        MD5 md5 = new MD5CryptoServiceProvider();
        //创建MD5值
        byte[] arrReBytes = md5.ComputeHash(arrBytes);

        ret = BitConverter.ToString(arrReBytes);
        ret = ret.Replace("-", "");
      }
      catch (Exception ex) {
        TrackError(ex);
      }
      return ret;
    }

    //验证客户端返回，true 合法  false 不合法
    public bool VerifyResponse(string retXml, out string strData) {
      // Expects the payload followed by a 50-character trailer whose first 47 characters are the
      // payload's MD5 in BitConverter form (16 uppercase hex pairs joined by dashes, unlike Md5)
      // and whose last 3 are not checked. For a 150-character reply, strData is characters 0-99
      // and the hash is characters 100-146; a reply shorter than 50 characters throws
      // ArgumentOutOfRangeException.
      string MD5Str = retXml.Substring(retXml.Length - 50, 47);
      strData = retXml.Substring(0, retXml.Length - 50);
      byte[] arrBytes = Encoding.UTF8.GetBytes(strData);
      //获得MD5加密码算法
      MD5 md5 = new MD5CryptoServiceProvider();
      //创建MD5值
      byte[] arrReBytes = md5.ComputeHash(arrBytes);

      string ret = BitConverter.ToString(arrReBytes);

      // The comparison is ordinal and case-sensitive, so the sender's hash must be uppercase and
      // dashed.
      if (ret == MD5Str) {
        return true;
      }
      else {
        return false;
      }
    }

    #region 加载IE
    /// <summary>
    /// Opens ZalleVex.chm from the executable's directory in hh.exe, the Windows HTML Help viewer;
    /// a failure to start it goes to TrackError.
    /// </summary>
    public void LoadIE() {
      try {
        Process OpenHelp = new Process();
        OpenHelp.StartInfo.FileName = "hh.exe";
        OpenHelp.StartInfo.Arguments = Path.Combine(Application.StartupPath, "ZalleVex.chm");
        OpenHelp.Start();
      }
      catch (Exception ex) {
        TrackError(ex);
      }
    }
    /// <summary>
    /// Starts iexplore.exe with url as its command-line argument; a failure to start it goes to
    /// TrackError.
    /// </summary>
    public void OpenIEWindow(string url) {
      try {
        Process IE = new Process();
        IE.StartInfo.FileName = "iexplore.exe";
        IE.StartInfo.Arguments = url;
        IE.Start();
      }
      catch (Exception ex) {
        TrackError(ex);
      }
    }
    #endregion

    #region 将难度改为与显示相似的值
    /// <summary>
    /// Maps difficulty codes 3 to 14 onto the labels for levels one to twelve, so 5 becomes "第三级",
    /// level three; every other value, including 2, null or an empty string, becomes "第十三级", level
    /// thirteen.
    /// </summary>
    public string GetChangedDegree(object degree) {
      string strChangedDegree = "";
      try {
        switch (System.Convert.ToString(degree)) {
          case "3":
            strChangedDegree = "第一级";
            break;

          case "4":
            strChangedDegree = "第二级";
            break;

          case "5":
            strChangedDegree = "第三级";
            break;

          case "6":
            strChangedDegree = "第四级";
            break;

          case "7":
            strChangedDegree = "第五级";
            break;

          case "8":
            strChangedDegree = "第六级";
            break;

          case "9":
            strChangedDegree = "第七级";
            break;

          case "10":
            strChangedDegree = "第八级";
            break;

          case "11":
            strChangedDegree = "第九级";
            break;

          case "12":
            strChangedDegree = "第十级";
            break;

          case "13":
            strChangedDegree = "第十一级";
            break;

          case "14":
            strChangedDegree = "第十二级";
            break;

          default:
            strChangedDegree = "第十三级";
            break;
        }
      }
      catch (Exception ex) {
        TrackError(ex);
      }
        return strChangedDegree;
    }
    #endregion

    #region 设置语句对应的唯一没用过的编号
    /// <summary>
    /// Gives each sentence_ID one GUID string for the life of this object: a GUID is generated on
    /// every call but stored only the first time, so later calls return the first one. A null
    /// sentence_ID makes the Hashtable throw, which goes to TrackError and returns null.
    /// </summary>
    public string SetSentenceNumber(string sentence_ID) {
      try {
        string strNumber = GetUniqueString();

        if (!m_htSentenceNumber.Contains(sentence_ID)) {
          m_htSentenceNumber[sentence_ID] = strNumber;
        }
        return m_htSentenceNumber[sentence_ID].ToString();

      }
      catch (Exception ex) {
        TrackError(ex);
      }
      return null;
    }

    /// <summary>
    /// 维护一份语句编号表
    /// </summary>
    public void WriteDownSentenceList() {
      // Appends every stored id and number as "id     :     number" to SentenceList.txt; the file
      // is never truncated, so each call adds all entries again.
      try {
        IDictionaryEnumerator sentenceNumber = m_htSentenceNumber.GetEnumerator();

        using (StreamWriter sw_Sentence = System.IO.File.AppendText(Application.StartupPath + "\\SentenceList.txt"))
        {
            while (sentenceNumber.MoveNext())
            {
                sw_Sentence.WriteLine(String.Format("{0}     :     {1}", sentenceNumber.Key.ToString(), sentenceNumber.Value.ToString()));
            }
        }
      }
      catch (Exception ex) {
        TrackError(ex);
      }
    }
    #endregion

    #region 获得语句对应的标识符
    /// <summary>
    /// Returns the stored number for sentence_ID, or else a fresh GUID that is not stored, so two
    /// lookups of an unknown id give different values.
    /// </summary>
    public string GetSentenceNumber(string sentence_ID) {
      try {
        if (m_htSentenceNumber.Contains(sentence_ID)) {
          return m_htSentenceNumber[sentence_ID].ToString();
        }
      }
      catch (Exception ex) {
        TrackError(ex);
      }

      return GetUniqueString();

    }
    #endregion

    #region 获得唯一的string类型的标志
    public string GetUniqueString() {
      try {
        // The GUID is returned in its default 36-character form of five hyphen-separated
        // hexadecimal groups.
        return Guid.NewGuid().ToString();
      }
      catch (Exception ex) {
        TrackError(ex);
      }
      return null;
    }
    #endregion

    #region 发送消息给MM
    /// <summary>
    /// Fills the shared doc with USER_INFO_ID, USER_CODE and MESSAGE and hands it to
    /// ThreadRequestService.StartRequestWorkFlow under the service name SendMessageToServer;
    /// failures go to TrackError.
    /// </summary>
    public void SendMessage(string message, string T_USER_ID, string user_Code) {
      try {
        ThreadRequestService threadRS = new ThreadRequestService(this);
        ClearParam();
        SetParam("USER_INFO_ID", T_USER_ID);
        SetParam("USER_CODE", user_Code);
        SetParam("MESSAGE", message);
        threadRS.StartRequestWorkFlow("SendMessageToServer", null, doc);
      }
      catch (Exception ex) {
        TrackError(ex);
      }


    }
    #endregion
  }
}
