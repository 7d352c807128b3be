using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>
    /// This interface is used to define a WorkSite file object</summary>
    [Guid("AA23CC4D-0F21-4377-87AF-50A0605C0290")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IWSFile
    {
        /// <summary>This property defines the file name and extension of the file</summary>
        string Name {get; set;}

        /// <summary>The path to the current file</summary>
        string Path {get; set;}

        /// <summary>The full path, file name and extension of the file</summary>
        string FullName {get; set;}

        /// <summary>The full path, file name and extension of the temporary
        /// copy of the file created on local disk by the weldaVo Integration
        /// and held in the cache directory</summary>
        string TempFileFullName {get; set;}

        /// <summary>The MIME file type weldaVo Integration determined the file to be</summary>
        string FileType {get; set;}

        /// <summary>The file type index that the weldaVo Integration determined the file to be
        /// </summary>
        int SelectedFileTypeIndex {get; set;}

        /// <summary>
        /// When known Work I used the DMS Object interface object to allow you to call the IDMObject 
        /// methods directly for any reason you may need to. Otherwise this will be NOTHING
        /// </summary>
        object Object { get; set;}

        /// <summary>In weldaVo Integration two files may have the same file name. To uniquely 
        /// identify a file, we always have to know its Parent. This property holds the Parent
        /// object</summary>
        object Parent { get; set;}

        /// <summary>This is the name of the Folder containing the file</summary>
        string ParentName {get; set;}

        /// <summary>When working with a file that was opened from a Database, then the
        /// RootFolderName holds the name of the database</summary>
        string RootFolderName {get; set;}

        /// <summary>When this file is downloaded from the DMS and is marked as read-only, weldaVo Integration
        /// sets this property to True. After downloading this file, you may set this property
        /// to True if SDK client did not set it.</summary>
        bool ReadOnly { get; set;}
        
        /// <summary> Indicates that the file being opened should be selected for undo check out.</summary>
        bool UndoCheckout { get; set;}

        /// <summary> Indicates that the file should not be automatically versioned on a subsequent close.
        /// This property is valid only when StorageMethodOnOpen is set to DownloadForEdit.</summary>
        bool NewVersionOrDocument {get; set;}

        /// <summary> Indicates whether the version status should not be maintained after the application has 
        /// been closed. Normally upon closing a document that was opened for edit, it is automatically 
        /// checked back into the weldaVo WorkSite.</summary>
        bool ForceAutoversionAfterClose {get; set;}

        /// <summary>This property is used to callout whether the OS modification time of the file should be synchronized to the profile modification
        /// time after the file is checked back into weldaVo WorkSite. A value of False indicates that any modification time should be synchronized.
        /// to the modification time of the file when it was opened. A value of True indicates that no modification time synchronization needs to be
        /// performed.</summary> 
        bool SyncFileModifyTime { get; set;}

        /// <summary>This value is used as the default value when adding a File Profile when a document
        /// is added to the DMS.</summary>
        string DefaultDescription { set; get;}
    }
}
