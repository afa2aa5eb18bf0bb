/*
 * Sends service calls to a gateway page on a background thread and hands the responses back
 * through events or a shared document. Each Start method serializes the input DataSet and
 * parameter XmlDocument to strings on the caller's thread. It then BeginInvokes one of four
 * request methods, which differ only in the operation name they post. The request methods retry on
 * listed network errors and replace the ref string with the response, or with null. Completion
 * callbacks decode the response: EndTask raises StatusChanged with a DataSet, EndWorkFlowEvent
 * raises StatusChangedRet with Base64-decoded text, and EndWorkFlowDocEvent merges the returned
 * XML into Common's g_MessageDoc.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;
using System.Windows.Forms;

namespace ZalleVex
{
    class ThreadRequestService
    {
        /// <summary>
        /// strDsChange goes in as the serialized input DataSet and comes back, through ref, as the
        /// raw gateway response read by EndInvoke, or null when the request failed.
        /// </summary>
        private delegate void DelegateRequestService(string method, ref string dsChange, string nodeDoc);
        /// <summary>
        /// Raised by EndTask with the DataSet parsed from the response, or with null when the
        /// request failed.
        /// </summary>
        public delegate void StatusEventHandler(DataSet ds, object sender);
        public event StatusEventHandler StatusChanged;
        /// <summary>
        /// Raised by EndWorkFlowEvent with the response text after Base64 decoding.
        /// </summary>
        public delegate void StatusEventHandlerRet(string ret, object sender);
        public event StatusEventHandlerRet StatusChangedRet;
        public delegate void StatusEventHandlerdoc(string strDoc, object sender);
        public AlertRecharge m_AlertRecharge = null;
        private Common m_Common = null;
        public ThreadRequestService(Common common)
        {
            this.m_Common = common;
        }
        //事件处理
        private void FireStatusChangedEvent(DataSet ds)
        {
            // When the last subscriber's target is a Control, Invoke runs all handlers on that
            // control's thread and blocks this pool thread until they return. Otherwise the
            // handlers run here.
            try
            {
                if (StatusChanged != null)
                {
                    if (StatusChanged.Target is Control)
                    {
                        Control target = StatusChanged.Target as Control;
                        target.Invoke(this.StatusChanged, ds, this);
                    }
                    else
                    {
                        StatusChanged(ds, this);
                    }
                }
            }
            catch (Exception ex)
            {
                string e = ex.ToString();
            }
        }
        //事件处理
        private void FireStatusChangedEvent(string oRet)
        {
            string strRet;
            try
            {
                if (StatusChangedRet != null)
                {
                    // Decoding happens only when someone subscribes. If decoding throws, the
                    // exception is tracked below and no handler runs.
                    strRet = m_Common.FromBase64ToString(oRet);
                    if (StatusChangedRet.Target is Control)
                    {
                        Control target = StatusChangedRet.Target as Control;
                        target.Invoke(this.StatusChangedRet, strRet, this);
                    }
                    else
                    {
                        StatusChangedRet(strRet, this);
                    }
                }
            }
            catch (Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }
       
        /// <summary>
        /// No callback is given, so the response is produced on the pool thread but reaches no
        /// event or document.
        /// </summary>
        public void StartRequestServiceInt(string method, DataSet dsChange, XmlNode nodeDoc)
        {
            string strDsChange = m_Common.FromDataSetToString(dsChange);
            // nodeDoc must be an XmlDocument or null; any other XmlNode makes this cast throw on
            // the caller's thread.
            string strNodeDoc = m_Common.FromXmlDocumentToString((XmlDocument)nodeDoc);
            DelegateRequestService task = new DelegateRequestService(RequestServiceInt);
            // Both strings are built before BeginInvoke. Later changes to dsChange or nodeDoc,
            // such as the next request reloading m_Common.doc, therefore do not affect this call.
            task.BeginInvoke(method, ref strDsChange, strNodeDoc, null, task);
        }
        /// <summary>
        /// Posts the RequestWorkFlow operation; as with StartRequestServiceInt, the result is not
        /// collected.
        /// </summary>
        public void StartRequestWorkFlow(string method, DataSet dsChange, XmlNode nodeDoc)
        {
            string strDsChange = m_Common.FromDataSetToString(dsChange);
            string strNodeDoc = m_Common.FromXmlDocumentToString((XmlDocument)nodeDoc);
            DelegateRequestService task = new DelegateRequestService(RequestWorkFlow);
            task.BeginInvoke(method, ref strDsChange, strNodeDoc, null, task);
        }
        /// <summary>
        /// Runs RequestWorkFlow and delivers its response, Base64-decoded, through StatusChangedRet
        /// via EndWorkFlowEvent.
        /// </summary>
        public void StartRequestWorkFlowEvent(string method, DataSet dsChange, XmlNode nodeDoc)
        {
            string strDsChange = m_Common.FromDataSetToString(dsChange);
            string strNodeDoc = m_Common.FromXmlDocumentToString((XmlDocument)nodeDoc);
            DelegateRequestService task = new DelegateRequestService(RequestWorkFlow);
            task.BeginInvoke(method, ref strDsChange, strNodeDoc, new AsyncCallback(EndWorkFlowEvent), task);
        }
        /// <summary>
        /// Differs from StartRequestWorkFlowEvent only in posting RequestWorkFlowObj; completion
        /// goes through the same EndWorkFlowEvent.
        /// </summary>
        public void StartRequestWorkFlowObjEvent(string method, DataSet dsChange, XmlNode nodeDoc)
        {
            string strDsChange = m_Common.FromDataSetToString(dsChange);
            string strNodeDoc = m_Common.FromXmlDocumentToString((XmlDocument)nodeDoc);
            DelegateRequestService task = new DelegateRequestService(RequestWorkFlowObj);
            task.BeginInvoke(method, ref strDsChange, strNodeDoc, new AsyncCallback(EndWorkFlowEvent), task);
        }
        /// <summary>
        /// Posts RequestWorkFlowObj but raises no event; the returned document is merged into
        /// Common's g_MessageDoc instead.
        /// </summary>
        public void StartRequestWorkFlowDocEvent(string method, DataSet dsChange, XmlNode nodeDoc)
        {
            string strDsChange = m_Common.FromDataSetToString(dsChange);
            string strNodeDoc = m_Common.FromXmlDocumentToString((XmlDocument)nodeDoc);
            DelegateRequestService task = new DelegateRequestService(RequestWorkFlowObj);
            task.BeginInvoke(method, ref strDsChange, strNodeDoc, new AsyncCallback(EndWorkFlowDocEvent), task);
        }
        /// <summary>
        /// The only path to StatusChanged: EndTask parses RequestService's response into a DataSet.
        /// </summary>
        public void StartRequestServiceEvent(string method, DataSet dsChange, XmlNode nodeDoc)
        {
            string strDsChange = m_Common.FromDataSetToString(dsChange);
            string strNodeDoc = m_Common.FromXmlDocumentToString((XmlDocument)nodeDoc);
            DelegateRequestService task = new DelegateRequestService(RequestService);
            task.BeginInvoke(method, ref strDsChange, strNodeDoc, new AsyncCallback(EndTask), task);
        }
        private void EndWorkFlowDocEvent(IAsyncResult ar)
        {
            try
            {
                string result = "";
                DelegateRequestService resultTask = (DelegateRequestService)ar.AsyncState;
                // EndInvoke copies the ref argument's final value, the response or null, into
                // result.
                resultTask.EndInvoke(ref result, ar);
                // The response is Base64 text whose decoded form is parsed as XML. When doc is
                // null, g_MessageDoc is left untouched.
                string strRet = m_Common.FromBase64ToString(result);
                XmlDocument doc = m_Common.FromStringToXmlDocument(strRet);
                // Two completions at once can't both find no document and both set theirs.
                lock (m_Common)
                if (doc!=null)
                {
                    // The first document received becomes g_MessageDoc itself, and later documents
                    // are appended to it.
                    if (m_Common.g_MessageDoc==null)
	                {
                        m_Common.g_MessageDoc = doc;
	                }else
                    {
                        lock (m_Common.g_MessageDoc)
                        {
                            // Each top-level child of the new root is deep-imported, because nodes
                            // owned by another XmlDocument cannot be appended directly. For
                            // example, a response root with two children adds two nodes under
                            // g_MessageDoc's existing root, whose name stays unchanged.
                            for (int i = 0; i < doc.DocumentElement.ChildNodes.Count; i++)
                            {
                                XmlNode node = m_Common.g_MessageDoc.ImportNode(doc.DocumentElement.ChildNodes[i], true);
                                m_Common.g_MessageDoc.DocumentElement.AppendChild(node);
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }
        private void EndWorkFlowEvent(IAsyncResult ar)
        {
            try
            {
                string result = "";
                DelegateRequestService resultTask = (DelegateRequestService)ar.AsyncState;
                resultTask.EndInvoke(ref result, ar);
                // Serializes event delivery when several completions on this instance arrive
                // together.
                lock (this)
                {
                    FireStatusChangedEvent(result);
                }
            }
            catch (Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }
        private void EndTask(IAsyncResult ar)
        {
            try
            {
                DataSet ds = new DataSet();
                string result = "";
                DelegateRequestService resultTask = (DelegateRequestService)ar.AsyncState;
                resultTask.EndInvoke(ref result, ar);
                // A null result means the request failed, and subscribers then receive a null
                // DataSet.
                if (result != null)
                {
                    // If parsing throws, the exception is tracked below and no event is raised.
                    ds = m_Common.FromStringToDataSet(result);
                }
                else
                {
                    ds = null;
                }
                lock (this)
                {
                    FireStatusChangedEvent(ds);
                }
            }
            catch (Exception ex)
            {
                m_Common.TrackError(ex);
            }
        }
        /// <summary>
        /// Builds a Select request in a fresh Param document; a null filter or code is left out
        /// rather than sent as an empty parameter.
        /// </summary>
        public void GetDataTableEvent(string tableName, string code, string filter)
        {
            // LoadXml replaces the whole shared document, dropping any parameters an earlier
            // request left in it.
            m_Common.doc.LoadXml("<?xml version=\"1.0\"?><Param></Param>");
            m_Common.SetParam("TableName", tableName);
            if (filter != null)
            { m_Common.SetParam("filter", filter); }
            if (code != null)
            {
                m_Common.SetParam("Code", code);
            }
            StartRequestServiceEvent("Select", null, m_Common.doc);
        }
     
        /// <summary>
        /// Posts the RequestWorkFlowObj operation; strDsChange is both the serialized input and, on
        /// return, the response or null.
        /// </summary>
        private void RequestWorkFlowObj(string method, ref string strDsChange, string strNodeDoc)
        {
            bool loop = true;
            int tries = 0;
            // The Hashtable pairs the posted field names with the caller's method, the serialized
            // DataSet and the parameter document.
            WebSvcCaller WSCaller = new WebSvcCaller(m_Common);
            Hashtable ht = new Hashtable();
            ht["serviceCode"] = method;
            ht["strdsInput"] = strDsChange;
            ht["docXml"] = strNodeDoc;
            // Retries, 10 times at most and 0.3 s apart, while the exception text matches one of
            // the three listed network messages; any other error is logged and the loop ends.
            while (loop)
            {
                try
                {
                    strDsChange = WSCaller.QuerySafeWebPageService(m_Common.g_Url + "Register/Update30/PageServiceGate35.aspx", "RequestWorkFlowObj", ht);
                    // Only reached on success; on a failure strDsChange is set to null, so that
                    // the caller does not take the input DataSet string for the result.
                    loop = false;
                }
                catch (Exception eX)
                {
                    string strE = eX.ToString();
                    if (++tries < 10 && (strE.IndexOf("无法解析此远程名称") != -1 || strE.IndexOf("远程服务器") != -1 || strE.IndexOf("关闭") != -1))
                    {
                        loop = true;
                        System.Threading.Thread.Sleep(300);
                    }
                    else
                    {
                        // Reached on an unlisted error, or on the tenth consecutive listed error,
                        // when ++tries yields 10 and the retry test fails.
                        loop = false;
                        strDsChange = null;
                        m_Common.TrackError(eX);
                    }
                }
            }
        }
        /// <summary>
        /// Same loop as RequestWorkFlowObj but posting RequestWorkFlow. Success replaces
        /// strDsChange with the response; running out of tries, or any other error, sets it to
        /// null.
        /// </summary>
        private void RequestWorkFlow(string method, ref string strDsChange, string strNodeDoc)
        {
            bool loop = true;
            int tries = 0;
            WebSvcCaller WSCaller = new WebSvcCaller(m_Common);
            Hashtable ht = new Hashtable();
            ht["serviceCode"] = method;
            ht["strdsInput"] = strDsChange;
            ht["docXml"] = strNodeDoc;
            while (loop)
            {
                try
                {
                    strDsChange = WSCaller.QuerySafeWebPageService(m_Common.g_Url + "Register/Update30/PageServiceGate35.aspx", "RequestWorkFlow", ht);
                    loop = false;
                }
                catch (Exception eX)
                {
                    string strE = eX.ToString();
                    // An exception whose text contains none of the listed messages ends the loop
                    // on its first occurrence.
                    if (++tries < 10 && (strE.IndexOf("无法解析此远程名称") != -1 || strE.IndexOf("远程服务器") != -1 || strE.IndexOf("关闭") != -1))
                    {
                        loop = true;
                        System.Threading.Thread.Sleep(300);
                    }
                    else
                    {
                        loop = false;
                        strDsChange = null;
                        m_Common.TrackError(eX);
                    }
                }
            }
        }
        /// <summary>
        /// Same loop, posting RequestService. StartRequestServiceEvent starts it, and EndTask
        /// parses its result.
        /// </summary>
        private void RequestService(string method, ref string strDsChange, string strNodeDoc)
        {
            bool loop = true;
            int tries = 0;
            WebSvcCaller WSCaller = new WebSvcCaller(m_Common);
            Hashtable ht = new Hashtable();
            ht["serviceCode"] = method;
            ht["strdsInput"] = strDsChange;
            ht["docXml"] = strNodeDoc;
            while (loop)
            {
                try
                {
                    strDsChange = WSCaller.QuerySafeWebPageService(m_Common.g_Url + "Register/Update30/PageServiceGate35.aspx", "RequestService", ht);
                    loop = false;
                }
                catch (Exception eX)
                {
                    string strE = eX.ToString();
                    if (++tries < 10 && (strE.IndexOf("无法解析此远程名称") != -1 || strE.IndexOf("远程服务器") != -1 || strE.IndexOf("关闭") != -1))
                    {
                        loop = true;
                        System.Threading.Thread.Sleep(300);
                    }
                    else
                    {
                        loop = false;
                        strDsChange = null;
                        m_Common.TrackError(eX);
                    }
                }
            }
        }
        /// <summary>
        /// Same loop, posting RequestServiceInt; it is started only by StartRequestServiceInt,
        /// whose result is not collected.
        /// </summary>
        private void RequestServiceInt(string method, ref string strDsChange, string strNodeDoc)
        {
            bool loop = true;
            int tries = 0;
            // Each call creates its own WebSvcCaller, so concurrent requests do not share one
            // caller object.
            WebSvcCaller WSCaller = new WebSvcCaller(m_Common);
            Hashtable ht = new Hashtable();
            ht["serviceCode"] = method;
            ht["strdsInput"] = strDsChange;
            ht["docXml"] = strNodeDoc;
            while (loop)
            {
                try
                {
                    strDsChange = WSCaller.QuerySafeWebPageService(m_Common.g_Url + "Register/Update30/PageServiceGate35.aspx", "RequestServiceInt", ht);
                    loop = false;
                }
                catch (Exception eX)
                {
                    string strE = eX.ToString();
                    if (++tries < 10 && (strE.IndexOf("无法解析此远程名称") != -1 || strE.IndexOf("远程服务器") != -1 || strE.IndexOf("关闭") != -1))
                    {
                        loop = true;
                        // Each retry sleeps 0.3 s, so ten failed attempts spend nine sleeps, about
                        // 2.7 s, waiting.
                        System.Threading.Thread.Sleep(300);
                    }
                    else
                    {
                        loop = false;
                        strDsChange = null;
                        m_Common.TrackError(eX);
                    }
                }
            }
        }
    }
}
