/*
 * Runs a folder search and holds its results. The constructor builds a FolderSearchOps from the
 * work area's session, the database names and the search parameters, and hands it to the base. It
 * then refreshes at once, so the results are loaded on construction. Adding folders is rejected.
 */
using System.Runtime.InteropServices;

using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.MobileMode.Ops;
using Com.Jaldenex.WorkSite.weldaVo;


namespace Com.Jaldenex.MobileMode
{
		[ClassInterface(ClassInterfaceType.AutoDispatch)]
		[ComVisible(true)]
		[System.Reflection.DefaultMember("Item")]
		[System.Serializable]
		public partial class FoundFolders : FoldersBase, NRTFolders, IOSFolders
	{
		public FoundFolders(WorkArea wa, Strings dbs, FolderSearchParameters fsps) : base(wa.Sessioned.Session, s_Type, "", new FolderSearchOps(wa.Sessioned.Session, dbs, fsps))
		{
			Refresh();
		}

		public void Add(INRTFolder FolderToAdd)
		{
			AssertInitialized();
			// Once initialized, any add attempt throws OperationNotAllowed.
			throw new ApplicationStateException(ApplicationStateException.AppStates.OperationNotAllowed);
		}




		static FoundFolders()
		{
			s_Type=new IManObjectTypeClass(imObjectType.imFolders);
		}
	}
}
