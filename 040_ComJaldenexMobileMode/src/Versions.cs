using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;  
using Com.Jaldenex.Exceptions;
using RhinoLog;

namespace Com.Jaldenex.MobileMode
{
    [System.Serializable]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [DefaultMemberAttribute("Item")]
    [ComVisibleAttribute(true)]
    public partial class Versions : ContentsBase, Com.Jaldenex.MobileMode.Interfaces.IOSContents, Interfaces.IOSObject, System.Collections.IEnumerable, IManContents, IManObject, INRTDocuments, NRTDocuments
    {
        static Versions()
        {
            s_Type = new IManObjectTypeClass(imObjectType.imCONTENTS);
        }

        /// <summary>
        /// GetMonikerFor runs before the base constructor, so doc must be non-null. m_Document is
        /// set only after the base constructor returns.
        /// </summary>
        public Versions(Document doc, ContentsType t) : base(doc, t, s_Type, GetMonikerFor(doc)) { m_Document = doc; }

        internal Document TargetDocument { get { return m_Document; } }

        internal static string GetMonikerFor(Document doc)
        {
            StringBuilder monikerBuilder = new StringBuilder();

            monikerBuilder.AppendFormat("{0}!Versions", doc.Moniker);

            return monikerBuilder.ToString();
        }

        public bool CanContain(imObjectType ObjectType)
        {
            AssertInitialized();
            // Only the document object type is reported as containable.
            if (ObjectType == imObjectType.imDOCUMENT)
            {
                return true;
            }
            return false;
        }

        public override void Clear()
        {
            AssertInitialized();
            // Clear, Remove, RemoveByIndex, RemoveByObject and Add all fail the same way after the
            // initialization check, so an uninitialized object reports that failure first.
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        public void RemoveByObject(IManContent ContentToRemove)
        {
            AssertInitialized();
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        public IManContent ItemByIndex(Int32 Index)
        {
            AssertInitialized();
            // The base item is cast to IManContent, so the base items must implement that
            // interface.
            return (IManContent)InternalItemByIndex(Index);
        }

        public void RemoveByIndex(Int32 Index)
        {
            AssertInitialized();
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        /// <summary>
        /// The new modifier hides the base Item and narrows the result to NRTDocument; an item of
        /// any other type throws InvalidCastException.
        /// </summary>
        public new NRTDocument Item(Object Index)
        {
            AssertInitialized();
            return (NRTDocument)InternalItem(Index);
        }

        public override void Remove(Object IdOrIndexOrObject)
        {
            AssertInitialized();
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }

        public void Add(NRTDocument DocumentToAdd)
        {
            AssertInitialized();
            throw new PermissionException(PermissionException.PermissionErrors.ReadOnly);
        }
        Com.Jaldenex.MobileMode.Interfaces.IOSContent Interfaces.IOSContents.ItemByIndex(int OneBasedIndex)
        {
            AssertInitialized();
            return (Com.Jaldenex.MobileMode.Interfaces.IOSContent)InternalItemByIndex(OneBasedIndex);
        }
    } //Versions
} //Com.Jaldenex.MobileMode
