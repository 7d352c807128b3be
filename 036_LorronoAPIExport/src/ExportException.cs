// Own type of Lorrono.API.Export, written from its callers.
using System;

namespace Lorrono.API.Export
{
    /// <summary>
    /// The exception every Export, HtmlExport, XmlExport and Extract call throws; it carries the
    /// engine's error code when there is one.
    /// </summary>
    public class ExportException : Exception
    {
        private ErrorCode m_errorCode;

        public ExportException(string message)
            : this(message, ErrorCode.KVERR_General)
        {
        }

        public ExportException(string message, ErrorCode errorCode)
            : base(message)
        {
            m_errorCode = errorCode;
        }

        /// <summary>The engine error code; KVERR_General when the wrapper itself raised the error.</summary>
        public ErrorCode ErrorCode
        {
            get { return m_errorCode; }
        }
    }
}
