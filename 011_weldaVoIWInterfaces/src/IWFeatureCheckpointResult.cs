namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Result handed on when a checkpoint-enabled feature completes; the derived interfaces say
    /// what each feature returns.
    /// </summary>
#if INTERNAL
    internal interface IWFeatureCheckpointResult
#else
    public interface IWFeatureCheckpointResult
#endif
    {
    }
}
