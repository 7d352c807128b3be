using System;
using System.CodeDom.Compiler;
using System.IO;

namespace weldaVo.Utilities
{
    //
    // this is the interface definition file for the "IfIWorkFileStream" class.
    //
    public interface IfIWorkFileStream : IDisposable
    {
        // [property name="Object"]
        // [property type="System.IO.FileStream"]
        // [property required="true"]
        // [property description="The actual object being wrapped by the broker."]
        //
        FileStream Object { get; }

        // [method name="Close"]
        // [method description="Closes the current FileStream and releases any resources (such as sockets and file handles) associated with the current FileStream."]
        void Close();

        // [method name="Write"]
        // [method description="Writes a block of bytes to this FileStream instance using data from a buffer."]
        // [method arguments="array as Byte array - A Byte array that contains the bytes to write to FileStream." optional="1"]
        // [method arguments="offset as Int32 - An Int64 value that determines the byte position where Write begins writing to the FileStream." optional="1"]
        // [method arguments="count as Int32 - An Int32 value that determines how many bytes to write to the FileStream." optional="1"]
        void Write(Byte[] array,
                   Int32 offset,
                   Int32 count);

        // [property name="Length"]
        // [property type="Int32"]
        // [property required="true"]
        // [property description="Gets the length, in bytes, of the stream."]
        //
        Int64 Length { get; }

        // [method name="Read"]
        // [method description="Reads a block of bytes from the stream and writes the data in a given buffer."]
        // [method arguments="array as Byte - The buffer to write the data into." optional="1"]
        // [method arguments="offset as Int32 - The byte offset in buffer at which to begin writing data from the stream." optional="1"]
        // [method arguments="count as Int32 - The maximum number of bytes to read." optional="1"]
        // [method return="The number of bytes written to the buffer."]
        Int32 Read(Byte[] array,
                   Int32 offset,
                   Int32 count);
    } // IfIWorkFileStream
}
