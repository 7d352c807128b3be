/*
 * Carries data for an autoversioning event: the file object and its name, a Cancel flag a handler
 * can set, a WSCache slot and the options passed by the sender.
 */
using System;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    //
    // Class: WorkSiteDocumentAutoVersioningCallback
    // Description: Callback Data for autoversioning Event
    //


    #region WorkSiteDocumentAutoVersioningCallback
    [System.Serializable,
       ClassInterface(ClassInterfaceType.AutoDispatch),
       ComVisible(true),
       Guid("60673E58-72FE-471c-A164-B4C722E48C73")]
    public class WorkSiteDocumentAutoVersioningCallback : System.EventArgs
    {
        public readonly object File;
        /// <summary>
        /// Unlike File, FileName is a writable public field, so a handler can change it before the
        /// sender reads it back.
        /// </summary>
        public string FileName;
        public bool Cancel;
        /// <summary>
        /// The constructor does not set this; it stays null until assigned.
        /// </summary>
        public WSCache wsCache;
        private readonly WSOptions m_wsOptions;

        public WorkSiteDocumentAutoVersioningCallback(object File,
            string FileName,
            WSOptions wsOptions)
        {
            this.File = File;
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
