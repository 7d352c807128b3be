using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Application Extensions resource.
  /// </summary>
  public class WRestAppExtensions : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "settings/app-extensions";

    public WRestAppExtensions()
    {
      Operation = OPERATION;
    }

    private string Operation
    {
      get;
      set;
    }

    /// <summary>
    /// Get method.
    /// </summary>
    public GetData Get()
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      GetData r = Get<GetData>(Operation, Query);

      sw.Stop();
      Log.Debug(string.Format("operation: {0}, query: {1}, performance: {2} ms", Operation, Query, sw.ElapsedMilliseconds));

      Log.TraceExit(string.Format("{0}", r));
      return r;
    }

    /// <summary>
    /// Retrieve function return value.
    /// </summary>
    [DataContract]
    public class GetData
    {
      [DataMember(Name = "data")]
      public AppExtension[] Items
      {
        get; protected set;
      }
    }

    /// <summary>
    /// a registered application extension.
    /// </summary>
    [DataContract]
    public class AppExtension
    {
      [DataMember(Name = "id")]
      public string Id { get; protected set; }

      [DataMember(Name = "name")]
      public string Name { get; protected set; }

      [DataMember(Name = "last_file_updated_date")]
      public string LastFileUpdatedDate { get; protected set; }

      [DataMember(Name = "publisher_organization")]
      public string PublisherOrganization { get; protected set; }

      [DataMember(Name = "publisher_website")]
      public string PublisherWebsite { get; protected set; }

      [DataMember(Name = "links_package_href")]
      public string LinksPackageHref { get; protected set; }
    }
  }
}
