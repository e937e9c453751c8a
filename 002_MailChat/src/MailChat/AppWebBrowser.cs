namespace MailChat
{
    /// <summary>
    /// 程序内网页用的浏览器内核
    /// </summary>
    public enum AppWebBrowser
    {
        IeKernel_HtmlRender,
        IeKernel_Ie11,
        IeKernel_Ie10,
#if Internal
        CefSharp
#endif
    }
}
