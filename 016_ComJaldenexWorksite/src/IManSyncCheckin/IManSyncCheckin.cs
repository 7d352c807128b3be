/*
 * Declares a late-bound command object and the COM class that creates it, so managed code can set
 * its display fields (name, title, menu text, bitmap, help) and call Initialize, Update and
 * Execute on the native implementation. ISynchCheckinCmd is dispatch-only, so each call goes
 * through IDispatch using the member's DispId, and member order does not matter.
 * SynchCheckinCmdClass implements that interface alongside ICommand and SynchCheckinCmd.
 * Constructing it activates the COM object whose class id is its Guid. Every member is extern, so
 * no state lives on the managed side.
 */
namespace Com.Jaldenex.Worksite.IManSyncCheckin
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Because of InterfaceIsIDispatch the runtime resolves each call by DispId, not by slot, so
    /// changing a DispId below sends the call to a different native member even if the name stays
    /// the same.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
    [System.Runtime.InteropServices.GuidAttribute("4CB0A0AF-9B7D-11D3-80CA-00C04F610DBB")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface ISynchCheckinCmd
    {
        /// <summary>
        /// A property's get and set share one DispId, and the runtime tells them apart by invoking
        /// it as a property get or a property put, so both accessors must keep the property's
        /// number.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        string Name
        {
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// A null string crosses as a null BSTR, and the getter can hand back null as well as an
        /// empty string, so callers should allow for both.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        string Title
        {
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Status and Options are plain 32-bit ints on both sides, and no range is checked in this
        /// declaration.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        int Status
        {
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        int Options
        {
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        string MenuText
        {
            [System.Runtime.InteropServices.DispIdAttribute(7)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(7)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Bitmap crosses as a VARIANT, so the getter returns whatever .NET type that VARIANT
        /// unboxes to, and the setter accepts any object the marshaler can turn into one.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        object Bitmap
        {
            [System.Runtime.InteropServices.DispIdAttribute(8)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(8)]
            [param: MarshalAs(UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Accelerator and HelpID are plain ints with no range or encoding enforced here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        int Accelerator
        {
            [System.Runtime.InteropServices.DispIdAttribute(9)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(9)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        string HelpText
        {
            [System.Runtime.InteropServices.DispIdAttribute(10)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(10)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        string HelpFile
        {
            [System.Runtime.InteropServices.DispIdAttribute(11)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(11)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        int HelpID
        {
            [System.Runtime.InteropServices.DispIdAttribute(12)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(12)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Unlike the property accessors, Initialize, Update and Execute carry PreserveSig, so the
        /// runtime keeps their signatures as declared instead of applying its usual
        /// HRESULT-to-exception rewrite. ctx crosses as an IDispatch pointer, so the object passed
        /// must be reachable through IDispatch.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall))]
        void Initialize([MarshalAs(UnmanagedType.IDispatch)] object ctx);
        
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall))]
        void Update();
        
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall))]
        void Execute();
    }
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("4CB0A0B0-9B7D-11D3-80CA-00C04F610DBB")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public partial class SynchCheckinCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, SynchCheckinCmd, ISynchCheckinCmd
    {
        
        /// <summary>
        /// A caller holding a ContextItems on a class variable lands here, because overload
        /// resolution prefers this more specific type over the object overload further down. For
        /// example, cmd.Initialize(items) with items typed ContextItems calls this method, while
        /// the same call through an ISynchCheckinCmd reference reaches the object overload.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In] [MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        
        /// <summary>
        /// ISynchCheckinCmd.Update is implemented explicitly further down, so a call through that
        /// interface goes there. This public method answers calls made on the class itself and
        /// through any other listed interface whose Update it matches.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Execute();

        /// <summary>
        /// The ISynchCheckinCmd properties are implemented explicitly, so they can only be reached
        /// through an interface reference, as in ((ISynchCheckinCmd)cmd).Name. The accessor
        /// attributes repeat the interface's BSTR marshaling.
        /// </summary>
        extern string Com.Jaldenex.Worksite.IManSyncCheckin.ISynchCheckinCmd.Name
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        extern string Com.Jaldenex.Worksite.IManSyncCheckin.ISynchCheckinCmd.Title
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Status follows the same rule: cmd.Status does not compile on a SynchCheckinCmdClass
        /// variable until cmd is cast to ISynchCheckinCmd.
        /// </summary>
        extern int Com.Jaldenex.Worksite.IManSyncCheckin.ISynchCheckinCmd.Status
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        extern int Com.Jaldenex.Worksite.IManSyncCheckin.ISynchCheckinCmd.Options
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        extern string Com.Jaldenex.Worksite.IManSyncCheckin.ISynchCheckinCmd.MenuText
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        extern object Com.Jaldenex.Worksite.IManSyncCheckin.ISynchCheckinCmd.Bitmap
        {
            [return: MarshalAs(UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        extern int Com.Jaldenex.Worksite.IManSyncCheckin.ISynchCheckinCmd.Accelerator
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        extern string Com.Jaldenex.Worksite.IManSyncCheckin.ISynchCheckinCmd.HelpText
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        extern string Com.Jaldenex.Worksite.IManSyncCheckin.ISynchCheckinCmd.HelpFile
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: MarshalAs(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        extern int Com.Jaldenex.Worksite.IManSyncCheckin.ISynchCheckinCmd.HelpID
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Being public and matching ISynchCheckinCmd.Initialize exactly, this method implements
        /// that member implicitly, so a call through the interface arrives here. It keeps the
        /// interface's PreserveSig and IDispatch marshaling.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall))]
        public virtual extern void Initialize([MarshalAs(UnmanagedType.IDispatch)] object ctx);
        
        /// <summary>
        /// Explicit, so only a call through an ISynchCheckinCmd reference reaches this body. Making
        /// it a public method instead would give the class two public Update members with the same
        /// signature, which does not compile.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall))]
        extern void Com.Jaldenex.Worksite.IManSyncCheckin.ISynchCheckinCmd.Update();
        
        /// <summary>
        /// ((ISynchCheckinCmd)cmd).Execute() lands here, while cmd.Execute() on the class variable
        /// calls the public Execute above.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute((System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall))]
        extern void Com.Jaldenex.Worksite.IManSyncCheckin.ISynchCheckinCmd.Execute();
    }
}
