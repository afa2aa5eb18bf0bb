// The workflow services of the web service stand-in (see Service.cs), the update files and the forum.
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace ZalleVexServer
{
    public partial class Service
    {
        private static bool s_Paid = false;

        /// <summary>
        /// The recharge service is a billing stand-in: it answers unpaid until a test's own code calls this.
        /// </summary>
        public static void SetPaidForTest(bool paid)
        {
            s_Paid = paid;
        }

        private DataTable Table(string name)
        {
            return Data.Tables[name];
        }

        private DataRow User(int userId)
        {
            return Table("USER_INFO").Rows.Find(userId);
        }

        private string Workflow(string serviceCode, XmlDocument p)
        {
            DateTime now = DateTime.Now;
            switch (serviceCode)
            {
                case "CheckVer":
                    // The account check is a licence check: this stand-in always answers "expired".
                    return "-2";
                case "Recharge":
                    {
                        if (!s_Paid)
                        {
                            return "0";
                        }
                        DataRow account = Table("T_TEST4").Rows.Find(IntValue(p, "T_USER_ID"));
                        DateTime from = account["VER2"] is DBNull || (DateTime)account["VER2"] < now.Date ? now.Date : (DateTime)account["VER2"];
                        account["VER2"] = from.AddYears(1);
                        account["CLASS"] = 0;
                        Data.AcceptChanges();
                        return "1";
                    }
                case "SetTask":
                    return NewTask(IntValue(p, "USER_INFO_ID"), IntValue(p, "T_ARTICLE_ID")).ToString();
                case "SetCertainTask":
                    return Table("T_ARTICLE").Rows.Find(IntValue(p, "T_ARTICLE_ID")) == null ? "-1"
                        : NewTask(IntValue(p, "USER_INFO_ID"), IntValue(p, "T_ARTICLE_ID")).ToString();
                case "SetPracticeTask":
                    return NextTask(IntValue(p, "USER_INFO_ID"), -1).ToString();
                case "ChangePracticeTask":
                    {
                        DataRow task = Table("T_CURRENT_TASK").Rows.Find(IntValue(p, "T_CURRENT_TASK_ID"));
                        if (task != null && (int)task["FINISHED_FLAG"] != 2)
                        {
                            task["FINISHED_FLAG"] = 1;
                            task["END_TIME"] = now;
                        }
                        return NextTask(IntValue(p, "USER_INFO_ID"), IntValue(p, "T_ARTICLE_ID")).ToString();
                    }
                case "Judge":
                    return Judge(p, now);
                case "SubmitArticle2":
                    return SubmitArticle(p, now);
                case "TestDegree":
                    {
                        Place(IntValue(p, "USER_INFO_ID"), IntValue(p, "T_ARTICLE_ID"));
                        Data.AcceptChanges();
                        return "1";
                    }
                case "SetNewRewViewTask":
                    {
                        int userId = IntValue(p, "USER_ID"), sentenceId = IntValue(p, "sentenceID");
                        DataRow task = Table("T_REVIEW_TASK").Select("USER_ID = " + userId + " and T_SENTENCE_ID = " + sentenceId).FirstOrDefault();
                        if (task == null)
                        {
                            task = Table("T_REVIEW_TASK").Rows.Add(NewKey("T_REVIEW_TASK", 1), userId, sentenceId, Value(p, "strResult"), now, 0);
                        }
                        task["REVIEW_TIME"] = now;
                        Data.AcceptChanges();
                        return task["T_REVIEW_TASK_ID"].ToString();
                    }
                case "SetReview":
                    {
                        // A review answered right comes back after twice its last interval in days (at least one day).
                        DataRow task = Table("T_REVIEW_TASK").Rows.Find(IntValue(p, "T_REVIEW_TASK_ID"));
                        int offset = Math.Max(1, 2 * (task["OFFSET_TIME"] is DBNull ? 0 : (int)task["OFFSET_TIME"]));
                        task["OFFSET_TIME"] = offset;
                        task["REVIEW_TIME"] = now.AddDays(offset);
                        Data.AcceptChanges();
                        return "1";
                    }
                case "SubmitReview":
                    return Table("T_REVIEW_TASK").Select("USER_ID = " + IntValue(p, "USER_ID") + " and REVIEW_TIME <= '" + now.ToString("yyyy-MM-dd HH:mm:ss") + "'").Length.ToString();
                case "SetTestTask":
                    {
                        int degree = IntValue(p, "DegreeIndex");
                        DataRow test = Table("T_TEST_ARTICLE_LIST").Select("LOWEST_DEGREE < " + degree + " and HEIGHTEST_DEGREE > " + degree, "T_ARTICLE_ID").FirstOrDefault();
                        return test == null ? "-2" : test["T_ARTICLE_ID"].ToString();
                    }
                case "ChangeDegreeByTest":
                    {
                        DataRow user = User(IntValue(p, "T_USER_ID"));
                        user["CURRENT_DEGREE"] = IntValue(p, "CURRENT_DEGREE");
                        user["TEST_GRADE"] = 1;
                        Data.AcceptChanges();
                        return "1";
                    }
                case "AskService":
                    User(IntValue(p, "T_USER_ID"))["ACTIVE_TIME"] = now;
                    Data.AcceptChanges();
                    return "1";
                case "Judge2":
                    {
                        int sentenceId = IntValue(p, "T_SENTENCE_ID");
                        DataRow post = Table("T_POST").Rows.Find(sentenceId) ?? Table("T_POST").Rows.Add(sentenceId);
                        post["URL"] = Value(p, "URL");
                        post["SENTENCE_TEXT"] = Value(p, "SENTENCE_TEXT");
                        post["T_USER_ID"] = IntValue(p, "T_USER_ID");
                        Data.AcceptChanges();
                        return "1";
                    }
                case "SendMessageToServer":
                    {
                        int key = NewKey("T_MESSAGE", 1);
                        Table("T_MESSAGE").Rows.Add(key, IntValue(p, "USER_INFO_ID"), Value(p, "USER_CODE"), 1, Value(p, "MESSAGE"), now, 0);
                        Data.AcceptChanges();
                        return key.ToString();
                    }
                case "GetMessageNumber":
                    return Waiting(IntValue(p, "USER_INFO_ID")).Length.ToString();
                case "UserGetMessageFromServer":
                    {
                        DataRow[] waiting = Waiting(IntValue(p, "USER_INFO_ID"));
                        if (waiting.Length == 0)
                        {
                            return "";
                        }
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml("<Messages/>");
                        foreach (DataRow message in waiting)
                        {
                            XmlElement element = doc.CreateElement("Message");
                            element.SetAttribute("TIME", ((DateTime)message["SEND_TIME"]).ToString("yyyy-MM-dd HH:mm:ss"));
                            element.InnerText = message["MESSAGE"].ToString();
                            doc.DocumentElement.AppendChild(element);
                            message["DELIVERED"] = 1;
                        }
                        Data.AcceptChanges();
                        return Base64(doc.OuterXml);
                    }
            }
            throw new NotSupportedException(serviceCode);
        }

        /// <summary>Messages from customer service to the learner that have not been delivered yet.</summary>
        private DataRow[] Waiting(int userId)
        {
            return Table("T_MESSAGE").Select("USER_INFO_ID = " + userId + " and FROM_USER = 0 and DELIVERED = 0", "T_MESSAGE_ID");
        }

        private int NewTask(int userId, int articleId)
        {
            int key = NewKey("T_CURRENT_TASK", 1);
            Table("T_CURRENT_TASK").Rows.Add(key, userId, articleId, 0, DateTime.Now);
            Data.AcceptChanges();
            return key;
        }

        /// <summary>A task on the first article at the learner's level that the learner hasn't finished, other than skipArticle; -1 when none is left.</summary>
        private int NextTask(int userId, int skipArticle)
        {
            int degree = (int)User(userId)["CURRENT_DEGREE"];
            foreach (DataRow article in Table("T_ARTICLE").Select("DEGREE = " + degree, "T_ARTICLE_ID"))
            {
                int articleId = (int)article["T_ARTICLE_ID"];
                if (articleId != skipArticle && Table("T_CURRENT_TASK").Select("USER_ID = " + userId + " and T_ARTICLE_ID = " + articleId + " and FINISHED_FLAG = 2").Length == 0)
                {
                    return NewTask(userId, articleId);
                }
            }
            return -1;
        }

        private static string[] Words(string text)
        {
            return Regex.Matches(text ?? "", "[a-zA-Z_$]+").Cast<Match>().Select(m => m.Value.ToLowerInvariant()).ToArray();
        }

        /// <summary>Records the learner's first answer to a sentence against its text.</summary>
        private string Judge(XmlDocument p, DateTime now)
        {
            int userId = IntValue(p, "USER_ID"), sentenceId = IntValue(p, "T_SENTENCE_ID"), taskId = IntValue(p, "T_CURRENT_TASK_ID");
            DataTable his = Table("T_DICTATE_ARTICLE_HIS");
            if (his.Select("USER_ID = " + userId + " and T_SENTENCE_ID = " + sentenceId + " and T_CURRENT_TASK_ID = " + taskId).Length > 0)
            {
                return "0";
            }
            string answer = Value(p, "SentenceText");
            string[] right = Words(Table("T_SENTENCE").Rows.Find(sentenceId)["TEXT"].ToString());
            string[] given = Words(answer == "Null" ? "" : answer);
            int same = right.Where((word, i) => i < given.Length && given[i] == word).Count();
            DateTime begin;
            his.Rows.Add(NewKey("T_DICTATE_ARTICLE_HIS", 1), userId, sentenceId, taskId, IntValue(p, "T_CURRENT_ARTICLE_ID"), answer,
                right.SequenceEqual(given) ? 1 : 0, right.Length, same,
                DateTime.TryParse(Value(p, "BEGIN_TIME"), out begin) ? begin : now, now, decimal.Parse(Value(p, "DICTATE_SPEED") ?? "0"));
            Data.AcceptChanges();
            return "1";
        }

        /// <summary>Ends the task, adds the study time and, for a placement article, places the learner.</summary>
        private string SubmitArticle(XmlDocument p, DateTime now)
        {
            int userId = IntValue(p, "USER_ID"), articleId = IntValue(p, "T_ARTICLE_ID"), taskId = IntValue(p, "T_CURRENT_TASK_ID");
            DataRow task = Table("T_CURRENT_TASK").Rows.Find(taskId);
            if (task != null)
            {
                task["FINISHED_FLAG"] = 2;
                task["END_TIME"] = now;
            }
            DataRow user = User(userId);
            decimal hours = user["TOTALE_STUDY_TIME"] is DBNull ? 0 : (decimal)user["TOTALE_STUDY_TIME"];
            user["TOTALE_STUDY_TIME"] = Math.Round(hours + decimal.Parse(Value(p, "USED_TIME") ?? "0") / 3600, 2);
            if (Table("T_TEST_ARTICLE_LIST").Rows.Find(articleId) != null)
            {
                Place(userId, articleId);
                Data.AcceptChanges();
                return "0";
            }
            Data.AcceptChanges();
            int sentences = Table("T_SENTENCE").Select("T_ARTICLE_ID = " + articleId).Length;
            int right = Table("T_DICTATE_ARTICLE_HIS").Select("USER_ID = " + userId + " and T_CURRENT_TASK_ID = " + taskId + " and RIGHT_FLAG = 1").Length;
            // Every sentence right at the first try offers harder material (3); fewer than half right offers easier (4).
            if (sentences > 0 && right == sentences)
            {
                return "3";
            }
            return right * 2 < sentences ? "4" : "0";
        }

        /// <summary>
        /// Placement after a test article: the learner starts at the level the article was chosen for (WEIGHT_DEGREE),
        /// one lower when fewer than half of its sentences were right at the first try.
        /// </summary>
        private void Place(int userId, int articleId)
        {
            DataRow user = User(userId);
            int sentences = Table("T_SENTENCE").Select("T_ARTICLE_ID = " + articleId).Length;
            int right = Table("T_DICTATE_ARTICLE_HIS").Select("USER_ID = " + userId + " and T_ARTICLE_ID = " + articleId + " and RIGHT_FLAG = 1").Length;
            int degree = user["WEIGHT_DEGREE"] is DBNull ? 3 : (int)user["WEIGHT_DEGREE"];
            user["CURRENT_DEGREE"] = Math.Max(3, right * 2 < sentences ? degree - 1 : degree);
            user["TEST_GRADE"] = 1;
        }

        /// <summary>Update35.aspx: the manifest in the update folder when it is newer than the client's version, else "false".</summary>
        private string UpdateManifest(string version)
        {
            string manifest = Path.Combine(m_UpdateFolder, "Update.xml");
            if (!File.Exists(manifest))
            {
                return "false";
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(manifest);
            int clientVersion;
            int.TryParse(version, out clientVersion);
            return int.Parse(doc.DocumentElement.GetAttribute("UpdateTimes")) > clientVersion ? Base64(doc.OuterXml) : "false";
        }

        /// <summary>A file named by the update manifest, from the update folder.</summary>
        private byte[] UpdateFile(string fileName)
        {
            string path = Path.Combine(m_UpdateFolder, Path.GetFileName(fileName));
            return File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }

        /// <summary>bbs/Default.aspx?g=newlogin: keeps the post and answers its relative address.</summary>
        private string ForumPost(string body)
        {
            string xml = body.TrimStart().StartsWith("<") ? body : FromBase64(body);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            lock (Data)
            {
                int key = NewKey("T_FORUM_POST", 1);
                Table("T_FORUM_POST").Rows.Add(key, Value(doc, "UserCode"), Value(doc, "Title"), Value(doc, "Content"));
                Data.AcceptChanges();
                return "bbs/Default.aspx?g=posts&t=" + key;
            }
        }

        private string ForumPage(string postId)
        {
            DataRow post;
            lock (Data)
            {
                post = Table("T_FORUM_POST").Rows.Find(int.Parse(postId));
            }
            if (post == null)
            {
                throw new FileNotFoundException(postId);
            }
            return "<html><body><h1>" + System.Net.WebUtility.HtmlEncode(post["TITLE"].ToString()) + "</h1><pre>"
                + System.Net.WebUtility.HtmlEncode(post["CONTENT"].ToString()) + "</pre></body></html>";
        }
    }
}
