/*
 * Names the string keys under which items sit in a host-supplied context collection, and wraps one
 * such collection in helpers that turn its exceptions into null results or no-ops. A caller builds
 * the wrapper around a ContextItems object, then reads and writes entries through Item, Add and
 * Remove, which all act on that one shared collection. GetIManDMS and GetIManSession resolve
 * objects by trying several keys in a fixed order, moving on when a step throws, and
 * GetIManSession ends by falling back on GetIManDMS. RemoveSearchContextItems and RemoveAll clear
 * groups of entries by calling Remove once per key.
 */
using System;

// Class to encapsulate the contexts of the host
namespace Jaldenex.Worksite.Common
{
	public class WSContextItems
	{
		// Context item names
		public static string g_bstrSelectedCommand = "IManExt2.SelectedCommand";

		//check-in options
		public static string g_bstrCheckInEnableReplaceOriginal = "IManExt.CheckIn.EnableReplaceOriginal";
		/// <summary>
		/// Declared static rather than const, like the other check-in and SaveAs keys here, so the
		/// value is read at run time, can be reassigned by any code, and cannot serve as a switch
		/// case label or attribute argument.
		/// </summary>
		public static string g_bstrCheckInEnableNewVersion = "IManExt.CheckIn.EnableNewVersion";
		public static string g_bstrCheckInEnableNewDocument = "IManExt.CheckIn.EnableNewDocument";

		// Context for checkout command
		public const string g_bstrNRTDMS = "NRTDMS";
		/// <summary>
		/// Second key GetIManDMS tries, and only when reading g_bstrNRTDMS threw.
		/// </summary>
		public const string g_bstrIMANDMS = "IMANDMS";
		public const string g_bstrPortableNRTSession = "PortableNRTSession";
		/// <summary>
		/// GetIManSession expects an object[] here and takes its first element as the session; a
		/// missing, empty or non-array value sends it on to g_bstrSelectedIManSession.
		/// </summary>
		public const string g_bstrSelectedNRTSessions = "SelectedNRTSessions";
		public const string g_bstrSelectedIManSession = "SelectedIManSession";

		// Context item for announcements
		public static string g_bstrCheckinVersionEditing = "IManExt.CheckinCmd.HandleServerVersionEditing";
        # region ING 2
        /// <summary>
        /// RemoveSearchContextItems clears this key and ten others by name, so a new search-related
        /// key is cleared there only if it is also added to that list.
        /// </summary>
        public const string g_strSearchString = "IManExtSearch.SearchString";
        # endregion
		public const string g_bstrSelectedNRTDocuments = "SelectedNRTDocuments";
        # region ING 2
        public const string g_bstrSelectedIManContents = "SelectedIManContents";
        public const string g_bstrSelectedIManObjects = "SelectedIManObjects";
        public const string g_bstrSelectedIManObject = "SelectedIManObject";
        # endregion
        # region ING 3
        public const string g_bstrSelectedFolderObject = "SelectedFolderObject";
        public const string g_bstrIManFolderSearchParameters = "FolderSearchParameters";
        public const string g_bstrSerializedIManFolderSearchParameters = "SerializedFolderSearchParameters";
        # endregion
        public const string g_bstrSearchParameters = "SearchParameters";
        public const string g_bstrSerializedSearchParameters = "SerializedSearchParameters";
		public const string g_strSearchScoe = "SDSearchCmd.ScopeObject";
		public const string g_strCheckedoutDocuments = "CheckedOutDocuments";
		public const string g_strWorklist = "Worklist";
		public const string g_strIManStrings = "IManStrings";
		public const string g_strWESClient = "IManExtSearch.WESClient";
		// Context for SaveAs
		public static string g_bstrSaveAsOptionCmdShowSaveAsTypeOption = "IManExt.SaveAsOptionCmd.ShowSaveAsTypeOption";
		public static string g_bstrSaveAsOptionCmdSaveAsTypesArray = "IManExt.SaveAsOptionCmd.SaveAsTypesArray";
		public static string g_bstrSaveAsOptionCmdSaveAsTypesIndex = "IManExt.SaveAsOptionCmd.SaveAsTypesIndex";
		public static string g_bstrSaveAsOptionCmdSaveAsTypesString = "IManExt.SaveAsOptionCmd.SaveAsTypesString";
		public static string g_bstrSaveAsOptionCmdEnableSaveAsTypeOption = "IManExt.SaveAsOptionCmd.EnableSaveAsTypeOption";
		public static string g_bstrSaveAsOptionCmdEnableSaveAsTypeOptionReplaceOriginal = "IManExt.SaveAsOptionCmd.EnableSaveAsTypeOptionReplaceOriginal";
		public static string g_bstrSaveAsOptionCmdFileFormatForReplaceOriginal = "iManExt.SaveAsOptionCmd.FileFormatForReplaceOriginal";
		public static string g_bstrSaveAsOptionCmdSaveAsOption = "IManExt.SaveAsOptionCmd.SaveAsOption";

