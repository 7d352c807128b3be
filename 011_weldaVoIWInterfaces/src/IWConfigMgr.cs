/*
 * Reads configuration from either a parsed XmlDocument or a file name, then hands out product
 * info, options and events objects built from it.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("E4014877-E900-4467-9648-951BA61782F5")]
    public interface IWConfigMgr
    {
        string ApplicationName { get; set; }
        void RetrieveConfigInformation(XmlDocument configDocument);
        void RetrieveConfigInformation(string filename);
        IWProductInfo GetProductInfo();
        IWOptions GetWSOptions();
        IWEvents GetWSEvents();
    }
}
