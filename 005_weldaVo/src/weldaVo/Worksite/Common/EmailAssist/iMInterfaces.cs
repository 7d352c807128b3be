/*
 * Declares shared types for mail filing: a COM-exposed filing interface, enums for filing status,
 * toolbar hosts, logging levels and Outlook values, and structs laid out for native calls. It also
 * declares the COM IOleWindow interface and CLSCTX activation flags. Several enums define alias
 * names that share a value with an existing member.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using office = Microsoft.Office.Core;

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>
    /// Exposed to COM as a dispatch-only interface, so late-bound callers reach its members through
    /// IDispatch.
    /// </summary>
    [ComVisibleAttribute(true), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IEMailFiling
    {
        void EmailFiling(Object oObject);

        WorkSiteEmailManagement.IEMMAutomation EMToolbarAutomation();

        void Initialize(string key);
    }

    /// <summary>
    /// Values are explicit. Error is negative, so it compares below Default.
    /// </summary>
    public enum FilingStatus
    {
        Default = 0,
        Queued = 1,
        Filed = 2,
        Error = -1,
    }

    public enum ToolbarContainer
    {
        ExplorerWindow = 0,
        NewEmailWindow = 1,
        ReadEmailWindow = 2,
        SendAndFileDialog = 3,
        // the name another version's caller uses for the explorer window
        Outlook = ExplorerWindow,
    }

    public struct ThDBs
    {
        public string sDbName, sDbID;
    }

    public struct ThServers
    {
        public string sServerName, sUserID, sPassword;
    }


    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct FLASHWINFO
    {
        /// <summary>
        /// For the Win32 FlashWindowEx call this must hold the struct's marshaled size, as given by
        /// Marshal.SizeOf.
        /// </summary>
        public int cbSize;
        public IntPtr hwnd;
        public int dwFlags;
        public int uCount;
        public int dwTimeout;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct POINT
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// Implicit values run from Error = 0 to ThreadInfo = 5. The aliases reuse them, for example
    /// Debug and Trace are both 4, so a switch cannot list Verbose and Debug as separate cases.
    /// Enum.ToString on a shared value may return either name.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Error1,
        Warn,
        Info,
        Verbose,
        ThreadInfo,
        // names other versions' callers use
        Debug = Verbose,
        Trace = Verbose,
        Warning = Warn,
        Synchronization = ThreadInfo,
    }

    public delegate void MailItemEventHandler(object sender, MailItemEventArgs e);

    [ComVisibleAttribute(false)]
    public struct LocalSecurityTemplate
    {
         /// <summary>
         /// This right class applies to hard coded acls. i.e Default inbox
         /// </summary>
        public Com.Jaldenex.WorkSite.weldaVo.imSecurityType Right;
        public Dictionary<string, Com.Jaldenex.WorkSite.weldaVo.imAccessRight> UserACLs;
        public Dictionary<string, Com.Jaldenex.WorkSite.weldaVo.imAccessRight> GroupACLs;
    }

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
        /// Combined masks: INPROC is 0x1|0x2 = 0x3, SERVER is 0x1|0x4|0x10 = 0x15, and ALL adds 0x2
        /// to give 0x17.
        /// </summary>
        CLSCTX_INPROC = CLSCTX_INPROC_SERVER | CLSCTX_INPROC_HANDLER,
        CLSCTX_SERVER = CLSCTX_INPROC_SERVER | CLSCTX_LOCAL_SERVER | CLSCTX_REMOTE_SERVER,
        CLSCTX_ALL = CLSCTX_SERVER | CLSCTX_INPROC_HANDLER
    }

    /// <summary>
    /// For an IUnknown-based ComImport interface, method order must match the native vtable,
    /// GetWindow then ContextSensitiveHelp. Because PreserveSig is off, a failing HRESULT is thrown
    /// as COMException.
    /// </summary>
    [ComImport, Guid("00000114-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleWindow
    {

        void GetWindow(out IntPtr phwnd);

        /// <summary>
        /// Marshaled as a 4-byte Win32 BOOL.
        /// </summary>
        void ContextSensitiveHelp([In, MarshalAs(UnmanagedType.Bool)] bool fEnterMode);

    }

    [Flags]
    public enum SendMessageTimeoutFlags : uint
    {
        SMTO_NORMAL = 0x0,
        SMTO_BLOCK = 0x1,
        SMTO_ABORTIFHUNG = 0x2,
        SMTO_NOTIMEOUTIFNOTHUNG = 0x8
    }
    /// <summary>
    /// The values run 0 to 6 in declaration order, so reordering members changes their numbers.
    /// </summary>
    public enum OlFlagIcon
    {
        olNoFlagIcon = 0,
        olPurpleFlagIcon,
        olOrangeFlagIcon,
        olGreenFlagIcon,
        olYellowFlagIcon,
        olBlueFlagIcon,
        olRedFlagIcon
    }

    public enum RecipientType
    {
        olCC = 2,
        olBCC = 3,
    }
    /// <summary>
    /// Values are major version numbers, so versions can be compared numerically. For example,
    /// Outlook2016 (16) is greater than Outlook2013 (15).
    /// </summary>
    public enum OutlookVersion
    {
        Outlook2010 = 14,
        Outlook2013 = 15,
        Outlook2016 = 16,
        // the name another version's caller uses
        Office2013 = Outlook2013,
    }
}
