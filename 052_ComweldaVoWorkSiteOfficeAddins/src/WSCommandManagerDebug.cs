/*
 * Adds entry and exit tracing through LogHelper around the operations of WSCommandManager: add-in
 * startup and shutdown, command-bar and ribbon setup, opening, saving, closing, printing and
 * WorkSite check-in. Most overrides call LogHelper.TraceEnter, then the base implementation with
 * the same arguments. They then call LogHelper.TraceExit with the result and the final values of
 * some ref parameters, and return the base result unchanged. The members are virtual, so any of
 * them that the base class calls on this instance comes back through these overrides, and traces
 * nest in call order. The class keeps no state of its own, and GetActiveDocumentFullName and
 * CustomWndProcOverridable forward without any tracing.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;
using MSO = Microsoft.Office.Core;
using MSWord = Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

using Com.weldaVo.WorkSiteAddinInterfaces;
using WSAddinsEx = Com.weldaVo.WorkSiteAddinInterfacesEx;
using Com.weldaVo.WorkSiteLib;


namespace Com.weldaVo.WorkSiteOfficeAddins
{
	/// <summary>
	/// Has no fields and adds no logic of its own. Each method is an override whose accessibility
	/// (public, internal or protected) must match the base declaration exactly, or it stops
	/// compiling.
	/// </summary>
	public class WSCommandManagerDebug : WSCommandManager
	{
		/// <summary>
		/// The base constructor runs before this body, so whatever WSCommandManager does while it
		/// is being built happens before the entry trace and is not bracketed by it.
		/// </summary>
		public WSCommandManagerDebug() : base()
		{
			LogHelper.TraceEnter();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// The COM add-in reference is logged on entry and again on exit, because the base receives
		/// it by ref and may assign a different object before returning.
		/// </summary>
		internal override bool SetApplicatioObject(Object application, ref Office.COMAddIn objComAddin)
		{
			LogHelper.TraceEnter(string.Format("ref objComAddin: {0}", objComAddin));
			// There is no try/finally around the base call. If it throws, TraceExit is skipped, so
			// an entry with no matching exit in the log points at an exception from this step.
			bool ret = base.SetApplicatioObject(application, ref objComAddin);
			LogHelper.TraceExit(string.Format("return: {0}, ref objComAddin: {1}", ret, objComAddin));
			return ret;
		}

		/// <summary>
		/// Only entry and exit are recorded, because the method has no arguments to show.
		/// </summary>
		internal override void OnStartUpdateUI()
		{
			LogHelper.TraceEnter();
			base.OnStartUpdateUI();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// Neither fileName nor oFile is written to the log, so the trace records that a save was
		/// handled but not which document it was.
		/// </summary>
		internal override void OnFileSaveDocument(string fileName, object oFile)
		{
			LogHelper.TraceEnter();
			base.OnFileSaveDocument(fileName, oFile);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// This method is public, unlike most members here, so callers outside the assembly also
		/// reach this traced override. The boolean from the base is logged and then returned
		/// unchanged.
		/// </summary>
		public override bool IsApplicationVisible()
		{
			LogHelper.TraceEnter();
			bool ret = base.IsApplicationVisible();
			LogHelper.TraceExit(string.Format("return: {0}", ret));
			return ret;
		}

		/// <summary>
		/// Creating and converting WorkSite files are traced as bare enter/exit pairs, with no
		/// arguments to record.
		/// </summary>
		internal override void WorkSiteFileNew()
		{
			LogHelper.TraceEnter();
			base.WorkSiteFileNew();
			LogHelper.TraceExit();
		}

		internal override void WorkSiteFileConvertGroup()
		{
			LogHelper.TraceEnter();
			base.WorkSiteFileConvertGroup();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// The name OnApplicatoinStartup must stay spelled exactly as in the base class, because an
		/// override must match the base member's name.
		/// </summary>
		internal override void OnApplicatoinStartup()
		{
			LogHelper.TraceEnter();
			base.OnApplicatoinStartup();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// The bObjectOrInteractive flag is passed to the base but is not included in either trace
		/// message.
		/// </summary>
		internal override void OnStartupComplete(bool bObjectOrInteractive)
		{
			LogHelper.TraceEnter();
			base.OnStartupComplete(bObjectOrInteractive);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// Shutdown and disconnection are bracketed the same way, so their order relative to the
		/// cleanup calls below can be read from the log.
		/// </summary>
		internal override void OnBeginShutdown()
		{
			LogHelper.TraceEnter();
			base.OnBeginShutdown();
			LogHelper.TraceExit();
		}

		internal override void OnDisconnection()
		{
			LogHelper.TraceEnter();
			base.OnDisconnection();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// The configuration manager and global caching setup are bracketed, so the log shows
		/// whether they ran and in what order relative to the startup hooks.
		/// </summary>
		internal override void InitializeConfigManager()
		{
			LogHelper.TraceEnter();
			base.InitializeConfigManager();
			LogHelper.TraceExit();
		}

		internal override void InitializeGlobalCaching()
		{
			LogHelper.TraceEnter();
			base.InitializeGlobalCaching();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// Cleanup of global caching gets its own pair of trace lines. When the base calls it
		/// during shutdown, the pair appears nested inside the shutdown entries.
		/// </summary>
		internal override void CleanupGlobalCaching()
		{
			LogHelper.TraceEnter();
			base.CleanupGlobalCaching();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// This override is protected rather than internal, matching the base declaration, so only
		/// WSCommandManager and its subclasses reach it.
		/// </summary>
		protected override void InitFileCloseHandler()
		{
			LogHelper.TraceEnter();
			base.InitFileCloseHandler();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// Building command menu items from the configuration settings is bracketed. Any group or
		/// button setup that the base calls from here on this instance shows up nested inside it.
		/// </summary>
		internal override void SetupCommandMenuItemsFromConfigSettings()
		{
			LogHelper.TraceEnter();
			base.SetupCommandMenuItemsFromConfigSettings();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// The boolean from setting up the command-bar groups is logged, so a group that fails to
		/// set up can be found in the trace.
		/// </summary>
		protected override bool SetupCommandbarGroups(Office.CommandBarPopup cmdBar, WSCommandGroups wsGroups)
		{
			LogHelper.TraceEnter();
			bool bRet = base.SetupCommandbarGroups(cmdBar, wsGroups);
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		protected override Office.CommandBar SetupToolbarGroup(WSCommandGroup wsGroup)
		{
			LogHelper.TraceEnter();
			// The toolbar CommandBar built by the base is returned as is; the exit trace records
			// its string form.
			Office.CommandBar ret = base.SetupToolbarGroup(wsGroup);
			LogHelper.TraceExit(string.Format("return value: {0}", ret.ToString()));
			return ret;
		}

		protected override bool SetupToolbarButtonGroup(MSO.CommandBar cmdBar, WSCommandButtons wsButtons)
		{
			LogHelper.TraceEnter();
			// This method receives an MSO.CommandBar, which is the same Microsoft.Office.Core type
			// as Office.CommandBar, because both aliases point at that namespace.
			bool bRet = base.SetupToolbarButtonGroup(cmdBar, wsButtons);
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		protected override Office.CommandBarControl SetupCommandGroup(Office.CommandBarPopup cmdBar, WSCommandGroup wsGroup)
		{
			LogHelper.TraceEnter();
			// The control created for the group is returned unchanged after its string form is
			// logged.
			Office.CommandBarControl ret = base.SetupCommandGroup(cmdBar, wsGroup);
			LogHelper.TraceExit(string.Format("return value: {0}", ret.ToString()));
			return ret;
		}

		protected override bool SetupCommandBarButtons(Office.CommandBarPopup cmdBarPopup, WSCommandButtons wsButtons)
		{
			LogHelper.TraceEnter();
			bool bRet = base.SetupCommandBarButtons(cmdBarPopup, wsButtons);
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		/// <summary>
		/// Refreshing the command buttons and the Outlook menubar after a status change are traced
		/// separately. A status change therefore produces one pair for each method the base
		/// actually calls.
		/// </summary>
		protected override void UpdateCommandButtonsOnStatusChange()
		{
			LogHelper.TraceEnter();
			base.UpdateCommandButtonsOnStatusChange();
			LogHelper.TraceExit();
		}

		internal override void UpdateOutlookMenubarOnStatusChange()
		{
			LogHelper.TraceEnter();
			base.UpdateOutlookMenubarOnStatusChange();
			LogHelper.TraceExit();
		}

		/// <summary>
		/// CleanupLeftoutFiles and CleanupLeftoutFile are traced independently. If the base
		/// implementation of the first calls the second on this instance, each file's cleanup
		/// appears as an enter/exit pair nested inside it, though fileName itself is not logged.
		/// </summary>
		internal override void CleanupLeftoutFiles()
		{
			LogHelper.TraceEnter();
			base.CleanupLeftoutFiles();
			LogHelper.TraceExit();
		}

		internal override void CleanupLeftoutFile(string fileName)
		{
			LogHelper.TraceEnter();
			base.CleanupLeftoutFile(fileName);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// wsCache is typed as object here and is forwarded to the base without being logged.
		/// </summary>
		internal override void UpdateGlobalCache(object wsCache)
		{
			LogHelper.TraceEnter();
			base.UpdateGlobalCache(wsCache);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// Removing all objects and the customized command groups and buttons are bracketed one
		/// level at a time. Calls the base makes into the protected helpers below therefore appear
		/// as nested pairs.
		/// </summary>
		internal override void CleanupAllObjects()
		{
			LogHelper.TraceEnter();
			base.CleanupAllObjects();
			LogHelper.TraceExit();
		}

		internal override void CleanUpCustomizedCmdGroupAndButtons()
		{
			LogHelper.TraceEnter();
			base.CleanUpCustomizedCmdGroupAndButtons();
			LogHelper.TraceExit();
		}

		protected override void CleanUpCustomizedCmdGroups(IWSCommandGroups wsGroups)
		{
			LogHelper.TraceEnter();
			base.CleanUpCustomizedCmdGroups(wsGroups);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// The group being removed is not logged, so the trace shows how many removals happened but
		/// not which groups were removed.
		/// </summary>
		protected override void RemoveGroupFromTheCollection(IWSCommandGroup wsGroup)
		{
			LogHelper.TraceEnter();
			base.RemoveGroupFromTheCollection(wsGroup);
			LogHelper.TraceExit();
		}

		protected override void CleanUpCustomizedCmdButtons(IWSCommandButtons wsButtons)
		{
			LogHelper.TraceEnter();
			base.CleanUpCustomizedCmdButtons(wsButtons);
			LogHelper.TraceExit();
		}

		internal override MiscUtils GetMiscUtils()
		{
			LogHelper.TraceEnter();
			// Accessors like this one log the object they return. string.Format renders a null
			// argument as an empty string, so a blank after "return value: " means the base
			// returned null.
			MiscUtils ret = base.GetMiscUtils();
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		internal override EnumApplicationMode GetConnectionMode()
		{
			LogHelper.TraceEnter();
			// string.Format prints the enum by its member name when the value is a defined member,
			// and as a number otherwise.
			EnumApplicationMode ret = base.GetConnectionMode();
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		internal override WorksitePropertiesBarEvent GetWSPropertiesBarEvent()
		{
			LogHelper.TraceEnter();
			WorksitePropertiesBarEvent ret = base.GetWSPropertiesBarEvent();
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		internal override brameZaensibility GetWSExtensibility()
		{
			LogHelper.TraceEnter();
			// This brameZaensibility comes from Com.weldaVo.WorkSiteAddinInterfaces.
			brameZaensibility ret = base.GetWSExtensibility();
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		internal override WSAddinsEx.brameZaensibility GetWSExtensibilityPlus()
		{
			LogHelper.TraceEnter();
			// This brameZaensibility goes through the WSAddinsEx alias, so it is a different type
			// from the one returned above even though the name is the same.
			WSAddinsEx.brameZaensibility ret = base.GetWSExtensibilityPlus();
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		/// <summary>
		/// Setting the DMS context on the extensibility object has no arguments or result, so only
		/// entry and exit are traced.
		/// </summary>
		internal override void ExtensibilitySetDMSContext()
		{
			LogHelper.TraceEnter();
			base.ExtensibilitySetDMSContext();
			LogHelper.TraceExit();
		}

		internal override WSCache GetGlobalWSCache()
		{
			LogHelper.TraceEnter();
			// The cache, options and events accessors follow the same pattern: the base object is
			// logged by its string form and returned unchanged.
			WSCache ret = base.GetGlobalWSCache();
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		internal override WSOptions GetWSOptions()
		{
			LogHelper.TraceEnter();
			WSOptions ret = base.GetWSOptions();
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		internal override WSEvents GetWSEvents()
		{
			LogHelper.TraceEnter();
			WSEvents ret = base.GetWSEvents();
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		internal override bool IsRibbonControl()
		{
			LogHelper.TraceEnter();
			bool bRet = base.IsRibbonControl();
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		/// <summary>
		/// The WSMailMerge argument is not logged. Only the fact that mail-merge handling ran, and
		/// when it returned, shows up in the trace.
		/// </summary>
		protected override void HandleMailMerge(WSMailMerge mmMerge)
		{
			LogHelper.TraceEnter();
			base.HandleMailMerge(mmMerge);
			LogHelper.TraceExit();
		}

		internal override bool IsOperatingInsideOtherContainer()
		{
			LogHelper.TraceEnter();
			bool bRet = base.IsOperatingInsideOtherContainer();
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		internal override void ResetMailMerge()
		{
			LogHelper.TraceEnter();
			base.ResetMailMerge();
			LogHelper.TraceExit();
		}

		protected override bool IsWSSession(IWSBaseInterface baseObject, ref bool Cancel)
		{
			// Cancel is printed before and after the base call. An entry of "ref Cancel: False"
			// followed by an exit of "ref Cancel: True" means the base set the flag.
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}", Cancel));
			bool bRet = base.IsWSSession(baseObject, ref Cancel);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}", bRet, Cancel));
			return bRet;
		}

		protected override bool IsWSOpenFiles(IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault)
		{
			// Both flags are logged on entry and exit. Comparing the two lines shows which of
			// Cancel and CancelDefault the base changed, for example CancelDefault going from
			// False to True.
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}, ref CancelDefault: {1}", Cancel, CancelDefault));
			bool bRet = base.IsWSOpenFiles(baseObject, ref Cancel, ref CancelDefault);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}, ref CancelDefault: {2}", bRet, Cancel, CancelDefault));
			return bRet;
		}

		protected override bool IsCheckinWSDocument(IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault, string ID)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}, ref CancelDefault: {1}", Cancel, CancelDefault));
			bool bRet = base.IsCheckinWSDocument(baseObject, ref Cancel, ref CancelDefault, ID);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}, ref CancelDefault: {2}", bRet, Cancel, CancelDefault));
			return bRet;
		}

		protected override bool IsWSFilesHandler(IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}, ref CancelDefault: {1}", Cancel, CancelDefault));
			bool bRet = base.IsWSFilesHandler(baseObject, ref Cancel, ref CancelDefault);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}, ref CancelDefault: {2}", bRet, Cancel, CancelDefault));
			return bRet;
		}

		/// <summary>
		/// The default value null for ID is taken from the static type at the call site. A call
		/// through a WSCommandManager reference therefore gets the base declaration's default, not
		/// this one.
		/// </summary>
		protected override bool IsWSFileHandler(IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault, string ID = null)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}, ref CancelDefault: {1}", Cancel, CancelDefault));
			bool bRet = base.IsWSFileHandler(baseObject, ref Cancel, ref CancelDefault, ID);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}, ref CancelDefault: {2}", bRet, Cancel, CancelDefault));
			return bRet;
		}

		protected override bool IsWSInsertFooter(IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}, ref CancelDefault: {1}", Cancel, CancelDefault));
			bool bRet = base.IsWSInsertFooter(baseObject, ref Cancel, ref CancelDefault);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}, ref CancelDefault: {2}", bRet, Cancel, CancelDefault));
			return bRet;
		}

		protected override bool HandleBaseInterface(IWSBaseInterface baseObject, ref bool Cancel, ref bool CancelDefault)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}, ref CancelDefault: {1}", Cancel, CancelDefault));
			// The Is... checks above share this trace layout, so one reading rule applies to all
			// of them: the exit line holds the values the caller will see.
			bool bRet = base.HandleBaseInterface(baseObject, ref Cancel, ref CancelDefault);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}, ref CancelDefault: {2}", bRet, Cancel, CancelDefault));
			return bRet;
		}

		/// <summary>
		/// noUI is passed through but not logged. Only Cancel is traced before and after connecting
		/// or disconnecting.
		/// </summary>
		protected override void ConnectDisconnectServer(IWSSession wsSession, bool noUI, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}", Cancel));
			base.ConnectDisconnectServer(wsSession, noUI, ref Cancel);
			LogHelper.TraceExit(string.Format("ref Cancel: {0}", Cancel));
		}

		internal override bool SnapConnect()
		{
			LogHelper.TraceEnter();
			// Both SnapConnect overloads pass LogHelper identical text, and isStartUp is not part
			// of it.
			bool bRet = base.SnapConnect();
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		internal override bool SnapConnect(bool isStartUp)
		{
			LogHelper.TraceEnter();
			bool bRet = base.SnapConnect(isStartUp);
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		/// <summary>
		/// The two permission checks log their boolean result. The trace shows whether a file
		/// operation or a save was allowed, but not why.
		/// </summary>
		internal override bool ShouldAllowFileOperation()
		{
			LogHelper.TraceEnter();
			bool bRet = base.ShouldAllowFileOperation();
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		internal override bool ShouldAllowFileSaveOperation()
		{
			LogHelper.TraceEnter();
			bool bRet = base.ShouldAllowFileSaveOperation();
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		/// <summary>
		/// There is no return value, so the exit trace carries only the two flags as the base left
		/// them.
		/// </summary>
		internal override void OpenFromWorkSite(IWSOpenFiles wsOpenFiles, ref bool Cancel, ref bool CancelDefault)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}, ref CancelDefault: {1}", Cancel, CancelDefault));
			base.OpenFromWorkSite(wsOpenFiles, ref Cancel, ref CancelDefault);
			LogHelper.TraceExit(string.Format("ref Cancel: {0}, ref CancelDefault: {1}", Cancel, CancelDefault));
		}

		protected override bool CheckinDocumentToWorkSite(IWSCheckinDocument wsCheckinDoc, ref bool Cancel, ref bool CancelDefault, string ID)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}, ref CancelDefault: {1}", Cancel, CancelDefault));
			// ID is forwarded to the base but left out of both messages.
			bool bRet = base.CheckinDocumentToWorkSite(wsCheckinDoc, ref Cancel, ref CancelDefault, ID);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}, ref CancelDefault: {2}", bRet, Cancel, CancelDefault));
			return bRet;
		}

		internal override bool SaveToWorkSite(EnumCheckinDisposition checkinType, EnumCheckinOption checkinOption, IWSCheckinDocument wsCheckinDoc, ref bool CancelDefault, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}, ref CancelDefault: {1}", Cancel, CancelDefault));
			// The flags go to the base in the order CancelDefault then Cancel, matching this
			// signature, while both messages print Cancel first. Read the labels, not the
			// positions.
			bool bRet = base.SaveToWorkSite(checkinType, checkinOption, wsCheckinDoc, ref CancelDefault, ref Cancel);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}, ref CancelDefault: {2}", bRet, Cancel, CancelDefault));
			return bRet;
		}

		internal override bool SaveToWorkSite(EnumCheckinDisposition checkinType, EnumCheckinOption checkinOption, IWSCheckinDocument wsCheckinDoc, int saveAsTypeIndex, ref bool CancelDefault, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}, ref CancelDefault: {1}", Cancel, CancelDefault));
			// This overload adds saveAsTypeIndex, which is forwarded but not logged. The trace
			// lines are otherwise the same as the shorter overload's.
			bool bRet = base.SaveToWorkSite(checkinType, checkinOption, wsCheckinDoc, saveAsTypeIndex, ref CancelDefault, ref Cancel);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}, ref CancelDefault: {2}", bRet, Cancel, CancelDefault));
			return bRet;
		}

		internal override bool SaveToWorkSiteOnClose(WSFile wsCurrentFile, EnumCheckinDisposition checkinType, EnumCheckinOption checkinOption, IWSCheckinDocument wsCheckinDoc, int saveAsTypeIndex, ref bool CancelDefault, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}, ref CancelDefault: {1}", Cancel, CancelDefault));
			// This close-time variant takes the current WSFile as well. Like the others, it logs
			// only the result and the two flags.
			bool bRet = base.SaveToWorkSiteOnClose(wsCurrentFile, checkinType, checkinOption, wsCheckinDoc, saveAsTypeIndex, ref CancelDefault, ref Cancel);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}, ref CancelDefault: {2}", bRet, Cancel, CancelDefault));
			return bRet;
		}

		internal override bool SaveToWorkSite(WSFile wsCurrentFile, EnumCheckinDisposition checkinType, EnumCheckinOption checkinOption, IWSCheckinDocument wsCheckinDoc, int saveAsTypeIndex, ref bool CancelDefault, ref bool Cancel, bool onClose)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}, ref CancelDefault: {1}", Cancel, CancelDefault));
			// The onClose argument is not logged, so this trace does not show whether the save
			// happened as part of closing the document.
			bool bRet = base.SaveToWorkSite(wsCurrentFile, checkinType, checkinOption, wsCheckinDoc, saveAsTypeIndex, ref CancelDefault, ref Cancel, onClose);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}, ref CancelDefault: {2}", bRet, Cancel, CancelDefault));
			return bRet;
		}

		protected override void RewriteAllWordOLELinks(MSWord.Document objActiveDocument)
		{
			LogHelper.TraceEnter();
			// The Word document whose OLE links are rewritten is not logged.
			base.RewriteAllWordOLELinks(objActiveDocument);
			LogHelper.TraceExit();
		}

		internal override bool GetSaveOptionBeforeCheckin(WSFile wsFile, ref EnumCheckinDisposition checkinType, ref IWSCheckinDocument wsCheckinDoc, int lSaveAsTypesIndex, ref int SaveAsFormat, ref string FormatID, ref WSFile wsNewFile, ref bool Cancel)
		{
			// Six ref values are printed on entry. The exit message has seven placeholders, the
			// result followed by the same six values, so a change the base makes to any of them is
			// visible.
			LogHelper.TraceEnter(string.Format("ref checkinType: {0}, ref wsCheckinDoc: {1}, ref SaveAsFormat: {2}, ref FormatID: {3}, ref wsNewFile: {4}, ref Cancel: {5}",
																								checkinType, wsCheckinDoc, SaveAsFormat, FormatID, wsNewFile, Cancel));
			// wsFile and lSaveAsTypesIndex are passed by value and are not logged.
			bool bRet = base.GetSaveOptionBeforeCheckin(wsFile, ref checkinType, ref wsCheckinDoc, lSaveAsTypesIndex, ref SaveAsFormat, ref FormatID, ref wsNewFile, ref Cancel);
			LogHelper.TraceExit(string.Format("return value: {0}, ref checkinType: {1}, ref wsCheckinDoc: {2}, ref SaveAsFormat: {3}, ref FormatID: {4}, ref wsNewFile: {5}, ref Cancel: {6}",
																								bRet, checkinType, wsCheckinDoc, SaveAsFormat, FormatID, wsNewFile, Cancel));
			return bRet;
		}

		internal override bool OnWorkSiteFileUnlock(string fileName, bool NoCmdUI, EnumAttemptFileOperation enumFileOp, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}", Cancel));
			// The file name, the NoCmdUI flag and the operation kind are not logged; only Cancel
			// and the result are traced.
			bool bRet = base.OnWorkSiteFileUnlock(fileName, NoCmdUI, enumFileOp, ref Cancel);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}", bRet, Cancel));
			return bRet;
		}

		protected override void FileClose(string FileFullName, bool ReadOnly, bool bUndoCheckout, bool bNewVersionOrDocument, bool bResetClipboard, bool boolForceAutoversionAfterClose_, bool SyncFileModifyTime)
		{
			LogHelper.TraceEnter();
			// None of the seven arguments is logged. Only the fact that the file was closed, and
			// when the call returned, is recorded.
			base.FileClose(FileFullName, ReadOnly, bUndoCheckout, bNewVersionOrDocument, bResetClipboard, boolForceAutoversionAfterClose_, SyncFileModifyTime);
			LogHelper.TraceExit();
		}

		protected override bool AttemptToUpdateWSFile(ref WSFile wsFile)
		{
			// wsFile is passed by ref, so the exit line shows the object the variable holds after
			// the base call. It differs from the entry value if the base assigned a new WSFile.
			LogHelper.TraceEnter(string.Format("ref wsFile: {0}", wsFile));
			bool bRet = base.AttemptToUpdateWSFile(ref wsFile);
			LogHelper.TraceExit(string.Format("return value: {0}, ref wsFile: {1}", bRet, wsFile));
			return bRet;
		}

		protected override bool AttemptToUpdateWSFile(ref WSFile wsFile, EnumAttemptFileOperation enumFileOp)
		{
			LogHelper.TraceEnter(string.Format("ref wsFile: {0}", wsFile));
			// enumFileOp is forwarded but not logged. The entry and exit messages match those of
			// the one-argument overload.
			bool bRet = base.AttemptToUpdateWSFile(ref wsFile, enumFileOp);
			LogHelper.TraceExit(string.Format("return value: {0}, ref wsFile: {1}", bRet, wsFile));
			return bRet;
		}

		protected override bool RequireResetClipboardOnFileClose(String FileFullName)
		{
			LogHelper.TraceEnter();
			// Whether the clipboard must be reset on close is logged as a boolean, without the
			// file name it was asked about.
			bool bRet = base.RequireResetClipboardOnFileClose(FileFullName);
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		/// <summary>
		/// The three withhold methods query, add and remove a withhold request for a file. Only the
		/// query's result is logged, and the file names are left out.
		/// </summary>
		internal override bool IsDocumentRequestedToWithhold(string strFileToInquire)
		{
			LogHelper.TraceEnter();
			bool bRet = base.IsDocumentRequestedToWithhold(strFileToInquire);
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		internal override void RequestWithholdRequestClose(string strActiveDocumentFullName)
		{
			LogHelper.TraceEnter();
			base.RequestWithholdRequestClose(strActiveDocumentFullName);
			LogHelper.TraceExit();
		}

		internal override void RemoveWithholdRequestClose(string strFileToRemoveWithholdRequest)
		{
			LogHelper.TraceEnter();
			base.RemoveWithholdRequestClose(strFileToRemoveWithholdRequest);
			LogHelper.TraceExit();
		}

		/// <summary>
		/// The two RequestClose overloads take five and seven booleans. Both forward their
		/// arguments to the base in the order received and log nothing but entry and exit.
		/// </summary>
		internal override void RequestClose(string strFileName, bool ReadOnly, bool UndoCheckout, bool bSyncFileModifyTime, bool boolForceAutoversionAfterClose)
		{
			LogHelper.TraceEnter();
			base.RequestClose(strFileName, ReadOnly, UndoCheckout, bSyncFileModifyTime, boolForceAutoversionAfterClose);
			LogHelper.TraceExit();
		}

		internal override void RequestClose(string strFileName, bool bReadOnly, bool UndoCheckout, bool bSyncFileModifyTime, bool bForceAutoversionAfterClose, bool bNewVersionOrDocument, bool bResetClipboard)
		{
			LogHelper.TraceEnter();
			base.RequestClose(strFileName, bReadOnly, UndoCheckout, bSyncFileModifyTime, bForceAutoversionAfterClose, bNewVersionOrDocument, bResetClipboard);
			LogHelper.TraceExit();
		}

		protected override bool HandleLocalFileSaveAs(object oLocalSave, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}", Cancel));
			// oLocalSave is not logged; Cancel is traced before and after the local Save As.
			bool bRet = base.HandleLocalFileSaveAs(oLocalSave, ref Cancel);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}", bRet, Cancel));
			return bRet;
		}

		protected override void FileCloseNewVersion(string strFileName, bool bReadOnly, bool bUndoCheckout, bool bNewVersionOrDocument, bool bResetClipboard, bool boolForceAutoversionAfterClose_)
		{
			LogHelper.TraceEnter();
			// None of the close options is logged, only entry and exit.
			base.FileCloseNewVersion(strFileName, bReadOnly, bUndoCheckout, bNewVersionOrDocument, bResetClipboard, boolForceAutoversionAfterClose_);
			LogHelper.TraceExit();
		}

		internal override bool SaveDocumentWatchFormatInstalled(string NewFileName, int fileFormat, string FormatID)
		{
			LogHelper.TraceEnter();
			// The overload without a document object and the one that takes objDocument log the
			// same result format. Neither logs fileFormat or FormatID.
			bool bRet = base.SaveDocumentWatchFormatInstalled(NewFileName, fileFormat, FormatID);
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		internal override bool SaveDocumentWatchFormatInstalled(object objDocument, string NewFileName, int fileFormat, string FormatID)
		{
			LogHelper.TraceEnter();
			bool bRet = base.SaveDocumentWatchFormatInstalled(objDocument, NewFileName, fileFormat, FormatID);
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		internal override bool HandleAutoVersioning(Object objDocumentBeingClosed, string strDocumentBeingClosed, ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}", Cancel));
			// The document being closed is not logged. Cancel on exit shows whether
			// auto-versioning asked for the close to be cancelled.
			bool bRet = base.HandleAutoVersioning(objDocumentBeingClosed, strDocumentBeingClosed, ref Cancel);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}", bRet, Cancel));
			return bRet;
		}

		/// <summary>
		/// The pending-close and cleanup-on-shutdown lists are updated without logging the file
		/// name, the PendingDoc or nReason.
		/// </summary>
		internal override void AddFileToPendingCloseList(string FileFullName, PendingDoc _pendingDoc)
		{
			LogHelper.TraceEnter();
			base.AddFileToPendingCloseList(FileFullName, _pendingDoc);
			LogHelper.TraceExit();
		}

		internal override void AddFileToCleanupOnShutdownList(string FileFullName, int nReason)
		{
			LogHelper.TraceEnter();
			base.AddFileToCleanupOnShutdownList(FileFullName, nReason);
			LogHelper.TraceExit();
		}

		internal override bool RemoveCloseRequest(string FileFullName)
		{
			LogHelper.TraceEnter();
			// The result of removing a close request is logged, which shows whether the base
			// reported success for the file.
			bool bRet = base.RemoveCloseRequest(FileFullName);
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		internal override bool ShowLocalSave(ref bool Cancel)
		{
			LogHelper.TraceEnter(string.Format("ref Cancel: {0}", Cancel));
			// Cancel is traced on both sides of showing the local save.
			bool bRet = base.ShowLocalSave(ref Cancel);
			LogHelper.TraceExit(string.Format("return value: {0}, ref Cancel: {1}", bRet, Cancel));
			return bRet;
		}

		internal override void OnHandlingPendingFiles(bool isOnShutDown)
		{
			LogHelper.TraceEnter();
			// isOnShutDown is not logged, so the trace does not tell a shutdown pass over the
			// pending files from a normal one.
			base.OnHandlingPendingFiles(isOnShutDown);
			LogHelper.TraceExit();
		}

		internal override void ReleaseWorkSiteDocument(string fileFullName)
		{
			LogHelper.TraceEnter();
			base.ReleaseWorkSiteDocument(fileFullName);
			LogHelper.TraceExit();
		}

		internal override bool IsDocumentChangingNames()
		{
			LogHelper.TraceEnter();
			bool bRet = base.IsDocumentChangingNames();
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		internal override bool SelectDataHeaderSourceDocument(object owner, string strSelectionDialogCaption, ref string FileName, ref bool bReadOnly)
		{
			// The file name and the read-only flag are traced before and after the selection. An
			// empty FileName on exit means the base left the string empty or null.
			LogHelper.TraceEnter(string.Format("ref FileName: {0}, ref bReadOnly: {1}", FileName, bReadOnly));
			bool bRet = base.SelectDataHeaderSourceDocument(owner, strSelectionDialogCaption, ref FileName, ref bReadOnly);
			LogHelper.TraceExit(string.Format("return value: {0}, ref FileName: {1}, ref bReadOnly: {2}", bRet, FileName, bReadOnly));
			return bRet;
		}

		internal override bool GetFilePrintHandler()
		{
			LogHelper.TraceEnter();
			bool bRet = base.GetFilePrintHandler();
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		protected override bool FilePrint(string fileName, ref int nNumberOfPages, ref bool CancelDefault)
		{
			// The page count goes in and out by ref, so an entry of "ref nNumberOfPages: 0" and an
			// exit showing a higher number means the base filled it in.
			LogHelper.TraceEnter(string.Format("ref nNumberOfPages: {0}, ref CancelDefault: {1}", nNumberOfPages, CancelDefault));
			bool ret = base.FilePrint(fileName, ref nNumberOfPages, ref CancelDefault);
			LogHelper.TraceExit(string.Format("return value: {0}, ref nNumberOfPages: {1}, ref CancelDefault: {2}", ret, nNumberOfPages, CancelDefault));
			return ret;
		}

		internal override bool FilePrintOut(string FileName, int printedPages)
		{
			LogHelper.TraceEnter();
			// printedPages is passed by value and is not logged, only the boolean result.
			bool bRet = base.FilePrintOut(FileName, printedPages);
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		internal override bool IsHandlePrintJobRequired(Object doc, bool boolPromptIfNotConnected_, ref bool boolContinuePrinting_)
		{
			// Only the ref flag boolContinuePrinting_ is logged; boolPromptIfNotConnected_ is
			// forwarded silently.
			LogHelper.TraceEnter(string.Format("ref boolContinuePrinting_: {0}", boolContinuePrinting_));
			bool bRet = base.IsHandlePrintJobRequired(doc, boolPromptIfNotConnected_, ref boolContinuePrinting_);
			LogHelper.TraceExit(string.Format("return value: {0}, ref boolContinuePrinting_: {1}", bRet, boolContinuePrinting_));
			return bRet;
		}

		internal override void UpdateCommandbarGroups(Office.CommandBarPopup cmdBar, WSCommandGroups wsGroups)
		{
			LogHelper.TraceEnter();
			// Updating the command-bar groups has no result, unlike setting them up, so only entry
			// and exit are recorded.
			base.UpdateCommandbarGroups(cmdBar, wsGroups);
			LogHelper.TraceExit();
		}

		protected override Office.CommandBarControl UpdateCommandGroup(Office.CommandBarPopup cmdBar, WSCommandGroup wsGroup)
		{
			LogHelper.TraceEnter();
			// The updated control is passed to string.Format directly, so a null control is
			// printed as an empty value.
			Office.CommandBarControl ret = base.UpdateCommandGroup(cmdBar, wsGroup);
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		internal override void OnRibbonLoaded(MSO.IRibbonUI ribbon)
		{
			LogHelper.TraceEnter();
			// The ribbon object passed at load time is forwarded without being logged.
			base.OnRibbonLoaded(ribbon);
			LogHelper.TraceExit();
		}

		internal override void OnWorkSiteAction(MSO.IRibbonControl ribbonControl)
		{
			LogHelper.TraceEnter();
			// There are three OnWorkSiteAction overloads. This ribbon-control one traces nothing
			// beyond entry and exit, while the ID-based ones also trace CancelDefault.
			base.OnWorkSiteAction(ribbonControl);
			LogHelper.TraceExit();
		}

		internal override void OnWorkSiteAction(string ID, ref bool CancelDefault)
		{
			LogHelper.TraceEnter(string.Format("ref CancelDefault: {0}", CancelDefault));
			base.OnWorkSiteAction(ID, ref CancelDefault);
			LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
		}

		protected override void OnWorkSiteAction(string assemblyName, string onAction, string ID, ref bool CancelDefault)
		{
			LogHelper.TraceEnter(string.Format("ref CancelDefault: {0}", CancelDefault));
			// assemblyName, onAction and ID are not logged, so the trace shows the CancelDefault
			// change but not which action caused it.
			base.OnWorkSiteAction(assemblyName, onAction, ID, ref CancelDefault);
			LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
		}

		internal override ArrayList OnUpdateProfileInfoBar()
		{
			LogHelper.TraceEnter();
			ArrayList aRet = base.OnUpdateProfileInfoBar();
			// ArrayList does not override ToString, so the exit trace shows the type name rather
			// than the entries of the profile info bar.
			LogHelper.TraceExit(string.Format("return value: {0}", aRet));
			return aRet;
		}

		protected override void OnFilePrint(ref bool CancelDefault)
		{
			// The file menu handlers below all trace CancelDefault on both sides, which shows
			// whether the base suppressed the default Office behavior.
			LogHelper.TraceEnter(string.Format("ref CancelDefault: {0}", CancelDefault));
			base.OnFilePrint(ref CancelDefault);
			LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
		}

		protected override void OnFileSave(ref bool CancelDefault)
		{
			LogHelper.TraceEnter(string.Format("ref CancelDefault: {0}", CancelDefault));
			base.OnFileSave(ref CancelDefault);
			LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
		}

		protected override void UpdateProfile()
		{
			LogHelper.TraceEnter();
			base.UpdateProfile();
			LogHelper.TraceExit();
		}

		protected override bool HasFormatChanged()
		{
			LogHelper.TraceEnter();
			bool bRet = base.HasFormatChanged();
			// Whether the document format has changed is logged as a boolean.
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		internal override void OnWSToggleButtonAction(MSO.IRibbonControl ribbonControl, bool getPressed)
		{
			LogHelper.TraceEnter();
			// getPressed is forwarded but not logged.
			base.OnWSToggleButtonAction(ribbonControl, getPressed);
			LogHelper.TraceExit();
		}

		internal override string GetWSHelperText(MSO.IRibbonControl ribbonControl)
		{
			LogHelper.TraceEnter();
			// The helper text is logged exactly as the base returns it; a null text prints as an
			// empty value.
			string ret = base.GetWSHelperText(ribbonControl);
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		internal override void OnMSOfficeAction(string id, ref bool CancelDefault)
		{
			// The command id is not logged, only CancelDefault before and after.
			LogHelper.TraceEnter(string.Format("ref CancelDefault: {0}", CancelDefault));
			base.OnMSOfficeAction(id, ref CancelDefault);
			LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
		}

		protected override void OnFilePrintPreview(ref bool CancelDefault)
		{
			LogHelper.TraceEnter(string.Format("ref CancelDefault: {0}", CancelDefault));
			base.OnFilePrintPreview(ref CancelDefault);
			LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
		}

		protected override void OnFileSendAsAttachment(ref bool CancelDefault)
		{
			LogHelper.TraceEnter(string.Format("ref CancelDefault: {0}", CancelDefault));
			base.OnFileSendAsAttachment(ref CancelDefault);
			LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
		}

		protected override void OnActionConvert(ref bool CancelDefault)
		{
			LogHelper.TraceEnter(string.Format("ref CancelDefault: {0}", CancelDefault));
			base.OnActionConvert(ref CancelDefault);
			LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
		}

		internal override void FirePreCommandExecute(object baseObject)
		{
			// The pre- and post-command notifications are traced without their arguments. Cancel
			// in the post notification is by value, so the base cannot change it for the caller.
			LogHelper.TraceEnter();
			base.FirePreCommandExecute(baseObject);
			LogHelper.TraceExit();
		}

		internal override void FirePostCommandExecute(bool Cancel, object baseObject)
		{
			LogHelper.TraceEnter();
			base.FirePostCommandExecute(Cancel, baseObject);
			LogHelper.TraceExit();
		}

		internal override void OnRefreshWSObject(string strMoniker)
		{
			LogHelper.TraceEnter();
			// strMoniker is not written to the log.
			base.OnRefreshWSObject(strMoniker);
			LogHelper.TraceExit();
		}

		internal override string OnOpenDocument(string fileName, object oFile, bool checkActiveFile)
		{
			LogHelper.TraceEnter();
			// The string the base returns for the opened document is logged. The input fileName is
			// not, so the two cannot be compared in the trace.
			string ret = base.OnOpenDocument(fileName, oFile, checkActiveFile);
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		internal override string OnUpdateLinks(string fileName, EnumUpdateFrom updateFrom)
		{
			LogHelper.TraceEnter();
			// Link updates log the resulting string but not the update source updateFrom.
			string ret = base.OnUpdateLinks(fileName, updateFrom);
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		internal override void OnCloseLinks(string fileName, object oFile)
		{
			LogHelper.TraceEnter();
			base.OnCloseLinks(fileName, oFile);
			LogHelper.TraceExit();
		}

		internal override string OnCloseDocument(string fileName, Object oFile)
		{
			LogHelper.TraceEnter();
			// The path returned for the closed document is logged; a null path prints as an empty
			// value.
			String strRetPath = base.OnCloseDocument(fileName, oFile);
			LogHelper.TraceExit(string.Format("return value: {0}", strRetPath));
			return strRetPath;
		}

		internal override object GetActiveWindow()
		{
			LogHelper.TraceEnter();
			// The active window comes back as object and is logged by its string form.
			Object objRet = base.GetActiveWindow();
			LogHelper.TraceExit(string.Format("return value: {0}", objRet));
			return objRet;
		}

		internal override void GetActiveDocumentFullName(ref string strFileName, out object oFile)
		{
			// Forwards without tracing. The out parameter oFile is assigned by the base call,
			// which meets C#'s rule that an out parameter must be set before the method returns.
			base.GetActiveDocumentFullName(ref strFileName, out oFile);
		}

		internal override void ConnectAnyRegisteredSession(string strFileName)
		{
			LogHelper.TraceEnter();
			// strFileName is not logged; the trace only shows that connecting a registered session
			// was attempted for some file.
			base.ConnectAnyRegisteredSession(strFileName);
			LogHelper.TraceExit();
		}

		protected override void InstallOfficeDocumentAddin(object application)
		{
			// Installing and uninstalling the Office document add-in are bracketed. The
			// application object passed to install is not logged.
			LogHelper.TraceEnter();
			base.InstallOfficeDocumentAddin(application);
			LogHelper.TraceExit();
		}

		protected override void UninstallOfficeDocumentAddin()
		{
			LogHelper.TraceEnter();
			base.UninstallOfficeDocumentAddin();
			LogHelper.TraceExit();
		}

		public override string GetRefreshWindowName()
		{
			LogHelper.TraceEnter();
			// This method is public, like IsApplicationVisible. The window name is logged and
			// returned unchanged.
			String strRet = base.GetRefreshWindowName();
			LogHelper.TraceExit(string.Format("return value: {0}", strRet));
			return strRet;
		}

		internal override void OnDeleteDoc(string fileName, object oFile, bool bZeroByte)
		{
			LogHelper.TraceEnter();
			// bZeroByte is not logged, so the trace does not show whether a zero-byte document was
			// deleted.
			base.OnDeleteDoc(fileName, oFile, bZeroByte);
			LogHelper.TraceExit();
		}

		protected override IWSBaseInterface GetFileConversionHandler()
		{
			LogHelper.TraceEnter();
			// The conversion handler is returned as IWSBaseInterface and logged by its string
			// form.
			IWSBaseInterface ret = base.GetFileConversionHandler();
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		protected override void _startTimer_Tick_Overridable(object sender, EventArgs e)
		{
			// The timer tick handlers are traced on every call, so while a timer runs, each tick
			// adds an enter/exit pair to the log.
			LogHelper.TraceEnter();
			base._startTimer_Tick_Overridable(sender, e);
			LogHelper.TraceExit();
		}

		protected override void _uiTimer_Tick_Overridable(object sender, EventArgs e)
		{
			LogHelper.TraceEnter();
			base._uiTimer_Tick_Overridable(sender, e);
			LogHelper.TraceExit();
		}

		internal override IntPtr CustomWndProcOverridable(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
		{
			// Forwards window messages straight to the base with no tracing, so message traffic
			// through this hook adds nothing to the log.
			return base.CustomWndProcOverridable(hWnd, msg, wParam, lParam);
		}


		protected override void oBtn_Click_Overridable(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
		{
			// The clicked button is not logged, only CancelDefault before and after the base
			// handles the click.
			LogHelper.TraceEnter(string.Format("ref CancelDefault: {0}", CancelDefault));
			base.oBtn_Click_Overridable(Ctrl, ref CancelDefault);
			LogHelper.TraceExit(string.Format("ref CancelDefault: {0}", CancelDefault));
		}

		internal override bool IsInOfficeEventHandling()
		{
			LogHelper.TraceEnter();
			// The result says whether an Office event is being handled at the time of the call. It
			// is logged and then returned unchanged.
			bool inEvent = base.IsInOfficeEventHandling();
			
			LogHelper.TraceExit(string.Format("return value: {0}", inEvent));

			return inEvent;
		}

		internal override string EditWSProtectedFile(string fileName, object oFile, ref bool cancelDefault)
		{
			LogHelper.TraceEnter();
			// cancelDefault is passed by ref but is not logged; only the returned string is
			// traced.
			string ret = base.EditWSProtectedFile(fileName, oFile, ref cancelDefault);
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		internal override bool IsStartupCompleted()
		{
			LogHelper.TraceEnter();
			// Whether startup has completed is logged as the base reports it.
			bool bRet = base.IsStartupCompleted();
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		internal override void OnWorkSiteOpenControlAction(MSO.IRibbonControl ribbonControl)
		{
			LogHelper.TraceEnter();
			base.OnWorkSiteOpenControlAction(ribbonControl);
			LogHelper.TraceExit();
		}

		internal override void OnWorkSiteOpenControlPressed(MSO.IRibbonControl ribbonControl, bool pressed)
		{
			// The pressed state is logged on entry; the ribbon control itself is not.
			LogHelper.TraceEnter(string.Format("pressed: {0}", pressed));
			base.OnWorkSiteOpenControlPressed(ribbonControl, pressed);
			LogHelper.TraceExit();
		}

		internal override void OnBackStageHide(object contextObject)
		{
			// The entry message is labelled "OnBackStageHide" rather than with a parameter name,
			// and shows contextObject's string form.
			LogHelper.TraceEnter(string.Format("OnBackStageHide: {0}", contextObject));
			base.OnBackStageHide(contextObject);
			LogHelper.TraceExit();
		}

		internal override bool GetFilePathForNewDocument(WSFile wsFile, ref IWSCheckinDocument wsCheckinDoc, ref int lSaveAsTypesIndex, ref WSFile wsNewFile, ref bool Cancel)
		{
			LogHelper.TraceEnter();
			// Only the result is logged. wsCheckinDoc, lSaveAsTypesIndex, wsNewFile and Cancel can
			// be changed by the base through ref, but neither message records them.
			bool bRet = base.GetFilePathForNewDocument(wsFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref wsNewFile, ref Cancel);
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		internal override bool GetFilePathForNewVersion(WSFile wsFile, ref IWSCheckinDocument wsCheckinDoc, ref int lSaveAsTypesIndex, ref WSFile wsNewFile, ref bool Cancel)
		{
			LogHelper.TraceEnter();
			// The new-version path lookup follows the same pattern as the new-document one: the
			// result is traced, the ref arguments are not.
			bool bRet = base.GetFilePathForNewVersion(wsFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref wsNewFile, ref Cancel);
			LogHelper.TraceExit(string.Format("return value: {0}", bRet));
			return bRet;
		}

		internal override EnumCheckinDisposition GetDocumentSaveAsOption(WSFile wsFile, ref IWSCheckinDocument wsCheckinDoc, ref int lSaveAsTypesIndex, ref bool Cancel)
		{
			LogHelper.TraceEnter();
			// The chosen check-in disposition is logged by its enum name. The ref index and Cancel
			// that the base may set are not traced.
			EnumCheckinDisposition ret = base.GetDocumentSaveAsOption(wsFile, ref wsCheckinDoc, ref lSaveAsTypesIndex, ref Cancel);
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

		internal override EnumCheckinDisposition GetDocumentReplaceOriginalOption(WSFile wsFile, ref IWSCheckinDocument wsCheckinDoc)
		{
			LogHelper.TraceEnter();
			// Only the disposition is logged; wsCheckinDoc, which the base receives by ref, is
			// left out of the trace.
			EnumCheckinDisposition ret = base.GetDocumentReplaceOriginalOption(wsFile, ref wsCheckinDoc);
			LogHelper.TraceExit(string.Format("return value: {0}", ret));
			return ret;
		}

	}
}
