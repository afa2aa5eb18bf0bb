/*
 * Starts the program from the command line. Start connects, stores the user code and password and
 * looks up the user id; Main then opens the Dictate window and runs the message loop.
 */
namespace ZalleVex
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// 程序入口：ZalleVex.exe 用户代码 密码
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Common common = Start(args);
            if (common == null)
            {
                // Start has already shown the reason, so the process simply ends.
                return;
            }
            new Model().ShowWindow("Dictate", common);
            // With no main form, the loop keeps running after the Dictate window closes, until
            // Application.Exit is called.
            Application.Run();
        }

        /// <summary>
        /// 连接服务器并找到用户；失败时提示并返回 null
        /// </summary>
        public static Common Start(string[] args)
        {
            Common common = new Common();
            if (!common.Init_Url())
            {
                return null;
            }
            if (args.Length < 2)
            {
                MessageBox.Show("用法：ZalleVex.exe 用户代码 密码");
                return null;
            }
            common.userCode = args[0];
            common.g_Password = args[1];
            // Apostrophes are doubled for the SQL literal, so O'Neil becomes 'O''Neil'.
            object userId = common.GetFieldFrom("USER_INFO", "USER_INFO_ID", string.Format("USER_CODE = '{0}'", args[0].Replace("'", "''")), null);
            common.USER_INFO_ID = common.ConvertToInt(userId);
            if (common.USER_INFO_ID <= 0)
            {
                MessageBox.Show("用户不存在：" + args[0]);
                return null;
            }
            return common;
        }
    }
}
