namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// Request without a body (GET).
  /// </summary>
  public class WHttpGetRequest : WHttpRequest
  {
    public WHttpGetRequest() : base("GET", null)
    {
    }
  }
}
