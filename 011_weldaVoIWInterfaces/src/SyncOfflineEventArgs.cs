/*
 * Event data that pairs an offline document with its original, plus a settable Handled flag that
 * the receiver can set.
 */
using System;
namespace weldaVo.IWInterfaces
{
    public class SyncOfflineEventArgs : EventArgs
    {
        public IWDocument OfflineDocument
        {
            get;
            set;
        }

        public IWDocument OriginalDocument
        {
            get;
            set;
        }

        public bool Handled
        {
            get;
            set;
        }
    }
}