		public const string g_bstrRefresh = "IManExt.Refresh";
		public const string g_bstrParentWindow = "ParentWindow";

		/// <summary>
		/// Although declared away from the search keys, this profile-list key is one of those
		/// RemoveSearchContextItems clears.
		/// </summary>
		public const string g_strProfileList = "WeldaVo.ProfileList";

		// File Save command context items
		public const string MultiplSelection = "IManExt2.MultiFileSelection";
		public const string g_bstrFileSaveAsCmdAppTypesArray = "IManExt2.FileSaveCmd.ApplicationTypesArray";
        public const string g_bstrRequestNewDestinationObject = "RequestNewDestinationObject";			
        public const string g_bstrCheckinCmdNoCmdUI = "IManExt.CheckinCmd.NoCmdUI";
		public const string g_bstrCalledFromIntegration = "IManExt.CalledFromIntegration";
		public const string g_bstrNewDestinationObject = "NewDestinationObject";

		public const string g_bstrMonitorOpenDocs = "iManExt.MonitorOpenDocs";
		public const string g_bstrMonitorKeepCheckedoutDocs = "iManExt.MonitorKeepCheckedoutDocs";
		public const string g_bstrCheckinCmdCheckInOption = "IManExt.CheckinCmd.CheckInOption";
		public const string g_bstrCheckinCmdCheckInDisposition = "IManExt.CheckinCmd.CheckInDisposition";
		public const string g_bstrCheckinCmdNewVersion = "IManExt.CheckinCmd.NewVersion";
		public const string g_bstrMonitorProcessHoldingOpenDocs = "iManExt.MonitorProcessesHoldingOpenDocs";
		public const string g_bstrMonitorProcessHoldingReadOnlyDocs = "iManExt.MonitorProcessesHoldingReadOnlyOpenDocs";
		public const string strSearchedDatabases = "SearchedDatabases";
		/// <summary>
		/// Holds the same string as g_bstrSearchParameters, so both constants address one context
		/// entry, and RemoveSearchContextItems clears it even though that method names only the
		/// other constant.
		/// </summary>
		public const string strSearchedParam ="SearchParameters";
		public const string strNewFolderObject = "iManExt.NewFolderObject";

		public const string g_bstrSelectedNRTSessionNames = "SelectedNRTSessionNames";

		public const string g_bstrSilentLogin = "IManExt.SilentLogin";
		public const string g_bstrNRTFolder = "NRTFolder";
		public const string g_bstrDocumentNotificationList = "DocumentNotificationList";
		public const string g_bstrOffsiteDMS = "OffsiteDMS";
        public const string g_bstrDestinationObject = "DestinationObject";			

