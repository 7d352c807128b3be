/*
 * Abstract base for content objects; it passes the object type, moniker and lookup helpers
 * straight to IManObjectBase and adds no state of its own.
 */
using System;

using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode
{
    [System.Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public abstract class Content :
        IManObjectBase
    {
        protected Content(IManObjectTypeClass t, string mk, GetObjectByIDHelper[] helpers) : base(t,mk,helpers) { }
    }
}
