/*
 * Exposes an empty implementation of INRTCacheCheckpoint to COM clients through a late-bound
 * dispatch interface.
 */
using System.Runtime.InteropServices;
using Com.Jaldenex;
using Com.Jaldenex.WorkSite.weldaVo;
using Interop.DmsCOM;
using Com.Jaldenex.MobileMode;

namespace Com.Jaldenex.MobileMode
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class CacheCheckpoint : INRTCacheCheckpoint
    {
    }
}
