/*
 * Pairs a Redemption RDOStore with a flag recording whether folder event hooks have been
 * registered for that store.
 */
namespace weldaVo.Worksite.Common.EmailAssist
{
    internal class StoreWithFolderEventHooks
    {
        public bool FolderEventHooksRegistered;
        public Redemption.RDOStore Store;

        public StoreWithFolderEventHooks(bool bFolderEventHooksRegistered, Redemption.RDOStore oStore)
        {
            FolderEventHooksRegistered = bFolderEventHooksRegistered;
            Store = oStore;
        }
    }
}
