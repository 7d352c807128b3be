/*
 * Wraps a remoting ObjectHandle, such as the one from IWorkActivator.CreateInstanceFrom, so the
 * created object can be unwrapped later through IfIWorkObjectHandle. CreateInstance is the
 * replaceable factory that builds the wrapper.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Remoting;

    [ExcludeFromCodeCoverage]
    public class IWorkObjectHandle : IfIWorkObjectHandle
    {
        public ObjectHandle ObjectHandle { get; set; }

        public IWorkObjectHandle(ObjectHandle o)
        {
            ObjectHandle = o;
        }

        #region IfIWorkObjectHandle Members

        public ObjectHandle Object => ObjectHandle;

        public object Unwrap()
        {
            return ObjectHandle.Unwrap();
        }

        public static Func<ObjectHandle, IfIWorkObjectHandle> CreateInstance = o => new IWorkObjectHandle(o);

        #endregion
    }
}
