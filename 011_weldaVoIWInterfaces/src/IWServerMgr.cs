using System.Collections;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWServerMgr
#else
    [Guid("019FD03B-6C99-4D66-9881-B20303886E7A")]
	[ComVisible(true)]
	public interface IWServerMgr
#endif
    {
		IWWeldaVoServers AllServers { get; }
		string UserConfigureFile { get; set; }
		string ServerConfigureFile { get; set; }
		string LocalOptionConfigFile { get; set; }
		string RoamingOptionConfigFile { get; set; }
		IWWeldaVoServer PreferredServer { get; set; }

		IWOptions LocalOptions { get; set; }
		IWOptions SysOptions { get; set; }
		IWOptions Options { get; }

		IWProductInfo ProductInfo { get; }

		void Clear();
		IWWeldaVoServer GetServer(IWDocument wDoc);
        IWWeldaVoServer GetServer(IWObject wObj);
        IWWeldaVoServers GetServerByDatabase(string dbName, out bool ambiguousMatch, IWWeldaVoServers matchedServers = null);
		IWWeldaVoServer GetServerByID(string id);
		IWWeldaVoServer GetServerByKnownObjects(object docObjects);
		IWWeldaVoServer GetServerByServerName(string name);
		IWWeldaVoServer GetServerByToken(object token);
		IWWeldaVoServer GetServerByUrl(string url);

		/// <summary>
		/// Provides a means of adding or updating an existing server configuration by using the name of the server as the comparison value.
		/// If a configuration is found with the indicated name, the new server will complete overwrite the current setting.  If no match is
		/// found, the new serveris added to the list.  Use AppendServers() to simply add all servers passed in without worrying about overwriting.
		/// </summary>
		/// <param name="newServer"></param>
		void AddUpdateServer(IWWeldaVoServer newServer);

		/// <summary>
		/// Provides a means of adding additional servers to a list of existing servers.  The function could add duplicate entries
		/// if the user is not careful.  AddUpdateServer() adds or update existing server, but disallows name duplication.
		/// </summary>
		/// <param name="newServers">The new list of servers</param>
		/// <returns>The full list of servers managed by the class (old + new)</returns>
		IWWeldaVoServers AppendServers(IWWeldaVoServers newServers);

        /// <summary>
        /// Find the WorkSite server that owns the target document, excluding server currently hosting
        /// 'currentDoc'. Please note that a given document may exist on multiple servers simultaneously.
        ///
        /// Search order is 1) preferred; 2) matching revised; 3) others
        /// </summary>
        /// <param name="wDoc"></param>
        /// <returns></returns>
        IWWeldaVoServer Connect2DocServer(IWDocument wDoc, IWContextItems contextItems=null);
        IWWeldaVoServer Connect2DocServerByID(string sID, IWContextItems contextItems=null);
        IWWeldaVoServer Connect2DocServerBySelectedObjects(object wObjects, IWContextItems contextItems=null);

		IWWeldaVoServer Connect2DocServerByIDs(ArrayList awSelectedIDs, IWContextItems contextItems=null);
		IWWeldaVoServer Connect2DocServerByWObjects(IWObjects wObjects, IWContextItems contextItems=null);
		IWWeldaVoServer Connect2DocServerByWObject(IWObject wObject, IWContextItems contextItems=null);

        long SnapConnect(string serverName, ref IWWeldaVoServer server, IWContextItems contextItems=null);
        IWWeldaVoServer GetBestMatchedServer(string dbName, string serverName, out bool ambiguousMatch);

        event PreferredServerChangedHandler PreferredServerChanged;
	}
}
