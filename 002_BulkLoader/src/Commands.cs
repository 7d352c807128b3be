/*
 * Three COM-visible menu commands hand their work to cmdBulkLoader, each with a different flag
 * added to the shared context: cmdFileDelete adds the move-operation key, cmdFilePrint adds the
 * printing key, and cmdFilePrintDelete adds both. The host must call Initialize first, because it
 * stores the ContextItems that Execute later changes. Execute puts the flags into that same
 * context object, runs a fresh cmdBulkLoader through Initialize, Update and Execute, then removes
 * the flags and drops the loader. The property blocks only hold display and help metadata, and
 * Execute reads none of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;

namespace BulkLoader
{
    /// <summary>
    /// COM clients find this class through its Guid and ProgId once it is registered, so changing
    /// either value breaks any registration that uses the old one. ClassInterfaceType.None means
    /// clients reach the object only through the interfaces it implements, here ICommand.
    /// </summary>
    [Guid("9CCE072A-0AC6-47ad-B54E-4A6BEB13B505"),
    ClassInterface(ClassInterfaceType.None), ComVisible(true), ProgId("BulkLoader.cmdFileDelete")]
    public class cmdFileDelete : ICommand
    {
        #region Public Properties

        /// <summary>
        /// These properties are plain pass-throughs to the fields declared below, with no
        /// validation and no side effects.
        /// </summary>
        public string Name { get => m_strCommandName; set => m_strCommandName = value; }
        public CommandType Type { get => m_enCommandType; set => m_enCommandType = value; }
        public string Title { get => m_strCommandTitle; set => m_strCommandTitle = value; }
        public string TextLabel { get => m_strCommandLabel; set => m_strCommandLabel = value; }
        public object Tag { get => CommandTag; set => CommandTag = value; }
        public int Status { get => commandStatus; set => commandStatus = value; }
        public int Options { get => commandOptions; set => commandOptions = value; }
        public string MenuText { get => commandMenuText; set => commandMenuText = value; }
        public object LargeBitmap { get => commandLargeBitmap; set => commandLargeBitmap = value; }
        public string HelpText { get => commandHelpText; set => commandHelpText = value; }
        public int HelpID { get => commandHelpId; set => commandHelpId = value; }
        public string HelpFile { get => commandHelpFile; set => commandHelpFile = value; }
        /// <summary>
        /// Context has no setter, so only Initialize can fill it, and it is null until Initialize
        /// has run.
        /// </summary>
        public ContextItems Context {get => m_contextItems; }      
        public Commands SubCommands { get => commandSubCommands; set => commandSubCommands = null; }

        #endregion Public Properties

        private int commandHelpId = 0;
        private int commandStatus = 0;
        private int commandOptions = 0;
        private int commandAccelerator = 0;
        object CommandTag = null;
        object commandLargeBitmap = (object)null;
        object commandBitmapEx = (object)null;
        object commandBitmap = (object)null;
        string commandMenuText = string.Empty;
        string commandHelpText = string.Empty;
        string commandHelpFile = string.Empty;
        string m_strCommandName = string.Empty;
        string m_strCommandTitle = string.Empty;
        string m_strCommandLabel = string.Empty;

        RegistryHelper oOptions = null;

        /// <summary>
        /// The field initializer and the constructor both give this field the same NoContext value.
        /// </summary>
        CommandType m_enCommandType = CommandType.ibpCommandType_NoContext;
        Com.Jaldenex.Worksite.iManExt.ContextItems m_contextItems;
        List<System.Runtime.InteropServices.DispatchWrapper> nrtSessionsList = new List<System.Runtime.InteropServices.DispatchWrapper>();
        Com.Jaldenex.Worksite.iManExt.Commands commandSubCommands;

        /// <summary>
        /// The constructor fills the label, name and menu text; Name matches the ProgId in the
        /// class attributes.
        /// </summary>
        public cmdFileDelete()
        {
            TextLabel = "cmdFileDelete";
            Name = "BulkLoader.cmdFileDelete";
            Type = Com.Jaldenex.Worksite.iManExt.CommandType.ibpCommandType_NoContext;
            MenuText = "cmdFileDelete";
            oOptions = RegistryHelper.SingletonRegistryHelper();
        }

        public object BitmapEx => commandBitmapEx;
        public object Bitmap { get => commandBitmap; set => commandBitmap = value; }
        public int Accelerator { get => commandAccelerator; set => commandAccelerator = value; }

        /// <summary>
        /// Execute needs Initialize to have run first; if it has not, Context is null, Context.Add
        /// throws, and the empty catch ends the call without any loader work.
        /// </summary>
        public void Execute()
        {
            ICommand oBulkLoader = null;
            try
            {
                // A new loader is built on every run, so no loader state carries over from one
                // execution to the next.
                oBulkLoader = new BulkLoader.cmdBulkLoader();
                // The flag goes into the context before the loader's Initialize, so the loader
                // receives it in the context it is given. Because Context is the host's own
                // object, the host sees the key while the loader runs.
                Context.Add(Constants.ISMOVEOPERATION, true);

                // The calls follow the same Initialize, Update, Execute order that this class
                // expects from its own host.
                oBulkLoader.Initialize(Context);
                oBulkLoader.Update();
                oBulkLoader.Execute();
                // The key is removed only after the loader's Execute returns normally; if any
                // earlier step throws, control goes to the empty catch and the key stays in the
                // context.
                Context.Remove(Constants.ISMOVEOPERATION);
            }
            catch //Nothing we can really do about it
            { }
            finally
            {
                // Marshal.ReleaseComObject throws ArgumentException for an object that is not a
                // COM object, so IsComObject guards it; for a managed loader, only the reference
                // is cleared.
                if (oBulkLoader != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(oBulkLoader))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oBulkLoader);
                    oBulkLoader = null;
                }
            }
        }
        /// <summary>
        /// The context reference is stored as given, and Execute later adds and removes keys on
        /// that same object.
        /// </summary>
        public void Initialize(ContextItems context)
        {
            try
            {
                m_contextItems = context;
            }
            catch
            {
                //Nothing we can really do about it
            }
        }
        /// <summary>
        /// Update does nothing, because Execute depends only on the context stored by Initialize.
        /// </summary>
        public void Update()
        {
            // Do Nothing
        }
    }
    /// <summary>
    /// This command has the same lifecycle as cmdFileDelete, but it adds ISPRINTING to the context
    /// instead of ISMOVEOPERATION; its Guid and ProgId must stay unique among the three classes.
    /// </summary>
    [Guid("EB2CBD1E-01B0-4306-82A2-7FA88DD2855E"),
    ClassInterface(ClassInterfaceType.None), ComVisible(true), ProgId("BulkLoader.cmdFilePrint")]
    public class cmdFilePrint : ICommand
    {
        #region Public Properties

        public string Name { get => m_strCommandName; set => m_strCommandName = value; }
        public CommandType Type { get => m_enCommandType; set => m_enCommandType = value; }
        public string Title { get => m_strCommandTitle; set => m_strCommandTitle = value; }
        public string TextLabel { get => m_strCommandLabel; set => m_strCommandLabel = value; }
        public object Tag { get => CommandTag; set => CommandTag = value; }
        public int Status { get => commandStatus; set => commandStatus = value; }
        public int Options { get => commandOptions; set => commandOptions = value; }
        public string MenuText { get => commandMenuText; set => commandMenuText = value; }
        public object LargeBitmap { get => commandLargeBitmap; set => commandLargeBitmap = value; }
        public string HelpText { get => commandHelpText; set => commandHelpText = value; }
        public int HelpID { get => commandHelpId; set => commandHelpId = value; }
        public string HelpFile { get => commandHelpFile; set => commandHelpFile = value; }
        public ContextItems Context { get => m_contextItems; }
        public Commands SubCommands { get => commandSubCommands; set => commandSubCommands = null; }

        #endregion Public Properties

        private int commandHelpId = 0;
        private int commandStatus = 0;
        private int commandOptions = 0;
        private int commandAccelerator = 0;
        object CommandTag = null;
        object commandLargeBitmap = (object)null;
        object commandBitmapEx = (object)null;
        object commandBitmap = (object)null;
        string commandMenuText = string.Empty;
        string commandHelpText = string.Empty;
        string commandHelpFile = string.Empty;
        string m_strCommandName = string.Empty;
        string m_strCommandTitle = string.Empty;
        string m_strCommandLabel = string.Empty;

        RegistryHelper oOptions = null;

        CommandType m_enCommandType = CommandType.ibpCommandType_NoContext;
        Com.Jaldenex.Worksite.iManExt.ContextItems m_contextItems;
        List<System.Runtime.InteropServices.DispatchWrapper> nrtSessionsList = new List<System.Runtime.InteropServices.DispatchWrapper>();
        Com.Jaldenex.Worksite.iManExt.Commands commandSubCommands;

        /// <summary>
        /// The constructor sets the label, name and menu text to this command's identifiers; Name
        /// matches the ProgId.
        /// </summary>
        public cmdFilePrint()
        {
            TextLabel = "cmdFilePrint";
            Name = "BulkLoader.cmdFilePrint";
            Type = Com.Jaldenex.Worksite.iManExt.CommandType.ibpCommandType_NoContext;
            MenuText = "cmdFilePrint";
            oOptions = RegistryHelper.SingletonRegistryHelper();
        }
        public object BitmapEx => commandBitmapEx;
        public object Bitmap { get => commandBitmap; set => commandBitmap = value; }
        public int Accelerator { get => commandAccelerator; set => commandAccelerator = value; }
        /// <summary>
        /// Context must already be set by Initialize; otherwise the first Context.Add throws and
        /// the empty catch swallows it.
        /// </summary>
        public void Execute()
        {
            ICommand oBulkLoader = null;
            try
            {
                oBulkLoader = new BulkLoader.cmdBulkLoader();
                // The printing key is added before the loader's Initialize, so the loader receives
                // it in its context.
                Context.Add(Constants.ISPRINTING, true);

                oBulkLoader.Initialize(Context);
                oBulkLoader.Update();
                oBulkLoader.Execute();
                // This line is reached only if all three loader calls succeed; after an exception
                // the printing key stays in the host's context.
                Context.Remove(Constants.ISPRINTING);
            }
            catch //Nothing we can really do about it
            { }
            finally
            {
                // IsComObject stops ReleaseComObject from being called on a managed object, which
                // would throw.
                if (oBulkLoader != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(oBulkLoader))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oBulkLoader);
                    oBulkLoader = null;
                }
            }
        }
        /// <summary>
        /// The reference is kept as given, so Execute changes the caller's context directly.
        /// </summary>
        public void Initialize(ContextItems context)
        {
            try
            {
                m_contextItems = context;
            }
            catch
            {
                //Nothing we can really do about it
            }
        }
        public void Update()
        {
            // Do Nothing
        }
    }
    /// <summary>
    /// This command combines the other two: Execute adds both ISPRINTING and ISMOVEOPERATION before
    /// running the loader, then removes both.
    /// </summary>
    [Guid("D18CC05B-272B-412e-9D33-8EE3613C0E32"),
    ClassInterface(ClassInterfaceType.None), ComVisible(true), ProgId("BulkLoader.cmdFilePrintDelete")]
    public class cmdFilePrintDelete : ICommand
    {
        #region Public Properties

        public string Name { get => m_strCommandName; set => m_strCommandName = value; }
        public CommandType Type { get => m_enCommandType; set => m_enCommandType = value; }
        public string Title { get => m_strCommandTitle; set => m_strCommandTitle = value; }
        public string TextLabel { get => m_strCommandLabel; set => m_strCommandLabel = value; }
        public object Tag { get => CommandTag; set => CommandTag = value; }
        public int Status { get => commandStatus; set => commandStatus = value; }
        public int Options { get => commandOptions; set => commandOptions = value; }
        public string MenuText { get => commandMenuText; set => commandMenuText = value; }
        public object LargeBitmap { get => commandLargeBitmap; set => commandLargeBitmap = value; }
        public string HelpText { get => commandHelpText; set => commandHelpText = value; }
        public int HelpID { get => commandHelpId; set => commandHelpId = value; }
        public string HelpFile { get => commandHelpFile; set => commandHelpFile = value; }
        public ContextItems Context { get => m_contextItems; }
        public Commands SubCommands { get => commandSubCommands; set => commandSubCommands = null; }

        #endregion Public Properties

        private int commandHelpId = 0;
        private int commandStatus = 0;
        private int commandOptions = 0;
        private int commandAccelerator = 0;
        object CommandTag = null;
        object commandLargeBitmap = (object)null;
        object commandBitmapEx = (object)null;
        object commandBitmap = (object)null;
        string commandMenuText = string.Empty;
        string commandHelpText = string.Empty;
        string commandHelpFile = string.Empty;
        string m_strCommandName = string.Empty;
        string m_strCommandTitle = string.Empty;
        string m_strCommandLabel = string.Empty;

        RegistryHelper oOptions = null;

        CommandType m_enCommandType = CommandType.ibpCommandType_NoContext;
        Com.Jaldenex.Worksite.iManExt.ContextItems m_contextItems;
        List<System.Runtime.InteropServices.DispatchWrapper> nrtSessionsList = new List<System.Runtime.InteropServices.DispatchWrapper>();
        Com.Jaldenex.Worksite.iManExt.Commands commandSubCommands;

        public cmdFilePrintDelete()
        {
            TextLabel = "cmdFilePrintDelete";
            Name = "BulkLoader.cmdFilePrintDelete";
            Type = Com.Jaldenex.Worksite.iManExt.CommandType.ibpCommandType_NoContext;
            MenuText = "cmdFilePrintDelete";
            oOptions = RegistryHelper.SingletonRegistryHelper();
        }
        public object BitmapEx => commandBitmapEx;
        public object Bitmap { get => commandBitmap; set => commandBitmap = value; }
        public int Accelerator { get => commandAccelerator; set => commandAccelerator = value; }
        /// <summary>
        /// As in the other commands, Initialize must run first, or Context is null and the call
        /// ends in the empty catch.
        /// </summary>
        public void Execute()
        {
            ICommand oBulkLoader = null;
            try
            {
                oBulkLoader = new BulkLoader.cmdBulkLoader();
                // Both keys are present together when the loader is initialized. If ISPRINTING is
                // added but the second Add throws, the catch runs and the printing key is left
                // behind.
                Context.Add(Constants.ISPRINTING, true);
                Context.Add(Constants.ISMOVEOPERATION, true);

                oBulkLoader.Initialize(Context);
                oBulkLoader.Update();
                oBulkLoader.Execute();
                // Both keys are removed only after a normal return from the loader's Execute; if
                // an exception interrupts the sequence, both stay in the context.
                Context.Remove(Constants.ISPRINTING);
                Context.Remove(Constants.ISMOVEOPERATION);
            }
            catch //Nothing we can really do about it
            { }
            finally
            {
                // The loader reference is cleared whether or not the run succeeded; it is released
                // as a COM object only if it is one.
                if (oBulkLoader != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(oBulkLoader))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oBulkLoader);
                    oBulkLoader = null;
                }
            }
        }
        /// <summary>
        /// The stored reference is the same object that Execute adds its two keys to.
        /// </summary>
        public void Initialize(ContextItems context)
        {
            try
            {
                m_contextItems = context;
            }
            catch
            {
                //Nothing we can really do about it
            }
        }
        public void Update()
        {
            // Do Nothing
        }
    }
}
