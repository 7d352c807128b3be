namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWSwitchServerCheckpointResult : IWFeatureCheckpointResult
#else
    public interface IWSwitchServerCheckpointResult : IWFeatureCheckpointResult
#endif
    {
        IWWeldaVoServer CurrentServer { get; }
    }
}
