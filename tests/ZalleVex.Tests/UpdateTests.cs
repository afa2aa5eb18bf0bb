/*
 * Tests the client's update download against a test server. Each test writes a server-side
 * Update.xml and files, starts an update through TaskManage, then waits and checks the local
 * Update.xml, the replaced files and the TempFile copy. The constructor saves the local Update.xml
 * text and removes Readme.txt; Dispose puts that text back and removes Readme.txt and TempFile, so
 * no test sees another's changes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace ZalleVex.Tests
{
    public class UpdateTests : ServiceTest
    {
        private readonly string m_Version = Path.Combine(Application.StartupPath, "Update", "Update.xml");
        private readonly string m_Original;

        public UpdateTests()
        {
            // Read before any test runs, because an applied update rewrites this file and Dispose
            // needs the earlier text.
            m_Original = File.ReadAllText(m_Version);
            File.Delete("Readme.txt");
        }

        public override void Dispose()
        {
            File.WriteAllText(m_Version, m_Original);
            File.Delete("Readme.txt");
            if (Directory.Exists("TempFile")) Directory.Delete("TempFile", true);
            base.Dispose();
        }

        private void CheckForUpdate()
        {
            Common common = m_Server.Client();
            new TaskManage(common.g_Url, "001", 1, common).StartDownloadUpdate("001", "AUTH001");
        }

        [Fact]
        public void AnUpdateWithOneFile_IsApplied()
        {
            File.WriteAllText(Path.Combine(m_Server.UpdateFolder, "Update.xml"),
                "<Update UpdateTimes=\"2\" UsefulFlag=\"1\" UpdateFlag=\"false\">"
                + "<VersionClass ClassName=\"Normal\"><Files><File FileName=\"Readme.txt\" FilePath=\"\" /></Files></VersionClass>"
                + "<VersionClass ClassName=\"Simple\"><Files><File FileName=\"Readme.txt\" FilePath=\"\" /></Files></VersionClass></Update>");
            File.WriteAllText(Path.Combine(m_Server.UpdateFolder, "Readme.txt"), "version 2");
            File.WriteAllText("Readme.txt", "version 1");

            CheckForUpdate();
            // Waits until the local Update.xml shows UpdateFlag true and the UpdateTimes of 2
            // written on the server side above.
            Harness.Pump(() => File.ReadAllText(m_Version).Contains("UpdateFlag=\"true\"") && File.ReadAllText(m_Version).Contains("UpdateTimes=\"2\""));

            Assert.Equal("version 2", File.ReadAllText("Readme.txt"));
            // The replaced local file is expected to be kept under TempFile with its old text.
            Assert.Equal("version 1", File.ReadAllText(Path.Combine("TempFile", "Readme.txt")));
            XmlDocument version = new XmlDocument();
            version.Load(m_Version);
            Assert.Equal("2", version.DocumentElement.GetAttribute("UpdateTimes"));
        }

        [Fact]
        public void AnUpdateAnswerThatNeverVerifies_IsAskedForTenTimes()
        {
            // Update35.aspx is answered with sixty 'A' characters and every other address with
            // "Request failed".
            using (FakeService service = new FakeService(address => address.Contains("Update35.aspx") ? new string('A', 60) : "Request failed"))
            {
                Common common = new Common(service.Url, "001", 1);
                new TaskManage(common.g_Url, "001", 1, common).StartDownloadUpdate("001", "AUTH001");
                Assert.Equal(10, service.AskedWhenQuiet("Update35.aspx"));
            }
            Assert.Equal(m_Original, File.ReadAllText(m_Version));
        }

        [Fact]
        public void NoUpdate_ChangesNothing()
        {
            CheckForUpdate();
            // No file change is expected here, so the wait ends once the service has had no
            // requests for one second.
            Harness.Pump(() => m_Server.Service.IsQuiet(TimeSpan.FromSeconds(1)));
            Assert.Equal(m_Original, File.ReadAllText(m_Version));
            Assert.False(File.Exists("Readme.txt"));
        }
    }
}
