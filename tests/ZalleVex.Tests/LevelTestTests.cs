/*
 * Drives the level-test window through Model the way the program opens it, after overriding the
 * learner's CURRENT_DEGREE in the client's own copy of the user row. The picture handlers are then
 * called by reflection on the forms' thread. Each test checks the window's level index and article
 * id, the message boxes shown, or, once OnUi has returned, the level the service stored, read
 * through the fixture's locked table copy.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ZalleVex.Tests
{
    public class LevelTestTests : ServiceTest
    {
        /// <summary>The test window as the level-test picture opens it, for user 001 at the given level.</summary>
        private Test Open(int degree, string testClass = "B", int userId = 1)
        {
            Common common = m_Server.Client("001", userId);
            // Only the client's copy changes here; the service's row keeps its value until a Fit
            // click stores a level.
            common.g_dtUserInfo = common.GetDataTable("USER_INFO", "USER_CODE = '001'");
            common.g_dtUserInfo.Rows[0]["CURRENT_DEGREE"] = degree;
            Model model = new Model();
            model.SetTestClass(testClass);
            return Harness.Open<Test>(model, "Test", common);
        }

        [Fact]
        public void TooEasyOnce_ThenFit_StoresTheLevelAndOpensTheStudyWindow()
        {
            Harness.OnUi(() =>
            {
                Test test = Open(3);
                Assert.Equal("101", Harness.Get<string>(test, "m_T_ARTICLE_ID"));
                // The sentence arrives through a request callback, so messages are pumped until it
                // is set rather than read at once.
                Harness.Pump(() => Harness.Get<string>(test, "m_T_SENTENCE_ID") == "10101");
                Assert.StartsWith("Li Ming，您好！", Harness.Get<Label>(test, "label_Name").Text);

                // Too easy moves class B's index one level up, from 3 to 4.
                Harness.Call(test, "pictureBox_Easy_Click", null, EventArgs.Empty);
                Assert.Equal(4, Harness.Get<int>(test, "m_DegreeIndex"));
                // Fit opens the study window behind the account check, so the expired alert and
                // the recharge form get their answers before the click.
                Harness.RechargeWhenAlerted();
                Harness.Call(test, "pictureBox_Fit_Click", null, EventArgs.Empty);
                Assert.Contains(Application.OpenForms.OfType<Listen>(), form => !form.IsDisposed);
            });
            Assert.Equal(4, m_Server.Table("USER_INFO").Rows.Find(1)["CURRENT_DEGREE"]);
        }

        [Fact]
        public void EasyAndDifficult_StopAtTheHighestAndLowestTestLevel()
        {
            Harness.OnUi(() =>
            {
                // Declining the confirmation boxes keeps each window open; the finally restores
                // Yes because the answer is static state that later tests rely on.
                Harness.MessageAnswer = DialogResult.No;
                try
                {
                    Test high = Open(8);
                    Harness.Call(high, "pictureBox_Easy_Click", null, EventArgs.Empty);
                    Assert.Equal(8, Harness.Get<int>(high, "m_DegreeIndex"));
                    Assert.Contains("您目前适合在第六级进行学习！", Harness.Messages);

                    // Graded mode rises by 3 at first, and from 7 stops at 8.
                    Test graded = Open(7, "A");
                    Harness.Call(graded, "pictureBox_Easy_Click", null, EventArgs.Empty);
                    Assert.Equal(8, Harness.Get<int>(graded, "m_DegreeIndex"));
                    Assert.Equal("102", Harness.Get<string>(graded, "m_T_ARTICLE_ID"));

                    Test low = Open(3);
                    Harness.Call(low, "pictureBox_Difficult_Click", null, EventArgs.Empty);
                    // From 3 the index does not go down, and the No answer to the confirmation box
                    // leaves the window undisposed.
                    Assert.Equal(3, Harness.Get<int>(low, "m_DegreeIndex"));
                    Assert.Contains("您目前的英语水平适合在第一级进行学习！您确定吗？", Harness.Messages);
                    Assert.False(low.IsDisposed);
                }
                finally
                {
                    Harness.MessageAnswer = DialogResult.Yes;
                }
            });
            Assert.Equal(3, m_Server.Table("USER_INFO").Rows.Find(1)["CURRENT_DEGREE"]);
        }

        [Fact]
        public void ALevelTheServiceFailsToStore_LeavesTheTestWindowOpen()
        {
            Harness.OnUi(() =>
            {
                // The service knows no learner 99, so storing the level fails.
                Test test = Open(3, "B", 99);
                Harness.Call(test, "pictureBox_Fit_Click", null, EventArgs.Empty);
                // The failed store shows a message box starting with the checked text, and the
                // window stays open.
                Assert.Contains(Harness.Messages, message => message.StartsWith("提交不成功，请重试"));
                Assert.False(test.IsDisposed);
            });
        }

        [Fact]
        public void ALevelWithoutATestArticle_MovesToTheNextLevel()
        {
            Harness.OnUi(() =>
            {
                Test test = Open(6);
                // Level 6 has no test article, so opening moves on to 7 and its article 102.
                Assert.Equal(7, Harness.Get<int>(test, "m_DegreeIndex"));
                Assert.Equal("102", Harness.Get<string>(test, "m_T_ARTICLE_ID"));
            });
        }
    }
}
