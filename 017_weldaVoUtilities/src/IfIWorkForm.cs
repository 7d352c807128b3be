using System.Windows.Forms;

namespace weldaVo.Utilities
{
    /// <summary>
    /// This wraps a Windows Form for tests. Object exposes the real Form.
    /// </summary>
    public interface IfIWorkForm
    {
        /// <summary>
        /// This gives the underlying Form directly, for calls the wrapper does not cover.
        /// </summary>
        Form Object { get; }

        /// <summary>
        /// Modal show the Form
        /// If true show this form with Modal, otherwise, show this form with modeless.
        /// </summary>
        bool Modal { get; }

        /// <summary>
        /// Reading the window handle of a real Form can create the window if it does not exist yet.
        /// </summary>
        System.IntPtr Handle { get; }

        /// <summary>
        /// This makes the form stay above windows that are not topmost.
        /// </summary>
        bool TopMost { get; set; }
    }
}
