using weldaVo.IWInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// WFormServerList implementation
    /// </summary>
    public class WFormServerList : IWFormServerList
    {
        /// <summary>
        /// private servers - to be initialized from WServerManager
        /// </summary>
        private readonly string[] _servers;

        /// <summary>
        /// currently selected server
        /// </summary>
        private string _current_server;

        private string _extensionID = String.Empty;

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="currentBasePath">current base path</param>
        public WFormServerList(string currentBasePath)
        {
            // Only the current server's display name is kept; it may be empty when no server
            // matches and no preferred server exists.
            _servers = getServerList();
            _current_server = getCurrentServer(currentBasePath);
        }

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="currentBasePath">current base path</param>
        /// <param name="extensionID">extension id</param>
        public WFormServerList(string currentBasePath, string extensionID, bool bCurrentServerOnly = false)
        {
            _extensionID = extensionID;
            _current_server = getCurrentServer(currentBasePath);
            // In this mode the list holds only the current server, which may be an empty string.
            if (bCurrentServerOnly)
            {
                List<string> srv_list = new List<string>();
                srv_list.Add(_current_server);
                _servers = srv_list.ToArray();
            }
            else
            {
                _servers = getServerList();
            }
        }

        /// <summary>
        /// Get list of servers
        /// </summary>
        /// <returns>array of strings with display names of all servers</returns>
        private string[] getServerList()
        {
            List<string> au = new List<string>();
            IWWeldaVoServers srvs = WServerMgr.Instance.AllServers;
            if (srvs != null)
            {
                foreach (IWWeldaVoServer s in srvs)
                {
                    au.Add(s.Display_name);
                }
            }
            return au.ToArray();
        }

        /// <summary>
        /// retrieves the display name of the current server registred to this extension id
        /// </summary>
        /// <param name="currentBasePath">specified the document url</param>
        /// <returns>display name of current server</returns>
        private string getCurrentServer(string currentBasePath)
        {
            IWWeldaVoServer server = WServerMgr.Instance.GetServerByUrl(currentBasePath);
            if (null == server)
            {
                server = WServerMgr.Instance.PreferredServer;
            }

            if (server == null)
            {
                return String.Empty;
            }

            return server.Display_name;
        }

        #region IWFormServerList Members

        /// <summary>
        /// Array of all servers
        /// </summary>
        public string[] servers
        {
            get { return _servers; }
        }
        
        /// <summary>
        /// Current server
        /// </summary>
        public string current_server
        {
            get { return _current_server; }
            set
            {
                // The check ignores case, but the value is stored exactly as passed in.
                if (!_servers.Contains(value, StringComparer.CurrentCultureIgnoreCase))
                {
                    throw new InvalidOperationException("the value does not exist in the server collection");
                }
                _current_server = value;
            }
        }

        #endregion

        /// <summary>
        /// delgate function that creates instance of the class - bound to the constructor
        /// </summary>
        public static Func<string, IWFormServerList> CreateInstance =
            (currentBasePath) =>
            {
                return new WFormServerList(currentBasePath);
            };

        /// <summary>
        /// A token takes priority over the name when both are given. On failure server stays null.
        /// </summary>
        public bool TryGetServerByName(string name, object token, out IWFormServer server)
        {
            server = null;

            bool status = false;

            IWWeldaVoServer im_server = token != null ?
                WServerMgr.Instance.GetServerByToken(token) :
                WServerMgr.Instance.GetServerByServerName(name);

            if (im_server != null)
            {
                if (im_server.IsReachable)
                {
                    // A login is attempted only when the server is reachable and is disconnected,
                    // has no token or has an expired one. The result is ignored because the state
                    // is checked again below.
                    if (IWEnumConnectionMode.iwConnectionMode != im_server.IsConnected ||
                        !im_server.TokenExists || im_server.IsTokenExpired)
                    {
                        int nRetCode; string strErrorText;
                        _ = im_server.AutoLogin(out nRetCode, out strErrorText, false);
                    }
                }

                // The server is returned only if connected with a valid token after any login
                // attempt, including for unreachable servers that were already logged in.
                if (im_server.IsConnected == IWEnumConnectionMode.iwConnectionMode &&
                    im_server.TokenExists && !im_server.IsTokenExpired)
                {
                    server = new WFormServer
                    {
                        Url = im_server.Url,
                        Token = im_server.Token.ToString(),
                        LoginUserId = im_server.LoginUserID,
                        CustomerId = im_server.CustomerID
                    };

                    status = true;
                }
            }

            return status;
        }
    }

    public class WFormServer : IWFormServer
    {
        public String Url {
            get;
            set;
        }

        public String Token {
            get;
            set;
        }

        public String LoginUserId {
            get;
            set;
        }

        public String CustomerId
        {
            get;
            set;
        }
    }
}
