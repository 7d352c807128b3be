/*
 * Forwards each of the four _INewOpenCommandEvents callbacks to its matching delegate field, so
 * handlers are attached by assigning those fields on an instance. Each callback passes its one
 * argument on unchanged, or does nothing while that field is null.
 */
namespace Com.Jaldenex.Worksite.iManExt3
{
    #pragma warning disable 1591 // disable warning on missing comments

    /// <summary>
    /// ClassInterfaceType.None exposes the object to COM only through the interface it implements,
    /// and FHidden hides the type in a type library.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute (System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute ( System.Runtime.InteropServices.TypeLibTypeFlags.FHidden )]
    public sealed class _INewOpenCommandEvents_SinkHelper : _INewOpenCommandEvents {
        public _INewOpenCommandEvents_PreOnOKEventHandler m_PreOnOKDelegate;
        public _INewOpenCommandEvents_PostOnOKEventHandler m_PostOnOKDelegate;
        public _INewOpenCommandEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _INewOpenCommandEvents_DocumentBeforeOpenEventHandler m_DocumentBeforeOpenDelegate;
        public int m_dwCookie;
        
        public void PreOnOK (object A_1) {
            // A null delegate makes the callback a silent no-op, so an unassigned event raises no
            // error.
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
        /// Internal, so only code in this assembly can create instances; all delegates start null,
        /// and callbacks before assignment are ignored.
        /// </summary>
        internal _INewOpenCommandEvents_SinkHelper() {
            m_dwCookie = 0;
            m_PreOnOKDelegate = null;
            m_PostOnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_DocumentBeforeOpenDelegate = null;
        }
    }
}
