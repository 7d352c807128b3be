/*
 * Receives dialog events from a COM source and forwards each one to a .NET delegate. Each
 * _IDialogEvents callback checks its own delegate field and calls it with the same arguments, or
 * does nothing when that field is null. The public fields and the cookie are filled in by whoever
 * advises the helper.
 */
#pragma warning disable 1591 // disable warnings on XML comments not present

namespace Com.Jaldenex.Worksite.iManExt
{

    /// <summary>
    /// ClassInterfaceType.None exposes no generated class interface, so COM reaches the helper only
    /// through _IDialogEvents; FHidden hides the type in type-library browsers.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType((System.Int16)(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden))]
    public sealed class _IDialogEvents_SinkHelper : _IDialogEvents
    {

        public _IDialogEvents_OnOKEventHandler m_OnOKDelegate;

        public _IDialogEvents_OnCancelEventHandler m_OnCancelDelegate;

        public _IDialogEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

        public _IDialogEvents_OnChangeEventHandler m_OnChangeDelegate;

        /// <summary>
        /// The connection cookie; it stays 0 until the owner stores one.
        /// </summary>
        public int m_dwCookie;

        public void OnOK(object A_1)
        {
            if ((m_OnOKDelegate != null))
            {
                m_OnOKDelegate(A_1);
                return;
            }
        }

        public void OnCancel(object A_1)
        {
            if ((m_OnCancelDelegate != null))
            {
                m_OnCancelDelegate(A_1);
                return;
            }
        }

        public void OnInitDialog(object A_1)
        {
            if ((m_OnInitDialogDelegate != null))
            {
                m_OnInitDialogDelegate(A_1);
                return;
            }
        }

        public void OnChange(object A_1, Com.Jaldenex.WorkSite.weldaVo.AttributeID A_2)
        {
            if ((m_OnChangeDelegate != null))
            {
                m_OnChangeDelegate(A_1, A_2);
                return;
            }
        }

        /// <summary>
        /// Internal, so only this assembly creates helpers. Every delegate starts null, which makes
        /// each callback a no-op until its field is assigned.
        /// </summary>
        internal _IDialogEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
            m_OnChangeDelegate = null;
        }
    }
}
#pragma warning restore 1591
