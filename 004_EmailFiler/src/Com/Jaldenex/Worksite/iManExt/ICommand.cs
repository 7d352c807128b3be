/*
 * COM interop declaration of a command object: a Status property plus Initialize, Update and
 * Execute calls, each reached through its fixed dispatch id.
 */
using System;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt
{
    // ICommand
    [ComImport]
    [Guid("62F8CCF7-3C71-11D2-8B38-00A0C970A730")]
    [TypeIdentifier]
    public interface ICommand
    {
        int Status { [DispId(5)] get; [DispId(5)] set; }
        [DispId(15)]
        void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [DispId(16)]
        void Update();
        [DispId(17)]
        void Execute();
    }
}
