using System;
using System.CodeDom.Compiler;
using Microsoft.Win32;
using System.Security.AccessControl;

namespace weldaVo.Utilities
{
    /// <summary>
    /// This wraps a RegistryKey for tests. Dispose should close the underlying key.
    /// </summary>
    public interface IfIWorkRegistryKey : IDisposable
    {
        /// <summary>
        /// the RegistryKey
        /// </summary>
        RegistryKey Key { get; set; }

        /// <summary>
        /// Retrieves a subkey.
        /// </summary>
        /// <param name="name">name-Name or path of subkey to open.</param>
        /// <returns>The subkey requested, or null if the operation failed.</returns>
        IfIWorkRegistryKey OpenSubKey(String name);

        /// <summary>
        /// Retrieves a child node and optionally requests the ability to write to the node.
        /// </summary>
        /// <param name="name">Name or path of subkey to open.</param>
        /// <param name="writable">Set to true if you need write access to the key.</param>
        /// <returns>The child requested, or a null reference if the operation failed.</returns>
        IfIWorkRegistryKey OpenSubKey(String name, Boolean writable);

        /// <summary>
        /// Retrieves a child node, optionally requests write access, and opens it with specified registry rights
        /// using the specified permission check parameter.
        /// </summary>
        /// <param name="name">Name or path of subkey to open.</param>
        /// <param name="permissionCheck">Set to true if you need write access to the key.</param>
        /// <param name="rights">Set to string if you need write access to the key.</param>
        /// <returns>subkey, or null if the operation failed.</returns>
        IfIWorkRegistryKey OpenSubKey(String name,
                                      RegistryKeyPermissionCheck permissionCheck,
                                      RegistryRights rights);

        /// <summary>
        /// Retrieves an array of strings that contains all the value names associated with this key.
        /// </summary>
        /// <returns>return a string array that contains the names of the values in the current key.</returns>
        /// <exception cref="System.Security.SecurityException">User does not have the permissions required to read from the registry key.</exception>
        /// <exception cref=" System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.IO.IOException">The containing registry key has been marked for deletion.</exception>
        String[] GetValueNames();

        /// <summary>
        /// Retrieves the specified value.Value names are not case-sensitive.
        /// </summary>
        /// <param name="name">Name of value to retrieve.</param>
        /// <returns>if name is not found, return null, otherwise,the value associated with name, or null if name is not found.</returns>
        /// <exception cref="System.Security.SecurityException">User does not have the permissions required to read from the registry key.</exception>
        /// <exception cref="System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.IO.IOException">The containing registry key has been marked for deletion.</exception>
        Object GetValue(String name);

        /// <summary>
        /// Retrieves the specified value, returning the default value if name is not found.
        /// Value names are case-sensitive.
        /// parameter name:Name of value to retrieve.
        /// parameter defaultValue:Value to return if name does not exist.
        /// </summary>
        Object GetValue(String name, Object defaultValue);


        /// <summary>
        /// Creates a new subkey
        /// </summary>
        /// <param name="subkey">Name of the subkey.</param>
        /// <returns>return a newly created subkey or null if the operation failed.</returns>
        /// <exception cref="System.Security.SecurityException">User does not have the permissions required to create or open the registry key.</exception>
        /// <exception cref="System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.IO.IOException">The containing registry key has been marked for deletion. -or-An I/O error. occurred.</exception>
        /// <exception cref="System.ArgumentException">permissionCheck contains an invalid value, or subkey does not specify a valid key.-or-subkey does not specify a valid key</exception>
        IfIWorkRegistryKey CreateSubKey(String subkey);

        /// <summary>
        /// Creates a new subkey, with write access. While opening, uses the specified RegistryKeyPermissionCheck.
        /// </summary>
        /// <param name="subkey">Name of the subkey.</param>
        /// <param name="permissionCheck">One of the enumeration value that specifies whether the key is opened for read or read/write access.</param>
        /// <returns>return a newly created subkey or null if the operation failed.</returns>
        /// <exception cref="System.Security.SecurityException">User does not have the permissions required to create or open the registry key.</exception>
        /// <exception cref="System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.IO.IOException">The containing registry key has been marked for deletion. -or-An I/O error. occurred.</exception>
        /// <exception cref="System.ArgumentException">permissionCheck contains an invalid value, or subkey does not specify a valid key.-or-subkey does not specify a valid key</exception>
        IfIWorkRegistryKey CreateSubKey(String subkey, RegistryKeyPermissionCheck permissionCheck);

        /// <summary>
        /// Sets the specified value.
        /// </summary>
        /// <param name="name">Name of the value to set.</param>
        /// <param name="value">Value to store.</param>
        /// <exception cref="System.ArgumentException">The length of the name or value data is greater than the maximum allowed length</exception>
        /// <exception cref="System.Security.SecurityException">User does not have the permissions required to read from the registry key.</exception>
        /// <exception cref="System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.IO.IOException">The containing registry key has been marked for deletion.</exception>
        void SetValue(String name, Object value);

