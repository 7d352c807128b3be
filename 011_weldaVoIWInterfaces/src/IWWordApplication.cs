namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWWordApplication
#else
    public interface IWWordApplication
#endif
    {
        /// <summary>
        /// This method is used when WOLE tries to validate Word window before
        /// hooking event sinks for the window.
        /// </summary>
        /// <param name="includeProtectedFile">
        /// true if Protected Documents are included.
        /// false if these documents should be excluded.</param>
        /// <returns>count of all Word opened documents except protected ones</returns>
        int GetFileCount(bool includeProtectedFile);

        /// <summary>
        /// Text compare between files. It actually compares WOLE document with imported
        /// document.
        /// </summary>
        /// <param name="filePathOriginal">First file path to compare</param>
        /// <param name="filePathRevised">Second file path to compare</param>
        /// <returns>true if the compare is successful</returns>
        bool CanCompare(string filePathOriginal, string filePathRevised);

        /// <summary>
        /// Text compare between files. It actually compares WOLE document with imported
        /// document.
        /// </summary>
        /// <param name="filePathOriginal">First file path to compare</param>
        /// <param name="filePathRevised">Second file path to compare</param>
        /// <returns>true if the compare is successful</returns>
        bool Compare(string filePathOriginal, string filePathRevised);

        /// <summary>
        /// Close particular Word file.
        /// </summary>
        /// <param name="fileName">File to Compare</param>
        /// <returns>returns false if no file to close</returns>
        bool CloseFile(string fileName);

        /// <summary>
        /// Processes options to change defaults Word Document Compare properties
        /// </summary>
        void ParseCompareOptions(string options);
    }
}
