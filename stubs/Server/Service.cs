// Stand-in for the ZalleVex web service, which can't be had. It answers the client's calls as
// shared/SERVER.md lists them (the signed gateway PageServiceGate35.aspx, the sentence audio, updates,
// the forum and the address list), doing the work on tables held in memory and loaded at start from
// Seed.xml. Nothing is kept between runs.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace ZalleVexServer
{
    public partial class Service
    {
        // Table: columns (type int, decimal, date or, when none is given, text). The first column is the key.
        private static readonly string[] Schema =
        {
            "USER_INFO: USER_INFO_ID int, USER_CODE, USER_NAME, PASSWORD, AUTHENTICATION, TEST_GRADE int, WEIGHT_DEGREE int, CURRENT_DEGREE int, REPEAT_TIMES int, INTERVAL_TIME int, TOTALE_STUDY_TIME decimal, MASTE_SENTENCE_NUMBER int, UPGRADE_STANDARD int, ACTIVE_TIME date",
            "T_ARTICLE: T_ARTICLE_ID int, ARTICLE_TITLE, DEGREE int",
            "T_SENTENCE: T_SENTENCE_ID int, T_ARTICLE_ID int, ORDER_NUMBER int, TEXT",
            "T_CURRENT_TASK: T_CURRENT_TASK_ID int, USER_ID int, T_ARTICLE_ID int, FINISHED_FLAG int, BEGIN_TIME date, END_TIME date",
            "T_TEST_ARTICLE_LIST: T_ARTICLE_ID int, LOWEST_DEGREE int, HEIGHTEST_DEGREE int",
            "T_TEST4: T_USER_ID int, CLASS int, VER2 date, VER decimal",
            "T_REVIEW_TASK: T_REVIEW_TASK_ID int, USER_ID int, T_SENTENCE_ID int, TEXT, REVIEW_TIME date, OFFSET_TIME int",
            "T_CORRECT_SENTENCE: T_CORRECT_SENTENCE_ID int, T_SENTENCE_ID int, TEXT, RIGHT_TEXT, UPDATE_TIME date, CORRECT_FLAG int",
            "T_POST: T_SENTENCE_ID int, URL, SENTENCE_TEXT, T_USER_ID int",
            "T_DICTATE_ARTICLE_HIS: T_DICTATE_ARTICLE_HIS_ID int, USER_ID int, T_SENTENCE_ID int, T_CURRENT_TASK_ID int, T_ARTICLE_ID int, TEXT, RIGHT_FLAG int, WORD_NUMBER int, RIGHT_WORD_NUMBER int, BEGIN_TIME date, END_TIME date, DICTATE_SPEED decimal",
            "ERROR: ERROR_ID int, MESSAGE, STACKTRACE, SYSTEM_ID int, ARISETIME date, OPERATE_PERSON_CODE, OPERATE_PERSON_NAME",
            "T_MESSAGE: T_MESSAGE_ID int, USER_INFO_ID int, USER_CODE, FROM_USER int, MESSAGE, SEND_TIME date, DELIVERED int",
            "T_FORUM_POST: T_FORUM_POST_ID int, USER_CODE, TITLE, CONTENT",
        };

        public readonly DataSet Data = new DataSet("ZalleVex");
        private readonly string m_UpdateFolder;
        private HttpListener m_Listener;

        public Service(string seedFile, string updateFolder)
        {
            m_UpdateFolder = updateFolder;
            foreach (string line in Schema)
            {
                string[] parts = line.Split(':');
                DataTable table = Data.Tables.Add(parts[0]);
                foreach (string column in parts[1].Split(','))
                {
                    string[] c = column.Trim().Split(' ');
                    string type = c.Length > 1 ? c[1] : "";
                    table.Columns.Add(c[0], type == "int" ? typeof(int) : type == "decimal" ? typeof(decimal) : type == "date" ? typeof(DateTime) : typeof(string));
                }
                table.PrimaryKey = new[] { table.Columns[0] };
            }
            Data.ReadXml(seedFile, XmlReadMode.IgnoreSchema);
            Data.AcceptChanges();
        }

        public void Start(int port)
        {
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_Listener.Start();
            m_Listener.BeginGetContext(OnContext, null);
        }

        public void Stop()
        {
            m_Listener.Close();
        }

        private void OnContext(IAsyncResult ar)
        {
            HttpListenerContext context;
            try
            {
                context = m_Listener.EndGetContext(ar);
                m_Listener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return;
            }
            System.Threading.Interlocked.Increment(ref m_InFlight);
            try
            {
                byte[] reply = Handle(context.Request);
                context.Response.ContentLength64 = reply.Length;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
            m_LastRequest = DateTime.Now;
            System.Threading.Interlocked.Decrement(ref m_InFlight);
        }

        private int m_InFlight;
        private DateTime m_LastRequest = DateTime.Now;

        /// <summary>True when no request is being answered and none came for the given time.</summary>
        public bool IsQuiet(TimeSpan time)
        {
            return m_InFlight == 0 && DateTime.Now - m_LastRequest > time;
        }

        private byte[] Handle(HttpListenerRequest request)
        {
            string page = request.Url.AbsolutePath.ToLowerInvariant();
            var query = request.QueryString;
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            string text;
            if (query["ClearCushion"] != null)
            {
                text = "end";
            }
            else if (page.EndsWith("/pageservicegate35.aspx"))
            {
                text = Gate(query["ServiceMethod"], body);
            }
            else if (page.EndsWith("/bbslist.aspx"))
            {
                text = request.LocalEndPoint.Address.ToString();
            }
            else if (page.EndsWith("/alertpublic.aspx"))
            {
                text = "欢迎使用 ZalleVex 英语听写！";
            }
            else if (page.EndsWith("/audolib30.aspx"))
            {
                byte[] file = query["normalFlag"] != null ? UpdateFile(query["FileName"]) : SentenceAudio(query["FileName"]);
                if (query["Flag"] == "check")
                {
                    text = Sign(file.Length.ToString());
                }
                else
                {
                    int start = Math.Min(file.Length, int.Parse(query["StartPos"] ?? "0"));
                    byte[] rest = new byte[file.Length - start];
                    Array.Copy(file, start, rest, 0, rest.Length);
                    return rest;
                }
            }
            else if (page.EndsWith("/update35.aspx"))
            {
                text = Sign(UpdateManifest(query["n"]));
            }
            else if (page.EndsWith("/bbs/default.aspx"))
            {
                text = query["g"] == "newlogin" ? ForumPost(body) : ForumPage(query["t"]);
            }
            else
            {
                throw new FileNotFoundException(page);
            }
            return Encoding.UTF8.GetBytes(text);
        }

        /// <summary>The signed reply: S, the MD5 of S as the client's VerifyResponse reads it, and three more characters.</summary>
        public static string Sign(string s)
        {
            byte[] hash = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(s));
            return s + BitConverter.ToString(hash) + "-00";
        }

        private static string Base64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        private static string FromBase64(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }

        /// <summary>PageServiceGate35.aspx: checks the request's MD5, runs the service and signs the answer.</summary>
        private string Gate(string method, string body)
        {
            if (body.Length < 50)
            {
                return "Request failed";
            }
            string xml = FromBase64(body.Substring(0, body.Length - 50));
            byte[] hash = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(xml));
            if (BitConverter.ToString(hash) != body.Substring(body.Length - 50, 47))
            {
                return "Request failed";
            }
            XmlDocument request = new XmlDocument();
            request.LoadXml(xml);
            string serviceCode = Value(request, "serviceCode");
            string docXml = Value(request, "docXml");
            string dsInput = Value(request, "strdsInput");
            XmlDocument param = new XmlDocument();
            param.LoadXml(string.IsNullOrEmpty(docXml) ? "<Param/>" : FromBase64(docXml));
            DataSet input = string.IsNullOrEmpty(dsInput) ? null
                : (DataSet)new BinaryFormatter().Deserialize(new MemoryStream(Convert.FromBase64String(dsInput)));
            lock (Data)
            {
                try
                {
                    if (method == "RequestService")
                    {
                        MemoryStream ms = new MemoryStream();
                        new BinaryFormatter().Serialize(ms, Select(param));
                        return Sign(Convert.ToBase64String(ms.ToArray()));
                    }
                    return Sign(Base64(Run(serviceCode, param, input)));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(serviceCode + ": " + ex);
                    Data.RejectChanges();
                    return Sign(method == "RequestService" ? "" : Base64("-1"));
                }
            }
        }

        /// <summary>A parameter's value, or null when the request doesn't carry it.</summary>
        private static string Value(XmlDocument doc, string name)
        {
            XmlElement element = doc.DocumentElement[name];
            return element == null ? null : element.InnerText;
        }

        private int IntValue(XmlDocument doc, string name)
        {
            return int.Parse(Value(doc, name));
        }

        private string Run(string serviceCode, XmlDocument p, DataSet input)
        {
            switch (serviceCode)
            {
                case "GetFieldFrom":
                    DataRow[] rows = Rows(Value(p, "TableName"), Value(p, "filter"));
                    return rows.Length > 0 ? rows[0][Value(p, "FieldName")].ToString() : "";
                case "GetPrimaryKey":
                    return NewKey(Value(p, "TableName"), IntValue(p, "Count")).ToString();
                case "GetSysteDate":
                    return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                case "UpdateMultiTable":
                    return UpdateMultiTable(input).ToString();
            }
            return Workflow(serviceCode, p);
        }

        /// <summary>Rows of a table matching a filter as the client writes it; a trailing " order by COLUMN" sorts them.</summary>
        private DataRow[] Rows(string tableName, string filter)
        {
            string sort = "";
            filter = filter ?? "";
            int orderBy = filter.IndexOf("order by", StringComparison.OrdinalIgnoreCase);
            if (orderBy >= 0)
            {
                sort = filter.Substring(orderBy + 8).Trim();
                filter = filter.Substring(0, orderBy);
            }
            return Data.Tables[tableName].Select(filter, sort);
        }

        private DataSet Select(XmlDocument p)
        {
            string tableName = Value(p, "TableName");
            DataTable result;
            if (Value(p, "Code") == "USER_STATIC")
            {
                result = UserStatic(Value(p, "filter"));
            }
            else
            {
                result = Data.Tables[tableName].Clone();
                foreach (DataRow row in Rows(tableName, Value(p, "filter")))
                {
                    result.ImportRow(row);
                }
            }
            result.TableName = "E_" + tableName;
            DataSet ds = new DataSet();
            ds.Tables.Add(result);
            return ds;
        }

        /// <summary>The learner's totals from the judge records that match the filter.</summary>
        private DataTable UserStatic(string filter)
        {
            DataTable result = new DataTable();
            string[] names = { "WORD_TOTAL_NUMBER", "RIGHT_WORD_NUMBER", "TOTAL_SENTENCE_NUMBER", "WRONG_SENTENCE_NUMBER" };
            foreach (string name in names)
            {
                result.Columns.Add(name, typeof(int));
            }
            DataRow[] rows = Rows("T_DICTATE_ARTICLE_HIS", filter);
            int words = 0, rightWords = 0, wrong = 0;
            foreach (DataRow row in rows)
            {
                words += (int)row["WORD_NUMBER"];
                rightWords += (int)row["RIGHT_WORD_NUMBER"];
                wrong += (int)row["RIGHT_FLAG"] == 1 ? 0 : 1;
            }
            result.Rows.Add(words, rightWords, rows.Length, wrong);
            return result;
        }

        /// <summary>Reserves count keys of a table and returns the first.</summary>
        private int NewKey(string tableName, int count)
        {
            DataTable table = Data.Tables[tableName];
            object max = table.Compute("MAX(" + table.Columns[0].ColumnName + ")", "");
            int key = (max is DBNull ? 0 : Convert.ToInt32(max)) + 1;
            int reserved;
            m_Reserved.TryGetValue(tableName, out reserved);
            key = Math.Max(key, reserved + 1);
            m_Reserved[tableName] = key + Math.Max(count, 1) - 1;
            return key;
        }

        private readonly Dictionary<string, int> m_Reserved = new Dictionary<string, int>();

        /// <summary>Applies the added, changed and deleted rows of tables E_X to table X by its key; other columns are ignored.</summary>
        private int UpdateMultiTable(DataSet changes)
        {
            int count = 0;
            if (changes == null)
            {
                return 0;
            }
            foreach (DataTable changed in changes.Tables)
            {
                DataTable table = Data.Tables[changed.TableName.Substring(2)];
                string key = table.Columns[0].ColumnName;
                foreach (DataRow row in changed.Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                    {
                        DataRow old = table.Rows.Find(row[key, DataRowVersion.Original]);
                        if (old != null) old.Delete();
                    }
                    else if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                    {
                        DataRow target = table.Rows.Find(row[key]);
                        if (target == null)
                        {
                            target = table.NewRow();
                        }
                        foreach (DataColumn column in changed.Columns)
                        {
                            if (table.Columns.Contains(column.ColumnName))
                            {
                                target[column.ColumnName] = row[column];
                            }
                        }
                        if (target.RowState == DataRowState.Detached)
                        {
                            table.Rows.Add(target);
                        }
                    }
                    else
                    {
                        continue;
                    }
                    count++;
                }
            }
            Data.AcceptChanges();
            return count;
        }

        /// <summary>A sentence's audio, made here: an 8 kHz WAV with a short tone for each word.</summary>
        private byte[] SentenceAudio(string sentenceId)
        {
            DataRow sentence;
            lock (Data)
            {
                sentence = Data.Tables["T_SENTENCE"].Rows.Find(int.Parse(sentenceId));
            }
            if (sentence == null)
            {
                return new byte[0];
            }
            string[] words = sentence["TEXT"].ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            const int rate = 8000, perWord = 2400;
            byte[] samples = new byte[rate / 4 + words.Length * perWord];
            for (int i = 0; i < samples.Length; i++)
            {
                int w = (i - rate / 4) / perWord;
                bool tone = i >= rate / 4 && (i - rate / 4) % perWord < perWord * 2 / 3;
                samples[i] = (byte)(128 + (tone ? 60 * Math.Sin(2 * Math.PI * (300 + 40 * words[w].Length) * i / rate) : 0));
            }
            MemoryStream ms = new MemoryStream();
            BinaryWriter wav = new BinaryWriter(ms);
            wav.Write(Encoding.ASCII.GetBytes("RIFF"));
            wav.Write(36 + samples.Length);
            wav.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            wav.Write(16);
            wav.Write((short)1);
            wav.Write((short)1);
            wav.Write(rate);
            wav.Write(rate);
            wav.Write((short)1);
            wav.Write((short)8);
            wav.Write(Encoding.ASCII.GetBytes("data"));
            wav.Write(samples.Length);
            wav.Write(samples);
            return ms.ToArray();
        }
    }
}
