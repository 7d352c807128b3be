/*
 * Runs a Word mail-merge dialog that lets the user choose a main document type, a data source and
 * a header source for the active Word document, and shows their names in three labels. The host
 * sets the Word application and the command manager before the form loads; Load then records the
 * starting window, restores the saved screen position from the current user's registry and fills
 * the labels. The menu handlers go through SetMainMergeDocument, which may first open a document
 * through a registered open handler. The data and header buttons run a selection dialog and then
 * Word's OpenDataSource or OpenHeaderSource. After each change InitializeLabels re-reads the merge
 * state to set labels and buttons, and CloseDialog saves the position, restores focus and asks the
 * command manager to reset its mail-merge state.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddins.Properties;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
	/// <summary>
	/// Mail merge dialog for selecting the main, data and header documents.
	/// </summary>
	[ComVisible(true)]
	[Guid("0AF1A0F2-AC01-4204-8AAD-6D29214EFFAA")]
	[ProgId("Com.weldaVo.WorkSiteOfficeAddins.WSMailMerge")]
	[ClassInterface(ClassInterfaceType.None)]
	[DefaultMember("Name")]
	public class WSMailMerge : LocalizableWSMailMerge, IWSBaseInterface
	{
		/// <summary>
		/// Result of the last main-document selection; while it is eMMNoDoc, SetMainMergeDocument
		/// makes no change to the document.
		/// </summary>
		private EnumMMMainDocumentSelection lSelMain;
		/// <summary>
		/// Set to true only by the envelopes menu, reset by Load and the catalog menu, and consumed
		/// once by PromptForCreateEnvelopeIfNeeded.
		/// </summary>
		private bool m_bNeedsEnvelopePrompt = false;
		/// <summary>
		/// Tells the selection dialog whether a data or a header document is being chosen; it is
		/// also exposed through the EnumMMSelection property.
		/// </summary>
		private EnumMMSelection m_lMMSelection = EnumMMSelection.eMMNone;

		// retain the starting window to restore focus back to
		private Microsoft.Office.Interop.Word.Window wndStartingWindow = null;


		// Variables used to see if we are adding the controls and setting the values or if it is just 
		// randomly changing when the user clicks.
		private bool bInitWindow = false;

		/// <summary>
		/// Every handler uses this without a null check, so WordApplication or ApplicationObject
		/// must be set before the form loads.
		/// </summary>
		private Microsoft.Office.Interop.Word.Application m_wdApp = null;
		/// <summary>
		/// Assigned through the WSCommandManager property, which also fetches the events, options
		/// and utility objects from it.
		/// </summary>
		private WSCommandManager _wsCmdMgr = null;
		private MiscUtils _miscUtils;
		private WSOptions _wsOptions;
		private WSEvents _wsEvents = null;
		private IWSCache _wsCache;
		private int m_ParentWindowHandle;

		private string m_caption = null;
		private bool m_StatusChanged;
		private string m_sImage = null;
		private string m_sMask = null;
		private bool m_Enabled;
		private bool m_Visible;
		private EnumApplicationMode _applicationMode;
		private string m_helpFile;
		private string m_helpID;
		private string m_sApplicationName = null;

		/// <summary>
		/// Passed by ref to fill the optional COM parameters of the Word calls that are left at
		/// their defaults.
		/// </summary>
		private object missing = System.Type.Missing; //This is a default param. 
		/// <summary>
		/// In the data and header handlers this error is treated as a cancelled command, and the
		/// file just fetched is cleaned up.
		/// </summary>
		private const int ERR_COMMAND_FAILED = -2146824090; //Command Failed.

		//remember the window position for next usage
		private bool m_bRememberPosition = false;

		private string m_sLabel;
		private string m_sDescription;
		private string m_sScreentip;
		private string m_sSupertip;


		public WSMailMerge()
		{
			lblMainDoc.Text = "";
			lblHeaderDoc.Text = "";
			lblDataDoc.Text = "";

			lSelMain = EnumMMMainDocumentSelection.eMMNoDoc;
			m_lMMSelection = EnumMMSelection.eMMNone;

			m_ParentWindowHandle = 0;
			m_Enabled = true;
			m_Visible = true;
			m_StatusChanged = false;
			m_caption = null;
			m_sImage = null;
			m_sMask = null;
			m_sApplicationName = null;
			// Stays false until InitWindowPosition has placed the form, so moves made during
			// construction and first placement don't overwrite the saved position.
			m_bRememberPosition = false; //Position has to be set once. After that the currect position can be 
			//remembered.

			m_bRememberPosition = false;

			m_sLabel = LocalizableResources.LABEL_MAILMERGE;
			m_sScreentip = "";
			m_sSupertip = LocalizableResources.SUPERTIP_WSMAILMERGE;

			// The resource text holds literal backslash-n pairs; Replace turns them into real line
			// breaks, and the one converted string becomes both the supertip and the description.
			m_sDescription = m_sSupertip = m_sSupertip.Replace("\\n", "\n");
			LocationChanged += WSMailMerge_LocationChanged;
			mnuFormLetters.Click += mnuFormLetters_Click;
			mnuMailingLabel.Click += mnuMailingLabel_Click;
			mnuEnvelopes.Click += mnuEnvelopes_Click;
			mnuCatalog.Click += mnuCatalog_Click;
			mnuRestoreNormalDoc.Click += mnuRestoreNormalDoc_Click;
			cmdCloseButton.Click += cmdCloseButton_Click;
			cmdMMMain.Click += cmdMMMain_Click;
			cmdRunMerge.Click += cmdRunMerge_Click;
			cmdDataDoc.Click += cmdDataDoc_Click;
			cmdHeaderDoc.Click += cmdHeaderDoc_Click;
			Load += WSMailMerge_Load;
		}

		/// <summary>
		/// Saves each move only while the Visible property declared below reports true and the
		/// first placement has finished.
		/// </summary>
		private void WSMailMerge_LocationChanged(object sender, EventArgs e)
		{
			if (Visible && m_bRememberPosition)
			{
				RememberWindowPosition();
			}
		}

		/// <summary>
		/// Reads the "MM-Main" value as "x|y". For example, "120|340" moves the form to (120, 340).
		/// If the key or value is missing or the value does not split into exactly two parts, the
		/// form is centred on its parent.
		/// </summary>
		private void InitWindowPosition()
		{
			bool bUseDefaultPosition = true;

			using (RegistryKey hk = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\integration\Window Size"))
			{
				if (hk != null)
				{
					string value = hk.GetValue("MM-Main", null) as string;
					if (!string.IsNullOrEmpty( value))
					{
						var values = value.Split( '|');
						if (values.Length == 2)
						{
							var xa = (int) System.Convert.ChangeType(values[0], typeof (int));
							var ya = (int) System.Convert.ChangeType(values[1], typeof (int));

							// Only positive coordinates are used; a saved "0|0" or a negative
							// offset falls back to centring.
							if (xa > 0 && ya > 0)
							{
								SetDesktopLocation(xa, ya);
								bUseDefaultPosition = false;
							}
						}
					}
				}
			}

			//ref bug#722794
			if (bUseDefaultPosition)
			{
				CenterToParent();
			}
			// From here on, each LocationChanged is written back to the registry.
			m_bRememberPosition = true;
		}

		/// <summary>
		/// Order matters here: the starting window is captured before anything can change focus,
		/// the position is restored, and then the labels are filled with bInitWindow set.
		/// </summary>
		private void WSMailMerge_Load(object sender, EventArgs e)
		{
			m_bNeedsEnvelopePrompt = false;

			// Work around 'ActiveWindow' issues in touch and 
			// autoenv scenarios - when WSS is the master app.
			// NOTE: there are still issues with 'autoenv' but 
			//		 that are not attributable to this change.
			//		 Tracking 'autoenv' issues in ENOV-1070.
			if (m_wdApp.Windows.Count > 0)
				wndStartingWindow = m_wdApp.ActiveWindow;

			InitWindowPosition();
			// While this is true, InitializeLabels only shows the state; it does not open the edit
			// dialog or the merge wizard.
			bInitWindow = true;
			InitializeLabels();
			bInitWindow = false;
		}

		/// <summary>
		/// Values that are not a Word Application are ignored, which leaves any earlier value in
		/// place.
		/// </summary>
		public Object WordApplication
		{
			set
			{
				if (value is Microsoft.Office.Interop.Word.Application)
				{
					m_wdApp = value as Microsoft.Office.Interop.Word.Application;
				}
			}
		}

		/// <summary>
		/// A null value clears the manager but keeps the events, options and utilities fetched
		/// earlier.
		/// </summary>
		internal WSCommandManager WSCommandManager
		{
			set
			{
				_wsCmdMgr = value;
				if (_wsCmdMgr != null)
				{
					_wsEvents = _wsCmdMgr.GetWSEvents();
					_wsOptions = _wsCmdMgr.GetWSOptions();
					_miscUtils = _wsCmdMgr.GetMiscUtils();
				}
			}
		}

		internal EnumMMSelection EnumMMSelection
		{
			get { return m_lMMSelection; }
		}


		private void cmdCloseButton_Click(object sender, EventArgs e)
		{
			CloseDialog(true);
		}

		/// <summary>
		/// Callers pass false when focus must stay on a newly opened document or on the wizard,
		/// rather than going back to the window captured at Load.
		/// </summary>
		private void CloseDialog(bool bSetStartWindow)
		{
			if (Visible)
			{
				RememberWindowPosition();
			}

			//restore the window to the starting window to return focus to it
			if (m_wdApp.Windows.Count > 0 && wndStartingWindow != null && bSetStartWindow)
			{
				if (m_wdApp.Application.ActiveWindow != wndStartingWindow)
					wndStartingWindow.Activate();
			}
			// After the form closes, position saving is switched off and the command manager's
			// mail-merge state is reset.
			Close();

			m_bRememberPosition = false;
			_wsCmdMgr.ResetMailMerge();
		}

		/// <summary>
		/// Writes "Left|Top", for example "120|340", to the same value that InitWindowPosition
		/// reads back.
		/// </summary>
		private void RememberWindowPosition()
		{
			using (RegistryKey hk = Registry.CurrentUser.CreateSubKey(@"Software\Jaldenex\WorkSite\8.0\integration\Window Size", RegistryKeyPermissionCheck.ReadWriteSubTree))
			{
				if (hk != null)
				{
					hk.SetValue("MM-Main", Left.ToString() + "|" + Top.ToString());
				}
			}
		}

		/// <summary>
		/// Shows the selection dialog in data mode, reactivates the window that was active
		/// beforehand, and attaches the chosen file to that document as its data source.
		/// </summary>
		private void cmdDataDoc_Click(object sender, EventArgs e)
		{
			MMSelectDataHeaderDoc mmDoc = new MMSelectDataHeaderDoc();
			m_lMMSelection = EnumMMSelection.eMMDataDoc;
			// Captured before the modal dialog runs, so the data source is attached to this
			// window's document even if the dialog changes the active window.
			Microsoft.Office.Interop.Word.Window activeWin = m_wdApp.ActiveWindow;
			mmDoc.WSCommandManager = _wsCmdMgr;
			mmDoc.EnumMMSelection = m_lMMSelection;
			mmDoc.WSOptions = _wsOptions;
			mmDoc.MiscUtils = _miscUtils;
			mmDoc.WordApplication = m_wdApp;
			// Try launching the WorkSite Explorer
			mmDoc.ShowDialog();
			// A null or empty name means nothing was chosen, and the handler ends without touching
			// the document.
			string sFilename = mmDoc.MMReturnFilename;
			if (sFilename == null || sFilename.Length == 0)
			{
				return;
			}

			// Passed in the ReadOnly position of OpenDataSource; mmNoRevert (false) fills the
			// AddToRecentFiles position.
			object mmWriteAccessDoc = mmDoc.MMReturnFileIsReadOnly;
			if (sFilename.Length > 0)
			{
				activeWin.Activate();
				// Follows the user's Word setting on whether to confirm file format conversions.
				object mmFormatConfirmed = m_wdApp.Options.ConfirmConversions;

				object mmNoRevert = false;
				try
				{
					// The old name is saved before replacing the source, so its leftover file can
					// be cleaned up afterwards. The compare ignores case, so choosing the same
					// file again keeps it.
					string prevDataSource = m_wdApp.ActiveDocument.MailMerge.DataSource.Name;

					m_wdApp.ActiveDocument.MailMerge.OpenDataSource(sFilename, ref missing, ref mmFormatConfirmed, ref mmWriteAccessDoc, ref missing, ref mmNoRevert,
																	ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
																	ref missing, ref missing);
					InitializeLabels();
					if (!string.IsNullOrEmpty(prevDataSource) && string.Compare(prevDataSource, sFilename, true) != 0)
					{
						_wsCmdMgr.CleanupLeftoutFile(prevDataSource);
					}
				}
				catch (COMException comException)
				{
					// For this COM error Word's own message is shown as a warning; nothing is
					// logged or cleaned up.
					if (comException.ErrorCode == -2146822366)
					{
						MessageBox.Show(comException.Message, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else if (comException.ErrorCode == ERR_COMMAND_FAILED)
					{
						//command canceled
						_wsCmdMgr.CleanupLeftoutFile(sFilename);
					}
					else
					{
						// Any other COM error is logged and shown with its type, message and full
						// stack trace.
						LogHelper.PublishException(ExceptionType.File, comException, string.Empty);
						using (new EnableThemingInScope(true))
						{
							var sMessageText = LocalizableResources.ERROR_MAILMERGE;
							WSMessageBox.Show(sMessageText, comException.GetType() + Environment.NewLine + comException.Message, ExceptionHelper.GetCompleteStackTrace(comException));
						}
					}
				}
				catch (Exception exc)
				{
					LogHelper.PublishException(ExceptionType.File, exc, string.Empty);
					using (new EnableThemingInScope(true))
					{
						var sMessageText = LocalizableResources.ERROR_MAILMERGE;
						WSMessageBox.Show(sMessageText, exc.GetType() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
					}
				}
			}
		}

		/// <summary>
		/// Works like cmdDataDoc_Click but uses the header source name and OpenHeaderSource. The
		/// special COM error is shown with an information icon instead of a warning.
		/// </summary>
		private void cmdHeaderDoc_Click(object sender, EventArgs e)
		{
			MMSelectDataHeaderDoc mmDoc = new MMSelectDataHeaderDoc();
			m_lMMSelection = EnumMMSelection.eMMHeaderDoc;
			Microsoft.Office.Interop.Word.Window activeWin = m_wdApp.ActiveWindow;
			mmDoc.WSCommandManager = _wsCmdMgr;
			mmDoc.WSOptions = _wsOptions;
			mmDoc.MiscUtils = _miscUtils;
			mmDoc.WordApplication = m_wdApp;
			mmDoc.EnumMMSelection = m_lMMSelection;
			// Try launching the WorkSite Explorer
			mmDoc.ShowDialog();
			string sFilename = mmDoc.MMReturnFilename;
			if (sFilename == null || sFilename.Length == 0)
			{
				return;
			}

			object mmFormatConfirmed = m_wdApp.Options.ConfirmConversions;
			object mmNoRevert = false;
			// Passed in OpenHeaderSource's ReadOnly position; mmNoRevert fills AddToRecentFiles
			// there as well.
			object mmWriteAccessDoc = mmDoc.MMReturnFileIsReadOnly;
			if (sFilename.Length > 0)
			{
				activeWin.Activate();
				try
				{
					string prevDataSource = m_wdApp.ActiveDocument.MailMerge.DataSource.HeaderSourceName;

					m_wdApp.ActiveDocument.MailMerge.OpenHeaderSource(sFilename, ref missing, ref mmFormatConfirmed, ref mmWriteAccessDoc,
																	  ref mmNoRevert, ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
					InitializeLabels();
					if (!string.IsNullOrEmpty(prevDataSource) && string.Compare(prevDataSource, sFilename, true) != 0)
					{
						_wsCmdMgr.CleanupLeftoutFile(prevDataSource);
					}
				}
				catch (COMException comException)
				{
					if (comException.ErrorCode == -2146822366)
					{
						MessageBox.Show(comException.Message, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else if (comException.ErrorCode == ERR_COMMAND_FAILED)
					{
						//command canceled
						_wsCmdMgr.CleanupLeftoutFile(sFilename);
					}
					else
					{
						LogHelper.PublishException(ExceptionType.File, comException, string.Empty);
						using (new EnableThemingInScope(true))
						{
							var sMessageText = LocalizableResources.ERROR_MAILMERGE;
							WSMessageBox.Show(sMessageText, comException.GetType() + Environment.NewLine + comException.Message, ExceptionHelper.GetCompleteStackTrace(comException));
						}
					}
				}
				catch (Exception exc)
				{
					LogHelper.PublishException(ExceptionType.File, exc, string.Empty);
					using (new EnableThemingInScope(true))
					{
						var sMessageText = LocalizableResources.ERROR_MAILMERGE;
						WSMessageBox.Show(sMessageText, exc.GetType() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
					}
				}
			}
		}

		/// <summary>
		/// "Restore normal document" is enabled only when the active document can be reached and is
		/// already a merge main document. The popup then opens just below the button at offset (0,
		/// button height).
		/// </summary>
		private void cmdMMMain_Click(object sender, EventArgs e)
		{
			try
			{
				if (MiscUtils.IsActiveDocumentAccessible(m_wdApp))
				{
					if (m_wdApp.Application.ActiveDocument.MailMerge.MainDocumentType == WdMailMergeMainDocType.wdNotAMergeDocument)
					{
						mnuRestoreNormalDoc.Enabled = false;
					}
					else
					{
						mnuRestoreNormalDoc.Enabled = true;
					}
				}
				else
				{
					mnuRestoreNormalDoc.Enabled = false;
				}

				Point point = new Point();
				point.X = 0;
				point.Y = cmdMMMain.Height;

				mnuMainPopup.Show(cmdMMMain, point);
			}
			catch (Exception exc)
			{
				LogHelper.PublishException(ExceptionType.File, exc, string.Empty);
				using (new EnableThemingInScope(true))
				{
					var sMessageText = LocalizableResources.ERROR_MAILMERGE;
					WSMessageBox.Show(sMessageText, exc.GetType() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
				}
			}
		}

		// Set the proper radio buttons and text boxes for the current MM doc and dialog
		private void InitializeLabels()
		{
			// Maps Word's merge state onto the three labels and three buttons. Run merge is
			// enabled only when the document has merge fields, except in the wdDataSource case. If
			// a data source is attached but there are no fields, and the form is not initializing,
			// the user is offered the edit dialog and possibly Word's merge wizard.
			var mmEditDoc = new MMEditMainDoc();
			if (m_wdApp.Application.Windows.Count == 0)
			{
				SetLabelsForNoOpenDocs();
				return;
			}
			var wsDoc = m_wdApp.ActiveDocument;
			// When the active document is itself a data source, Word switches to its main document
			// first, and the state is read again below.
			if (wsDoc.MailMerge.State == WdMailMergeState.wdDataSource)
				wsDoc.MailMerge.EditMainDocument();

			switch (wsDoc.MailMerge.State)
			{
				case WdMailMergeState.wdMainDocumentOnly:
					// GetDocNameInfo takes 1 for the main document, 2 for the data source and 3
					// for the header source.
					lblMainDoc.Text = GetDocNameInfo(1);
					lblDataDoc.Text = LocalizableResources.IDS_LABEL_NONE;
					lblHeaderDoc.Text = LocalizableResources.IDS_LABEL_NONE;
					if (cmdDataDoc.Enabled == false)
						cmdDataDoc.Enabled = true;
					if (cmdHeaderDoc.Enabled == false)
						cmdHeaderDoc.Enabled = true;
					if (cmdRunMerge.Enabled == true)
						cmdRunMerge.Enabled = false;
					break;
				case WdMailMergeState.wdMainAndDataSource:
					lblMainDoc.Text = GetDocNameInfo(1);
					lblDataDoc.Text = GetDocNameInfo(2);
					lblHeaderDoc.Text = LocalizableResources.IDS_LABEL_NONE;
					if (cmdDataDoc.Enabled == false)
						cmdDataDoc.Enabled = true;
					if (cmdHeaderDoc.Enabled == false)
						cmdHeaderDoc.Enabled = true;
					if (wsDoc.MailMerge.Fields.Count > 0)
					{
						if (cmdRunMerge.Enabled == false)
							cmdRunMerge.Enabled = true;
					}
					else
					{
						cmdRunMerge.Enabled = false;
						if (!bInitWindow)
						{
							// If the label is currently being initialized, don't show the dialog
							DialogResult result = mmEditDoc.ShowDialog();

							// Runs whatever the edit dialog returned, so a pending envelope prompt
							// is used up even on Cancel.
							PromptForCreateEnvelopeIfNeeded();

							if (result == DialogResult.OK)
							{
								// The form closes without restoring the starting window, so the
								// wizard opens on the merge document, which is activated next.
								CloseDialog(false);
								wsDoc.Activate();
								// A WizardState of 0 is replaced by 4 before it is passed as the
								// wizard's starting state; any other value, for example 2, is
								// passed through unchanged.
								int nWizardEndsIn = wsDoc.MailMerge.WizardState;
								if (nWizardEndsIn == 0)
								{
									nWizardEndsIn = 4;
								}
								object wizardEndsIn = nWizardEndsIn;
								wsDoc.MailMerge.ShowWizard(ref wizardEndsIn,
																ref missing,
																ref missing,
																ref missing,
																ref missing,
																ref missing,
																ref missing);
							}
						}
					}
					break;
				case WdMailMergeState.wdMainAndHeader:
					lblMainDoc.Text = GetDocNameInfo(1);
					lblHeaderDoc.Text = GetDocNameInfo(3);
					lblDataDoc.Text = LocalizableResources.IDS_LABEL_NONE;
					if (cmdDataDoc.Enabled == false)
						cmdDataDoc.Enabled = true;
					if (cmdHeaderDoc.Enabled == false)
						cmdHeaderDoc.Enabled = true;
					if (cmdRunMerge.Enabled == true)
						cmdRunMerge.Enabled = false;
					break;
				case WdMailMergeState.wdMainAndSourceAndHeader:
					lblMainDoc.Text = GetDocNameInfo(1);
					lblDataDoc.Text = GetDocNameInfo(2);
					lblHeaderDoc.Text = GetDocNameInfo(3);
					if (cmdDataDoc.Enabled == false)
						cmdDataDoc.Enabled = true;
					if (cmdHeaderDoc.Enabled == false)
						cmdHeaderDoc.Enabled = true;
					if (wsDoc.MailMerge.Fields.Count > 0)
					{
						if (cmdRunMerge.Enabled == false)
							cmdRunMerge.Enabled = true;
					}
					else
					{
						cmdRunMerge.Enabled = false;
						if (!bInitWindow)
						{
							// If the label is currently being initialized, don't show the dialog
							DialogResult result = mmEditDoc.ShowDialog();

							PromptForCreateEnvelopeIfNeeded();

							if (result == DialogResult.OK)
							{
								CloseDialog(false);
								wsDoc.Activate();
								int nWizardEndsIn = wsDoc.MailMerge.WizardState;
								if (nWizardEndsIn == 0)
								{
									nWizardEndsIn = 4;
								}
								object wizardEndsIn = nWizardEndsIn;
								// Unlike the main-and-data branch above, a failure to start the
								// wizard here is caught, logged and shown.
								try
								{
									wsDoc.MailMerge.ShowWizard(ref wizardEndsIn,
																	ref missing,
																	ref missing,
																	ref missing,
																	ref missing,
																	ref missing,
																	ref missing);
								}
								catch (Exception exc)
								{
									LogHelper.PublishException(ExceptionType.File, exc, string.Empty);
									using (new EnableThemingInScope(true))
									{
										var sMessageText = LocalizableResources.ERROR_MAILMERGE;
										WSMessageBox.Show(sMessageText, exc.GetType() + Environment.NewLine + exc.Message, ExceptionHelper.GetCompleteStackTrace(exc));
									}
								}
							}
						}
					}
					break;
				// Run merge is enabled here without checking for merge fields.
				case WdMailMergeState.wdDataSource:
					lblMainDoc.Text = GetDocNameInfo(1);
					lblDataDoc.Text = GetDocNameInfo(2);
					lblHeaderDoc.Text = LocalizableResources.IDS_LABEL_NONE;
					if (cmdDataDoc.Enabled == false)
						cmdDataDoc.Enabled = true;
					if (cmdHeaderDoc.Enabled == false)
						cmdHeaderDoc.Enabled = true;
					if (cmdRunMerge.Enabled == false)
						cmdRunMerge.Enabled = true;
					break;
				// Any other state, such as a document that is not a merge document, shows no names
				// and disables the data, header and Run merge buttons.
				default:
					lblMainDoc.Text = LocalizableResources.IDS_LABEL_NONE;
					lblDataDoc.Text = LocalizableResources.IDS_LABEL_NONE;
					lblHeaderDoc.Text = LocalizableResources.IDS_LABEL_NONE;
					if (cmdDataDoc.Enabled == true)
						cmdDataDoc.Enabled = false;
					if (cmdHeaderDoc.Enabled == true)
						cmdHeaderDoc.Enabled = false;
					if (cmdRunMerge.Enabled == true)
						cmdRunMerge.Enabled = false;
					break;
			}
		}

		/// <summary>
		/// Opens Word's Create Envelope dialog at most once for each envelope selection, then
		/// clears the request.
		/// </summary>
		private void PromptForCreateEnvelopeIfNeeded()
		{
			if (m_bNeedsEnvelopePrompt)
			{
				//This will prompt the wizard to go to the Envelope selection dialog.
				m_wdApp.Dialogs[WdWordDialog.wdDialogToolsCreateEnvelope].Show(ref missing);
				m_bNeedsEnvelopePrompt = false;
			}
		}

		/// <summary>
		/// Gets the raw path for the requested kind; any other number gives an empty string. If a
		/// "MailMergeCaption" handler is registered, it runs with pre- and post-command
		/// notifications, and its Caption replaces the path only if it sets StatusChanged.
		/// Otherwise, paths of 40 characters or more are shortened around the last backslash in
		/// their first 36 characters.
		/// </summary>
		private string GetDocNameInfo(int mergeType)
		{
			string filename = "";

			switch (mergeType)
			{
				case 1:
					filename = m_wdApp.ActiveDocument.FullName;
					break;
				case 2:
					filename = m_wdApp.ActiveDocument.MailMerge.DataSource.Name;
					break;
				case 3:
					filename = m_wdApp.ActiveDocument.MailMerge.DataSource.HeaderSourceName;
					break;
				default:
					break;
			}

			//Check the caption extensibilty to see if the filename needs to be modified.
			//Beginning of altered caption implementation.

			string CaptionName = "";
			IWSFileHandler handler = null;

			IWSEvent ev = _wsEvents.ItemByWorkSiteId(@"MailMergeCaption");
			if (ev != null)
			{
				object obj = _miscUtils.CreateInstance(ev.AssemblyName, ev.OnAction, false);
				if (obj is IWSFileHandler)
				{
					handler = obj as IWSFileHandler;
					if (handler != null)
					{
						handler.WSCache = _wsCmdMgr.GetGlobalWSCache();
						handler.ParentWindowHandle = _miscUtils.GetHWnd();
						handler.ApplicationMode = _wsCmdMgr.GetConnectionMode();
						handler.WSOptions = _wsOptions;
						var WsFile = new WSFile { FullName = filename };
						handler.ActiveFile = WsFile;
						handler.StatusChanged = false;
						bool cancel = false;
						_wsCmdMgr.FirePreCommandExecute(handler);
						var status = handler.Execute(ref cancel);
						_wsCmdMgr.FirePostCommandExecute(cancel, handler);

						// The flag is cleared after reading, so a later call does not reuse a
						// stale caption.
						if (handler.StatusChanged)
						{
							handler.StatusChanged = false;
							CaptionName = handler.Caption;
						}
					}
				}
			}
			// Example: "C:\Data\Merge\Clients\Letters\Templates\Main.docx" has 49 characters. The
			// last backslash in its first 36 is at index 29, so, if WSFile.Name yields
			// "Main.docx", the caption becomes "C:\Data\Merge\Clients\Letters\...\Main.docx".
			if (CaptionName.Length == 0)
			{
				int len = 40;
				if (filename.Length < len)
				{
					return (filename);
				}
				else
				{
					WSFile wsFile = new WSFile();
					wsFile.FullName = filename;
					// If WSFile gives no file name, the full path is returned unshortened.
					if ((wsFile.Name == null) || (wsFile.Name.Length == 0))
					{
						return filename;
					}
					else
					{
						int LastBackslash = filename.Substring(0, len - 4).LastIndexOf("\\");
						// With no backslash in the leading characters the name is shown whole.
						if (LastBackslash < 0)
						{
							return filename;
						}
						filename = filename.Substring(0, LastBackslash);
						CaptionName = filename + "\\...\\" + wsFile.Name;
					}
				}
			}
			return CaptionName;

			//End of altered caption implementation
		}

		// There are no open documents so disable all the buttons for mail merge
		private void SetLabelsForNoOpenDocs()
		{
			lblMainDoc.Text = LocalizableResources.IDS_LABEL_NONE;
			lblDataDoc.Text = LocalizableResources.IDS_LABEL_NONE;
			lblHeaderDoc.Text = LocalizableResources.IDS_LABEL_NONE;

			cmdDataDoc.Enabled = false;
			cmdHeaderDoc.Enabled = false;
			cmdRunMerge.Enabled = false;
		}

		/// <summary>
		/// Both %1 and %2 in the prompt are replaced with the document's name, and No is the
		/// default button. The data and header source names are read before the document is
		/// detached, because afterwards the document no longer points to them. Their leftover files
		/// are then cleaned up.
		/// </summary>
		private void mnuRestoreNormalDoc_Click(object sender, EventArgs e)
		{
			string filename = m_wdApp.ActiveDocument.Name;
			string message = LocalizableResources.IDS_MSG_RESTORE_MAILMERGE_DOC.Replace("%1", filename);
			message = message.Replace("%2", filename);
			if (MessageBox.Show(message, LocalizableResources._WORKSITE, MessageBoxButtons.YesNo,
					 MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				if (m_wdApp.ActiveDocument.MailMerge.MainDocumentType != WdMailMergeMainDocType.wdNotAMergeDocument)
				{
					string ds = m_wdApp.ActiveDocument.MailMerge.DataSource.Name;
					string hs = m_wdApp.ActiveDocument.MailMerge.DataSource.HeaderSourceName;
					m_wdApp.ActiveDocument.MailMerge.MainDocumentType = WdMailMergeMainDocType.wdNotAMergeDocument;
					InitializeLabels();
					// delete left out local files ds and hs
					_wsCmdMgr.CleanupLeftoutFile(ds);
					_wsCmdMgr.CleanupLeftoutFile(hs);
				}
			}
		}

		/// <summary>
		/// Catalog clears any pending envelope prompt; mailing labels and form letters leave the
		/// flag unchanged.
		/// </summary>
		private void mnuCatalog_Click(object sender, EventArgs e)
		{
			m_lMMSelection = EnumMMSelection.eMMMainDoc;
			SetMainMergeDocument(WdMailMergeMainDocType.wdCatalog);
			m_bNeedsEnvelopePrompt = false;
		}

		/// <summary>
		/// The flag is set after SetMainMergeDocument returns, so the Create Envelope prompt fires
		/// on a later InitializeLabels run, such as the one after a data source is chosen.
		/// </summary>
		private void mnuEnvelopes_Click(object sender, EventArgs e)
		{
			m_lMMSelection = EnumMMSelection.eMMMainDoc;
			SetMainMergeDocument(WdMailMergeMainDocType.wdEnvelopes);
			m_bNeedsEnvelopePrompt = true;
		}

		private void mnuMailingLabel_Click(object sender, EventArgs e)
		{
			m_lMMSelection = EnumMMSelection.eMMMainDoc;
			SetMainMergeDocument(WdMailMergeMainDocType.wdMailingLabels);
		}

		private void mnuFormLetters_Click(object sender, EventArgs e)
		{
			m_lMMSelection = EnumMMSelection.eMMMainDoc;
			SetMainMergeDocument(WdMailMergeMainDocType.wdFormLetters);
		}

		/// <summary>
		/// bChangeType is true only when the active document is already a merge document of a
		/// different type. For example, a form letter with Envelopes chosen gives true; a plain
		/// document or the same type gives false. With no windows open, the connection mode decides
		/// the selection, and other modes keep the previous one. Selections that need a document
		/// first open it through the registered open handler.
		/// </summary>
		private void SetMainMergeDocument(WdMailMergeMainDocType wdMailMergeMainDocType)
		{
			WdMailMergeMainDocType oldWSMainDocType;
			bool bChangeType = false;

			MMSelectMain mmSelectMain = new MMSelectMain();
			if (m_wdApp.Windows.Count > 0)
			{
				oldWSMainDocType = m_wdApp.ActiveDocument.MailMerge.MainDocumentType;
				if (oldWSMainDocType != WdMailMergeMainDocType.wdNotAMergeDocument && oldWSMainDocType != wdMailMergeMainDocType)
				{
					bChangeType = true;
				}
				mmSelectMain.SetOldMergeType(oldWSMainDocType, bChangeType);
				mmSelectMain.MergeType = wdMailMergeMainDocType;
				mmSelectMain.WSCommandManager = _wsCmdMgr;
				mmSelectMain.WordApplication = m_wdApp;
				mmSelectMain.WSCommandManager = _wsCmdMgr;
				mmSelectMain.WSOptions = _wsOptions;
				mmSelectMain.MiscUtils = _miscUtils;
				mmSelectMain.ShowDialog();
				lSelMain = mmSelectMain.EnumMMMainDocumentSelection;
			}
			else
			{
				// Standalone and 7x modes go straight to choosing a packed document, and
				// autonomous mode to choosing a document from the store; no dialog is shown.
				if ((_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.eAppModeStandalone) || (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.eAppMode7x))
				{
					lSelMain = EnumMMMainDocumentSelection.eMMSelectPackedDoc;
				}
				else if (_wsCmdMgr.GetConnectionMode() == EnumApplicationMode.eAppModeAutonomous)
				{
					lSelMain = EnumMMMainDocumentSelection.eMMSelectWorkSiteDoc;
				}
			}
			if (lSelMain != EnumMMMainDocumentSelection.eMMNoDoc)
			{
				if (_wsEvents == null)
				{
					return;
				}
				bool bCloseMMWin = false;
				// RelaunchWorkSite (Pack) first 
				if (lSelMain == EnumMMMainDocumentSelection.eMMSelectPackedDoc ||
					lSelMain == EnumMMMainDocumentSelection.eMMSelectWorkSiteDoc)
				{
					IWSOpenFiles pa = null;
					IWSEvent ev = _wsEvents.ItemByWorkSiteId(@"WSOpenDocument");
					if (ev != null)
					{
						object obj = _miscUtils.CreateInstance(ev.AssemblyName, ev.OnAction, false);
						pa = (IWSOpenFiles)obj;
					}
					if (pa == null)
					{
						return;
					}
					string sFirstOpenedFile = m_wdApp.Windows.Count > 0 ? m_wdApp.ActiveDocument.FullName : "";
					bool bAlreadyOpen = false;
					bool bCancel = false;

					// If the document turns out to be open already, nothing more is done: its type
					// is not changed and the form stays open.
					_wsCmdMgr.OpenFromWorkSite(pa, ref bAlreadyOpen, ref bCancel);
					if (bAlreadyOpen)
					{
						return;
					}
					bCloseMMWin = true;
				}
				// Applies the type to whichever document is now active, which is the newly opened
				// one if an open took place.
				SetMainDocumentType(wdMailMergeMainDocType, bChangeType);
				if (!bCloseMMWin)
				{
					InitializeLabels();
					return;
				}
				// Closes without restoring the starting window, so the newly opened document keeps
				// focus.
				CloseDialog(false);
			}
		}

		/// <summary>
		/// Does nothing if the active document can't be reached. A type change is forced when
		/// bChangeType is set; otherwise the type is set only on a document that is not yet a merge
		/// document.
		/// </summary>
		private void SetMainDocumentType(WdMailMergeMainDocType nWDDocType, bool bChangeType)
		{
			if (MiscUtils.IsActiveDocumentAccessible(m_wdApp))
			{
				if (bChangeType)
				{
					m_wdApp.ActiveDocument.MailMerge.MainDocumentType = nWDDocType;
					return;
				}
				if (m_wdApp.ActiveDocument.MailMerge.MainDocumentType == WdMailMergeMainDocType.wdNotAMergeDocument)
				{
					m_wdApp.ActiveDocument.MailMerge.MainDocumentType = nWDDocType;
					return;
				}
				//This else scenario is when the user clicks "No" when Wizard asks for confirmation.
				MessageBox.Show(LocalizableResources.IDS_MSG_MAIL_MERGE_DOC, LocalizableResources._WORKSITE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Shows Word's built-in mail-merge dialog; only a return value of 1 closes this form.
		/// </summary>
		private void cmdRunMerge_Click(object sender, EventArgs e)
		{
			if (m_wdApp.Dialogs[WdWordDialog.wdDialogMailMerge].Show(ref missing) == 1)
			{
				Close();
			}
		}

		#region IWSBaseInterface Implementation
		public string ApplicationName
		{
			set { m_sApplicationName = value; }
		}

		/// <summary>
		/// Same rule as WordApplication: values that are not a Word Application are ignored.
		/// </summary>
		public object ApplicationObject
		{
			set
			{
				if (value is Microsoft.Office.Interop.Word.Application)
				{
					m_wdApp = value as Microsoft.Office.Interop.Word.Application;
				}
			}
		}

		public object WSCache
		{
			get { return _wsCache; }
			// The cast accepts null; any other value must implement IWSCache.
			set { _wsCache = (IWSCache)value; }
		}

		public int ParentWindowHandle
		{
			set { m_ParentWindowHandle = value; }
		}

		public string Caption
		{
			get { return m_caption; }
		}

		public bool StatusChanged
		{
			get { return m_StatusChanged; }
			set { m_StatusChanged = value; }
		}


		public string Image
		{
			get { return m_sImage; }
		}

		public string Mask
		{
			get { return m_sMask; }
		}

		/// <summary>
		/// The checks run in order: no Word instance, no open documents, offline-edit mode, and
		/// running inside another container each disable the command. This also means _wsCmdMgr
		/// must be set by the time documents are open.
		/// </summary>
		public bool Enabled
		{
			get
			{
				if (m_wdApp == null)
					return false;

				if (m_wdApp.Documents.Count == 0)
					return false;

				if (_applicationMode == EnumApplicationMode.eAppModeOfflineEdit)
					return false;
				if (_wsCmdMgr.IsOperatingInsideOtherContainer())
					return false;
				return m_Enabled;
			}
		}

		/// <summary>
		/// This property has the same name as the form's Visible, so it hides that member for code
		/// typed as this class, including the Visible checks earlier in this file. In offline-edit
		/// mode it hides the command unless the command is a ribbon control.
		/// </summary>
		public bool Visible
		{
			get
			{
				if (_wsCmdMgr != null)
				{
					if (_applicationMode == EnumApplicationMode.eAppModeOfflineEdit && !_wsCmdMgr.IsRibbonControl())
						return false;
					if (_wsCmdMgr.IsOperatingInsideOtherContainer())
						return false;
				}

				return m_Visible;
			}
		}

		public EnumApplicationMode ApplicationMode
		{
			set { _applicationMode = value; }
		}

		public WSOptions WSOptions
		{
			get { return _wsOptions; }
			set { _wsOptions = value; }
		}

		/// <summary>
		/// Always returns false and leaves Cancel unchanged.
		/// </summary>
		public bool Execute(ref bool Cancel)
		{
			return false;
		}

		public string HelpFile
		{
			get { return m_helpFile; }
			set { m_helpFile = value; }
		}

		public string HelpID
		{
			get { return m_helpID; }
			set { m_helpID = value; }
		}

		#endregion

		#region IWSToolbarCtrl Members

		public string Label
		{
			get { return m_sLabel; }
		}

		public string Description
		{
			get { return m_sDescription; }
		}

		public string Screentip
		{
			get { return m_sScreentip; }
		}

		public string Supertip
		{
			get { return m_sSupertip; }
		}


		#endregion

		#region commandmanager names
		/// <summary>
		/// Returns the form's Name; the class's DefaultMember attribute also points at Name.
		/// </summary>
		string IWSBaseInterface.Name
		{
			get { return base.Name; }
		}
		#endregion
	}
}
