// Own type of Lorrono.API.Export, written from its callers (DllImport and delegate string parameters, Extract).
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Lorrono.API.Export
{
    /// <summary>
    /// Passes strings to the engine as zero-terminated UTF-8 in HGlobal memory, and reads them
    /// back the same way. A null string is a null pointer both ways.
    /// </summary>
    public class UTF8StringMarshaler : ICustomMarshaler
    {
        private static UTF8StringMarshaler s_instance;

        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (s_instance == null)
            {
                s_instance = new UTF8StringMarshaler();
            }
            return s_instance;
        }

        public IntPtr MarshalManagedToNative(object managedObj)
        {
            string s = managedObj as string;
            if (s == null)
            {
                return IntPtr.Zero;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            IntPtr p = Marshal.AllocHGlobal(bytes.Length + 1);
            Marshal.Copy(bytes, 0, p, bytes.Length);
            Marshal.WriteByte(p, bytes.Length, 0);
            return p;
        }

        public object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            int len = 0;
            while (Marshal.ReadByte(pNativeData, len) != 0)
            {
                len++;
            }
            byte[] bytes = new byte[len];
            Marshal.Copy(pNativeData, bytes, 0, len);
            return Encoding.UTF8.GetString(bytes);
        }

        public void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pNativeData);
            }
        }

        public void CleanUpManagedData(object managedObj)
        {
        }

        public int GetNativeDataSize()
        {
            return -1;
        }
    }
}
