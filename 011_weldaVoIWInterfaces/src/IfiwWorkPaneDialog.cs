using System;
using System.Drawing;


namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwWorkPaneDialog : IfiwForm
#else
    public interface IfiwWorkPaneDialog : IfiwForm
#endif
    {
        void Initialize(IntPtr hWindow, object oExpWrapper);
        Object RectExplorer { set; }
        Point Location { get; set; }
        int Width  { get; set; }
        int Height  { get; set; }

        bool Visible { get; set; }

        void Display(bool bVisible, bool bOpenStatus, string strURL);
        void UnInitialize();
        bool HiddenDialog { get; set; }
        bool IsClosed { get; set; }
        IntPtr Handle { get; }
        object RectTaskPane { set; }
        void RefreshPage(string strURL);

        /// <summary>
        /// It only set showAt property to true, not really show this Window.
        /// If you want to show it, call real_show() instead.
        /// </summary>
        new void Show();
        void SetLocation(Point oPt);
        void NavigateToStartLocation(object start_object);
        void DockPane();
        string GetURL();
    }
}
