/*
 * Binds folder operations to a single OSFolder. SetFolder stores it once, and the SID-based
 * subclass answers folder, content and document-folder queries by passing that stored folder to
 * the matching factory.
 */
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode.Interfaces
{
    internal abstract partial class FolderOpsBase
    {
        protected FolderOpsBase()
        {
        }

        internal abstract void Refresh();

        /// <summary>
        /// A one-shot binder. Once a non-null folder is stored, any later call throws
        /// ObjectAlreadyInitialized, even with the same folder. Passing null leaves the binder
        /// unbound, so a later call still succeeds.
        /// </summary>
        internal void SetFolder(OSFolder f)
        {
            if (m_FolderBase != null)
                throw new ApplicationStateException(ApplicationStateException.AppStates.ObjectAlreadyInitialized);

            m_FolderBase = f;
        }

        internal OSFolder FolderBase
        {
            get { return m_FolderBase; }
        }
    }

    internal class SIDedFolderOps : FolderOpsBase
    {
        internal override FoldersBase GetFolders()
        {
            return FoldersBase.GetFor(FolderBase);
        }

        internal override ContentsBase GetContents()
        {
            return ContentsBase.GetForDocuments(FolderBase);
        }

        internal override FoldersBase GetDocumentFolders()
        {
            return DocumentFolders.GetFor(FolderBase);
        }

        internal override void Refresh()
        {
        }
    }
}
