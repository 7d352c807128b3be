/*
 * Managed proxy for a COM import command registered under its Guid. Besides the ICommand,
 * ICommand2 and ICommandCPSink members, it implements _IImportCmdExtraEvents and also declares
 * PostOnInitDialog alongside the OnOK, OnCancel and OnInitDialog callbacks. Every method is
 * extern, so the COM object does the work, and _ICommandEvents events reach managed code as
 * events.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Com.Jaldenex.Worksite.iManExt2
{
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._ICommandEvents\0"), Guid("1F6ED4F3-CCCF-47F8-AAAE-AF6FC95C6EE2"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport]
    public partial class OffsiteImportCmdClass : Com.Jaldenex.Worksite.iManExt.ICommand, OffsiteImportCmd, _ICommandEvents_Event, Com.Jaldenex.Worksite.iManExt.ICommand2, Com.Jaldenex.Worksite.iManExt.ICommandCPSink, _IImportCmdExtraEvents
    {
        // Methods
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] Com.Jaldenex.Worksite.iManExt.ContextItems Context);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        /// <summary>
        /// Takes the same IDispatch argument as OnInitDialog; no DispId is set on it here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PostOnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern void Update();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void Execute();
    }
}
