using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWRestFolderAgent : IDisposable
#else
    public interface IWRestFolderAgent : IDisposable
#endif
    {
        IWFolder GetFolder(string database, string id);
    }
}
