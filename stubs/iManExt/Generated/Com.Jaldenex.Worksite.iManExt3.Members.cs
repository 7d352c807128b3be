// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt3
{
    partial class AppExitSyncCmdClass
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

    partial class _IServerConnectionDlgEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class _IProtectedOpenCommandEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class SendThisVerCmdClass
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

    partial class UnFreezeDocumentCmdClass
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

    partial class CommonLoginCmdClass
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

    partial class ConnectServersCmdClass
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

    partial class FixShortcutCmdClass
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

    partial class FreezeDocumentCmdClass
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

    partial class NewOpenCmdClass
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

    partial class NonIntegratedCheckInCmdClass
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

    partial class OffSiteExportCmdClass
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

    partial class OffSiteSyncCmd2Class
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

    partial class OffsiteSyncOptionsCmdClass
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

    partial class ProtectedOpenCmdClass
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

    partial class ResolveLinkCmdClass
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

    partial class SendLatestVerCmdClass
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

    partial class ServerConnectionCmdClass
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

    partial class SendRecipientVerCmdClass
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

    partial class _ICommandEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }

    partial class _INewOpenCommandEvents_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }
}
