// The window that owns the search library's message boxes (the active form, or the desktop).
using System;
using System.Windows.Forms;

namespace Jaldenex.Worksite.Windows
{
    public class ForegroundWindow : IWin32Window
    {
        private static readonly ForegroundWindow instance = new ForegroundWindow();

        public static ForegroundWindow Instance
        {
            get { return instance; }
        }

        public IntPtr Handle
        {
            get
            {
                Form form = Form.ActiveForm;
                return form != null ? form.Handle : IntPtr.Zero;
            }
        }
    }
}
