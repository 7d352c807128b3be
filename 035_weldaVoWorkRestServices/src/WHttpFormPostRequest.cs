namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// POST request with a form-encoded body.
  /// </summary>
  public class WHttpFormPostRequest : WHttpRequest
  {
    public WHttpFormPostRequest() : base("POST", "application/x-www-form-urlencoded")
    {
    }
  }
}
