/*
 * Wraps a creatable COM browse dialog: the runtime creates the object from the class GUID, every
 * extern member forwards to it, and events come through _IDialogEvents. Callers can set the window
 * title and button captions as BSTRs, show the dialog, or hand it search results.
 */
namespace Com.Jaldenex.Worksite.iManExt2
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using global::System;
    using global::System.Runtime.CompilerServices;


    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._IDialogEvents\0")]
    [ComImport]
    [Guid("C9E44D92-89D9-4F37-849F-4C7AE66364FC")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1648:InheritDocMustBeUsedWithInheritingClass", Justification = "Generated Code")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "Generated Code")]
    public partial class ManBrowseDlgClass : IManBrowseDlg, ManBrowseDlg, _IDialogEvents_Event, IManBrowseDlg2, IManBrowseDlg3, ICommandDialogExtra
    {
        /// <summary>
        /// hwndParent is a by-value int with no [In] marking.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Show(int hwndParent);

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetWindowTitle([MarshalAs(UnmanagedType.BStr)] string text);

        /// <summary>
        /// Each caption setter sends its text as a BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void SetOkButtonCaption([MarshalAs(UnmanagedType.BStr)] string caption);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void SetCancelButtonCaption([MarshalAs(UnmanagedType.BStr)] string caption);

        /// <summary>
        /// pSearchResults crosses as a bare IUnknown pointer, and this member has no DispId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowSearchResults([MarshalAs(UnmanagedType.IUnknown)] [In] object pSearchResults, [In] int hwndParent);
    }
}
