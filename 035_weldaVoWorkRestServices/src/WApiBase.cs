using System;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// Outcome of the last request an API object sent: HTTP status, error text, exception and raw
  /// response body. Agents copy these after each call.
  /// </summary>
  public abstract class WApiBase
  {
    /// <summary>
    /// HTTP status code of the last response; 0 when no response arrived.
    /// </summary>
    public int LastReturnCode
    {
      get; protected set;
    }

    /// <summary>
    /// Error text of the last request (the response body of a failed request, or an exception message).
    /// </summary>
    public string LastRequestError
    {
      get; protected set;
    } = string.Empty;

    /// <summary>
    /// Exception raised by the last request, if any.
    /// </summary>
    public Exception LastRequestException
    {
      get; protected set;
    }

    /// <summary>
    /// Raw body of the last response.
    /// </summary>
    public string LastResponse
    {
      get; protected set;
    } = string.Empty;

    /// <summary>
    /// Clears the outcome before a new request.
    /// </summary>
    protected void ClearStatus()
    {
      LastReturnCode = 0;
      LastRequestError = string.Empty;
      LastRequestException = null;
      LastResponse = string.Empty;
    }
  }
}
