using System;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Records the begin and outcome of a feature's use in the log.
    /// </summary>
    public class WFeatureCheckpoint : IWFeatureCheckpoint
    {
        private static readonly WFeatureCheckpoint _instance = new WFeatureCheckpoint();

        public static IWFeatureCheckpoint Instance
        {
            get { return _instance; }
        }

        public void EmitOnBegin(EnumCheckpointEnabledFeature eFeature)
        {
            Log.Debug(string.Format("checkpoint: {0} begin", eFeature));
        }

        public void EmitOnComplete(EnumCheckpointEnabledFeature eFeature, IWFeatureCheckpointResult result = null)
        {
            Log.Debug(string.Format("checkpoint: {0} complete", eFeature));
        }

        public void EmitOnFailure(EnumCheckpointEnabledFeature eFeature)
        {
            Log.Debug(string.Format("checkpoint: {0} failed", eFeature));
        }

        public void EmitOnCancelled(EnumCheckpointEnabledFeature eFeature)
        {
            Log.Debug(string.Format("checkpoint: {0} cancelled", eFeature));
        }

        public void EmitOnException(EnumCheckpointEnabledFeature eFeature, Exception e)
        {
            Log.Error(string.Format("checkpoint: {0} exception", eFeature), e);
        }

        public void Dispose()
        {
        }
    }
}
