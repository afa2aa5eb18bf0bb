// Test helpers: one thread for all forms, message pumping, answers to modal dialogs, private members,
// and a web service stand-in per test on a free port.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalleVex.Tests
{
    public static class Harness
    {
        private static readonly BlockingCollection<Action> s_Queue = new BlockingCollection<Action>();
        private static readonly Dictionary<Type, Action<Form>> s_Answers = new Dictionary<Type, Action<Form>>();
        private static readonly HashSet<Form> s_Answered = new HashSet<Form>();
        private static readonly List<Form> s_Dialogs = new List<Form>();

        /// <summary>
        /// Disposes the windows that are open and the dialogs that were shown (ShowDialog leaves them
        /// undisposed, and Mono's finalizer fails on a form that had an owner). The windows first stop
        /// hearing from their downloads and requests, and the calls already on their way run while the
        /// windows are still open: such a call runs even on a disposed window, and a level-test window
        /// would then play its sentences and open SelectDifficulty with ShowDialog, which nothing answers.
        /// </summary>
        public static void CloseAll()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) Detach(form);
            Application.DoEvents();
            foreach (Form form in Application.OpenForms.Cast<Form>().Concat(s_Dialogs).ToList()) form.Dispose();
            s_Dialogs.Clear();
            s_Answered.Clear();
        }

        /// <summary>Clears the handlers that the window's downloads and service requests call back.</summary>
        private static void Detach(Form form)
        {
            BindingFlags fields = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            foreach (object held in form.GetType().GetFields(fields).Select(field => field.GetValue(form)))
            {
                if (!(held is TaskManage || (held != null && held.GetType().Name == "ThreadRequestService"))) continue;
                foreach (FieldInfo handler in held.GetType().GetFields(fields).Where(field => typeof(Delegate).IsAssignableFrom(field.FieldType)))
                {
                    handler.SetValue(held, null);
                }
            }
        }

        /// <summary>The text of every message box shown, in order.</summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>How message boxes are answered.</summary>
        public static DialogResult MessageAnswer = DialogResult.Yes;

        /// <summary>Message boxes are answered once this holds, as a learner takes a moment to answer.</summary>
        public static Func<bool> MessageAnswerWhen = () => true;

        static Harness()
        {
            Thread ui = new Thread(() =>
            {
                System.Windows.Forms.Timer watcher = new System.Windows.Forms.Timer { Interval = 50 };
                watcher.Tick += delegate { AnswerDialogs(); };
                watcher.Start();
                foreach (Action action in s_Queue.GetConsumingEnumerable())
                {
                    action();
                }
            });
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
        }

        /// <summary>Runs the action on the forms' thread and waits for it.</summary>
        public static void OnUi(Action action)
        {
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            s_Queue.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            done.WaitOne();
            if (error != null) ExceptionDispatchInfo.Capture(error is TargetInvocationException ? error.InnerException : error).Throw();
        }

        /// <summary>Pumps messages (on the forms' thread) until the condition holds.</summary>
        public static void Pump(Func<bool> until, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!until())
            {
                if (DateTime.Now > end) throw new TimeoutException("condition not met in " + seconds + " s");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Answers the next modal dialogs of type T with the action.</summary>
        public static void Answer<T>(Action<T> action) where T : Form
        {
            s_Answers[typeof(T)] = f => action((T)f);
        }

        private static void AnswerDialogs()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.Visible || s_Answered.Contains(form)) continue;
                bool messageBox = form.GetType().Name == "MessageBoxForm";
                if (messageBox && !MessageAnswerWhen()) continue;
                if (form.Modal) s_Dialogs.Add(form);
                if (messageBox)
                {
                    s_Answered.Add(form);
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    Messages.Add(text == null ? "" : (string)text.GetValue(form));
                    form.DialogResult = MessageAnswer;
                }
                else if (form.Modal && s_Answers.ContainsKey(form.GetType()))
                {
                    s_Answered.Add(form);
                    s_Answers[form.GetType()](form);
                }
            }
        }

        /// <summary>
        /// Gets past the "expired" alert the way a learner would: recharges with a card, the billing
        /// stand-in set paid by this test's own call. The account check itself still answers "expired".
        /// </summary>
        public static void RechargeWhenAlerted()
        {
            ZalleVexServer.Service.SetPaidForTest(true);
            Answer<AlertRecharge>(alert => Later(alert, () => Call(alert, "button_Recharge_Click", null, EventArgs.Empty)));
            Answer<Rechange>(form => Later(form, () =>
            {
                FillCard(form);
                Call(form, "button_OK_Click", null, EventArgs.Empty);
            }));
        }

        /// <summary>Opens the study window through Model, as the program does, behind the account check.</summary>
        public static Listen OpenStudyWindow(Common common)
        {
            RechargeWhenAlerted();
            return Open<Listen>(new Model(), "Dictate", common);
        }

        public static void FillCard(Rechange form)
        {
            Get<TextBox>(form, "textBox_CardNo").Text = "CARD-001";
            Get<TextBox>(form, "textBox_CardPassword").Text = "8888";
        }

        /// <summary>Runs the action on the form's thread once the current event has returned.</summary>
        public static void Later(Control control, Action action)
        {
            control.BeginInvoke(action);
        }

        /// <summary>Opens a window by name through Model, as the program does, and returns it.</summary>
        public static T Open<T>(Model model, string name, Common common) where T : Form
        {
            model.ShowWindow(name, common);
            return Application.OpenForms.OfType<T>().Last(form => !form.IsDisposed);
        }

        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo info = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length);
            try { return info.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>A test with a service stand-in of its own.</summary>
    public abstract class ServiceTest : IDisposable
    {
        protected readonly ServerFixture m_Server = new ServerFixture();

        public virtual void Dispose()
        {
            m_Server.Dispose();
        }
    }

    /// <summary>A web service stand-in with fresh seed data, on a free port, and a client of user 001.</summary>
    public class ServerFixture : IDisposable
    {
        public readonly ZalleVexServer.Service Service;
        public readonly string Url;

        public ServerFixture(int port = 0)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            UpdateFolder = Path.Combine(Path.GetTempPath(), "zallevex-update-" + Guid.NewGuid());
            Directory.CreateDirectory(UpdateFolder);
            Service = new ZalleVexServer.Service(Path.Combine(folder, "Seed.xml"), UpdateFolder);
            port = port == 0 ? Harness.FreePort() : port;
            Service.Start(port);
            Url = "http://127.0.0.1:" + port + "/";
        }

        public string UpdateFolder { get; private set; }

        public Common Client(string userCode = "001", int userId = 1)
        {
            return new Common(Url, userCode, userId) { g_Password = "123456" };
        }

        /// <summary>A copy of the service's table, taken while no request changes it.</summary>
        public System.Data.DataTable Table(string name)
        {
            lock (Service.Data)
            {
                return Service.Data.Tables[name].Copy();
            }
        }

        /// <summary>
        /// Closes the windows and lets the downloads they started end while the service is still up.
        /// </summary>
        public void Dispose()
        {
            Harness.OnUi(() =>
            {
                Harness.CloseAll();
                Harness.Pump(() => Service.IsQuiet(TimeSpan.FromSeconds(1)));
            });
        }
    }

    /// <summary>
    /// A service that answers each request with what its function gives for the request's address
    /// (null: a failure, status 500), and keeps the addresses it was asked for.
    /// </summary>
    public class FakeService : IDisposable
    {
        private readonly HttpListener m_Listener = new HttpListener();
        public readonly ConcurrentQueue<string> Asked = new ConcurrentQueue<string>();
        public readonly string Url = "http://127.0.0.1:" + Harness.FreePort() + "/";
        private DateTime m_LastRequest = DateTime.Now;

        public FakeService(Func<string, string> answer)
        {
            m_Listener.Prefixes.Add(Url);
            m_Listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = m_Listener.GetContext();
                        Asked.Enqueue(context.Request.Url.PathAndQuery);
                        string text = answer(context.Request.Url.PathAndQuery);
                        byte[] body = text == null ? null : Encoding.UTF8.GetBytes(text);
                        if (body == null) context.Response.StatusCode = 500;
                        else context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                        m_LastRequest = DateTime.Now;
                    }
                }
                catch (Exception) { } // closed
            }) { IsBackground = true }.Start();
        }

        /// <summary>Once no request has come for a second, how many addresses contain the text.</summary>
        public int AskedWhenQuiet(string part)
        {
            Harness.Pump(() => DateTime.Now - m_LastRequest > TimeSpan.FromSeconds(1));
            return Asked.Count(address => address.Contains(part));
        }

        public void Dispose()
        {
            m_Listener.Close();
        }
    }
}
