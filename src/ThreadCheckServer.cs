/*
 * Probes a comma-separated list of hosts at once, one background thread per host, and returns the
 * first host whose HTTP request, built by Common, gets a response. The caller and the probing
 * threads share m_FastIP, m_Pending and the m_Done event. The first success records its host and
 * sets the event. Failures count m_Pending down, and the last one sets the event, so the waiting
 * caller wakes up with either a winner or "".
 */
namespace ZalleVex
{
    using System;
    using System.Net;
    using System.Threading;

    /// <summary>
    /// 同时探测多个服务器，返回最先应答的地址
    /// </summary>
    public class ThreadCheckServer
    {
        private Common m_Common = null;
        private string m_FastIP = "";
        private int m_Pending = 0;
        private readonly ManualResetEvent m_Done = new ManualResetEvent(false);

        public ThreadCheckServer(Common common)
        {
            m_Common = common;
        }

        /// <summary>
        /// ips 为逗号分隔的 IP 列表；没有服务器应答时返回 ""
        /// </summary>
        public string CheckFastServer(string ips)
        {
            string[] list = (ips ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            m_Pending = list.Length;
            if (m_Pending == 0)
            {
                return "";
            }
            foreach (string ip in list)
            {
                string address = ip.Trim();
                // The address is taken per loop pass, so each delegate captures its own trimmed
                // host: "a, b" starts threads for "a" and "b".
                new Thread(delegate () { Check(address); }) { IsBackground = true }.Start();
            }
            m_Done.WaitOne();
            return m_FastIP;
        }

        private void Check(string ip)
        {
            try
            {
                HttpWebRequest request = m_Common.CreateWebRequestWithProxy("http://" + ip + "/AlertPublic.aspx?u=client");
                request.Timeout = 3000;
                request.GetResponse().Close();
                lock (this)
                {
                    // Only the first success is kept, and a later thread that also gets through
                    // leaves m_FastIP unchanged.
                    if (m_FastIP == "")
                    {
                        m_FastIP = ip;
                    }
                }
                m_Done.Set();
            }
            catch (Exception)
            {
                // Only failures count down, so when every host fails, the last failure wakes the
                // caller and CheckFastServer returns "".
                if (Interlocked.Decrement(ref m_Pending) == 0)
                {
                    m_Done.Set();
                }
            }
        }
    }
}
