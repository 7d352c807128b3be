// Other halves of the partial Ops classes: the fields their first halves read and write, and the
// Add/Remove members that ContentsBase calls on every contents collection's ops.
using Com.Jaldenex.MobileMode.Db;

namespace Com.Jaldenex.MobileMode.Ops
{
    public abstract partial class ContentsCollectionOpsBase
    {
        protected ContentsBase m_Contents;

        public abstract void Add(Content contentToAdd);

        public abstract void Remove(Content contentToRemove);
    }

    public abstract partial class FoldersCollectionOpsBase
    {
        protected FoldersBase m_Folders;
    }

    public abstract partial class FoldersOpsBase
    {
        private FoldersBase m_Base;
    }

    public partial class FoldersForDocumentOps
    {
        private FoldersForDocument m_Folders;
        private Database m_Database;
    }

    public partial class FolderSearchOps
    {
        private Session m_Sess;
        private FolderSearchParameters m_FSPS;
    }

    public partial class LaunchMethodsOps
    {
        private LaunchMethods m_LaunchMethods;
    }
}
