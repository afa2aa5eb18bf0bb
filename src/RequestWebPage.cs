/*
 * Sends HTTP requests built from a URL, an optional proxy and network credentials, and returns the
 * response bodies as text. PostToURL and GetFromURL both build their request through
 * CreateWebRequest, which starts from Common's proxy-aware factory. PostToURL writes a
 * form-encoded body with WriteToURL before RetrieveFromURL reads the response. The three
 * string-returning methods pass any exception to TrackError and return null instead of throwing.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Net;


namespace ZalleVex
{
    class RequestWebPage
    {
        private Common m_common = null;
        public RequestWebPage(Common common)
        {
            this.m_common = common;
        }
        /// <summary>
        /// Any failure gives null after TrackError, including an HTTP error status, which makes
        /// GetResponse throw a WebException. The body is decoded as gb2312 whatever charset the
        /// response declares.
        /// </summary>
        public string RetrieveFromURL(WebRequest request)
        {
            try
            {
                Encoding enc = Encoding.GetEncoding("gb2312");
                // Closed, so that the connection goes back to the pool (Mono keeps it otherwise).
                using (WebResponse response = request.GetResponse())
                using (StreamReader sr = new StreamReader(response.GetResponseStream(), enc))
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
                // The account goes with the request, and a proxy given here replaces the configured one.
                NetworkCredential nc = new NetworkCredential(strAccount, strPwd, strDomain);
                WebRequest wr = m_common.CreateWebRequestWithProxy(strURL);
                wr.Credentials = nc;
                if (!string.IsNullOrEmpty(strProxy))
                    wr.Proxy = new WebProxy(strProxy);
                return wr;
            }
            catch (Exception e)
            {
                m_common.TrackError(e);
                // On a null return, the caller's next use of the request throws. The caller's own
                // catch tracks that, so PostToURL and GetFromURL return null too.
                return null;
            }
        }
        public void WriteToURL(WebRequest request, string data)
        {
            bool loop =true;
            int tries = 0;
            byte[] bytes = null;
            // Encoding.ASCII turns every non-ASCII character into '?', so data should already be
            // URL-encoded. ContentLength has to be set before GetRequestStream opens the body
            // stream.
            bytes = Encoding.ASCII.GetBytes(data);
            request.ContentLength = bytes.Length;
            while (loop)
            {
                try
                {
                    // Locking this instance keeps threads that share one RequestWebPage from
                    // writing request bodies at the same moment.
                    lock(this)
                    {
                      using (Stream stream = request.GetRequestStream())
                      {
                        stream.Write(bytes, 0, bytes.Length);
                      }
                      loop = false;
                    }
                }
                catch (Exception e)
                {
                    string errorMsg = e.ToString();
                    // Timeouts, in either the localized or English message, are tried again, 10
                    // times at most, 0.3 s apart; other errors are logged and the body is left unsent.
                    if (++tries < 10 && (errorMsg.IndexOf("超时")!=-1 || errorMsg.IndexOf("timed out")!=-1))
                    {
                        System.Threading.Thread.Sleep(300);
                        continue ;
                    }
                    // Reached on an error that is not a timeout, or on the tenth failed attempt,
                    // when ++tries yields 10 and the retry test fails.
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
                // A null body still needs ContentLength 0 so the POST goes out empty. If
                // WriteToURL gives up, the response is still read and its outcome returned.
                if (strData != null)
                    WriteToURL(wr, strData);
                else
                {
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
