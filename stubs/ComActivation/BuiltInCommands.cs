// Stand-ins for the DMS desktop client's built-in commands that the project's code creates with
// `new` (the [ComImport] classes of the command-host type library, part 016).
extern alias AddIn;
using System;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;

namespace ComActivation
{
    public static class BuiltInCommands
    {
        /// <summary>Installs COM activation and registers every built-in stand-in.</summary>
        /// <summary>The built-in commands by ProgID (a menu lists them so; see CommandMgrStandIn).</summary>
        public static readonly System.Collections.Generic.Dictionary<string, Func<CommandStandIn>> ByProgId =
            new System.Collections.Generic.Dictionary<string, Func<CommandStandIn>>(StringComparer.OrdinalIgnoreCase);

        private static void Command(Type comClass, Func<CommandStandIn> create)
        {
            string progId = create().Name;
            ComFactory.Register(comClass, create, progId);
            ByProgId[progId] = create;
        }

        public static void Register()
        {
            ComFactory.Install();
            ComFactory.Register(typeof(CommandMgrClass), () => new CommandMgrStandIn());
            // The host's ContextItems class (its CLSID as ProcessManager names it); created directly, as the host's own.
            ComFactory.RegisterClass(new Guid("62F8CCF6-3C71-11D2-8B38-00A0C970A730"), typeof(ContextItemsClass));
            Command(typeof(AppModeCmdClass), () => new AppModeCmdStandIn());
            Command(typeof(LoginCmdClass), () => new LoginCmdStandIn());
            Command(typeof(RegisterServerCmdClass), () => new RegisterServerCmdStandIn());
            Command(typeof(RSDMSCmdClass), () => new RSDMSCmdStandIn());
            Command(typeof(OpenCmdClass), () => new OpenCmdStandIn());
            Command(typeof(CopyAndOpenCmdClass), () => new OpenCmdStandIn("IManExt.CopyAndOpenCmd"));
            Command(typeof(CopyNewVerOpenCmdClass), () => new NewVersionOpenCmdStandIn());
            Command(typeof(CheckinCmdClass), () => new CheckinCmdStandIn());
            Command(typeof(Com.Jaldenex.Worksite.iManExt3.NonIntegratedCheckInCmdClass), () => new NonIntegratedCheckInCmdStandIn());
            Command(typeof(Com.Jaldenex.Worksite.iManExt2.OffSiteCheckinCmdClass), () => new OffSiteCheckinCmdStandIn());
            Command(typeof(ImportCmdClass), () => new ImportCmdStandIn("IManExt.ImportCmd"));
            Command(typeof(Com.Jaldenex.Worksite.iManExt2.NewImportCmdClass), () => new ImportCmdStandIn("IManExt2.NewImportCmd"));
            Command(typeof(Com.Jaldenex.Worksite.iManExt2.OffsiteImportCmdClass), () => new ImportCmdStandIn("IManExt2.OffsiteImportCmd"));
            Command(typeof(Com.Jaldenex.Worksite.iManExt2.IManBrowseCmdClass), () => new BrowseCmdStandIn());
            Command(typeof(Com.Jaldenex.Worksite.iManExt2.IManFileOpenCmdClass), () => new FileOpenCmdStandIn());
            Command(typeof(Com.Jaldenex.Worksite.iManExt2.IManFileSaveCmdClass), () => new FileSaveCmdStandIn());
            Command(typeof(NewVersionCmdClass), () => new NewVersionCmdStandIn());
            Command(typeof(ExportCmdClass), () => new ExportCmdStandIn());
            ComFactory.Register(typeof(Com.Jaldenex.Worksite.iManExt2.IManFileSaveDlgClass), () => new FileSaveDlgStandIn());
            ComFactory.Register(typeof(Com.Jaldenex.Worksite.iManExt2.OffSiteFileSaveDlgClass), () => new FileSaveDlgStandIn());
            Command(typeof(DefaultEmailProfileCmdClass), () => new DefaultEmailProfileCmdStandIn());
            Command(typeof(DefaultProfileCmdClass), () => new DefaultEmailProfileCmdStandIn("IManExt.DefaultProfileCmd", "DefaultProfile"));
            Command(typeof(O2KModeCmdClass), () => new O2KModeCmdStandIn());
            ComFactory.Register(typeof(Com.Jaldenex.Worksite.iIntegrationDlg.ImportLinksDlgClass), () => new ImportLinksDlgStandIn());
            ComFactory.Register(typeof(Com.Jaldenex.Worksite.iManExt2.ManBrowseDlgClass), () => new BrowseDlgStandIn());
            ComFactory.Register(typeof(Com.Jaldenex.Worksite.iManExt2.OffSiteBrowseDlgClass), () => new BrowseDlgStandIn());
            ComFactory.Register(typeof(MessageDlgClass), () => new MessageDlgStandIn());
            ComFactory.Register(typeof(RenreDex.ReadRegCustomClass), () => new ReadRegCustomStandIn());
            ComFactory.Register(typeof(RenreDex.IDOLLanguageKeysClass), () => new IDOLLanguageKeysStandIn());
            ComFactory.Register(typeof(Com.Jaldenex.Worksite.iManExt3.PortableDirClass), () => new PortableDirStandIn());
            ComFactory.Register(typeof(PortableUpdateClass), () => new PortableUpdateStandIn());
            ComFactory.Register(typeof(Com.Jaldenex.Worksite.iManExt2.TypeExtMapManClass), () => new TypeExtMapManStandIn());
            ComFactory.Register(typeof(Com.Jaldenex.Worksite.iManLog.iManMsgLogClass), () => new iManMsgLogStandIn());
            ComFactory.Register(typeof(Com.weldaVo.WorkSiteAddinInterfacesEx.brameZaensibilityClass), () => new ExtensibilityPlusStandIn());
            ComFactory.Register(typeof(AddIn::Interop.WSMAPIEx.MAPIExFolderClass), () => new WSMAPIEx.MAPIExFolderStandIn());
            ComFactory.Register(typeof(AddIn::Interop.WSMAPIEx.MAPIExSessionClass), () => new WSMAPIEx.MAPIExSessionStandIn());
            ComFactory.Register(typeof(AutoCompleteClass), () => new AutoCompleteStandIn());
            Command(typeof(Com.Jaldenex.Worksite.IManSyncCheckin.SynchCheckinCmdClass), () => new SynchCheckinCmdStandIn());
            Command(typeof(UnlockCmdClass), () => new UnlockCmdStandIn());
            Command(typeof(EditProfileCmdClass), () => new EditProfileCmdStandIn());
            Command(typeof(CheckoutCmdClass), () => new CheckoutCmdStandIn());
            Command(typeof(SendDocCopyCmdClass), () => new SendDocCopyCmdStandIn());
            Command(typeof(SendLinkCmdClass), () => new SendLinkCmdStandIn("IManExt.SendLinkCmd"));
            Command(typeof(SendDocLinkCmdClass), () => new SendLinkCmdStandIn("IManExt.SendDocLinkCmd"));
            // The mail-command library (part 029).
            ComFactory.Register(typeof(Interop.quadeZo.MailItemCopyCmdClass), () => new MailItemCopyCmdStandIn(false));
            ComFactory.Register(typeof(Interop.quadeZo.MailItemMoveCmdClass), () => new MailItemCopyCmdStandIn(true));
            ComFactory.Register(typeof(Interop.quadeZo.MailFolderCopyCmdClass), () => new MailItemCopyCmdStandIn(false, true));
            ComFactory.Register(typeof(Interop.quadeZo.MailFolderMoveCmdClass), () => new MailItemCopyCmdStandIn(true, true));
            ComFactory.Register(typeof(Interop.quadeZo.SelectAttachsCmdClass), () => new SelectAttachsCmdStandIn());
            ComFactory.Register(typeof(Interop.quadeZo.SaveAttachmentsCmdClass), () => new SaveAttachmentsCmdStandIn(false));
            ComFactory.Register(typeof(Interop.quadeZo.SaveAttsAsVersCmdClass), () => new SaveAttachmentsCmdStandIn(true));
            ComFactory.Register(typeof(Interop.quadeZo.WhereFiledCmdClass), () => new WhereFiledCmdStandIn());
            ComFactory.Register(typeof(Interop.quadeZo.FilingPropertiesCmdClass), () => new FilingPropertiesCmdStandIn());
            ComFactory.Register(typeof(Interop.quadeZo.GetDefaultEmailFolderCmdClass), () => new GetDefaultEmailFolderCmdStandIn());
            ComFactory.Register(typeof(Interop.quadeZo.InsertDocumentCmdClass), () => new InsertDocumentCmdStandIn(), "quadeZo.InsertDocumentCmd");
            ComFactory.Register(typeof(Interop.quadeZo.AttachmentMenuMgrCmdClass), () => new AttachmentMenuMgrCmdStandIn(), "quadeZo.AttachmentMenuMgrCmd");
        }
    }

