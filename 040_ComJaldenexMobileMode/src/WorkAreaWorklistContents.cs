/*
 * Exposes a work area's worklist as a document collection that can be changed, unlike the
 * checked-out and modified lists. The object is built with this class's static type and a moniker
 * derived from the work area. Adds, removes and clears go to the ContentsBase implementations, and
 * reads go through InternalItemByIndex. Interface-typed arguments are cast to Content before they
 * reach the base class.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode;
using Com.Jaldenex.MobileMode.Mixins;
using Com.Jaldenex.MobileMode.Utilities;
using Com.Jaldenex.MobileMode.Interfaces;

namespace Com.Jaldenex.MobileMode
{
    [System.Reflection.DefaultMember("Item")]
    [Serializable()]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    public partial class WorkAreaWorklistContents : ContentsBase, IOSDocuments, IManDocuments, IManContents, INRTDocuments
    {
        public WorkAreaWorklistContents(WorkArea wa, ContentsType t)
            : base(wa, t, s_Type, GetMonikerFor(wa))
        {
        }
        static WorkAreaWorklistContents()
        {
            s_Type = new IManObjectTypeClass(WorkSite.weldaVo.imObjectType.IManDocuments, new WorkSite.weldaVo.imObjectType[] { WorkSite.weldaVo.imObjectType.IManContent });
        }

        #region Utility Functions
        /// <summary>
        /// Example: a work area moniker "S!WorkArea:" gives "S!WorkArea:!Worklist:".
        /// </summary>
        public static string GetMonikerFor(WorkArea wa)
        {
            System.Text.StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}!Worklist:", wa.Moniker);
            return sb.ToString();
        }

        #endregion

        #region IOS2Documents Implementation
        /// <summary>
        /// The document must really be a Content, or the cast throws InvalidCastException. The same
        /// object that was passed in is returned, not a new wrapper.
        /// </summary>
        public IOSContent AddDocumentReference(IOSDocument doc)
        {

            base.Add((Content)doc);

            return doc;
        }

        public IOSContent ItemByIndex(int OneBasedIndex)
        {

            AssertInitialized();
            return (IOSContent)InternalItemByIndex(OneBasedIndex);
        }
        #endregion


        IManContent IManDocuments.AddDocumentReference(IManDocument Target)
        {

            base.Add((Content)Target);

            return Target;
        }

        /// <summary>
        /// Only documents and binders are accepted; any other object type returns false.
        /// </summary>
        public bool CanContain(WorkSite.weldaVo.imObjectType ObjectType)
        {
            return (ObjectType == WorkSite.weldaVo.imObjectType.IManDocument || ObjectType == WorkSite.weldaVo.imObjectType.IManBinder);

        }

        public override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Casts the argument to Content and goes through the Remove(object) override below, so
        /// removal by object and by index end in the same base call.
        /// </summary>
        public void RemoveByObject(IManContent ContentToRemove)
        {

            Remove((Content)ContentToRemove);
        }

        IManContent IManDocuments.ItemByIndex(int Index)
        {

            return (IManContent)InternalItemByIndex(Index);
        }

        /// <summary>
        /// The int is boxed and handled by Remove(object), and the base class tells an index apart
        /// from an id or object.
        /// </summary>
        public void RemoveByIndex(int Index)
        {

            Remove(Index);
        }

        IManContent IManContents.ItemByIndex(int Index)
        {

            return (IManContent)InternalItemByIndex(Index);
        }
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

            base.Remove(IdOrIndexOrObject);
        }

        /// <summary>
        /// Shares the base Add with AddDocumentReference, so both add paths feed the same
        /// underlying list.
        /// </summary>
        public void Add(NRTDocument DocumentToAdd)
        {

            base.Add((Content)DocumentToAdd);
        }
    }
}
