using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Document File resource: check in a file with its check-in options.
  /// </summary>
  public class WRestDocumentFile : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/documents/{1}/file";

    public WRestDocumentFile(string library, string docId)
    {
      Operation = string.Format(OPERATION, library, docId);
    }

    private string Operation
    {
      get;
      set;
    }

    /// <summary>
    /// check in the file; returns the resulting document profile, null when the call fails.
    /// </summary>
    public ResponseData Put(string uploadFilePath, string comments, bool keepLocked, string checkoutPath)
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      ResponseData r = SendFile<UploadData, ResponseData>("PUT", Operation, new UploadData()
      {
        Comments = comments,
        KeepLocked = keepLocked,
        CheckoutPath = checkoutPath
      }, uploadFilePath);

      sw.Stop();
      Log.Debug(string.Format("operation: {0}, performance: {1} ms", Operation, sw.ElapsedMilliseconds));

      Log.TraceExit(r?.Profile?.Id ?? "");
      return r;
    }

    /// <summary>
    /// check-in options sent with the file.
    /// </summary>
    [DataContract]
    public class UploadData
    {
      [DataMember(Name = "comments", EmitDefaultValue = false)]
      public string Comments { get; set; }

      [DataMember(Name = "keep_locked")]
      public bool KeepLocked { get; set; }

      [DataMember(Name = "checkout_path", EmitDefaultValue = false)]
      public string CheckoutPath { get; set; }
    }

    /// <summary>
    /// response: the document profile.
    /// </summary>
    [DataContract]
    public class ResponseData
    {
      [DataMember(Name = "data")]
      public WRestResponseContracts.DocProfile Profile
      {
        get; protected set;
      }
    }
  }
}
