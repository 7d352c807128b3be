// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using Com.Jaldenex.Worksite.iManExt;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt3
{
    [ComVisible(false)]
    public interface _ICommandEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IDialogEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _INewOpenCommandEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IProtectedOpenCommandEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IServerConnectionDlgEvents_Event
    {
    }

    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IServerConnectionDlgEvents_SinkHelper : _IServerConnectionDlgEvents
    {
        public int m_dwCookie;
        public _IServerConnectionDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _IServerConnectionDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IServerConnectionDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;

        public void OnOK([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface)
        {
            if (m_OnOKDelegate != null)
                m_OnOKDelegate(pMyInterface);
        }

        public void OnCancel([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface)
        {
            if (m_OnCancelDelegate != null)
                m_OnCancelDelegate(pMyInterface);
        }

        public void OnInitDialog([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface)
        {
            if (m_OnInitDialogDelegate != null)
                m_OnInitDialogDelegate(pMyInterface);
        }

        internal _IServerConnectionDlgEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    [ComImport, Guid("70DAEEF2-F757-350A-9B94-54A5BD9E8432"), CoClass(typeof(AppExitSyncCmdClass))]
    public interface AppExitSyncCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("B7F8485E-696B-3319-85A8-ED56FF6A53EC"), CoClass(typeof(CommonLoginCmdClass))]
    public interface CommonLoginCmd : ICommand
    {
    }

    [ComImport, Guid("6078BF65-18E2-34BF-9FBD-B25716645050"), CoClass(typeof(ConnectServersCmdClass))]
    public interface ConnectServersCmd : ICommand
    {
    }

    [ComImport, Guid("78063480-C76E-3CA8-B72E-DEBC496ADF39"), CoClass(typeof(ConnectServersDlgClass))]
    public interface ConnectServersDlg : IConnectServersDlg
    {
    }

    [ComImport, Guid("98312B52-260D-356C-BE74-1C67F2A1765F"), CoClass(typeof(FixShortcutCmdClass))]
    public interface FixShortcutCmd : ICommand
    {
    }

    [ComImport, Guid("CDE0983B-9B45-3B81-B4A1-A56C59A915B5"), CoClass(typeof(FreezeDocumentCmdClass))]
    public interface FreezeDocumentCmd : ICommand
    {
    }

    [ComImport, Guid("B70D43DC-44C6-36EE-82AC-0999792709FC"), CoClass(typeof(NewOpenCmdClass))]
    public interface NewOpenCmd : ICommand
    {
    }

    [ComImport, Guid("42A5044A-C960-34A9-9799-AE2171CDF033"), CoClass(typeof(NonIntegratedCheckInCmdClass))]
    public interface NonIntegratedCheckInCmd : ICommand
    {
    }

    [ComImport, Guid("8F4A5BA0-547F-38DF-A1D9-E0ECAF8867F6"), CoClass(typeof(OffSiteExportCmdClass))]
    public interface OffSiteExportCmd : ICommand
    {
    }

    [ComImport, Guid("4C70C042-3759-3F51-AF0E-687B1768BAD5"), CoClass(typeof(OffSiteSyncCmd2Class))]
    public interface OffSiteSyncCmd2 : ICommand
    {
    }

    [ComImport, Guid("FBE5B21F-1230-3D2D-A711-299C9C3116C8"), CoClass(typeof(OffSiteSynchDlgClass))]
    public interface OffSiteSynchDlg : IOffSiteSynchDlg
    {
    }

    [ComImport, Guid("494C0DE8-6811-362A-95AF-001963235D31"), CoClass(typeof(OffsiteSyncOptionsCmdClass))]
    public interface OffsiteSyncOptionsCmd : ICommand
    {
    }

    [ComImport, Guid("8FB57477-D70A-3CDD-93D2-F23E0244D95F"), CoClass(typeof(OffsiteSyncOptionsDlgClass))]
    public interface OffsiteSyncOptionsDlg : IOffsiteSyncOptionsDlg
    {
    }

    [ComImport, Guid("A339B455-9786-36D1-9DE7-5263AEE7D216"), CoClass(typeof(ProtectedOpenCmdClass))]
    public interface ProtectedOpenCmd : ICommand
    {
    }

    [ComImport, Guid("0232B9EC-DB90-3ABF-BDA2-2122D264E335"), CoClass(typeof(ResolveLinkCmdClass))]
    public interface ResolveLinkCmd : ICommand
    {
    }

    [ComImport, Guid("F4C0AD4C-C815-3590-B3BA-C3F20501B442"), CoClass(typeof(SendLatestVerCmdClass))]
    public interface SendLatestVerCmd : ICommand
    {
    }

    [ComImport, Guid("4241F0F6-B6A8-3AF5-8E22-D0034592D87F"), CoClass(typeof(SendRecipientVerCmdClass))]
    public interface SendRecipientVerCmd : ICommand
    {
    }

    [ComImport, Guid("C57047EE-FEA5-31BC-9DBB-0D095BD93ABA"), CoClass(typeof(SendThisVerCmdClass))]
    public interface SendThisVerCmd : ICommand
    {
    }

    [ComImport, Guid("CF646B2C-2361-3773-93E8-46497E9B66B9"), CoClass(typeof(ServerConnectionCmdClass))]
    public interface ServerConnectionCmd : ICommand
    {
    }

    [ComImport, Guid("0560D984-C734-32AF-9EDE-9AEFE88321F7"), CoClass(typeof(ServerConnectionDlgClass))]
    public interface ServerConnectionDlg : IServerConnectionDlg
    {
    }

    [ComImport, Guid("4F11D2C3-D844-3C08-A145-0ABD1D8DE5AA"), CoClass(typeof(UnFreezeDocumentCmdClass))]
    public interface UnFreezeDocumentCmd : ICommand
    {
    }

}
