namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Project no longer supports open-with, only one file can be opened per application.
    /// </summary>
    public interface IWProjectApplication
    {
        /*
         * Returns number of files open inside this app.
         * includeProtectedFile param is for compatibility with Word classes - it's ignored for Project.
         */
        int GetFileCount(bool includeProtectedFile);

        /*
         * Closes project file given fileName
         */
        bool CloseFile(string fileName);
    }
}
