using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWRestSettingAgent : IDisposable
#else
    public interface IWRestSettingAgent : IDisposable
#endif
    {
        IWAppExtension[] GetAppExtensions();

        string GetProfileCaption(WSProfileAttributeID profileID, string library);
    }
}
