/*
 * Wraps a COM new-profile dialog registered under its Guid. Attributes are read by AttributeID
 * either as text or as a VARIANT, and are written by AttributeID as well. Show opens the dialog
 * over a parent window.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Com.Jaldenex.Worksite.iManExt2
{
    /// <summary>
    /// Unlike the other wrappers in this set, this class is not partial, and its events come from
    /// _INewProfileDlgEvents instead of _ICommandEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._INewProfileDlgEvents\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("0047727B-C063-4329-9D66-5179F2E34CDA"), ComImport]
    public class OffsiteNewProfileDialogClass : Com.Jaldenex.Worksite.iManExt.INewProfileDlg, OffsiteNewProfileDialog, _INewProfileDlgEvents_Event, Com.Jaldenex.Worksite.iManExt.INRTHelp, Com.Jaldenex.Worksite.iManExt.INewProfileExtra
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAttributeTextByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
        /// <summary>
        /// Returns the value as a VARIANT boxed into object, whereas GetAttributeTextByID returns a
        /// BSTR string.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetAttributeByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern void SetAttributeValueByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field, [In, MarshalAs(UnmanagedType.Struct)] object newVal, [In] bool flag);
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Show([In] int ParentWindow);
    }
}
