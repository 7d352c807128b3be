using System;
using System.IO;
using System.Text;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// Base of the REST resource classes. A resource names its operation relative to the
  /// connector's customer REST endpoint, e.g. "libraries/{lib}/documents/{id}/download", and sends
  /// it with the connector's token. The outcome of the last call is in the WApiBase members. When
  /// the server answers 401 and the connector allows it, the connector logs in again and the call
  /// is sent once more.
  /// </summary>
  public abstract class WRestApiBase : WApiBase
  {
    /// <summary>
    /// Connector giving the endpoint and token.
    /// </summary>
    public IWRestConnector Connector
    {
      get; set;
    }

    /// <summary>
    /// Query parameters sent with GET requests.
    /// </summary>
    public WRestApiQuery Query
    {
      get;
    } = new WRestApiQuery();

    /// <summary>
    /// Full URL of an operation with its query.
    /// </summary>
    protected string BuildUrl(string operation, IWRestQuery query)
    {
      if (Connector == null)
      {
        throw new InvalidOperationException("no connector");
      }

      StringBuilder sb = new StringBuilder(Connector.CustomerRestEndPoint.TrimEnd('/'));
      sb.Append('/').Append(operation.TrimStart('/'));
      string q = (query == null) ? string.Empty : new WRestApiQuery().Add(query).ToString();
      if (q.Length > 0)
      {
        sb.Append('?').Append(q);
      }
      return sb.ToString();
    }

    /// <summary>
    /// Sends one request; on 401 retries once after the connector has logged in again.
    /// </summary>
    private int Send(string method, string url, string body, Stream output)
    {
      return Send(method, url, body == null ? null : Encoding.UTF8.GetBytes(body), "application/json", output);
    }

    private int Send(string method, string url, byte[] body, string contentType, Stream output)
    {
      ClearStatus();
      int status = SendOnce(method, url, body, contentType, output);
      if (status == 401 && !Connector.ReloginDisallowed)
      {
        object oldToken = Connector.Token;
        Connector.AutoLogin(true);
        if (Connector.Token != null && !Equals(oldToken, Connector.Token))
        {
          output.SetLength(0);
          status = SendOnce(method, url, body, contentType, output);
        }
      }
      return status;
    }

    private int SendOnce(string method, string url, byte[] body, string contentType, Stream output)
    {
      WHttpRequest req = new WHttpRequest(method, contentType)
      {
        AuthToken = Connector.Token?.ToString()
      };
      try
      {
        req.Send(url, body, output);
      }
      catch (Exception ex)
      {
        LastRequestException = ex;
        LastRequestError = ex.Message;
        Log.Error(string.Format("{0} {1}", method, url), ex);
        return LastReturnCode = 0;
      }

      LastReturnCode = req.LastReturnCode;
      if (!Succeeded)
      {
        output.Position = 0;
        LastRequestError = new StreamReader(output, Encoding.UTF8).ReadToEnd();
        LastResponse = LastRequestError;
      }
      return LastReturnCode;
    }

    /// <summary>
    /// True when the last status is 2xx.
    /// </summary>
    protected bool Succeeded
    {
      get
      {
        return LastReturnCode >= 200 && LastReturnCode <= 299;
      }
    }

    /// <summary>
    /// Sends a request with a JSON body (or none) and returns the JSON answer of a successful call, else null.
    /// </summary>
    private string SendJson(string method, string url, string body)
    {
      using (MemoryStream ms = new MemoryStream())
      {
        Send(method, url, body, ms);
        if (!Succeeded)
        {
          return null;
        }
        LastResponse = Encoding.UTF8.GetString(ms.ToArray());
        return LastResponse;
      }
    }

    /// <summary>
    /// GET an operation and read its answer as T; default(T) when the call fails.
    /// </summary>
    protected T Get<T>(string operation, IWRestQuery query)
    {
      string json = SendJson("GET", BuildUrl(operation, query), null);
      return ReadAnswer<T>(json);
    }

    /// <summary>
    /// GET an operation's content into a file. Returns the number of bytes written; 0 when the call
    /// fails (the file is then left unchanged).
    /// </summary>
    protected int GetDownload(string operation, string localFilePath, IWRestQuery query)
    {
      using (MemoryStream ms = new MemoryStream())
      {
        Send("GET", BuildUrl(operation, query), null, ms);
        if (!Succeeded)
        {
          return 0;
        }
        byte[] data = ms.ToArray();
        File.WriteAllBytes(localFilePath, data);
        return data.Length;
      }
    }

    /// <summary>
    /// POST a JSON body and read the answer as TOut; default(TOut) when the call fails.
    /// </summary>
    protected TOut Post<TIn, TOut>(string operation, TIn data)
    {
      string json = SendJson("POST", BuildUrl(operation, null), WRestJsonConvert.ToJsonString(data));
      return ReadAnswer<TOut>(json);
    }

    /// <summary>
    /// POST a JSON body. Returns the HTTP status.
    /// </summary>
    protected int Post<TIn>(string operation, TIn data)
    {
      SendJson("POST", BuildUrl(operation, null), WRestJsonConvert.ToJsonString(data));
      return LastReturnCode;
    }

    /// <summary>
    /// PUT a JSON body. Returns the HTTP status.
    /// </summary>
    protected int Put<TIn>(string operation, TIn data)
    {
      SendJson("PUT", BuildUrl(operation, null), WRestJsonConvert.ToJsonString(data));
      return LastReturnCode;
    }

    /// <summary>
    /// DELETE an operation. Returns the HTTP status.
    /// </summary>
    protected int Delete(string operation)
    {
      SendJson("DELETE", BuildUrl(operation, null), null);
      return LastReturnCode;
    }

    /// <summary>
    /// Sends a file with its profile as multipart/form-data ("profile" JSON part, "file" part) and
    /// reads the answer as TOut; default(TOut) when the call fails.
    /// </summary>
    protected TOut SendFile<TIn, TOut>(string method, string operation, TIn profile, string filePath)
    {
      string boundary = "----" + Guid.NewGuid().ToString("N");
      using (MemoryStream body = new MemoryStream())
      {
        byte[] head = Encoding.UTF8.GetBytes(string.Format(
          "--{0}\r\nContent-Disposition: form-data; name=\"profile\"\r\nContent-Type: application/json\r\n\r\n{1}\r\n" +
          "--{0}\r\nContent-Disposition: form-data; name=\"file\"; filename=\"{2}\"\r\nContent-Type: application/octet-stream\r\n\r\n",
          boundary, WRestJsonConvert.ToJsonString(profile), Path.GetFileName(filePath)));
        body.Write(head, 0, head.Length);
        byte[] content = File.ReadAllBytes(filePath);
        body.Write(content, 0, content.Length);
        byte[] tail = Encoding.UTF8.GetBytes(string.Format("\r\n--{0}--\r\n", boundary));
        body.Write(tail, 0, tail.Length);

        using (MemoryStream ms = new MemoryStream())
        {
          Send(method, BuildUrl(operation, null), body.ToArray(), "multipart/form-data; boundary=" + boundary, ms);
          if (!Succeeded)
          {
            return default(TOut);
          }
          LastResponse = Encoding.UTF8.GetString(ms.ToArray());
          return ReadAnswer<TOut>(LastResponse);
        }
      }
    }

    /// <summary>
    /// PATCH a JSON body. Returns the HTTP status.
    /// </summary>
    protected int Patch<TIn>(string operation, TIn data)
    {
      SendJson("PATCH", BuildUrl(operation, null), WRestJsonConvert.ToJsonString(data));
      return LastReturnCode;
    }

    /// <summary>
    /// GET an absolute URL's content into a file. Returns the HTTP status.
    /// </summary>
    protected int GetUrlDownload(string url, string localFilePath)
    {
      using (MemoryStream ms = new MemoryStream())
      {
        Send("GET", url, null, null, ms);
        if (Succeeded)
        {
          File.WriteAllBytes(localFilePath, ms.ToArray());
        }
        return LastReturnCode;
      }
    }

    private T ReadAnswer<T>(string json)
    {
      if (string.IsNullOrEmpty(json))
      {
        return default(T);
      }
      try
      {
        return WRestJsonConvert.FromJsonString<T>(json);
      }
      catch (Exception ex)
      {
        LastRequestException = ex;
        LastRequestError = ex.Message;
        Log.Error("invalid JSON answer", ex);
        return default(T);
      }
    }
  }
}
