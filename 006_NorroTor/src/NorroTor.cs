using System;
using Com.Jaldenex.Worksite.iManExt;
using System.Windows.Forms;
using Microsoft.Win32;

namespace NorroTor
{
	public class  NorroTor: ICommand 
    {
        /// <summary>
        /// The context of the command. Gives information about the database,
        /// selected node, workspace, and more.
        /// </summary>
		private ContextItems _contextItems;

        /// <summary>
        /// The status of the command. Indicates whether the command is enabled
        /// or disabled in the UI.
        /// </summary>
		private CommandStatus _status;

        /// <summary>
        /// The type of the command.
        /// </summary>
		private CommandType   _type;

        /// <summary>
        /// The subcommands of the command. If the command is a parent command,
        /// these will be the child commands of the command.
        /// </summary>
		private  ICommands _subCommands;

        /// <summary>
        /// Name of the command.
        /// </summary>
		private string _name;

        /// <summary>
        /// Command title. Generally used to describe the command internally.
        /// </summary>
		private string _title;

        /// <summary>
        /// Command menu text. Generally used to describe the command in UI.
        /// </summary>
		private string _menuText;

        /// <summary>
        /// Text that describes what the command does. Usually used for ToolTips.
        /// </summary>
		private string _helpText;

        /// <summary>
        /// The help file where documentation for the command can be found.
        /// </summary>
		private string _helpFile;

        /// <summary>
        /// Pointer within the help file to the section that describes this
        /// command in detail.
        /// </summary>
		private string _helpID;

        /// <summary>
        /// The current database when running the command.
        /// </summary>
		private string _database;

        /// <summary>
        /// Various options to be set on the command.
        /// </summary>
		private Int64  _options;

        /// <summary>
        /// The accelerator to activate the command in the UI, usually from
        /// the keyboard.
        /// </summary>
		private Int64  _accelerator;

        /// <summary>
        /// The icon to represent the command. Used in buttons, menus, etc.
        /// </summary>
		private Int64  _bitmap;

        /// <summary>
        /// The current folder when running the command.
        /// </summary>
		private int    _folderID;
		/// <summary>
		/// The command begins disabled and shows its own name as title, menu text and help text. A
		/// failure here is shown in a message box instead of being thrown to the host.
		/// </summary>
		public NorroTor()
		{
			try 
			{
				this.Name = "NorroTor.NorroTor";
				this.Title = this.Name;
				this.Type = CommandType.ctCommand;
				// This stays disabled until the host calls Update, which enables it.
				this.Status = (int)CommandStatus.cmdDisabled;
				this.MenuText = this.Name;
				this.HelpText = this.Name;
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
		public void Initialize(ContextItems contextItems)
		{
			// This keeps the host's context for later use.
			this.Context = contextItems;
		}

		public void Execute()
		{
			try 
			{
				RegistryKey key = Registry.CurrentUser;
			}
			catch(System.Exception)
			{
			}
		}
		
		/// <summary>
		/// The host calls this to refresh the command's state. It sets the command enabled every
		/// time.
		/// </summary>
		public void Update()
		{
			try 
			{
				this._status = CommandStatus.cmdEnabled;
			}
			catch (System.Exception ex)
			{
				// The command is marked disabled before the exception is passed back to the host.
				this._status = CommandStatus.cmdDisabled;
				throw ex;
			}
		}
		 
		public CommandType Type
		{
			get 
			{
				return _type;
			}
			set 
			{
				_type = value;
			}
		}
		
		public ContextItems Context
		{
			get 
			{
				return this._contextItems;
			}
			set 
			{
				this._contextItems = value;
			}
		}
		
		public Commands SubCommands
		{
			get 
			{
				// A null field returns null. An ICommands that is not a Commands throws
				// InvalidCastException.
				return (Commands)this._subCommands;
			}
			set 
			{
				_subCommands = value;
			}
		}
		
		public string Name
		{
			get 
			{
				return this._name;
			}
			set 
			{
				this._name = value;
			}
		}
		
		public string Title
		{
			get 
			{
				return this._title;
			}
			set 
			{
				this._title = value;
			}
		}
		
		public string MenuText
		{
			get 
			{
				return this._menuText;
			}
			set 
			{
				this._menuText = value;
			}
		}
		
		public string HelpFile
		{
			get 
			{
				return this._helpFile;
			}
			set 
			{
				this._helpFile = value;
			}
		}
		
		public string HelpText
		{
			get 
			{
				return this._helpText;
			}
			set 
			{
				this._helpText = value;
			}
		}
		
		public Int32 HelpID
		{
			get 
			{
				// The ID is stored as text and parsed on every read. Before any set it is null,
				// and the read returns 0.
				return this._helpID == null ? 0 : Int32.Parse(this._helpID);
			}
			set 
			{
				this._helpID = value.ToString();
			}
		}
		
		public Int32 Status
		{
			get 
			{
				return (int)this._status;
			}
			set 
			{
				// Any integer is stored without a range check, even one that matches no
				// CommandStatus member.
				_status = (CommandStatus)value;
			}
		}
		
		public Int32 Options
		{
			get 
			{
				// The setter only takes an Int32, so this narrowing always returns the value that
				// was set.
				return (int)_options;
			}
			set 
			{
				this._options = value;
			}
		}
		
		public object Bitmap
		{
			get 
			{
				return this._bitmap;
			}
			set 
			{
				// The unboxing cast needs a boxed Int64. A boxed Int32 or any other type throws
				// InvalidCastException.
				this._bitmap = (Int64)value;	
			}
		}
		
		public int Accelerator
		{
			get 
			{
				// As with Options, only Int32 values reach the field, so the cast cannot lose
				// bits.
				return (int)this._accelerator;
			}
			set 
			{
				this._accelerator = value;
			}
		}
		
		public Int32 FolderID
		{
			get 
			{
				return this._folderID;
			}
			set 
			{
				this._folderID = value;
			}
		}
		
		public string Database
		{
			get 
			{
				return this._database;
			}
			set 
			{
				_database = value;
			}
		}
	}
}
