// Stand-in declarations of the DMS client's command library iManExt3 that the interop part 016
// lacks: PortableDir, the folders of the portable (off-site) working copies.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt3
{
    [ComImport, Guid("0E8906C7-CD00-57C1-9221-3C4A5ACFB074"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IPortableDir
    {
        string PortableDir { [DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        string EchoDir { [DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    [ComImport, Guid("247385F0-C0F1-5781-B97E-C4E53D08E986"), CoClass(typeof(PortableDirClass))]
    public interface PortableDir : IPortableDir
    {
    }

    [ComImport, Guid("E44A5478-3CDE-5F22-A641-0766F5960C6F"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class PortableDirClass : IPortableDir, PortableDir
    {
        public virtual extern string PortableDir { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        public virtual extern string EchoDir { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