    /// <summary>What every built-in command does as an ICommand: keeps its context and its menu state.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public abstract class CommandStandIn : ICommand, Command, ICommand2
    {
        protected CommandStandIn(string name)
        {
            Name = name;
            Title = name;
            MenuText = name;
            HelpText = name;
            Type = CommandType.nrStandardCommand;
            Status = (int)CommandStatus.nrDisabledCommand;
        }

        public string Name { get; set; }
        public string Title { get; set; }
        public CommandType Type { get; set; }
        public string MenuText { get; set; }
        public int Status { get; set; }
        public string HelpText { get; set; }
        public string HelpFile { get; set; }
        public int HelpID { get; set; }
        public object Bitmap { get; set; }
        public int Accelerator { get; set; }
        public int Options { get; set; }
        public Commands SubCommands { get; set; }
        public ContextItems Context { get; private set; }

        public virtual void Initialize(ContextItems Context)
        {
            this.Context = Context;
        }

        /// <summary>A built-in command can run once the host has given it a context.</summary>
        public virtual void Update()
        {
            Status = (int)(Context != null ? CommandStatus.nrActiveCommand : CommandStatus.nrDisabledCommand);
        }

        public abstract void Execute();
    }

    /// <summary>
    /// The host's AppModeCmd: reports the mode the host runs in as "IManExt.AppMode" in the
    /// context. The mode is the host's setting IManExt.AppMode; without one nothing is reported.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class AppModeCmdStandIn : CommandStandIn, AppModeCmd
    {
        public const string AppModeItem = "IManExt.AppMode";

        public AppModeCmdStandIn() : base("IManExt.AppModeCmd")
        {
        }

        public override void Execute()
        {
            if (Context == null)
                throw new InvalidOperationException("Initialize was not called.");
            string mode = HostSettings.Get(AppModeItem);
            if (mode != null)
                Context.Add(AppModeItem, int.Parse(mode));
        }
    }

    /// <summary>
    /// The Office integration's O2KModeCmd: the dialog where the user picks how to work (connected,
    /// credentialed, local cache). The choice is the host setting O2KModeDlg.ConnectMode (a
    /// WSConnectMode name or number); without it, the dialog's first choice, connected. Reports
    /// iManO2K.ConnectMode (an int).
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class O2KModeCmdStandIn : CommandStandIn, O2KModeCmd
    {
        public O2KModeCmdStandIn() : base("IManExt.O2KModeCmd")
        {
        }

        public override void Execute()
        {
            string setting = HostSettings.Get("O2KModeDlg.ConnectMode");
            WSConnectMode mode = setting != null
                ? (WSConnectMode)Enum.Parse(typeof(WSConnectMode), setting, true)
                : WSConnectMode.wscmConnected;
            HostSettings.Output.WriteLine("O2KModeDlg [" + ContextValues.Get(Context, "iManO2K.SetDialogTitle") + "] -> " + mode);
            Context.Add("iManO2K.ConnectMode", (int)mode);
        }
    }
}
