/*
 * Disposable sink for per-feature checkpoint events: begin, complete with an optional result,
 * failure, cancellation and exception, each keyed by EnumCheckpointEnabledFeature.
 */
namespace weldaVo.IWInterfaces
{
    using System;

    public interface IWFeatureCheckpoint : IDisposable
    {
        void EmitOnBegin(EnumCheckpointEnabledFeature eFeature);

        void EmitOnComplete(EnumCheckpointEnabledFeature eFeature, IWFeatureCheckpointResult result = null);

        void EmitOnFailure(EnumCheckpointEnabledFeature eFeature);

        void EmitOnCancelled(EnumCheckpointEnabledFeature eFeature);

        void EmitOnException(EnumCheckpointEnabledFeature eFeature, Exception e);
    }
}
