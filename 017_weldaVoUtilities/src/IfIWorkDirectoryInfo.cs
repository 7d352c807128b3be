using System;
using System.CodeDom.Compiler;
using System.IO;

namespace weldaVo.Utilities
{
    //
    // this is the interface definition file for the "IfIWorkDirectoryInfo" class.
    //
    public interface IfIWorkDirectoryInfo
    {
        // [property name="Object"]
        // [property type="System.IO.DirectoryInfo"]
        // [property required="true"]
        // [property description="The actual object being wrapped by the broker."]
        //
        DirectoryInfo Object { get; }

        // [property name="Exists"]
        // [property type="Boolean"]
        // [property required="true"]
        // [property description="Gets a value indicating whether the directory exists."]
        //
        Boolean Exists { get; }

        // [method name="Refresh"]
        // [method description="Refreshes the state of the object."]
        void Refresh();

        // [method name="GetFiles"]
        // [method description="Returns a file list from the current directory."]
        // [method return="A ExtFileInfo array of all files in the current directory."]
        IfIWorkFileInfo[] GetFiles();

        // [method name="GetFiles"]
        // [method description="Returns a file list from the current directory that matches the specified search pattern."]
        // [method arguments="searchPattern as String - The search string, such as \"*.txt\"." optional="1"]
        // [method arguments="searchOption as SearchOption - An enumeration value that specifies whether the search operation should include all subdirectories or only the current directory." optional="1"]
        // [method return="A ExtFileInfo array of files that matches the specified search pattern."]
        IfIWorkFileInfo[] GetFiles(String searchPattern, SearchOption searchOption);

        // [method name="GetDirectories"]
        // [method description="Gets the subdirectories"]
        // [method return="A array of DirectoryInfo objects representing the subdirectories."]
        IfIWorkDirectoryInfo[] GetDirectories();

        // [property name="FullName"]
        // [property type="String"]
        // [property required="true"]
        // [property description="Gets the full path of the directory."]
        //
        String FullName { get; }

        // [property name="Name"]
        // [property type="String"]
        // [property required="true"]
        // [property description="Gets the name of this DirectoryInfo instance."]
        //
        String Name { get; }

        // [method name="Delete"]
        // [method description="Deletes the directory and its contents."]
        // [method arguments="recursive as Boolean - true to delete subdirectories and files in the directory; otherwise, false." optional="1"]
        void Delete(Boolean recursive);

        // [method name="Create"]
        // [method description="Creates a directory."]
        void Create();
    } // IfIWorkDirectoryInfo
}
