using System;
using weldaVo.IWInterfaces;
using weldaVo.Work.RestServices;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Agent for the drive (files synced to a local drive), talking through the drive connector.
    /// The drive service is not part of this build, so its calls are not supported.
    /// </summary>
    public class WRestDriveAgent : WRestAgentBase, IWRestDriveAgent, IDisposable
    {
        public static Func<IWRestConnector, IWRestDriveAgent> CreateInstance = (c) => { return new WRestDriveAgent(c); };

        public WRestDriveAgent(IWRestConnector c) : base(WRestDriveConnector.CreateInstance(c) as IWRestConnector)
        {}

        public IWDocument GetDocument(string docDrivePath)
        {
            throw new NotSupportedException("drive service");
        }

        public bool DownloadDocument(string docDrivePath, string downloadFilePath)
        {
            throw new NotSupportedException("drive service");
        }

        public bool RefreshSync(string docDrivePath)
        {
            throw new NotSupportedException("drive service");
        }

        public void Dispose()
        {
        }
    }
}
