/*
 * Keeps browsers loaded ahead of use. A caller takes one out with CheckoutBrowser for a url and
 * token, then either hands the checkout back to ReturnBrowser with the url it reached and a
 * possibly updated token, or ends it with DisposeCheckedoutBrowser.
 */
using System;
using System.Windows.Forms;

namespace weldaVo.IWInterfaces
{
    public interface IWBrowserPreloader : IDisposable
    {
        bool Load(string url, object token);
        IWPreloadedBrowserCheckout CheckoutBrowser(string url, object token);
        bool ReturnBrowser(IWPreloadedBrowserCheckout browserCheckout, string navigatedUrl, object updatedToken);
        void DisposeCheckedoutBrowser(IWPreloadedBrowserCheckout browserCheckout);
    }
}
