using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// Download of a file the server names by absolute URL (for example a configuration file).
  /// </summary>
  public class WRestFileDownload : WRestApiBase
  {
    /// <summary>
    /// Download fileUrl into localFilePath; returns the HTTP status.
    /// </summary>
    public int Get(string fileUrl, string localFilePath)
    {
      Log.TraceEnter();

      int n = GetUrlDownload(fileUrl, localFilePath);

      Log.TraceExit(string.Format("{0}", n));
      return n;
    }
  }
}
