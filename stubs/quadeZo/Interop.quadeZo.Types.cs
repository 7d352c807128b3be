// Stand-in declarations of the mail-command type library (quadeZo) that the interop part 029 lacks: generated from 029's own classes.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

[assembly: ImportedFromTypeLib("quadeZo")]

namespace Interop.quadeZo
{
    [ComVisible(false)]
    public interface _ISelectFilesDlgEvents_Event
    {
    }

    [ComImport, Guid("536781C3-5EA8-3F27-BF4E-1B4BC7B1B637"), CoClass(typeof(AttachmentMenuMgrCmdClass))]
    public interface AttachmentMenuMgrCmd : ICommand
    {
    }

    [ComImport, Guid("F2A4AF77-0DB3-3E57-925F-3E5E61B0D399"), CoClass(typeof(DocImportCmdClass))]
    public interface DocImportCmd : ICommand
    {
    }

    [ComImport, Guid("89A041AB-79BE-3DD8-9B9C-07CF8DD70905"), CoClass(typeof(EmailSaveCmdClass))]
    public interface EmailSaveCmd : ICommand
    {
    }

    [ComImport, Guid("89F9CE60-6ABC-3C24-8091-8487E4723A22"), CoClass(typeof(FilingLocationCmdClass))]
    public interface FilingLocationCmd : ICommand
    {
    }

    [ComImport, Guid("7A675379-91D0-3980-909E-37740531F6A7"), CoClass(typeof(FilingLocationMgrCmdClass))]
    public interface FilingLocationMgrCmd : ICommand
    {
    }

    [ComImport, Guid("914DD36C-2635-3A36-8A50-DCE396F8B723"), CoClass(typeof(FilingPropertiesCmdClass))]
    public interface FilingPropertiesCmd : ICommand
    {
    }

    [ComImport, Guid("7378D382-188F-3CA0-A417-BB50523742B6"), CoClass(typeof(FolderSelectionCmdClass))]
    public interface FolderSelectionCmd : ICommand
    {
    }

    [ComImport, Guid("E0D976CE-2937-3DEF-A0F1-CD99CC7FC47C"), CoClass(typeof(ForwardAsAttachmentCmdClass))]
    public interface ForwardAsAttachmentCmd : ICommand
    {
    }

    [ComImport, Guid("F67AFBCD-53D0-36B1-9DC0-C8829D3B7A36"), CoClass(typeof(ForwardCmdClass))]
    public interface ForwardCmd : ICommand
    {
    }

    [ComImport, Guid("5AE6ABA7-6891-3C2A-A6B1-191F8E931DED"), CoClass(typeof(GetDefaultEmailFolderCmdClass))]
    public interface GetDefaultEmailFolderCmd : ICommand
    {
    }

    [ComImport, Guid("DE046E85-7CA1-3AA6-AF22-97718C913AD5"), CoClass(typeof(HelpCmdClass))]
    public interface HelpCmd : ICommand
    {
    }

    [ComImport, Guid("3D6C9D83-E517-38FC-A76B-E85CA4228810"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICommand2
    {
    }

    [ComImport, Guid("19172961-AC47-39F3-BBB3-98548055FAC8"), CoClass(typeof(InsertDocumentCmdClass))]
    public interface InsertDocumentCmd : ICommand
    {
    }

    [ComImport, Guid("DC3421FF-9D7E-3805-AB31-382968725465"), CoClass(typeof(MailAttachmentsDownloadCmdClass))]
    public interface MailAttachmentsDownloadCmd : ICommand
    {
    }

    [ComImport, Guid("8A8EC2D4-299C-3242-9667-83D9FD98D31A"), CoClass(typeof(MailAttachmentsInfoCmdClass))]
    public interface MailAttachmentsInfoCmd : ICommand
    {
    }

    [ComImport, Guid("B64DA911-7AAF-3D31-B412-6FED51ACBE62"), CoClass(typeof(MailFolderCopyCmdClass))]
    public interface MailFolderCopyCmd : ICommand
    {
    }

    [ComImport, Guid("62C61DB0-8AE3-3D39-9AF6-270C0E5941D1"), CoClass(typeof(MailFolderMoveCmdClass))]
    public interface MailFolderMoveCmd : ICommand
    {
    }

    [ComImport, Guid("D50EB7D7-EF45-31B5-B288-139675EDEA44"), CoClass(typeof(MailItemCopyCmdClass))]
    public interface MailItemCopyCmd : ICommand
    {
    }

    [ComImport, Guid("3FE5565A-8FF9-3EA6-853C-677082C59AE9"), CoClass(typeof(MailItemMoveCmdClass))]
    public interface MailItemMoveCmd : ICommand
    {
    }

    [ComImport, Guid("9927C9FF-396B-37C4-90D7-CBFA2C8E0759"), CoClass(typeof(ReplyCmdClass))]
    public interface ReplyCmd : ICommand
    {
    }

    [ComImport, Guid("2AD171E9-678D-3E9A-898D-61496C40E52E"), CoClass(typeof(ReplyToAllCmdClass))]
    public interface ReplyToAllCmd : ICommand
    {
    }

    [ComImport, Guid("0D287FC0-9C57-3ED9-8A01-ACB7B21987D4"), CoClass(typeof(SaveAttachmentsCmdClass))]
    public interface SaveAttachmentsCmd : ICommand
    {
    }

    [ComImport, Guid("AEFDDA60-FE22-3AFD-B968-5D3DEEDD792D"), CoClass(typeof(SaveAttsAsVersCmdClass))]
    public interface SaveAttsAsVersCmd : ICommand
    {
    }

    [ComImport, Guid("2A1E8215-7128-30F1-A146-2887BC8551E3"), CoClass(typeof(SelectAttachsCmdClass))]
    public interface SelectAttachsCmd : ICommand
    {
    }

    [ComImport, Guid("779155FA-EA23-336F-A433-7CB863591798"), CoClass(typeof(SelectFilesDlgClass))]
    public interface SelectFilesDlg : ISelectFilesDlg
    {
    }

    [ComImport, Guid("CD18F040-C165-3611-B043-4544C8DDFE4F"), CoClass(typeof(SelectSingleFileDlgClass))]
    public interface SelectSingleFileDlg : ISelectFilesDlg
    {
    }

    [ComImport, Guid("3B4502B1-9FBC-35B1-B88B-ABFC5BCE48B0"), CoClass(typeof(ViewChangeCmdClass))]
    public interface ViewChangeCmd : ICommand
    {
    }

    [ComImport, Guid("86DF1831-DF31-3839-AE13-590DCB5163BB"), CoClass(typeof(WhereFiledCmdClass))]
    public interface WhereFiledCmd : ICommand
    {
    }

    [ComImport, Guid("B975DDF7-8B40-3595-A661-BDDDB7E5D753"), CoClass(typeof(WorkSitePropertiesClass))]
    public interface WorkSiteProperties : ICommand
    {
    }

}
