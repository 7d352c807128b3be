// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManLog
{
    [ComImport, Guid("282AC7AF-C43C-34AA-9389-25C7E5E654CA"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IiManMsgLogEx
    {
        Columns Exclude { [DispId(20)] get; [DispId(20)] set; }
    }

    /// <summary>Where and from which level the log writes.</summary>
    public partial interface IiManMsgLog
    {
        string Location { [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(1)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        short Severity { [DispId(2)] get; [DispId(2)] set; }
    }

    /// <summary>Severity of a message (and the level of a log).</summary>
    public enum MsgLogLevel
    {
        Default = 0,
        Debug = 1,
        APIEntry = 2,
        APIExit = 3,
        Exception = 4,
        Error = 5,
        Warn = 6,
    }

    [ComImport, Guid("10A9D547-7869-391A-9177-09B9A0D267C4"), CoClass(typeof(iManMsgLogClass))]
    public interface iManMsgLog : IiManMsgLog, IiManMsgLogFile
    {
    }

    /// <summary>
    /// The log file and the module named in it. (Its own interface: under Mono a [ComImport]
    /// interface that derives from another cannot declare members of its own.)
    /// </summary>
    [ComImport, Guid("83ACA5DD-6E96-5D08-82CB-3FBE43D51F6C"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IiManMsgLogFile
    {
        string LogFileLocation { [DispId(30)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(30)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        string ModuleName { [DispId(31)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(31)] [param: MarshalAs(UnmanagedType.BStr)] set; }
    }

}
