/*
 * Exposes a document's related documents as a read-only, COM-visible collection. Construction
 * passes the document, the content type and a moniker derived from the document to ContentsBase,
 * which holds the items. Lookups delegate to the base's InternalItem and InternalItemByIndex and
 * cast the result to the interface each caller expects. Every mutating member runs the
 * initialization check and then throws a read-only PermissionException, so the collection can be
 * read but never changed through this class.
 */
using System;
using System.Text;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode 
{
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Reflection.DefaultMember("Item")]
    public partial class RelatedDocuments : ContentsBase, MobileMode.Interfaces.IOSContents, IManRelatedDocuments
    {
        static RelatedDocuments() { s_Type = new IManObjectTypeClass(imObjectType.imObjectTypeRelatedDocuments); }

        public RelatedDocuments(Document doc, ContentsType t) :
            base(doc, t, s_Type, GetMonikerFor(doc))
        {
            m_Document = doc;
        }

        internal Document TargetDocument { get { return m_Document; } }
        /// <summary>
        /// Appends a fixed suffix to the document's moniker, so a document whose moniker is D
        /// yields D!RelatedDocuments. Being static lets the constructor call it in the base
        /// initializer, where instance members are not yet usable.
        /// </summary>
        internal static string GetMonikerFor(Document doc)
        {
            StringBuilder b = new StringBuilder();
            b.AppendFormat("{0}!RelatedDocuments", doc.Moniker);
            return b.ToString();
        }

        #region Interface - IManRelatedDocuments
        /// <summary>
        /// Answers true only for the document object type and false for every other type.
        /// </summary>
        public bool CanContain(imObjectType ObjectType)
        {
            AssertInitialized();
            if (ObjectType ==imObjectType.imObjectTypeDocument)
                return true;
            else
                return false;
        }

        public override void Clear()
        {
            AssertInitialized();
            // The initialization check runs before the throw, so an uninitialized collection fails
            // on that check and never reaches the read-only error.
            throw new Exceptions.PermissionException(Exceptions.PermissionException.PermissionErrors.ReadOnly);
        }

        public void RemoveByObject(IManContent ContentToRemove)
        {
            AssertInitialized();
            throw new Exceptions.PermissionException(Exceptions.PermissionException.PermissionErrors.ReadOnly);
        }

        public IManContent ItemByIndex(int Index)
        {
            AssertInitialized();
            return (IManContent)InternalItemByIndex(Index);
        }

        public void RemoveByIndex(int Index)
        {
            AssertInitialized();
            throw new Exceptions.PermissionException(Exceptions.PermissionException.PermissionErrors.ReadOnly);
        }

        public NRTDocument Item(object Index)
        {
            AssertInitialized();
            // The explicit cast throws InvalidCastException if the base returns a non-null object
            // that is not an NRTDocument.
            return (NRTDocument)InternalItem(Index);
        }
        #endregion
        #region Interface - IManRelatedDocuments
        public override void Remove(object IdOrIndexOrObject)
        {
            AssertInitialized();
            throw new Exceptions.PermissionException(Exceptions.PermissionException.PermissionErrors.ReadOnly);
        }

        public void Add(NRTDocument DocumentToAdd)
        {
            AssertInitialized();
            throw new Exceptions.PermissionException(Exceptions.PermissionException.PermissionErrors.ReadOnly);
        }

        /// <summary>
        /// This explicit IOSContents implementation uses the same base lookup as the public
        /// ItemByIndex but returns the platform content interface.
        /// </summary>
        MobileMode.Interfaces.IOSContent MobileMode.Interfaces.IOSContents.ItemByIndex(int OneBasedIndex)
        {
            AssertInitialized();
            return (Interfaces.IOSContent)InternalItemByIndex(OneBasedIndex);
        }
      
        public void RemoveRelation(int docNumber)
        {
            AssertInitialized();
            throw new Exceptions.PermissionException(Exceptions.PermissionException.PermissionErrors.ReadOnly);
        }

        public bool AddRelation(int docnum, string comments)
        {
            AssertInitialized();
            throw new Exceptions.PermissionException(Exceptions.PermissionException.PermissionErrors.ReadOnly);
        }
        #endregion
    }
}
