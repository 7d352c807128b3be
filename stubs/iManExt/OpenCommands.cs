// Stand-in declarations of the DMS client's command-host type library (iManExt) that the interop
// part 016 lacks: the open and import commands the integrations create (copy and open, open as a
// new version, import).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt
{
    [ComImport, Guid("C21BBB7A-BA08-5754-95A1-818F39935A07"), CoClass(typeof(CopyAndOpenCmdClass))]
    public interface CopyAndOpenCmd : ICommand
    {
    }

    [ComImport, Guid("01F85111-C4D5-583E-AFB9-46E9C403E4DB"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CopyAndOpenCmdClass : ICommand, CopyAndOpenCmd
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        [DispId(17), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
    }

    [ComImport, Guid("000BD6EF-F6FA-52C6-911E-2BFF5866FCB3"), CoClass(typeof(CopyNewVerOpenCmdClass))]
    public interface CopyNewVerOpenCmd : ICommand
    {
    }

    [ComImport, Guid("BEA24779-9CFF-50B9-986C-8C65170FCD00"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CopyNewVerOpenCmdClass : ICommand, CopyNewVerOpenCmd
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        [DispId(17), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
    }

    [ComImport, Guid("9FA69948-E564-5F09-9CEA-978EB3BF7AAF"), CoClass(typeof(ImportCmdClass))]
    public interface ImportCmd : ICommand
    {
    }

    [ComImport, Guid("4BFCCF26-2563-53E8-9C37-C9106B179B3F"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ImportCmdClass : ICommand, ImportCmd
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In, MarshalAs(UnmanagedType.Interface)] ContextItems Context);
        [DispId(16), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Update();
        [DispId(17), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Execute();
    }
}
