/*
 * Declares managed wrappers for a COM type library, so .NET code can create command objects that
 * are implemented in native code and call them. Ten creatable classes each bind a CLSID and route
 * every extern call to the native object through the interfaces they list. ICommand supplies
 * Initialize, Update and Execute, and ICommandCPSink supplies the OnOK, OnCancel and OnInitDialog
 * callbacks. Initialize is the only ICommand member with a parameter: an IContextItems collection
 * of named Automation values. ICommands holds commands by name, and ISelectFilesDlg accepts the
 * same kind of context collection before Show. No member has a managed body, so all behavior,
 * validation and error reporting come from the registered COM server.
 */
namespace Interop.quadeZo {
    /// <summary>
    /// ComImport together with FCanCreate means that `new HelpCmdClass()` makes the runtime
    /// activate the native object through COM, using the Guid below as its CLSID. If that class is
    /// not registered on the machine, construction throws a COMException instead of returning an
    /// object. ClassInterfaceType.None stops an extra class interface from being generated, so the
    /// object is reached only through the interfaces in its base list.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.Guid("BEBD0840-8DDE-49EA-BF5F-75B839AE3469")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class HelpCmdClass : ICommand, HelpCmd, ICommand2, ICommandCPSink {
        
        /// <summary>
        /// The runtime forwards this call to the native object's ICommand slot, and Context arrives
        /// there as a COM interface pointer. DispId 15 matches the number ICommand gives the same
        /// member, so late-bound callers reach the same method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        public virtual extern void Initialize([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IContextItems Context) ;
        
        /// <summary>
        /// Update takes no arguments and returns nothing, so whatever it works from is not supplied
        /// by this call and must already be reachable by the native object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        public virtual extern void Update() ;
        
        /// <summary>
        /// Execute has no inputs and no result, and PreserveSig is not set. A failing HRESULT from
        /// the native side therefore surfaces in .NET as an exception rather than as a return
        /// value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        public virtual extern void Execute() ;
        
