/*
 * Routes the four _IOpenCommandEvents calls (PreOnOK, PostOnOK, OnCancel, DocumentBeforeOpen) to
 * their own delegate fields, one handler slot per event. Each method reads its field once per
 * call, tests it for null and invokes it. With no handler set, the event is ignored. The handlers
 * run on the caller's thread, and their exceptions propagate back out of the interface method.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IOpenCommandEvents_SinkHelper : _IOpenCommandEvents
    {
        public _IOpenCommandEvents_PreOnOKEventHandler m_PreOnOKDelegate;
        public _IOpenCommandEvents_PostOnOKEventHandler m_PostOnOKDelegate;
        public _IOpenCommandEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IOpenCommandEvents_DocumentBeforeOpenEventHandler m_DocumentBeforeOpenDelegate;
        /// <summary>
        /// Starts at 0 and is neither read nor written by any method shown in this class.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// PreOnOK and PostOnOK are separate slots, so a handler set on one never sees the other's
        /// calls.
        /// </summary>
        public void PreOnOK(object A_1)
        {
            if (this.m_PreOnOKDelegate != null)
            {
                this.m_PreOnOKDelegate(A_1);
            }
        }

        public void PostOnOK(object A_1)
        {
            if (this.m_PostOnOKDelegate != null)
            {
                this.m_PostOnOKDelegate(A_1);
            }
        }

        public void OnCancel(object A_1)
        {
            if (this.m_OnCancelDelegate != null)
            {
                this.m_OnCancelDelegate(A_1);
            }
        }

        public void DocumentBeforeOpen(object A_1)
        {
            if (this.m_DocumentBeforeOpenDelegate != null)
            {
                this.m_DocumentBeforeOpenDelegate(A_1);
            }
        }

        /// <summary>
        /// Only code in this assembly can construct the sink; all four handlers begin null, so
        /// every event is ignored until assigned.
        /// </summary>
        internal _IOpenCommandEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_PreOnOKDelegate = null;
            this.m_PostOnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_DocumentBeforeOpenDelegate = null;
        }
    }
}
