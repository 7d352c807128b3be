namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// PUT request with a JSON body.
  /// </summary>
  public class WHttpPutRequest : WHttpRequest
  {
    public WHttpPutRequest() : base("PUT", "application/json")
    {
    }
  }
}
