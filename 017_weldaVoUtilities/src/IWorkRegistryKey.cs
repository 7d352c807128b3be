/*
 * Wraps a Microsoft.Win32 RegistryKey and forwards value reads and writes, and subkey creation,
 * opening, listing and deletion, to it. Methods that yield another key wrap it through the
 * replaceable CreateInstance delegate, and return null when the underlying call returns null. A
 * missing subkey therefore reads as null rather than as a wrapper. Dispose disposes the wrapped
 * key, so each wrapper owns its key, and the caller disposes or closes every subkey wrapper it
 * opens or creates.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Security.AccessControl;
    using Microsoft.Win32;

    [ExcludeFromCodeCoverage]
    public class IWorkRegistryKey : IfIWorkRegistryKey, IDisposable
    {
        public IWorkRegistryKey(RegistryKey key)
        {
            Key = key;
        }

        #region IfIWorkRegistryKey Members

        public void Dispose()
        {
            // dispose resources held by this instance
            Dispose(true);
            // Prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only Dispose calls this, and it always passes true; the class declares no finalizer.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (disposing)
            {
                Key.Dispose();
            }
        }


        public RegistryKey Key { get; set; }

        /// <summary>
        /// Opens the subkey read-only. Use the overload with writable set to true before calling
        /// SetValue, CreateSubKey or a delete on the result, since writes to a read-only key throw.
        /// </summary>
        public IfIWorkRegistryKey OpenSubKey(string name)
        {
            return OpenSubKey(name, false);
        }

        public IfIWorkRegistryKey OpenSubKey(string name, bool writable)
        {
            var regKey = Key.OpenSubKey(name, writable);
            return regKey == null ? null : CreateInstance(regKey);
        }

        public IfIWorkRegistryKey OpenSubKey(string name, RegistryKeyPermissionCheck permissionCheck,
            RegistryRights rights)
        {
            var regKey = Key.OpenSubKey(name, permissionCheck, rights);
            return regKey == null ? null : CreateInstance(regKey);
        }

        public string[] GetValueNames()
        {
            return Key.GetValueNames();
        }

        public object GetValue(string name)
        {
            return Key.GetValue(name);
        }

        /// <summary>
        /// Returns defaultValue when name is absent, where the one-argument overload returns null.
        /// </summary>
        public object GetValue(string name, object defaultValue)
        {
            return Key.GetValue(name, defaultValue);
        }

        /// <summary>
        /// Opens the subkey if it already exists, or creates it along with any missing levels; the
        /// resulting key is writable.
        /// </summary>
        public IfIWorkRegistryKey CreateSubKey(string subkey)
        {
            var regKey = Key.CreateSubKey(subkey);
            return regKey == null ? null : CreateInstance(regKey);
        }

        public IfIWorkRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck)
        {
            var regKey = Key.CreateSubKey(subkey, permissionCheck);
            return regKey == null ? null : CreateInstance(regKey);
        }

        public void SetValue(string name, object value)
        {
            Key.SetValue(name, value);
        }

        public void SetValue(string name, object value, RegistryValueKind valueKind)
        {
            Key.SetValue(name, value, valueKind);
        }

        /// <summary>
        /// This overload and the other one-argument delete overloads below pass true, so a missing
        /// subkey or value throws instead of being ignored.
        /// </summary>
        public void DeleteSubKey(string subkey)
        {
            DeleteSubKey(subkey, true);
        }

        public void DeleteSubKey(string subkey, bool throwOnMissingSubKey)
        {
            Key.DeleteSubKey(subkey, throwOnMissingSubKey);
        }

        public void DeleteSubKeyTree(string subkey)
        {
            DeleteSubKeyTree(subkey, true);
        }

        /// <summary>
        /// Removes the subkey together with all its descendants, whereas DeleteSubKey fails when
        /// the subkey still has children.
        /// </summary>
        public void DeleteSubKeyTree(string subkey, bool throwOnMissingSubKey)
        {
            Key.DeleteSubKeyTree(subkey, throwOnMissingSubKey);
        }

        public void DeleteValue(string name)
        {
            DeleteValue(name, true);
        }

        public void DeleteValue(string name, bool throwOnMissingValue)
        {
            Key.DeleteValue(name, throwOnMissingValue);
        }

        public string[] GetSubKeyNames()
        {
            return Key.GetSubKeyNames();
        }

        /// <summary>
        /// Close releases the key just as Dispose does, and later calls on the wrapper then throw
        /// ObjectDisposedException.
        /// </summary>
        public void Close()
        {
            Key.Close();
        }

        public static Func<RegistryKey, IfIWorkRegistryKey> CreateInstance = key => new IWorkRegistryKey(key);

        /// <summary>
        /// Picks the registry view explicitly. For example, RegistryHive.LocalMachine with
        /// RegistryView.Registry64 reads the 64-bit hive even from a 32-bit process.
        /// </summary>
        public static Func<RegistryHive, RegistryView, IfIWorkRegistryKey>
            OpenBaseKey = (hKey, view) => new IWorkRegistryKey(RegistryKey.OpenBaseKey(hKey, view));

        #endregion
    }
}
