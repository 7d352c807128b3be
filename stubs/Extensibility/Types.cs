// Stands in for the add-in extensibility type library (assembly Extensibility): the interface an Office host calls
// on an add-in's Connect class, and its connect/disconnect modes.
using System;
using System.Runtime.InteropServices;

[assembly: Guid("ac0714f2-3d04-11d1-ae7d-00a0c90f26f4")]
[assembly: ImportedFromTypeLib("AddInDesignerObjects")]

namespace Extensibility
{
    [Guid("289E9AF1-4973-11D1-AE81-00A0C90F26F4")]
    public enum ext_ConnectMode { ext_cm_AfterStartup = 0, ext_cm_Startup = 1, ext_cm_External = 2, ext_cm_CommandLine = 3, ext_cm_Solution = 4, ext_cm_UISetup = 5 }

    [Guid("289E9AF2-4973-11D1-AE81-00A0C90F26F4")]
    public enum ext_DisconnectMode { ext_dm_HostShutdown = 0, ext_dm_UserClosed = 1, ext_dm_UISetupComplete = 2, ext_dm_SolutionClosed = 3 }

    [ComImport, Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
    public interface IDTExtensibility2
    {
        void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom);
        void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom);
        void OnAddInsUpdate(ref Array custom);
        void OnStartupComplete(ref Array custom);
        void OnBeginShutdown(ref Array custom);
    }
}