		// TNRTImportCmd context:
		public const string g_bstrImportMessageID = "IManExt.Import.MessageID";
		public const string g_bstrImportOnlySecurityFromDoc = "IManExt.Import.DuplicateOnlySecurityFromDoc";
		public const string g_bstrImportOriginalDocument = "IManExt.Import.OriginalDocument";
		public const string g_bstrDupDetectionNotify = "IManExt.DupDetection.Notify";
		public const string g_bstrImportDocDescription = "IManExt.Import.DocDescription";
		public const string g_bstrDuplicateEmail = "IManExt.DuplicateEmail";

		//TNRTBrowseCmd context:
		public const string g_bstrSelectableObjectTypes = "IManExt2.BrowseCmd.SelectableObjectTypes";
		public const string g_bstrWindowTitle = "IManExt2.BrowseCmd.WindowTitle";
		public const string g_bstrSelectedObjects = "IManExt2.BrowseCmd.SelectedObjects";

		//EventHandler callback
		public const string g_bstrEventType = "EventType";
		public const string g_bstrOfficeDocument = "Office.Document";
		
		public const string g_bstrNewVersionCmdNoCmdUI = "IManExt.NewVersionCmd.NoCmdUI";
		public const string g_bstrForceAutoversionAfterClose = "iManO2K.ForceAutoversionAfterClose";
		public const string g_bstrNewVersionDocument = "IManExt.NewVersion.Document";
		public const string g_bstrNewVersionCmdDocument = "IManExt.NewVersionCmd.Document";

		// ImportCmd context
		public const string g_bstrImportDocType = "IManExt.Import.DocType";
		public const string g_bstrImportFileName = "IManExt.Import.Filename";
		public const string g_bstrImportNoCompoundFileImport = "IManExt.Import.NoCompoundFileImport";
		public static string g_bstrImportedDocument = "ImportedDocument";
		//File Open command context items
		public const string g_bstrCommandList = "IManExt2.CommandList";
		public const string g_bstrFileOpAdvancedOptions = "IManExt2.FileOpAdvancedOptions";
		public const string g_bstrFileOpFilterAppType = "IManExt2.FileOpFilterAppType";
		public const string g_bstrDocOpenLocation = "IManExt2.DocOpenLocation";

