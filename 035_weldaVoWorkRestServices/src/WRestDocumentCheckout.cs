using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Document Checkout resource.
  /// </summary>
  public class WRestDocumentCheckout : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/documents/{1}/checkout";

    public WRestDocumentCheckout(string library, string docId)
    {
      Operation = string.Format(OPERATION, library, docId);
    }

    private string Operation
    {
      get;
      set;
    }

    /// <summary>
    /// Get the checkout information.
    /// </summary>
    public GetData Get()
    {
      Log.TraceEnter();

      GetData r = Get<GetData>(Operation, Query);

      Log.TraceExit(string.Format("{0}", r?.Item?.CheckoutPath));
      return r;
    }

    /// <summary>
    /// Change the checkout path. Returns the HTTP status.
    /// </summary>
    public int Patch(string checkoutPath)
    {
      Log.TraceEnter();

      int n = Patch<PatchData>(Operation, new PatchData() { CheckoutPath = checkoutPath });

      Log.TraceExit(string.Format("{0}", n));
      return n;
    }

    [DataContract]
    public class GetData
    {
      [DataMember(Name = "data")]
      public WRestResponseContracts.CheckoutInfo Item
      {
        get; protected set;
      }
    }

    [DataContract]
    public class PatchData
    {
      [DataMember(Name = "checkout_path")]
      public string CheckoutPath { get; set; }
    }
  }
}
