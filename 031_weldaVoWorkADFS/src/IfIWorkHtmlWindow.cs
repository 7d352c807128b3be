using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// .NET Framework HtmlWindow API Wrapper
    /// </summary>
    public interface IfIWorkHtmlWindow
    {
        /// <summary>
        /// .NET Framework HtmlWindow API Object
        /// </summary>
        HtmlWindow Object { get; }

        /// <summary>
        /// .NET Framework HtmlWindow API Object size
        /// </summary>
        Size Size { get; set; }

        /// <summary>
        /// .NET Framework HtmlWindow API Object Error Event
        /// </summary>
        event HtmlElementErrorEventHandler Error;
    }
}
