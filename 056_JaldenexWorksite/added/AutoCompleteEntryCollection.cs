// The list of autocomplete entries the query box and query builder offer.
using System;
using System.Collections;
using System.ComponentModel.Design;

namespace Jaldenex.Worksite.Windows
{
    [Serializable]
    public class AutoCompleteEntryCollection : CollectionBase
    {
        public IAutoCompleteEntry this[int index]
        {
            get { return (IAutoCompleteEntry)List[index]; }
        }

        public void Add(IAutoCompleteEntry entry)
        {
            List.Add(entry);
        }

        public object[] ToObjectArray()
        {
            object[] array = new object[Count];
            List.CopyTo(array, 0);
            return array;
        }

        /// <summary>Designer editor for the collection property (only named in Editor attributes).</summary>
        public class AutoCompleteEntryCollectionEditor : CollectionEditor
        {
            public AutoCompleteEntryCollectionEditor(Type type) : base(type)
            {
            }

            protected override Type CreateCollectionItemType()
            {
                return typeof(AutoCompleteEntry);
            }
        }
    }
}
