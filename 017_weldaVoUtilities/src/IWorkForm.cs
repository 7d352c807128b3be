/*
 * Wraps a Windows Forms Form, exposing its modal state, its window handle and its TopMost flag for
 * reading and writing. FromHandle maps a native window handle back to a wrapper. It returns null
 * when the handle belongs to no control, or to a control that is not a Form.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    [ExcludeFromCodeCoverage]
    public class IWorkForm : IfIWorkForm
    {
        Form Form { get; set; }

        public IWorkForm(Form o)
        {
            Form = o;
        }

        #region IfIWorkForm Members



        public Form Object => Form;

        public bool Modal => Form.Modal;

        public IntPtr Handle => Form.Handle;

        public bool TopMost
        {
            get => Form.TopMost;
            set => Form.TopMost = value;
        }

        public static Func<IntPtr, IfIWorkForm> FromHandle = handle =>
        {
            var f = Control.FromHandle(handle) as Form;
            return f != null ? new IWorkForm(f) : null;
        };
        #endregion
    }
}
