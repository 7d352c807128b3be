// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManLog
{
    [ComImport, Guid("282AC7AF-C43C-34AA-9389-25C7E5E654CA"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IiManMsgLogEx
    {
    }

    [ComImport, Guid("10A9D547-7869-391A-9177-09B9A0D267C4"), CoClass(typeof(iManMsgLogClass))]
    public interface iManMsgLog : IiManMsgLog
    {
    }

}
