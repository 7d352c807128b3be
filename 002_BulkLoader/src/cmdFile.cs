/*
 * Provides a second COM-visible menu command that keeps only its host context and, when run, hands
 * all filing to a newly built cmdBulkLoader. Execute drives that inner command in the order a host
 * would: Initialize with this command's context, then Update, then Execute. Afterwards it releases
 * the inner command. Initialize must therefore run before Execute, or the inner command is
 * initialized with a null context.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.iManExt;
using Microsoft.Win32;

namespace BulkLoader
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	[ProgId("BulkLoader.cmdFile")]
	[Guid("A8564D46-9E97-46e2-A0C9-F2AA74F1AC7E")]
	public class cmdFile : ICommand
	{
		/// <summary>
		/// Backing fields for the ICommand properties below; each property only reads and writes
		/// its own field.
		/// </summary>
		private string commandMenuText = string.Empty;

		private int commandHelpId;

		private int commandStatus;

		private int commandOptions;

		private int commandAccelerator;

		private object CommandTag;

		private object commandLargeBitmap;

		private object commandBitmapEx;

		private object commandBitmap;

		private string commandHelpText = string.Empty;

		private string commandHelpFile = string.Empty;

		private Commands commandSubCommands;
		private string m_strCommandName = string.Empty;
		private string m_strCommandTitle = string.Empty;
		private string m_strCommandLabel = string.Empty;
		private CommandType m_enCommandType = CommandType.COMMAND_TYPE_MENUITEM;
		private RegistryHelper oOptions;
		private ContextItems m_contextItems;

		List<DispatchWrapper> nrtSessionsList = new List<DispatchWrapper>();


		public cmdFile()
		{
			this.TextLabel = "cmdFile";
			this.Name = "BulkLoader.cmdFile";
			this.Type = CommandType.COMMAND_TYPE_MENUITEM;
			this.MenuText = "cmdFile";
            oOptions = RegistryHelper.SingletonRegistryHelper();
			
		}

		/// <summary>Namespace.class.command name.</summary>
		
		public string Name
		{
			get
			{
				return m_strCommandName;
			}
			set
			{
				m_strCommandName = value;
			}
		}
		
		/// <summary>Determines appearance of tool bar button.</summary>
		public CommandType Type
		{
			get
			{
				return m_enCommandType;
			}
			set
			{
				m_enCommandType = value;
			}
		}

		/// <summary>Appears in toolbar mouseover.</summary>
		public string Title
		{
			get
			{
				return m_strCommandTitle;
			}
			set
			{
				m_strCommandTitle = value;
			}
		}

		/// <summary>Appears next to the toolbar icon if an icon is defined.</summary>
		public string TextLabel
		{
			get
			{
				return m_strCommandLabel;
			}
			set
			{
				m_strCommandLabel = value;
			}
		}
		
		public object Tag
		{
			get
			{
				return CommandTag;
			}
			set
			{
				CommandTag = value;
			}
		}


		public int Status
		{
			get
			{
				return commandStatus;
			}
			set
			{
				commandStatus = value;
			}
		}

		public int Options
		{
			get
			{
				return commandOptions;
			}
			set
			{
				commandOptions = value;
			}
		}

		public string MenuText
		{
			get
			{
				return commandMenuText;
			}
			set
			{
				commandMenuText = value;
			}
		}

		public object LargeBitmap
		{
			get
			{
				return commandLargeBitmap;
			}
			set
			{
				commandLargeBitmap = value;
			}
		}

		public string HelpText
		{
			get
			{
				return commandHelpText;
			}
			set
			{
				commandHelpText = value;
			}
		}

		public int HelpID
		{
			get
			{
				return commandHelpId;
			}
			set
			{
				commandHelpId = value;
			}
		}

		public string HelpFile
		{
			get
			{
				return commandHelpFile;
			}
			set
			{
				commandHelpFile = value;
			}
		}

		public ContextItems Context
		{
			get
			{
				return m_contextItems;
			}
		}

		public Commands SubCommands
		{
			get
			{
				return commandSubCommands;
			}
			set
			{
				// The setter ignores the assigned value and clears the field, so SubCommands stays
				// null.
				commandSubCommands = null;
			}
		}

		public object BitmapEx
		{
			get
			{
				return commandBitmapEx;
			}
		}

		public object Bitmap
		{
			get
			{
				return commandBitmap;
			}
			set
			{
				commandBitmap = value;
			}
		}

		public int Accelerator
		{
			get
			{
				return commandAccelerator;
			}
			set
			{
				commandAccelerator = value;
			}
		}

		/// <summary>
		/// Runs a fresh cmdBulkLoader for each click, so no filing state carries over between runs
		/// except the statics that cmdBulkLoader shares. Any exception from it is swallowed here.
		/// cmdBulkLoader also logs its own failures.
		/// </summary>
		public void Execute ()
		{
			ICommand cExec = null;
			try
			{
                cExec = new cmdBulkLoader();
                cExec.Initialize(Context);
                cExec.Update();
                cExec.Execute();
            }
            catch
			{
			}
			finally
			{
				if (cExec != null)
				{
					// A managed cmdBulkLoader is not a runtime-callable wrapper, so IsComObject
					// returns false for it and the finally normally just drops the reference.
					if (Marshal.IsComObject(cExec))
					{
						Marshal.ReleaseComObject(cExec);
					}
					cExec = null;
				}
			}
		}

		/// <summary>
		/// Only stores the context; the real setup happens in the inner command's Initialize during
		/// Execute.
		/// </summary>
		public void Initialize (ContextItems context)
		{
			try
			{
				m_contextItems = context;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Nothing needs refreshing; the method exists because ICommand declares it.
		/// </summary>
		public void Update()
		{
		}

	}
}
