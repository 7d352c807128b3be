using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// .NET Framework HtmlElementCollection API Wrapper
    /// </summary>
    public interface IfIWorkHtmlElementCollection
    {
        /// <summary>
        /// .NET Framework HtmlElementCollection API Object
        /// </summary>
        HtmlElementCollection Object { get; }

        /// <summary>
        /// .NET Framework HtmlElementCollection API Object Indexer
        /// </summary>
        IfIWorkHtmlElement this[int index] { get; }

        /// <summary>
        /// .NET Framework HtmlElementCollection API Object Item Count
        /// </summary>
        int Count { get; }
    }
}
