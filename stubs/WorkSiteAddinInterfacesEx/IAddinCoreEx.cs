// Stand-in for the contract of the add-in extensibility type library (WorkSiteAddinInterfacesEx) that the Office add-in's
// command manager (052 WSCommandManager) declares it implements toward the DMS client. Nothing in this code base calls
// through it, so it carries no members.
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfacesEx
{
    [ComVisible(true)]
    public interface IAddinCoreEx
    {
    }
}
