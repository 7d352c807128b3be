// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;
using global::Com.Jaldenex.WorkSite.weldaVo;
using global::System;
using global::System.Runtime.CompilerServices;
using stdole;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iManExt2
{
    [ComVisible(false)]
    public interface _ICommandEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IDbSelectionDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IDialogEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _INewProfileDlgEvents_Event
    {
    }

    [ComImport, Guid("3610B028-CBAD-3534-B01F-E051691EDB58"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _IPickOneDateDlgEvents
    {
    }

    [ComVisible(false)]
    public interface _IPickOneDateDlgEvents_Event
    {
    }

    [ComImport, Guid("71DC949F-D8C0-35C9-B8A9-ED0FDC347DCD"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _IPickTwoDatesDlgEvents
    {
    }

    [ComVisible(false)]
    public interface _IPickTwoDatesDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IPortableDbSelDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IServerSelectionDlgEvents_Event
    {
    }

    [ComImport, Guid("F35EDC35-E1CF-39BD-A4B1-2FA5155F1663"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _ISimpleDocListDlgEvents
    {
    }

    [ComVisible(false)]
    public interface _ISimpleDocListDlgEvents_Event
    {
    }

    [ComImport, Guid("8670FCA6-7EFE-3D38-ABC7-69294D387EBC"), CoClass(typeof(AddShortcutsCmdClass))]
    public interface AddShortcutsCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("3BA7EE91-65B3-31D4-9BFE-FECC39D2966F"), CoClass(typeof(AddToFavoritesCmdClass))]
    public interface AddToFavoritesCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("848CFE7A-C91E-31C5-ABFF-28EC2300EAE4"), CoClass(typeof(AddToSubscriptionFolderCmdClass))]
    public interface AddToSubscriptionFolderCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("5351FD25-071D-3445-A2DE-D4EDEF49F376"), CoClass(typeof(DbSelectionCmdClass))]
    public interface DbSelectionCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("E3A2F062-96F5-3D36-A928-EC7BC2D37EBE"), CoClass(typeof(DbSelectionDlgClass))]
    public interface DbSelectionDlg : IDbSelectionDlg
    {
    }

    [ComImport, Guid("236AB418-6B1C-3D0A-A23C-9E792AC77276"), CoClass(typeof(FavoritesCmdClass))]
    public interface FavoritesCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("56D7CA1B-4A7A-3C1C-BFD8-711032C443C5"), CoClass(typeof(FolderPathCmdClass))]
    public interface FolderPathCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("BB67BE18-82D9-3D61-81CE-3D11E34A83BE"), CoClass(typeof(FolderSearchCmdClass))]
    public interface FolderSearchCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("3A57581F-EF33-35DA-8423-63FDB5825892"), CoClass(typeof(FolderSearchDlgClass))]
    public interface FolderSearchDlg : IFolderSearchDlg
    {
    }

    [ComImport, Guid("E10CA2A8-0362-3619-9DA4-FAB7C4416E40"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommandDialogExtra
    {
    }

    [ComImport, Guid("7B9280A9-5A8E-3FFB-B8C3-A453C981BE4B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IIManFileSaveDlg2
    {
    }

    [ComImport, Guid("8E87C678-2009-322E-B4ED-98D46EC488E8"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IIManFileSaveDlg3
    {
    }

    [ComImport, Guid("002EEF87-93DF-3D92-B61E-D841F3E92CEF"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IIManFileSaveDlgAddnlInfo
    {
    }

    [ComImport, Guid("859C2124-AF37-30F5-AE56-D72BEAAF907A"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IIManFileSaveDlgAddnlInfo2
    {
    }

    [ComImport, Guid("653F035B-676C-35D9-94DE-BE5F49DBF606"), CoClass(typeof(IManBrowseCmdClass))]
    public interface IManBrowseCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("875FB15F-EF08-3338-A55C-6917B11C4DD8"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IManBrowseDlg3
    {
        bool CloseOnOK { [DispId(20)] get; [DispId(20)] set; }
        object SelectedObjects { [DispId(10)] [return: MarshalAs(UnmanagedType.Struct)] get; }
    }

    /// <summary>What the browse dialog reports: the objects the user selected.</summary>
    public partial interface IManBrowseDlg
    {
        object SelectedObjects { [DispId(10)] [return: MarshalAs(UnmanagedType.Struct)] get; }
    }

    /// <summary>The save dialog's destination, sessions, options and the document it made.</summary>
    public partial interface IIManFileSaveDlg
    {
        object DestinationObject { [DispId(30)] [return: MarshalAs(UnmanagedType.IDispatch)] get; [DispId(30)] [param: MarshalAs(UnmanagedType.IDispatch)] set; }
        string DocOpenLocation { [DispId(31)] [param: MarshalAs(UnmanagedType.BStr)] set; }
        object Sessions { [DispId(32)] [param: MarshalAs(UnmanagedType.Struct)] set; }
        bool UsePreferredDatabase { [DispId(33)] set; }
        object NewDocument { [DispId(34)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        bool CloseOnOK { [DispId(35)] get; [DispId(35)] set; }
    }

    /// <summary>
    /// The events of a host command that callers handle. Under Mono the runtime's connection-point
    /// events (_ICommandEvents_Event) do not reach a stand-in; a caller casts the command to this
    /// interface instead, and the stand-in raises them.
    /// </summary>
    [ComImport, Guid("4FA776CB-8AFA-549D-B3C1-DB3D74C184A5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICommandEventSource
    {
        event Com.Jaldenex.Worksite.iManExt._ICommandEvents_PostOnOKEventHandler PostOnOK;
        event Com.Jaldenex.Worksite.iManExt._ICommandEvents_OnCancelEventHandler OnCancel;
    }

    /// <summary>The events of a host dialog that callers handle (see ICommandEventSource).</summary>
    [ComImport, Guid("1FB4C6DA-3FD3-5075-BABF-6F5B2B4763B8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDialogEventSource
    {
        event Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnOKEventHandler OnOK;
        event Com.Jaldenex.Worksite.iManExt._IDialogEvents_OnCancelEventHandler OnCancel;
    }

    [ComImport, Guid("D51DCC6B-591F-37CC-A2BF-6614096ED1A5"), CoClass(typeof(IManCreateShortcutsCmdClass))]
    public interface IManCreateShortcutsCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("5CDB58D4-441E-3073-8FA7-51B4147998BB"), CoClass(typeof(IManDocumentSearchFolderCmdClass))]
    public interface IManDocumentSearchFolderCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("229090EF-6667-3A4B-A557-DEA4F4EEB16C"), CoClass(typeof(IManEditWorkspaceCmdClass))]
    public interface IManEditWorkspaceCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("00D24E21-C277-3825-B071-A01A40811F6D"), CoClass(typeof(IManEditWorkspaceDlgClass))]
    public interface IManEditWorkspaceDlg : IIManEditWorkspaceDlg
    {
    }

    [ComImport, Guid("6787CC4C-BB15-3665-A8EA-10287CA92617"), CoClass(typeof(IManEmailDuplicateDetectCmdClass))]
    public interface IManEmailDuplicateDetectCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("69450476-94CF-34C0-B0D1-39F1EFB387EE"), CoClass(typeof(IManFileOpenCmdClass))]
    public interface IManFileOpenCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("DEA42517-F2B0-3B24-9EFC-B6D01984C44A"), CoClass(typeof(IManFileOpenDlgClass))]
    public interface IManFileOpenDlg : IIManFileOpenDlg
    {
    }

    [ComImport, Guid("AABFE517-05A9-3A3C-9705-F0AA15D379F7"), CoClass(typeof(IManFileSaveCmdClass))]
    public interface IManFileSaveCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("B8BFDCBF-57EF-367D-AF8D-7124B544555E"), CoClass(typeof(IManFileSaveDlgClass))]
    public interface IManFileSaveDlg : IIManFileSaveDlg
    {
    }

    [ComImport, Guid("41416996-121B-3632-B136-D7B803A366CC"), CoClass(typeof(IManMoveContentsCmdClass))]
    public interface IManMoveContentsCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("254973FA-DDBE-3E3E-A39E-25CA5FCB2549"), CoClass(typeof(IManMoveFolderCmdClass))]
    public interface IManMoveFolderCmd : ICommand
    {
    }

    [ComImport, Guid("2FBF7753-03E0-3204-AFEA-0C85E645EF65"), CoClass(typeof(IManNewWorkspaceCmdClass))]
    public interface IManNewWorkspaceCmd : ICommand
    {
    }

    [ComImport, Guid("653DA133-4A79-3902-9B98-389761312A01"), CoClass(typeof(IManNewWorkspaceDlgClass))]
    public interface IManNewWorkspaceDlg : IIManNewWorkspaceDlg
    {
    }

    [ComImport, Guid("9862AE49-77FE-3757-9192-947E4998A753"), CoClass(typeof(IManPropertiesCmdClass))]
    public interface IManPropertiesCmd : ICommand
    {
    }

    [ComImport, Guid("A23B9428-631C-3756-B373-3215C6947679"), CoClass(typeof(IManRefileCmdClass))]
    public interface IManRefileCmd : ICommand
    {
    }

    [ComImport, Guid("7E7E790F-5F4B-3F4C-999A-52CDFEF0962F"), CoClass(typeof(IManSaveSearchCmdClass))]
    public interface IManSaveSearchCmd : ICommand
    {
    }

    [ComImport, Guid("A9CF2B53-4018-3A5B-80E3-24B2DD2E9E9C"), CoClass(typeof(ManBrowseDlgClass))]
    public interface ManBrowseDlg : IManBrowseDlg
    {
    }

    [ComImport, Guid("E04449F6-9821-3C82-871A-814BBF4FC449"), CoClass(typeof(NewIManCategoryCmdClass))]
    public interface NewIManCategoryCmd : ICommand
    {
    }

    [ComImport, Guid("1C0F1DCD-20AE-3E22-8698-EDCA1E5A1795"), CoClass(typeof(NewIManDocumentFolderCmdClass))]
    public interface NewIManDocumentFolderCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("98C8CA4A-DCBE-3889-8E04-9327439BDFD3"), CoClass(typeof(NewIManDocumentSearchFolderCmdClass))]
    public interface NewIManDocumentSearchFolderCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("8BC31EDA-5F82-3306-876D-68A488E10CA3"), CoClass(typeof(NewIManTabCmdClass))]
    public interface NewIManTabCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("97AE1264-9086-38F6-A9BE-06AC87AE6ECC"), CoClass(typeof(NewImportCmdClass))]
    public interface NewImportCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("81BCD5E2-555E-3BDF-B93A-FB69F11F363E"), CoClass(typeof(OffSiteBrowseDlgClass))]
    public interface OffSiteBrowseDlg : IManBrowseDlg
    {
    }

    [ComImport, Guid("4BA0E049-5709-35A5-894E-0D875458A41B"), CoClass(typeof(OffSiteCheckinCmdClass))]
    public interface OffSiteCheckinCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("F1C32063-1782-3295-A1D5-EA58547DC58B"), CoClass(typeof(OffSiteDetailsCmdClass))]
    public interface OffSiteDetailsCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("A8D99B00-7FBE-3C98-8104-636FBD7004E0"), CoClass(typeof(OffSiteFileOpenDlgClass))]
    public interface OffSiteFileOpenDlg : IIManFileOpenDlg
    {
    }

    [ComImport, Guid("0401FCB7-800F-3317-A3F6-B32E3F44B281"), CoClass(typeof(OffSiteFileSaveDlgClass))]
    public interface OffSiteFileSaveDlg : IIManFileSaveDlg
    {
    }

    [ComImport, Guid("43591CDA-C79A-3456-9A5F-D88C64EF6D30"), CoClass(typeof(OffsiteImportCmdClass))]
    public interface OffsiteImportCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("924E6ED6-7A42-3E52-AF0A-88D28545CF4A"), CoClass(typeof(OffsiteNewProfileDialogClass))]
    public interface OffsiteNewProfileDialog : Com.Jaldenex.Worksite.iManExt.INewProfileDlg
    {
    }

    [ComImport, Guid("ECC2803F-F3AA-3A22-9BAA-BA1C57C51B31"), CoClass(typeof(OffSitePurgeCmdClass))]
    public interface OffSitePurgeCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("1D1F11F2-A470-3B0A-85D8-4CA1AB1B47DD"), CoClass(typeof(OpenNewExcelFileCmdClass))]
    public interface OpenNewExcelFileCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("A31ECA3F-A9DE-357A-81F2-F287D7588DD6"), CoClass(typeof(OpenNewPptFileCmdClass))]
    public interface OpenNewPptFileCmd : ICommand
    {
    }

    [ComImport, Guid("01155CFE-FFA9-3E27-A093-7B1F3EA4FDBE"), CoClass(typeof(OpenNewWordFileCmdClass))]
    public interface OpenNewWordFileCmd : ICommand
    {
    }

    [ComImport, Guid("209CF73E-838E-3D9F-8AE5-7BE07288907B"), CoClass(typeof(OpenURLCmdClass))]
    public interface OpenURLCmd : ICommand
    {
    }

    [ComImport, Guid("E7A70971-F145-380A-868A-F73B9B4DA944"), CoClass(typeof(PickOneDateDlgClass))]
    public interface PickOneDateDlg : IPickOneDateDlg
    {
    }

    [ComImport, Guid("52A057D1-4CF4-34FD-AD9C-930068065B05"), CoClass(typeof(PickTwoDatesDlgClass))]
    public interface PickTwoDatesDlg : IPickTwoDatesDlg
    {
    }

    [ComImport, Guid("DAD0A710-ADE7-38DB-BB3D-8EA93F2312CE"), CoClass(typeof(PortableDbSelCmdClass))]
    public interface PortableDbSelCmd : ICommand
    {
    }

    [ComImport, Guid("10C61D18-6E5C-3840-8D3E-CD85248C1BA5"), CoClass(typeof(PortableDbSelDlgClass))]
    public interface PortableDbSelDlg : IPortableDbSelDlg
    {
    }

    [ComImport, Guid("A3E57052-5660-3FDA-AD38-EB4B3350E0FB"), CoClass(typeof(RelatedDocListCmdClass))]
    public interface RelatedDocListCmd : ICommand
    {
    }

    [ComImport, Guid("D0FB8400-F11A-317A-BC5E-2246479A827A"), CoClass(typeof(ReplaceLinkClass))]
    public interface ReplaceLink : IReplaceLink
    {
    }

    [ComImport, Guid("F4465083-459D-3C1D-B79F-CC9E7E7C7FA3"), CoClass(typeof(SearchDescriptorClass))]
    public interface SearchDescriptor : ISearchDescriptor
    {
    }

    [ComImport, Guid("0F6E1B3B-59DF-3550-BA87-A6838AAC266F"), CoClass(typeof(ServerSelectionCmdClass))]
    public interface ServerSelectionCmd : ICommand
    {
    }

    [ComImport, Guid("03598AF6-EB3D-3251-A21C-AB023F7C115B"), CoClass(typeof(ServerSelectionDlgClass))]
    public interface ServerSelectionDlg : IServerSelectionDlg
    {
    }

    [ComImport, Guid("478CA4CD-6CC4-3DA2-862D-1668455A8058"), CoClass(typeof(ShortcutPropertiesCmdClass))]
    public interface ShortcutPropertiesCmd : ICommand
    {
    }

    [ComImport, Guid("22145A31-2799-382B-877D-75761D605AE2"), CoClass(typeof(ShortcutPropertiesDlgClass))]
    public interface ShortcutPropertiesDlg : IShortcutPropertiesDlg
    {
    }

    [ComImport, Guid("CE144BFE-ACAE-30AC-B871-765E8CD14D1E"), CoClass(typeof(SimpleDocListDlgClass))]
    public interface SimpleDocListDlg : ISimpleDocListDlg
    {
    }

    [ComImport, Guid("F685AB87-9C40-3743-9911-D16AC928B1C2"), CoClass(typeof(SubscribeCmdClass))]
    public interface SubscribeCmd : ICommand
    {
    }

    [ComImport, Guid("0A637B75-5D1F-3A0E-84FA-6E49E48A47BF"), CoClass(typeof(TypeExtMapManClass))]
    public interface TypeExtMapMan : ITypeExtMapMan
    {
    }

    [ComImport, Guid("FFB0958D-154B-3B1E-BD18-C9907EE90A30"), CoClass(typeof(UserPreferencesCmdClass))]
    public interface UserPreferencesCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("28D19B4D-F9D5-319B-9DEA-52E5FC46B20B"), CoClass(typeof(VersionListCmdClass))]
    public interface VersionListCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("70D2FA6C-C220-3A43-A1F4-CC0345F7B262"), CoClass(typeof(WorkspaceSearchCmdClass))]
    public interface WorkspaceSearchCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("FE2189F9-3204-3F29-AD09-E3E0CA497C16"), CoClass(typeof(WorkspaceSearchDlgClass))]
    public interface WorkspaceSearchDlg : IWorkspaceSearchDlg
    {
    }

    [ComImport, Guid("CC6DC559-93A3-3A87-91E5-79D135C01F1D"), CoClass(typeof(WorkspaceSearchExCmdClass))]
    public interface WorkspaceSearchExCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

}
