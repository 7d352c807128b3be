namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Excel no longer supports open-with, only one file can be opened per application.
    /// </summary>
    public interface IWExcelApplication
    {
        // IDL helpstring("returns number of files open inside this app")
        int GetFileCount(bool includeProtectedFile);

        // IDL helpstring("close file given fileName")
        bool CloseFile(string fileName);
    }
}
