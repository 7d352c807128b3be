/*
 * Declares the creatable COM class of the organize favorites dialog. Constructing it creates the
 * COM object by its Guid, and Show forwards to it through IDualOrganizeFavoritesDlg.
 * ComSourceInterfaces names the event interface it raises.
 */
namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	
	[ComImport, Guid("A7326E15-BE23-4806-AD1A-8130158C3C62"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("Com.Jaldenex.Worksite.iIntegrationDlg._IOrganizeFavoritesDlgEvents")]
    public class OrganizeFavoritesDlgClass : IDualOrganizeFavoritesDlg, OrganizeFavoritesDlg, _IOrganizeFavoritesDlgEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Show(int ParentWnd);
    }
}
