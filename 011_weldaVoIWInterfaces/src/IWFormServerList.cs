/*
 * COM-visible list of server names with a settable current server. TryGetServerByName looks up a
 * server by name, given a token, and reports whether it succeeded.
 */
namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("3759C757-937F-48D6-89DD-D921F51B49C2")]
    public interface IWFormServerList
    {
        string[] servers
        {
            get;
        }

        string current_server
        {
            get;
            set;
        }

        bool TryGetServerByName(string name, object token, out IWFormServer server);
    }
}
