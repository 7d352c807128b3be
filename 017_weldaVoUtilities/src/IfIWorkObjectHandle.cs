using System;
using System.CodeDom.Compiler;
using System.Runtime.Remoting;

namespace weldaVo.Utilities
{
    //
    // this is the interface definition file for the "IfIWorkObjectHandle" class.
    //
    public interface IfIWorkObjectHandle
    {
        // [property name="Object"]
        // [property type="System.Runtime.Remoting.ObjectHandle"]
        // [property required="true"]
        // [property description="The actual object being wrapped by the broker."]
        //
        ObjectHandle Object { get; }

        // [method name="Unwrap"]
        // [method description="Returns the actual object that has been passed from one application domain to another without losing its identity."]
        // [method return="The actual object that is referenced by this instance of IfIWorkObjectHandle."]
        Object Unwrap();
    } // IfIWorkObjectHandle
}
