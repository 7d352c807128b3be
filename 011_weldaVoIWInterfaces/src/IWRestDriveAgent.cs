using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWRestDriveAgent : IDisposable
#else
    public interface IWRestDriveAgent : IDisposable
#endif
    {
        IWDocument GetDocument(string docDrivePath);
        bool DownloadDocument(string docDrivePath, string downloadFilePath);
        bool RefreshSync(string docDrivePath);
    }
}
