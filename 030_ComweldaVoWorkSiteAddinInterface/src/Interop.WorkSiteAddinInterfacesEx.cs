#pragma warning disable 1591

namespace Com.weldaVo.WorkSiteAddinInterfacesEx
{

    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Enum ConnectionMode
    /// </summary>
    [Guid("549EA6CC-778D-4BD6-BE58-182732634F76")]
    public enum ConnectionMode
    {
        
        /// <summary>
        /// Only the numbers cross the COM boundary, so each name must keep its value; the later
        /// enum with the long generated name repeats these same five pairs.
        /// </summary>
        ConnectionMode_nrConnectedMode = 0,
        
        ConnectionMode_nrPortableMode = 1,
        
        ConnectionMode_nrLocalMode = 2,
        
        ConnectionMode_nrindeterminatemode = 3,
        
        ConnectionMode_nrMobileMode = 4,
    }
    
    /// <summary>
    /// ComImport ties this interface to the IID in the Guid, so a lookup by that IID stops matching
    /// if the Guid changes. With no InterfaceType attribute the interface is dual, so callers may
    /// bind through the vtable: members must keep this declaration order, and a member inserted
    /// anywhere but the end shifts every slot after it.
    /// </summary>
    [ComImport()]
    [Guid("4EB1B6C6-5EF9-4CA7-B694-0223A9FAFE8B")]
    [TypeLibType(((short)(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)))]
    public interface IWorkSiteExtensibilitySink
    {
        /// <summary>
        /// Late-bound callers use the DispId number, not the name. An object marked MarshalAs
        /// Struct arrives as a VARIANT, so it may hold any COM value, and an empty VARIANT arrives
        /// as null. An exception thrown by a handler reaches the caller as a failure HRESULT.
        /// </summary>
        [DispId(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnCreateNewProfile([MarshalAs(UnmanagedType.Struct)] object objImportCmd);
        
        [DispId(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnCreateNewVersion([MarshalAs(UnmanagedType.Struct)] object objNewVersionCmd);
        
        [DispId(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnEditProfile([MarshalAs(UnmanagedType.Struct)] object objEditProfileCmd);
        
        [DispId(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnFileOpen([MarshalAs(UnmanagedType.Struct)] object objDocOpenDlg);
        
        /// <summary>
        /// With no arguments and no flag, a handler here can only react. Unlike
        /// DocumentBeforePrint, it cannot cancel anything.
        /// </summary>
        [DispId(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void BeforePrintDialog();
        
        /// <summary>
        /// No argument carries the mode, so none of the ConnectionMode values is delivered with
        /// this call.
        /// </summary>
        [DispId(6)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnSwitchConnectMode();
        
        /// <summary>
        /// Cancel and IgnoreWeldaVoPrint are marshalled both ways. Whatever the handler leaves in
        /// them when it returns is copied back to the caller, so setting Cancel to true is how an
        /// add-in stops the print.
        /// </summary>
        [DispId(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DocumentBeforePrint([MarshalAs(UnmanagedType.Struct)] object Doc, [In] [Out] ref bool IgnoreWeldaVoPrint, [In] [Out] ref bool Cancel);
        
        /// <summary>
        /// In COM the bool travels as a VARIANT_BOOL, where true is -1. The caller's value comes
        /// in, and the handler's final value is written back, so a handler that leaves Cancel alone
        /// keeps the caller's choice.
        /// </summary>
        [DispId(8)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DocumentBeforeClose([MarshalAs(UnmanagedType.Struct)] object Doc, [In] [Out] ref bool Cancel);
        
        /// <summary>
        /// FileName is a BSTR turned into a managed string on entry. Only a path is passed, not a
        /// document object as in DocumentBeforeClose.
        /// </summary>
        [DispId(9)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DocumentBeforeOpen([MarshalAs(UnmanagedType.BStr)] string FileName, [In] [Out] ref bool Cancel);
        
        /// <summary>
        /// There is no Cancel here. The only value that returns to the caller is whatever the
        /// handler leaves in IgnoreWeldaVoSave.
        /// </summary>
        [DispId(10)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DocumentBeforeSaveAsOptions([MarshalAs(UnmanagedType.Struct)] object Doc, [In] [Out] ref bool IgnoreWeldaVoSave);
        
        /// <summary>
        /// Both flags are written back to the caller when the handler returns. The first parameter
        /// is named differently in __brameZaensibility. Only its position and the DispId bind
        /// the call, so the names may differ without effect.
        /// </summary>
        [DispId(11)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DocumentBeforeClose2([MarshalAs(UnmanagedType.Struct)] object Doc, [In] [Out] ref bool IgnoreWeldaVoCloseCancel, [In] [Out] ref bool Cancel);
        
        /// <summary>
        /// DispIds 12 to 16 take their argument by value only, so none of them gives anything back
        /// to the caller.
        /// </summary>
        [DispId(12)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnUndoCheckout([MarshalAs(UnmanagedType.Struct)] object objUndoCheckoutCmd);
        
        [DispId(13)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OnIManFileSave([MarshalAs(UnmanagedType.Struct)] object objIManFileSaveCmd);
        
        [DispId(14)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DocumentCloseSources([MarshalAs(UnmanagedType.Struct)] object objDocumentToCloseSources);
        
        [DispId(15)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void BeforeLocalSaveAs([MarshalAs(UnmanagedType.Struct)] object objDocumentToSave);
        
        [DispId(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void AfterLocalSaveAs([MarshalAs(UnmanagedType.Struct)] object objDocument);
        
        /// <summary>
        /// intCompareMergeOption is a 4-byte integer passed by value and does not flow back. Cancel
        /// is written back to the caller, as with the other ref flags.
        /// </summary>
        [DispId(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void MergeDocuments([MarshalAs(UnmanagedType.Struct)] object objCurrentDocument, [MarshalAs(UnmanagedType.BStr)] string strSelectedDocumentFileName, int intCompareMergeOption, [In] [Out] ref bool Cancel);
        
        /// <summary>
        /// From here on the events pass a sender and a callback object e instead of bool flags. e
        /// is an interface pointer passed by reference both ways, so a handler may act through the
        /// object it received or assign a different one, and the caller gets whatever e refers to
        /// on return.
        /// </summary>
        [DispId(18)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DocumentBeforePrint2([MarshalAs(UnmanagedType.Struct)] object sender, [MarshalAs(UnmanagedType.Interface)] [In()] [Out()] ref WorkSiteAddinInterfaces.WorkSiteDocumentCallback e);
        
        /// <summary>
        /// Only this sender carries an explicit [In]. A VARIANT passed by value is never copied
        /// back, so the attribute changes nothing.
        /// </summary>
        [DispId(19)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DocumentBeforeClose3([MarshalAs(UnmanagedType.Struct)] [In()] object sender, [MarshalAs(UnmanagedType.Interface)] [In()] [Out()] ref WorkSiteAddinInterfaces.WorkSiteDocumentCallback e);
        
        /// <summary>
        /// This event uses its own callback type, separate from the one shared by the print, close
        /// and save-as events.
        /// </summary>
        [DispId(20)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DocumentBeforeAutoVersioning([MarshalAs(UnmanagedType.Struct)] object sender, [MarshalAs(UnmanagedType.Interface)] [In()] [Out()] ref WorkSiteAddinInterfaces.WorkSiteDocumentAutoVersioningCallback e);
        
        [DispId(21)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DocumentBeforeOpen_2([MarshalAs(UnmanagedType.Struct)] object sender, [MarshalAs(UnmanagedType.Interface)] [In()] [Out()] ref WorkSiteAddinInterfaces.WorkSiteDocumentOpenCallback e);
        
        [DispId(22)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void DocumentBeforeSaveAsOptions_2([MarshalAs(UnmanagedType.Struct)] object sender, [MarshalAs(UnmanagedType.Interface)] [In()] [Out()] ref WorkSiteAddinInterfaces.WorkSiteDocumentCallback e);
        
        /// <summary>
        /// Neither of these two carries an argument, so a handler can neither inspect nor veto
        /// anything through them.
        /// </summary>
        [DispId(23)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void ApplicationMenuPreChange();
        
        [DispId(24)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void ApplicationMenuPostChange();
        
        /// <summary>
        /// DispIds 25 to 27 share one signature and callback type, and so do 28 to 30. The same
        /// handler body can therefore serve each member of a group.
        /// </summary>
        [DispId(25)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void CommandPreExecution([MarshalAs(UnmanagedType.Struct)] object sender, [MarshalAs(UnmanagedType.Interface)] [In()] [Out()] ref WorkSiteAddinInterfaces.WorkSiteCommandExecuteCallback e);
        
        [DispId(26)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void CommandPostOnOK([MarshalAs(UnmanagedType.Struct)] object sender, [MarshalAs(UnmanagedType.Interface)] [In()] [Out()] ref WorkSiteAddinInterfaces.WorkSiteCommandExecuteCallback e);
        
        [DispId(27)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void CommandPostOnCancel([MarshalAs(UnmanagedType.Struct)] object sender, [MarshalAs(UnmanagedType.Interface)] [In()] [Out()] ref WorkSiteAddinInterfaces.WorkSiteCommandExecuteCallback e);
        
        [DispId(28)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void CommandPreGetFileCheckinPath([MarshalAs(UnmanagedType.Struct)] object sender, [MarshalAs(UnmanagedType.Interface)] [In()] [Out()] ref WorkSiteAddinInterfaces.WorkSiteCommandExecuteCallback e);
        
        [DispId(29)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void CommandPostGetFileCheckinPathOnOK([MarshalAs(UnmanagedType.Struct)] object sender, [MarshalAs(UnmanagedType.Interface)] [In()] [Out()] ref WorkSiteAddinInterfaces.WorkSiteCommandExecuteCallback e);
        
        [DispId(30)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void CommandPostGetFileCheckinPathOnCancel([MarshalAs(UnmanagedType.Struct)] object sender, [MarshalAs(UnmanagedType.Interface)] [In()] [Out()] ref WorkSiteAddinInterfaces.WorkSiteCommandExecuteCallback e);
        
        /// <summary>
        /// DispIds 31 to 34 pass the command object and the document by value as VARIANTs. With no
        /// ref parameter, a handler returns nothing to the caller through these arguments.
        /// </summary>
        [DispId(31)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void NewDocumentPreCommit([MarshalAs(UnmanagedType.Struct)] object objCheckinWSDocumentCmd, [MarshalAs(UnmanagedType.Struct)] object Doc);
        
        [DispId(32)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void NewDocumentPostCommit([MarshalAs(UnmanagedType.Struct)] object objCheckinWSDocumentCmd, [MarshalAs(UnmanagedType.Struct)] object Doc);
        
        [DispId(33)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void NewVersionPreCommit([MarshalAs(UnmanagedType.Struct)] object objCheckinWSDocumentCmd, [MarshalAs(UnmanagedType.Struct)] object Doc);
        
        [DispId(34)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void NewVersionPostCommit([MarshalAs(UnmanagedType.Struct)] object objCheckinWSDocumentCmd, [MarshalAs(UnmanagedType.Struct)] object Doc);
    }
    
    /// <summary>
    /// Enum __MIDL___MIDL_itf_iManO2K_0000_0000_0001
    /// </summary>
    public enum __MIDL___MIDL_itf_iManO2K_0000_0000_0001
    {
        
        /// <summary>
        /// The five names and values match ConnectionMode, but this enum has no Guid. A value cast
        /// between the two enums keeps its meaning only while both lists stay identical.
        /// </summary>
        ConnectionMode_nrConnectedMode = 0,
        
        ConnectionMode_nrPortableMode = 1,
        
        ConnectionMode_nrLocalMode = 2,
        
        ConnectionMode_nrindeterminatemode = 3,
        
        ConnectionMode_nrMobileMode = 4,
    }
    
    /// <summary>
    /// FHidden hides the interface from type-library browsers. InterfaceIsIDispatch makes it a pure
    /// dispinterface, so callers reach members only through IDispatch by DispId, and declaration
    /// order carries no meaning here, unlike the dual sink. Its DispIds equal the sink's for the
    /// same events, so a call bound by number lands on the same method in either interface.
    /// </summary>
    [ComImport()]
    [Guid("7A75CE04-B9C7-4248-8880-AC6222D3C8F8")]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface __brameZaensibility
    {
        /// <summary>
        /// [In] on a VARIANT passed by value is already the default. Only the ref bool parameters
        /// below carry values back.
        /// </summary>
        [DispId(1)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnCreateNewProfile([In] [MarshalAs(UnmanagedType.Struct)] object objImportCmd);
        
        [DispId(2)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnCreateNewVersion([In] [MarshalAs(UnmanagedType.Struct)] object objNewVersionCmd);
        
        [DispId(3)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnEditProfile([In] [MarshalAs(UnmanagedType.Struct)] object objEditProfileCmd);
        
        [DispId(4)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnFileOpen([In] [MarshalAs(UnmanagedType.Struct)] object objDocOpenDlg);
        
        [DispId(5)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void BeforePrintDialog();
        
        [DispId(6)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnSwitchConnectMode();
        
        [DispId(7)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void DocumentBeforePrint([In] [MarshalAs(UnmanagedType.Struct)] object Doc, [In] [Out] ref bool IgnoreWeldaVoPrint, [In] [Out] ref bool Cancel);
        
        [DispId(8)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void DocumentBeforeClose([In] [MarshalAs(UnmanagedType.Struct)] object Doc, [In] [Out] ref bool Cancel);
        
        /// <summary>
        /// Over IDispatch, the ref bool travels as a by-reference VARIANT_BOOL in the argument
        /// array and is written back after the call, as in the sink.
        /// </summary>
        [DispId(9)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void DocumentBeforeOpen([In] [MarshalAs(UnmanagedType.BStr)] string FileName, [In] [Out] ref bool Cancel);
        
        [DispId(10)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void DocumentBeforeSaveAsOptions([In] [MarshalAs(UnmanagedType.Struct)] object Doc, [In] [Out] ref bool IgnoreWeldaVoSave);
        
        [DispId(11)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void DocumentBeforeClose2([In] [MarshalAs(UnmanagedType.Struct)] object Doc, [In] [Out] ref bool IgnoreWeldaVoClose, [In] [Out] ref bool Cancel);
        
        [DispId(12)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnUndoCheckout([In] [MarshalAs(UnmanagedType.Struct)] object objUndoCheckoutCmd);

        [DispId(13)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnIManFileSave([In] [MarshalAs(UnmanagedType.Struct)] object objIManFileSaveCmd);
        
        [DispId(14)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void DocumentCloseSources([In] [MarshalAs(UnmanagedType.Struct)] object objDocumentToCloseSources);

        [DispId(15)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void BeforeLocalSaveAs([In] [MarshalAs(UnmanagedType.Struct)] object objDocumentToSave);
        
        [DispId(16)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void AfterLocalSaveAs([In] [MarshalAs(UnmanagedType.Struct)] object objDocument);
        
        /// <summary>
        /// The list ends at DispId 17. The sink's callback-object events, DispIds 18 to 34, have no
        /// declaration here.
        /// </summary>
        [DispId(17)]
        [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void MergeDocuments([In] [MarshalAs(UnmanagedType.Struct)] object objCurrentDocument, [In] [MarshalAs(UnmanagedType.BStr)] string strSelectedDocumentFileName, [In] int intCompareMergeOption, [In] [Out] ref bool Cancel);
    }
}
#pragma warning restore 1591
