using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WRestRequestContracts = weldaVo.Work.RestServices.WRestRequestContracts;
using WRestResponseContracts = weldaVo.Work.RestServices.WRestResponseContracts;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Email Filing Folder resource.<br/>
  /// </summary>
  /// <example>
  /// create a WRestEmailFilingFolder object, then call its available methods, such as <a href="#getter">Put</a> / <a href="#getter">Delete</a>.
  /// <code>
  /// WRestEmailFilingFolder restService = new WRestEmailFilingFolder(library, sid);
  /// </code>
  /// </example>
  [ExcludeFromCodeCoverage]
  public class WRestEmailFilingFolder : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/filing-folders/{1}";

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="library">Library</param>
    /// <param name="sid">filing folder SID.</param>
    public WRestEmailFilingFolder(string library, long sid)
    {
      // The numeric SID is formatted in current culture; a long renders as plain digits, for
      // example 3202235.
      Operation = string.Format(OPERATION, library, sid);
    }

    /// <summary>
    /// Operation
    /// </summary>
    private string Operation
    {
      get;
      set;
    }

    /// <summary>
    /// Modify a folder's name and email folder mapping, but not both at the same time.
    /// </summary>
    /// <param name="folder">folder to be modified.</param>
    /// <returns></returns>
    public int Put(WRestRequestContracts.FilingFolder folder)
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      // The folder goes in the body of a PUT to this one folder; the base call result is returned.
      int n = Put<WRestRequestContracts.FilingFolder>(Operation, folder);

      sw.Stop();
      Log.Debug(string.Format("performance: {0} ms", sw.ElapsedMilliseconds));

      Log.TraceExit();
      return n;
    }
    /// <summary>
    /// Delete a folder's email folder mapping, preserving the base folder.
    /// </summary>
    /// <example>
    /// The following D# example code access one filing folder mapping.
    /// <code>
    /// // sample data...
    /// const string server = @"http://server.example/";
    /// const string library = "MyLibrary";
    /// const string clientId = "your_client_id";
    /// const string sid = "3202235";
    /// 
    /// // authetication
    /// IWorkConnector c = new IWorkConnector();
    /// c.Initialize(server, library, "uid", "pwd", null, "DR");
    /// 
    /// // get filing folder
    /// WRestEmailFilingFolder fft = new WRestEmailFilingFolder(library, (long)1);
    /// int hs = fft.Delete();
    /// </code>
    /// </example>
    /// <returns></returns>
    public int Delete()
    {
      Log.TraceEnter();

      Stopwatch sw = new Stopwatch();
      sw.Start();

      // Only the path identifies what gets deleted; no body is sent.
      int n = Delete(Operation);

      sw.Stop();
      Log.Debug(string.Format("performance: {0} ms", sw.ElapsedMilliseconds));

      Log.TraceExit();
      return n;
    }
  }
}
