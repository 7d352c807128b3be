using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Extra name-value properties of an object; names match ignoring case and adding a name again
    /// replaces its value.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class WAdditionalProperties : IWAdditionalProperties
    {
        private readonly List<IWAdditionalProperty> _items = new List<IWAdditionalProperty>();

        public int Count
        {
            get { return _items.Count; }
        }

        public IWAdditionalProperty ItemByName(string name)
        {
            return _items.Find(p => string.Compare(p.Name, name, StringComparison.OrdinalIgnoreCase) == 0);
        }

        public IWAdditionalProperty AddItem(string name, string value)
        {
            var item = ItemByName(name);
            if (item == null)
            {
                item = new WAdditionalProperty { Name = name };
                _items.Add(item);
            }
            item.Value = value;
            return item;
        }

        public void RemoveByName(string name)
        {
            _items.RemoveAll(p => string.Compare(p.Name, name, StringComparison.OrdinalIgnoreCase) == 0);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class WAdditionalProperty : IWAdditionalProperty
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
