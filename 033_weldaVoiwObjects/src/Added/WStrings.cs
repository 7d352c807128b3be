using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class WStrings : IWStrings
    {
        private readonly List<string> _items = new List<string>();

        public string ItemByIndex(int index)
        {
            return (index >= 0 && index < _items.Count) ? _items[index] : null;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public void AddItem(string doc)
        {
            _items.Add(doc);
        }

        public bool Empty
        {
            get { return _items.Count == 0; }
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
}
