/*
 * Starts the program as a user against a service on port 80, and round-trips an article row
 * through the service's generic table calls. Each test owns its fixture in a using block, whose
 * disposal closes the windows.
 */
using System.Data;
using Xunit;

namespace ZalleVex.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_FindsTheServiceOnThisMachineAndTheUser()
        {
            // Program's path: Init_Url asks bbsList.aspx (the App.config host) and ThreadCheckServer
            // probes each address; the service must be on port 80 for it.
            using (new ServerFixture(80))
            {
                Common common = null;
                // Start runs on the forms' thread because it can show message boxes, which only
                // the watcher there answers.
                Harness.OnUi(() => common = Program.Start(new[] { "003", "123456" }));
                Assert.Equal("http://127.0.0.1/", common.g_Url);
                Assert.Equal(3, common.USER_INFO_ID);
                Assert.Equal("003", common.userCode);

                Harness.OnUi(() => common = Program.Start(new[] { "999", "x" }));
                // An unknown user makes Start return null after a message box.
                Assert.Null(common);
                Assert.Contains("用户不存在：999", Harness.Messages);
            }
        }

        [Fact]
        public void UpdateMultiTable_WritesARowThatSelectAndGetFieldFromReadBack()
        {
            using (ServerFixture server = new ServerFixture())
            {
                Common common = server.Client();
                // The filter matches no row, giving an empty table with the schema, named
                // E_T_ARTICLE, to add to.
                DataTable dt = common.GetDataTable("T_ARTICLE", "1 =2");
                Assert.Equal("E_T_ARTICLE", dt.TableName);
                DataRow row = dt.NewRow();
                row["T_ARTICLE_ID"] = common.GetPremaryKey("T_ARTICLE", 1);
                row["ARTICLE_TITLE"] = "Added by a test";
                row["DEGREE"] = 6;
                dt.Rows.Add(row);
                common.ClearParam();
                // GetChanges holds only the added row, and the call returns 1.
                Assert.Equal(1, common.RequestServiceInt("UpdateMultiTable", dt.DataSet.GetChanges(), common.doc));

                DataTable back = common.GetDataTable("T_ARTICLE", "DEGREE = 6 order by T_ARTICLE_ID");
                Assert.Equal("Added by a test", back.Rows[back.Rows.Count - 1]["ARTICLE_TITLE"]);
                Assert.Equal("Added by a test", common.GetFieldFrom("T_ARTICLE", "ARTICLE_TITLE", "T_ARTICLE_ID = " + row["T_ARTICLE_ID"], null));

                back.Rows[back.Rows.Count - 1].Delete();
                common.ClearParam();
                Assert.Equal(1, common.RequestServiceInt("UpdateMultiTable", back.DataSet.GetChanges(), common.doc));
                // After the delete, GetFieldFrom gives an empty string for the missing row.
                Assert.Equal("", common.GetFieldFrom("T_ARTICLE", "ARTICLE_TITLE", "T_ARTICLE_ID = " + row["T_ARTICLE_ID"], null));
            }
        }
    }
}
