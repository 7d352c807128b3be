/*
 * Groups one preloader per EBrowserPreloaderTypes value. The type is switched on or off, fetched
 * with GetPreloader and loaded against a server; the enable and disable calls default to
 * FilePicker.
 */
using System;
using System.Windows.Forms;

namespace weldaVo.IWInterfaces
{
    public interface IWBrowserPreloaders : IDisposable
    {
        void EnablePreloading(EBrowserPreloaderTypes t = EBrowserPreloaderTypes.FilePicker);
        void DisablePreloading(EBrowserPreloaderTypes t = EBrowserPreloaderTypes.FilePicker);
        IWBrowserPreloader GetPreloader(EBrowserPreloaderTypes t);
        void Load(IWWeldaVoServer server);
    }
}
