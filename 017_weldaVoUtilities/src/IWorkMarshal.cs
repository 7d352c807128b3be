/*
 * Routes interop calls to Marshal through reassignable static delegates. They cover getting a
 * running COM object by ProgID, releasing and testing COM objects, sizing types and objects,
 * allocating and freeing unmanaged global memory, and reading a structure from a pointer. The
 * caller owns memory from AllocHGlobal and releases it with FreeHGlobal.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    [ExcludeFromCodeCoverage]
    public class IWorkMarshal
    {
        public static Func<string, object>
            GetActiveObject = progID => Marshal.GetActiveObject(progID);

        /// <summary>
        /// Returns the COM object's remaining reference count after the release.
        /// </summary>
        public static Func<object, int>
            ReleaseComObject = o => Marshal.ReleaseComObject(o);

        public static Func<Type, int>
            SizeOfType = t => Marshal.SizeOf(t);

        public static Func<object, int>
            SizeOfObject = o => Marshal.SizeOf(o);

        public static Func<int, IntPtr>
            AllocHGlobal = cb => Marshal.AllocHGlobal(cb);

        public static Action<IntPtr>
            FreeHGlobal = hglobal => Marshal.FreeHGlobal(hglobal);

        public static Func<IntPtr, Type, object>
            PtrToStructure = (ptr, structureType) => Marshal.PtrToStructure(ptr, structureType);

        public static Func<int> GetLastWin32Error = () => Marshal.GetLastWin32Error();
        public static Func<object, bool> IsComObject = o => Marshal.IsComObject(o);
    }
}
