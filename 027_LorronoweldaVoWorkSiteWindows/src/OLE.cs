/*
 * Declares Win32 and COM interop types for a rich edit control that hosts embedded OLE objects. It
 * has flag and value enums, two plain structs and one COM interface, and none of them holds state
 * or runs logic. The numeric values and the layout of fields and methods must match what native
 * code expects. Callers pass these types through COM or P/Invoke, combining flag members with
 * bitwise OR.
 */
using System;
using System.Runtime.InteropServices;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    #region enums
    [Flags]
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
        /// <summary>
        /// The combined members OR single bits: INPROC is 0x1|0x2 = 0x3, SERVER is 0x1|0x4|0x10 =
        /// 0x15, and ALL adds 0x2 for 0x17.
        /// </summary>
        CLSCTX_INPROC = CLSCTX_INPROC_SERVER | CLSCTX_INPROC_HANDLER,
        CLSCTX_SERVER = CLSCTX_INPROC_SERVER | CLSCTX_LOCAL_SERVER | CLSCTX_REMOTE_SERVER,
        CLSCTX_ALL = CLSCTX_SERVER | CLSCTX_INPROC_HANDLER
    };

    public enum DVASPECT
    {
        DVASPECT_CONTENT = 1,
        DVASPECT_THUMBNAIL = 2,
        DVASPECT_ICON = 4,
        DVASPECT_DOCPRINT = 8,
    }

    public enum GETCLIPBOARDDATAFLAGS
    {
        /// <summary>
        /// These are plain sequential codes from 0 to 4, not bits, so test them with equality
        /// rather than masks.
        /// </summary>
        RECO_PASTE = 0,
        RECO_DROP = (RECO_PASTE + 1),
        RECO_COPY = (RECO_DROP + 1),
        RECO_CUT = (RECO_COPY + 1),
        RECO_DRAG = (RECO_CUT + 1),
    }

    public enum GetObjectOptions
    {
        REO_GETOBJ_NO_INTERFACES = 0,
        REO_GETOBJ_POLEOBJ = 0x1,
        REO_GETOBJ_PSTG = 0x2,
        REO_GETOBJ_POLESITE = 0x4,
        /// <summary>
        /// This value is 0x1|0x2|0x4, so it asks for all three interfaces; the enum has no Flags
        /// attribute, so ToString shows combinations as bare numbers.
        /// </summary>
        REO_GETOBJ_ALL_INTERFACES = 0x7
    };

    [Flags]
    public enum OLEObjFlag : long
    {
        REO_NULL = 0L,
        /// <summary>
        /// The mask covers the low six bits, 0x1 through 0x20. ANDing flags with it keeps RESIZABLE
        /// through DONTNEEDPALETTE and drops the state bits from 0x400000 upward.
        /// </summary>
        REO_READWRITEMASK = 0x3FL,
        REO_DONTNEEDPALETTE = 0x20L,
        REO_BLANK = 0x10L,
        REO_DYNAMICSIZE = 0x8L,
        REO_INVERTEDSELECT = 0x4L,
        REO_BELOWBASELINE = 0x2L,
        REO_RESIZABLE = 0x1L,
        REO_LINK = 0x80000000L,
        REO_STATIC = 0x40000000L,
        REO_SELECTED = 0x8000000L,
        REO_OPEN = 0x4000000L,
        REO_INPLACEACTIVE = 0x2000000L,
        REO_HILITED = 0x1000000L,
        REO_LINKAVAILABLE = 0x800000L,
        REO_GETMETAFILE = 0x400000L
    }
    #endregion

    #region structs
    /// <summary>
    /// Fields stay in declared order, two 32-bit ints, so the struct matches the native range
    /// layout when marshaled.
    /// </summary>
    public struct CHARRANGE
    {
        public int cpMin;
        public int cpMax;
    }

    public struct SIZEL
    {
        public int x;
        public int y;
    }
    #endregion

    #region interfaces
    /// <summary>
    /// For a ComImport interface, declaration order fixes the vtable slots after the IDispatch
    /// methods, so reordering or inserting methods sends calls to the wrong slots. Booleans marshal
    /// as VARIANT_BOOL and strings as BSTR.
    /// </summary>
    [ComImport(), Guid("177F81FB-1D7D-4388-8E4F-692136670D57"), 
         InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOleObjectEx
    {
        void get_Ambiguous([MarshalAs(UnmanagedType.VariantBool)] 
                            out bool ambiguous);
        void put_Ambiguous([In, MarshalAs(UnmanagedType.VariantBool)] 
                            bool ambiguous);

        void get_Description([MarshalAs(UnmanagedType.BStr)] 
                            out string description);
        void put_Description([In, MarshalAs(UnmanagedType.BStr)] 
                            string description);

        void get_ID([MarshalAs(UnmanagedType.BStr)] 
                     out string id);
        void put_ID([In, MarshalAs(UnmanagedType.BStr)] 
                     string id);

        void get_Alias([MarshalAs(UnmanagedType.BStr)] 
                        out string alias);
        void put_Alias([In, MarshalAs(UnmanagedType.BStr)] 
                        string alias);

        /// <summary>
        /// DisplayText has only a getter, so it is read-only through this interface.
        /// </summary>
        void get_DisplayText([MarshalAs(UnmanagedType.BStr)] 
                              out string displayText);

        void get_ShowAlias([MarshalAs(UnmanagedType.VariantBool)] 
                            out bool showAlias);
        void put_ShowAlias([In, MarshalAs(UnmanagedType.VariantBool)] 
                            bool showAlias);

        void get_ShowDescription([MarshalAs(UnmanagedType.VariantBool)] 
                                  out bool showDescription);
        void put_ShowDescription([In, MarshalAs(UnmanagedType.VariantBool)] 
                                  bool showDescription);

        void get_ShowAmbiguousDefaultItem([MarshalAs(UnmanagedType.VariantBool)] 
                                           out bool showAmbiguousDefaultItem);
        void put_ShowAmbiguousDefaultItem([In, MarshalAs(UnmanagedType.VariantBool)]
                                           bool showAmbiguousDefaultItem);
    }
    #endregion
}
