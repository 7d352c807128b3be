/*
 * Adapts dialog events delivered through COM into .NET delegate calls, one sealed class per dialog
 * event interface. A caller stores delegates in a helper's public fields, and each event method
 * forwards its single argument to the matching delegate, or does nothing when that field is null.
 * The helpers share no state; each keeps its own delegates and an integer cookie. Construction is
 * limited to this assembly by internal constructors.
 */
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
    /// <summary>
    /// FHidden hides the type in type library browsers, and ClassInterfaceType.None means COM
    /// reaches the object only through the event interface it implements, not through a generated
    /// class interface.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IPickTwoDatesDlgEvents_SinkHelper : _IPickTwoDatesDlgEvents
    {
        /// <summary>
        /// Public and set to zero by the constructor; nothing in this class reads or changes it
        /// afterwards.
        /// </summary>
        public int m_dwCookie;

        internal _IPickTwoDatesDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IServerSelectionDlgEvents_SinkHelper : _IServerSelectionDlgEvents
    {
        /// <summary>
        /// Each delegate starts as null, so an event that arrives before a handler is assigned is
        /// silently dropped.
        /// </summary>
        public _IServerSelectionDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _IServerSelectionDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IServerSelectionDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public int m_dwCookie;

        /// <summary>
        /// Passes the argument through unchanged; any exception thrown by the handler propagates
        /// back to the caller of OnOK.
        /// </summary>
        public void OnOK(object A_1)
        {
            if (this.m_OnOKDelegate != null)
            {
                this.m_OnOKDelegate(A_1);
                return;
            }
        }

        public void OnCancel(object A_1)
        {
            if (this.m_OnCancelDelegate != null)
            {
                this.m_OnCancelDelegate(A_1);
                return;
            }
        }

        public void OnInitDialog(object A_1)
        {
            if (this.m_OnInitDialogDelegate != null)
            {
                this.m_OnInitDialogDelegate(A_1);
                return;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can create the helper and fill in its delegates.
        /// </summary>
        internal _IServerSelectionDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
        }
    }

    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IDbSelectionDlgEvents_SinkHelper : _IDbSelectionDlgEvents
    {
        /// <summary>
        /// Same forwarding pattern as the server selection helper: a null delegate means the event
        /// is ignored.
        /// </summary>
        public _IDbSelectionDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _IDbSelectionDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IDbSelectionDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public int m_dwCookie;

        public void OnOK(object A_1)
        {
            if (this.m_OnOKDelegate != null)
            {
                this.m_OnOKDelegate(A_1);
                return;
            }
        }

        public void OnCancel(object A_1)
        {
            if (this.m_OnCancelDelegate != null)
            {
                this.m_OnCancelDelegate(A_1);
                return;
            }
        }

        public void OnInitDialog(object A_1)
        {
            if (this.m_OnInitDialogDelegate != null)
            {
                this.m_OnInitDialogDelegate(A_1);
                return;
            }
        }

        /// <summary>
        /// Clears the cookie and all three delegates, so a new helper forwards nothing until fields
        /// are assigned.
        /// </summary>
        internal _IDbSelectionDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
        }
    }

    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IPortableDbSelDlgEvents_SinkHelper : _IPortableDbSelDlgEvents
    {
        /// <summary>
        /// Same null-checked forwarding as the other selection dialog helpers, each with its own
        /// delegate types.
        /// </summary>
        public _IPortableDbSelDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _IPortableDbSelDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IPortableDbSelDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public int m_dwCookie;

        public void OnOK(object A_1)
        {
            if (this.m_OnOKDelegate != null)
            {
                this.m_OnOKDelegate(A_1);
                return;
            }
        }

        public void OnCancel(object A_1)
        {
            if (this.m_OnCancelDelegate != null)
            {
                this.m_OnCancelDelegate(A_1);
                return;
            }
        }

        public void OnInitDialog(object A_1)
        {
            if (this.m_OnInitDialogDelegate != null)
            {
                this.m_OnInitDialogDelegate(A_1);
                return;
            }
        }

        /// <summary>
        /// Internal construction with every handler unset and the cookie at zero.
        /// </summary>
        internal _IPortableDbSelDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
        }
    }
}
