/*
 * Wraps a COM browse dialog registered under its Guid, implementing IManBrowseDlg through
 * IManBrowseDlg3 and raising _IDialogEvents events to managed handlers. The setters for window
 * title and button captions pass their text as BSTRs. Show and ShowSearchResults display the
 * dialog over a parent window that is given as an integer handle.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Com.Jaldenex.Worksite.iManExt2
{
    [ClassInterface(ClassInterfaceType.None), ComImport, ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._IDialogEvents\0"), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("B26A6304-0349-4734-B445-FED608175FE4")]
    public partial class OffSiteBrowseDlgClass : IManBrowseDlg, OffSiteBrowseDlg, _IDialogEvents_Event, IManBrowseDlg2, IManBrowseDlg3
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern void SetCancelButtonCaption([MarshalAs(UnmanagedType.BStr)] string caption);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void SetOkButtonCaption([MarshalAs(UnmanagedType.BStr)] string caption);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern void SetWindowTitle([MarshalAs(UnmanagedType.BStr)] string text);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern void Show(int hwndParent);
        /// <summary>
        /// pSearchResults is passed as an IUnknown pointer typed as object, and this method sets no
        /// DispId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowSearchResults([In, MarshalAs(UnmanagedType.IUnknown)] object pSearchResults, [In] int hwndParent);
    }
}
