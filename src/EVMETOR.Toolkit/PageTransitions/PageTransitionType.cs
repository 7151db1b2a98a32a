namespace EVMETOR.Toolkit.PageTransitions
{
    /// <summary>
    /// 页面切换效果
    /// </summary>
    public enum PageTransitionType
    {
        SlideUpDown
    }
}
