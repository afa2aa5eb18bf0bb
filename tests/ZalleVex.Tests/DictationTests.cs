/*
 * Runs the dictation cycle end to end against the test server: sentences are downloaded and
 * played, answers are judged, the article is submitted and the learner's level changes. Further
 * tests cover CheckResult's marking, placement articles, the download retry limit, unsubscribing
 * during a download and clearing the sentence cache. The service judges each answer asynchronously
 * into T_DICTATE_ARTICLE_HIS, so tests pump until that table has the expected rows before
 * submitting. Harness.MessageAnswer and MessageAnswerWhen decide how and when message boxes raised
 * by the window are answered.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZalleVex.Tests
{
    public class DictationTests : ServiceTest
    {
        private static void Answer(Listen listen, string text)
        {
            // Types the answer and clicks the submit button, as a learner pressing OK would.
            Harness.Get<RichTextBox>(listen, "textBox_Sentence").Text = text;
            Harness.Call(listen, "button_SubmitSentence_Click", null, EventArgs.Empty);
        }

        /// <summary>
        /// Answers every sentence, then submits the article with the button once the service has judged
        /// every answer, and waits for the review window.
        /// </summary>
        private void AnswerAllAndSubmit(Listen listen, params string[] sentences)
        {
            // Prompts are answered No while the sentences go in, so the window does not submit the
            // article before every answer is judged. The button then submits with Yes.
            Harness.MessageAnswer = DialogResult.No;
            foreach (string sentence in sentences)
            {
                Answer(listen, sentence);
            }
            Harness.MessageAnswer = DialogResult.Yes;
            // One judged row per sentence must exist before the article is submitted.
            Harness.Pump(() => m_Server.Table("T_DICTATE_ARTICLE_HIS").Rows.Count == sentences.Length);
            Harness.Call(listen, "button_SubmitArticle_Click", null, EventArgs.Empty);
            Harness.Pump(() => Application.OpenForms.OfType<Review>().Any());
        }

        [Fact]
        public void ALearnerAnswersAnArticleWithOneWrongAnswerAndSubmitsIt()
        {
            Common common = m_Server.Client();
            Harness.OnUi(() =>
            {
                Listen listen = Harness.OpenStudyWindow(common);
                // The first sentence of the level's first article is downloaded and plays.
                Harness.Pump(() => Harness.Get<string>(listen, "m_T_SENTENCE_ID") == "101");
                Harness.Pump(() => Harness.Get<AxMicrosoft.MediaPlayer.Interop.AxWindowsMediaPlayer>(listen, "Player").playState
                    == Microsoft.MediaPlayer.Interop.WMPPlayState.wmppsPlaying);
                Assert.Equal("当前短篇标题：A Morning Walk", Harness.Get<Label>(listen, "label_Title").Text);

                // A right answer without the full stop moves on to sentence 102.
                Answer(listen, "I get up at six every day");
                Assert.Equal("102", Harness.Get<string>(listen, "m_T_SENTENCE_ID"));
                // A wrong answer shows the correction prompt and the standard sentence. The window
                // stays on 102 until it is answered correctly.
                Answer(listen, "Then I walk in the garden");
                Assert.Contains("请更正您填写的答案，然后点击“OK”按钮或者回车！", Harness.Messages);
                Assert.Equal("Then I walk in the park.", Harness.Get<Label>(listen, "label_Result").Text);
                Assert.Equal("102", Harness.Get<string>(listen, "m_T_SENTENCE_ID"));
                Answer(listen, "Then I walk in the park");
                Answer(listen, "The air is fresh and cool");
                // The article is submitted (the message box is answered Yes) and the review window opens. The
                // answers are judged asynchronously, so Yes waits until all four are judged, as a learner's would.
                Harness.MessageAnswerWhen = () => m_Server.Table("T_DICTATE_ARTICLE_HIS").Rows.Count == 4;
                try
                {
                    // The last answer raises the submit prompt, whose Yes is held back until all
                    // four answers are judged. The finally block restores immediate answers even
                    // if this throws.
                    Answer(listen, "I am happy in the morning");
                }
                finally
                {
                    Harness.MessageAnswerWhen = () => true;
                }
                Harness.Pump(() => Application.OpenForms.OfType<Review>().Any());
                // Submitting creates one review task, for the wrongly answered sentence.
                Harness.Pump(() => m_Server.Table("T_REVIEW_TASK").Rows.Count == 1);
            });

            DataTable judged = m_Server.Table("T_DICTATE_ARTICLE_HIS");
            // Only the first answer to each sentence is recorded, so 102 keeps the wrong text with
            // flag 0 although it was later corrected.
            Assert.Equal(new[] { 1, 0, 1, 1 }, judged.Select("", "T_SENTENCE_ID").Select(r => (int)r["RIGHT_FLAG"]));
            Assert.Equal("Then I walk in the garden", judged.Select("T_SENTENCE_ID = 102")[0]["TEXT"]);
            DataRow review = m_Server.Table("T_REVIEW_TASK").Rows[0];
            Assert.Equal(102, review["T_SENTENCE_ID"]);
            Assert.Equal("Then I walk in the park.", review["TEXT"]);
            DataRow task = m_Server.Table("T_CURRENT_TASK").Rows[0];
            Assert.Equal(1, task["T_ARTICLE_ID"]);
            // The learner's task for article 1 must end with FINISHED_FLAG 2.
            Assert.Equal(2, task["FINISHED_FLAG"]);
        }
    
        [Fact]
        public void CheckResult_MarksTheFirstWrongWord()
        {
            Harness.OnUi(() =>
            {
                Listen listen = new Listen(m_Server.Client(), new Model());
                int length = 0;
                Assert.Equal(19, Harness.Call(listen, "CheckResult", "Then I walk in the park.", "Then I walk in the garden", length));
                object[] args = { "Then I walk in the park.", "Them I walk in the park", 0 };
                // Invoking through reflection with an argument array reads back the by-reference
                // third argument: a wrong first word gives position 0 and length 4.
                Assert.Equal(0, typeof(Listen).GetMethod("CheckResult", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(listen, args));
                Assert.Equal(4, args[2]);
                // The label shows the standard sentence after the check.
                Assert.Equal("Then I walk in the park.", Harness.Get<Label>(listen, "label_Result").Text);
            });
        }

        [Fact]
        public void AllSentencesRight_OffersHarderMaterial_AndEasyRaisesTheLevel()
        {
            Common common = m_Server.Client();
            Harness.OnUi(() =>
            {
                string flagShown = null;
                Harness.Answer<SelectDifficulty>(form => Harness.Later(form, () =>
                {
                    // The test expects button_Difficult hidden after an all-right article;
                    // choosing Easy must leave CURRENT_DEGREE at 4.
                    flagShown = Harness.Get<Button>(form, "button_Difficult").Visible ? "all" : "harder";
                    Harness.Call(form, "button_Easy_Click", null, EventArgs.Empty);
                }));
                Listen listen = Harness.OpenStudyWindow(common);
                Harness.Pump(() => Harness.Get<string>(listen, "m_T_SENTENCE_ID") == "101");
                AnswerAllAndSubmit(listen, "I get up at six every day.", "Then I walk in the park.", "The air is fresh and cool.", "I am happy in the morning.");
                Assert.Equal("harder", flagShown);
            });
            Assert.Equal(4, m_Server.Table("USER_INFO").Rows.Find(1)["CURRENT_DEGREE"]);
        }

        [Fact]
        public void NoArticleLeftAtTheLevel_AsksForAnotherLevel_AndOpensTheStudyWindowThere()
        {
            // Level 6 has no article left for user 001. Opening the study window must therefore
            // bring the level message and a SelectDifficulty without button_Fit.
            m_Server.Service.Data.Tables["USER_INFO"].Rows.Find(1)["CURRENT_DEGREE"] = 6;
            m_Server.Service.Data.AcceptChanges();
            Common common = m_Server.Client();
            Harness.OnUi(() =>
            {
                bool fitOffered = true;
                Harness.Answer<SelectDifficulty>(form => Harness.Later(form, () =>
                {
                    fitOffered = Harness.Get<Button>(form, "button_Fit").Visible;
                    Harness.Call(form, "button_Easy_Click", null, EventArgs.Empty);
                }));
                Harness.OpenStudyWindow(common);
                Assert.Contains("您好！当前级别的内容已经学完，请选择更简单或者更难的短篇进行学习！", Harness.Messages);
                Assert.False(fitOffered);
                // The first window is disposed, so the study window opened for the chosen level is
                // the last Listen still alive. It must load article 5 while CURRENT_DEGREE becomes
                // 7.
                Listen next = Application.OpenForms.OfType<Listen>().Last(form => !form.IsDisposed);
                Harness.Pump(() => Harness.Get<string>(next, "m_T_ARTICLE_ID") == "5");
            });
            Assert.Equal(7, m_Server.Table("USER_INFO").Rows.Find(1)["CURRENT_DEGREE"]);
        }

        [Fact]
        public void ANewLearnerGetsThePlacementArticleForItsWeight_AndSubmittingItPlacesTheLearner()
        {
            // User 003 is a new learner, so the study window starts with a placement article.
            Common common = m_Server.Client("003", 3);
            Harness.OnUi(() =>
            {
                Listen listen = Harness.OpenStudyWindow(common);
                // WEIGHT_DEGREE 4 lies between LOWEST_DEGREE 2 and HEIGHTEST_DEGREE 6 of placement article 101.
                Harness.Pump(() => Harness.Get<string>(listen, "m_T_SENTENCE_ID") == "10101");
                Assert.Equal("当前短篇标题：Placement: My Family", Harness.Get<Label>(listen, "label_Title").Text);
                AnswerAllAndSubmit(listen, "There are four people in my family.", "My father is a doctor.", "My mother teaches English at a school.", "My sister and I are students.");
            });
            // Submitting the placement article finishes its task, sets TEST_GRADE to 1 and gives
            // the learner a CURRENT_DEGREE.
            Assert.Equal(2, m_Server.Table("T_CURRENT_TASK").Select("T_ARTICLE_ID = 101").Single()["FINISHED_FLAG"]);
            DataRow learner = m_Server.Table("USER_INFO").Rows.Find(3);
            Assert.Equal(1, learner["TEST_GRADE"]);
            Assert.NotEqual(DBNull.Value, learner["CURRENT_DEGREE"]);
        }

        [Fact]
        public void ASentenceTheServiceKeepsFailing_IsAskedForTenTimes()
        {
            // First its length never verifies; then the length verifies and the file itself always fails.
            foreach (bool lengthVerifies in new[] { false, true })
            {
                // The fake service fails every PageServiceGate35 request. It answers the
                // Flag=check length request either with a signed length or with 60 characters that
                // do not verify, and other addresses get null.
                using (FakeService service = new FakeService(address => address.Contains("PageServiceGate35") ? "Request failed"
                    : address.Contains("Flag=check") ? (lengthVerifies ? ZalleVexServer.Service.Sign("1000") : new string('A', 60)) : null))
                {
                    Common common = new Common(service.Url, "001", 1);
                    string sentence = "101";
                    new TaskManage(common.g_Url, "001", 1, common).StartTask(ref sentence, "001", "AUTH001", true);
                    // In either case the failing step must be asked for exactly ten times once the
                    // service has gone quiet. That step is the length check when it never
                    // verifies, and the StartPos= download when the file fails.
                    Assert.Equal(10, service.AskedWhenQuiet(lengthVerifies ? "StartPos=" : "Flag=check"));
                }
            }
        }

        /// <summary>
        /// A bare control whose Heard method matches StatusEventHandler, giving the download a
        /// window-thread subscriber without a whole study window.
        /// </summary>
        private class Window : Control
        {
            public void Heard(string fileName, object sender) { }
        }

        [Fact]
        public void ADownloadEndingWhileTheWindowStopsListening_DoesNotWaitForTheWindow()
        {
            Common common = m_Server.Client();
            Harness.OnUi(() =>
            {
                Window window = new Window();
                // Reading Handle creates the native window on this UI thread.
                IntPtr handle = window.Handle;
                TaskManage downloads = new TaskManage(common.g_Url, "001", 1, common);
                TaskManage.StatusEventHandler heard = window.Heard;
                downloads.StatusChanged += heard;
                string sentence = "101";
                downloads.StartTask(ref sentence, "001", "AUTH001", true);
                // The window's thread is busy until the download has ended and tells the window.
                string cushion = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Cushion");
                // SpinUntil keeps the UI thread busy, so the window cannot handle messages while
                // the sentence file reaches Cushion and the service stays idle for a second.
                SpinWait.SpinUntil(() => File.Exists(Path.Combine(cushion, common.GetSentenceNumber("101") + ".wma"))
                    && m_Server.Service.IsQuiet(TimeSpan.FromSeconds(1)));
                // Unsubscribing from another thread must finish within five seconds while the UI
                // thread is still busy; waiting for the window would block it.
                Thread stop = new Thread(() => downloads.StatusChanged -= heard);
                stop.Start();
                Assert.True(stop.Join(TimeSpan.FromSeconds(5)));
                window.Dispose();
            });
        }

        [Fact]
        public void TheQuitPicture_DeletesTheCachedSentences_AndHidesTheWindow()
        {
            Common common = m_Server.Client();
            string cushion = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Cushion");
            Harness.OnUi(() =>
            {
                Listen listen = Harness.OpenStudyWindow(common);
                Harness.Pump(() => Harness.Get<string>(listen, "m_T_SENTENCE_ID") == "101");
                // Playing sentence 101 has put files in the Cushion cache folder.
                Assert.NotEmpty(Directory.GetFiles(cushion));
                Harness.Call(listen, "pictureBox_Quit_Click", null, EventArgs.Empty);
                // The quit picture hides the window rather than closing it. Once the UI block
                // ends, the whole Cushion folder must be gone.
                Assert.False(listen.Visible);
            });
            Assert.False(Directory.Exists(cushion));
        }
    }
}
