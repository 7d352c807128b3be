/*
 * Three sealed classes implement the send-options, document-list and add-to-favorites dialog event
 * interfaces, each by forwarding calls to delegates held in public fields. Each of OnOK, OnCancel
 * and OnInitDialog passes its single object argument unchanged to the matching delegate, but only
 * when that delegate has been assigned. Callers fill the delegate fields and the m_dwCookie field
 * after construction.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg {
    /// <summary>
    /// FHidden marks the type hidden in a type library, and ClassInterfaceType.None stops a class
    /// interface from being generated, so COM clients reach these objects only through the event
    /// interface they implement.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _ISendOptionsDlgEvents_SinkHelper : _ISendOptionsDlgEvents {

        /// <summary>
        /// Stays null until a caller assigns it, and while it is null, OK notifications are
        /// silently dropped.
        /// </summary>
        public _ISendOptionsDlgEvents_OnOKEventHandler m_OnOKDelegate;

        public _ISendOptionsDlgEvents_OnCancelEventHandler m_OnCancelDelegate;

        public _ISendOptionsDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

        /// <summary>
        /// Set to zero here; the classes never read it, so its meaning comes from whoever assigns
        /// it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The null check matters because invoking an unassigned delegate would throw a
        /// NullReferenceException back into the code raising the event.
        /// </summary>
        public void OnOK(object A_1) {
            if ((this.m_OnOKDelegate != null)) {
                this.m_OnOKDelegate(A_1);
            }
        }

        public void OnCancel(object A_1) {
            if ((this.m_OnCancelDelegate != null)) {
                this.m_OnCancelDelegate(A_1);
            }
        }

        public void OnInitDialog(object A_1) {
            if ((this.m_OnInitDialogDelegate != null)) {
                this.m_OnInitDialogDelegate(A_1);
            }
        }

        /// <summary>
        /// The constructor is internal, so only this assembly can create sinks; every field starts
        /// cleared, so no event reaches a handler before one is set.
        /// </summary>
        internal _ISendOptionsDlgEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
        }
    }

    /// <summary>
    /// Repeats the sink pattern above for the document-list dialog events, with its own delegate
    /// types.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IDocListDlgEvents_SinkHelper : _IDocListDlgEvents {

        public _IDocListDlgEvents_OnOKEventHandler m_OnOKDelegate;

        public _IDocListDlgEvents_OnCancelEventHandler m_OnCancelDelegate;

        public _IDocListDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

        public int m_dwCookie;

        /// <summary>
        /// Forwards the argument as received, with no checks or conversion.
        /// </summary>
        public void OnOK(object A_1) {
            if ((this.m_OnOKDelegate != null)) {
                this.m_OnOKDelegate(A_1);
            }
        }

        public void OnCancel(object A_1) {
            if ((this.m_OnCancelDelegate != null)) {
                this.m_OnCancelDelegate(A_1);
            }
        }

        public void OnInitDialog(object A_1) {
            if ((this.m_OnInitDialogDelegate != null)) {
                this.m_OnInitDialogDelegate(A_1);
            }
        }

        internal _IDocListDlgEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
        }
    }

    /// <summary>
    /// The same forwarding pattern, applied to the add-to-favorites dialog events.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IAddToFavoritesDlgEvents_SinkHelper : _IAddToFavoritesDlgEvents {

        public _IAddToFavoritesDlgEvents_OnOKEventHandler m_OnOKDelegate;

        public _IAddToFavoritesDlgEvents_OnCancelEventHandler m_OnCancelDelegate;

        public _IAddToFavoritesDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

        public int m_dwCookie;

        public void OnOK(object A_1) {
            if ((this.m_OnOKDelegate != null)) {
                this.m_OnOKDelegate(A_1);
            }
        }

        public void OnCancel(object A_1) {
            if ((this.m_OnCancelDelegate != null)) {
                this.m_OnCancelDelegate(A_1);
            }
        }

        public void OnInitDialog(object A_1) {
            if ((this.m_OnInitDialogDelegate != null)) {
                this.m_OnInitDialogDelegate(A_1);
            }
        }

        /// <summary>
        /// Resets the cookie and all three delegates, matching the other two sinks.
        /// </summary>
        internal _IAddToFavoritesDlgEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
        }
    }
}
