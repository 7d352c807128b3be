namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWSyncOfflineOnStartupCheckpointResult : IWFeatureCheckpointResult
#else
    public interface IWSyncOfflineOnStartupCheckpointResult : IWFeatureCheckpointResult
#endif
    {
        /// <summary>
        /// upload is required if there's offline document. 
        /// </summary>
        bool UploadRequired { get; }
    }
}
