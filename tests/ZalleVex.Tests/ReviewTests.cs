/*
 * Seeds due review tasks straight into the service's data, opens the review window through Model,
 * and submits answers by setting the sentence box and calling the submit handler. Each submit
 * raises a SelectRemember dialog, which Choose answers by queuing a button handler with Later so
 * it runs inside the dialog's modal loop. Task changes reach the service through requests, so the
 * tests pump until the copied task row shows the expected OFFSET_TIME, and the study window opens
 * once no task is left.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ZalleVex.Tests
{
    public class ReviewTests : ServiceTest
    {
        /// <summary>Review tasks of user 001 due now, one for each sentence.</summary>
        private void Due(params int[] sentences)
        {
            DataTable tasks = m_Server.Service.Data.Tables["T_REVIEW_TASK"];
            foreach (int sentence in sentences)
            {
                // The task key is the sentence number, which Task later finds; REVIEW_TIME is an
                // hour ago and OFFSET_TIME starts at 4.
                tasks.Rows.Add(sentence, 1, sentence, m_Server.Service.Data.Tables["T_SENTENCE"].Rows.Find(sentence)["TEXT"], DateTime.Now.AddHours(-1), 4);
            }
            m_Server.Service.Data.AcceptChanges();
        }

        private Review Open(Common common)
        {
            // The study window, which opens the review window, has read the learner's row.
            common.g_dtUserInfo = common.GetDataTable("USER_INFO", "USER_CODE = '001'");
            // The study window, which opens once no task is left, sits behind the account check
            // that answers expired.
            Harness.RechargeWhenAlerted();
            return Harness.Open<Review>(new Model(), "Review", common);
        }

        private static void Answer(Review review, string text)
        {
            Harness.Get<RichTextBox>(review, "textBox_Sentence").Text = text;
            Harness.Call(review, "button_SubmitSentence_Click", null, EventArgs.Empty);
        }

        private DataRow Task(int id)
        {
            return m_Server.Table("T_REVIEW_TASK").Rows.Find(id);
        }

        private static void Choose(string choice)
        {
            // The handler is queued rather than called, so it runs after the dialog is shown and
            // its modal loop is pumping.
            Harness.Answer<SelectRemember>(form => Harness.Later(form, () => Harness.Call(form, choice, null, EventArgs.Empty)));
        }

        [Fact]
        public void ADueTaskAnsweredWrong_Remembered_ThenAnsweredRight_IsDueLater()
        {
            Due(102);
            // History for sentence 102; its 6 and 5 are the totals the study-info label is
            // expected to show.
            m_Server.Service.Data.Tables["T_DICTATE_ARTICLE_HIS"].Rows.Add(1, 1, 102, 1, 1, "Then I walk in the garden", 0, 6, 5, DateTime.Now, DateTime.Now, 30);
            Common common = m_Server.Client();
            Harness.OnUi(() =>
            {
                Review review = Open(common);
                Harness.Pump(() => Harness.Get<string>(review, "m_T_SENTENCE_ID") == "102");
                Harness.Pump(() => Harness.Get<Label>(review, "label_StudyInfo").Text.Length > 0);
                Assert.StartsWith("您已经听写过的词汇总量为6，正确词汇总量为5，句子总数为1，错误总数为1", Harness.Get<Label>(review, "label_StudyInfo").Text);

                Choose("crystalButton_Remember_Click");
                Answer(review, "Then I walk in the garden");
                Assert.Equal("Then I walk in the park.", Harness.Get<Label>(review, "label_Result").Text);
                // Remember after a wrong answer sets OFFSET_TIME to 1 and leaves REVIEW_TIME not
                // in the future, so the task stays due.
                Harness.Pump(() => (int)Task(102)["OFFSET_TIME"] == 1);
                Assert.True((DateTime)Task(102)["REVIEW_TIME"] <= DateTime.Now);

                // Right now: the task moves on, and with the last task done the study window opens.
                Answer(review, "Then I walk in the park");
                // The right answer takes the offset from 1 to 2, and since 102 was the only task,
                // the study window opens.
                Harness.Pump(() => (int)Task(102)["OFFSET_TIME"] == 2 && Application.OpenForms.OfType<Listen>().Any(form => !form.IsDisposed));
            });
            Assert.True((DateTime)Task(102)["REVIEW_TIME"] > DateTime.Now.AddDays(1.9));
        }

        [Fact]
        public void EachSelectRememberChoice_IsHandledByReview()
        {
            Due(101, 102, 103);
            Common common = m_Server.Client();
            Harness.OnUi(() =>
            {
                Review review = Open(common);
                Harness.Pump(() => Harness.Get<string>(review, "m_T_SENTENCE_ID") == "101");

                // 继续学习: the task keeps its time and the sentence stays.
                Choose("crystalButton_OK_Click");
                Answer(review, "I get up at seven every day");
                Assert.Equal("101", Harness.Get<string>(review, "m_T_SENTENCE_ID"));
                Assert.Equal(4, Task(101)["OFFSET_TIME"]);
                // 求助: the new forum post opens without the learner's code and password.
                File.Delete("shown.log");
                Harness.Call(review, "linkLabel_Help_LinkClicked", null, null);
                Harness.Pump(() => File.Exists("shown.log"));
                // Expects exactly one line, naming the browser and the post address with no user
                // code or password.
                Assert.Equal("iexplore.exe " + m_Server.Url + "bbs/Default.aspx?g=posts&t=1", File.ReadAllLines("shown.log").Single());
                Answer(review, "I get up at six every day");
                Assert.Equal("102", Harness.Get<string>(review, "m_T_SENTENCE_ID"));
                // The right answer moves on to 102 and takes 101's offset from 4 to 8.
                Harness.Pump(() => (int)Task(101)["OFFSET_TIME"] == 8);

                // 不需记忆: due in 90 days, and the next sentence plays.
                Choose("crystalButton_NotRemember_Click");
                Answer(review, "Then I walk in the garden");
                Assert.Equal("103", Harness.Get<string>(review, "m_T_SENTENCE_ID"));
                Assert.Equal("", Harness.Get<Label>(review, "label_Result").Text);
                // OFFSET_TIME 45 comes with a REVIEW_TIME more than 89 days out.
                Harness.Pump(() => (int)Task(102)["OFFSET_TIME"] == 45);
                Assert.True((DateTime)Task(102)["REVIEW_TIME"] > DateTime.Now.AddDays(89));

                // 答案有误: the learner's version is reported.
                bool submitAgain = true;
                Harness.Answer<SelectRemember>(form => Harness.Later(form, () =>
                {
                    Harness.Call(form, "pictureBox_Error_Click", null, EventArgs.Empty);
                    // Read inside the queued action, right after the error handler ran, while the
                    // submit is still under way.
                    submitAgain = common.g_SubmitSentenceFlag;
                }));
                Answer(review, "The air is fresh and cold");
                Assert.Contains("对于您对答案的质疑我们尽快给予确认!谢谢!", Harness.Messages);
                Assert.False(submitAgain);
            });
            // Read after OnUi returns: the row for sentence 103 holds the stored sentence text,
            // not the typed one, with CORRECT_FLAG 0.
            DataRow report = m_Server.Table("T_CORRECT_SENTENCE").Select("T_SENTENCE_ID = 103").Single();
            Assert.Equal("The air is fresh and cool.", report["TEXT"]);
            Assert.Equal(0, report["CORRECT_FLAG"]);
        }

        [Fact]
        public void NothingDue_OpensTheStudyWindow()
        {
            Common common = m_Server.Client();
            Harness.OnUi(() =>
            {
                common.g_dtUserInfo = common.GetDataTable("USER_INFO", "USER_CODE = '001'");
                Harness.RechargeWhenAlerted();
                new Model().ShowWindow("Review", common);
                // With nothing due no review window is left open, and the study window opens in
                // its place.
                Assert.DoesNotContain(Application.OpenForms.OfType<Review>(), form => !form.IsDisposed);
                Assert.Contains(Application.OpenForms.OfType<Listen>(), form => !form.IsDisposed);
            });
        }
    }
}
