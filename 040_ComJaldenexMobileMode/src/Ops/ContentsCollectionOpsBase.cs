/*
 * Abstract base for operations on a contents collection. The constructor keeps the given
 * ContentsBase and InternalContents exposes it; subclasses supply refresh, clear, removal by
 * one-based index and a per-operation permission check.
 */
using System;
using Com.Jaldenex.WorkSite.weldaVo;
using log4net;

namespace Com.Jaldenex.MobileMode.Ops
{
    public abstract partial class ContentsCollectionOpsBase
    {
        public ContentsCollectionOpsBase(ContentsBase contentsBase)
        {
            m_Contents = contentsBase;
        }

        public abstract void Refresh();

        public abstract void Clear();

        public abstract void Remove(int OneBasedIndexToRemove);

        public abstract Boolean IsOperationAllowed(imContentsOp op);

        internal ContentsBase InternalContents
        {
            get
            {
                return m_Contents;
            }
        }
    }
}
