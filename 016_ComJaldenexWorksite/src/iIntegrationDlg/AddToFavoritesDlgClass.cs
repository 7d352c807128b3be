/*
 * Declares a COM-imported class: constructing it activates the native object registered under its
 * Guid, and Show and Window go straight to that object. ComSourceInterfaces names its event
 * interface, and the trailing \0 ends that list as the attribute's format requires.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    using System.Runtime.InteropServices;
    
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("32F83878-9769-416A-A1A3-6B1F583110C0")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("Com.Jaldenex.Worksite.iIntegrationDlg._IAddToFavoritesDlgEvents\0")]
    public class AddToFavoritesDlgClass : IAddToFavoritesDlg, AddToFavoritesDlg, _IAddToFavoritesDlgEvents_Event
    {
        
        /// <summary>
        /// hParentWnd is a plain 32-bit int, and nothing in this declaration converts it from
        /// IntPtr.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern void Show(int hParentWnd);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        public virtual extern int Window();
    }
}
