/*
 * Base for folder operations that receives its folder collection after construction through
 * SetFolders. Until then InternalFolders throws ApplicationStateException, so SetFolders must come
 * before Refresh. Add, Remove and Clear throw a read-only PermissionException unless a subclass
 * overrides them.
 */
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode.Ops
{
    public abstract partial class FoldersOpsBase
    {
        internal abstract void Refresh();

        internal FoldersBase InternalFolders
        {
            get
            {
                if (m_Base == null)
                {
                    throw new ApplicationStateException(ApplicationStateException.AppStates.ReallyScrewedUp);
                }
                return m_Base;
            }
        }

        /// <summary>
        /// Replaces the collection reference; passing null makes InternalFolders throw again.
        /// </summary>
        internal void SetFolders(FoldersBase b)
        {
            m_Base = b;
        }

        internal virtual void Add(OSFolder f)
        {
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        internal virtual void Remove(OSFolder f)
        {
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        internal virtual void Clear()
        {
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }
    }
}
