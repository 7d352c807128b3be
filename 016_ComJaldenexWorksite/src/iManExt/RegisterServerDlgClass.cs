/*
 * Binds the COM coclass with the CLSID below to a .NET class whose one declared method, Show, the
 * runtime forwards to the COM object.
 */
using System;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.Worksite.iManExt
{
    [Guid("6696E0F1-C53C-11D3-AA85-00C04F6803D1")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]public class RegisterServerDlgClass : IRegisterServerDlg, RegisterServerDlg, INRTHelp, IRegisterServerDlg2, IRegisterServerDlg3
    {
        
        /// <summary>
        /// The parent window is passed as a 32-bit int, under dispatch ID 1.
        /// </summary>
        [DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Show([In] int ParentWindow);
    }
}
