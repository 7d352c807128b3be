// Stand-in declarations of the Office add-in extensibility type library (WorkSiteAddinInterfacesEx) that the interop part 030 lacks: generated from 030's own classes.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfacesEx
{
    [ComImport, Guid("B19A0528-7F78-3E5F-A2F3-7D768CEDD7E7"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface __brameZaensibility2
    {
        void OnCreateNewProfile(object A_1);
        void OnCreateNewVersion(object A_1);
        void OnEditProfile(object A_1);
        void OnFileOpen(object A_1);
        void BeforePrintDialog();
        void OnSwitchConnectMode();
        void DocumentBeforePrint(object A_1, ref bool A_2, ref bool A_3);
        void DocumentBeforeClose(object A_1, ref bool A_2);
        void DocumentBeforeOpen(string A_1, ref bool A_2);
        void DocumentBeforeSaveAsOptions(object A_1, ref bool A_2);
        void DocumentBeforeClose2(object A_1, ref bool A_2, ref bool A_3);
        void OnUndoCheckout(object A_1);
        void OnIManFileSave(object A_1);
        void DocumentCloseSources(object A_1);
        void BeforeLocalSaveAs(object A_1);
        void AfterLocalSaveAs(object A_1);
        void MergeDocuments(object A_1, string A_2, int A_3, ref bool A_4);
        void NewDocumentPreCommit(object A_1, object A_2);
        void NewDocumentPostCommit(object A_1, object A_2);
        void NewVersionPreCommit(object A_1, object A_2);
        void NewVersionPostCommit(object A_1, object A_2);
    }

    [ComVisible(false)]
    public delegate void __brameZaensibility2_AfterLocalSaveAsEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_BeforeLocalSaveAsEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_DocumentBeforeCloseEventHandler([MarshalAs(UnmanagedType.IDispatch)] object A_1, ref bool A_2);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_DocumentBeforeOpenEventHandler([MarshalAs(UnmanagedType.BStr)] string A_1, ref bool A_2);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_DocumentBeforeSaveAsOptionsEventHandler([MarshalAs(UnmanagedType.IDispatch)] object A_1, ref bool A_2);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_DocumentCloseSourcesEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public interface __brameZaensibility2_Event
    {
    }

    [ComVisible(false)]
    public delegate void __brameZaensibility2_MergeDocumentsEventHandler([MarshalAs(UnmanagedType.IDispatch)] object A_1, [MarshalAs(UnmanagedType.BStr)] string A_2, int A_3, ref bool A_4);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_NewDocumentPostCommitEventHandler([MarshalAs(UnmanagedType.IDispatch)] object A_1, [MarshalAs(UnmanagedType.IDispatch)] object A_2);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_NewDocumentPreCommitEventHandler([MarshalAs(UnmanagedType.IDispatch)] object A_1, [MarshalAs(UnmanagedType.IDispatch)] object A_2);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_NewVersionPostCommitEventHandler([MarshalAs(UnmanagedType.IDispatch)] object A_1, [MarshalAs(UnmanagedType.IDispatch)] object A_2);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_NewVersionPreCommitEventHandler([MarshalAs(UnmanagedType.IDispatch)] object A_1, [MarshalAs(UnmanagedType.IDispatch)] object A_2);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_OnCreateNewProfileEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_OnCreateNewVersionEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_OnEditProfileEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_OnFileOpenEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_OnIManFileSaveEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComVisible(false)]
    public delegate void __brameZaensibility2_OnUndoCheckoutEventHandler([MarshalAs(UnmanagedType.IDispatch)] object pMyInterface);

    [ComImport, Guid("0BE057D2-C1EC-3E6E-8A7F-CF5DAD386900"), CoClass(typeof(brameZaensibilityClass))]
    public interface brameZaensibility : _brameZaensibility
    {
    }

}
