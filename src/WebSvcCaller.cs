/*
 * Sends parameter sets to a web service over HTTP and retries until the reply passes a check.
 * QuerySafeWebPageService turns the parameters into an XML Param document and appends an MD5
 * digest and two random characters. It POSTs that to the URL with the method name and a per-call
 * GUID, checks the reply with m_Common.VerifyResponse, then calls the same URL with
 * ClearCushion=true and returns only when that call answers "end". Each failure starts a fresh
 * request, up to ten in all. The other members build SOAP envelopes, form-encoded text and request
 * settings.
 */
using System;
using System.Collections;
using System.Xml;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Net;
using System.Windows.Forms;
using System.Web;


namespace ZalleVex
{
    class WebSvcCaller
    {
        Hashtable _xmlNamespaces = new Hashtable( ) ;
        Common m_Common = null ;
        public WebSvcCaller(Common common)
        {
            m_Common = common ;
        }
        public string QuerySafeWebPageService(string URL, String MethodName, Hashtable Pars)
        {
            string ResultStr = "";
            string SendGuid = "";
            HttpWebRequest request = null;
            byte[] data=null;
            try
            {
                // One GUID per call, reused in the uniqueID of every retry, so all rounds of this
                // call carry the same value.
                SendGuid = System.Guid.NewGuid().ToString();
                XmlDocument xmlDocPars = new XmlDocument();
                xmlDocPars.LoadXml("<?xml version=\"1.0\"?>" + "<Param></Param>");
                // Each key becomes a child element named after it, holding Pars[key].ToString(); a
                // key that is not a valid XML name, or a null value, throws into the catch below.
                // The order follows Hashtable enumeration, not insertion.
                foreach (String key in Pars.Keys)
                {
                    XmlElement element = xmlDocPars.CreateElement(key);
                    element.InnerText = Pars[key].ToString();
                    xmlDocPars.DocumentElement.AppendChild(element);
                }
                data = System.Text.Encoding.UTF8.GetBytes(xmlDocPars.OuterXml);
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                // The digest covers the UTF-8 bytes of OuterXml, declaration included.
                byte[] retVal = md5.ComputeHash(data);
                // BitConverter prints the 16-byte digest as 47 characters of hyphen-separated hex,
                // so the sent text is strPars followed by a 50-character tail: 47 digest
                // characters, a hyphen and two uppercase hex characters from a new GUID.
                string strPars = m_Common.FromXmlDocumentToString(xmlDocPars);
                // 原字符串 + md5 + 随机2位
                string strTotal = strPars + BitConverter.ToString(retVal) + "-" + System.Guid.NewGuid().ToString().Substring(0, 2).ToUpper();
                data = System.Text.Encoding.UTF8.GetBytes(strTotal);
                URL = String.Format(URL + "?ServiceMethod={0}&uniqueID={1}", MethodName, SendGuid);
            }
            catch (Exception ex)
            {
                System.Threading.Thread.Sleep(300);
                m_Common.writeError(ex);           
            }
            // 发送状态: 1 发送请求 2 接收响应 3 完成
            int iSendStatus = 1;
            // 请求次数计数
          int nErrorCount = 0;

            // Status reaches 3 only just before the cleanup call, and every failure sets it back
            // to 1, so the loop ends by return or by an exception. The count is checked before the
            // increment, so at most ten rounds run and the eleventh entry throws.
            while (iSendStatus < 3)            
            {
                 // 请求次数保护
                if (nErrorCount >= 10)
                {
                    throw new Exception("请求次数已经大于10次,仍未得到所需结果");
                }
                // This counts rounds of the outer loop, a timed-out write among them.
                nErrorCount++;
                // A fresh HttpWebRequest is made each round because a request object cannot be
                // sent twice; the 20 s timeout covers both GetRequestStream and GetResponse.
                request = m_Common.CreateWebRequestWithProxy(URL);
                request.Method = "POST";
                request.ContentType = "text/xml; charset=utf-8";
            
              request.Timeout = 20000;
                   // 超时设置成20秒                
                request.ContentLength = data.Length;
                bool boolRetry = true;
                // This loop runs once per round. Success moves to status 2, a timeout breaks out,
                // and any other error clears boolRetry; in the last two cases status stays 1, the
                // receive loop is skipped and the outer loop opens a new round.
                while (boolRetry && iSendStatus == 1)
                {
                    try
                    {
                        Stream stream = request.GetRequestStream();
                        stream.Write(data, 0, data.Length);
                        stream.Close();
                        stream = null;
                        boolRetry = false;
                        iSendStatus = 2;
                    }
                    catch (Exception exp)
                    {
                        System.Threading.Thread.Sleep(300);
                        m_Common.writeError(exp);
                        string strErr = exp.ToString();
                        // The message is matched in Chinese and in English so the timeout check
                        // works with either localized exception text. A timed-out request gives the
                        // same error again, so the next round sends a new one.
                        if (strErr.IndexOf("超时") != -1
                           || strErr.IndexOf("timed out") != -1)
                        {
                            break;
                        }
                        m_Common.TrackError(exp);
                        boolRetry = false;
                    }
                }

                bool boolRetry1 = true;
                while (boolRetry1 && iSendStatus == 2)
                {
                    try
                    {
                        // 接收(访问)
                        WebResponse response = request.GetResponse();
                        StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                        string returnV = sr.ReadToEnd();
                        // Closed at once, so that no path below leaves the connection taken.
                        sr.Close();
                        // A body of exactly "Request failed" returns to status 1, and the outer
                        // loop counts the resend as another round.
                        if (returnV == "Request failed")
                        {
                            iSendStatus = 1;
                            boolRetry = true;
                            break;
                        }
                        // 检验盐值
                        ResultStr = "";
                        // VerifyResponse checks the raw reply and, on success, yields the payload
                        // in ResultStr; a failed check restarts the send just like a failed
                        // request.
                        if (!m_Common.VerifyResponse(returnV, out ResultStr))
                        {
                            // 应该出现了问题 重新处理数据
                            iSendStatus = 1;
                            boolRetry = true;                            
                            break;
                        }
                        boolRetry1 = false;



                        // 清理缓存
                        iSendStatus = 3;
                        // The cleanup call is a default GET to the same URL plus
                        // ClearCushion=true. Only a body of exactly "end" lets the checked
                        // ResultStr be returned; anything else resends the POST even though a
                        // result already passed the check.
                        string strUrls = URL + "&ClearCushion=true"; 
                        HttpWebRequest webRequest = m_Common.CreateWebRequestWithProxy(strUrls) ;
                       WebResponse webResponse = webRequest.GetResponse();
                        Stream checkStream = webResponse.GetResponseStream();
                        StreamReader htmlReader = new StreamReader(checkStream, System.Text.Encoding.UTF8);
                        string ReturnStr =  htmlReader.ReadToEnd();
                        checkStream.Close();
                        htmlReader.Close();
                        
                        if (ReturnStr != "end")
                        {
                            iSendStatus = 1;
                            boolRetry = true;
                            break;
                        }
                        
                        return ResultStr;

                    }
                    catch (Exception exp)
                    {
                        // Any exception from GetResponse, VerifyResponse or the cleanup call is
                        // logged after a 300 ms pause and restarts at status 1. This includes the
                        // WebException that GetResponse raises for HTTP error statuses.
                        System.Threading.Thread.Sleep(300);
                        m_Common.writeError(exp);
                        iSendStatus = 1;
                        boolRetry = true;
                        break;
                    }
                }
            }
            return ResultStr;
        }
        string GetNamespace(string URL)
        {
            try
            {
                return "http://192.168.0.3/ServiceGate/";
            }
            catch (Exception e)
            {
                m_Common.TrackError(e);
            }
            return null;
        }
        byte[] EncodeParsToSoap(Hashtable Pars, string XmlNs, string MethodName)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // The root declares the xsi, xsd and SOAP 1.1 envelope namespaces, and Body is
                // created in that envelope namespace with the soap prefix.
                doc.LoadXml("<soap:Envelope "
                    + "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"></soap:Envelope>");
                AddDelaration(doc);

                XmlElement soapBody = doc.CreateElement("soap", "Body", "http://schemas.xmlsoap.org/soap/envelope/");

                XmlElement methodElement = doc.CreateElement(MethodName);
                // XmlNs is set as a plain xmlns attribute, and one unqualified child per Pars key
                // is added beneath the method element. On any failure the error is tracked and
                // null is returned.
                methodElement.SetAttribute("xmlns", XmlNs);

                foreach (String key in Pars.Keys)
                {
                    XmlElement element = doc.CreateElement(key);
                    element.InnerText = Pars[key].ToString();
                    methodElement.AppendChild(element);
                }

                soapBody.AppendChild(methodElement);
                doc.DocumentElement.AppendChild(soapBody);

                return System.Text.Encoding.UTF8.GetBytes(doc.OuterXml);
            }
            catch (Exception e)
            {
                m_Common.TrackError(e);
            }
            return null;
        }
        void SetWebRequest(HttpWebRequest request)
        {
            try
            {
                // Uses the process's default credentials and a 120000 ms (120 s) timeout, unlike
                // the 20 s set inside QuerySafeWebPageService.
                request.Credentials = CredentialCache.DefaultCredentials;
                request.Timeout = 120000;
            }
            catch (Exception e)
            {
                m_Common.TrackError(e);
            }
        }

