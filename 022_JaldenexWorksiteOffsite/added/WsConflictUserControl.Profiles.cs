// Added: the other half of the partial class WsConflictUserControl (part 022 holds only the first); the two profile
// dialogs btnOfflineViewProfile_Click opens for the offline copy.
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Interfaces;
using Jaldenex.Worksite.Common;

namespace Jaldenex.Worksite.Offsite
{
	public partial class WsConflictUserControl
	{
		/// <summary>
		/// Shows the client's new-profile dialog filled with the offline copy's profile (a document created
		/// offline, or one whose online copy is gone).
		/// </summary>
		private void BringNewProfileDialog(IOSDocument offlineDocument, WSProfiles profiles)
		{
			Com.Jaldenex.Worksite.iManExt.INewProfileDlg dlg = new Com.Jaldenex.Worksite.iManExt.NewProfileDlgClass();
			foreach (WSProfile profile in profiles)
			{
				dlg.SetAttributeValueByID((AttributeID)(int)profile.AttributeID, profile.Value, true);
			}
			dlg.Show(this.Handle.ToInt32());
		}

		/// <summary>
		/// Shows the client's edit-profile dialog on the online document, filled with the offline copy's values,
		/// so the two profiles can be compared.
		/// </summary>
		private void BringEditProfileDialog(IOSDocument offlineDocument, IManDocument onlineDocument, WSProfiles profiles)
		{
			Com.Jaldenex.Worksite.iManExt.IEditProfileDlg dlg = new Com.Jaldenex.Worksite.iManExt.EditProfileDlgClass();
			foreach (WSProfile profile in profiles)
			{
				dlg.SetAttributeValueByID((AttributeID)(int)profile.AttributeID, profile.Value, true);
			}
			dlg.Show(this.Handle.ToInt32());
		}
	}
}
