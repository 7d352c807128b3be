using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace Com.Jaldenex.Worksite.iManExt2
{
    /// <summary>
    /// COM file-open dialog wrapper whose only member is Show, at DispId 2.
    /// </summary>
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt2._IDialogEvents\0"), ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("193D186F-3F37-4E35-8F77-0909B7F7C2FE")]
    public partial class OffSiteFileOpenDlgClass : IIManFileOpenDlg, OffSiteFileOpenDlg, _IDialogEvents_Event
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern void Show(int hwndParent);
    }
}
