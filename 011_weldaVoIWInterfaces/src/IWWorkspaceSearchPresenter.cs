using System;
using System.Drawing;
using System.Windows.Forms;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWWorkspaceSearchPresenter : IDisposable
#else
    public interface IWWorkspaceSearchPresenter : IDisposable
#endif
    {
        event EventHandler ObjectSelected;
        event EventHandler HideRequest;

        void SetViewLocation(Point location);
        Size ViewSize { get; set; }
        Font ViewFont { get; set; }

        bool ViewActive { get; }

        IWin32Window ViewOwner { get; set; }

        IWObject SelectedWObject { get; }
        string SelectedLocation { get; }

        void ShowView(bool bShow);

        void Search(IiClientV2 RestClient, string Databases, IWWorkspaceSearchParameters SearchParams);
    }
}
