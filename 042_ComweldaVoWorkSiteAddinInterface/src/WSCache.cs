using Com.weldaVo.WorkSiteAddinInterfaces.Properties;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Reflection;

    #region  WSCache
    /// <summary> 
    /// Class:	WSCache
    /// Description: A collection of associated objects across all add-in's
    /// </summary>
    [Serializable,
       ClassInterface(ClassInterfaceType.None),
       ComVisible(true),
       ComSourceInterfaces(typeof(IWSCache_Events)),
       ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSCache"),
       Guid("EEAA50EF-3C17-4e06-9468-0D8D7FFC331E"),
       DefaultMember("Count")]
    public sealed class WSCache : IWSCache, IEnumerable
    {
        //
        // Constructor

        public WSCache()
        {
            m_aObjectList = new ArrayList();
            m_aObjectHash = new Hashtable();
            m_HiddenCacheExisted = false;
            m_RemoveByOwnerCacheExisted = false;
        }

        /// <summary>
        /// Constructs a cache whose creator string gates Clear. The parameterless constructor
        /// leaves the creator null, so ProtectionKey can still set it once.
        /// </summary>
        public WSCache(string type)
        {
            m_aObjectList = new ArrayList();
            m_aObjectHash = new Hashtable();
            m_HiddenCacheExisted = false;
            m_RemoveByOwnerCacheExisted = false;
            m_Creator = type;
        }

        //
        // Add-ins who don't know that the provider's name may call
        // this func to compare wheather they are the real owner of
        // this WSCache.
        //
        public bool IsWSCacheOwner(string type)
        {
            // The comparison ignores case, so "Owner" and "owner" both match. Clear uses the exact
            // operator instead, so it is case sensitive.
            return String.Compare(m_Creator, type, true) == 0;
        }

        /// <summary>
        /// Return interface on object in collection.  This
        /// is allowed here because the object is already used in
        /// interop (assures compatibility between ArrayList and Any Collection).
        /// 
        /// If you lookup a hidden item by index, the key needs to be passed in to
        /// verify ownership.  Null means lookup failed.
        /// </summary>
        /// <param name="index"></param>
        /// <returns>object inside collection</returns>

        public object ItemByIndex(int index)
        {
            return ItemByIndex(null, index);
        }

        public object ItemByIndex(string key, int index)
        {

            // Only the upper bound is checked here. A negative index falls through to ArrayList,
            // which throws its own out-of-range exception.
            if (index >= m_aObjectList.Count)
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);

            IWSItem wsObject = m_aObjectList[index] as IWSItem;

            if (wsObject != null)
            {
                //
                // Lookup failed for a Hidden item with the wrong key
                //
                if ((wsObject.EnumCachingOption == EnumCachingOption.Hidden) && (wsObject.Key != key))
                {
                    return null;
                }

                // The key must also rebuild the hash entry for the item's name, so the list and
                // the hashtable have to agree.
                if ((wsObject.EnumCachingOption == EnumCachingOption.Hidden) && (!m_aObjectHash.ContainsKey(GetHashKey(key, wsObject.Name))))
                {
                    return null;
                }

                return wsObject.Object;
            }

            return null;
        }

        ///
        /// Use this function to retrieve a user defined and saved variable.
        /// This is a dictionary function using Key, Value pair
        /// Description:
        /// name - is the key for storage.  this is caseinsensitive
        /// 
        ///
        /// Returns null if name not found

        public object ItemByName(string name)
        {
            return ItemByName(null, name);
        }

        //
        // For hidden items, you must lookup by name used for Add, removeByName, RemoveProtectedObjectByName
        // For RemoveCacheByOwner items, you can lookup without knowing the name, for example from an Event
        //
        public object ItemByName(string key, string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            IWSItem wsObject = null;
            bool hashKeyWasUsed = false;                                // for verification purpose
            // Names are trimmed and lower-cased, so " Foo " and "foo" refer to the same entry.
            string nameInLowerCase = name.Trim().ToLowerInvariant();    // key in the dictionary

            //
            // First check hash, try to check cache by combined name
            //
            if (!string.IsNullOrEmpty(key) &&
                m_aObjectHash.ContainsKey(GetHashKey(key, nameInLowerCase))) 
            {
                hashKeyWasUsed = true;
                wsObject = (IWSItem)m_aObjectHash[GetHashKey(key, nameInLowerCase)];
            }
            else if (m_aObjectHash.Contains(nameInLowerCase))
            {
                wsObject = (IWSItem)m_aObjectHash[nameInLowerCase];
            }

            //
            // Lookup failed for a Hidden item with the wrong key
            //
            if (wsObject != null)
            {
                // A non-hidden item found under a combined key is refused, so only hidden items
                // are reachable that way.
                if ((wsObject.EnumCachingOption != EnumCachingOption.Hidden) && hashKeyWasUsed)
                    return null;

                // A hidden item reached by plain name (for example one named "a.x" added with no
                // key) is refused as well.
                if ((wsObject.EnumCachingOption == EnumCachingOption.Hidden) && !hashKeyWasUsed)
                    return null;

                return wsObject.Object;  
            }

            return null;
        }

        //
        // The following Add/Remove overloads are functionally identical.  This is because VBScript doesn't
        // allow default arguments and we are trying to make it easy for VBScript users.
        //
        public void Add(string sName, object cachingObject)
        {
            AddProtectedObject(null, sName, cachingObject, EnumCachingOption.Default);
        } 

        /// <summary> 
        /// Description:
        /// Adds an element to the overall weldaVo Worksite Realm
        /// sName is case insensitive and must not be a duplicate of any other
        /// name already existing in the collection or exceptions will be thrown.
        /// All integrations sharing the same object will have the added reference
        /// </summary> 
        public void AddProtectedObject(string key, // key should always provided if cacheOption is passed as anything but default.
                                            string name,
                                            object cachingObject,
                                            EnumCachingOption cacheOption)
        {
            // Hidden and RemoveCacheByOwner entries need an owner key, because every removal and
            // lookup of them checks it.
            if (cacheOption != EnumCachingOption.Default && string.IsNullOrEmpty(key))
                throw new Exception(Resources.E_TYPE_IS_REQUIRED);

            string nameInLowerCase = name.Trim().ToLowerInvariant();

            //
            // Combine the key and name together for hidden item
            //
            if (cacheOption == EnumCachingOption.Hidden)
            {
                // Hidden items are stored under "key.name", so the same name can exist separately
                // for each owner and also once unkeyed.
                nameInLowerCase = GetHashKey(key, name);
            }

            //
            //  
            // If the name is in the Hash Table already and overwrite rules say to not do it then do not do it
            // Otherwise remove the item that is going to be overwritten
            //
            if (m_aObjectHash.ContainsKey(nameInLowerCase) && !ReplaceCacheByName(key, nameInLowerCase, cacheOption))
                return;

            if (cacheOption == EnumCachingOption.Hidden && !m_HiddenCacheExisted)
                m_HiddenCacheExisted = true;

            if (cacheOption == EnumCachingOption.RemoveCacheByOwner && !m_RemoveByOwnerCacheExisted)
                m_RemoveByOwnerCacheExisted = true;

            // Name keeps the caller's original casing and spacing. Removal later compares it
            // ignoring case, but not ignoring spaces.
            IWSItem wsObject = new WSItem();
            wsObject.Name = name;
            wsObject.Object = cachingObject;
            wsObject.EnumCachingOption = cacheOption;
            wsObject.Key = key;

            // The list and the hashtable must always hold the same items. Every remove path drops
            // the entry from both.
            m_aObjectList.Add(wsObject);
            m_aObjectHash.Add(nameInLowerCase, wsObject);
        }

        /// <summary>
        /// SUB: RemoveByName
        /// Description:
        /// Param: name is the index for lookup
        /// </summary>
        public void RemoveByName(string name)
        {
            InternalRemoveByName(null, name);
        }

        public void RemoveProtectedObjectByName(string key, string name)
        {
            if (string.IsNullOrEmpty(key))
                throw new Exception(Resources.E_TYPE_IS_REQUIRED);

            InternalRemoveByName(key, name);
        }

        private void InternalRemoveByName(string key, string name)
        {
            if (String.IsNullOrEmpty(name))
                return;

            string combinedKey = null;
            IWSItem wsObject = null;
            string nameInLowerCase = name.Trim().ToLowerInvariant();

            //
            // First check hash, try to check cache by combined name
            //
            if (!string.IsNullOrEmpty(key) &&
                m_aObjectHash.ContainsKey(GetHashKey(key, nameInLowerCase)))
            {
                wsObject = (IWSItem)m_aObjectHash[GetHashKey(key, nameInLowerCase)];

                // A combined-key match is used only for a hidden item whose stored name equals the
                // given name. Otherwise nothing is removed; there is no fallback to the plain
                // name.
                if (wsObject.EnumCachingOption == EnumCachingOption.Hidden &&
                    String.Compare(wsObject.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                    combinedKey = GetHashKey(key, nameInLowerCase);
            }
            else if (m_aObjectHash.ContainsKey(nameInLowerCase))
            {
                wsObject = (IWSItem)m_aObjectHash[nameInLowerCase];
                combinedKey = nameInLowerCase;
            }

            if (string.IsNullOrEmpty(combinedKey))
                return;

            RemoveCachedObject(combinedKey, key, name);
        }

        //
        // removing object based on its combined key in hash and two isolation keys and name for verification 
        //
        private void RemoveCachedObject(string combinedKey, string key, string name)
        {
            if (string.IsNullOrEmpty(combinedKey))
                return;

            bool Canceled = false;
            IWSItem wsObject = (IWSItem)m_aObjectHash[combinedKey];
            if(wsObject == null)
                    return;

            //
            // Lookup failed for a Hidden/RemoveCacheByOwner item with the wrong key
            //
            if(wsObject.EnumCachingOption == EnumCachingOption.Hidden)
            {  
                // For a hidden item, the key and name passed in must rebuild the exact hash key it
                // is stored under.
                if (string.IsNullOrEmpty(key) ||
                    !combinedKey.Equals(GetHashKey(key, name)))
                    return;
            }
            else if (wsObject.EnumCachingOption == EnumCachingOption.RemoveCacheByOwner)
            {
                // A RemoveCacheByOwner item is removed only by its owner key. The comparison is
                // case-sensitive.
                if (string.IsNullOrEmpty(key) ||
                    wsObject.Key != key)
                    return;
            }


            //
            // verificaiton for name
            // Hashtable.item(key) is case insensitive.  In this case it is too late to throw a proper error
            // so need to do this stuff to prevent it from asserting.
            //
            if (String.Compare(wsObject.Name, name, StringComparison.OrdinalIgnoreCase) != 0)
                return;

            // Handlers are told before the removal and may cancel it. When canceled, the entry
            // stays in both collections.
            FireBeforeRemoveNotification(name, wsObject.Object, EnumRemoveCacheItemReason.Remove, ref Canceled);
            if (!Canceled)
            {
                m_aObjectHash.Remove(combinedKey);
                m_aObjectList.Remove(wsObject);

                // The notification is raised after the entry leaves both collections, so handlers
                // see the cache without it. The object reference is cleared only after the
                // handlers return.
                FireRemovedNotification(name, wsObject.Object, EnumRemoveCacheItemReason.Removed);

                wsObject.Object = null;
                wsObject = null;
            }

        }

        /// <summary>
        /// SUB: RemoveByObject
        /// Description:
        /// Use this function to remove a Object reference from the weldaVo WorkSite Add-in Manager
        /// removes the reference to the element in the arrayList
        /// param: element is the 
        /// </summary>

        public void RemoveByObject(object element)
        {
            InternalRemoveObjectByObject(null, element);
        }

        public void RemoveProtectedObjectByObject(string key, object element)
        {
            if (string.IsNullOrEmpty(key))
                throw new Exception(Resources.E_TYPE_IS_REQUIRED);

            if (element == null)
                throw new Exception(Resources.E_OBJECT_IS_NULL);

            InternalRemoveObjectByObject(key, element);
        }

        private void InternalRemoveObjectByObject(string key, object element)
        {
            //
            // if the items being cached inherit the IWSItem interface lookup is much faster
            //
            if ( element == null)
                return;

            IWSItem wsObject = element as IWSItem;
            if( wsObject != null)
            {
                // ArrayList.Contains uses Equals, so this path matches only when the IWSItem
                // wrapper itself is stored in the list.
                if (m_aObjectList.Contains(element))
                {
                    string combinedKey = wsObject.Name.ToLowerInvariant();
                    if (!m_aObjectHash.ContainsKey(combinedKey))
                    {
                        combinedKey = GetHashKey(wsObject.Key, wsObject.Name);
                    }
                    RemoveCachedObject(combinedKey, key, wsObject.Name);
                }
            }
            else
            {
                // A plain object is matched by reference against each wrapped value. Only the
                // first match the caller may remove is removed.
                for (int i = 0; i < m_aObjectList.Count; i++)
                {
                    // This cast assumes every list entry is an IWSItem, which Add guarantees.
                    wsObject = (IWSItem)m_aObjectList[i];
                    if (wsObject.Object == element)
                    {
                        if (wsObject.EnumCachingOption == EnumCachingOption.RemoveCacheByOwner &&
                            wsObject.Key != key)
                            continue;

                        if (wsObject.EnumCachingOption == EnumCachingOption.Hidden &&
                            wsObject.Key != key)
                            continue;

                        string combinedKey = wsObject.Name.Trim().ToLowerInvariant();
                        if(wsObject.EnumCachingOption == EnumCachingOption.Hidden)
                        {
                            combinedKey = GetHashKey(wsObject.Key, wsObject.Name);
                        }
                        if (m_aObjectHash.ContainsKey(combinedKey))
                        {
                            RemoveCachedObject(combinedKey, wsObject.Key, wsObject.Name);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// SUB: RemoveByIndex
        /// Description:
        /// Use this function to remove an integration globalized variable or any
        /// element by its index in the list
        /// Param: index is the index to the element you wish to remove
        /// </summary>
        public void RemoveByIndex(int index)
        {
            InternalRemoveObjectByIndex(null, index);
        }

        public void RemoveProtectedObjectByIndex(string key, int index)
        {
            if (string.IsNullOrEmpty(key))
                throw new Exception(Resources.E_TYPE_IS_REQUIRED);

            InternalRemoveObjectByIndex(key,index);
        }

        private void InternalRemoveObjectByIndex(string key, int index)
        {
            // Only the upper bound is checked. A negative index throws from ArrayList.
            if (index >= m_aObjectList.Count)
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);

            IWSItem wsObject = (IWSItem)m_aObjectList[index];
            if (wsObject == null)
                return;

            if (wsObject.EnumCachingOption == EnumCachingOption.RemoveCacheByOwner &&
                wsObject.Key != key)
                return;

            if (wsObject.EnumCachingOption == EnumCachingOption.Hidden &&
                wsObject.Key != key)
                return;

            string combinedKey = wsObject.Name.Trim().ToLowerInvariant();
            if (wsObject.EnumCachingOption == EnumCachingOption.Hidden)
            {
                combinedKey = GetHashKey(wsObject.Key, wsObject.Name);
            }
            if (!m_aObjectHash.ContainsKey(combinedKey))
                return;

            RemoveCachedObject(combinedKey, wsObject.Key, wsObject.Name);
        }

        /// <summary>
        /// Returns true when the name is free, or when the old entry was removed so the new one can
        /// be added.
        /// </summary>
        private bool ReplaceCacheByName(string key, string combinedKey, EnumCachingOption cacheOpt)
        {
            if (m_aObjectHash.ContainsKey(combinedKey))
            {
                IWSItem wsObject = (IWSItem)m_aObjectHash[combinedKey];

                //
                // can't replace cache
                //
                if(wsObject.EnumCachingOption == EnumCachingOption.RemoveCacheByOwner &&
                    key != wsObject.Key)
                    return false;

                object oToRemove = wsObject.Object;
                bool Canceled = false;
                FireBeforeRemoveNotification(wsObject.Name, oToRemove, EnumRemoveCacheItemReason.Replace, ref Canceled);
                if (!Canceled)
                {
                    m_aObjectList.Remove(wsObject);
                    m_aObjectHash.Remove(combinedKey);

                    FireRemovedNotification(wsObject.Name, oToRemove, EnumRemoveCacheItemReason.Removed);

                    return true;
                }
                else
                    return false;
            }

            return true;
        }


        private void FireBeforeRemoveNotification(string name,
                                              object _object,
                                              EnumRemoveCacheItemReason reason,
                                              ref bool Canceled)
        {
            if (CacheItemBeforeRemove != null)
            {
                CacheItemBeforeRemoveCallback Ccbr = new CacheItemBeforeRemoveCallback(name, _object, reason);
                // The callback is passed by ref, so a handler may substitute a new instance, and
                // its Cancel value is what gets read.
                CacheItemBeforeRemove(this, ref Ccbr);
                Canceled = Ccbr.Cancel;
            }
        }

        private void FireRemovedNotification(string name,
                                              object _object,
                                              EnumRemoveCacheItemReason reason)
        {
            if (CacheItemRemoved != null)
            {
                CacheItemRemovedCallback eventReason = new CacheItemRemovedCallback(name, _object, reason);
                CacheItemRemoved(this, eventReason);
            }
        }

        public event CacheItemBeforeRemoveCallbackHandler CacheItemBeforeRemove;
        public event CacheItemRemovedCallbackHandler CacheItemRemoved;

        public int Count
        {
            get
            {
                if (m_aObjectList != null)
                    return m_aObjectList.Count;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Write-once: the first non-null value becomes the owner, and later sets are ignored.
        /// </summary>
        public string ProtectionKey
        {
            set
            {
                if (m_Creator == null)
                    m_Creator = value;
            }
        }

        // Interface ON ARRAYLIST
        public void Clear(string ownerKey)
        {
            // The match is exact and case-sensitive. A cache created with no owner and no
            // ProtectionKey can be cleared only by passing null.
            if (m_Creator != ownerKey)
                throw new Exception("You don't have enough access rights to clear the WSCache collection.");

            // Clear raises no remove notifications.
            m_aObjectList.Clear();
            m_aObjectHash.Clear();
            m_HiddenCacheExisted = false;
            m_RemoveByOwnerCacheExisted = false;
        }

        /// <summary>
        /// Produces "key.name", both trimmed and lower-cased; for example " Ab " and "X" give
        /// "ab.x". With no key it is just the name, and with neither it is null.
        /// </summary>
        private string GetHashKey(string key, string name)
        {
            string combinedKey = null;
            if (!string.IsNullOrEmpty(key))
            {
                combinedKey = key.Trim().ToLowerInvariant() + ".";
            }
            if (!string.IsNullOrEmpty(name))
            {
                combinedKey += name.Trim().ToLowerInvariant();
            }
            return combinedKey;
        }

        public IEnumerator GetEnumerator()
        {
            return m_aObjectList.GetEnumerator();
        }

        //
        // manage objects in our database
        private ArrayList m_aObjectList;
        private Hashtable m_aObjectHash;
        private bool m_HiddenCacheExisted;
        private bool m_RemoveByOwnerCacheExisted;
        private string m_Creator;
    }
    #endregion

    ///
    /// .Net 1.1 does not support generic typed event param/handler

    /// <summary>
    /// CacheItemBeforeRemoveCallback
    /// 
    /// The Callback generic param.
    /// </summary> 
    #region CacheItemBeforeRemoveCallback
    [Serializable,
       ClassInterface(ClassInterfaceType.AutoDual),
       ComVisible(true),
       Guid("0249D3A1-BC48-4b92-B3E2-D8F1C5CEB41C")]
    public class CacheItemBeforeRemoveCallback : System.EventArgs
    {
        public readonly string Name;
        public readonly object Value;
        public readonly EnumRemoveCacheItemReason Reason;
        //
        // Cancel from deleting
        //
        public bool Cancel;

        public CacheItemBeforeRemoveCallback(string name, object value,
                                                EnumRemoveCacheItemReason reason)
        {
            Name = name;
            Value = value;
            Reason = reason;
        }
    }
    #endregion

    #region CacheItemRemovedCallback
    [Serializable,
       ClassInterface(ClassInterfaceType.AutoDual),
       ComVisible(true),
       Guid("D1F60CF3-019C-46a5-9921-75493E6AEED0")]
    public class CacheItemRemovedCallback : System.EventArgs
    {
        public readonly string Name;
        public readonly object Value;
        public readonly EnumRemoveCacheItemReason Reason;

        public CacheItemRemovedCallback(string name, object value, EnumRemoveCacheItemReason reason)
        {
            Name = name;
            Value = value;
            Reason = reason;
        }
    };
    #endregion

}
