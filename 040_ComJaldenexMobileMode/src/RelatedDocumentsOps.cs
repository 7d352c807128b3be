/*
 * Supplies the operations for related-documents contents. Refresh only empties the contents, the
 * Clear, Add and both Remove overrides do nothing, and IsOperationAllowed reports false for every
 * operation.
 */
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Ops;

namespace Com.Jaldenex.MobileMode
{
	public class RelatedDocumentsOps : ContentsCollectionOpsBase
	{
		public RelatedDocumentsOps(RelatedDocuments contents) : base( contents ) {}
		#region Overrides

		public override void Refresh()
		{
			// Refresh leaves the contents empty, because nothing is loaded after the clear.
			InternalContents.InternalClear();
		}

		public override void Clear()
		{
		}

		public override void Add(Content contentToAdd)
		{
		}

		public override void Remove(Content contentToRemove)
		{
		}

		public override void Remove(int OneBasedIndexToRemove)
		{
		}

		public override bool IsOperationAllowed(imContentsOp rt)
		{
			return false;
		}
		#endregion
	}
}
