/*
 * Exposes the documents changed offline as a read-only collection. Refresh rebuilds it by querying
 * each database of the owning session for modified document rows and resolving each row to a
 * Document by number and version. Every mutating call throws, and IsOperationAllowed refuses every
 * operation. A nested comparer orders documents by number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode.Ops
{
	public class ModifiedDocumentsOps : ContentsCollectionOpsBase
	{
        log4net.ILog log;

		public ModifiedDocumentsOps(WorkAreaModifiedDocuments contents) : base(contents)
		{
            log = log4net.LogManager.GetLogger(typeof(ModifiedDocumentsOps));
		}

		public override void Refresh() 
		{
			// Cleared first so that a repeated Refresh replaces the list instead of appending
			// duplicates.
			InternalContents.InternalClear();

            foreach (Database db in InternalContents.InternalSession.InternalDatabases)
            {
                IList<DORVIZO_DOCMASTER> docs = ImanDbUtils.getModifiedDocuments(db.Name);
                if (docs != null)
                {
                    foreach (DORVIZO_DOCMASTER doc in docs)
                    {
                        double number = doc.DOCNUM;
                        // DOCNUM arrives as a double and is turned into an int through its text
                        // form. For example, 1234.0 prints as "1234" and parses to 1234.
                        int docnum = Int32.Parse(number.ToString());
                        int version = doc.VERSION;
                        Document d = Document.GetForWithRefresh(db, docnum, version);
                        InternalContents.InternalAdd(d);
                        if(log.IsDebugEnabled)
                            log.Debug(MMR.DocumentMarkedAsModifiedOffline + db.Name + ":" + docnum + "." + version);
                    }
                }
            }
		}

		/// <summary>
		/// Only Refresh fills this list, so clearing, adding and removing through the collection
		/// all throw OperationNotAllowed.
		/// </summary>
		public override void Clear()
		{
			throw new ApplicationStateException(ApplicationStateException.AppStates.OperationNotAllowed);
		}

		public override void Add(Content contentToAdd)
		{
			throw new ApplicationStateException(ApplicationStateException.AppStates.OperationNotAllowed);
		}

		public override void Remove(Content contentToRemove)
		{
			throw new ApplicationStateException(ApplicationStateException.AppStates.OperationNotAllowed);
		}

		public override void Remove(int OneBasedIndexToRemove)
		{
			throw new ApplicationStateException(ApplicationStateException.AppStates.OperationNotAllowed);
		}

		public override bool IsOperationAllowed(imContentsOp rt)
		{
			switch (rt)
			{
				// No case is listed, so every operation reports as not allowed.
				default:
					return false;
			}
		}

		internal class AccessTimeSort : IManObjectSort
		{
			#region IManObjectSort Members

			/// <summary>
			/// Returns true when object1 sorts before object2. A non-document sorts first, and two
			/// non-documents also give true; otherwise the smaller Number comes first.
			/// </summary>
			public bool Less(IManObject object1, IManObject object2)
			{
				IManDocument d1 = object1 as IManDocument;
                IManDocument d2 = object2 as IManDocument;
                if (d1 == null) return true;
                if (d2 == null) return false;
                return d1.Number < d2.Number;
			}

			#endregion
		}
	}
}
