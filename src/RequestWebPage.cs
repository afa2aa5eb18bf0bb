using System;
using System.Text;
using System.IO;
using System.Data;
using System.Net;


namespace ZalleVex
{
    /// <summary>
    /// Plain GET and POST helpers; failures are logged and returned as null rather than thrown.
    /// </summary>
    class RequestWebPage
    {
        private Common m_common = null;
        public RequestWebPage(Common common)
        {
            this.m_common = common;
        }
        public string RetrieveFromURL(WebRequest request)
        {
            try
            {
                // Response bodies are decoded as gb2312 whatever charset the server declares.
                Encoding enc = Encoding.GetEncoding("gb2312");
                WebResponse response = request.GetResponse();
                Stream stream = response.GetResponseStream();
                // Closed, so that the connection goes back to the pool (Mono keeps it otherwise).
                using (StreamReader sr = new StreamReader(stream, enc))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                m_common.TrackError(e);
                return null;
            }

        }
        private WebRequest CreateWebRequest(string strURL, string strProxy, string strAccount, string strPwd, string strDomain)
        {
            try
            {
                // The credential object is built but never attached to the request, and strProxy
                // is not passed on.
                NetworkCredential nc = new NetworkCredential(strAccount, strPwd, strDomain);
                WebRequest wr = m_common.CreateWebRequestWithProxy(strURL);
                return wr;
            }
            catch (Exception e)
            {
                m_common.TrackError(e);
                return null;
            }
        }
        public void WriteToURL(WebRequest request, string data)
        {
            bool loop =true;
            byte[] bytes = null;
            // ASCII encoding turns non-ASCII characters into '?', so data should already be
            // URL-encoded.
            bytes = Encoding.ASCII.GetBytes(data);
            request.ContentLength = bytes.Length;
            while (loop)
            {
                try
                {
                    lock(this)
                    {
                      Stream stream = request.GetRequestStream();
                      stream.Write(bytes, 0, bytes.Length);
                      stream.Close();
                      loop = false;
                    }
                }
                catch (Exception e)
                {
                    string errorMsg = e.ToString();
                    // Timeouts, in either the localized or English message, are retried with no
                    // limit or delay; other errors are logged and the body is left unsent.
                    if (errorMsg.IndexOf("超时")!=-1 || errorMsg.IndexOf("timed out")!=-1)
                    {
                        continue ;
                    }
                    m_common.TrackError(e);
                     loop = false;
                }
            }
        }
       
        public string PostToURL(string strURL, string strProxy, string strAccount, string strPwd, string strDomain, string strData)
        {
            try
            {
                WebRequest wr = CreateWebRequest(strURL, strProxy, strAccount, strPwd, strDomain);
                wr.Method = "POST";
                wr.ContentType = "application/x-www-form-urlencoded";
                if (strData != null)
                    WriteToURL(wr, strData);
                else
                {
                    // An explicit zero length is set so a bodiless POST still sends a
                    // Content-Length header.
                    wr.ContentLength = 0;
                }
                return RetrieveFromURL(wr);
            }
            catch (Exception e)
            {
                m_common.TrackError(e);
                return null;
            }

        }
        public string GetFromURL(string strURL, string strProxy, string strAccount, string strPwd, string strDomain)
        {
            try
            {
                WebRequest wr = CreateWebRequest(strURL, strProxy, strAccount, strPwd, strDomain);
                return RetrieveFromURL(wr);
            }
            catch (Exception e)
            {
                m_common.TrackError(e);
                return null;
            }
        }
    }
}
