// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    [ComVisible(false)]
    public interface _IAddToFavoritesDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IBrowseFoldersDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IConfigCommonDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IDocListDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IDocOpenDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IFavoritesDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IImportLinksDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IOrganizeFavoritesDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IPortableDocOpenDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _ISaveEmailDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _ISendOptionsDlgEvents_Event
    {
    }

    [ComImport, Guid("9072A798-A348-30FE-817D-97C06D5EE60A"), CoClass(typeof(AddToFavoritesDlgClass))]
    public interface AddToFavoritesDlg : IAddToFavoritesDlg
    {
    }

    [ComImport, Guid("9938D94F-C28D-3758-BD18-00AAE8DF3C45"), CoClass(typeof(AdvancedOptionsDlgClass))]
    public interface AdvancedOptionsDlg : IDualAdvancedOptionsDlg
    {
    }

    [ComImport, Guid("487C88D9-3092-3BB6-91E3-9D4F2CD5000D"), CoClass(typeof(BrowseFoldersDlgClass))]
    public interface BrowseFoldersDlg : IDualBrowseFoldersDlg2
    {
    }

    [ComImport, Guid("FB357415-7327-313B-A57D-8E8532708731"), CoClass(typeof(ConfigCommonDlgClass))]
    public interface ConfigCommonDlg : IConfigCommonDlg
    {
    }

    [ComImport, Guid("5E659D42-0FD3-3658-8398-77DBF3176D67"), CoClass(typeof(DocListDlgClass))]
    public interface DocListDlg : IDocListDlg2
    {
    }

    [ComImport, Guid("B97A3039-8FBD-348C-BF65-62D8B1444BBC"), CoClass(typeof(DocOpenDlgClass))]
    public interface DocOpenDlg : IDualDocOpenDlg5
    {
    }

    [ComImport, Guid("08664334-AD14-3A17-8684-D871A10FB179"), CoClass(typeof(FavoritesDlgClass))]
    public interface FavoritesDlg : IDualFavoritesDlg
    {
    }

    [ComImport, Guid("78D4ED76-C9E1-3796-AFDF-66FF564F01AA"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDualBrowseFoldersDlg
    {
        void Show(int ParentWnd);
        bool CloseOnOK { get; [param: System.Runtime.InteropServices.InAttribute()] set; }
        object NRTDMS { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] get; [param: System.Runtime.InteropServices.InAttribute()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] set; }
        object Sessions { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] get; [param: System.Runtime.InteropServices.InAttribute()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] set; }
        object DestinationObject { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] get; [param: System.Runtime.InteropServices.InAttribute()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] set; }
        object SelectedSession { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] get; [param: System.Runtime.InteropServices.InAttribute()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] set; }
        object SelectedDatabase { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] get; [param: System.Runtime.InteropServices.InAttribute()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] set; }
        object SelectedFolder { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] get; [param: System.Runtime.InteropServices.InAttribute()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] set; }
        string SelectedPath { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; [param: System.Runtime.InteropServices.InAttribute()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] set; }
        bool ShowSingleDatabase { get; [param: System.Runtime.InteropServices.InAttribute()] set; }
        bool ShowReadWriteFoldersOnly { get; [param: System.Runtime.InteropServices.InAttribute()] set; }
        object SelectedPage { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] get; [param: System.Runtime.InteropServices.InAttribute()] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] set; }
    }

    [ComImport, Guid("A2DD75DB-0F96-3D75-8568-D28432E27263"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDualBrowseFoldersDlg2
    {
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void Show(int ParentWnd);
    }

    [ComImport, Guid("0FD1EF90-1C0A-3F4C-AEF7-16E9A0EC6DD1"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDualDocOpenDlg
    {
        void Show(int hParentWnd);
        int Window();
        bool CloseOnOK { get; [param: In()] set; }
        object NRTDMS { [return: MarshalAs(UnmanagedType.IDispatch)] get; [param: In()] [param: MarshalAs(UnmanagedType.IDispatch)] set; }
        object DocumentList { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In()] [param: MarshalAs(UnmanagedType.Struct)] set; }
        bool SingleSel { get; [param: In()] set; }
        object CommandList { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In()] [param: MarshalAs(UnmanagedType.Struct)] set; }
        int CommandSelected { get; [param: In()] set; }
    }

    [ComImport, Guid("374523E0-AE95-3845-9B78-D2EFEAC01924"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDualDocOpenDlg2
    {
        void Show(int hParentWnd);
        int Window();
        bool CloseOnOK { get; [param: In()] set; }
        object NRTDMS { [return: MarshalAs(UnmanagedType.IDispatch)] get; [param: In()] [param: MarshalAs(UnmanagedType.IDispatch)] set; }
        object DocumentList { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In()] [param: MarshalAs(UnmanagedType.Struct)] set; }
        bool SingleSel { get; [param: In()] set; }
        object CommandList { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In()] [param: MarshalAs(UnmanagedType.Struct)] set; }
        int CommandSelected { get; [param: In()] set; }
        object ShowContainedDocuments { [return: MarshalAs(UnmanagedType.IDispatch)] get; [param: In()] [param: MarshalAs(UnmanagedType.IDispatch)] set; }
        object AdvancedOptions { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In()] [param: MarshalAs(UnmanagedType.Struct)] set; }
        string Caption { [param: In()] [param: MarshalAs(UnmanagedType.BStr)] set; }
    }

    [ComImport, Guid("0B29442F-0C49-3B8E-BA5F-A52920D0DA9A"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDualDocOpenDlg3
    {
        void Show(int hParentWnd);
        int Window();
        bool CloseOnOK { get; [param: In()] set; }
        object NRTDMS { [return: MarshalAs(UnmanagedType.IDispatch)] get; [param: In()] [param: MarshalAs(UnmanagedType.IDispatch)] set; }
        object DocumentList { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In()] [param: MarshalAs(UnmanagedType.Struct)] set; }
        bool SingleSel { get; [param: In()] set; }
        object CommandList { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In()] [param: MarshalAs(UnmanagedType.Struct)] set; }
        int CommandSelected { get; [param: In()] set; }
        object ShowContainedDocuments { [return: MarshalAs(UnmanagedType.IDispatch)] get; [param: In()] [param: MarshalAs(UnmanagedType.IDispatch)] set; }
        object AdvancedOptions { [return: MarshalAs(UnmanagedType.Struct)] get; [param: In()] [param: MarshalAs(UnmanagedType.Struct)] set; }
        string Caption { [param: In()] [param: MarshalAs(UnmanagedType.BStr)] set; }
        string FilterAppType { [param: In()] [param: MarshalAs(UnmanagedType.BStr)] set; }
    }

    [ComImport, Guid("5A44E6B9-B3A4-3CAE-BAF0-19AFEB8FE316"), CoClass(typeof(ImportLinksDlgClass))]
    public interface ImportLinksDlg : IImportLinksDlg
    {
    }

    [ComImport, Guid("C4CDDD3A-EFD5-33D3-A3C4-7F8959E36F23"), CoClass(typeof(OrganizeFavoritesDlgClass))]
    public interface OrganizeFavoritesDlg : IDualOrganizeFavoritesDlg
    {
    }

    [ComImport, Guid("77F4FC13-1DD3-3822-B39F-DA1F005DD1A5"), CoClass(typeof(PortableDocOpenDlgClass))]
    public interface PortableDocOpenDlg : IPortableDualDocOpenDlg2
    {
    }

    [ComImport, Guid("2A3E7017-4604-32C8-9317-BAD4284BBB1F"), CoClass(typeof(SaveEmailDlgClass))]
    public interface SaveEmailDlg : ISaveEmailDlg
    {
    }

    [ComImport, Guid("C8BE3CA0-3E25-36A6-B6FC-0EB14E727A24"), CoClass(typeof(SendOptionsDlgClass))]
    public interface SendOptionsDlg : ISendOptionsDlg
    {
    }

}
