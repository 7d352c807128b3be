// Stands in for the DMS REST server: starts the stand-in for a manual run.
using System;

namespace RestServer
{
  public static class Program
  {
    /// <summary>
    /// RestServer.exe [port] [dataFolder] [seedFile] (the seed fills a new data folder); the port also comes from REST_SERVER_PORT,
    /// the data folder from REST_SERVER_DATA. Listens on 127.0.0.1 until Enter (without a console, until killed).
    /// </summary>
    public static int Main(string[] args)
    {
      string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("REST_SERVER_PORT");
      string dataDir = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("REST_SERVER_DATA");
      string seed = args.Length > 2 ? args[2] : null;
      int port;
      if (!int.TryParse(portText, out port))
      {
        port = 8181;
      }
      if (string.IsNullOrEmpty(dataDir))
      {
        dataDir = System.IO.Path.Combine(Environment.CurrentDirectory, "restserver-data");
      }

      // the seed goes into a new data folder only; a folder used before keeps its state
      bool fresh = !System.IO.File.Exists(System.IO.Path.Combine(dataDir, "state.json"));
      using (var server = new RestServerHost(port, dataDir))
      {
        if (fresh && !string.IsNullOrEmpty(seed))
        {
          server.Store.LoadSeed(seed);
        }
        server.Start();
        Console.WriteLine("REST server stand-in listening on " + server.BaseUrl + " (data: " + dataDir + ")");
        if (Console.ReadLine() == null)
        {
          System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
      }
      return 0;
    }
  }
}
