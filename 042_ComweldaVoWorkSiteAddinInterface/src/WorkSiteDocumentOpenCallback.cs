/*
 * Carries data for a document-open event: a read-only file name and options, a Cancel flag that
 * starts false, and a WSCache field that the constructor leaves null.
 */
using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    //
    // Class: WorkSiteDocumentOpenCallback
    // Description: Callback Data for open Event
    //

    #region WorkSiteDocumentOpenCallback
    [System.Serializable,
       ClassInterface(ClassInterfaceType.AutoDispatch),
       ComVisible(true),
       Guid("1BD534D8-E9B4-48fe-87C4-135E6C4E5220")]
    public class WorkSiteDocumentOpenCallback : System.EventArgs
    {
        public readonly string FileName;
        /// <summary>
        /// A handler sets this to true; the field itself has no effect until the sender reads it
        /// after the handlers run.
        /// </summary>
        public bool Cancel;
        public WSCache wsCache;
        private readonly WSOptions m_wsOptions;

        public WorkSiteDocumentOpenCallback(string FileName, WSOptions wsOptions)
        {
            this.FileName = FileName;
            m_wsOptions = wsOptions;
        }

        public WSOptions WSOptions
        {
            get { return m_wsOptions; }
        }
    }
    #endregion
}
