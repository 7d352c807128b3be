/*
 * Three COM event sinks, one per dialog event interface, each turning the interface's OnOK,
 * OnCancel and OnInitDialog calls into calls on public delegate fields. All three classes have the
 * same shape: each call passes its single object argument straight to the matching delegate, and a
 * null delegate makes that call a no-op. Each sink also keeps an int cookie field, set to 0 at
 * construction. All fields are per instance, so sinks share no state.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None exposes only the implemented event interface to COM rather than a
    /// generated class interface, and FHidden marks the type as hidden in the type library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IBrowseFoldersDlgEvents_SinkHelper : _IBrowseFoldersDlgEvents
    {
        public void OnOK(object A_1)
        {
            // The null check lets the dialog raise an event that has no handler attached without
            // throwing a NullReferenceException.
            if (m_OnOKDelegate != null) m_OnOKDelegate(A_1);
        }

        public void OnCancel(object A_1)
        {
            if (m_OnCancelDelegate != null) m_OnCancelDelegate(A_1);
        }

        public void OnInitDialog(object A_1)
        {
            if (m_OnInitDialogDelegate != null) m_OnInitDialogDelegate(A_1);
        }

        /// <summary>
        /// Being internal, the constructor can only be called from this assembly; it starts every
        /// delegate as null, so events are ignored until a handler is assigned.
        /// </summary>
        internal _IBrowseFoldersDlgEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
        }
        public _IBrowseFoldersDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _IBrowseFoldersDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IBrowseFoldersDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        /// <summary>
        /// Public and starting at 0, so the owner of the sink can store its own value here.
        /// </summary>
        public int m_dwCookie;
    }

    /// <summary>
    /// Same pattern as the browse-folders sink, applied to the favorites dialog events.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IFavoritesDlgEvents_SinkHelper : _IFavoritesDlgEvents
    {
        public void OnOK(object A_1)
        {
            if (m_OnOKDelegate != null) m_OnOKDelegate(A_1);
        }

        public void OnCancel(object A_1)
        {
            if (m_OnCancelDelegate != null) m_OnCancelDelegate(A_1);
        }

        public void OnInitDialog(object A_1)
        {
            if (m_OnInitDialogDelegate != null) m_OnInitDialogDelegate(A_1);
        }

        internal _IFavoritesDlgEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
        }
        public _IFavoritesDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _IFavoritesDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IFavoritesDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public int m_dwCookie;
    }

    /// <summary>
    /// Same pattern again, for the organize-favorites dialog events.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IOrganizeFavoritesDlgEvents_SinkHelper : _IOrganizeFavoritesDlgEvents
    {
        public void OnOK(object A_1)
        {
            if (m_OnOKDelegate != null) m_OnOKDelegate(A_1);
        }

        public void OnCancel(object A_1)
        {
            if (m_OnCancelDelegate != null) m_OnCancelDelegate(A_1);
        }

        public void OnInitDialog(object A_1)
        {
            if (m_OnInitDialogDelegate != null) m_OnInitDialogDelegate(A_1);
        }

        internal _IOrganizeFavoritesDlgEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnOKDelegate = null;
            m_OnCancelDelegate = null;
            m_OnInitDialogDelegate = null;
        }
        public _IOrganizeFavoritesDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _IOrganizeFavoritesDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IOrganizeFavoritesDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public int m_dwCookie;
    }
}