        /// <summary>
        /// Sets a name/value pair on the registry key, using the specified registry data type.
        /// </summary>
        /// <param name="name">Name of the value to store.</param>
        /// <param name="value">Value to store.</param>
        /// <param name="valueKind">Registry data type to use when storing the data.</param>
        /// <exception cref="System.ArgumentException">The length of the name or value data is greater than the maximum allowed length -or- valueKind is not a valid RegistryValueKind value.</exception>
        /// <exception cref="System.InvalidCastException">value is not compatible with valueKind.</exception>
        /// <exception cref="System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.Security.SecurityException">The user does not have the permissions required to read from the registry key.</exception>
        /// <exception cref="System.IO.IOException">The containing registry key has been marked for deletion.</exception>
        void SetValue(String name, Object value, RegistryValueKind valueKind);

        /// <summary>
        /// Deletes the specified subkey.
        /// </summary>
        /// <param name="subkey">Subkey to delete.</param>
        /// <exception cref="System.InvalidOperationException">subkey has child subkeys.</exception>
        /// <exception cref="System.ArgumentException">parameter name:subkey does not specify a valid key.</exception>
        /// <exception cref="System.Security.SecurityException">The user does not have the permissions required to delete the key.</exception>
        /// <exception cref="System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.IO.IOException">The containing registry key has been marked for deletion.</exception>
        void DeleteSubKey(String subkey);

        /// <summary>
        /// Deletes the specified subkey, and specifies whether an exception is raised if the subkey is not found.
        /// </summary>
        /// <param name="subkey">Subkey to delete.</param>
        /// <param name="throwOnMissingSubKey">Indicates whether an exception should be raised if the specified subkey cannot be found.</param>
        /// <exception cref="System.ArgumentException">Parameter name:subkey does not specify a valid key.</exception>
        /// <exception cref="System.InvalidOperationException">subKey has child subkeys.</exception>
        /// <exception cref="System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.Security.SecurityException">User does not have the permissions required to delete the key.</exception>
        /// <exception cref="System.IO.IOException">The containing registry key has been marked for deletion.</exception>
        void DeleteSubKey(String subkey, Boolean throwOnMissingSubKey);

        /// <summary>
        /// Deletes a subkey and any child subkeys recursively.
        /// </summary>
        /// <param name="subkey">Subkey to delete.</param>
        /// <exception cref="System.ArgumentException">Parameter name:subkey does not specify a valid key.</exception>
        /// <exception cref="System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed)</exception>
        /// <exception cref="System.Security.SecurityException">User does not have the permissions required to delete the key.</exception>
        /// <exception cref="System.IO.IOException">The containing registry key has been marked for deletion.</exception>
        void DeleteSubKeyTree(String subkey);

        /// <summary>
        /// Recursively deletes a subkey and any child subkeys, and specifies whether an exception is raised if the subkey is not found.
        /// </summary>
        /// <param name="subkey">Subkey to delete.</param>
        /// <param name="throwOnMissingSubKey">Indicates whether an exception should be raised if the specified subkey cannot be found.</param>
        /// <exception cref="System.ArgumentException">Parameter subkey does not specify a valid key.</exception>
        /// <exception cref="System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.Security.SecurityException">User does not have the permissions required to delete the key.</exception>
        /// <exception cref="System.IO.IOException">The containing registry key has been marked for deletion.</exception>
        void DeleteSubKeyTree(String subkey, Boolean throwOnMissingSubKey);

        /// <summary>
        /// Deletes the specified value from this key.
        /// </summary>
        /// <param name="name">Name of the value to delete.</param>
        /// <exception cref="System.ArgumentException">name is not a valid reference to a value.</exception>
        /// <exception cref="System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.Security.SecurityException">User does not have the permissions required to access the registry key.</exception>
        /// <exception cref="System.IO.IOException">The containing registry key has been marked for deletion.</exception>
        void DeleteValue(String name);

        /// <summary>
        /// Deletes the specified value from this key, and optionally throws an exception if the specified value does not exist.
        /// </summary>
        /// <param name="name">Name of the value to delete.</param>
        /// <param name="throwOnMissingValue">true if an exception should be raised if value name does not exist; otherwise, false.</param>
        /// <exception cref="System.ArgumentException">name is not a valid reference to a value.</exception>
        /// <exception cref="System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.Security.SecurityException">User does not have the permissions required to access the registry key.</exception>
        /// <exception cref="System.IO.IOException">The containing registry key has been marked for deletion.</exception>
        void DeleteValue(String name, Boolean throwOnMissingValue);

        /// <summary>
        /// Retrieves an array of strings that contains all the subkey names.
        /// </summary>
        /// <returns>return a array of strings that contains the names of the subkeys for the current key.</returns>
        /// <exception cref="System.Security.SecurityException">User does not have the permissions required to read the registry key.</exception>
        /// <exception cref="System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed).</exception>
        /// <exception cref="System.IO.IOException">The containing registry key has been marked for deletion.</exception>
        String[] GetSubKeyNames();

        /// <summary>
        /// Closes this key and flushes it to disk if the contents have been modified.
        /// </summary>
        /// <exception cref="System.ObjectDisposedException">The containing registry key is closed (closed keys cannot be accessed).</exception>
        void Close();
    }
}