		public const string g_bstrForcedReturnCommand = "IManExt2.ForcedReturnCommand";
		// IManOpenCmd context items
		public const string g_bstrOpenCmdNoCmdUI = "IManExt.OpenCmd.NoCmdUI";
		public const string g_bstrOpenCmdIntegrationReadOnly = "IManExt.OpenCmd.Integration.ReadOnly";
		public const string g_bstrOpenCmdIntegration = "IManExt.OpenCmd.Integration";
		public const string g_bstrOpenCmdReadOnly = "IManExt.OpenCmd.ReadOnly";
		public const string g_bstrOpenCmdNonLatestVersionReadOnly = "IManExt.OpenCmd.NonLatestVersion.ReadOnly";
		public const string g_bstrOpenCmdINGFileLocation = "IManExt.OpenCmd.ING.FileLocation";
		public const string g_bstrOpenCmdINGReadOnly = "IManExt.OpenCmd.ING.ReadOnly";
		public const string g_bstrOpenCmdNewVersion = "IManExt.OpenCmd.NewVersion";
		public const string g_bstrOpenCmdVersionNoCancelPrompt = "IManExt.OpenCmd.VersionNoCancelPrompt";
		public const string g_bstrOpenCmdEditProtectedFile = "IManExt.OpenCmd.EditProtectedFile";
		public const string g_bstrDuplicateType = "DuplicateType";
		//TNRTRegisterServerCmd context
        # region ING 2
        public const string g_bstrRegisterServerBaseRegistryKey = "IManExt.RegisterServer.BaseRegistryKey";
        # endregion
		public const string g_bstrRegisterServerMultipleServerOption = "IManExt.RegisterServer.MultipleServerOption";
        # region ING 2
        public const string g_bstrRegisterServerAllVersionsOption = "IManExt.RegisterServer.AllVersionsOption";
        # endregion
		public const string g_bstrRegisterServerMaxRowsForSearch = "IManExt.RegisterServer.MaxRowsForSearch";
		public const string g_bstrRegisterServerMaxRowsNonSearch = "IManExt.RegisterServer.MaxRowsNonSearch";
		public const string g_bstrRegisterServerSetOCRCompareFilter = "IManExt.RegisterServer.SetOCRCompareFilter";
		//TNRTSetDescriptionCmd context
		public const string g_bstrAllowCancel = "iManO2K.AllowCancel";
		//TNRTFileImportCmd context
		public const string g_bstrAllowLocal = "iManO2K.AllowLocal";
		public const string g_bstrSetDialogTitle = "iManO2K.SetDialogTitle";
		//TNRTSelectDatabaseCmd context
		public const string g_bstrConnectMode = "iManO2K.ConnectMode";
		// TNRTDMS Command Context
		public const string g_bstrMultiFileSelection = "IManExt2.MultiFileSelection";
#region ING 3         
        public const string g_bstrAppModeOperation = "IManExt.AppMode.Operation";
        public const string g_bstrAppModeWindow = "IManExt.AppMode.Window";
        public const string g_bstrAppModeAppName = "IManExt.AppMode.AppName";
        public const string g_bstrForceRegisterOnline = "IManExt.RegisterServer.ForceRegisterOnline";
        public const string g_bstrDocumentType = "IManExt.DocumentType";
        public const string g_bstrImportDbName = "IManExt.Import.DbName";
        public const string g_bstrNewProfileCmdNewDocument = "IManExt.NewProfileCmd.NewDocument";
        public const string g_bstrRedundantSessions = "IManExt.RSDMSCmd.IgnoreRedundantSessions";
        public const string g_bstrDisregardAutoLoginSetting = "IManExt.RSDMSCmd.DisregardAutoLoginSetting";
        public const string g_bstrProductKey = "ProductKey";
        public const string g_bstrCheckDBIsOperationAllowed = "IManExt.CheckDBIsOperationAllowed";
#endregion
		// TNRTCheckoutCmd Command Context
		public const string g_bstrCheckoutCmdNoCmdUI = "IManExt.CheckoutCmd.NoCmdUI";
		public const string g_bstrCheckoutCmdNoVersionPrompts = "IManExt.CheckoutCmd.NoVersionPrompts";
		public const string g_bstrCheckoutCmdNoCheckOutVersionPrompts = "IManExt.CheckoutCmd.NoCheckOutVersionPrompts";
		public const string g_bstrCheckoutCmdToTmp = "IManExt.CheckoutCmd.CheckoutToTmp";
		// TNRTLoginDlgCmd Command Context
		public const string g_bstrLoginDlgHideAutoLogin = "IManExt.LoginDlg.HideAutoLogin";
		public const string g_bstrNRTSessions = "NRTSessions";
		public const string g_bstrImportDuplicateProfileFromDoc = "IManExt.Import.DuplicateProfileFromDoc";
		//TNRTImportLinksCmd context
		public const string g_bstrImportLinksInvFmOffice = "IManExt.ImportLinksCmd.ImportLinksInvFmOffice";
		public const string g_bstrLinkToLatestVersion = "IManExt.ImportLinksCmd.LinkToLatestVersion";
        # region ING 3
        // TNRTExportCmd context
        public static string g_bstrExportCmdNoUI = "IManExt.ExportCmd.NoCmdUI";
        public static string g_bstrExportCmdNoVersionPrompts = "IManExt.ExportCmd.NoVersionPrompts";
        public static string g_bstrExportCmdExportAsLink = "IManExt.ExportCmd.ExportAsLink";
        public static string g_bstrExportCmdINGFileLocation = "IManExt.ExportCmd.ING.FileLocation";
        public static string g_bstrNewVerFileLocation = "IManExt.NewVer.FileLocation";
        public static string g_bstrImportFileLocation = "IManExt.Import.FileLocation";
        public static string g_bstrExportCmdLinkPrediction = "IManExt.ExportCmd.LinkPrediction";
        public static string g_bstrExportCmdPredictedLink = "IManExt.ExportCmd.PredictedLink";
        # endregion
        public const string g_bstrExportNoCompoundFileExport = "IManExt.Export.NoCompoundFileExport";
		public const string g_bstrImportDeleteFile = "IManExt.Import.DeleteFile";
		public const string g_bstrTempDirectory = "TempDirectory";
		public const string g_bstrViewFileName = "iManExt.ViewCmd.FileName";
		public const string g_bstrNRTDocument = "NRTDocument";	//for ViewCmd
		public const string g_bstrViewApplicationPath = "IManExt.ViewCmd.ApplicationPath";
		public const string g_bstrFailedSaveIndexes = "IManExt.SaveAsOptionCmd.FailedSaveIndexes";
		public const string g_bstrActiveDocument = "ActiveDocument";
		public const string g_bstrSetWindowTitle = "iManExt.SetWindowTitle";
		public const string g_bstrApplicationType = "ApplicationName";
		public const string g_bstrExportAsFixedParams = "ExportAsFixedParams";
		public const string g_bstrExportAsFixedRelate = "ExportAsFixedRelate";
		public static string g_bstrSaveAsEnableExportAsFixedFormat = "IManExt.EnableExportAsFixedFormat";
		public static string g_bstrSaveAsFixedFormatsArray = "IManExt.FixedFormatsArray";
		public static string g_bstrSaveAsOfficeDocObject = "IManExt.OfficeDocObject";
		public static string g_bstrFixedFormatParams = "IManExt.FixedFormatParams";

