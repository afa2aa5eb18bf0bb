/*
 * Creates a window by name and shows it modelessly. The four recognised names map to Listen,
 * Review, Test and CorrectMaterial, and each window is given the shared Common and this Model.
 */
namespace ZalleVex
{
    using System.Windows.Forms;

    /// <summary>
    /// 窗口管理：按名称创建并显示各窗口
    /// </summary>
    public class Model
    {
        public bool g_MessageFormFlag = false;
        public string g_PageName = "";
        public bool g_NewArticleFlag = false;
        public Listen m_Dictate = null;
        /// <summary>
        /// Class passed to each Test window. Set it with SetTestClass before asking for "Test",
        /// otherwise Test gets an empty string.
        /// </summary>
        private string m_TestClass = "";

        public void SetTestClass(string testClass)
        {
            m_TestClass = testClass;
        }

        /// <summary>
        /// 显示窗口（Show：调用者随后会释放自己）；没有对应窗口的名称什么也不做
        /// </summary>
        public void ShowWindow(string windowName, Common common)
        {
            Form form = null;
            switch (windowName)
            {
                case "Dictate":
                    form = new Listen(common, this);
                    break;
                case "Review":
                    form = new Review(common, this);
                    break;
                case "Test":
                    form = new Test(common, this, m_TestClass);
                    break;
                case "CorrectMaterial":
                    form = new CorrectMaterial(common, this);
                    break;
            }
            // An unknown name leaves form null, so nothing is shown.
            if (form != null)
            {
                form.Show();
            }
        }
    }
}
