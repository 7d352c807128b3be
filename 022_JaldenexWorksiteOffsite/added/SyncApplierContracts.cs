// The offline sync contracts 022's SynchronousChangeApplier and
// SynchronizationHandler implement, named by their callers in Com.Jaldenex.MobileMode.Interfaces.
using System;
using System.Collections;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode.Interfaces
{
	/// <summary>What a synchronisation may do with an offline document (a bit mask).</summary>
	[Flags]
	public enum SYNCHRONIZATION_ACTIONS
	{
		SYNCH_NON = 0,
		SYNCH_NEW_DOCUMENT = 1,
		SYCN_NEW_VERSION = 2,
		SYNCH_REPLACE_ORIGINAL = 4,
	}

	/// <summary>Why a synchronisation cannot take every action.</summary>
	public enum SYNCHRONIZATION_ERRORS
	{
		SYNC_ERROR_NON = 0,
		SYNC_ERROR_CHECKEDOUT_BY_OTHER,
		SYNC_ERROR_CHECKEDOUT_NOT_IN_SAME_MACHINE,
		SYNC_ERROR_CHECKEDOUT_NOT_FOUND_IN_CHECKEDOUTPATH,
		SYNC_ERROR_CHECKIN_NOT_ALLOWED,
		SYNC_ERROR_CHECKIN_REPLACE_ORIGINAL_NOT_ALLOWED,
		SYNC_ERROR_CREATE_NEWDOC_NOT_ALLOWED,
		SYNC_ERROR_DATABASE_NOT_FOUND,
		SYNC_ERROR_FOLDER_MISSING,
		SYNC_ERROR_IN_USE,
		SYNC_ERROR_OFFLINE_DOC_NOT_FOUND,
		SYNC_ERROR_ONLINE_DOC_NOT_FOUND,
		SYNC_ERROR_SYNC_NOT_ALLOWED,
		SYNC_ERROR_FLATSPACE,
		SYNC_ERROR_UNKNOWN,
	}

	/// <summary>Handles the sync engine's synchronisation callbacks.</summary>
	public interface ISynchronizationHandler
	{
	}

	/// <summary>Applies an offline document's changes to the online DMS.</summary>
	public interface ISynchronousChangeApplier
	{
		bool ApplyChanges(string dbName, int number, int version, IEnumerable addToFolders, out IManDocument updatedDoc);

		SYNCHRONIZATION_ACTIONS DefaultSyncAction { get; set; }

		SYNCHRONIZATION_ACTIONS GetSyncActions(IOSDocument osDoc, out SYNCHRONIZATION_ERRORS errors);
	}
}

namespace Com.Jaldenex.Exceptions
{
	/// <summary>The user cancelled the correction of a synchronisation error.</summary>
	public class CancelException : Exception
	{
		public CancelException() : base("Synchronization canceled") { }
	}
}