		public const string g_bstrSendThisVersion = "IManExt3.SendThisVersion";
		public const string g_bstrSendLatestVersion = "IManExt3.SendLatestVersion";
		public const string g_bstrDefaultLocation = "IManExt2.DefaultLocation";
		public const string g_bstrSilentOK = "IManExt.OpenCmd.SilentOK";
		public const string g_bstrAttachmentFileName = "AttachmentFileName";
		
		public const string g_bstrRestURL = "IManExt3.RestURL";
		public const string g_bstrAuthToken = "IManExt3.AuthToken";

		/// <summary>
		/// Keeps the reference it is given without checking it; with null, Item and both Get
		/// methods return null and Add and Remove do nothing, because each swallows the resulting
		/// exception, while RemoveAll throws when it enumerates.
		/// </summary>
		public WSContextItems(Com.Jaldenex.Worksite.iManExt.ContextItems contexts)
		{
			_contexts = contexts;
		}
		/// <summary>
		/// Returns the DMS object from the context, or null. It reads g_bstrNRTDMS first and tries
		/// g_bstrIMANDMS only if that read throws; an exception in the second read is swallowed as
		/// well.
		/// </summary>
		public Com.Jaldenex.WorkSite.weldaVo.IManDMS GetIManDMS()
		{
			Com.Jaldenex.WorkSite.weldaVo.IManDMS thisDMS = null;
			try
			{
				// Both as-casts must succeed for a result: an object that is not both INRTDMS and
				// IManDMS leaves thisDMS null, and since nothing throws, the g_bstrIMANDMS
				// fallback is not tried.
				Com.Jaldenex.WorkSite.weldaVo.INRTDMS nrtDMS = _contexts.Item(g_bstrNRTDMS) as Com.Jaldenex.WorkSite.weldaVo.INRTDMS;
				thisDMS = nrtDMS as Com.Jaldenex.WorkSite.weldaVo.IManDMS;
			}
			catch 
			{
				try
				{
					thisDMS = _contexts.Item(g_bstrIMANDMS) as Com.Jaldenex.WorkSite.weldaVo.IManDMS;
				}
				catch {}
			}
			// Null when neither key produced an IManDMS.
			return thisDMS;
		}
		/// <summary>
		/// Resolves the session in three steps, each reached only when the one before throws: the
		/// first element of the g_bstrSelectedNRTSessions array, then the g_bstrSelectedIManSession
		/// item, then ItemByIndex(1) from the Sessions of the DMS that GetIManDMS returns. Returns
		/// null when every step fails.
		/// </summary>
		public Com.Jaldenex.WorkSite.weldaVo.IManSession GetIManSession()
		{
			Com.Jaldenex.WorkSite.weldaVo.IManSession session = null;

			object[] sessionArray = null;
			try
			{
				sessionArray = _contexts.Item(g_bstrSelectedNRTSessions) as object[];
				// If the lookup yields null or a non-array value, sessionArray is null and reading
				// Length throws, so that case reaches the catch as well.
				if (sessionArray.Length != 0)
				{
					// An element that is not an IManSession gives null here, and the fallbacks
					// below are skipped because nothing threw.
					session = sessionArray[0] as Com.Jaldenex.WorkSite.weldaVo.IManSession;
				}
				else
				{
					// Thrown only to enter the catch below, so an empty array falls back exactly
					// like a failed lookup.
					throw new System.ArgumentNullException();
				}
			}
			catch
			{
				try
				{
					session = _contexts.Item(g_bstrSelectedIManSession) as Com.Jaldenex.WorkSite.weldaVo.IManSession;
				}
				catch
				{
					// for synch client and server applications there is no PortableDMS
					Com.Jaldenex.WorkSite.weldaVo.IManDMS iDMS = this.GetIManDMS();
					// Reached only when both key lookups threw. GetIManDMS may return null, and
					// the Count check keeps ItemByIndex from running on an empty Sessions
					// collection; if either check fails, session stays null.
					if(iDMS != null && iDMS.Sessions.Count > 0)
					{
						session = iDMS.Sessions.ItemByIndex(1);
					}
				}
			}		
			return session;
		}
		/// <summary>
		/// Clears eleven search-related entries. Each goes through Remove, so a removal that throws
		/// is ignored and the remaining keys are still processed.
		/// </summary>
		public void RemoveSearchContextItems()
		{
			this.Remove(g_strSearchString);
			this.Remove(g_strSearchScoe);
			this.Remove(g_bstrSearchParameters);
			this.Remove(g_bstrIManFolderSearchParameters);
			this.Remove(g_bstrSerializedSearchParameters);
			this.Remove(g_bstrSerializedIManFolderSearchParameters);
			this.Remove(g_strCheckedoutDocuments);
			this.Remove(g_strWorklist);
			this.Remove(g_strIManStrings);
			this.Remove(g_strWESClient);
			this.Remove(g_strProfileList);
		}

