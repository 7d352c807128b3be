/*
 * Wraps a COM file-save dialog registered under its Guid and implements a wide set of interfaces:
 * the dialog itself (IIManFileSaveDlg through IIManFileSaveDlg3 and IIManFileSaveDlgAddnlInfo),
 * the command and import event sinks, and IManDlgEventRouter. GetAttributeByID reads profile
 * attributes and SetAttributeValueByID writes them; each is keyed by an imProfileAttributeID and
 * carries the value as a VARIANT. The sink methods receive an IDispatch pointer. The Route_
 * methods take no such argument, and only Route_OnChange takes an imProfileAttributeID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Com.Jaldenex.Worksite.iManExt2
{
    [Guid("79108656-C5AA-4A07-9102-845F9E4C93F4"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport, ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._IDialogEvents\0")]
    public partial class OffSiteFileSaveDlgClass : IIManFileSaveDlg, OffSiteFileSaveDlg, _IDialogEvents_Event, IIManFileSaveDlg2, IIManFileSaveDlg3, ICommandEventSink, IImportCmdExtraEventSink, IManDlgEventRouter, IIManFileSaveDlgAddnlInfo
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetAttributeByID([In] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID field);
        /// <summary>
        /// newVal is marshaled as a VARIANT, so any Automation-compatible value can be boxed into
        /// it; the COM object decides what flag does.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        public virtual extern void SetAttributeValueByID([In] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID id, [In, MarshalAs(UnmanagedType.Struct)] object newVal, [In] bool flag);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void Show(int hwndParent);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PreOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PostOnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PostOnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Route_OnOK();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Route_OnCancel();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Route_OnInitDialog();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Route_OnChange([In] Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID field);
    }
}
