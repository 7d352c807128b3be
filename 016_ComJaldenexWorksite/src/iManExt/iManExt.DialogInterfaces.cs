/*
 * Declares the COM dual interfaces through which .NET code works native dialogs. These cover a
 * search dialog whose attributes can be read, set and cleared, several dialogs opened over a
 * parent window, two progress dialogs, and a callback sink with name-carrying events. Each
 * interface is ComImport with a fixed GUID, so a cast to it succeeds only if the COM object
 * answers QueryInterface for that GUID. Because every interface is dual, calls go either through
 * the vtable, where member order must match the native layout, or through IDispatch by each
 * member's DispId. Gaps in the DispIds must therefore be left as they are.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    using System;
    using System.Runtime.InteropServices;

    using Com.Jaldenex.WorkSite.weldaVo;

    /// <summary>
    /// Provides methods for executing a Enhanced Search command and getting or
    /// setting search attributes for the Automation client.
    /// </summary>
    [ComImport]
    [Guid("27A2338F-74AB-11d5-8150-00C04F610E2C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ISearchDlg
    {
        /// <summary>
        /// Show the dialog and execute query once the dialog is closed.
        /// </summary>
        /// <param name="ParentWindow">Parent window handler</param>
        [DispId(1)]
        void Show(int ParentWindow);
 
        [DispId(2)]
        short GetOCXCounts();

        /// <summary>
        /// The name is passed as a BSTR by reference, but the In attribute limits marshaling to the
        /// inbound direction, so a change made on the native side is not copied back. The result
        /// arrives as a late-bound IDispatch object.
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetOCXByName([In, MarshalAs(UnmanagedType.BStr)] ref string pstr);

        
        /// <summary>
        /// The value comes back as a VARIANT, which the runtime turns into a boxed .NET value, or
        /// null for an empty VARIANT.
        /// </summary>
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetAttributeByID(AttributeID AttributeNumber);

        /// <summary>
        /// `newVal` is marshaled as a VARIANT, so any value the runtime can convert to a VARIANT
        /// may be passed.
        /// </summary>
        [DispId(13)]
        void SetAttributeValueByID(AttributeID field, [MarshalAs(UnmanagedType.Struct)] object newVal, bool flag);
    
        [DispId(15)]
        void ClearAll();

        /// <summary>
        /// Takes the same VARIANT value and flag as SetAttributeValueByID, but keys the field by
        /// `imProfileAttributeID` instead of AttributeID, under DispId 18.
        /// </summary>
        [DispId(18)]
        void SetAttributeValueByIDEx(imProfileAttributeID id, [MarshalAs(UnmanagedType.Struct)] object newVal, bool flag);

        /// <summary>
        /// Has the same VARIANT-and-flag shape, keyed by an `imFullTextSearchLocation` value.
        /// </summary>
        [DispId(19)]
        void SetFullTextOptionsByID(imFullTextSearchLocation id, [MarshalAs(UnmanagedType.Struct)] object newVal, bool flag);


    }

    /// <summary>
    /// A sink of callbacks whose first three members match the OnOK, OnCancel and OnInitDialog
    /// handlers of the command classes. Each later member carries one name as a BSTR, which arrives
    /// as a .NET string.
    /// </summary>
    [ComImport,
     Guid("9045BB03-CB7B-11d3-AA8D-00C04F6803D1"),
     InterfaceType(ComInterfaceType.InterfaceIsDual),
     TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface IRegisterServerDlgCPSink {
        [DispId(1)]
        void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [DispId(2)]
        void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [DispId(3)]
        void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

        [DispId(4)]
        void OnAdd([MarshalAs(UnmanagedType.BStr)] string bstrName);

        [DispId(5)]
        void OnDelete([MarshalAs(UnmanagedType.BStr)] string bstrName);
 
        [DispId(6)]
        void OnLogon([MarshalAs(UnmanagedType.BStr)] string bstrServerName);
 
        [DispId(7)]
        void OnLogoff([MarshalAs(UnmanagedType.BStr)] string bstrName);

        [DispId(8)]
        void OnProperties([MarshalAs(UnmanagedType.BStr)] string bstrName);

        [DispId(9)]
        void OnBeforeLogoff([MarshalAs(UnmanagedType.BStr)] string bstrName);

    }

    /// <summary>
    /// This interface and the five that follow each expose only Show, which takes the parent window
    /// as an int. They differ only in GUID.
    /// </summary>
    [
       ComImport,
       Guid("C412C75D-7FEA-11D5-8151-00C04F610E2C"),
       InterfaceType(ComInterfaceType.InterfaceIsDual),
       TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)
    ]
    public interface IUsrGrpSecurityDlg
    {
        [DispId(1)]
        void Show(int ParentWindow);
    }


    [
       ComImport,
       Guid("D39F5949-C805-11D5-817E-00C04F610E2C"),
       InterfaceType(ComInterfaceType.InterfaceIsDual),
       TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)
    ]
    public interface ISelectionDlg
    {
        [DispId(1)]
        void Show(int ParentWindow);
    }

    [
       ComImport,
       Guid("C86A9755-0499-11d3-AD2A-00C04F6803D0"),        
       InterfaceType(ComInterfaceType.InterfaceIsDual),
       TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)
    ]
    public interface ISynchronizeDlg
    {
        [DispId(1)]
        void Show(int ParentWindow);
    }

    [
       ComImport,
       Guid("A81AC2D3-F286-11d2-AD21-00C04F6803D0"),
       InterfaceType(ComInterfaceType.InterfaceIsDual),
       TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)
    ]
    public interface ISecTemplateDlg
    {
        [DispId(1)]
        void Show(int ParentWindow);
    }

    [
       ComImport,
       Guid("CB0E9638-E6C4-11d2-A6EF-0060083A942D"), 
       InterfaceType(ComInterfaceType.InterfaceIsDual),
       TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)
    ]
    public interface IPasswordChangeDlg
    {
        [DispId(1)]
        void Show(int ParentWindow);
    }

    [
       ComImport,
       Guid("308FCDFC-7A44-44E1-928D-D3B7E6EEB0EF"),        
       InterfaceType(ComInterfaceType.InterfaceIsDual),
       TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)
    ]
    public interface IRegisterServerDlg
    {
        [DispId(1)]
        void Show(int ParentWindow);
    }

    /// <summary>
    /// Repeats every IProgressDlg member, from Clip through Continue, with the same DispIds. It
    /// adds progress-bar reset, mode and detail-message calls under DispIds 15 to 22.
    /// </summary>
    [
        ComImport,
        Guid("4A1D068E-008B-4d12-A6B7-A06E6A3181C6"),
        InterfaceType(ComInterfaceType.InterfaceIsDual),
        TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)
    ]
    public interface IOfflineProgressDlg
    {
        /// <summary>
        /// `set_Clip` and `get_Clip` share DispId 2 as the put and get halves of one Clip property,
        /// so the two ids must stay equal. The value crosses as a VARIANT that is passed by
        /// reference, inbound only.
        /// </summary>
        [DispId(2)]
        void set_Clip([In, MarshalAs(UnmanagedType.Struct)] ref object retval);

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_Clip();

        [DispId(8)]
        void Create(int ParentWnd);

        [DispId(9)]
        void Destroy();

        [DispId(10)]
        void Show(int Delay);

        [DispId(11)]
        void Hide();

        [DispId(12)]
        void Pause();

        [DispId(13)]
        void Continue();

        [DispId(15)]
        void ResetProgressBar();

        [DispId(16)]
        void ResetLastMode(int Mode);

        [DispId(17)]
        void SetCurrentMode(int Mode);

        [DispId(22)]
        void AppendDetailMessage([MarshalAs(UnmanagedType.BStr)] string Message);
    }

    [
       ComImport,
       Guid("31723ACF-2965-11d2-8BC8-00A0C970A730"),
       InterfaceType(ComInterfaceType.InterfaceIsDual),
       TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)
    ]
    public interface IProgressDlg
    {
        /// <summary>
        /// The same Clip property pair as in IOfflineProgressDlg: one shared DispId, VARIANT
        /// marshaling, and an In-only reference on the setter.
        /// </summary>
        [DispId(2)]
        void set_Clip([In, MarshalAs(UnmanagedType.Struct)] ref object retval);

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_Clip();

        [DispId(8)]
        void Create(int ParentWnd);

        [DispId(9)]
        void Destroy();

        [DispId(10)]
        void Show(int Delay);

        [DispId(11)]
        void Hide();

        [DispId(12)]
        void Pause();

        [DispId(13)]
        void Continue();
    }
}
