/*
 * Holds one configuration file as string content, name, type, uri and extension, plus a
 * last-modified DateTime.
 */
using System;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("5590D93C-63CB-4292-8640-85BC3EECFD26")]
    public interface IWConfigFileInfo
    {
        string content { get; set; }
        string filename { get; set; }
        string type { get; set; }
        string uri { get; set; }
        string extension { get; set; }
        DateTime last_modified { get; set; }
    }
}
