/*
 * Pushes edits made to offline copies of documents back to the online document management system
 * and then refreshes the offline copies from the result. ApplyChanges finds the offline document
 * and asks GetSyncActions which actions the online state permits. It then merges that with the
 * configured default and routes the document to ImportDocument (locally created) or
 * UpdateDocument. UpdateDocument picks CheckinDocument when the online document is checked out,
 * otherwise SyncDocument. Each path discards the offline copy, inserts the updated online document
 * back into the offline database, and re-adds worklist references. Profile and check-in failures
 * are raised through SynchronizationErrors so subscribers can cancel, supply corrected profiles or
 * leave them unhandled, which becomes an OnUpdatedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt3;
namespace Jaldenex.Worksite.Offsite
{
	/// <summary>
	/// Holds one online DMS passed in, one offline DMS created on demand, and the default conflict
	/// resolution; the interface members are the event, DefaultSyncAction and GetSyncActions.
	/// </summary>
	public class SynchronousChangeApplier : ISynchronousChangeApplier
	{
		/// <summary>
		/// The registry default is read once here, so later registry changes only affect this
		/// instance through the DefaultSyncAction setter.
		/// </summary>
		public SynchronousChangeApplier(IManDMS dms)
		{
			_dms = dms;
			_defaultSyncAction = GetDefaultSyncAction();
		}
		/// <summary>
		/// Returns true on every path that does not throw; updatedDoc stays null when the portable
		/// checkout file is held open and nothing is synchronized.
		/// </summary>
		public bool ApplyChanges(string dbName, int number, int version, IEnumerable addToFolders, out IManDocument updatedDoc)
		{
			updatedDoc = null;
			// The offline DMS is created lazily on the first call and reused; the offline database
			// lookup below and the email duplicate check both read it.
			if (_osdms == null)
				_osdms = new DMS();

			// Passing false searches the offline sessions, so number and version identify the
			// offline copy, not the online one.
			IManDatabase db = GetDatabaseByName(dbName, false);
			IOSDocument osDoc = db.GetDocument(number, version) as IOSDocument;
			if (osDoc == null)
				throw new OnUpdatedException(eOnUpdatedError.conflicts, GetSyncErrorMsgs(SYNCHRONIZATION_ERRORS.SYNC_ERROR_OFFLINE_DOC_NOT_FOUND));
			IManDocument doc = osDoc as IManDocument;
			doc.Refresh();
			string fullpath = GetPortableCheckoutPath(doc);
			if (System.IO.File.Exists(fullpath) && IsFileUsed(fullpath))
				return true;
			return ApplyChanges(osDoc, addToFolders, out updatedDoc);
		}

		private bool ApplyChanges(IOSDocument osDoc, IEnumerable osFolders, out IManDocument updatedDoc)
		{
			updatedDoc = null;
			SYNCHRONIZATION_ERRORS errors;
			// The result is a bit mask of permitted actions. If it includes the default, the
			// default wins even when an error was reported. Example: edit dates conflict, mask is
			// NEW_DOCUMENT|NEW_VERSION, default NEW_VERSION, so it proceeds as a new version. If
			// the default is REPLACE_ORIGINAL the error is thrown instead. With no error and no
			// overlap, the whole mask is passed on.
			SYNCHRONIZATION_ACTIONS action = GetSyncActions(osDoc, out errors);
			if ((_defaultSyncAction & action) != 0)
				action = _defaultSyncAction;
			else if (errors != SYNCHRONIZATION_ERRORS.SYNC_ERROR_NON)
				throw new OnUpdatedException(eOnUpdatedError.conflicts, GetSyncErrorMsgs(errors));
			// Locally created documents are always imported as new, whatever action was chosen.
			if (osDoc.LocallyCreated)
				updatedDoc = ImportDocument(osDoc, osFolders);
			else
				updatedDoc = UpdateDocument(osDoc, osFolders, action);
			return true;
		}

		#region Private Methods

		/// <summary>
		/// Compares the session user ID with the user holding the document, ignoring case; any
		/// exception while reading either is treated as not the same user.
		/// </summary>
		private bool IsCheckedOutBySameUser(IManDocument doc)
		{
			bool ret = false;
			try
			{
				IManUser user = doc.InUseBy;
				if (user != null && doc.Database.Session.UserID.ToUpper().CompareTo(user.Name.ToUpper()) == 0)
					ret = true;
			}
			catch
			{
			}
			return ret;
		}
		/// <summary>
		/// A missing or read-only file counts as not in use; otherwise the file is in use if it
		/// cannot be opened for read/write.
		/// </summary>
		private bool IsFileUsed(string path)
		{
			bool isused = false;
			if (System.IO.File.Exists(path))
			{
				try
				{
					System.IO.FileInfo info = new System.IO.FileInfo(path);
					if (!info.IsReadOnly)
					{
						try
						{
							// Opening with the default sharing fails when another process holds
							// the file; the handle is closed at once, since only the attempt
							// matters.
							using (info.Open(System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite))
							{
								isused = false;
							}
						}
						catch (System.IO.IOException)
						{
							isused = true;
						}
					}
				}
				catch
				{
					isused = true;
				}
			}
			return isused;
		}
		/// <summary>
		/// Returns the first database named dbName across the chosen DMS's sessions, or null if no
		/// session has it; lookup exceptions in a session are swallowed and the search continues.
		/// </summary>
		private IManDatabase GetDatabaseByName(string dbName, bool online)
		{
			IManDatabase db = null;
			IManDMS cur_dms;
            
			if (online)
				cur_dms = _dms;
			else
				cur_dms = _osdms as IManDMS;

			foreach (IManSession sess in cur_dms.Sessions)
			{
				try
				{
					db = sess.Databases.ItemByName(dbName);
				}
				catch
				{
				}
				if (db != null)
					break;
			}
			return db;
		}
		private string GetPortableDir()
		{
			// Stays empty if the portable directory is unset, which GetPortableCheckoutPath uses
			// to skip building a path.
			string portabledir = "";
			IPortableDir pdir = new PortableDirClass();
			portabledir = pdir.PortableDir;
			return portabledir;
		}
		private string GetPortableCheckoutPath(IManDocument doc)
		{
			string checkoutpath = "";
			string portabledir = GetPortableDir();
			if (portabledir.Length > 0)
				checkoutpath = string.Format(@"{0}\{1}\{2}\{3}_{4}.{5}", portabledir, doc.Database.Name, doc.Database.Session.UserID, doc.Number, doc.Version, doc.Extension);
			return checkoutpath;
		}
		/// <summary>
		/// Maps a single error code to a resource string; codes with no case, such as
		/// SYNC_ERROR_NON or SYNC_ERROR_UNKNOWN, give an empty message.
		/// </summary>
		private string GetSyncErrorMsgs(SYNCHRONIZATION_ERRORS errors)
		{
			string retmgs = "";
			switch (errors)
			{
				case SYNCHRONIZATION_ERRORS.SYNC_ERROR_CHECKEDOUT_BY_OTHER:
					retmgs = ValvoDorource.IDS_OnlineDoucmentLocked1;
					break;
				case SYNCHRONIZATION_ERRORS.SYNC_ERROR_CHECKEDOUT_NOT_IN_SAME_MACHINE:
				case SYNCHRONIZATION_ERRORS.SYNC_ERROR_CHECKEDOUT_NOT_FOUND_IN_CHECKEDOUTPATH:
					retmgs = ValvoDorource.IDS_DocNotFoundInCheckedoutPath;
					break;
				case SYNCHRONIZATION_ERRORS.SYNC_ERROR_CHECKIN_NOT_ALLOWED:
				case SYNCHRONIZATION_ERRORS.SYNC_ERROR_CHECKIN_REPLACE_ORIGINAL_NOT_ALLOWED:
				case SYNCHRONIZATION_ERRORS.SYNC_ERROR_CREATE_NEWDOC_NOT_ALLOWED:
					retmgs = ValvoDorource.IDS_OperationNotAllowed;
					break;
				case SYNCHRONIZATION_ERRORS.SYNC_ERROR_DATABASE_NOT_FOUND:
					retmgs = ValvoDorource.IDS_OnlineDatabaseMissing;
					break;
				case SYNCHRONIZATION_ERRORS.SYNC_ERROR_FOLDER_MISSING:
					retmgs = ValvoDorource.IDS_OnlineFolderNotfound;
					break;
				case SYNCHRONIZATION_ERRORS.SYNC_ERROR_IN_USE:
					retmgs = ValvoDorource.IDS_OfflineCopyInUse;
					break;
				case SYNCHRONIZATION_ERRORS.SYNC_ERROR_OFFLINE_DOC_NOT_FOUND:
					retmgs = ValvoDorource.IDS_FileServer;
					break;
				case SYNCHRONIZATION_ERRORS.SYNC_ERROR_ONLINE_DOC_NOT_FOUND:
					retmgs = ValvoDorource.IDS_OnlineDocumentDeleted;
					break;
				case SYNCHRONIZATION_ERRORS.SYNC_ERROR_SYNC_NOT_ALLOWED:
					retmgs = ValvoDorource.IDS_OnlineSecurityChangeOnly;
					break;
				case SYNCHRONIZATION_ERRORS.SYNC_ERROR_FLATSPACE:
					retmgs = ValvoDorource.IDS_CreateDocumentInFlatSpaceNotAllowed;
					break;
			}
			return retmgs;
		}

		/// <summary>
		/// Writes the document's native content to a temp path carrying the document's extension;
		/// callers delete the returned file when done.
		/// </summary>
		private string GetLocalCopy(IManDocument doc)
		{
			string path = System.IO.Path.ChangeExtension(System.IO.Path.GetTempFileName(), doc.Extension);
			doc.GetCopy(path, imGetCopyOptions.imNativeFormat);
			return path;
		}

		/// <summary>
		/// Runs the folder rules logging command for one document added to one folder; any failure
		/// is swallowed so logging never blocks synchronization.
		/// </summary>
		private void LogDocumentAddToFolderEvent(IManFolder folder, IManDocument doc)
		{
			try
			{
				ContextItems context = new ContextItemsClass();
				Common.WSContextItems ctxts = new Common.WSContextItems(context);
				ICommand cmd = new LogRuleEventsCmdClass();
				ctxts.Add("NRTFolder", new System.Runtime.InteropServices.DispatchWrapper(folder));
				// The command expects the document list as an array of dispatch wrappers, so the
				// single document is wrapped and copied into a one-element array.
				System.Runtime.InteropServices.DispatchWrapper[] docs = null;
				List<System.Runtime.InteropServices.DispatchWrapper> docList = new List<System.Runtime.InteropServices.DispatchWrapper>();
				docList.Add(new System.Runtime.InteropServices.DispatchWrapper(doc));
				docs = new System.Runtime.InteropServices.DispatchWrapper[docList.Count];
				docList.CopyTo(docs);
				ctxts.Add("DocumentNotificationList", docs);
				ctxts.Add("EventType", 15);
				cmd.Initialize(context);
				cmd.Execute();
			}
			catch
			{}
		}

		/// <summary>
		/// Only email document types (MIME, GW, NOTES, E-MAIL, compared in upper case) with a
		/// non-empty message ID are checked; every other case, and any exception, returns false
		/// with duplicatedEmail null.
		/// </summary>
		private bool IsDuplicatedEmail(IManDocument doc, IManObject destination, out IManDocument duplicatedEmail)
		{
			duplicatedEmail = null;
			try
			{
				string typename = doc.Type.Name.ToUpper();
				if (typename.CompareTo("MIME") == 0 || typename.CompareTo("GW") == 0 || typename.CompareTo("NOTES") == 0 || typename.CompareTo("E-MAIL") == 0)
				{
					Object msgid = doc.GetAttributeValueByID(imProfileAttributeID.imProfileMessageID).ToString();
					if (msgid == null)
						return false;

					string messageid = msgid.ToString();
					if (messageid.Length == 0)
						return false;

					ICommand cmd = new Com.Jaldenex.Worksite.iManExt2.IManEmailDuplicateDetectCmdClass();
					ContextItems context = new ContextItemsClass();
					Common.WSContextItems cts = new Common.WSContextItems(context);
					cts.Add("OffsiteDMS", new System.Runtime.InteropServices.DispatchWrapper(_osdms));
					cts.Add("DestinationObject", new System.Runtime.InteropServices.DispatchWrapper(destination));
					// Notification is switched off so the check runs without prompting.
					cts.Add("IManExt.Import.MessageID", messageid);
					cts.Add("IManExt.DupDetection.Notify", false);
					cts.Add("IManExt.Import.DocDescription", doc.Description);
                    
					cmd.Initialize(context);
					cmd.Execute();

					// The command reports a match by placing the existing document in the same
					// context under this key.
					duplicatedEmail = cts.Item("IManExt.DuplicateEmail") as IManDocument;
					if (duplicatedEmail != null)
						return true;
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// A nonzero PreserveOldVersion value enables auto-versioning; a missing value reads as 0,
		/// so the default is off.
		/// </summary>
		private bool IsAutoVersioningEnabled()
		{
			bool enabled = false;
			RenreDex.IRegReadWrapper rw = new RenreDex.ReadRegCustomClass();
			uint option = rw.QueryDWORDValue(@"Common\Options\PreserveOldVersion", 0);
			if (option != 0)
				enabled = true;
			return enabled;
		}

		/// <summary>
		/// A registry value of 1 selects new version; any other value, including a missing one read
		/// as 0, keeps replace original.
		/// </summary>
		private SYNCHRONIZATION_ACTIONS GetDefaultSyncAction()
		{
			SYNCHRONIZATION_ACTIONS action = SYNCHRONIZATION_ACTIONS.SYNCH_REPLACE_ORIGINAL;
			RenreDex.IRegReadWrapper rw = new RenreDex.ReadRegCustomClass();
			uint resolution = rw.QueryDWORDValue(@"Common\Options\OffSiteDefaultConflictResolution", 0);
			if (resolution == 1)
				return SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION;
			return action;
		}

		/// <summary>
		/// The numeric values are the ones read from the database's "Version Editing" setting and
		/// cast directly.
		/// </summary>
		private enum DOCUMENT_VERSION_CONTROL_INFO
		{
			MODIFY_ALL = 0,
			MODIFY_LATEST = 1,
			MODIFY_NON = 3,
		}
		/// <summary>
		/// Databases that do not expose configuration data, or have no parseable "Version Editing"
		/// entry, allow modifying all versions. A parsed value other than 0, 1 or 3 is cast as-is,
		/// and GetSyncActions treats it like MODIFY_ALL.
		/// </summary>
		private DOCUMENT_VERSION_CONTROL_INFO GetVersionControlInfo(IManDatabase db)
		{
			INRTDatabase2 nrt_db = db as INRTDatabase2;
			if (nrt_db == null)
				return DOCUMENT_VERSION_CONTROL_INFO.MODIFY_ALL;
			if (nrt_db.ConfigurationData.Count > 0)
			{
				NRTAdditionalProperty addProps = nrt_db.ConfigurationData.Item("Version Editing");
				if (addProps != null)
				{
					int val = 0;
					if (int.TryParse(addProps.Value, out val))
						return (DOCUMENT_VERSION_CONTROL_INFO)val;
				}
			}
			return DOCUMENT_VERSION_CONTROL_INFO.MODIFY_ALL;
		}
		/// <summary>
		/// Appends one line per profile error, using the attribute caption or, when the definition
		/// is not found, the numeric attribute ID. Example: "Invalid Profiles\nAuthor is required".
		/// </summary>
		private string FormatProfileErrorMessage(IManProfileErrors errors, IManAttributeDefinitions attDefs)
		{
			string retMsg = "Invalid Profiles";
			if (errors != null)
			{
				string caption = "";
				foreach (IManProfileError err in errors)
				{
					IManAttributeDefinition attr = attDefs.ItemByID(err.AttribID);
					if (attr != null)
						caption = attr.Caption;
					else
						caption = err.AttribID.ToString();
					retMsg += "\n" + caption + " " + err.Description; 
				}
			}
			return retMsg;
		}

		/// <summary>
		/// Applies the first rule that succeeds. Emails go private when AlwaysPrivateForEmails is
		/// set. Otherwise the folder's security is copied when folder security is on. Next comes
		/// the author's default template, then the subclass and class defaults. Any exception ends
		/// the method silently.
		/// </summary>
		private void SetDocumentSecurity(IManDocument doc, IManFolder folder)
		{
			try
			{
				string typename = doc.Type.Name.ToUpper();
				if (typename.CompareTo("MIME") == 0 || typename.CompareTo("GW") == 0 || typename.CompareTo("NOTES") == 0 || typename.CompareTo("E-MAIL") == 0)
				{
					using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\iManExt\DefaultEmailProfile"))
					{
						bool alwaysPrivate = false;
						if (key != null)
						{
							object val = key.GetValue("AlwaysPrivateForEmails");
							if (val != null)
								alwaysPrivate = (val as string).CompareTo("Y") == 0 || (val as string).CompareTo("y") == 0;
							if (alwaysPrivate)
							{
								doc.Security.DefaultVisibility = imSecurityType.imPrivate;
								return;
							}
						}
					}
				}
				if (folder != null)
				{
					RenreDex.IRegReadSpecialized readReg = new RenreDex.ReadRegCustomClass();
					bool folderSecurity = readReg.UseFolderSecurity;
					if (folderSecurity)
					{
						CopySecurity(folder.Security, doc.Security);
						return;
					}
				}

				IManUser author = doc.Author;
				if (author != null)
				{
					IManSecurityTemplate template = author.DefaultSecurityTemplate;
					if (template != null)
					{
						CopySecurity(template.Security, doc.Security);
						return;
					}
				}

				try
				{
					// When both are set, the class default is assigned last and overrides the
					// subclass default.
					IManDocumentClass docClass = doc.SubClass;
					if (docClass != null)
						doc.Security.DefaultVisibility = docClass.DefaultSecurity;
					docClass = doc.Class;
					if (docClass != null)
						doc.Security.DefaultVisibility = docClass.DefaultSecurity;
				}
				catch
				{}

				// Without any user ACL the author is granted full rights, so the new document is
				// never left with no user entries.
				if (doc.Security.UserACLs.Count == 0)
					doc.Security.UserACLs.Add(doc.Author.Name, imAccessRight.imRightAll);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Visibility is always copied, but each ACL list is replaced only when the source list is
		/// non-empty; an empty source leaves the target's entries intact. Entries are re-added by
		/// user or group name.
		/// </summary>
		private void CopySecurity(IManSecurity srcSecurity, IManSecurity tgtSecurity)
		{
			try
			{
				tgtSecurity.DefaultVisibility = srcSecurity.DefaultVisibility;
				if (srcSecurity.UserACLs.Count > 0)
				{
					tgtSecurity.UserACLs.Clear();
					foreach (IManUserACL userACL in srcSecurity.UserACLs)
					{
						tgtSecurity.UserACLs.Add(userACL.User.Name, userACL.Right);
					}
				}
				if (srcSecurity.GroupACLs.Count > 0)
				{
					tgtSecurity.GroupACLs.Clear();
					foreach (IManGroupACL groupACL in srcSecurity.GroupACLs)
					{
						tgtSecurity.GroupACLs.Add(groupACL.Group.Name, groupACL.Right);
					}
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// addToFolders must hold int folder IDs; IDs that fail to resolve are skipped. Returns
		/// null when none resolve.
		/// </summary>
		private IManFolder GetFirstOnlineFolder(IManDatabase database, IEnumerable addToFolders)
		{
			IManFolder onlineFolder = null;
			foreach (int fid in addToFolders)
			{
				try
				{
					onlineFolder = database.GetFolder(fid);
				}
				catch
				{ }
				if (onlineFolder != null)
					break;
			}
			return onlineFolder;
		}
		#endregion

		#region public methods
		/// <summary>
		/// Replace original takes precedence when both bits are set. If neither bit is set, for
		/// example a mask of only NEW_DOCUMENT, the online document is returned unchanged.
		/// </summary>
		public IManDocument UpdateDocument(IOSDocument osDoc, IEnumerable addToFolders, SYNCHRONIZATION_ACTIONS defaultActions)
		{
			// The offline document's object ID is the online document's SID, so this fetches the
			// online counterpart.
			IManDocument doc = _dms.GetObjectBySID(osDoc.ObjectID) as IManDocument;
			// A checked-out document is checked in from its own checkout file; otherwise the
			// offline content is pushed with Sync.
			if (doc.CheckedOut)
			{
				if ((defaultActions & SYNCHRONIZATION_ACTIONS.SYNCH_REPLACE_ORIGINAL) != 0)
					doc = CheckinDocument(osDoc, doc, addToFolders, SYNCHRONIZATION_ACTIONS.SYNCH_REPLACE_ORIGINAL);
				else if ((defaultActions & SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION) != 0)
					doc = CheckinDocument(osDoc, doc, addToFolders, SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION);
			}
			else
			{
				if ((defaultActions & SYNCHRONIZATION_ACTIONS.SYNCH_REPLACE_ORIGINAL) != 0)
					doc = SyncDocument(osDoc, doc, addToFolders, imCheckinDisposition.imCheckinReplaceOriginal);
				else if ((defaultActions & SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION) != 0)
					doc = SyncDocument(osDoc, doc, addToFolders, imCheckinDisposition.imCheckinNewVersion);
			}
			return doc;
		}

		public IManDocument ImportDocument(IOSDocument osDoc, IEnumerable addToFolders)
		{
			return ImportDocument(osDoc, addToFolders, "");
		}

		/// <summary>
		/// dbName, when non-empty and found, chooses the target database; otherwise the database
		/// with the offline document's database name is used.
		/// </summary>
		public IManDocument ImportDocument(IOSDocument osDoc, IEnumerable addToFolders, string dbName)
		{
			List<IManFolder> onlineFolders = new List<IManFolder>();
			IManDatabase onlineDB = null;
			if (dbName.Length > 0)
				onlineDB = GetDatabaseByName(dbName, true);
			if (onlineDB == null)
				onlineDB = GetDatabaseByName(osDoc.Database.Name, true);
			if (onlineDB == null)
				throw new OnUpdatedException(eOnUpdatedError.conflicts, GetSyncErrorMsgs(SYNCHRONIZATION_ERRORS.SYNC_ERROR_DATABASE_NOT_FOUND));
			
			IManFolder onlineFolder = null;
			// Folder IDs that cannot be resolved in the target database are skipped.
			foreach (int fid in addToFolders)
			{
				try
				{
					onlineFolder = onlineDB.GetFolder(fid);
				}
				catch
				{ }
				if (onlineFolder != null)
					onlineFolders.Add(onlineFolder);
			}
			// FlatSpace is true when the database allows importing documents without a folder.
			bool FlatSpace = onlineDB.IsOperationAllowed(imDatabaseOperation.imdocImportEx);
			if (onlineFolders.Count == 0 && !FlatSpace)
				throw new OnUpdatedException(eOnUpdatedError.conflicts, GetSyncErrorMsgs(SYNCHRONIZATION_ERRORS.SYNC_ERROR_FOLDER_MISSING));
			
			// Without flat space the list is non-empty here, so onlineFolder is the first resolved
			// folder and must allow inserting documents.
			if (onlineFolders.Count > 0)
				onlineFolder = onlineFolders[0];
			if (!FlatSpace && !onlineFolder.Contents.IsOperationAllowed(imContentsOp.imcontentsDocIns))
				throw new OnUpdatedException(eOnUpdatedError.conflicts, GetSyncErrorMsgs(SYNCHRONIZATION_ERRORS.SYNC_ERROR_FLATSPACE));
			string localdoc = GetLocalCopy(osDoc as IManDocument);

			IManDocument duplicatedEmail;
			IManObject destination;
			// Flat-space imports with no folder target the database itself for the duplicate
			// check.
			if (FlatSpace && onlineFolder == null)
				destination = onlineDB;
			else
				destination = onlineFolder;
			
			IManDocument newDoc = null;
			// An email already present at the destination is reused instead of creating another
			// copy.
			if (IsDuplicatedEmail(osDoc as IManDocument, destination, out duplicatedEmail))
				newDoc = duplicatedEmail;
			else
			{
				// Profile values start from the offline document and are combined with the target
				// folder's default profile.
				Common.WSProfiles profials = new Common.WSProfiles(osDoc as IManDocument);
				if (onlineFolder != null)
				{
					Common.WSProfiles folderProfils = new Common.WSProfiles(onlineFolder);
					profials.Combine(folderProfils, false, true);
				}
				IManDocument newOnlineDoc = onlineDB.CreateDocument();
				try
				{
					// Documents that existed online before get the current session user as author.
					if (!osDoc.LocallyCreated)
						profials[imProfileAttributeID.imProfileAuthor] = new Common.WSProfile(imProfileAttributeID.imProfileAuthor, newOnlineDoc.Database.Session.UserID);
					// URL files get the "URL" class; other files get a type detected from the
					// local copy's path when one is found.
					if (osDoc.Extension.CompareTo("URL") == 0 || osDoc.Extension.CompareTo("url") == 0)
						profials[imProfileAttributeID.imProfileClass] = new Common.WSProfile(imProfileAttributeID.imProfileClass, "URL");
					else
					{
						IManDocumentType dt = onlineDB.GetDocumentTypeFromPath(localdoc);
						if (dt != null)
							profials[imProfileAttributeID.imProfileClass] = new Common.WSProfile(imProfileAttributeID.imProfileClass, dt);
					}
					profials.ApplyTo(newOnlineDoc, true, true);
					SetDocumentSecurity(newOnlineDoc, onlineFolder);
				}
				catch (System.Runtime.InteropServices.COMException ex)
				{
					// Subscribers see the half-built document and profiles; Canceled aborts,
					// unhandled becomes a general error, and handled profiles are re-applied
					// before check-in continues.
					Common.SynchronizationResult synrslt = new Common.SynchronizationResult(newOnlineDoc, onlineFolder as IManDocumentFolder, profials, imCheckinDisposition.imCheckinNewDocument);
					OnDocumentSyncErrors(synrslt);
					if (synrslt.Canceled)
						throw new CancelException();
					if (!synrslt.Handled)
					{
						OnUpdatedException oex = new OnUpdatedException(eOnUpdatedError.gn_general, ex.Message);
						throw oex;
					}
					else
					{
						profials = synrslt.Profiles;
						profials.ApplyTo(newOnlineDoc, true, true);
					}
				}
				try
				{
					object o = new object();
					// With no folder the document is checked in directly as new; with a folder it
					// is checked into that folder in one call.
					if (onlineFolder == null)
					{
						newDoc = newOnlineDoc.CheckInEx(localdoc,
							imCheckinDisposition.imCheckinNewDocument, imCheckinOptions.imcheckin_None,
							imHistEvent.imhistOther, "Synchronizaiton", "",
							System.Environment.MachineName, ref o);
					}
					else
					{
						IManDocument3 doc3 = newOnlineDoc as IManDocument3;
						if (doc3 != null)
						{
							IManCheckinResult result = doc3.CheckInExToFolderAsNewDocumentWithResults(localdoc, imCheckinOptions.imcheckin_None, onlineFolder, imHistEvent.imhistOther, "Synchronization", "", System.Environment.MachineName);
							// A failed result is rethrown as a COMException with the result's code
							// so it takes the same path as other check-in failures.
							if (!result.Succeeded)
								throw new System.Runtime.InteropServices.COMException(result.ErrorMessage, result.ErrorCode);
							else
							{
								newDoc = result.Result;
							}
						}
					}
				}
				catch (System.Runtime.InteropServices.COMException ex_commit)
				{
					// Only this specific COM error code is offered to subscribers for correction
					// and a retry; other COM errors are rethrown to the caller.
					if (ex_commit.ErrorCode == -2147221200)
					{
						Common.SynchronizationResult synrslt = new Common.SynchronizationResult(newOnlineDoc, onlineFolder as IManDocumentFolder, profials, imCheckinDisposition.imCheckinNewDocument);
						OnDocumentSyncErrors(synrslt);
						if (synrslt.Canceled)
							throw new CancelException();
						if (!synrslt.Handled)
						{
							OnUpdatedException oex = new OnUpdatedException(eOnUpdatedError.gn_general, ex_commit.Message);
							throw oex;
						}
						else
						{
							profials = synrslt.Profiles;
							profials.ApplyTo(newOnlineDoc, true, true);
							// A subscriber may also choose a different folder for the retry.
							if (synrslt.Folder != null)
								onlineFolder = synrslt.Folder;
							if (onlineFolder == null)
							{
								object o = new object();
								newDoc = newOnlineDoc.CheckInEx(localdoc,
									imCheckinDisposition.imCheckinNewDocument, imCheckinOptions.imcheckin_None,
									imHistEvent.imhistOther, "Synchronizaiton", "",
									System.Environment.MachineName, ref o);
							}
							else
							{
								IManDocument3 doc3 = newOnlineDoc as IManDocument3;
								if (doc3 != null)
								{
									IManCheckinResult result = doc3.CheckInExToFolderAsNewDocumentWithResults(localdoc, imCheckinOptions.imcheckin_None, onlineFolder, imHistEvent.imhistOther, "Synchronization", "", System.Environment.MachineName);
									if (!result.Succeeded)
										throw new System.Runtime.InteropServices.COMException(result.ErrorMessage, result.ErrorCode);
									else
									{
										newDoc = result.Result;
									}
								}
							}
						}
					}
					else
						throw;
				}

				// When no document was produced, the temp file is removed and null is returned
				// before the offline copy is discarded, so the offline document stays in place.
				if (newDoc == null)
				{
					if (localdoc.Length > 0)
						System.IO.File.Delete(localdoc);
					return newDoc;
				}
			}

			// Read before Discard, which removes the offline document from the offline database.
			bool isNew = osDoc.LocallyCreated;
			string oldDocID = osDoc.ObjectID;
			osDoc.Discard();

			NRTDocument nrtDoc = newDoc as NRTDocument;
			// Adds the document to each requested folder that does not already contain it, and
			// logs the add for folders with rules.
			foreach (IManFolder fld in onlineFolders)
			{
				if (!fld.Contents.Contains(newDoc))
				{
					INRTFolder nrtFlder = fld as INRTFolder;
					nrtFlder.AddDocument(nrtDoc);
				}
				if (fld.Rules.Count > 0)
					LogDocumentAddToFolderEvent(fld, newDoc);
			}

			if (newDoc != null)
			{
				// Puts the new online document into the offline database, filed under the first
				// folder, and mirrors its worklist membership.
				IManDocument offline_ocument = osDoc.Database.InsertOffline(newDoc, localdoc, onlineFolder) as IManDocument;
				if (newDoc.Database.Session.WorkArea.Worklist.Contains(newDoc))
				{
					IManDocuments wl = osDoc.Database.Session.WorkArea.Worklist as IManDocuments;
					wl.AddDocumentReference(offline_ocument);
				}
			}

			System.IO.File.Delete(localdoc);

			// For a document that already existed online, the original is also copied offline
			// again so both it and the imported copy are available; failures here are ignored.
			if (!isNew)
			{
				IManDocument doc = null;
				try
				{
					doc = _dms.GetObjectBySID(oldDocID) as IManDocument;
					if (doc != null)
					{
						localdoc = GetLocalCopy(doc);
						IManDocument offline_doc = osDoc.Database.InsertOffline(doc, localdoc, onlineFolder) as IManDocument;
						System.IO.File.Delete(localdoc);
						if (doc.Database.Session.WorkArea.Worklist.Contains(doc))
						{
							IManDocuments wl = osDoc.Database.Session.WorkArea.Worklist as IManDocuments;
							wl.AddDocumentReference(offline_doc);
						}
					}
				}
				catch
				{ }
			}
			return newDoc;
		}

		/// <summary>
		/// Checks in the online document from its own checkout path, which GetSyncActions required
		/// to exist on this machine. Any action other than new version checks in as replace
		/// original.
		/// </summary>
		public IManDocument CheckinDocument(IOSDocument osDoc, IManDocument doc, IEnumerable addToFolders, SYNCHRONIZATION_ACTIONS defaultActions)
		{
			string checkoutPath = doc.CheckoutPath;
			imCheckinDisposition action = imCheckinDisposition.imCheckinReplaceOriginal;
			if (defaultActions == SYNCHRONIZATION_ACTIONS.SYNCH_REPLACE_ORIGINAL)
				action = imCheckinDisposition.imCheckinReplaceOriginal;
			else if (defaultActions == SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION)
				action = imCheckinDisposition.imCheckinNewVersion;

			Common.WSProfiles profials = new Common.WSProfiles(osDoc as IManDocument);
			try
			{
				// Offline profile values are pushed onto the online document before check-in.
				profials.ApplyTo(doc, true, false);
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				// Subscribers receive the online profiles combined with the offline ones to
				// correct.
				Common.WSProfiles orignProfiles = new Common.WSProfiles(doc);
				orignProfiles.Combine(profials, true, false);
				Common.SynchronizationResult synrslt = new Common.SynchronizationResult(doc, null, orignProfiles, action);
				OnDocumentSyncErrors(synrslt);
				if (synrslt.Canceled)
					throw new CancelException();
				if (!synrslt.Handled)
				{
					OnUpdatedException oex = new OnUpdatedException(eOnUpdatedError.gn_general, ex.Message);
					throw oex;
				}
				else
				{
					synrslt.Profiles.ApplyTo(doc, true, true);
				}
			}

			IManDocument newDoc = null;
			object o = new object();
			try
			{
				newDoc = doc.CheckIn(checkoutPath, action, imCheckinOptions.imcheckin_None, ref o);
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				if (ex.ErrorCode == -2147221200)
				{
					// No profiles are supplied here, so a handler that marks the result handled
					// must provide the profiles applied before the single retry.
					Common.SynchronizationResult synrslt = new Common.SynchronizationResult(doc, null, null, action);
					OnDocumentSyncErrors(synrslt);
					if (synrslt.Canceled)
						throw new CancelException();
					if (!synrslt.Handled)
					{
						OnUpdatedException oex = new OnUpdatedException(eOnUpdatedError.gn_general, ex.Message);
						throw oex;
					}
					else
					{
						synrslt.Profiles.ApplyTo(doc, true, true);
						newDoc = doc.CheckIn(checkoutPath, action, imCheckinOptions.imcheckin_None, ref o);
					}
				}
				else
					throw ex;
			}

			osDoc.Discard();
			IManFolder onlineFolder = GetFirstOnlineFolder(newDoc.Database, addToFolders);

			if (newDoc != null)
			{
				// The offline copy is rebuilt from the checked-in file, which is deleted
				// afterwards.
				IManDocument offline_document = osDoc.Database.InsertOffline(newDoc, checkoutPath, onlineFolder) as IManDocument;
				if (newDoc.Database.Session.WorkArea.Worklist.Contains(newDoc))
				{
					IManDocuments wl = offline_document.Database.Session.WorkArea.Worklist as IManDocuments;
					wl.AddDocumentReference(offline_document);
				}
			}
			System.IO.File.Delete(checkoutPath);

			// For a new version, the original version is refreshed and copied offline as well, so
			// both versions are present there.
			if (action == imCheckinDisposition.imCheckinNewDocument || action == imCheckinDisposition.imCheckinNewVersion)
			{
				doc.Refresh();
				string localdoc = GetLocalCopy(doc);
				IManDocument offline_doc = osDoc.Database.InsertOffline(doc, localdoc, onlineFolder) as IManDocument;
				System.IO.File.Delete(localdoc);
				if (doc.Database.Session.WorkArea.Worklist.Contains(doc))
				{
					IManDocuments wl = osDoc.Database.Session.WorkArea.Worklist as IManDocuments;
					wl.AddDocumentReference(offline_doc);
				}
			}

			return newDoc;
		}

		/// <summary>
		/// Pushes the offline content onto an online document that is not checked out, using the
		/// given disposition.
		/// </summary>
		public IManDocument SyncDocument(IOSDocument osDoc, IManDocument doc, IEnumerable addToFolders, imCheckinDisposition disposition)
		{
			IManDocument newDoc = null;

			// Keeps a reference for use after Discard.
			IOSDocument od = osDoc;

			Common.WSProfiles profiles = new Common.WSProfiles(osDoc as IManDocument);
			Common.WSProfiles backupProfles = null;
			// Online profiles combined with offline ones; this is what subscribers are shown when
			// a profile update fails.
			Common.WSProfiles orignProfiles = new Common.WSProfiles(doc);
			orignProfiles.Combine(profiles, true, false);
			try
			{
				profiles.ApplyTo(doc, true, false);
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				Common.SynchronizationResult synrslt = new Common.SynchronizationResult(doc, null, orignProfiles, disposition);
				OnDocumentSyncErrors(synrslt);
				if (synrslt.Canceled)
					throw new CancelException();
				if (!synrslt.Handled)
				{
					OnUpdatedException oex = new OnUpdatedException(eOnUpdatedError.gn_general, ex.Message);
					throw oex;
				}
				else
				{
					// A handled result's profiles are remembered so they can be re-applied after
					// Sync.
					backupProfles = synrslt.Profiles;
					orignProfiles = backupProfles;
				}
			}

			string localdoc = GetLocalCopy(osDoc as IManDocument);
			// With imCheckinDontChange no content is sent and the online document itself is
			// treated as the result.
			if (disposition == imCheckinDisposition.imCheckinDontChange)
				newDoc = doc;
			else
			{
				object o = new object();
				try
				{
					// The offline copy's original edit date is passed with the content.
					newDoc = doc.Sync(localdoc, disposition, osDoc.OriginalEditDate, ref o);
				}
				catch (System.Runtime.InteropServices.COMException ex)
				{
					// The temp copy is removed before the error propagates.
					System.IO.File.Delete(localdoc);
					throw ex;
				}
			}

			// need to check and re-apply the profile values because these profile values would have been overriden by what is on DMS
			try
			{
				if (backupProfles != null)
					backupProfles.ApplyTo(newDoc, true, true);
				else
					profiles.ApplyTo(newDoc, true, false);
				newDoc.Update();
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				// Reloads the online state before subscribers are asked to correct the profiles.
				newDoc.Refresh();
				Common.SynchronizationResult synrslt = new Common.SynchronizationResult(newDoc, null, orignProfiles, disposition);
				OnDocumentSyncErrors(synrslt);
				if (synrslt.Canceled)
					throw new CancelException();
				if (!synrslt.Handled)
				{
					OnUpdatedException oex = new OnUpdatedException(eOnUpdatedError.gn_general, ex.Message);
					throw oex;
				}
				else
				{
					backupProfles = synrslt.Profiles;
					backupProfles.ApplyTo(newDoc, true, true);
					newDoc.Update();
				}
			}

			// From here on, the offline database is rebuilt from the synchronized online document,
			// as in CheckinDocument.
			osDoc.Discard();
			IManFolder onlineFolder = GetFirstOnlineFolder(newDoc.Database, addToFolders);

			if (newDoc != null)
			{
				IManDocument offline_ocument = od.Database.InsertOffline(newDoc, localdoc, onlineFolder) as IManDocument;
				if (newDoc.Database.Session.WorkArea.Worklist.Contains(newDoc))
				{
					IManDocuments wl = offline_ocument.Database.Session.WorkArea.Worklist as IManDocuments;
					wl.AddDocumentReference(offline_ocument);
				}
			}
			System.IO.File.Delete(localdoc);

			// For a new version the previous version is also refreshed and copied offline.
			if (disposition == imCheckinDisposition.imCheckinNewVersion)
			{
				doc.Refresh();
				string _localcopy = GetLocalCopy(doc);
				IManDocument offline_doc = od.Database.InsertOffline(doc, _localcopy, onlineFolder) as IManDocument;
				System.IO.File.Delete(_localcopy);
				if (doc.Database.Session.WorkArea.Worklist.Contains(doc))
				{
					IManDocuments wl = offline_doc.Database.Session.WorkArea.Worklist as IManDocuments;
					wl.AddDocumentReference(offline_doc);
				}
			}

			return newDoc;
		}

		/// <summary>
		/// Raises SynchronizationErrors when there are subscribers; with none, callers act on the
		/// result as it was constructed.
		/// </summary>
		protected virtual void OnDocumentSyncErrors(Common.SynchronizationResult e)
		{
			if (SynchronizationErrors != null)
				SynchronizationErrors(this, e);
		}
		#endregion
		#region ISynchronousChangeApplier Members

		public event Common.SynchronizationErrorsHandler SynchronizationErrors;

		/// <summary>
		/// Only single values REPLACE_ORIGINAL or NEW_VERSION are accepted; anything else,
		/// including combined flags, throws ArgumentException.
		/// </summary>
		public SYNCHRONIZATION_ACTIONS DefaultSyncAction
		{
			get
			{
				return _defaultSyncAction;
			}
			set
			{
				switch (value)
				{
					case SYNCHRONIZATION_ACTIONS.SYNCH_REPLACE_ORIGINAL:
					case SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION:
						_defaultSyncAction = value;
						return;
					default:
						throw new System.ArgumentException();
				}
			}
		}		

		/// <summary>
		/// Returns a bit mask of permitted actions and the reason when some are blocked. Example:
		/// auto-versioning on, latest version, not checked out, edit dates unchanged gives
		/// NEW_DOCUMENT|NEW_VERSION with no error. With default REPLACE_ORIGINAL, ApplyChanges then
		/// passes that mask on and UpdateDocument syncs as a new version.
		/// </summary>
		public SYNCHRONIZATION_ACTIONS GetSyncActions(IOSDocument osDoc, out SYNCHRONIZATION_ERRORS errors)
		{
			IManDocument doc;

			IManDatabase database;
			SYNCHRONIZATION_ACTIONS action;
			try
			{
				errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_NON;

				// A locally created document can only be imported as new, and only if its database
				// exists online and allows creating documents.
				if (osDoc.LocallyCreated)
				{
					database = GetDatabaseByName(osDoc.Database.Name, true);
					if (database == null)
					{
						errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_DATABASE_NOT_FOUND;
						action = SYNCHRONIZATION_ACTIONS.SYNCH_NON;
					}
					else if (!database.IsOperationAllowed(imDatabaseOperation.imdbCreateDocument))
					{
						errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_CREATE_NEWDOC_NOT_ALLOWED;
						action = SYNCHRONIZATION_ACTIONS.SYNCH_NON;
					}
					else
						action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT;
					return action;
				}

				doc = null;
				try
				{
					// A failed lookup offers only a new document; since the default is never
					// NEW_DOCUMENT, ApplyChanges throws for this case.
					doc = _dms.GetObjectBySID(osDoc.ObjectID) as IManDocument;
					doc.Refresh();
					if (doc == null)
					{
						errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_ONLINE_DOC_NOT_FOUND;
						action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT;
						return action;
					}
				}
				catch
				{
					errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_ONLINE_DOC_NOT_FOUND;
					action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT;
					return action;
				}


				// Checked-out documents pass a chain of checks. Holder, machine, checkout file and
				// check-in right each fall back to a new document. A checkout file in use blocks
				// everything, and a missing profile right also allows new version.
				if (doc.CheckedOut)
				{
					if (!IsCheckedOutBySameUser(doc))
					{
						errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_CHECKEDOUT_BY_OTHER;
						action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT;
						return action;
					}
					// The checkout location is compared with this machine's name, ignoring case.
					if (System.Environment.MachineName.ToUpper().CompareTo(doc.CheckoutLocation.ToUpper()) != 0)
					{
						errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_CHECKEDOUT_NOT_IN_SAME_MACHINE;
						action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT;
						return action;
					}
					if (!System.IO.File.Exists(doc.CheckoutPath))
					{
						errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_CHECKEDOUT_NOT_FOUND_IN_CHECKEDOUTPATH;
						action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT;
						return action;
					}
					if (!doc.IsOperationAllowed(imDocumentOperation.imdocCheckIn))
					{
						errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_CHECKIN_NOT_ALLOWED;
						action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT;
						return action;
					}
					string checkoutPath = doc.CheckoutPath;
					if (IsFileUsed(checkoutPath))
					{
						errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_IN_USE;
						action = SYNCHRONIZATION_ACTIONS.SYNCH_NON;
						return action;
					}
					if (!doc.IsOperationAllowed(imDocumentOperation.imdocModifyProfile))
					{
						errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_CHECKIN_REPLACE_ORIGINAL_NOT_ALLOWED;
						action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT | SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION;
						return action;
					}
					if (!doc.IsOperationAllowed(imDocumentOperation.imdocCheckIn))
					{
						errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_CHECKIN_NOT_ALLOWED;
						action = SYNCHRONIZATION_ACTIONS.SYNCH_NON;
						return action;
					}
				}
				else
				{
					if (!doc.IsOperationAllowed(imDocumentOperation.imdocGetSecurity))
					{
						errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_SYNC_NOT_ALLOWED;
						action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT;
						return action;
					}
					// An online edit date newer than the offline copy's original date means the
					// document changed online since it was taken offline, so replacing is
					// withheld.
					DateTime docEditDate = (DateTime)doc.GetAttributeValueByID(imProfileAttributeID.imProfileDocEditDate);
					if (osDoc.OriginalEditDate < docEditDate)
					{
						errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_SYNC_NOT_ALLOWED;
						action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT | SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION;
						return action;
					}
				}

				// Versioning rules apply to both branches: non-latest versions under
				// auto-versioning or "modify latest", or any version under "modify none", may only
				// become new documents.
				bool autoVersion = IsAutoVersioningEnabled();
				DOCUMENT_VERSION_CONTROL_INFO vControl = GetVersionControlInfo(doc.Database);
				bool isLatest = doc.IsLatestVersion;
				if (autoVersion && !isLatest)
				{
					errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_CHECKIN_REPLACE_ORIGINAL_NOT_ALLOWED;
					action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT;
					return action;
				}
				if (vControl == DOCUMENT_VERSION_CONTROL_INFO.MODIFY_NON || (vControl == DOCUMENT_VERSION_CONTROL_INFO.MODIFY_LATEST && !isLatest))
				{
					errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_CHECKIN_REPLACE_ORIGINAL_NOT_ALLOWED;
					action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT;
					return action;
				}
				// The latest version under auto-versioning or "modify latest" may get a new
				// version but not be replaced.
				if ((autoVersion && isLatest) || (vControl == DOCUMENT_VERSION_CONTROL_INFO.MODIFY_LATEST && isLatest))
				{
					action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT | SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION;
					return action;
				}
				action = SYNCHRONIZATION_ACTIONS.SYNCH_NEW_DOCUMENT | SYNCHRONIZATION_ACTIONS.SYCN_NEW_VERSION | SYNCHRONIZATION_ACTIONS.SYNCH_REPLACE_ORIGINAL;
			}
			catch
			{
				errors = SYNCHRONIZATION_ERRORS.SYNC_ERROR_UNKNOWN;
				return SYNCHRONIZATION_ACTIONS.SYNCH_NON;
			}
			return action;
		}

		#endregion


		#region private members

		/// <summary>
		/// Online DMS supplied by the constructor; used for SID lookups and online database
		/// searches.
		/// </summary>
		private IManDMS _dms;
		/// <summary>
		/// Offline DMS, null until ApplyChanges first runs.
		/// </summary>
		private IOSDMS _osdms;
		/// <summary>
		/// Overwritten in the constructor by the registry value.
		/// </summary>
		private SYNCHRONIZATION_ACTIONS _defaultSyncAction = SYNCHRONIZATION_ACTIONS.SYNCH_REPLACE_ORIGINAL;
		#endregion
	}
}
