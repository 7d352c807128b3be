/*
 * Settable holder for the objects returned by a backstage checkpoint.
 */
using weldaVo.IWInterfaces;
using weldaVo.Utilities;

namespace weldaVo.iwObjects
{
    public class WIWBackstageCheckpointResult : IWBackstageCheckpointResult
    {
        public IWObjects ReturnedObjects { get; set; }

        public WIWBackstageCheckpointResult() : base()
        {

        }
    }
}