        /// <summary>
        /// The three dialog callbacks carry no DispId on this class. They implement ICommandCPSink
        /// by matching name and signature, so calls made through that interface use its DispIds 1
        /// to 3. The argument is marshaled as IDispatch, so the object passed must be usable
        /// through late binding.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        /// <summary>
        /// OnCancel has the same single IDispatch argument as OnOK and differs only in which
        /// ICommandCPSink slot it fills.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        /// <summary>
        /// Nothing in these declarations ties OnInitDialog to being called before OnOK or OnCancel;
        /// any ordering is up to the native caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
    }
    
    /// <summary>
    /// ICommand is dual, so callers can bind through the vtable or by name through IDispatch. The
    /// DispIds 15 to 17 are the numbers late-bound callers use, and each command class in this
    /// namespace repeats them on its own members.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.Guid("62F8CCF7-3C71-11D2-8B38-00A0C970A730")]
    public interface ICommand {
        
        /// <summary>
        /// Context is marked In, so it is marshaled into the call only and nothing is copied back
        /// to the caller afterwards.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        void Initialize([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IContextItems Context) ;
        
        /// <summary>
        /// DispId 16 is an identifier for dispatch lookup, not a call order; the runtime does not
        /// require Initialize to run before Update.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        void Update() ;
        
        /// <summary>
        /// Execute is dispatched as 17. Like Update, it is invoked with no arguments, so a
        /// late-bound call with extra arguments fails at dispatch time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        void Execute() ;
    }
    
    /// <summary>
    /// ICommandCPSink groups the three dialog callbacks under DispIds 1, 2 and 3, the numbers
    /// IDispatch clients use. Every command class here implements it alongside ICommand.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("31679F05-3EBD-11D2-A6DD-0060083A942D")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface ICommandCPSink {
        
        /// <summary>
        /// OnOK receives one object marshaled as IDispatch. A managed object passed here reaches
        /// native code through a COM callable wrapper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        void OnOK([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        /// <summary>
        /// OnCancel has the same argument shape as OnOK and is dispatched as 2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        void OnCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        /// <summary>
        /// OnInitDialog has the same argument shape again and is dispatched as 3.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        void OnInitDialog([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
    }
    
    /// <summary>
    /// ICommands is a collection of ICommand objects keyed by string. DefaultMember("Item"),
    /// together with DispId 0 on Item, makes Item the default member, so late-bound languages can
    /// write commands("name") in place of commands.Item("name"). Deriving from IEnumerable lets
    /// managed code use foreach through the GetEnumerator declared below.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.Guid("62F8CCF1-3C71-11D2-8B38-00A0C970A730")]
    [System.Reflection.DefaultMember("Item")]
    public interface ICommands : System.Collections.IEnumerable {
        
        /// <summary>
        /// Item looks a command up by a name marshaled as a BSTR and returns the ICommand
        /// interface. How an unknown name is handled is decided entirely on the native side, and
        /// any failing HRESULT it returns becomes an exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        ICommand Item([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name) ;
        
        /// <summary>
        /// Count is read-only. The DispId 1 on the property and the one on its getter name the same
        /// dispatch member.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        int Count {
            // The InternalCall attribute sits on the getter because the getter is the accessor the
            // runtime actually forwards.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1)]
            get;
        }
        
        /// <summary>
        /// Add passes the command as an interface pointer and AddBefore as a BSTR, and both are
        /// marked input-only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        void Add([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ICommand Command, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string AddBefore) ;
        
        /// <summary>
        /// Remove identifies the entry by its name string alone, the same key that Item uses.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        void Remove([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name) ;
        
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM, the standard Automation id for enumeration. The custom
        /// marshaler wraps the IEnumVARIANT that the server returns as an IEnumerator, so managed
        /// foreach yields each element as an object. The new modifier is needed because IEnumerable
        /// already declares GetEnumerator, and this redeclaration is the one tied to DispId -4 and
        /// the marshaler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(-4)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator() ;
    }
    
    /// <summary>
    /// IContextItems has the same shape as ICommands but stores values marshaled as VARIANT under
    /// string names. It is the type that Initialize and ISelectFilesDlg.SetContextItems receive.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.Guid("62F8CCF5-3C71-11D2-8B38-00A0C970A730")]
    [System.Reflection.DefaultMember("Item")]
    public interface IContextItems : System.Collections.IEnumerable {
        
        /// <summary>
        /// UnmanagedType.Struct on an object return means a VARIANT. Managed code gets a boxed
        /// number, a string, a runtime callable wrapper for a COM object, or null for an empty
        /// VARIANT, depending on what was stored.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(0)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object Item([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name) ;
        
        /// <summary>
        /// Count follows the same dispatch pattern as ICommands.Count and returns a 32-bit integer.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        int Count {
            // This getter is forwarded to the server in the same way as the one on ICommands.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(1)]
            get;
        }
        
        /// <summary>
        /// Add converts Value to a VARIANT on the way in. For example, a boxed int becomes VT_I4, a
        /// string becomes VT_BSTR, null becomes VT_EMPTY, and a COM object is passed as its
        /// interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        void Add([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name, [System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Value) ;
        
        /// <summary>
        /// Remove keys on the name only, so the caller does not need the stored value to drop an
        /// entry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(3)]
        void Remove([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name) ;
        
        /// <summary>
        /// As with ICommands, DispId -4 and the custom marshaler turn the native enumerator into an
        /// IEnumerator, so foreach over this collection yields each element as an object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(-4)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator() ;
    }
    
    /// <summary>
    /// ISelectFilesDlg is dual with two calls. SetContextItems hands the dialog object an
    /// IContextItems collection, and Show receives a parent window value. Neither method returns
    /// anything.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.Guid("C6FDCC36-2DE4-471C-A9C4-590672B8903C")]
    public interface ISelectFilesDlg {
        
        /// <summary>
        /// The collection is passed as an input-only interface pointer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1)]
        void SetContextItems([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IContextItems pCntextItems) ;
        
        /// <summary>
        /// ParentWindow is a plain 32-bit int passed by value and marked In.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(2)]
        void Show([System.Runtime.InteropServices.In()] int ParentWindow) ;
    }
    
    /// <summary>
    /// InsertDocumentCmdClass is another creatable coclass, activated by the CLSID in its Guid. It
    /// has the same extern members as HelpCmdClass and differs in its CLSID and in the
    /// InsertDocumentCmd interface it lists.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("3D122D60-9294-4311-BCE7-BC4CABB1B9B8")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class InsertDocumentCmdClass : ICommand, InsertDocumentCmd, ICommand2, ICommandCPSink {
        
        /// <summary>
        /// This call is forwarded through the ICommand slot with DispId 15, exactly as in each
        /// other command class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        public virtual extern void Initialize([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IContextItems Context) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        public virtual extern void Update() ;
        
        /// <summary>
        /// A failing HRESULT from this Execute also arrives as an exception, because no PreserveSig
        /// is set.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        public virtual extern void Execute() ;
        
        /// <summary>
        /// These callbacks are reached through ICommandCPSink, whose DispIds apply even though none
        /// are repeated here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
    }
    
    /// <summary>
    /// MailAttachmentsDownloadCmdClass lists its attributes in a different order from the other
    /// classes, which has no effect. Constructing it activates the CLSID given in its Guid.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("84230EA5-6439-4ED6-9EDF-73FBC34CE279")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class MailAttachmentsDownloadCmdClass : ICommand, MailAttachmentsDownloadCmd, ICommand2, ICommandCPSink {
        
        /// <summary>
        /// A null Context is passed to native code as a null interface pointer, and the server
        /// decides how to react to it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        public virtual extern void Initialize([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IContextItems Context) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        public virtual extern void Update() ;
        
        /// <summary>
        /// Execute on this class uses the same DispId 17 as ICommand, so late-bound callers need no
        /// class-specific numbers.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        public virtual extern void Execute() ;
        
        /// <summary>
        /// OnOK receives the same IDispatch argument as in every other command class.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
    }
    
    /// <summary>
    /// MailAttachmentsInfoCmdClass is a creatable coclass bound to its own CLSID. It exposes the
    /// same ICommand and ICommandCPSink members, plus the MailAttachmentsInfoCmd interface in its
    /// base list.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("CAA49CA4-3588-4FF5-B3BB-02F62A46E086")]
    public class MailAttachmentsInfoCmdClass : ICommand, MailAttachmentsInfoCmd, ICommand2, ICommandCPSink {
        
        /// <summary>
        /// Context reaches the server as an IContextItems interface, so values the caller stored
        /// with Add can be read there by name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        public virtual extern void Initialize([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IContextItems Context) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        public virtual extern void Update() ;
        
        /// <summary>
        /// Execute is forwarded with no arguments, so what it acts on must already be known to the
        /// native object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        public virtual extern void Execute() ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
    }
    
    /// <summary>
    /// MailFolderCopyCmdClass follows the same pattern: `new` activates the CLSID in its Guid, and
    /// the extern members forward to that native instance.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.Guid("6C24C446-3111-4019-B0EF-6AAC50C3658B")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class MailFolderCopyCmdClass : ICommand, MailFolderCopyCmd, ICommand2, ICommandCPSink {
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        public virtual extern void Initialize([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IContextItems Context) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        public virtual extern void Update() ;
        
        /// <summary>
        /// Execute reaches the native object through ICommand's DispId 17.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        public virtual extern void Execute() ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
    }
    
    /// <summary>
    /// MailFolderMoveCmdClass is another creatable wrapper with the same forwarded members, bound
    /// to its own CLSID.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("787BE64A-7421-421E-83ED-908D2CAB9791")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class MailFolderMoveCmdClass : ICommand, MailFolderMoveCmd, ICommand2, ICommandCPSink {
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        public virtual extern void Initialize([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IContextItems Context) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        public virtual extern void Update() ;
        
        /// <summary>
        /// A native failure from Execute surfaces here as a managed exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        public virtual extern void Execute() ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
    }
    
    /// <summary>
    /// MailItemCopyCmdClass has the same members as the other command classes and its own CLSID. It
    /// is created in the same way, and construction throws if the class is not registered.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("ABC8E99F-70A3-40FD-8765-52901831F649")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class MailItemCopyCmdClass : ICommand, MailItemCopyCmd, ICommand2, ICommandCPSink {
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        public virtual extern void Initialize([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IContextItems Context) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        public virtual extern void Update() ;
        
        /// <summary>
        /// Execute takes nothing and returns nothing, like every Execute in this namespace.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        public virtual extern void Execute() ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
    }
    
    /// <summary>
    /// MailItemMoveCmdClass is bound to its own CLSID and exposes the same six forwarded members.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.Guid("0B7B1ADA-024D-4DBE-B744-D1576EA725CA")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class MailItemMoveCmdClass : ICommand, MailItemMoveCmd, ICommand2, ICommandCPSink {
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        public virtual extern void Initialize([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IContextItems Context) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        public virtual extern void Update() ;
        
        /// <summary>
        /// Execute is forwarded as DispId 17.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        public virtual extern void Execute() ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
    }
    
    /// <summary>
    /// ReplyCmdClass is a creatable coclass. Its extern members route through ICommand and
    /// ICommandCPSink to the object activated from its CLSID.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("E62F9283-4414-4E66-9A72-852F6D0F1322")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    public class ReplyCmdClass : ICommand, ReplyCmd, ICommand2, ICommandCPSink {
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        public virtual extern void Initialize([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IContextItems Context) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        public virtual extern void Update() ;
        
        /// <summary>
        /// Execute on this class also surfaces native failures as exceptions.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        public virtual extern void Execute() ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
    }
    
    /// <summary>
    /// ReplyToAllCmdClass is the last of the ten command wrappers, with the same six forwarded
    /// members and its own CLSID.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.Guid("3690873C-7259-446D-A38C-4745941A712E")]
    public class ReplyToAllCmdClass : ICommand, ReplyToAllCmd, ICommand2, ICommandCPSink {
        
        /// <summary>
        /// Initialize passes the context collection to this object through ICommand's DispId 15.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(15)]
        public virtual extern void Initialize([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IContextItems Context) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(16)]
        public virtual extern void Update() ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(17)]
        public virtual extern void Execute() ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
        
        /// <summary>
        /// OnInitDialog maps to ICommandCPSink's DispId 3 by name, as in every class above.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object pMyInterface) ;
    }
}
