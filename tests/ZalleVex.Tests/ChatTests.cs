/*
 * Checks customer-service messaging: messages waiting in the server's T_MESSAGE table reach the
 * chat transcript and are marked delivered, and a sent message is stored. It also checks that the
 * study window's service link shows how many messages are waiting. Seed rows are added straight
 * into the service's DataSet under a lock on it, and AcceptChanges leaves them as unchanged rows.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ZalleVex.Tests
{
    public class ChatTests : ServiceTest
    {
        [Fact]
        public void AWaitingMessageReachesTheTranscript_AndASentOneIsStored()
        {
            Common common = m_Server.Client();
            string transcript = null;
            lock (m_Server.Service.Data)
            {
                // Message 1001 is a second waiting message for user 001, written five minutes
                // after the greeting, so the transcript must list both in time order.
                m_Server.Service.Data.Tables["T_MESSAGE"].Rows.Add(1001, 1, "001", 0, "Then write to us here.", new DateTime(2026, 12, 1, 9, 5, 0), 0);
                m_Server.Service.Data.AcceptChanges();
            }
            Harness.OnUi(() =>
            {
                // The chat opens as an AlertRecharge form. Sending waits until the waiting
                // messages have loaded, so the transcript holds them as well as the sent line.
                Harness.Answer<AlertRecharge>(chat => Harness.Later(chat, () =>
                {
                    RichTextBox record = Harness.Get<RichTextBox>(chat, "richTextBox_Recode");
                    Harness.Pump(() => record.Text.Contains("您好，欢迎使用在线客服！"));
                    Harness.Get<RichTextBox>(chat, "richTextBox_Message").Text = "How do I recharge?";
                    Harness.Call(chat, "button_Send_Click", null, EventArgs.Empty);
                    transcript = record.Text;
                    // Cancel closes the chat so the UI block can return.
                    Harness.Call(chat, "button_Cancel_Click", null, EventArgs.Empty);
                }));
                Harness.Call(new Listen(common, new Model()), "label_ServiceOnLine_Click", null, EventArgs.Empty);
            });
            // Both waiting messages, in the order they were written.
            Assert.Contains("在线客服 (2026-12-01 09:00:00)\r\n您好，欢迎使用在线客服！有问题请随时留言。\r\n\r\n在线客服 (2026-12-01 09:05:00)\r\nThen write to us here.", transcript);
            Assert.Contains("How do I recharge?", transcript);
            // Storing is asynchronous, so the test pumps until the sent message is in the table as
            // coming from user 1.
            Harness.Pump(() => m_Server.Table("T_MESSAGE").Select("MESSAGE = 'How do I recharge?' and FROM_USER = 1").Length == 1);
            Assert.Equal(1, m_Server.Table("T_MESSAGE").Rows.Find(1)["DELIVERED"]);
        }

        [Fact]
        public void AWaitingCountReachesTheServiceLink()
        {
            Common common = m_Server.Client();
            Harness.OnUi(() =>
            {
                Listen listen = Harness.OpenStudyWindow(common);
                // The alert at the start has delivered the seed message; customer service writes again.
                lock (m_Server.Service.Data)
                {
                    // Message 1000 is undelivered, so the link's count must be exactly one; the
                    // delivered seed message is not counted.
                    m_Server.Service.Data.Tables["T_MESSAGE"].Rows.Add(1000, 1, "001", 0, "Your card arrived.", DateTime.Now, 0);
                    m_Server.Service.Data.AcceptChanges();
                }
                LinkLabel link = Harness.Get<LinkLabel>(listen, "linkLabel_Service");
                Harness.Pump(() => link.Text == "在线客服：您有1条新的短消息！");
                Assert.True(Harness.Get<PictureBox>(listen, "pictureBox_MessageFlash").Visible);
                // The pop-up shown with ShowWindow lists the waiting message.
                MessageWindow popup = Application.OpenForms.OfType<MessageWindow>().Single();
                Assert.True(popup.Visible);
                RichTextBox box = Harness.Get<RichTextBox>(popup, "richTextBox_Message");
                Harness.Pump(() => box.Text.Contains("Your card arrived."));
            });
        }
    }
}
