using System;
using System.CodeDom.Compiler;
using System.IO;

namespace weldaVo.Utilities
{
    //
    // this is the interface definition file for the "IfIWorkFileInfo" class.
    //
    public interface IfIWorkFileInfo
    {
        // [property name="Object"]
        // [property type="System.IO.FileInfo"]
        // [property required="true"]
        // [property description="The actual object being wrapped by the broker."]
        //
        FileInfo Object { get; }


        // [method name="Refresh"]
        // [method description="Refreshes the state of the object."]
        void Refresh();

        // [property name="Exists"]
        // [property type="Boolean"]
        // [property required="true"]
        // [property description="Gets a value indicating whether a file exists."]
        //
        Boolean Exists { get; }

        // [property name="Length"]
        // [property type="Int64"]
        // [property required="true"]
        // [property description="Gets the size of the current file in bytes."]
        //
        Int64 Length { get; }

        // [property name="DirectoryName"]
        // [property type="String"]
        // [property required="true"]
        // [property description="Gets a string representing the directory's full path."]
        //
        String DirectoryName { get; }

        // [property name="FullName"]
        // [property type="String"]
        // [property required="true"]
        // [property description="Gets the full path of the directory or file."]
        //
        String FullName { get; }

        /// <summary>
        /// The returned stream wraps a disposable object, so the caller owns it and must dispose of
        /// it.
        /// </summary>
        IfIWorkFileStream OpenRead();

        // [property name="Attributes"]
        // [property type="System.IO.FileAttributes"]
        // [property required="true"]
        // [property description="Gets or sets the attributes for the current file or directory."]
        //
        FileAttributes Attributes { get; }


        // [property name="Name"]
        // [property type="String"]
        // [property required="true"]
        // [property description="For files, gets the name of the file. For directories, gets the name of the last directory in the hierarchy if a hierarchy exists. Otherwise, the Name property gets the name of the directory."]
        //
        String Name { get; }

        // [property name="Extension"]
        // [property type="String"]
        // [property required="true"]
        // [property description="Gets the string representing the extension part of the file."]
        //
        String Extension { get; }

        // [property name="LastAccessTime"]
        // [property type="DateTime"]
        // [property required="true"]
        // [property description="Gets or sets the time the current file or directory was last accessed."]
        //
        DateTime LastAccessTime { get; set; }

        // [property name="LastWriteTime"]
        // [property type="DateTime"]
        // [property required="true"]
        // [property description="Gets or sets the time when the current file or directory was last written to."]
        //
        DateTime LastWriteTime { get; set; }

        // [property name="CreationTime"]
        // [property type="DateTime"]
        // [property required="true"]
        // [property description="Gets or sets the creation time of the current file or directory."]
        //
        DateTime CreationTime { get; set; }


        // [property name="Directory"]
        // [property type="ExtDirectoryInfo"]
        // [property required="true"]
        // [property description="Gets an instance of the parent directory."]
        //
        IfIWorkDirectoryInfo Directory { get; }


        // [property name="IsReadOnly"]
        // [property type="Boolean"]
        // [property required="true"]
        // [property description="Gets or sets a value that determines if the current file is read only."]
        //
        Boolean IsReadOnly { get; set; }
    } // IfIWorkFileInfo
}
