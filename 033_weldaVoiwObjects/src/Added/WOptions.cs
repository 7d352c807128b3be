using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Option sections by name (names match ignoring case), in the order added.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class WOptions : IWOptions
    {
        private readonly List<IWOption> _options = new List<IWOption>();

        public int Count
        {
            get { return _options.Count; }
        }

        public IWOption ItemByIndex(int index)
        {
            return (index >= 0 && index < _options.Count) ? _options[index] : null;
        }

        public IWOption ItemByName(string name)
        {
            return _options.Find(o => string.Compare(o.Name, name, StringComparison.OrdinalIgnoreCase) == 0);
        }

        public void Add(IWOption oWSOption)
        {
            if (oWSOption != null)
                _options.Add(oWSOption);
        }

        public void Add(string Name, bool ApplyToAll, IWOptionKeys keys)
        {
            Add(new WOption { Name = Name, ApplyToAll = ApplyToAll, OptionNameValueCollection = keys });
        }

        public void RemoveByName(string name)
        {
            _options.RemoveAll(o => string.Compare(o.Name, name, StringComparison.OrdinalIgnoreCase) == 0);
        }

        public void RemoveByIndex(int index)
        {
            if (index >= 0 && index < _options.Count)
                _options.RemoveAt(index);
        }

        public void Clear()
        {
            _options.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _options.GetEnumerator();
        }
    }
}
