namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWVisioApplication
#else
    public interface IWVisioApplication
#endif
    {
        /// <summary>
        /// This method is used when WOLE tries to validate Visio window before hooking event sinks for the window.
        /// </summary>
        /// <returns> Always <b>0</b> because Client can not intercept file read in Visio. </returns>
        int GetFileCount(bool includeProtectedFile);

        /// <summary>
        /// Close particular Visio file.
        /// </summary>
        /// <returns> returns <b>false</b> if no file to close. </returns>
        bool CloseFile(string fileName);
    }
}
