using System;
using System.CodeDom.Compiler;
using System.IO;

namespace weldaVo.Utilities
{
    //
    // this is the interface definition file for the "IfIWorkStreamReader" class.
    //
    public interface IfIWorkStreamReader : IDisposable
    {
        // [property name="Object"]
        // [property type="System.IO.StreamReader"]
        // [property required="true"]
        // [property description="The actual object being wrapped by the broker."]
        //
        StreamReader Object { get; }

        // [method name="ReadToEnd"]
        // [method description="Reads the streams from the current position to the end of the stream."]
        // [method return="The rest of the stream as a string, from the current position to the end."]
        String ReadToEnd();

        // [method name="Close"]
        // [method description="Closes the underlying stream and releases any system resources that are associated with the reader."]
        void Close();
    } // IfIWorkStreamReader
}
