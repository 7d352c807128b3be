using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Information about unique weldaVo file extensions.
    /// </summary>
    [GuidAttribute("819AFA75-C843-4986-BAAC-22B128BCAFC9"), ComVisible(true)]
    public interface IWAppTypes
    {
        /// <summary>
        /// Gets association weldaVo document type object based on the provided weldaVo file extension.
        /// </summary>
        IWAppType ItemByApp_Extension(String ext);

        /// <summary>
        /// Gets association weldaVo document type object based on the provided weldaVo document type ID.
        /// </summary>
        IWAppType ItemByApp_ID(String ID);

        /// <summary>
        /// Get matching weldaVo document type object(s) based on the given file extensions.
        /// </summary>
        /// <param name="commaSeparated">
        /// Comma separated list of file extensions.
        /// </param>
        IWAppType[] GetAppTypesByExtensions(string commaSeparated);

        /// <summary>
        /// Get matching comma separated list of weldaVo document type IDs based on the given file extensions.
        /// </summary>
        /// <param name="commaSeparated">
        /// Comma separated list of exentsions to get the weldaVo document type IDs for.
        /// </param>        
        /// <returns>
        /// Returns a comma separated list containing weldaVo document type IDs (appID) that correspond to the provides file extensions.
        /// </returns>
        string GetCommaSeparatedTypeIDsByExtensions(string commaSeparated);
    }
}
