using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    // The contracts the Office add-in's command manager (052 WSCommandManager) declares it implements
    // toward the DMS client. Nothing in this code base calls through them, so they carry no members.

    [ComVisible(true)]
    public interface IAddinCore
    {
    }

    [ComVisible(true)]
    public interface IAddinCore2 : IAddinCore
    {
    }

    [ComVisible(true)]
    public interface IAddinSysCommand
    {
    }
}
