namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Web browser BeforeNavigate2 Event handler delegate
    /// </summary>
    /// <param name="sender">Calling object</param>
    public delegate void WebBrowserBeforeNavigate2EventHandler(object sender, ref object URL,
            ref object flags, ref object targetFrameName,
            ref object postData, ref object headers,
            ref bool cancel);

    /// <summary>
    /// Web browser Navigate Error Event handler delegate
    /// </summary>
    /// <param name="sender">Calling object</param>
    public delegate void WebBrowserNavigateErrorEventHandler(object sender,
            ref object URL, ref object frame,
            ref object statusCode, ref bool cancel);
}
