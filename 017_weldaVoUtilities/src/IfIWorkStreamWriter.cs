using System;
using System.CodeDom.Compiler;
using System.IO;

namespace weldaVo.Utilities
{
    //
    // this is the interface definition file for the "IfIWorkStreamWriter" class.
    //
    public interface IfIWorkStreamWriter : IDisposable
    {
        // [property name="Object"]
        // [property type="System.IO.StreamWriter"]
        // [property required="true"]
        // [property description="The actual object being wrapped by the broker."]
        //
        StreamWriter Object { get; }

        // [method name="WriteLine"]
        // [method description="Writes the specified value to the underlying stream."]
        void WriteLine(String value);

        // [method name="Close"]
        // [method description="Closes the underlying stream and releases any system resources that are associated with the reader."]
        void Close();
    } // IfIWorkStreamWriter
}
