/*
 * Carries data for a document operation. The file object and options are fixed at construction,
 * while IgnoreWorkSiteOperation, Cancel and wsCache are writable fields that both handlers and the
 * sender can set.
 */
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{

    #region WorksiteDocumentCallback
    [ClassInterface(ClassInterfaceType.AutoDispatch),
       ComVisible(true),
       Guid("691052B2-A3F4-4920-BC33-23E63C28F969")]
    public class WorkSiteDocumentCallback : System.EventArgs
    {
        private readonly object m_File;
        public bool IgnoreWorkSiteOperation;
        public bool Cancel;
        /// <summary>
        /// The constructor leaves this null; it must be assigned before handlers can use it.
        /// </summary>
        public WSCache wsCache;
        private readonly WSOptions m_wsOptions;

        public WorkSiteDocumentCallback(object File, WSOptions wsOptions)
        {
            m_File = File;
            m_wsOptions = wsOptions;
        }

        public object File
        {
            get { return m_File; }
        }

        public WSOptions WSOptions
        {
            get { return m_wsOptions; }
        }
    }
    #endregion
}
