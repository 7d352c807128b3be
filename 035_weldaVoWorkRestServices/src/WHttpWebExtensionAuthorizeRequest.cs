namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// GET request to a web extension's authorize URL; the redirect is not followed, so RedirectUrl
  /// holds where the server sends the browser.
  /// </summary>
  public class WHttpWebExtensionAuthorizeRequest : WHttpRequest
  {
    public WHttpWebExtensionAuthorizeRequest() : base("GET", null)
    {
      AllowAutoRedirect = false;
    }
  }
}
