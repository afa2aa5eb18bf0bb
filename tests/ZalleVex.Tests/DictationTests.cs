using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ZalleVex.Tests
{
    public class DictationTests : IDisposable
    {
        private readonly ServerFixture m_Server = new ServerFixture();

        public void Dispose()
        {
            m_Server.Dispose();
        }

        private static void Answer(Listen listen, string text)
        {
            Harness.Get<RichTextBox>(listen, "textBox_Sentence").Text = text;
            Harness.Call(listen, "button_SubmitSentence_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void ALearnerAnswersAnArticleWithOneWrongAnswerAndSubmitsIt()
        {
            Common common = m_Server.Client();
            Model model = new Model();
            Harness.OnUi(() =>
            {
                Harness.RechargeWhenAlerted();
                Listen listen = Harness.Open<Listen>(model, "Dictate", common);
                // The first sentence of the level's first article is downloaded and plays.
                Harness.Pump(() => Harness.Get<string>(listen, "m_T_SENTENCE_ID") == "101");
                Harness.Pump(() => Harness.Get<AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer>(listen, "Player").playState
                    == Microsoft.MediaPlayer.Interop.WMPPlayState.wmppsPlaying);
                Assert.Equal("当前短篇标题：A Morning Walk", Harness.Get<Label>(listen, "label_Title").Text);

                Answer(listen, "I get up at six every day");
                Assert.Equal("102", Harness.Get<string>(listen, "m_T_SENTENCE_ID"));
                Answer(listen, "Then I walk in the garden");
                Assert.Contains("请更正您填写的答案，然后点击“OK”按钮或者回车！", Harness.Messages);
                Assert.Equal("Then I walk in the park.", Harness.Get<Label>(listen, "label_Result").Text);
                Assert.Equal("102", Harness.Get<string>(listen, "m_T_SENTENCE_ID"));
                Answer(listen, "Then I walk in the park");
                Answer(listen, "The air is fresh and cool");
                Answer(listen, "I am happy in the morning");
                // The article is submitted (the message box is answered Yes) and the review window opens.
                Harness.Pump(() => Application.OpenForms.OfType<Review>().Any());
                Harness.Pump(() => m_Server.Table("T_DICTATE_ARTICLE_HIS").Rows.Count == 4 && m_Server.Table("T_REVIEW_TASK").Rows.Count == 1);
            });

            DataTable judged = m_Server.Table("T_DICTATE_ARTICLE_HIS");
            Assert.Equal(new[] { 1, 0, 1, 1 }, judged.Select("", "T_SENTENCE_ID").Select(r => (int)r["RIGHT_FLAG"]));
            Assert.Equal("Then I walk in the garden", judged.Select("T_SENTENCE_ID = 102")[0]["TEXT"]);
            DataRow review = m_Server.Table("T_REVIEW_TASK").Rows[0];
            Assert.Equal(102, review["T_SENTENCE_ID"]);
            Assert.Equal("Then I walk in the park.", review["TEXT"]);
            DataRow task = m_Server.Table("T_CURRENT_TASK").Rows[0];
            Assert.Equal(1, task["T_ARTICLE_ID"]);
            Assert.Equal(2, task["FINISHED_FLAG"]);
        }
    }
}
