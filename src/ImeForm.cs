namespace ZalleVex
{
    /// <summary>
    /// 输入法窗口基类
    /// </summary>
    public class ImeForm : System.Windows.Forms.Form
    {
    }
}
