// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using Com.Jaldenex.WorkSite.weldaVo;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace Com.Jaldenex.Worksite.iManExt
{
    [ComVisible(false)]
    public interface _ICheckedoutInfoDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _ICheckinDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _ICheckoutDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IEditProfileDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IFindListDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IFolderACLDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IHistoryDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _ILoginDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _INewProfileDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _INewVersionDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IOpenCommandEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IPasswordChangeDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IRegisterServerDlgEvents_Event
    {
    }

    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _IRegisterServerDlgEvents_SinkHelper : _IRegisterServerDlgEvents
    {
        public int m_dwCookie;
        public _IRegisterServerDlgEvents_OnOKEventHandler m_OnOKDelegate;
        public _IRegisterServerDlgEvents_OnCancelEventHandler m_OnCancelDelegate;
        public _IRegisterServerDlgEvents_OnInitDialogEventHandler m_OnInitDialogDelegate;
        public _IRegisterServerDlgEvents_OnAddEventHandler m_OnAddDelegate;
        public _IRegisterServerDlgEvents_OnDeleteEventHandler m_OnDeleteDelegate;
        public _IRegisterServerDlgEvents_OnLogonEventHandler m_OnLogonDelegate;
        public _IRegisterServerDlgEvents_OnLogoffEventHandler m_OnLogoffDelegate;
        public _IRegisterServerDlgEvents_OnPropertiesEventHandler m_OnPropertiesDelegate;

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

        public void OnAdd([MarshalAs(UnmanagedType.BStr)] string bstrName)
        {
            if (m_OnAddDelegate != null)
                m_OnAddDelegate(bstrName);
        }

        public void OnDelete([MarshalAs(UnmanagedType.BStr)] string bstrName)
        {
            if (m_OnDeleteDelegate != null)
                m_OnDeleteDelegate(bstrName);
        }

        public void OnLogon([MarshalAs(UnmanagedType.BStr)] string bstrServerName)
        {
            if (m_OnLogonDelegate != null)
                m_OnLogonDelegate(bstrServerName);
        }

        public void OnLogoff([MarshalAs(UnmanagedType.BStr)] string bstrName)
        {
            if (m_OnLogoffDelegate != null)
                m_OnLogoffDelegate(bstrName);
        }

        public void OnProperties([MarshalAs(UnmanagedType.BStr)] string bstrName)
        {
            if (m_OnPropertiesDelegate != null)
                m_OnPropertiesDelegate(bstrName);
        }

        internal _IRegisterServerDlgEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    [ComVisible(false)]
    public interface _ISearchDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _ISelectionDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _ISynchronizeDlgEvents_Event
    {
    }

    [ComVisible(false)]
    public interface _IUsrGrpSecurityDlgEvents_Event
    {
    }

    [ComImport, Guid("45D0B063-04A5-312D-9887-150860325184"), CoClass(typeof(AddEmailToContactsCmdClass))]
    public interface AddEmailToContactsCmd : ICommand
    {
    }

    [ComImport, Guid("3280F0BD-9D3A-38AC-82C1-BD4E6B2E317E"), CoClass(typeof(AddToFolderCmdClass))]
    public interface AddToFolderCmd : ICommand
    {
    }

    [ComImport, Guid("3C3053C3-3513-3F3C-8B37-4243CDDEFC9B"), CoClass(typeof(AppLookupCmdClass))]
    public interface AppLookupCmd : ICommand
    {
    }

    [ComImport, Guid("FA316F69-3298-366E-A7A8-27CA7FCE7D93"), CoClass(typeof(AppModeCmdClass))]
    public interface AppModeCmd : ICommand
    {
    }

    [ComImport, Guid("AD8DCE23-D5A3-34CF-9C24-7DD4D701E3E3"), CoClass(typeof(AttachDocCmdClass))]
    public interface AttachDocCmd : ICommand
    {
    }

    [ComImport, Guid("5730F118-E29E-3B35-B0E5-159720E1683C"), CoClass(typeof(AuthorLookupCmdClass))]
    public interface AuthorLookupCmd : ICommand
    {
    }

    [ComImport, Guid("1AB08803-69A5-326E-97D5-1082A5E265B0"), CoClass(typeof(BrowseFoldersCmdClass))]
    public interface BrowseFoldersCmd : ICommand
    {
    }

    [ComImport, Guid("EF69A7A0-252C-3E3F-90D0-C12408BC3995"), CoClass(typeof(CancelableClass))]
    public interface Cancelable : ICancelable
    {
    }

    [ComImport, Guid("73A1FE52-4DAE-32DD-A43A-8D95C3E9D302"), CoClass(typeof(CheckedoutInfoCmdClass))]
    public interface CheckedoutInfoCmd : ICommand
    {
    }

    [ComImport, Guid("28B9D625-EB4A-34A4-AEB0-314CF3F3F21D"), CoClass(typeof(CheckedoutInfoDlgClass))]
    public interface CheckedoutInfoDlg : ICheckedoutInfoDlg
    {
    }

    [ComImport, Guid("193D5D0C-486E-37B0-B2A4-68694979CE89"), CoClass(typeof(CheckinCmdClass))]
    public interface CheckinCmd : ICommand
    {
    }

    [ComImport, Guid("2274AF2A-D870-39BF-8A82-D217AA998868"), CoClass(typeof(CheckinDlgClass))]
    public interface CheckinDlg : ICheckinDlg
    {
    }

    [ComImport, Guid("2826CCFE-8369-3258-83A1-A0ABAB46F98D"), CoClass(typeof(CheckinPortableCmdClass))]
    public interface CheckinPortableCmd : ICommand
    {
    }

    [ComImport, Guid("D23EFB4A-C95A-350B-90F9-C961DA26C27B"), CoClass(typeof(CheckoutCmdClass))]
    public interface CheckoutCmd : ICommand
    {
    }

    [ComImport, Guid("513A2163-22CB-33BB-9ED1-F988AD88C25A"), CoClass(typeof(CheckoutDlgClass))]
    public interface CheckoutDlg : ICheckoutDlg
    {
    }

    [ComImport, Guid("E3282AAC-01D3-33E0-9294-EBC5AC23AF38"), CoClass(typeof(ClassLookupCmdClass))]
    public interface ClassLookupCmd : ICommand
    {
    }

    [ComImport, Guid("1C685F1A-FE2D-3632-A0B7-BD5484759B75"), CoClass(typeof(CommandClass))]
    public interface Command : ICommand
    {
    }

    [ComImport, Guid("AD008447-0A23-309C-945D-EFAA167EA5D6"), CoClass(typeof(Custom30LookupCmdClass))]
    public interface Custom30LookupCmd : ICommand
    {
    }

    [ComImport, Guid("C96DB5C8-A6F2-37E3-95D0-41BDF4AFCF97"), CoClass(typeof(Custom3LookupCmdClass))]
    public interface Custom3LookupCmd : ICommand
    {
    }

    [ComImport, Guid("9B0F940C-C9F3-3947-97AD-246D64ED9930"), CoClass(typeof(Custom4LookupCmdClass))]
    public interface Custom4LookupCmd : ICommand
    {
    }

    [ComImport, Guid("ADEDEB4A-31CD-3091-88DF-87AABB5DB8BE"), CoClass(typeof(Custom5LookupCmdClass))]
    public interface Custom5LookupCmd : ICommand
    {
    }

    [ComImport, Guid("65B2157C-16D3-31D5-9FA7-DDF960A6939E"), CoClass(typeof(Custom6LookupCmdClass))]
    public interface Custom6LookupCmd : ICommand
    {
    }

    [ComImport, Guid("3F17A7FC-3A04-39E0-8946-520268186BB4"), CoClass(typeof(Custom7LookupCmdClass))]
    public interface Custom7LookupCmd : ICommand
    {
    }

    [ComImport, Guid("76A695FB-B8A0-344F-8822-0EFC46B9B40A"), CoClass(typeof(Custom8LookupCmdClass))]
    public interface Custom8LookupCmd : ICommand
    {
    }

    [ComImport, Guid("9DFABDCA-F9F0-3B9C-8DAE-BE6C26E382CA"), CoClass(typeof(Custom9LookupCmdClass))]
    public interface Custom9LookupCmd : ICommand
    {
    }

    [ComImport, Guid("06D941D5-6D82-3874-92D0-D3CAA60FCE45"), CoClass(typeof(DefaultEmailProfileCmdClass))]
    public interface DefaultEmailProfileCmd : ICommand
    {
    }

    [ComImport, Guid("82EB4692-92E1-3B36-98A6-5556CCBF8155"), CoClass(typeof(DefaultProfileCmdClass))]
    public interface DefaultProfileCmd : ICommand
    {
    }

    [ComImport, Guid("70506E4F-BCA4-37F2-9DF6-FB5E137B4CE1"), CoClass(typeof(DeleteCmdClass))]
    public interface DeleteCmd : ICommand
    {
    }

    [ComImport, Guid("A19387DF-16D7-35D9-858E-D7263FB328C3"), CoClass(typeof(DocListCmdClass))]
    public interface DocListCmd : ICommand
    {
    }

    [ComImport, Guid("37B67FD2-56F5-3E5E-8191-D7474CB3965E"), CoClass(typeof(EditProfileCmdClass))]
    public interface EditProfileCmd : ICommand
    {
    }

    [ComImport, Guid("E95CEFDB-EA3E-317E-9F2A-9D6F84B81E0A"), CoClass(typeof(EditProfileDlgClass))]
    public interface EditProfileDlg : IEditProfileDlg
    {
    }

    [ComImport, Guid("8087F5C8-38F9-3F49-B50D-C35A83B266D0"), CoClass(typeof(EditSearchParamCmdClass))]
    public interface EditSearchParamCmd : ICommand
    {
    }

    [ComImport, Guid("4411C746-3993-33A5-89D7-FD5C00B5FD25"), CoClass(typeof(ExportCmdClass))]
    public interface ExportCmd : ICommand
    {
    }

    [ComImport, Guid("E96142EA-14BB-3E42-AF23-B195051938B5"), CoClass(typeof(ExportDlgClass))]
    public interface ExportDlg : IExportDlg
    {
    }

    [ComImport, Guid("67507A63-82F0-349C-B357-F4B32CC14CC9"), CoClass(typeof(ExternalGroupLookupCmdClass))]
    public interface ExternalGroupLookupCmd : ICommand
    {
    }

    [ComImport, Guid("652DF25A-55F7-3165-AC04-B68574999B78"), CoClass(typeof(ExternalUserLookupCmdClass))]
    public interface ExternalUserLookupCmd : ICommand
    {
    }

    [ComImport, Guid("ED71A8AC-3D5F-311A-8CBB-C62CB05FEC3B"), CoClass(typeof(FakeCallingObjClass))]
    public interface FakeCallingObj : IFakeCallingObj
    {
    }

    [ComImport, Guid("76C77BD5-C04D-32BD-B38D-23ABDFDDB6E2"), CoClass(typeof(FindListCmdClass))]
    public interface FindListCmd : ICommand
    {
    }

    [ComImport, Guid("C0262CAA-3846-329F-8D18-10EAF0D677F8"), CoClass(typeof(FindListDlgClass))]
    public interface FindListDlg : IFindListDlg
    {
    }

    [ComImport, Guid("43E238DF-4D5C-3A12-81AE-D22A8A3D1E55"), CoClass(typeof(FolderACLCmdClass))]
    public interface FolderACLCmd : ICommand
    {
    }

    [ComImport, Guid("8335D9D8-FEBB-3E56-A8FB-EFE86D2BFC8A"), CoClass(typeof(FolderACLDlgClass))]
    public interface FolderACLDlg : IFolderACLDlg
    {
    }

    [ComImport, Guid("E9BC7730-D741-3DA1-BD2D-381DC424C1E1"), CoClass(typeof(GenerateEmailCmdClass))]
    public interface GenerateEmailCmd : ICommand
    {
    }

    [ComImport, Guid("156751DF-5F71-35BE-B34B-231EE862983A"), CoClass(typeof(GroupLookupCmdClass))]
    public interface GroupLookupCmd : ICommand
    {
    }

    [ComImport, Guid("E8995641-B390-3486-AEE7-4874C0844996"), CoClass(typeof(HistoryCmdClass))]
    public interface HistoryCmd : ICommand
    {
    }

    [ComImport, Guid("AB5DC997-2047-3598-A733-4B418912AC38"), CoClass(typeof(HistoryDlgClass))]
    public interface HistoryDlg : IHistoryDlg
    {
    }

    [ComImport, Guid("9DCA3013-58B4-3244-A483-189B776D6CE7"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICheckedoutInfoDlg
    {
        [DispId(1)]
        void Show([In] int ParentWindow);
    }

    [ComImport, Guid("7A84EB17-853F-39C1-86DE-7C9276285894"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICheckinDlg
    {
        [DispId(1)]
        void Show([In] int ParentWindow);
    }

    [ComImport, Guid("C8B56C0A-D34A-313B-96AC-358E9DF97A17"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICheckinDlgSaveAsFormat
    {
    }

    [ComImport, Guid("DBBDC038-C525-31AA-AAC1-389C23E3AC8B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICheckoutDlg
    {
        [DispId(1)]
        void Show([In] int ParentWindow);
    }

    [ComImport, Guid("F0FBAF01-4AB3-3296-A393-E8E0EE7FA3A9"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEditProfileDlg
    {
        [DispId(1)]
        void Show([In] int ParentWindow);
        [DispId(8)]
        void SetAttributeValueByID([In] Com.Jaldenex.WorkSite.weldaVo.AttributeID field, [In, MarshalAs(UnmanagedType.Struct)] object newVal, [In] bool flag);
    }

    [ComImport, Guid("FF20A158-DBCC-396E-ABEB-A369752AC15B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEditProfileDlg2
    {
    }

    [ComImport, Guid("13E1DFC5-18C4-3027-B22B-A3C386C4666C"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEditProfileExtra
    {
    }

    [ComImport, Guid("66ED57F0-CC27-3AFF-86FA-31A44EE997FE"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IExportDlg
    {
        [DispId(1)]
        void Show([In] int ParentWindow);
    }

    [ComImport, Guid("DC8DB3ED-F37B-326B-AECC-DF7AFE468A69"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFakeCallingObj
    {
    }

    [ComImport, Guid("C6B72221-C905-302D-A843-084C09C50E23"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFakeCallingObjHwnd
    {
    }

    [ComImport, Guid("33174D30-4945-3F02-93FC-56F536AB6C24"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFindListDlg
    {
        [DispId(1)]
        void Show([In] int ParentWindow);
    }

    [ComImport, Guid("108DDAB3-D136-33A4-8F80-448761D794AD"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFolderACLDlg
    {
        [DispId(1)]
        void Show([In] int ParentWindow);
    }

    [ComImport, Guid("D04AEF00-B11C-3D90-8882-729A4BD8C0B1"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFolderACLObject
    {
    }

    [ComImport, Guid("4C82CD6A-40B2-33CA-AFF2-C9FF2760DEBF"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IHistoryDlg
    {
        [DispId(1)]
        void Show([In] int ParentWindow);
    }

    [ComImport, Guid("0A709F07-9FA6-30EC-A9DE-498953F84EE4"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILocalAppDlg
    {
        [DispIdAttribute(1)]
        void Show([InAttribute()] int ParentWindow);
    }

    [ComImport, Guid("7D1F7889-CB81-3BA6-B185-E4BEF1F89F7B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILoginDlg
    {
        [DispIdAttribute(1)]
        void Show([InAttribute()] int ParentWnd);
    }

    [ComImport, Guid("3F47DC33-5219-3561-A4A1-DEA6F46E764D"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMessageDlg
    {
        string Caption { [DispId(1)] get; [DispId(1)] set; }
        string Message { [DispId(2)] get; [DispId(2)] set; }
        MessageDlgIcon Icon { [DispId(3)] get; [DispId(3)] set; }
        MessageDlgButton Buttons { [DispId(4)] get; [DispId(4)] set; }
        MessageDlgButton EnabledButtons { [DispId(5)] get; [DispId(5)] set; }
        MessageDlgButton DefaultButton { [DispId(6)] get; [DispId(6)] set; }
        string CheckboxCaption { [DispId(7)] get; [DispId(7)] set; }
        bool CheckboxChecked { [DispId(8)] get; [DispId(8)] set; }
        string Details { [DispId(9)] get; [DispId(9)] set; }
        [DispIdAttribute(11)]
        MessageDlgButton Show([InAttribute()] int ParentWnd);
        [SpecialNameAttribute()]
        void set_OptionChecked([InAttribute()] int index, [InAttribute()] bool pVal);
        [SpecialNameAttribute()]
        bool get_OptionChecked([InAttribute()] int index);
    }

    [ComImport, Guid("C32B1C5A-D6EB-3E31-AB8E-03D2939997CC"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMessageDlg2
    {
    }

    [ComImport, Guid("D1EBFEE3-2BA0-3349-B2F2-95D47372F7FA"), CoClass(typeof(ImportLinksCmdClass))]
    public interface ImportLinksCmd : ICommand
    {
    }

    [ComImport, Guid("19BD1B95-AF71-38A3-9A54-602C4DCF8B30"), CoClass(typeof(ImportNewVersionCmdClass))]
    public interface ImportNewVersionCmd : ICommand
    {
    }

    [ComImport, Guid("B9B3A4AA-DB15-3411-BF38-A6B69BA3D464"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INewProfileDlg
    {
        [DispIdAttribute(1)]
        void Show([InAttribute()] int ParentWindow);
        [DispIdAttribute(6)]
        void SetAttributeValueByID([InAttribute()] Com.Jaldenex.WorkSite.weldaVo.AttributeID field, [InAttribute()] [MarshalAs(UnmanagedType.Struct)] object newVal, [InAttribute()] bool flag);
    }

    [ComImport, Guid("2598F17F-3BDF-37AC-8D0F-273390AFD4C4"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INewProfileExtra
    {
    }

    [ComImport, Guid("EB9305E0-8B36-39DD-9F76-5263436630C0"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INewProfileExtra2
    {
    }

    [ComImport, Guid("30D24712-C99A-3392-8975-8C9776E9FFEE"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INewVersionDlg
    {
        [DispIdAttribute(1)]
        void Show([InAttribute()] int ParentWindow);
    }

    [ComImport, Guid("0E34E5B6-86FB-3F28-A35F-5487381E3ABB"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRegisterServerDlg2
    {
    }

    [ComImport, Guid("F9C54E96-B980-3EA1-8359-10EC415EDB76"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IRegisterServerDlg3
    {
    }

    [ComImport, Guid("E11710E7-2EF1-3CF1-883C-F63EDE403F39"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISearchDlgExtra
    {
    }

    [ComImport, Guid("2B8CB0D3-7D78-34E5-B792-40E42D012CDC"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISelectionDlg2
    {
        bool ShowEnabledOnly { [DispId(2)] set; }
        object Database { [DispId(3)] get; }
    }

    [ComImport, Guid("58B191F6-2A92-3ADE-9B0F-FC8F46C6273E"), CoClass(typeof(LastUserLookupCmdClass))]
    public interface LastUserLookupCmd : ICommand
    {
    }

    [ComImport, Guid("7973EC41-923D-3BC4-8312-D243FCAC1768"), CoClass(typeof(LocalAppCmdClass))]
    public interface LocalAppCmd : ICommand
    {
    }

    [ComImport, Guid("30DBA536-70CE-3EF8-A170-E425239DB3D5"), CoClass(typeof(LocalAppDlgClass))]
    public interface LocalAppDlg : ILocalAppDlg
    {
    }

    [ComImport, Guid("D2C5057E-B3DA-31C5-AF7F-D678CE10B286"), CoClass(typeof(LocalGroupLookupCmdClass))]
    public interface LocalGroupLookupCmd : ICommand
    {
    }

    [ComImport, Guid("46612259-1981-338B-BA2D-88F090A6C81C"), CoClass(typeof(LocalUserLookupCmdClass))]
    public interface LocalUserLookupCmd : ICommand
    {
    }

    [ComImport, Guid("427DD14A-C526-3D7A-B0F7-D5868FE07664"), CoClass(typeof(LoginCmdClass))]
    public interface LoginCmd : ICommand
    {
    }

    [ComImport, Guid("325A24FC-4B24-3EBA-901E-5658524C35A8"), CoClass(typeof(LoginDlgClass))]
    public interface LoginDlg : ILoginDlg
    {
    }

    [ComImport, Guid("833BC73F-B065-3BDA-8CAD-5EDE750FBB98"), CoClass(typeof(LogoffCmdClass))]
    public interface LogoffCmd : ICommand
    {
    }

    [ComImport, Guid("C03986AD-3B79-3923-998B-6246A66115F2"), CoClass(typeof(LogRuleEventsCmdClass))]
    public interface LogRuleEventsCmd : ICommand
    {
    }

    [ComImport, Guid("7A22B653-4511-3B09-A751-22E0D4F5E8CD"), CoClass(typeof(MessageDlgClass))]
    public interface MessageDlg : IMessageDlg
    {
    }

    [ComImport, Guid("164F3C8A-D726-35B0-8F91-3D57998E1E45"), CoClass(typeof(NewMessageCmdClass))]
    public interface NewMessageCmd : ICommand
    {
    }

    [ComImport, Guid("C7FE5422-09C3-3D5D-88DB-CE4F40A779E4"), CoClass(typeof(NewProfileCmdClass))]
    public interface NewProfileCmd : ICommand
    {
    }

    [ComImport, Guid("0918D512-80B9-3E4A-8581-FBA7FEBA3D82"), CoClass(typeof(NewProfileDlgClass))]
    public interface NewProfileDlg : INewProfileDlg
    {
    }

    [ComImport, Guid("935FC7F1-3852-39BB-9B89-6FDBB3890CFA"), CoClass(typeof(NewVersionCmdClass))]
    public interface NewVersionCmd : ICommand
    {
    }

    [ComImport, Guid("1D24C645-C9DF-3D9B-A05B-516D7E9E6142"), CoClass(typeof(NewVersionDlgClass))]
    public interface NewVersionDlg : INewVersionDlg
    {
    }

    [ComImport, Guid("02CE7DA3-5BF6-3DAF-AB2E-7C3A0A711921"), CoClass(typeof(O2KModeCmdClass))]
    public interface O2KModeCmd : ICommand
    {
    }

    [ComImport, Guid("A95A14B3-0AF3-34B8-8026-818B6698B1D1"), CoClass(typeof(OfflineProgressDlgClass))]
    public interface OfflineProgressDlg : IOfflineProgressDlg
    {
    }

    [ComImport, Guid("BB5321B7-B3EC-3438-B8BF-2F2AE13AEC4A"), CoClass(typeof(OpenCmdClass))]
    public interface OpenCmd : ICommand
    {
    }

    [ComImport, Guid("A53C0F59-8AE1-3ED7-93F2-B396AAF75989"), CoClass(typeof(OpenNewFileCmdClass))]
    public interface OpenNewFileCmd : ICommand
    {
    }

    [ComImport, Guid("7A698F8C-6E22-3E51-A783-8F755BF547C3"), CoClass(typeof(OpenROCmdClass))]
    public interface OpenROCmd : ICommand
    {
    }

    [ComImport, Guid("1BA4BAB6-BE00-3D48-A821-BC0DA753A66B"), CoClass(typeof(OperatorLookupCmdClass))]
    public interface OperatorLookupCmd : ICommand
    {
    }

    [ComImport, Guid("88C5EDF4-615F-3D74-92CB-F3455BB83091"), CoClass(typeof(PasswordChangeCmdClass))]
    public interface PasswordChangeCmd : ICommand
    {
    }

    [ComImport, Guid("B0CC62AF-90B2-357F-9612-1C4DE755254A"), CoClass(typeof(PasswordChangeDlgClass))]
    public interface PasswordChangeDlg : IPasswordChangeDlg
    {
    }

    [ComImport, Guid("12373569-DD7E-3C89-9F4F-E7B6771AAC9D"), CoClass(typeof(PortableEditProfileDlgClass))]
    public interface PortableEditProfileDlg : IEditProfileDlg
    {
    }

    [ComImport, Guid("ED8C7329-B397-37AE-937D-1BF3C35C2591"), CoClass(typeof(PortableNewProfileDlgClass))]
    public interface PortableNewProfileDlg : INewProfileDlg
    {
    }

    [ComImport, Guid("23B2D352-CDE6-3E3A-821B-FAA2CD808459"), CoClass(typeof(PortableProfileDlgClass))]
    public interface PortableProfileDlg : IEditProfileDlg
    {
    }

    [ComImport, Guid("91ACD276-694E-32C8-AF99-646541D9A0B3"), CoClass(typeof(PortableUpdateClass))]
    public interface PortableUpdate : IPortableUpdate
    {
    }

    [ComImport, Guid("4CBC051C-E588-361C-A56E-05831A03B809"), CoClass(typeof(PrintCmdClass))]
    public interface PrintCmd : ICommand
    {
    }

    [ComImport, Guid("7DC551D0-1BFE-39EF-B4AB-9731F98B2F71"), CoClass(typeof(ProgressDlgClass))]
    public interface ProgressDlg : IProgressDlg
    {
    }

    [ComImport, Guid("69E20BC3-7167-3DA4-9A56-717DCF151EEA"), CoClass(typeof(PropertiesCmdClass))]
    public interface PropertiesCmd : ICommand
    {
    }

    [ComImport, Guid("003991FB-3531-33F2-A728-E97ECFB4BE51"), CoClass(typeof(PurgeCmdClass))]
    public interface PurgeCmd : ICommand
    {
    }

    [ComImport, Guid("545F690C-E101-34D7-B372-343C9B2F66A2"), CoClass(typeof(QuickViewCmdClass))]
    public interface QuickViewCmd : ICommand
    {
    }

    [ComImport, Guid("B2D5E66D-3D32-3866-9AF6-9B1DCC54F20F"), CoClass(typeof(RegisterServerCmdClass))]
    public interface RegisterServerCmd : ICommand
    {
    }

    [ComImport, Guid("70D6E181-7B5F-3E21-8F25-D7748E2E816A"), CoClass(typeof(RegisterServerDlgClass))]
    public interface RegisterServerDlg : IRegisterServerDlg
    {
    }

    [ComImport, Guid("9D43FFA3-B73E-38AB-B6C9-95447223D229"), CoClass(typeof(RelatedDocsCmdClass))]
    public interface RelatedDocsCmd : ICommand
    {
    }

    [ComImport, Guid("DD44CF10-E6C3-3273-AF17-0795A298C8B5"), CoClass(typeof(RSDMSCmdClass))]
    public interface RSDMSCmd : ICommand
    {
    }

    [ComImport, Guid("6EB64759-DDBE-32E3-9A82-6E7886FA74E3"), CoClass(typeof(SaveAsOptionCmdClass))]
    public interface SaveAsOptionCmd : ICommand
    {
    }

    [ComImport, Guid("D8225F89-60F8-3544-9219-4879CCBE02E3"), CoClass(typeof(SaveEmailCmdClass))]
    public interface SaveEmailCmd : ICommand
    {
    }

    [ComImport, Guid("CB35F068-95F9-3BEC-AD79-3187855D0B40"), CoClass(typeof(SearchCmdClass))]
    public interface SearchCmd : ICommand
    {
    }

    [ComImport, Guid("4D7CDF85-E6F5-3CD0-995E-E6CDDCB5D41D"), CoClass(typeof(SearchDlgClass))]
    public interface SearchDlg : ISearchDlg
    {
    }

    [ComImport, Guid("CCB4E0A7-7DFA-3706-BD01-A6223E84D943"), CoClass(typeof(SecTemplateCmdClass))]
    public interface SecTemplateCmd : ICommand
    {
    }

    [ComImport, Guid("2811B192-6DF7-3E80-BAB1-C2886C287D70"), CoClass(typeof(SecTemplateDlgClass))]
    public interface SecTemplateDlg : ISecTemplateDlg
    {
    }

    [ComImport, Guid("1FB3935B-677D-32F6-A18F-22EDF25A69CF"), CoClass(typeof(SelectionDlgClass))]
    public interface SelectionDlg : Com.Jaldenex.Worksite.iManExt.ISelectionDlg, Com.Jaldenex.Worksite.iManExt.ISelectionDlg2
    {
    }

    [ComImport, Guid("98066FA4-4BFE-3883-8A89-BDAD451ADA05"), CoClass(typeof(SendDocCopyCmdClass))]
    public interface SendDocCopyCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("E41F3673-72DC-3F96-94A0-9418BA22C42D"), CoClass(typeof(SendDocLinkCmdClass))]
    public interface SendDocLinkCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("24F9DEF1-534E-3C2E-935A-288A9A7EAA77"), CoClass(typeof(SendDocUrlLinkCmdClass))]
    public interface SendDocUrlLinkCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("89A8644D-E517-3E7E-B10C-8993FD084132"), CoClass(typeof(SendFolderURLLinkCmdClass))]
    public interface SendFolderURLLinkCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("8FCAD0FB-D73A-3AA1-9108-4E8DBE83E3CB"), CoClass(typeof(SendLinkCmdClass))]
    public interface SendLinkCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("EC45E685-D028-3AB6-8545-2C574C47BC79"), CoClass(typeof(ShowWebViewCmdClass))]
    public interface ShowWebViewCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("6EB3FE91-0AF3-32A9-B7FB-DE6975A559EA"), CoClass(typeof(SubClassLookupCmdClass))]
    public interface SubClassLookupCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("F9D80994-EBF9-3C57-8157-AE718A4F1D2D"), CoClass(typeof(SynchronizeCmdClass))]
    public interface SynchronizeCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("198A694D-DE7A-3022-AC34-8CA5653CBD56"), CoClass(typeof(SynchronizeDlgClass))]
    public interface SynchronizeDlg : Com.Jaldenex.Worksite.iManExt.ISynchronizeDlg
    {
    }

    [ComImport, Guid("1C59DA42-FE1F-3F5B-97FB-68735C118E27"), CoClass(typeof(TypeLookupCmdClass))]
    public interface TypeLookupCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("BA3609DD-0602-382A-B922-FC9C80E5EC3A"), CoClass(typeof(UnlockCmdClass))]
    public interface UnlockCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("C754EF9D-DFF6-3807-A357-37772CAF3348"), CoClass(typeof(UserSelectionCmdClass))]
    public interface UserSelectionCmd : Com.Jaldenex.Worksite.iManExt.ICommand
    {
    }

    [ComImport, Guid("89F2E8DB-625E-3DF5-86AB-CB0C2EFD0619"), CoClass(typeof(UsrGrpSecurityCmdClass))]
    public interface UsrGrpSecurityCmd : ICommand
    {
    }

    [ComImport, Guid("CA61EBC3-215D-3FB7-B3D3-68030A04BA76"), CoClass(typeof(UsrGrpSecurityDlgClass))]
    public interface UsrGrpSecurityDlg : IUsrGrpSecurityDlg
    {
    }

    [ComImport, Guid("64D21CD1-2F20-3030-A845-4AC80AC88DE4"), CoClass(typeof(VersionsCmdClass))]
    public interface VersionsCmd : ICommand
    {
    }

    [ComImport, Guid("BE55BC90-0086-3003-9F00-F6C8201EF0BF"), CoClass(typeof(ViewCmdClass))]
    public interface ViewCmd : ICommand
    {
    }

}
