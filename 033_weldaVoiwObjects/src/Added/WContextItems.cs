using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Named values handed to commands. Names match ignoring case. An item added with a key is
    /// protected: only calls giving the same key read or remove it, and Clear(key) removes the
    /// items that key owns.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class WContextItems : IWContextItems
    {
        private readonly List<IWContextItem> _items = new List<IWContextItem>();
        private string _protectionKey;

        public event ContextItemBeforeRemoveCallbackHandler ContextItemBeforeRemove;
        public event ContextItemRemovedCallbackHandler ContextItemRemoved;

        public string ProtectionKey
        {
            set { _protectionKey = value; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        private static bool SameName(IWContextItem item, string name)
        {
            return string.Compare(item.Name, name, StringComparison.OrdinalIgnoreCase) == 0;
        }

        private static bool Visible(IWContextItem item, string key)
        {
            return string.IsNullOrEmpty(item.Key) || string.Compare(item.Key, key, StringComparison.Ordinal) == 0;
        }

        public IWContextItem ItemByIndex(int index)
        {
            return ItemByIndex(_protectionKey, index);
        }

        public IWContextItem ItemByIndex(string key, int index)
        {
            if (index < 0 || index >= _items.Count)
                return null;
            var item = _items[index];
            return Visible(item, key) ? item : null;
        }

        public IWContextItem ItemByName(string name)
        {
            return ItemByName(_protectionKey, name);
        }

        public IWContextItem ItemByName(string key, string name)
        {
            return _items.Find(i => SameName(i, name) && Visible(i, key));
        }

        public object ObjectByName(string name)
        {
            return ItemByName(name)?.Object;
        }

        public object ObjectByName(string key, string name)
        {
            return ItemByName(key, name)?.Object;
        }

        public object ObjectByIndex(int index)
        {
            return ItemByIndex(index)?.Object;
        }

        /// <summary>
        /// Adds or replaces the unprotected item of this name.
        /// </summary>
        public void Add(string name, object contextItemObject)
        {
            AddProtectedObject(null, name, contextItemObject, IWEnumCacheOption.Default);
        }

        public void AddProtectedObject(string key, string name, object contextItemObject, IWEnumCacheOption enumCacheOption)
        {
            var old = ItemByName(key, name);
            if (old != null)
                Remove(old, IWEnumRemoveContextItemReason.Replace);

            _items.Add(new WContextItem(name, contextItemObject) { Key = key, EnumCachingOption = enumCacheOption });
        }

        public void Append(IWContextItems collection)
        {
            if (collection == null)
                return;
            foreach (IWContextItem item in collection)
            {
                if (item != null)
                    AddProtectedObject(item.Key, item.Name, item.Object, item.EnumCachingOption);
            }
        }

        public void Replace(IWContextItems collection)
        {
            foreach (var item in _items.ToArray())
                Remove(item, IWEnumRemoveContextItemReason.Replace);
            Append(collection);
        }

        /// <summary>
        /// Removes an item unless a ContextItemBeforeRemove handler cancels it.
        /// </summary>
        private bool Remove(IWContextItem item, IWEnumRemoveContextItemReason reason)
        {
            if (item == null)
                return false;

            var before = new ContextItemBeforeRemoveCallback(item.Name, item.Object, reason);
            ContextItemBeforeRemove?.Invoke(this, before);
            if (before.Cancel)
                return false;

            _items.Remove(item);
            ContextItemRemoved?.Invoke(this, new ContextItemRemovedCallback(item.Name, item.Object, reason));
            return true;
        }

        public bool RemoveByName(string name)
        {
            return Remove(ItemByName(name), IWEnumRemoveContextItemReason.Remove);
        }

        public bool RemoveProtectedObjectByName(string key, string name)
        {
            return Remove(ItemByName(key, name), IWEnumRemoveContextItemReason.Remove);
        }

        public bool RemoveByObject(object element)
        {
            return RemoveProtectedObjectByObject(_protectionKey, element);
        }

        public bool RemoveProtectedObjectByObject(string key, object element)
        {
            return Remove(_items.Find(i => Equals(i.Object, element) && Visible(i, key)), IWEnumRemoveContextItemReason.Remove);
        }

        public bool RemoveByIndex(int index)
        {
            return Remove(ItemByIndex(index), IWEnumRemoveContextItemReason.Remove);
        }

        public bool RemoveProtectedObjectByIndex(string key, int index)
        {
            return Remove(ItemByIndex(key, index), IWEnumRemoveContextItemReason.Remove);
        }

        public bool IsIWContextOwner(string type)
        {
            return !string.IsNullOrEmpty(type) && _items.Exists(i => string.Compare(i.Key, type, StringComparison.Ordinal) == 0);
        }

        /// <summary>
        /// Removes the items the owner key protects.
        /// </summary>
        public void Clear(string ownerKey)
        {
            foreach (var item in _items.FindAll(i => string.Compare(i.Key, ownerKey, StringComparison.Ordinal) == 0))
                Remove(item, IWEnumRemoveContextItemReason.Removed);
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
