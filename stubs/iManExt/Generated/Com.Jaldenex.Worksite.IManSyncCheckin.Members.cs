// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.IManSyncCheckin
{
    partial class SynchCheckinCmdClass
    {
        public virtual extern string Name { [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string Title { [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(2)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.CommandType Type { [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string MenuText { [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Status { [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpText { [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern string HelpFile { [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(7)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int HelpID { [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(8)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern object Bitmap { [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(9)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Accelerator { [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(10)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern int Options { [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.Commands SubCommands { [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12)] [MethodImpl(MethodImplOptions.InternalCall)] set; }
        public virtual extern global::Com.Jaldenex.Worksite.iManExt.ContextItems Context { [DispId(13)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }
}
