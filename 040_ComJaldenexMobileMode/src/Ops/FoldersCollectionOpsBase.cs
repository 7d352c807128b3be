/*
 * Abstract base that holds the folder collection it is constructed with and passes it to
 * subclasses through InternalFolders, leaving refresh, clearing, removal by index and the
 * operation check to them.
 */
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Exceptions;
using Com.Jaldenex.MobileMode.Db;

namespace Com.Jaldenex.MobileMode.Ops
{
    public abstract partial class FoldersCollectionOpsBase
    {
        public abstract void Refresh();
        public abstract void Clear();

        public abstract void Remove(int OneBasedIndexToRemove);

        public abstract bool IsOperationAllowed(imFoldersOp op);

        /// <summary>
        /// Initializes this instance of the class.
        /// </summary>
        public FoldersCollectionOpsBase(FoldersBase foldersbase)
        {
            m_Folders = foldersbase;
        }

        /// <summary>
        /// Returns the stored reference without a null check.
        /// </summary>
        internal FoldersBase InternalFolders
        {
            get
            {
                return m_Folders;
            }
        }

    }
}
