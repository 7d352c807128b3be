/*
 * Relays the four _IProtectedOpenCommandEvents callbacks (PreOnOK, PostOnOK, OnCancel,
 * DocumentBeforeOpen) to the delegate stored in the field of the same event. Each method reads
 * only its own field, so setting or clearing one handler does not affect the others. Apart from
 * these fields and m_dwCookie, the class holds no state.
 */
namespace Com.Jaldenex.Worksite.iManExt3
{
    #pragma warning disable 1591 // disable warning on missing comments

    [System.Runtime.InteropServices.ClassInterfaceAttribute (System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute ( System.Runtime.InteropServices.TypeLibTypeFlags.FHidden )]
    public sealed class _IProtectedOpenCommandEvents_SinkHelper : _IProtectedOpenCommandEvents {
        public _IProtectedOpenCommandEvents_PreOnOKEventHandler m_PreOnOKDelegate;
        public _IProtectedOpenCommandEvents_PostOnOKEventHandler m_PostOnOKDelegate;
        public _IProtectedOpenCommandEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IProtectedOpenCommandEvents_DocumentBeforeOpenEventHandler m_DocumentBeforeOpenDelegate;
        /// <summary>
        /// Only set here, to 0 by the constructor; no method in this class reads or changes it.
        /// </summary>
        public int m_dwCookie;
        
        public void PreOnOK (object A_1) {
            // The null check lets an event fire with no handler assigned, and the call then simply
            // returns.
            if (m_PreOnOKDelegate != null) {
                m_PreOnOKDelegate(A_1);
            }
            return;
        }
        
        public void PostOnOK (object A_1)
        {
            if (m_PostOnOKDelegate != null)
            {
                m_PostOnOKDelegate(A_1);
            }
            return;
        }

        public void OnCancel (object A_1)
        {
            if (m_OnCancelDelegate != null)
            {
                m_OnCancelDelegate(A_1);
            }
            return;
        }

        public void DocumentBeforeOpen (object A_1)
        {
            if (m_DocumentBeforeOpenDelegate != null)
            {
                m_DocumentBeforeOpenDelegate(A_1);
            }
            return;
        }

        /// <summary>
        /// Since the constructor is internal, code outside this assembly cannot create a sink;
        /// every field is reset so a new sink forwards nothing.
        /// </summary>
        internal _IProtectedOpenCommandEvents_SinkHelper() {
            m_dwCookie = 0;
            m_PreOnOKDelegate = null;
            m_PostOnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_DocumentBeforeOpenDelegate = null;
        }
    }
}
