using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Name-value pairs of one option section, in the order added; names match ignoring case.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class WOptionKeys : IWOptionKeys
    {
        private readonly List<IWContextItem> _items = new List<IWContextItem>();

        public WOptionKeys() { }

        public WOptionKeys(Dictionary<string, string> values)
        {
            if (values == null)
                return;
            foreach (var kv in values)
                Add(kv.Key, kv.Value);
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public IWContextItem ItemByIndex(int index)
        {
            return (index >= 0 && index < _items.Count) ? _items[index] : null;
        }

        public IWContextItem ItemByName(string name)
        {
            return _items.Find(i => string.Compare(i.Name, name, StringComparison.OrdinalIgnoreCase) == 0);
        }

        public object ValueByName(string name)
        {
            return ItemByName(name)?.Object;
        }

        public void Add(string name, object Value)
        {
            Add(new WContextItem(name, Value));
        }

        public void Add(IWContextItem oWSOptionKey)
        {
            if (oWSOptionKey != null)
                _items.Add(oWSOptionKey);
        }

        public void RemoveByName(string name)
        {
            _items.RemoveAll(i => string.Compare(i.Name, name, StringComparison.OrdinalIgnoreCase) == 0);
        }

        public void RemoveByIndex(int index)
        {
            if (index >= 0 && index < _items.Count)
                _items.RemoveAt(index);
        }

        public void Clear()
        {
            _items.Clear();
        }
    }
}
