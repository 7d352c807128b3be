using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Document Lock resource: check out (lock) and unlock a document.
  /// </summary>
  public class WRestDocumentLock : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/documents/{1}/lock";

    public WRestDocumentLock(string library, string docId)
    {
      Operation = string.Format(OPERATION, library, docId);
    }

    private string Operation
    {
      get;
      set;
    }

    /// <summary>
    /// Lock the document. Returns the HTTP status.
    /// </summary>
    public int Post(string checkoutPath, string comments, string location, DateTime dueDate)
    {
      Log.TraceEnter();

      int n = Post<PostData>(Operation, new PostData()
      {
        CheckoutPath = checkoutPath,
        Comments = comments,
        Location = location,
        DueDate = (dueDate == DateTime.MinValue) ? null : WRestJsonConvert.SerializeDateTime(dueDate)
      });

      Log.TraceExit(string.Format("{0}", n));
      return n;
    }

    /// <summary>
    /// Unlock the document. Returns the HTTP status.
    /// </summary>
    public int Delete()
    {
      Log.TraceEnter();

      int n = Delete(Operation);

      Log.TraceExit(string.Format("{0}", n));
      return n;
    }

    [DataContract]
    public class PostData
    {
      [DataMember(Name = "checkout_path", EmitDefaultValue = false)]
      public string CheckoutPath { get; set; }

      [DataMember(Name = "comments", EmitDefaultValue = false)]
      public string Comments { get; set; }

      [DataMember(Name = "location", EmitDefaultValue = false)]
      public string Location { get; set; }

      [DataMember(Name = "due_date", EmitDefaultValue = false)]
      public string DueDate { get; set; }
    }
  }
}
