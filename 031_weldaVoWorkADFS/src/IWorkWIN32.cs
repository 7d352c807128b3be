using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace weldaVo.Work.ADFS
{
    internal static class NativeMethods
    {
        public enum CredentialType : uint
        {
            Generic = 1,
            DomainPassword = 2
        }

        public enum CredentialPersist : uint
        {
            Session = 1,
            LocalMachine = 2,
            Enterprise = 3
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct CREDENTIAL
        {
            public uint Flags;
            public uint Type;
            public string TargetName;
            public string Comment;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;
            public int CredentialBlobSize;
            public IntPtr CredentialBlob;
            public uint Persist;
            public uint AttributeCount;
            public IntPtr Attributes;
            public string TargetAlias;
            public string UserName;
        }

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref uint lpdwProcessId);

        [DllImport("advapi32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CredRead(string target, CredentialType type, int reservedFlag, out IntPtr credentialPtr);

        [DllImport("advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CredWrite([In] ref CREDENTIAL userCredential, [In] uint flags);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern void CredFree([In] IntPtr cred);
    }

    /// <summary>
    /// Win32 calls of the sign-in library. Where Windows' credential manager is missing (Mono on
    /// other systems) the Cred* calls keep the credentials in this process instead.
    /// </summary>
    internal static class IWorkWIN32
    {
        private static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        public static IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow)
        {
            return NativeMethods.FindWindowEx(hwndParent, hwndChildAfter, lpszClass, lpszWindow);
        }

        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            return NativeMethods.SetForegroundWindow(hWnd);
        }

        public static uint GetWindowThreadProcessId(IntPtr hWnd, ref uint processId)
        {
            return NativeMethods.GetWindowThreadProcessId(hWnd, ref processId);
        }

        public static bool CredRead(string target, NativeMethods.CredentialType type, int reservedFlag, out IntPtr credentialPtr)
        {
            return IsWindows ? NativeMethods.CredRead(target, type, reservedFlag, out credentialPtr)
                : ProcessCredentialStore.Read(target, type, out credentialPtr);
        }

        public static bool CredWrite(ref NativeMethods.CREDENTIAL credential, uint flags)
        {
            return IsWindows ? NativeMethods.CredWrite(ref credential, flags) : ProcessCredentialStore.Write(credential);
        }

        public static void CredFree(IntPtr credentialPtr)
        {
            if (IsWindows)
            {
                NativeMethods.CredFree(credentialPtr);
            }
            else
            {
                ProcessCredentialStore.Free(credentialPtr);
            }
        }

        /// <summary>
        /// Stands in for Windows' credential manager: generic credentials by target name, handed
        /// out as CREDENTIAL blocks the caller frees with CredFree.
        /// </summary>
        private static class ProcessCredentialStore
        {
            private static readonly Dictionary<string, KeyValuePair<string, byte[]>> _store = new Dictionary<string, KeyValuePair<string, byte[]>>(StringComparer.OrdinalIgnoreCase);
            private static readonly Dictionary<IntPtr, IntPtr> _blobs = new Dictionary<IntPtr, IntPtr>();

            public static bool Write(NativeMethods.CREDENTIAL credential)
            {
                byte[] blob = new byte[Math.Max(credential.CredentialBlobSize, 0)];
                if (blob.Length > 0)
                {
                    Marshal.Copy(credential.CredentialBlob, blob, 0, blob.Length);
                }

                lock (_store)
                {
                    _store[credential.TargetName + "|" + credential.Type] = new KeyValuePair<string, byte[]>(credential.UserName, blob);
                }
                return true;
            }

            public static bool Read(string target, NativeMethods.CredentialType type, out IntPtr credentialPtr)
            {
                credentialPtr = IntPtr.Zero;

                KeyValuePair<string, byte[]> entry;
                lock (_store)
                {
                    if (!_store.TryGetValue(target + "|" + (uint)type, out entry))
                    {
                        return false;
                    }
                }

                IntPtr blob = Marshal.AllocHGlobal(Math.Max(entry.Value.Length, 1));
                Marshal.Copy(entry.Value, 0, blob, entry.Value.Length);

                var credential = new NativeMethods.CREDENTIAL
                {
                    Type = (uint)type,
                    TargetName = target,
                    UserName = entry.Key,
                    CredentialBlob = blob,
                    CredentialBlobSize = entry.Value.Length,
                    Persist = (uint)NativeMethods.CredentialPersist.LocalMachine
                };

                credentialPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeMethods.CREDENTIAL)));
                Marshal.StructureToPtr(credential, credentialPtr, false);
                lock (_store)
                {
                    _blobs[credentialPtr] = blob;
                }
                return true;
            }

            public static void Free(IntPtr credentialPtr)
            {
                IntPtr blob;
                lock (_store)
                {
                    if (!_blobs.TryGetValue(credentialPtr, out blob))
                    {
                        return;
                    }
                    _blobs.Remove(credentialPtr);
                }

                Marshal.DestroyStructure(credentialPtr, typeof(NativeMethods.CREDENTIAL));
                Marshal.FreeHGlobal(credentialPtr);
                Marshal.FreeHGlobal(blob);
            }
        }
    }
}
