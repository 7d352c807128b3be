/*
 * Declares a COM-visible collection of named context objects. Every lookup and removal comes in a
 * plain form and in a form that also takes a key, which matches the key on protected items. Items
 * are placed with Add or AddProtectedObject, merged with Append or Replace, and removed by name,
 * object or index, or in bulk through Clear with an owner key. Listeners get
 * ContextItemBeforeRemove and ContextItemRemoved around removals.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("78352D49-E5E0-408D-AF7A-3D3DED9B0B1B")]
    public interface IWContextItems : IEnumerable
    {
        IWContextItem ItemByIndex(Int32 index);
        IWContextItem ItemByIndex(string key, Int32 index);
        IWContextItem ItemByName(string name);
        IWContextItem ItemByName(string key, string name);
        object ObjectByName(string name);
        object ObjectByName(string key, string name);
        object ObjectByIndex(Int32 index);
        void Add(string name, object contextItemObject);
        /// <summary>
        /// Unlike Add, this stores a key and an IWEnumCacheOption with the item, and the keyed
        /// Remove overloads take that same key.
        /// </summary>
        void AddProtectedObject(string key, string name, object contextItemObject, IWEnumCacheOption enumCacheOption);
        void Append(IWContextItems collection);
        void Replace(IWContextItems collection);
        bool RemoveByName(string name);
        bool RemoveProtectedObjectByName(string key, string name);
        bool RemoveByObject(object element);
        bool RemoveProtectedObjectByObject(string key, object element);
        bool RemoveByIndex(Int32 index);
        bool RemoveProtectedObjectByIndex(string key, Int32 index);
        bool IsIWContextOwner(string type);
        /// <summary>
        /// Clear takes an owner key instead of clearing everything, which ties it to
        /// IWEnumCacheOption.RemoveContextItemByOwner.
        /// </summary>
        void Clear(string ownerKey);

        /// <summary>
        /// ProtectionKey is write-only, so callers cannot read back which key the collection holds.
        /// </summary>
        string ProtectionKey { set; }
        Int32 Count { get; }

        /// <summary>
        /// Removal raises two events, one before and one after, each with its own callback handler
        /// type.
        /// </summary>
        event ContextItemBeforeRemoveCallbackHandler ContextItemBeforeRemove;
        event ContextItemRemovedCallbackHandler ContextItemRemoved;
    }
}
