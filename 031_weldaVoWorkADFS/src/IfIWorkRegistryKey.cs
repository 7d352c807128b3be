using System;
using Microsoft.Win32;
using System.Security.AccessControl;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Wraps Microsoft.Win32.RegistryKey behind an interface. It is IDisposable because the wrapped
    /// key holds an open registry handle; on RegistryKey, Close and Dispose both release it. Keys
    /// returned by OpenSubKey and CreateSubKey are IfIWorkRegistryKey too and need their own
    /// disposal. Key is settable, so the key a wrapper works on can change after it was obtained.
    /// On RegistryKey, OpenSubKey without writable opens the key read-only, so SetValue and the
    /// Delete methods need a key opened with writable true or returned by CreateSubKey. The
    /// overloads with throwOnMissingSubKey or throwOnMissingValue let the caller choose between an
    /// exception and no action when the target is absent; the short Delete overloads throw in that
    /// case.
    /// </summary>
    public interface IfIWorkRegistryKey : IDisposable
    {
        /// <summary>
        /// .NET Framework RegistryKey Object
        /// </summary>
        RegistryKey Key { get; set; }

        /// <summary>
        /// .NET Framework RegistryKey API OpenSubKey
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        IfIWorkRegistryKey OpenSubKey(string name);

        /// <summary>
        /// .NET Framework RegistryKey API OpenSubKey
        /// </summary>
        /// <param name="name"></param>
        /// <param name="writable"></param>
        /// <returns></returns>
        IfIWorkRegistryKey OpenSubKey(string name, bool writable);

        /// <summary>
        /// .NET Framework RegistryKey API OpenSubKey
        /// </summary>
        /// <param name="name"></param>
        /// <param name="permissionCheck"></param>
        /// <param name="rights"></param>
        /// <returns></returns>
        IfIWorkRegistryKey OpenSubKey(string name, RegistryKeyPermissionCheck permissionCheck, RegistryRights rights);

        /// <summary>
        /// .NET Framework RegistryKey API GetValueNames
        /// </summary>
        /// <returns></returns>
        string[] GetValueNames();

        /// <summary>
        /// .NET Framework RegistryKey API GetValue
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        object GetValue(string name);

        /// <summary>
        /// .NET Framework RegistryKey API GetValue
        /// </summary>
        /// <param name="name"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        object GetValue(string name, object defaultValue);

        /// <summary>
        /// .NET Framework RegistryKey API CreateSubKey
        /// </summary>
        /// <param name="subkey"></param>
        /// <returns></returns>
        IfIWorkRegistryKey CreateSubKey(string subkey);

        /// <summary>
        /// .NET Framework RegistryKey API CreateSubKey
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="permissionCheck"></param>
        /// <returns></returns>
        IfIWorkRegistryKey CreateSubKey(string subkey, RegistryKeyPermissionCheck permissionCheck);

        /// <summary>
        /// .NET Framework RegistryKey API SetValue
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        void SetValue(string name, object value);

        /// <summary>
        /// .NET Framework RegistryKey API SetValue
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="valueKind"></param>
        void SetValue(string name, object value, RegistryValueKind valueKind);

        /// <summary>
        /// .NET Framework RegistryKey API DeleteSubKey
        /// </summary>
        /// <param name="subkey"></param>
        void DeleteSubKey(string subkey);

        /// <summary>
        /// .NET Framework RegistryKey API DeleteSubKey
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="throwOnMissingSubKey"></param>
        void DeleteSubKey(string subkey, bool throwOnMissingSubKey);

        /// <summary>
        /// .NET Framework RegistryKey API DeleteSubKeyTree
        /// </summary>
        /// <param name="subkey"></param>
        void DeleteSubKeyTree(string subkey);

        /// <summary>
        /// .NET Framework RegistryKey API DeleteSubKeyTree
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="throwOnMissingSubKey"></param>
        void DeleteSubKeyTree(string subkey, bool throwOnMissingSubKey);

        /// <summary>
        /// .NET Framework RegistryKey API DeleteValue
        /// </summary>
        /// <param name="name"></param>
        void DeleteValue(string name);

        /// <summary>
        /// .NET Framework RegistryKey API DeleteValue
        /// </summary>
        /// <param name="name"></param>
        /// <param name="throwOnMissingValue"></param>
        void DeleteValue(string name, bool throwOnMissingValue);

        /// <summary>
        /// .NET Framework RegistryKey API GetSubKeyNames
        /// </summary>
        /// <returns></returns>
        string[] GetSubKeyNames();

        /// <summary>
        /// .NET Framework RegistryKey API Close
        /// </summary>
        void Close();
    }
}
