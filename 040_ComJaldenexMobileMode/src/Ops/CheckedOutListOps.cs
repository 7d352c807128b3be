/*
 * Fills a work area's checked-out list with the current user's checked-out documents across every
 * database in the session, and rejects every direct edit. Refresh empties the contents, queries
 * each database by user ID, and adds a refreshed Document for each row returned. The nested sort
 * orders documents by number.
 */
using System.Collections.Generic;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite;

namespace Com.Jaldenex.MobileMode.Ops
{
	public class CheckedOutListOps : ContentsCollectionOpsBase
	{
		public CheckedOutListOps( WorkAreaCheckedOutListContents contents ) : base( contents ) {}
		#region Overrides

		public override void Refresh()
		{
			// Clearing first drops documents that are no longer checked out.
			InternalContents.InternalClear();

			foreach (Database database in InternalContents.InternalSession.InternalDatabases)
			{
				IList<DORVIZO_DOCMASTER> checkedOutDocuments;
				checkedOutDocuments = checkedOutDocuments = ImanDbUtils.getCheckedOutDocuments(database.Name, InternalContents.InternalSession.UserID);
				// A database that returns null is skipped, and the loop continues with the next
				// one.
				if (checkedOutDocuments != null)
				{
					foreach (DORVIZO_DOCMASTER oneRow in checkedOutDocuments)
					{
						double id = oneRow.DOCNUM;
		                            // DOCNUM is a double and is turned into an int through its
		                            // string form; for example, 1234.0 prints as "1234" and parses
		                            // to 1234.
		                            int id1 = int.Parse(id.ToString());
		                            int ver = oneRow.VERSION;
		                            // Each document is loaded together with its version and
		                            // refreshed, so the list shows current data.
		                            Document doc = Document.GetForWithRefresh(database, id1, ver);
		                            InternalContents.InternalAdd(doc);
	                            }
	                        }
                        }
                    
                    }

        public override void Clear()
		{
			// The list's contents are derived from the database, so Clear, Add and both Remove
			// overloads throw.
			throw new ApplicationStateException( ApplicationStateException.AppStates.OperationNotAllowed);
		}

		public override void Add(Content contentToAdd)
		{
			throw new ApplicationStateException( ApplicationStateException.AppStates.OperationNotAllowed);
		}

		public override void Remove(Content contentToRemove)
		{
			throw new ApplicationStateException( ApplicationStateException.AppStates.OperationNotAllowed);
		}

		public override void Remove(int OneBasedIndexToRemove)
		{
			throw new ApplicationStateException( ApplicationStateException.AppStates.OperationNotAllowed);
		}

		public override bool IsOperationAllowed(imContentsOp rt)
		{
			// Reporting every operation as disallowed matches the throwing overrides.
			return false;
		}
		#endregion

		#region Classes
		internal class AccessTimeSort : IManObjectSort
		{
			public bool Less(IManObject object1, IManObject object2)
			{
				IManDocument doc1 = object1 as IManDocument;
				IManDocument doc2 = object2 as IManDocument;

				// A non-document counts as less than anything, so such entries sort first; for
				// example, documents numbered 5 and 9 give Less true, and the reverse order gives
				// false.
				if(doc1 == null) return true;
				if(doc2 == null) return false;
				return doc1.Number < doc2.Number;
			}
		}
		#endregion
	}
}
