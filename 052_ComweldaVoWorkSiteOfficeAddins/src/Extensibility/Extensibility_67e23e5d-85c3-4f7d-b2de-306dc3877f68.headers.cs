/*
 * Declares local, embeddable copies of the COM add-in connection contract: two mode enums and the
 * interface a host calls on an add-in to connect it, disconnect it and report startup and
 * shutdown. TypeIdentifier makes each type equivalent to the same-named type in the given scope.
 */
namespace Extensibility
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The members are not in numeric order, but each value is explicit. These integers are what
    /// crosses COM, so they must not change.
    /// </summary>
    [Guid("289E9AF1-4973-11D1-AE81-00A0C90F26F4"), TypeIdentifier("ac0714f2-3d04-11d1-ae7d-00a0c90f26f4", "Extensibility.ext_ConnectMode")]
    public enum ext_ConnectMode
    {
        ext_cm_AfterStartup = 0,
        ext_cm_CommandLine = 3,
        ext_cm_External = 2,
        ext_cm_Solution = 4,
        ext_cm_Startup = 1,
        ext_cm_UISetup = 5
    }

    [Guid("289E9AF2-4973-11D1-AE81-00A0C90F26F4"), TypeIdentifier("ac0714f2-3d04-11d1-ae7d-00a0c90f26f4", "Extensibility.ext_DisconnectMode")]
    public enum ext_DisconnectMode
    {
        ext_dm_HostShutdown = 0,
        ext_dm_SolutionClosed = 3,
        ext_dm_UISetupComplete = 2,
        ext_dm_UserClosed = 1
    }

    /// <summary>
    /// No InterfaceType is given, so the default dual layout applies and native callers use vtable
    /// slots in declaration order. Reordering the methods would misroute calls, even though the
    /// DispIds would still be correct.
    /// </summary>
    [ComImport, TypeIdentifier, Guid("B65AD801-ABAF-11D0-BB8B-00A0C90F2744")]
    public interface IDTExtensibility2
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        void OnConnection([In, MarshalAs(UnmanagedType.IDispatch)] object Application, [In] ext_ConnectMode ConnectMode, [In, MarshalAs(UnmanagedType.IDispatch)] object AddInInst, [In] ref Array custom);
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void OnDisconnection([In] ext_DisconnectMode RemoveMode, [In] ref Array custom);
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void OnAddInsUpdate([In] ref Array custom);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        void OnStartupComplete([In] ref Array custom);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        void OnBeginShutdown([In] ref Array custom);
    }
}
