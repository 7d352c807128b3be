namespace weldaVo.IWInterfaces
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("9BC381CA-8537-4F8C-A7F2-7D75B4306D3D")]
    public interface IWOfficeApplication : IDisposable
    {
        /// <summary>
        /// Gets and sets a flag that determines whether COM object should be released
        /// or not when this class get disposed.
        /// </summary>
        bool ReleaseComObjectOnDispose { get; set; }

        /// <summary>
        /// Checks by file name whether the file is open in this application.
        /// </summary>
        bool IsFileOpened(string fileName);

        /// <summary>
        /// True when the application runs embedded in another host.
        /// </summary>
        bool IsOperatingInsideOtherContainer();

        /// <summary>
        /// client calls this method to notify plug-in manager that the
        /// file is open for editing or not. Plug-In Manager uses this
        /// information to determine whether a file is opened for edit 
        /// or not. 
        /// </summary>
        void EnableFileOpenOrInsert();

        /// <summary>
        /// Prints a file that is already open.
        /// </summary>
        bool PrintoutOpenedFile(string fileName);

        /// <summary>
        /// Returns the active document in the application if the application supports this
        /// concept. Will return a IWOfficeDocument during normal operations but will return nil,
        /// (in the case of an IDispatch this will be an empty variant), when the document is beinging
        /// closed. This ensures that the document is not created earlier than necessary.
        /// 
        /// Note: as this is an IWOfficeDocument case must be taken to avoid circular references.
        /// </summary>
        IWOfficeDocument ActiveDocument { get; }

        /// <summary>
        /// returns number of files open inside this app
        /// </summary>
        /// <param name="includeProtectedFile">include protected files or not</param>
        int GetFileCount(bool includeProtectedFile);

        /// <summary>
        /// Method to close file given fileName
        /// </summary>
        /// <param name="fileName">file path</param>
        bool CloseFile(string fileName);

        /// <summary>
        /// This function will be called if application needs to fix
        /// File MRU and delte from file system if required.
        /// </summary>
        /// <param name="fileName">FileName to be removed from File MRU</param>
        /// <param name="deleteLocal">Delete Local</param>
        bool RemoveFromFileMRU(string fileName, bool deleteLocal);
    }
}
