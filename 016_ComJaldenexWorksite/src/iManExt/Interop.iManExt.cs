/*
 * Three sink classes receive dialog events through COM interfaces: the security template, local
 * app and synchronize dialogs. Each passes OnOK, OnCancel and OnInitDialog to a matching public
 * delegate field. The object argument goes through unchanged. Each class has the same layout:
 * three delegate fields, an integer cookie, and an internal constructor that clears them all.
 */
namespace Com.Jaldenex.Worksite.iManExt
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None stops COM from getting a generated class interface, so COM callers
    /// see only the implemented events interface. FHidden marks the type as hidden in type library
    /// browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ISecTemplateDlgEvents_SinkHelper : _ISecTemplateDlgEvents
    {
        public _ISecTemplateDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _ISecTemplateDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _ISecTemplateDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        /// <summary>
        /// Starts at 0 and is neither read nor changed inside this class, so any code that
        /// registers the sink must set it and keep it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The null check means an event with no handler attached is dropped quietly instead of
        /// throwing NullReferenceException.
        /// </summary>
        public void OnOK(object A_1)
        {
            if (this.m_OnOKDelegate != null)
            {
                this.m_OnOKDelegate(A_1);
            }
        }

        public void OnCancel(object A_1)
        {
            if (this.m_OnCancelDelegate != null)
            {
                this.m_OnCancelDelegate(A_1);
            }
        }

        public void OnInitDialog(object A_1)
        {
            if (this.m_OnInitDialogDelegate != null)
            {
                this.m_OnInitDialogDelegate(A_1);
            }
        }

        /// <summary>
        /// Being internal, the sink can be created only from inside this assembly, while COM still
        /// reaches it through the public interface.
        /// </summary>
        internal _ISecTemplateDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
        }
    }

    /// <summary>
    /// Works the same way as the security template sink, but for the local app dialog's events
    /// interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ILocalAppDlgEvents_SinkHelper : _ILocalAppDlgEvents
    {
        public _ILocalAppDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _ILocalAppDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _ILocalAppDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public int m_dwCookie;

        public void OnOK(object A_1)
        {
            if (this.m_OnOKDelegate != null)
            {
                this.m_OnOKDelegate(A_1);
            }
        }

        public void OnCancel(object A_1)
        {
            if (this.m_OnCancelDelegate != null)
            {
                this.m_OnCancelDelegate(A_1);
            }
        }

        public void OnInitDialog(object A_1)
        {
            if (this.m_OnInitDialogDelegate != null)
            {
                this.m_OnInitDialogDelegate(A_1);
            }
        }

        internal _ILocalAppDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
        }
    }

    /// <summary>
    /// Works the same way again, for the synchronize dialog, with its own cookie and delegates.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ISynchronizeDlgEvents_SinkHelper : _ISynchronizeDlgEvents
    {
        public _ISynchronizeDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _ISynchronizeDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _ISynchronizeDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public int m_dwCookie;

        public void OnOK(object A_1)
        {
            if (this.m_OnOKDelegate != null)
            {
                this.m_OnOKDelegate(A_1);
            }
        }

        public void OnCancel(object A_1)
        {
            if (this.m_OnCancelDelegate != null)
            {
                this.m_OnCancelDelegate(A_1);
            }
        }

        public void OnInitDialog(object A_1)
        {
            // When no handler is set, initialisation of the synchronize dialog goes unseen by
            // managed code.
            if (this.m_OnInitDialogDelegate != null)
            {
                this.m_OnInitDialogDelegate(A_1);
            }
        }

        internal _ISynchronizeDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
        }
    }
}