		// Helper function to get the specified Item
		public object Item(string item)
		{
			// Null is returned both when the lookup throws and when the stored value is null, so
			// callers cannot tell a failed lookup from a null entry.
			object obj = null;
			try
			{
				obj = _contexts.Item(item);
			}
			catch {}
			return obj;
		}
		/// <summary>
		/// Any exception from the underlying Add is swallowed, so the caller gets no sign that the
		/// entry was not stored.
		/// </summary>
		public void Add(string item, object obj)
		{
			try
			{
				_contexts.Add(item, obj);
			}
			catch{}
		}
		/// <summary>
		/// Exceptions from the underlying Remove are swallowed, which lets RemoveSearchContextItems
		/// and RemoveAll remove keys without first checking that they exist.
		/// </summary>
		public void Remove(string item)
		{
			try
			{
				_contexts.Remove(item);
			}
			catch {}
		}
		public void RemoveAll()
		{
			// Each name is passed to Remove, so a failing removal is ignored and the loop moves
			// on; an exception from enumerating _contexts itself is not caught here.
			foreach(Com.Jaldenex.Worksite.iManExt.ContextItem ci in _contexts)
			{
				this.Remove(ci.Name);
			}
		}
		/// <summary>
		/// Refers to the collection passed to the constructor, so every Add and Remove here changes
		/// the caller's collection.
		/// </summary>
		private Com.Jaldenex.Worksite.iManExt.ContextItems _contexts;
	}
}
