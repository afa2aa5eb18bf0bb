/*
 * Tests Common on its own. Judging and normalising sentences and reporting errors need no running
 * service, so those clients point at unused local ports. The proxy test stores settings with
 * SetConfig and checks that a Common created afterwards picks them up and sends its request
 * through a one-shot TCP listener acting as the proxy. It then checks that ClearConfig returns
 * later clients to direct requests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZalleVex.Tests
{
    public class CommonTests
    {
        [Fact]
        public void JudgeSentence_PassesAContractionAndFailsAWrongWord()
        {
            Common common = new Common("http://127.0.0.1:1/", "001", 1);
            // JudgeSentence answers true when the answer is wrong.
            Assert.False(common.JudgeSentence("I cannot find the key.", "I can't find the key"));
            // Contractions are accepted in either direction, as are a lower-case start and a
            // missing full stop.
            Assert.False(common.JudgeSentence("We didn't go.", "we did not go"));
            Assert.True(common.JudgeSentence("I cannot find the key.", "I can't find the door"));
            // A missing last word fails as well as a wrong one.
            Assert.True(common.JudgeSentence("I cannot find the key.", "I can't find the"));
        }

        [Fact]
        public void PretreatmentSentence_WritesBothSentencesWithTheSameContractions()
        {
            Common common = new Common("http://127.0.0.1:1/", "001", 1);
            string standard = "She would like tea, but I cannot stay.", answer = "She'd like tea, but I can not stay.";
            // Both ref strings are rewritten: "She would" becomes "She'd", and both "cannot" and
            // "can not" become "can't", so the two end up equal.
            common.PretreatmentSentence(ref standard, ref answer);
            Assert.Equal("She'd like tea, but I can't stay.", standard);
            Assert.Equal(standard, answer);
        }

        [Fact]
        public void TrackError_WithNoServiceAnswering_LogsAndReturns()
        {
            Common common = new Common("http://127.0.0.1:" + Harness.FreePort() + "/", "001", 1);
            // The report runs on a background thread so that a hang fails the 60-second Join
            // instead of blocking the test run.
            Thread report = new Thread(() => common.TrackError(new System.Exception("boom"))) { IsBackground = true };
            report.Start();
            Assert.True(report.Join(System.TimeSpan.FromSeconds(60)));
        }

        [Fact]
        public void SetConfig_SendsANewCommonsRequestsThroughTheProxy_AndClearConfigStopsIt()
        {
            string note = Path.Combine(Application.StartupPath, "Note");
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint
            // below.
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            List<string> asked = new List<string>();
            // SocketException is swallowed because proxy.Stop in the finally block ends a pending
            // accept with one.
            Thread thread = new Thread(() =>
            {
                // A proxy that records the request line and answers it itself.
                try { Serve(proxy, asked); } catch (SocketException) { }
            }) { IsBackground = true };
            thread.Start();
            using (ServerFixture server = new ServerFixture())
            {
                try
                {
                    string port = ((IPEndPoint)proxy.LocalEndpoint).Port.ToString();
                    server.Client().SetConfig("127.0.0.1", port, "proxyuser", "secret", "");
                    // The note file written by SetConfig must not hold the user name in plain
                    // text; the file is deleted afterwards.
                    Assert.DoesNotContain("proxyuser", File.ReadAllText(note));
                    Common next = server.Client();
                    Assert.Equal("proxyuser", next.g_HttpAgentUserCode);
                    // The proxy is bypassed for this machine's addresses, so the request names a host; only the proxy answers it.
                    Assert.Equal("via proxy!", Read(next, "http://service.zallevex.test/AlertPublic.aspx?u=client"));
                    // Join makes sure Serve has recorded the request line before it is checked.
                    thread.Join();
                    Assert.Equal("GET http://service.zallevex.test/AlertPublic.aspx?u=client HTTP/1.0", asked.Single());

                    // ClearConfig affects clients created later: the new client has the proxy flag
                    // off and fetches the real page, and the proxy still saw only one request.
                    next.ClearConfig();
                    Common direct = server.Client();
                    Assert.False(direct.g_HttpAgentFlag);
                    Assert.Equal("欢迎使用 ZalleVex 英语听写！", Read(direct, server.Url + "AlertPublic.aspx?u=client"));
                    Assert.Single(asked);
                }
                finally
                {
                    proxy.Stop();
                    File.Delete(note);
                }
            }
        }

        /// <summary>
        /// Accepts a single connection, records its first line and sends a fixed HTTP/1.0 reply.
        /// The reply's Content-Length of 10 matches the ten characters of its body.
        /// </summary>
        private static void Serve(TcpListener proxy, List<string> asked)
        {
            using (TcpClient client = proxy.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                asked.Add(new StreamReader(stream).ReadLine());
                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 10\r\n\r\nvia proxy!");
                stream.Write(reply, 0, reply.Length);
            }
        }

        private static string Read(Common common, string url)
        {
            // The request comes from CreateWebRequestWithProxy so the client's proxy settings
            // apply. The body is read as UTF-8 for the Chinese welcome text.
            using (WebResponse response = common.CreateWebRequestWithProxy(url).GetResponse())
            {
                return new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
        }
    }
}
