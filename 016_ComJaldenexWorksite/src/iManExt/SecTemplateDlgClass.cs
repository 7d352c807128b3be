/*
 * Maps a creatable COM coclass, by the CLSID in the Guid attribute, to a .NET class that forwards
 * its extern Show to the COM object. _ISecTemplateDlgEvents is declared as the object's event
 * source.
 */
using System;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.Worksite.iManExt
{
    [Guid("A81AC2D5-F286-11D2-AD21-00C04F6803D0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("Com.Jaldenex.Worksite.iManExt._ISecTemplateDlgEvents\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public partial class SecTemplateDlgClass : ISecTemplateDlg, SecTemplateDlg, _ISecTemplateDlgEvents_Event, INRTHelp
    {
        [DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Show([In] int ParentWindow);
    }
}
