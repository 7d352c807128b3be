using System;
using System.CodeDom.Compiler;
using System.IO;

namespace weldaVo.Utilities
{
    //
    // this is the interface definition file for the "IfIWorkStream" class.
    //
    public interface IfIWorkStream : IDisposable
    {
        // [property name="Object"]
        // [property type="System.IO.Stream"]
        // [property required="true"]
        // [property description="The actual object being wrapped by the broker."]
        //
        Stream Object { get; }

        // [method name="Close"]
        // [method description="Closes the current FileStream and releases any resources (such as sockets and file handles) associated with the current FileStream."]
        void Close();

        // [method name="Read"]
        // [method description="Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read."]
        // [method arguments="buffer as Byte array - An array of bytes. When this method returns, the buffer contains the specified byte array with the value between offset and (offset + count -1) replaced by the bytes read from the current source." optional="1"]
        // [method arguments="offset as Int32 - The zero-based byte offset in buffer at which to begin reading." optional="1"]
        // [method arguments="count as Int32 - The maximum number of bytes to be read from the current stream." optional="1"]
        // [method return="An Int32 value that specifies the total number of bytes read into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached."]
        Int32 Read(Byte[] buffer,
                   Int32 offset,
                   Int32 count);

        // [method name="CopyTo"]
        // [method description="Reads the bytes from the current stream and writes them to another stream using a specified buffer size."]
        // [method arguments="destination as ExtStream - The stream to which the contents of the current stream will be copied." optional="1"]
        void CopyTo(IfIWorkStream destination);

        // [method name="CopyTo"]
        // [method description="Reads the bytes from the current stream and writes them to another stream using a specified buffer size."]
        // [method arguments="destination as ExtStream - The stream to which the contents of the current stream will be copied." optional="1"]
        void CopyTo(IfIWorkFileStream destination);
    } // IfIWorkStream
}
