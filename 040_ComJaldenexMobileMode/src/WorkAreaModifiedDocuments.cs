/*
 * Exposes a work area's modified documents as a read-only collection. The object is built with
 * this class's static type and a moniker derived from the work area, and reads go through
 * ContentsBase.InternalItemByIndex. Every method that would change the list runs AssertInitialized
 * and then throws ApplicationStateException with OperationNotAllowed.
 */
using System;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Utilities;
using Com.Jaldenex.MobileMode.Interfaces;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode
{
    [System.Reflection.DefaultMember("Item")]
    [Serializable()]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    public partial class WorkAreaModifiedDocuments : ContentsBase, INRTDocuments, IManContents, IOSContents
    {

        /// <summary>
        /// The moniker is computed from the work area before the base constructor runs, so the
        /// collection is keyed under its owner's moniker.
        /// </summary>
        public WorkAreaModifiedDocuments(WorkArea wa, ContentsType t)
            : base(wa, t, s_Type, GetMonikerFor(wa))
        {
        }
        static WorkAreaModifiedDocuments()
        {
            s_Type = new IManObjectTypeClass(WorkSite.weldaVo.imObjectType.IManDocuments, new WorkSite.weldaVo.imObjectType[] { WorkSite.weldaVo.imObjectType.IManContent });
        }

        #region Utility Functions
        /// <summary>
        /// Example: a work area moniker "S!WorkArea:" gives "S!WorkArea:!ModifiedDocuments", with
        /// no trailing colon, unlike the worklist and checked-out monikers.
        /// </summary>
        public static string GetMonikerFor(WorkArea wa)
        {

            System.Text.StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}!ModifiedDocuments", wa.Moniker);
            return sb.ToString();
        }

        #endregion

        #region IOSContents Implementation

        public IOSContent ItemByIndex(int OneBasedIndex)
        {
            AssertInitialized();
            return (IOSContent)InternalItemByIndex(OneBasedIndex);
        }

        IManContent IManContents.ItemByIndex(int Index)
        {

            return (IManContent)InternalItemByIndex(Index);
        }

        /// <summary>
        /// Only documents and binders are accepted; any other object type returns false.
        /// </summary>
        public bool CanContain(WorkSite.weldaVo.imObjectType ObjectType)
        {
            return (ObjectType == WorkSite.weldaVo.imObjectType.IManDocument || ObjectType == WorkSite.weldaVo.imObjectType.IManBinder);
        }

        /// <summary>
        /// The initialization check comes first, so an uninitialized object reports that state
        /// before the refusal.
        /// </summary>
        public override void Clear()
        {
            AssertInitialized();
            throw new ApplicationStateException(ApplicationStateException.AppStates.OperationNotAllowed); ;
        }

        public void RemoveByObject(IManContent ContentToRemove)
        {
            AssertInitialized();
            throw new ApplicationStateException(ApplicationStateException.AppStates.OperationNotAllowed); ;
        }

        public void RemoveByIndex(int Index)
        {
            AssertInitialized();
            throw new ApplicationStateException(ApplicationStateException.AppStates.OperationNotAllowed); ;
        }
        #endregion

        /// <summary>
        /// Index is unboxed straight to int, so a boxed long, string or other type throws
        /// InvalidCastException instead of being converted.
        /// </summary>
        public NRTDocument Item(object Index)
        {
            return (NRTDocument)InternalItemByIndex((int)Index);
        }

        public override void Remove(object IdOrIndexOrObject)
        {
            AssertInitialized();
            throw new ApplicationStateException(ApplicationStateException.AppStates.OperationNotAllowed); ;
        }

        /// <summary>
        /// Adding is refused in the same way as removing: the initialization check runs first, then
        /// the exception is thrown.
        /// </summary>
        public void Add(NRTDocument DocumentToAdd)
        {
            AssertInitialized();
            throw new ApplicationStateException(ApplicationStateException.AppStates.OperationNotAllowed); ;
        }
    }
}
