/*
 * Sink objects receive event calls through the interfaces they implement and pass each call on to
 * a delegate held in a public field. A caller assigns the delegates it needs, and whoever connects
 * the sink can keep an int cookie in m_dwCookie. The constructors start every delegate at null and
 * the cookie at 0. Each forwarding method checks its delegate first, so an event with no handler
 * assigned is dropped silently. The last two sinks hold only a cookie and forward nothing.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Runtime.InteropServices;
    using Com.Jaldenex.WorkSite.weldaVo;

    /// <summary>
    /// ClassInterfaceType.None exposes only the implemented event interface to COM rather than a
    /// generated class interface, and FHidden marks the type as hidden in the type library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ICommandEvents_SinkHelper : _ICommandEvents
    {
        /// <summary>
        /// These are public fields, so the owner can assign or combine handlers directly; a plain
        /// assignment replaces whatever handler was there.
        /// </summary>
        public _ICommandEvents_PreOnOKEventHandler m_PreOnOKDelegate;
        public _ICommandEvents_PostOnOKEventHandler m_PostOnOKDelegate;
        public _ICommandEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _ICommandEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public int m_dwCookie;

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create sinks.
        /// </summary>
        internal _ICommandEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_PreOnOKDelegate = null;
            this.m_PostOnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
        }

        /// <summary>
        /// The argument is forwarded unchanged; if no handler is set, the call returns without
        /// doing anything.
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

        public void OnInitDialog(object A_1)
        {
            if (this.m_OnInitDialogDelegate != null)
            {
                this.m_OnInitDialogDelegate(A_1);
            }
        }
    }

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IDialogEvents_SinkHelper : _IDialogEvents
    {
        /// <summary>
        /// These work the same way as the command sink's handlers, each one fed by the interface
        /// method of the same event name.
        /// </summary>
        public _IDialogEvents_OnOKEventHandler m_OnOKDelegate;
        public _IDialogEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IDialogEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public _IDialogEvents_OnChangeEventHandler m_OnChangeDelegate;
        public int m_dwCookie;

        internal _IDialogEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnOKDelegate = null;
            this.m_OnCancelDelegate = null;
            this.m_OnInitDialogDelegate = null;
            this.m_OnChangeDelegate = null;
        }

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
        /// Unlike the other events here, OnChange also forwards its AttributeID argument to the
        /// handler.
        /// </summary>
        public void OnChange(object A_1, AttributeID A_2)
        {
            if (this.m_OnChangeDelegate != null)
            {
                this.m_OnChangeDelegate(A_1, A_2);
            }
        }
    }

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ISimpleDocListDlgEvents_SinkHelper : _ISimpleDocListDlgEvents
    {
        /// <summary>
        /// This cookie is the only member, since the class adds no handler methods of its own.
        /// </summary>
        public int m_dwCookie;

        internal _ISimpleDocListDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IPickOneDateDlgEvents_SinkHelper : _IPickOneDateDlgEvents
    {
        public int m_dwCookie;

        internal _IPickOneDateDlgEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }
}
