namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// PowerPoint no longer supports open-with, only one file can be opened per application.
    /// </summary>
    public interface IWPowerPointApplication
    {
        /*
         * Returns number of files open inside this app.
         * includeProtectedFile param is for compatibility with Word classes - it's ignored for PowerPoint.
         */
        int GetFileCount(bool includeProtectedFile);

        /*
         * Checks whether given files can be compared with native PowerPoint compare tool
         * Required for PowerPoint 2016+, because it no longer supports interactive mode
         * https://docs.microsoft.com/en-us/office/vba/api/microsoft.office.interop.powerpoint.presentations.canmetcompare
         */
        bool CanCompare(string filePathOriginal, string filePathRevised);

        /*
         * Using native compare tool to compare 2 given files
         * https://docs.microsoft.com/en-us/office/vba/api/microsoft.office.interop.powerpoint.presentations.metcompare
         */
        bool Compare(string filePathOriginal, string filePathRevised);

        /*
         * Closes presentation given fileName
         */
        bool CloseFile(string fileName);
    }
}
