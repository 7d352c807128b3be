// Stand-in for the DMS desktop client's iwl: link handler (IwlProtocol.exe in the client's install folder), which opens a
// DMS location in the desktop client's window. It takes the link `iwl:dms=<server>&database=<name>&folder=<id>`, finds
// that folder on the DMS server (the DMS stand-in, as the trusted user; no server: the client's default one) and, as the client's window would show it,
// reports it on its output and in IwlProtocol.log beside it: `iwl: opened folder <id> <name> (<database> on <server>)`;
// a location it cannot find: `iwl: ... not found`, exit code 1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Com.Jaldenex.WorkSite.weldaVo;

namespace IwlProtocol
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string link = string.Join(" ", args);
            Dictionary<string, string> parts = link.Substring(link.StartsWith("iwl:", StringComparison.OrdinalIgnoreCase) ? 4 : 0)
                .Split('&').Where(p => p.Contains("=")).ToDictionary(p => p.Substring(0, p.IndexOf('=')), p => p.Substring(p.IndexOf('=') + 1), StringComparer.OrdinalIgnoreCase);
            string server, database, folderId, report;
            parts.TryGetValue("dms", out server);
            parts.TryGetValue("database", out database);
            parts.TryGetValue("folder", out folderId);
            if (string.IsNullOrEmpty(server))
                server = DmsStore.DefaultServer;
            IManFolder folder = null;
            try
            {
                IManSession session = new ManDMSClass().Sessions.Add(server);
                session.TrustedLogin();
                folder = session.Databases.ItemByName(database)?.GetFolder(int.Parse(folderId));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
            }
            report = folder != null ? "iwl: opened folder " + folder.FolderID + " " + folder.Name + " (" + database + " on " + server + ")"
                : "iwl: " + link + " not found";
            Console.WriteLine(report);
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IwlProtocol.log"), report + Environment.NewLine);
            return folder != null ? 0 : 1;
        }
    }
}