        void WriteRequestData(HttpWebRequest request, byte[] data)
        {
            try
            {
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        byte[] EncodePars(Hashtable Pars)
        {
            try
            {
                return System.Text.Encoding.UTF8.GetBytes(ParsToString(Pars));
            }
            catch (Exception e)
            {
                m_Common.TrackError(e);
            }
            return null;
        }

        string ParsToString(Hashtable Pars)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                // Builds form-urlencoded text by URL-encoding each key and value and joining the
                // pairs with &; for example {"a": "x y", "b": "1&2"} gives a=x+y&b=1%262 in the
                // Hashtable's order. An empty table gives an empty string, and a null value
                // throws, is tracked, and null is returned.
                foreach (String key in Pars.Keys)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append("&");
                    }
                    builder.Append(HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(Pars[key].ToString()));
                }
                return builder.ToString();
            }
            catch (Exception e)
            {
                m_Common.TrackError(e);
            }
            return null;
        }


        string ReadStrResponse(HttpWebRequest request, byte[] data)
        {
            return null;
        }

        void AddDelaration(XmlDocument doc)
        {
            try
            {
                XmlDeclaration head = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                // Inserting before DocumentElement puts the declaration first, so OuterXml starts
                // with <?xml version="1.0" encoding="utf-8"?>.
                doc.InsertBefore(head, doc.DocumentElement);
            }
            catch (Exception e)
            {
                m_Common.TrackError(e);
            }
        }        
    }
}
