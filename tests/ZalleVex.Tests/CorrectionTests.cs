/*
 * Covers what follows a wrong answer in the study window: reporting a disputed answer, asking for
 * help on the forum, and a reviewer confirming a correction in CorrectMaterial. It also covers the
 * quick-start picture opening the help file. AfterAWrongAnswer sets up the wrong-answer state
 * directly, through the private sentence id and two controls, instead of playing through an
 * article. Programs the client opens are checked through shown.log, which has one line per program
 * and argument.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ZalleVex.Tests
{
    public class CorrectionTests : ServiceTest
    {
        /// <summary>The study window after a wrong answer to sentence 102.</summary>
        private static Listen AfterAWrongAnswer(Common common, string answer)
        {
            Listen listen = new Listen(common, new Model());
            // Harness.Set writes the private field by name. label_Result holds the standard
            // sentence and textBox_Sentence holds the learner's answer.
            Harness.Set(listen, "m_T_SENTENCE_ID", "102");
            Harness.Get<Label>(listen, "label_Result").Text = "Then I walk in the park.";
            Harness.Get<RichTextBox>(listen, "textBox_Sentence").Text = answer;
            return listen;
        }

        [Fact]
        public void AReportedAnswer_IsStored_AndASecondReportUpdatesIt()
        {
            Common common = m_Server.Client();
            Harness.OnUi(() =>
            {
                Harness.Call(AfterAWrongAnswer(common, "Then I walked in the park"), "linkLabel_Error_LinkClicked", null, null);
                Assert.Equal("对于您对答案的质疑我们尽快给予确认!谢谢!", Harness.Messages.Last());
                // A second report on sentence 102 must update the same row, which the Single call
                // below enforces.
                Harness.Call(AfterAWrongAnswer(common, "Then I walk into the park"), "linkLabel_Error_LinkClicked", null, null);
            });
            DataRow report = m_Server.Table("T_CORRECT_SENTENCE").Select("T_SENTENCE_ID = 102").Single();
            // TEXT keeps the standard sentence, RIGHT_TEXT takes the latest answer, and
            // CORRECT_FLAG stays 0 until a reviewer confirms.
            Assert.Equal("Then I walk in the park.", report["TEXT"]);
            Assert.Equal("Then I walk into the park", report["RIGHT_TEXT"]);
            Assert.Equal(0, report["CORRECT_FLAG"]);
        }

        [Fact]
        public void AConfirmedCorrection_ChangesTheSentenceAndItsFlag()
        {
            lock (m_Server.Service.Data)
            {
                // Review task 1 for user 2 quotes sentence 402. Report 2, on sentence 403, waits
                // behind the report on 402 that the form opens first.
                m_Server.Service.Data.Tables["T_REVIEW_TASK"].Rows.Add(1, 2, 402, "We didn't go to the beach.", DateTime.Now, 1);
                m_Server.Service.Data.Tables["T_CORRECT_SENTENCE"].Rows.Add(2, 403, "Instead we played cards at home.", "Instead we play cards at home.", DateTime.Now, 0);
                m_Server.Service.Data.AcceptChanges();
            }
            Common common = m_Server.Client("002", 2);
            // The reviewer's user row is loaded into the client before the form opens.
            common.g_dtUserInfo = common.GetDataTable("USER_INFO", "USER_CODE = '002'");
            Harness.OnUi(() =>
            {
                CorrectMaterial form = Harness.Open<CorrectMaterial>(new Model(), "CorrectMaterial", common);
                // The test pumps until the form shows its first report, on sentence 402.
                Harness.Pump(() => Harness.Get<string>(form, "m_T_SENTENCE_ID") == "402");
                // Meanwhile the second report is confirmed elsewhere; confirming the first sends only its own flag.
                lock (m_Server.Service.Data)
                {
                    m_Server.Service.Data.Tables["T_CORRECT_SENTENCE"].Rows.Find(2)["CORRECT_FLAG"] = 1;
                    m_Server.Service.Data.AcceptChanges();
                }
                Harness.Get<TextBox>(form, "textBox_Sentence").Text = "We did not go to the beach.";
                // Confirming must rewrite sentence 402 in T_SENTENCE and in the review task
                // quoting it. It must also set the flag on report 1 without putting back report
                // 2's old flag.
                Harness.Call(form, "crystalButton1_Click", null, EventArgs.Empty);
                Assert.Equal("句子纠正完成!", Harness.Messages.Last());
                // Skip moves on to the next pending report, on sentence 403.
                Harness.Call(form, "button_Skip_Click", null, EventArgs.Empty);
                Assert.Equal("403", Harness.Get<string>(form, "m_T_SENTENCE_ID"));
            });
            Assert.Equal(1, m_Server.Table("T_CORRECT_SENTENCE").Rows.Find(2)["CORRECT_FLAG"]);
            Assert.Equal("We did not go to the beach.", m_Server.Table("T_SENTENCE").Rows.Find(402)["TEXT"]);
            Assert.Equal("We did not go to the beach.", m_Server.Table("T_REVIEW_TASK").Rows.Find(1)["TEXT"]);
            Assert.Equal(1, m_Server.Table("T_CORRECT_SENTENCE").Rows.Find(1)["CORRECT_FLAG"]);
        }

        [Fact]
        public void ASecondHelpOnTheSameSentence_OpensTheStoredPost()
        {
            Common common = m_Server.Client();
            // The log is removed first so the line counts below start from nothing.
            File.Delete("shown.log");
            Harness.OnUi(() => Harness.Call(AfterAWrongAnswer(common, "Then I walk in the garden"), "linkLabel_Help_LinkClicked", null, null));
            Harness.Pump(() => m_Server.Table("T_POST").Rows.Count == 1);
            // The first help request creates one forum post for the sentence. The second must open
            // that stored post, so both log lines name the same address.
            Assert.Equal("bbs/Default.aspx?g=posts&t=1", m_Server.Table("T_POST").Rows[0]["URL"]);
            Harness.OnUi(() => Harness.Call(AfterAWrongAnswer(common, "Then I walk in the garden"), "linkLabel_Help_LinkClicked", null, null));
            Harness.Pump(() => File.Exists("shown.log") && File.ReadAllLines("shown.log").Length == 2);
            string[] shown = File.ReadAllLines("shown.log");
            Assert.Equal("iexplore.exe " + m_Server.Url + "bbs/Default.aspx?g=posts&t=1", shown[0]);
            Assert.Equal("iexplore.exe " + m_Server.Url + "bbs/Default.aspx?g=posts&t=1", shown[1]);
            // The post's page quotes the standard sentence.
            Assert.Contains("Then I walk in the park.", new System.Net.WebClient { Encoding = System.Text.Encoding.UTF8 }.DownloadString(m_Server.Url + "bbs/Default.aspx?g=posts&t=1"));
        }

        [Fact]
        public void TheQuickStartPicture_OpensTheHelpFileInTheProgramsFolder()
        {
            Common common = m_Server.Client();
            File.Delete("shown.log");
            Harness.OnUi(() => Harness.Call(new Listen(common, new Model()), "pictureBox_QuickStart_Click", null, EventArgs.Empty));
            Harness.Pump(() => File.Exists("shown.log"));
            string help = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZalleVex.chm");
            Assert.Equal("hh.exe " + help, File.ReadAllLines("shown.log").Single());
            // A compiled HTML Help file starts with the four bytes "ITSF", so this checks that a
            // real help file sits beside the test assembly.
            Assert.Equal("ITSF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(help), 0, 4));
        }
    }
}
