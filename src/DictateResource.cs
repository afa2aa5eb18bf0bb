namespace ZalleVex
{
    /// <summary>
    /// 下载状态图标（ready、loading、waiting），见 DictateResource.resx
    /// </summary>
    public class DictateResource
    {
    }
}
