/*
 * Interop declarations for hosting OLE objects in a RichEdit control: the IRichEditOle COM
 * interface, the CHARRANGE and SIZEL structures, and flag enums for object status, storage modes,
 * class contexts and display aspects, plus two application enums. IRichEditOle methods use
 * PreserveSig, so each returns its raw HRESULT or count as Int32 and callers must check it
 * themselves. REOBJECT from the same namespace is the record exchanged through GetObject and
 * InsertObject.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Jaldenex.Worksite.Windows
{
    public enum ORIGIN
    {
        FROMCURSOR,
        ENTIRESCOPE,
        ALL_WORDS_QUICKVIEW
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CHARRANGE
    {
        public int cpMin; //First character of range (0 for start of doc)
        /// <summary>
        /// In RichEdit ranges cpMax is exclusive, so {2, 5} covers three characters, and cpMin 0
        /// with cpMax -1 selects the whole text.
        /// </summary>
        public int cpMax;
    }

    /// <summary>
    /// Two sequential ints mirroring the Win32 SIZEL extent layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SIZEL
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// Power-of-two OLE aspect values; REOBJECT.dvaspect is a UInt32, so these need a cast when
    /// stored there.
    /// </summary>
    public enum DVASPECT
    {
        DVASPECT_CONTENT = 1,
        DVASPECT_THUMBNAIL = 2,
        DVASPECT_ICON = 4,
        DVASPECT_DOCPRINT = 8
    }

    /// <summary>
    /// Backed by long because REO_LINK (0x80000000) exceeds int; REOBJECT.dwFlags is UInt32, so
    /// values are cast. The read/write mask 0x3F is exactly the six low flags OR'd together.
    /// </summary>
    [Flags()]
    public enum OLEObjFlag : long
    {
        REO_NULL = 0L,
        REO_READWRITEMASK = 0x0000003FL,
        REO_DONTNEEDPALETTE = 0x00000020L,
        REO_BLANK = 0x00000010L,
        REO_DYNAMICSIZE = 0x00000008L,
        REO_INVERTEDSELECT = 0x00000004L,
        REO_BELOWBASELINE = 0x00000002L,
        REO_RESIZABLE = 0x00000001L,
        REO_LINK = 0x80000000L,
        REO_STATIC = 0x40000000L,
        REO_SELECTED = 0x08000000L,
        REO_OPEN = 0x04000000L,
        REO_INPLACEACTIVE = 0x02000000L,
        REO_HILITED = 0x01000000L,
        REO_LINKAVAILABLE = 0x00800000L,
        REO_GETMETAFILE = 0x00400000L
    }

    //RichEdit specific
    public enum GetObjectOptions
    {
        /// <summary>
        /// Marshalled as U4 in GetObject; the all-interfaces value 7 equals 1 | 2 | 4.
        /// </summary>
        REO_GETOBJ_NO_INTERFACES = 0x00000000,
        REO_GETOBJ_POLEOBJ = 0x00000001,
        REO_GETOBJ_PSTG = 0x00000002,
        REO_GETOBJ_POLESITE = 0x00000004,
        REO_GETOBJ_ALL_INTERFACES = 0x00000007
    }

    public enum GETCLIPBOARDDATAFLAGS
    {
        RECO_PASTE,
        RECO_DROP,
        RECO_COPY,
        RECO_CUT,
        RECO_DRAG
    }

    /// <summary>
    /// Several members equal zero (read, fail-if-there, direct), so they are implied when their
    /// bits are clear and cannot be tested with a bit check; read/write plus exclusive sharing
    /// gives 0x12.
    /// </summary>
    [Flags()]
    public enum STGM : long
    {
        STGM_READ = 0x00000000L,
        STGM_WRITE = 0x00000001L,
        STGM_READWRITE = 0x00000002L,
        STGM_SHARE_DENY_NONE = 0x00000040L,
        STGM_SHARE_DENY_READ = 0x00000030L,
        STGM_SHARE_DENY_WRITE = 0x00000020L,
        STGM_SHARE_EXCLUSIVE = 0x00000010L,
        STGM_PRIORITY = 0x00040000L,
        STGM_CREATE = 0x00001000L,
        STGM_CONVERT = 0x00020000L,
        STGM_FAILIFTHERE = 0x00000000L,
        STGM_DIRECT = 0x00000000L,
        STGM_TRANSACTED = 0x00010000L,
        STGM_NOSCRATCH = 0x00100000L,
        STGM_NOSNAPSHOT = 0x00200000L,
        STGM_SIMPLE = 0x08000000L,
        STGM_DIRECT_SWMR = 0x00400000L,
        STGM_DELETEONRELEASE = 0x04000000L
    }

    /// <summary>
    /// The composite members evaluate to INPROC 0x3, SERVER 0x15 and ALL 0x17.
    /// </summary>
    [Flags()]
    public enum CLSCTX : uint
    {
        CLSCTX_INPROC_SERVER = 0x1,
        CLSCTX_INPROC_HANDLER = 0x2,
        CLSCTX_LOCAL_SERVER = 0x4,
        CLSCTX_INPROC_SERVER16 = 0x8,
        CLSCTX_REMOTE_SERVER = 0x10,
        CLSCTX_INPROC_HANDLER16 = 0x20,
        CLSCTX_RESERVED1 = 0x40,
        CLSCTX_RESERVED2 = 0x80,
        CLSCTX_RESERVED3 = 0x100,
        CLSCTX_RESERVED4 = 0x200,
        CLSCTX_NO_CODE_DOWNLOAD = 0x400,
        CLSCTX_RESERVED5 = 0x800,
        CLSCTX_NO_CUSTOM_MARSHAL = 0x1000,
        CLSCTX_ENABLE_CODE_DOWNLOAD = 0x2000,
        CLSCTX_NO_FAILURE_LOG = 0x4000,
        CLSCTX_DISABLE_AAA = 0x8000,
        CLSCTX_ENABLE_AAA = 0x10000,
        CLSCTX_FROM_DEFAULT_CONTEXT = 0x20000,
        CLSCTX_INPROC = CLSCTX_INPROC_SERVER | CLSCTX_INPROC_HANDLER,
        CLSCTX_SERVER = CLSCTX_INPROC_SERVER | CLSCTX_LOCAL_SERVER | CLSCTX_REMOTE_SERVER,
        CLSCTX_ALL = CLSCTX_SERVER | CLSCTX_INPROC_HANDLER
    }

    /// <summary>
    /// Derives from IUnknown, so its declared methods follow the three IUnknown slots in vtable
    /// order.
    /// </summary>
    [ComImport()]
    [Guid("00020D00-0000-0000-c000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IRichEditOle
    {
        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 GetClientSite(out IOleClientSite site);

        /// <summary>
        /// Returns a count rather than an HRESULT; GetObject's iob index runs from zero to this
        /// count minus one.
        /// </summary>
        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 GetObjectCount();

        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 GetLinkCount();

        /// <summary>
        /// REOBJECT is a class, so it is passed by reference, and In/Out copies filled fields back;
        /// its constructor already sets cbStruct to the marshalled size.
        /// </summary>
        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 GetObject(Int32 iob, [In, Out] REOBJECT lpreobject, [MarshalAs(UnmanagedType.U4)]GetObjectOptions flags);

        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 InsertObject(REOBJECT lpreobject);

        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 ConvertObject(Int32 iob, Guid rclsidNew, string lpstrUserTypeNew);

        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 ActivateAs(Guid rclsid, Guid rclsidAs);

        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 SetHostNames(string lpstrContainerApp, string lpstrContainerObj);

        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 SetLinkAvailable(Int32 iob, Boolean fAvailable);

        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 SetDvaspect(Int32 iob, UInt32 dvaspect);

        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 HandsOffStorage(Int32 iob);

        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 SaveCompleted(Int32 iob, IStorage lpstg);

        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 InPlaceDeactivate();

        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 ContextSensitiveHelp(Boolean fEnterMode);

        /// <summary>
        /// The range is passed by ref so the native side can read and update it.
        /// </summary>
        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 GetClipboardData([In, Out] ref CHARRANGE lpchrg, [MarshalAs(UnmanagedType.U4)]
        GETCLIPBOARDDATAFLAGS reco, out IDataObject lplpdataobj);

        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        Int32 ImportDataObject(IDataObject lpdataobj, Int32 cf, IntPtr hMetaPict);
    }

    /// <summary>
    /// AdvancedOptions aliases Miner, so both share the value 6, and a switch listing both as
    /// separate cases will not compile.
    /// </summary>
    public enum OptionEnum
    {
        General,
        ExpressSearch,
        DocMetadata,
        EmailMetadata,
        DocMiniProfile,
        EmailMiniProfile,
        Miner,
        Document,
        Email,
        Workspace,
        QueryBuilder,
        AdvancedOptions = Miner
    }
}
