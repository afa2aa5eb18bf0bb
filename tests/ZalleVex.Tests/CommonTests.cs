using System.IO;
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
            Assert.False(common.JudgeSentence("We didn't go.", "we did not go"));
            Assert.True(common.JudgeSentence("I cannot find the key.", "I can't find the door"));
            Assert.True(common.JudgeSentence("I cannot find the key.", "I can't find the"));
        }

        [Fact]
        public void PretreatmentSentence_WritesBothSentencesWithTheSameContractions()
        {
            Common common = new Common("http://127.0.0.1:1/", "001", 1);
            string standard = "She would like tea, but I cannot stay.", answer = "She'd like tea, but I can not stay.";
            common.PretreatmentSentence(ref standard, ref answer);
            Assert.Equal("She'd like tea, but I can't stay.", standard);
            Assert.Equal(standard, answer);
        }

        [Fact]
        public void SetConfig_IsReadBackByANewCommon_AndClearConfigTurnsItOff()
        {
            string note = Path.Combine(Application.StartupPath, "Note");
            try
            {
                new Common("http://127.0.0.1:1/", "001", 1).SetConfig("127.0.0.1", "3128", "proxyuser", "secret", "");
                Assert.DoesNotContain("proxyuser", File.ReadAllText(note));
                Common next = new Common("http://127.0.0.1:1/", "001", 1);
                Assert.True(next.g_HttpAgentFlag);
                Assert.Equal("3128", next.g_HttpAgentPort);
                Assert.Equal("proxyuser", next.g_HttpAgentUserCode);
                Assert.Equal("secret", next.g_HttpAgentPassword);

                next.ClearConfig();
                Assert.False(new Common("http://127.0.0.1:1/", "001", 1).g_HttpAgentFlag);
            }
            finally
            {
                File.Delete(note);
            }
        }
    }
}
