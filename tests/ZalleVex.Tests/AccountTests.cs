/*
 * Drives account flows through the client forms against the test server: the recharge alert for an
 * unpaid account, recharging from the study window's tool menu, editing the registered name and
 * changing the password. Each test takes a Common client from m_Server and runs the forms on the
 * UI thread through Harness. Harness answers dialogs as they open and calls private handlers by
 * name, and the test then reads the server's tables. The paid flag is set through a static call on
 * the service type, so it outlives a single test.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ZalleVex.Tests
{
    public class AccountTests : ServiceTest
    {
        public override void Dispose()
        {
            // xUnit disposes each test instance, so this runs after every test. A test that ends
            // paid therefore cannot let the next test's recharge succeed.
            ZalleVexServer.Service.SetPaidForTest(false);
            base.Dispose();
        }

        [Fact]
        public void ExpiredAccount_OpensTheAlertWithoutClose_AndAnUnpaidRechargeLeavesItOpen()
        {
            Common common = m_Server.Client();
            // The start values are the opposite of the expected ones, so the assertions fail if a
            // handler never runs.
            bool closeShown = true, openAfterUnpaid = false;
            Harness.OnUi(() =>
            {
                ZalleVexServer.Service.SetPaidForTest(false);
                AlertRecharge alert = null;
                Harness.Answer<AlertRecharge>(form => Harness.Later(form, () =>
                {
                    alert = form;
                    closeShown = Harness.Get<Button>(form, "button_Cancel").Visible;
                    // Clicking recharge has to open the Rechange form answered below. alert is
                    // kept so that handler can check the alert is still open.
                    Harness.Call(form, "button_Recharge_Click", null, EventArgs.Empty);
                }));
                Harness.Answer<Rechange>(form => Harness.Later(form, () =>
                {
                    Harness.FillCard(form);
                    Harness.Call(form, "button_OK_Click", null, EventArgs.Empty);
                    // An unpaid card must leave both the card form and the alert open.
                    openAfterUnpaid = !form.IsDisposed && form.Visible && !alert.IsDisposed;
                    // Paid now (the test's own call), the same card goes through and ends the alert.
                    ZalleVexServer.Service.SetPaidForTest(true);
                    Harness.Call(form, "button_OK_Click", null, EventArgs.Empty);
                }));
                // Opening the study window in Dictate mode with the unpaid account is what starts
                // this chain of dialogs.
                Harness.Open<Listen>(new Model(), "Dictate", common);
            });
            Assert.False(closeShown);
            Assert.True(openAfterUnpaid);
            Assert.Contains("充值失败，请检查充值卡号和密码！", Harness.Messages);
            // The success notice goes to T_MESSAGE rather than to a message box, so the test pumps
            // until exactly one such row exists.
            Harness.Pump(() => m_Server.Table("T_MESSAGE").Select("MESSAGE = '静默消息：充值成功！'").Length == 1);
        }

        [Fact]
        public void RechargeFromTheToolMenu_ExtendsTheAccountAndShowsTheNewDate()
        {
            Common common = m_Server.Client();
            Harness.OnUi(() =>
            {
                Listen listen = Harness.OpenStudyWindow(common);
                DateTime before = (DateTime)m_Server.Table("T_TEST4").Rows.Find(1)["VER2"];
                // One tool-menu recharge must add exactly one year to VER2 of row 1 and show the
                // new date in short-date form on label_VER.
                Harness.Call(listen, "ChargeCard_Click", null, EventArgs.Empty);
                DateTime after = (DateTime)m_Server.Table("T_TEST4").Rows.Find(1)["VER2"];
                Assert.Equal(before.AddYears(1), after);
                Assert.Equal("账号有效期到：" + after.ToShortDateString(), Harness.Get<Label>(listen, "label_VER").Text);
            });
        }

        [Fact]
        public void UpdateRegister_SavesTheName_ThatTheGreetingShowsNextTime()
        {
            Common common = m_Server.Client();
            Harness.OnUi(() =>
            {
                Model model = new Model();
                Listen listen = new Listen(common, model);
                Harness.Call(listen, "ToolStripMenuItem_UpdateRegister_Click", null, EventArgs.Empty);
                // The handler does not return the form it opens, so the newest open
                // StudentInformation is taken.
                StudentInformation form = Application.OpenForms.OfType<StudentInformation>().Last();
                Assert.Equal("Li Ming", Harness.Get<TextBox>(form, "textBox_UserName").Text);
                Harness.Get<TextBox>(form, "textBox_UserName").Text = "Li Hua";
                Harness.Call(form, "button_OK_Click", null, EventArgs.Empty);
                Assert.True(form.IsDisposed);

                // The cached user row is fetched again before Test opens, so the greeting can show
                // the saved name.
                common.g_dtUserInfo = common.GetDataTable("USER_INFO", "USER_CODE = '001'");
                model.SetTestClass("B");
                Test test = Harness.Open<Test>(model, "Test", common);
                Assert.StartsWith("Li Hua，您好！", Harness.Get<Label>(test, "label_Name").Text);
            });
            Assert.Equal("Li Hua", m_Server.Table("USER_INFO").Rows.Find(1)["USER_NAME"]);
        }

        [Fact]
        public void ChangePassword_RefusesAWrongOldOrMismatchedNewPassword_AndStoresAGoodOne()
        {
            Common common = m_Server.Client();
            Harness.OnUi(() =>
            {
                Harness.Call(new Listen(common, new Model()), "ToolStripMenuItem_UpdatePassword_Click", null, EventArgs.Empty);
                ChangePassword form = Application.OpenForms.OfType<ChangePassword>().Last();
                // Every attempt reuses the same form, so the form must stay open after a refusal.
                Action<string, string, string> submit = (old, first, second) =>
                {
                    Harness.Get<TextBox>(form, "textBox_OldPassword").Text = old;
                    Harness.Get<TextBox>(form, "textBox_NewPassword").Text = first;
                    Harness.Get<TextBox>(form, "textBox_Repeat").Text = second;
                    Harness.Call(form, "button_OK_Click", null, EventArgs.Empty);
                };
                submit("wrong", "abc", "abc");
                Assert.Equal("原密码错误！", Harness.Messages.Last());
                submit("123456", "abc", "abd");
                Assert.Equal("两次输入的新密码不一致！", Harness.Messages.Last());
                // Neither refused attempt may have changed the stored password.
                Assert.Equal("123456", m_Server.Table("USER_INFO").Rows.Find(1)["PASSWORD"]);
                submit("123456", "abc", "abc");
                Assert.Equal("密码修改成功！", Harness.Messages.Last());
            });
            // Both the client's cached password and the server row change.
            Assert.Equal("abc", common.g_Password);
            Assert.Equal("abc", m_Server.Table("USER_INFO").Rows.Find(1)["PASSWORD"]);
        }
    }
}
