using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWRestFileAgent : IDisposable
#else
    public interface IWRestFileAgent : IDisposable
#endif
    {
        /// <summary>
        /// This method works only against Work application URLs.
        /// </summary>
        bool DownloadFile(string fileUrl, string localFilePath);
    }
}
