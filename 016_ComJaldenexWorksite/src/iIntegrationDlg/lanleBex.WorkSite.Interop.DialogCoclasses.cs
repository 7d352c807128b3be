namespace Com.Jaldenex.Worksite.iIntegrationDlg {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// AdvancedOptionsDlgClass
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.GuidAttribute("3a732cea-0012-11d4-aac0-00c04f6803d1")]
    public class AdvancedOptionsDlgClass : IDualAdvancedOptionsDlg, AdvancedOptionsDlg {
        
        /// <summary>
        /// DispId 1 is the dispatch id that late-bound IDispatch callers use for Show. The extern
        /// InternalCall body is supplied by the runtime, which routes the call to the COM object. A
        /// failing HRESULT from that call comes back as an exception, not a return value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
        public virtual extern void Show(int ParentWnd);
        
        /// <summary>
        /// Window has dispatch id 2 and returns the int that the COM object reports. Nothing is
        /// cached, so each call crosses into the native side again.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
        public virtual extern int Window();
    }

    /// <summary>
    /// BrowseFoldersDlgClass
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iIntegrationDlg._IBrowseFoldersDlgEvents\0")]
    [System.Runtime.InteropServices.GuidAttribute("510387da-4b8f-11d3-80b7-00c04f610e35")]
    public class BrowseFoldersDlgClass : IDualBrowseFoldersDlg2, BrowseFoldersDlg, _IBrowseFoldersDlgEvents_Event, IDualBrowseFoldersDlg {
        
        /// <summary>
        /// Public Show is reached through a class-typed reference. The explicit
        /// IDualBrowseFoldersDlg.Show below is reached only through a reference typed as that
        /// interface, so both entry points exist side by side on one object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
        public virtual extern void Show(int ParentWnd);
        
        /// <summary>
        /// This member carries no DispId; it binds through the vtable layout of
        /// IDualBrowseFoldersDlg, not by dispatch id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
        extern void IDualBrowseFoldersDlg.Show(int ParentWnd);
        
        /// <summary>
        /// Like every member below, this is an explicit interface implementation, so CloseOnOK is
        /// invisible on a BrowseFoldersDlgClass reference until it is cast to
        /// IDualBrowseFoldersDlg.
        /// </summary>
        extern bool IDualBrowseFoldersDlg.CloseOnOK {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            get;
            // InAttribute on the setter's value means the value only flows into the COM object;
            // nothing is copied back to the caller.
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// NRTDMS is marshalled as an IDispatch pointer in both directions. A value passed in must
        /// therefore be a COM object or a class exposed to COM. A null pointer from the getter
        /// arrives as null.
        /// </summary>
        extern object IDualBrowseFoldersDlg.NRTDMS {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            set;
        }
        
        /// <summary>
        /// Sessions uses UnmanagedType.Struct, which for an object means a VARIANT. It accepts any
        /// value that converts to a VARIANT, unlike the IDispatch-only properties around it.
        /// </summary>
        extern object IDualBrowseFoldersDlg.Sessions {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// DestinationObject follows the same IDispatch pattern as NRTDMS: the getter returns
        /// whatever object the COM side holds, and the setter hands over an interface pointer.
        /// </summary>
        extern object IDualBrowseFoldersDlg.DestinationObject {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            set;
        }

        /// <summary>
        /// SelectedSession, SelectedDatabase and SelectedFolder below are all readable and writable
        /// IDispatch properties. Reading one returns the value currently held by the COM object,
        /// including any value set earlier through the setter.
        /// </summary>
        extern object IDualBrowseFoldersDlg.SelectedSession {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            set;
        }

        /// <summary>
        /// Same IDispatch marshalling as SelectedSession; the database object must be COM-visible
        /// to be assigned.
        /// </summary>
        extern object IDualBrowseFoldersDlg.SelectedDatabase {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            set;
        }

        /// <summary>
        /// Same IDispatch marshalling as the two properties above, here for the folder object.
        /// </summary>
        extern object IDualBrowseFoldersDlg.SelectedFolder {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            set;
        }

        /// <summary>
        /// SelectedPath travels as a BSTR. A null managed string is sent as a null BSTR, and a null
        /// BSTR from the getter arrives as null.
        /// </summary>
        extern string IDualBrowseFoldersDlg.SelectedPath {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// ShowSingleDatabase is a plain bool flag held by the COM object.
        /// </summary>
        extern bool IDualBrowseFoldersDlg.ShowSingleDatabase {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// ShowReadWriteFoldersOnly is another bool flag held by the COM object; its value is read
        /// back from the native side on each get.
        /// </summary>
        extern bool IDualBrowseFoldersDlg.ShowReadWriteFoldersOnly {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// SelectedPage is an IDispatch property like SelectedFolder, readable and writable through
        /// the interface cast.
        /// </summary>
        extern object IDualBrowseFoldersDlg.SelectedPage {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            set;
        }
    }

    /// <summary>
    /// ConfigCommonDlgClass
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.GuidAttribute("c04b0ad7-8a89-11d5-ab6d-00c04f6803d1")]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iIntegrationDlg._IConfigCommonDlgEvents\0")]
    public class ConfigCommonDlgClass : IConfigCommonDlg, ConfigCommonDlg, _IConfigCommonDlgEvents_Event {
        
        /// <summary>
        /// Uses the same dispatch ids 1 and 2 as AdvancedOptionsDlgClass. Dispatch ids are scoped
        /// to each interface, so the repeat across classes causes no clash. The parameter here is
        /// named hParentWnd, but it is passed the same way as an int.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
        public virtual extern void Show(int hParentWnd);
        
        /// <summary>
        /// Returns the int reported by the COM object, read fresh on each call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
        public virtual extern int Window();
    }

    /// <summary>
    /// DocListDlgClass
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iIntegrationDlg._IDocListDlgEvents\0")]
    [System.Runtime.InteropServices.GuidAttribute("68fab9a7-0acd-11d6-bba1-00c04f610d7a")]
    public class DocListDlgClass : IDocListDlg2, DocListDlg, _IDocListDlgEvents_Event, IDocListDlg {
        
        /// <summary>
        /// DocListDlgClass exposes Show and Window twice: publicly here, and explicitly for
        /// IDocListDlg further down. Which one runs depends on the static type of the reference
        /// used.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
        public virtual extern void Show(int hParentWnd);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
        public virtual extern int Window();

        /// <summary>
        /// The explicit IDocListDlg form has no DispId and binds through that interface's vtable.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
        extern void IDocListDlg.Show(int hParentWnd);
        
        /// <summary>
        /// This is the explicit IDocListDlg counterpart of the public Window, likewise without a
        /// DispId.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
        extern int IDocListDlg.Window();
        
        /// <summary>
        /// CloseOnOK on IDocListDlg is independent of the BrowseFoldersDlg property of the same
        /// name. Each belongs to its own COM object.
        /// </summary>
        extern bool IDocListDlg.CloseOnOK {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// DocumentList is set-only. A VARIANT goes in, and this declaration gives managed code no
        /// way to read it back.
        /// </summary>
        extern object IDocListDlg.DocumentList {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// DocumentSelectedList is get-only and returns a VARIANT unwrapped to an object. Its
        /// runtime type depends on what the COM side stores.
        /// </summary>
        extern object IDocListDlg.DocumentSelectedList {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
        }
        
        /// <summary>
        /// Caption is set-only and passed as a BSTR. The value cannot be read back through this
        /// interface.
        /// </summary>
        extern string IDocListDlg.Caption {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Message is set-only and passed as a BSTR, like Caption.
        /// </summary>
        extern string IDocListDlg.Message {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// OkButtonCaption is set-only and passed as a BSTR.
        /// </summary>
        extern string IDocListDlg.OkButtonCaption {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// CancelButtonCaption is set-only and passed as a BSTR. Like the other text properties, it
        /// is reachable only after casting to IDocListDlg.
        /// </summary>
        extern string IDocListDlg.CancelButtonCaption {
            [System.Runtime.CompilerServices.MethodImplAttribute( System.Runtime.CompilerServices.MethodImplOptions.InternalCall )]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
    }
}
