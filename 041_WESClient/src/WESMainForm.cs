/*
 * Runs a hidden tray form that opens and closes a search window (Express Search or Miner) for a
 * document-management session. It responds to a global hot key, to tray icon and menu clicks, and
 * to requests that arrive through a named-pipe IPC server. Preferences come from a per-user
 * ClientPreferences.xml, falling back to a DefaultClientPreference.xml under the install root;
 * login, timeout and version settings come from the current user's registry. When no connected
 * session exists, the launch paths log in first and store the chosen session in defaultSession.
 * They then run a search command whose context returns a SearchFormKeeper; it is held in keeper,
 * and this form subscribes to its events. The ipcAllowed flag is cleared while such interactive
 * steps run, so pipe requests get a busy reply instead of interleaving.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
using RenreDex;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.Search;
using Jaldenex.Worksite.Search;
using Jaldenex.Worksite.Common;
using Jaldenex.Worksite.Windows;
namespace WESClient
{
	public partial class WESMainForm : System.Windows.Forms.Form
	{
		[DllImport("User32.dll")]
		public static extern int DestroyIcon(IntPtr hIcon);

		/// <summary>
		/// Root COM object of the DMS library. Its Sessions collection is where logins, lookups and
		/// session enumeration in this form happen, and it is passed to the search and login
		/// commands through their context items.
		/// </summary>
		private NRTDMS gIWOVDMS = new NRTDMSClass();

		/// <summary>
		/// Server name that ReadLoginDetails reads from the user's XML file and that
		/// LoginToPreferredServer uses.
		/// </summary>
		string nrtServerName = string.Empty;
		/// <summary>
		/// Session that searches, preferences and the server menu check mark act on. It is set by
		/// the login helpers, MessageFromCommand and item_Click, and it may be null or
		/// disconnected.
		/// </summary>
		INRTSession defaultSession = null;
		string nrtLoginId = string.Empty;
		string nrtPassword = string.Empty;
		/// <summary>
		/// Per-user preference file paths, filled by InitializeDirectories; they stay empty if that
		/// setup throws.
		/// </summary>
		string strXMLFilePath = string.Empty;
		string strDefaultXmlFilePath = string.Empty;

		/// <summary>
		/// HKCU key whose subkeys are the registered server names. Each subkey holds an AutoLogin
		/// value that the login helpers read and write.
		/// </summary>
		string RegisteredServerPath = @"Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers";

		/// <summary>
		/// HKCU key and DWORD value name read by SetAllVersionsFlag; a value of 1 turns on
		/// AllVersions for the session.
		/// </summary>
		string strVersionPath = @"Software\Jaldenex\WorkSite\8.0\Common\General\Display Defaults";
		string strVersionsKey = "Versions";

		/// <summary>
		/// Modifier bit flags passed to RegisterHotKey. RegisterHotKeyOptions adds them together,
		/// so Ctrl+Shift gives 2 + 4 = 6.
		/// </summary>
		private const byte ModAlt = 0x1;
		private const byte ModControl = 0x2;
		private const byte ModShift = 0x4;
		private const byte ModWin = 0x8;
		/// <summary>
		/// Holder of the open search window; null or IsFormClosed means no window is up. It is
		/// replaced whenever a search command runs, and its four events route back into this form.
		/// </summary>
		Jaldenex.Worksite.Search.SearchFormKeeper keeper;

		/// <summary>
		/// Named-pipe server through which MessageFromCommand sends its replies, which are
		/// localized strings.
		/// </summary>
		IPCServer ipcServer = new IPCServer();
		/// <summary>
		/// Pipe name made per user by appending the Windows user name, so each logged-on user gets
		/// a separate pipe.
		/// </summary>
		string PIPENAME = @"\\.\pipe\WESPipe\" + System.Environment.UserName;

		[DllImport("user32.dll")]
		public static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vlc);

		[DllImport("user32.dll")]
		public static extern bool UnregisterHotKey(IntPtr hWnd, int id);

		/// <summary>
		/// True while the hot key is the default plain Ctrl binding, which WndProc treats as a
		/// double press. False when a custom combination from preferences is registered.
		/// </summary>
		bool bDefaultKeys = false;
		/// <summary>
		/// HKCU key whose PreferredServer value names the server that LoginToAppropriateServer uses
		/// when the preferred-server preference is on.
		/// </summary>
		string SDSearchPath = @"SOFTWARE\Jaldenex\WorkSite\8.0\iManExtSearch";


		/// <summary>
		/// Win32 extended-style index and flag used by keeper_FormClosingEvent to clear the
		/// app-window style on this form.
		/// </summary>
		private const int GWL_EXSTYLE = -20;
		private const int WS_EX_APPWINDOW = 0x00040000;

		[DllImport("User32", CharSet=CharSet.Auto)]
		private static extern int GetWindowLong(IntPtr hWnd, int Index);
		[DllImport("User32", CharSet=CharSet.Auto)]
		private static extern int SetWindowLong(IntPtr hWnd, int Index, int Value);

		/// <summary>
		/// Values returned by GetNumPadValueForCharacter for the characters '0' to '9'.
		/// </summary>
		int VK_NUMPAD0 = 60;
		int VK_NUMPAD1 = 61;
		int VK_NUMPAD2 = 62;
		int VK_NUMPAD3 = 63;
		int VK_NUMPAD4 = 64;
		int VK_NUMPAD5 = 65;
		int VK_NUMPAD6 = 66;
		int VK_NUMPAD7 = 67;
		int VK_NUMPAD8 = 68;
		int VK_NUMPAD9 = 69;

		/// <summary>
		/// Count of default-key presses in the current timer window. At 0 the next Ctrl press only
		/// arms the timer; at 1 the next press acts. Both shortcutTimer_Tick and WndProc reset it
		/// to 0.
		/// </summary>
		int iControlPressed = 0;
		/// <summary>
		/// HKCU key holding the Timeout value that SetSessionTimeout applies to sessions.
		/// </summary>
		string strTimeoutPath = @"Software\Jaldenex\WorkSite\8.0\Common\Advanced Options";

		/// <summary>
		/// Server names copied from the registry each time AddServerItems builds the tray menu.
		/// MessageFromCommand serves only servers in this list, so it accepts none until the menu
		/// has been built.
		/// </summary>
		ArrayList listExistingServers = new ArrayList();

		/// <summary>
		/// Registry helper whose InstallRootPath locates the default preference files.
		/// CustomConfigFileDirectory is the subfolder under that root, and it is checked first.
		/// </summary>
		ReadRegCustomClass _ReadRegCustom = new RenreDex.ReadRegCustomClass();
		const string CustomConfigFileDirectory = @"CustomConfiguration\";

		/// <summary>
		/// Cleared while a launch, login, menu action or hot-key handler runs; MessageFromCommand
		/// replies busy while it is false. Handlers that clear it set it back to true on their
		/// normal exit paths.
		/// </summary>
		bool ipcAllowed = true;
		/// <summary>
		/// App-mode monitor consulted by IsOffline; while it is null the client counts as online.
		/// </summary>
		WSAppMonitor _AppMonitor = null;

		/// <summary>
		/// Connection manager whose ConnectionStateChanged event updates conState. Handlers remove
		/// and then re-add the subscription, so it stays attached once however often they run.
		/// </summary>
		ConnectionManager _conManager;
		/// <summary>
		/// Last state reported by the connection event, compared with the live state in
		/// IsServerConnected.
		/// </summary>
		ConnectionState conState;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.NotifyIcon searchNotifyIcon;
		private System.Windows.Forms.Timer shortcutTimer;


		/// <summary>
		/// Builds the designer controls, then prepares the per-user preference folder and file
		/// paths before any handler can read them.
		/// </summary>
		public WESMainForm()
		{
			InitializeComponent();
			InitializeDirectories();
		}

		/// <summary>
		/// Creates &lt;ApplicationData&gt;\Jaldenex\QuickSearch\Config\ and stores the paths of
		/// ClientPreferences.xml and DefaultClientPreference.xml inside it. CreateDirectory does
		/// nothing when the folder already exists. Any failure is swallowed, which leaves both path
		/// fields empty.
		/// </summary>
		private void InitializeDirectories()
		{
			try
			{
				string strApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

				// Adds a separator only when the folder lacks one, so "C:\Data" and "C:\Data\"
				// both give "C:\Data\Jaldenex".
				if (strApplicationData.LastIndexOf(@"\") !=
					(strApplicationData.Length - 1))
				{
					strApplicationData += @"\Jaldenex";
				}
				else
				{
					strApplicationData += @"Jaldenex";
				}

				System.IO.Directory.CreateDirectory(strApplicationData);

				strApplicationData += @"\QuickSearch\Config\";

				System.IO.Directory.CreateDirectory(strApplicationData);

				strXMLFilePath = strApplicationData + @"ClientPreferences.xml";
				strDefaultXmlFilePath = strApplicationData + @"DefaultClientPreference.xml";
			}
			catch
			{
			}
		}

		/// <summary>
		/// Handles one pipe request made of object id, server name and application joined by
		/// backslashes. For "123\SRV\WES", object 123 on SRV opens in Express Search. Any third
		/// part other than WES, compared case-insensitively, means Miner. Replies go through
		/// ipcServer.SendMessage. The request ends without a reply when the object id is empty, the
		/// object is not found or an exception occurs.
		/// </summary>
		public void MessageFromCommand(string message)
		{
			try
			{
				// Client is busy if preferences window is open or connection manager is processing request.
				if (!ipcAllowed)
				{
					ipcServer.SendMessage(global::WESClient.Properties.LocalizableResources.IDS_WES_CLIENT_BUSY);
					return;
				}

				// Client is offline.
				if (IsOffline())
				{
					ipcServer.SendMessage(global::WESClient.Properties.LocalizableResources.IDS_OFFLINE_MODE);
					return;
				}

				// With fewer than three parts no object can be resolved, so the raw text is shown
				// in a message box instead.
				string[] nodes = message.Split('\\');
				if (nodes.Length < 3)
				{
					MessageBox.Show(message, @"WES checkpoint");
					return;
				}

				string strObjId = nodes[0];
				string strServerName = nodes[1];
				int sdApp = (string.Compare(nodes[2], "WES", true) == 0) ? 0 : 1;
				// WES = 0, Miner = 1

				bool bSDApplImpact = (sdApp != 0);

				// A WES request still goes to Miner when the configured default application is not
				// WES. ReadDefaultApplication returns an empty string when it fails, and that also
				// selects Miner.
				if (!bSDApplImpact)
				{
					if (ReadDefaultApplication() != "WES")
					{
						bSDApplImpact = true;
					}
				}
				// 1. If object not empty.
				IManObject obj = null;
				if (strObjId.Length > 0)
				{
					// 2. Figure out if session exists. If it does not exist, login to it using utility command.
					if (listExistingServers.Contains(strServerName))
					{
						// Looks up a session for the server and creates an empty one when the
						// lookup throws or returns null. If that session is not connected,
						// LoginCmd is tried once; a session still disconnected afterwards gets the
						// offline reply.
						IManSession manSession = null;

						try
						{
							manSession = (IManSession)((INRTSessions)gIWOVDMS.Sessions).Item(strServerName);
						}
						catch
						{
						}

						if (manSession == null)
						{
							manSession = (IManSession)((INRTSessions)gIWOVDMS.Sessions).Add(strServerName, null, null);
						}

						if (!manSession.Connected)
						{
							bool bLogin = LoginCmd(strServerName);
						}

						if (!manSession.Connected)
						{
							ipcServer.SendMessage(global::WESClient.Properties.LocalizableResources.IDS_OFFLINE_MODE);
							return;
						}
						// The object is fetched by id from the DMS root, not from the session; a
						// null result ends the request without a reply.
						obj = (IManObject)gIWOVDMS.GetObjectByID(strObjId);
						if (obj == null)
						{
							return;
						}

						if (gIWOVDMS.Sessions.Count == 0)
						{
							return;
						}

						// Find the particular server.
						for (int nSessionCount = 1; nSessionCount <= gIWOVDMS.Sessions.Count; nSessionCount++)
						{
							// Sessions are indexed from 1 through Count here. The first one whose
							// server name matches case-insensitively becomes defaultSession, which
							// the launch below uses.
							INRTSession curSession = gIWOVDMS.Sessions.Item(nSessionCount);
							if (curSession.ServerName.ToLower() == strServerName.ToLower())
							{
								defaultSession = curSession;
								break;
							}
						}
					}
					else
					{
						// Reached when the server is not in listExistingServers, which
						// AddServerItems fills from the registry; ArrayList.Contains compares
						// these strings case-sensitively.
						ipcServer.SendMessage(global::WESClient.Properties.LocalizableResources.IDS_SERVER_NOT_AVAILABLE);
						return;
					}

					// If bExistingWindowOpen is still true after the checks below, a new search
					// form is launched. It is set to false when an open form of the right kind is
					// reused.
					bool bExistingWindowOpen = true;

					if (keeper != null && !keeper.IsFormClosed && keeper.m_keptForm != null)
					{
						// An open form that refuses to shut down makes the client answer busy
						// instead of replacing it.
						if (!keeper.m_keptForm.CanShutDown())
						{
							ipcServer.SendMessage(global::WESClient.Properties.LocalizableResources.IDS_WES_CLIENT_BUSY);
							return;
						}
						else
						{
							if (bSDApplImpact)
							{
								// A form of the wrong kind is shut down so that one of the
								// required kind can be launched. A form of the right kind is only
								// re-scoped to the object and session.
								if (keeper.m_keptForm.WorkSiteSearchType != SearchFormKeeper.WorkSiteSearchType.MINER_SEARCH_FORM)
								{
									keeper.m_keptForm.ShutDown();
								}
								else
								{
									bExistingWindowOpen = false;
									keeper.m_keptForm.SearchScope(obj, defaultSession);
								}
							}
							else
							{
								if (keeper.m_keptForm.WorkSiteSearchType != SearchFormKeeper.WorkSiteSearchType.EXPRESS_SEARCH_FORM)
								{
									keeper.m_keptForm.ShutDown();
								}
								else
								{
									bExistingWindowOpen = false;
									keeper.m_keptForm.SearchScope(obj, defaultSession);
								}
							}
						}
					}
					if (bExistingWindowOpen)
					{
						if (bSDApplImpact)
						{
							LaunchMiner(ref keeper, obj);
						}
						else
						{
							LaunchExpressSearch(ref keeper, obj);
						}
					}
					// Brings whichever form now exists to the front, whether it was reused or
					// newly launched.
					if (keeper != null) keeper.BringFormToFront();
				}


			}
			catch
			{
			}

		}

		/// <summary>
		/// Stores the reported state for IsServerConnected. On Disconnected it shows the disabled
		/// tray icon and closes the open search form; any other state restores the normal icon.
		/// </summary>
		private void _conManager_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs args)
		{
			try
			{
				// Based on connection state icon is to be updated.
				this.conState = args.State;
				if (args.State == ConnectionState.Disconnected)
				{
					this.SetNotifyIcon(true);

					// close search dialog
					if ((keeper != null) && !keeper.IsFormClosed && (keeper.m_keptForm != null))
					{
						keeper.m_keptForm.ShutDown();
					}
				}
				else
				{
					this.SetNotifyIcon(false);
				}
			}
			catch { }
		}

		/// <summary>
		/// Returns true only while _AppMonitor reports Disconnected or Offline; a null monitor or
		/// an exception counts as online.
		/// </summary>
		bool IsOffline()
		{
			bool bOffline = false;
			try
			{
				if (_AppMonitor == null)
				{
					return false;
				}
				AppMode currentMode = _AppMonitor.Mode;
				if (currentMode == AppMode.Disconnected ||
					currentMode == AppMode.Offline)
				{
					bOffline = true;
				}
			}
			catch
			{
			}
			return bOffline;
		}

		/// <summary>
		/// Reports the server as unreachable only when both the last state received by the event
		/// handler and the manager's current State are Disconnected. If reading State throws, for
		/// example because _conManager is null, the result stays true.
		/// </summary>
		bool IsServerConnected()
		{
			bool bRes = true;
			try
			{
				ConnectionState state = _conManager.State;

				if ((conState == ConnectionState.Disconnected) && (state == ConnectionState.Disconnected))
				{
					bRes = false;
				}
			}
			catch
			{
			}
			return bRes;
		}

		/// <summary>
		/// Handles app-mode changes the same way as connection changes. Offline or Disconnected
		/// shows the disabled icon and closes the search form; any other mode restores the normal
		/// icon.
		/// </summary>
		private void _AppMonitor_AppModeChanged(object sender, AppModeChangedArgs args)
		{
			try
			{
				AppMode mode = args.Mode;
				if (mode == AppMode.Offline ||
					mode == AppMode.Disconnected)
				{
					this.SetNotifyIcon(true);

					// close search dialog
					if ((keeper != null) && !keeper.IsFormClosed && (keeper.m_keptForm != null))
					{
						keeper.m_keptForm.ShutDown();
					}
				}
				else
				{
					this.SetNotifyIcon(false);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads the shortcut preferences and registers the matching global hot key. Every
		/// registration uses the same id, so unregistering first replaces any earlier binding. The
		/// file used is the user's ClientPreferences.xml when it exists and parses. Otherwise it is
		/// CustomConfiguration\DefaultClientPreference.xml under the install root when that parses,
		/// and failing that, DefaultClientPreference.xml directly under the root. Any exception
		/// falls back to plain Ctrl in double-press mode.
		/// </summary>
		void RegisterAppropriateHotKeys()
		{
			try
			{
				// Cleared first so the preference values get read; each default branch below sets
				// it back to true.
				bDefaultKeys = false;

				XmlReaderSettings sett = new XmlReaderSettings();
				sett.IgnoreWhitespace = true;
				string strApplicationData = Environment.GetFolderPath(
					Environment.SpecialFolder.ApplicationData);

				// Rebuilds the same folder path as InitializeDirectories and creates missing
				// folders, so the path stays valid even if they were deleted after startup.
				if (strApplicationData.LastIndexOf(@"\") !=
					(strApplicationData.Length - 1))
				{
					strApplicationData += @"\Jaldenex";
				}
				else
				{
					strApplicationData += @"Jaldenex";
				}

				if (!System.IO.Directory.Exists(strApplicationData))
				{
					System.IO.Directory.CreateDirectory(strApplicationData);
				}

				strApplicationData += @"\QuickSearch\Config\";

				if (!System.IO.Directory.Exists(strApplicationData))
				{
					System.IO.Directory.CreateDirectory(strApplicationData);
				}

				string strPath = strApplicationData + @"ClientPreferences.xml";

				bool bFound = IsXmlFileExist(strPath);
				XmlReader reader = null;
				if (bFound)
				{
					reader = XmlReader.Create(strPath, sett);

				}
				else
				{
					// Read default xml file
					string strInstallPath = string.Empty;
					if (_ReadRegCustom != null)
					{
						strInstallPath = _ReadRegCustom.InstallRootPath;
					}
					// Path.Combine skips empty parts, so with no install root these checks look at
					// relative paths such as CustomConfiguration\DefaultClientPreference.xml.
					string strCustomFileLocation = Path.Combine(strInstallPath,
						CustomConfigFileDirectory, "DefaultClientPreference.xml");

					if (IsXmlFileExist(strCustomFileLocation))
					{
						strInstallPath = strCustomFileLocation;
					}
					else
					{
						strInstallPath = Path.Combine(strInstallPath, "DefaultClientPreference.xml");
					}

					reader = XmlReader.Create(strInstallPath, sett);

				}

				// Could not locate/read either xml file.
				if (reader == null)
				{
					// Default hot keys - Ctrl
					UnregisterHotKey(this.Handle, this.GetType().GetHashCode());
					RegisterHotKey(this.Handle, this.GetType().GetHashCode(), ModControl, 0);
					bDefaultKeys = true;
					return;
				}

				string strCtrl = "0", strAlt = "0", strShift = "0", strCharacter = string.Empty;
				XmlDocument doc = new XmlDocument();
				doc.Load(reader);
				// Each value comes from the first matching element under DefaultShortCut. Missing
				// elements leave Ctrl, Alt and Shift at "0" and the key empty.
				string strPath2 = "/ClientPreferences//DefaultShortCut//";
				if (!bDefaultKeys)
				{
					string strPath3 = strPath2 + "Ctrl";
					XmlNodeList nodeList = doc.SelectNodes(strPath3);
					if (nodeList.Count > 0)
					{
						strCtrl = nodeList[0].InnerText;
					}

					strPath3 = strPath2 + "Alt";
					nodeList = doc.SelectNodes(strPath3);
					if (nodeList.Count > 0)
					{
						strAlt = nodeList[0].InnerText;
					}

					strPath3 = strPath2 + "Shift";
					nodeList = doc.SelectNodes(strPath3);
					if (nodeList.Count > 0)
					{
						strShift = nodeList[0].InnerText;
					}

					strPath3 = strPath2 + "Key";
					nodeList = doc.SelectNodes(strPath3);
					if (nodeList.Count > 0)
					{
						strCharacter = nodeList[0].InnerText.Trim();
					}

					// A Default element of "1" overrides every other value and registers plain
					// Ctrl in double-press mode.
					strPath3 = strPath2 + "Default";
					nodeList = doc.SelectNodes(strPath3);
					if (nodeList.Count > 0 && (nodeList[0].InnerText == "1"))
					{
						strCharacter = "0";
						strAlt = "0";
						strShift = "0";
						strCtrl = "1";
						bDefaultKeys = true;
						UnregisterHotKey(this.Handle, this.GetType().GetHashCode());
						RegisterHotKey(this.Handle, this.GetType().GetHashCode(), ModControl, 0);
						return;
					}
				}
				reader.Close();

				// For example, Ctrl=1, Alt=0, Shift=1 and Key=F5 register modifiers 6 with key
				// code 116.
				RegisterHotKeyOptions(strCtrl, strAlt, strShift, strCharacter);
			}
			catch
			{
				// Default hot keys - Ctrl
				UnregisterHotKey(this.Handle, this.GetType().GetHashCode());
				RegisterHotKey(this.Handle, this.GetType().GetHashCode(), ModControl, 0);
				bDefaultKeys = true;
			}
		}

		/// <summary>
		/// Turns the preference strings into a RegisterHotKey call; each modifier counts only when
		/// its string is exactly "1". The key is an F1–F12 code from GetCharCode, or else the code
		/// of its first character, so "K" gives 75. With neither a key nor a modifier, the default
		/// Ctrl double-press mode is registered instead.
		/// </summary>
		void RegisterHotKeyOptions(string strCtrl, string strAlt, string strShift, string strCharacter)
		{
			try
			{
				byte lpfsModifiers = 0;
				if (strCtrl == "1")
				{
					lpfsModifiers += ModControl;
				}
				if (strAlt == "1")
				{
					lpfsModifiers += ModAlt;
				}
				if (strShift == "1")
				{
					lpfsModifiers += ModShift;
				}

				int nCode = GetCharCode(strCharacter);
				if (nCode == 0)
				{
					if (strCharacter.Length > 0)
					{
						nCode = (int)(strCharacter[0]);
					}
				}

				// Nothing to register, so the same fallback as for an unreadable file is used.
				if ((nCode == 0) && (lpfsModifiers == 0))
				{
					strCharacter = "0";
					strAlt = "0";
					strShift = "0";
					strCtrl = "1";
					bDefaultKeys = true;
					UnregisterHotKey(this.Handle, this.GetType().GetHashCode());
					RegisterHotKey(this.Handle, this.GetType().GetHashCode(), ModControl, 0);

				}
				else
				{
					UnregisterHotKey(this.Handle, this.GetType().GetHashCode());
					RegisterHotKey(this.Handle, this.GetType().GetHashCode(), lpfsModifiers, nCode);
					GetNumPadValueForCharacter(strCharacter[0]);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Maps a digit character to the matching VK_NUMPAD field value; any other character gives
		/// 0.
		/// </summary>
		int GetNumPadValueForCharacter(char p)
		{
			int nPadValue = 0;

			try
			{
				switch (p)
				{
					case '0':
						nPadValue = VK_NUMPAD0;
						break;
					case '1':
						nPadValue = VK_NUMPAD1;
						break;
					case '2':
						nPadValue = VK_NUMPAD2;
						break;
					case '3':
						nPadValue = VK_NUMPAD3;
						break;
					case '4':
						nPadValue = VK_NUMPAD4;
						break;
					case '5':
						nPadValue = VK_NUMPAD5;
						break;
					case '6':
						nPadValue = VK_NUMPAD6;
						break;
					case '7':
						nPadValue = VK_NUMPAD7;
						break;
					case '8':
						nPadValue = VK_NUMPAD8;
						break;
					case '9':
						nPadValue = VK_NUMPAD9;
						break;
				}
			}
			catch
			{
			}
			return nPadValue;
		}

		/// <summary>
		/// Maps the names F1 to F12, in order, to the codes 112 to 123. Every other string,
		/// including lowercase names, gives 0, so the caller falls back to the character code.
		/// </summary>
		int GetCharCode(string strCharacter)
		{
			int nCharValue = 0;
			try
			{
				switch (strCharacter)
				{
					case "F1":
						nCharValue = 112;
						break;
					case "F2":
						nCharValue = 113;
						break;

					case "F3":
						nCharValue = 114;
						break;

					case "F4":
						nCharValue = 115;
						break;

					case "F5":
						nCharValue = 116;
						break;

					case "F6":
						nCharValue = 117;
						break;

					case "F7":
						nCharValue = 118;
						break;

					case "F8":
						nCharValue = 119;
						break;

					case "F9":
						nCharValue = 120;
						break;

					case "F10":
						nCharValue = 121;
						break;

					case "F11":
						nCharValue = 122;
						break;

					case "F12":
						nCharValue = 123;
						break;

				}

			}
			catch
			{
			}
			return nCharValue;
		}

		/// <summary>
		/// Handles the global hot key, and passes messages on to the base window procedure unless a
		/// hot-key branch returns early. In default mode the first Ctrl press only starts
		/// shortcutTimer (interval 2000 ms); a second press before the next tick toggles the search
		/// window. With a custom combination every press toggles it. Toggling either logs in when
		/// needed and opens the default application, or shuts down an open form that allows it, and
		/// then re-reads the hot-key preferences.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			try
			{

				// Verify if window message is hot key press.
				if (m.Msg == (0x0312 /*WM_HOTKEY*/))
				{
					if (bDefaultKeys)
					{
						ipcAllowed = false;

						// Trace: press 1 sets iControlPressed to 1 and starts the timer. Press 2
						// before the tick finds 1 and acts. If the tick comes first, the count
						// returns to 0 and the next press starts over.
						if (iControlPressed == 0)
						{
							shortcutTimer.Start();
							iControlPressed++;
						}
						else
						{
							// Check connection state.
							if (IsOffline() || !IsServerConnected())
							{
								ErrorHandling.DisplayWarning(System.IntPtr.Zero, global::WESClient.Properties.LocalizableResources.IDS_OFFLINE_MODE);
								ipcAllowed = true;
								return;
							}

							// No usable form, so log in if needed and open one. A failed login
							// shows the disabled icon and the offline warning.
							if ((keeper == null) || keeper.IsFormClosed)
							{
								bool bLogin = true;

								// Recheck after login if there is no current session.
								if ((defaultSession == null) || !defaultSession.Connected)
								{
									bLogin = LoginToAppropriateServer();
								}

								if (bLogin && _conManager != null)
								{
									// Removing before adding keeps a single subscription however
									// many times this runs, because delegates built from the same
									// method and target compare equal.
									_conManager.ConnectionStateChanged -= new ConnectionStateChangedHandler(_conManager_ConnectionStateChanged);
									_conManager.ConnectionStateChanged += new ConnectionStateChangedHandler(_conManager_ConnectionStateChanged);
								}

								// If login is successful display the dialog else update icon and display message.
								if (bLogin)
								{
									LaunchDefaultApplication(ref keeper);
									if (keeper != null) keeper.BringFormToFront();
									this.SetNotifyIcon(false);
								}
								else
								{
									SetNotifyIcon(true);
									ErrorHandling.DisplayWarning(System.IntPtr.Zero, global::WESClient.Properties.LocalizableResources.IDS_OFFLINE_MODE);
									ipcAllowed = true;
									return;
								}
							}
							else if ((!keeper.IsFormClosed) && keeper.m_keptForm.CanShutDown())
							{
								// Closes the open form, disposes it when it is a Form and drops
								// the reference. It then forces a collection and waits for pending
								// finalizers, so the released search window objects are reclaimed
								// at once.
								keeper.m_keptForm.ShutDown();
								if (keeper.m_keptForm != null)
								{
									Form frmKept = keeper.m_keptForm as Form;
									if (frmKept != null)
									{
										frmKept.Dispose();
									}
								}
								keeper = null;
								System.GC.Collect();
								System.GC.WaitForPendingFinalizers();
							}
							// Revert back to default keys after 2 seconds is elapsed or advanced options dialog is clicked.
							RegisterAppropriateHotKeys();
							iControlPressed = 0;
						}

						ipcAllowed = true;
					}
						// Not a default key.
					else
					{
						// Check connection state.
						if (IsOffline() || !IsServerConnected())
						{
							SetNotifyIcon(true);
							ErrorHandling.DisplayWarning(System.IntPtr.Zero, global::WESClient.Properties.LocalizableResources.IDS_OFFLINE_MODE);
							ipcAllowed = true;
							return;
						}

						// Same open-or-close toggle as the default-key branch, except that a
						// failed login here only skips the launch and still sets the normal icon.
						if ((keeper == null) || keeper.IsFormClosed)
						{
							bool bLogin = true;

							if ((defaultSession == null) || !defaultSession.Connected)
							{
								bLogin = LoginToAppropriateServer();
							}

							if (bLogin && _conManager != null)
							{
								_conManager.ConnectionStateChanged -= new ConnectionStateChangedHandler(_conManager_ConnectionStateChanged);
								_conManager.ConnectionStateChanged += new ConnectionStateChangedHandler(_conManager_ConnectionStateChanged);
							}

							// If login is successful display the dialog.
							if (bLogin)
							{
								LaunchDefaultApplication(ref keeper);
							}

							if (keeper != null)
							{
								this.keeper.BringFormToFront();
							}
							this.SetNotifyIcon(false);
						}
						else if ((!keeper.IsFormClosed) && keeper.m_keptForm.CanShutDown())
						{
							keeper.m_keptForm.ShutDown();
							if (keeper.m_keptForm != null)
							{
								Form frmKept = keeper.m_keptForm as Form;
								if (frmKept != null)
								{
									frmKept.Dispose();
								}
							}
							keeper = null;
							System.GC.Collect();
							System.GC.WaitForPendingFinalizers();
						}
						RegisterAppropriateHotKeys();
						iControlPressed = 0;

						ipcAllowed = true;
					}

				}

			}
			catch
			{
				ipcAllowed = true;
			}

			base.WndProc (ref m);
		}
	
		/// <summary>
		/// Opens the default application with no scope object: WES means Express Search, anything
		/// else (including an empty result) means Miner. It then rebuilds the tray menu and sets
		/// the icon and tooltip for that application. Returns the name it read, or "WES" if an
		/// exception occurs before the name is stored.
		/// </summary>
		string LaunchDefaultApplication(ref SearchFormKeeper keeper)
		{
			string strApp = "WES";

			try
			{
				string strDefaultApp = ReadDefaultApplication();
				if (strDefaultApp == "WES")
				{
					LaunchExpressSearch(ref keeper, null);
				}
				else
				{
					LaunchMiner(ref keeper, null);
				}

				if (strDefaultApp == "WES")
				{
					SetContextMenuForNotifyIcon();
					Icon iconResource = Resource2.WS_search;
					searchNotifyIcon.Icon = iconResource;
					searchNotifyIcon.Text = global::WESClient.Properties.LocalizableResources.IDS_WORKSITE_EXPRESS;
				}
				else
				{
					SetContextMenuForNotifyIcon();
					Icon iconResource = Resource2.WSminer_32;
					searchNotifyIcon.Icon = iconResource;
					searchNotifyIcon.Text = global::WESClient.Properties.LocalizableResources.IDS_WORKSITE_MINER;
				}
				strApp = strDefaultApp;
			}
			catch
			{
			}

			return strApp;
		}

		/// <summary>
		/// Runs the Miner search command for defaultSession, optionally scoped to obj. The context
		/// items carry the DMS root, the session in several forms and NewInstance true; with no
		/// object an empty search string is added. The command is initialized and updated, and
		/// executed only when its Status is 0. The SearchFormKeeper it stores under
		/// IManExtSearch.SearchKeeper then replaces keeper and gets this form's four handlers.
		/// </summary>
		void LaunchMiner(ref Jaldenex.Worksite.Search.SearchFormKeeper keeper, IManObject obj)
		{
			try
			{
				ipcAllowed = false;
				SDSearchCmd cmd = new SDSearchCmd();
				// The timeout is applied to defaultSession before the session is handed to the
				// command.
				SetSessionTimeout();
				ContextItems pitems = new ContextItemsClass();

				pitems.Add("NRTDMS", gIWOVDMS);
				NRTSession[] sessions = new NRTSession[] { (NRTSession)defaultSession };
				if (obj != null)
				{
					// COM wrappers make the object and the session travel through the context as
					// IDispatch and IUnknown respectively.
					pitems.Add("SelectedIManObject",
						new DispatchWrapper(obj));
				}
				pitems.Add("IManExtSearch.WESClient", true);

				if (obj == null)
				{
					pitems.Add("IManExtSearch.SearchString", string.Empty);
				}

				pitems.Add("NRTSession", defaultSession);
				pitems.Add("SelectedNRTSessions", sessions);
				pitems.Add("NewInstance", true);
				IManSession session = (IManSession)defaultSession;
				pitems.Add("SelectedIManSession",
					new UnknownWrapper(session));

				cmd.Initialize(pitems);
				cmd.Update();
				// A wait cursor is shown on this form while the command executes.
				Cursor currentCursor = this.Cursor;
				this.Cursor = Cursors.WaitCursor;
				if (cmd.Status == 0)
				{
					cmd.Execute();
				}

				keeper = (SearchFormKeeper)(pitems.Item("IManExtSearch.SearchKeeper"));
				if (keeper != null)
				{
					keeper.LaunchExpressSearch += new EventHandler(keeper_LaunchExpressSearch);
					keeper.LaunchMinerSearch += new EventHandler(keeper_LaunchMinerSearch);
					keeper.RefreshSettings += new EventHandler(keeper_RefreshSettings);
					keeper.FormClosingEvent += new EventHandler(keeper_FormClosingEvent);
				}

				this.Cursor = currentCursor;
				ipcAllowed = true;
			}
			catch
			{
				ipcAllowed = true;
			}
		}

		/// <summary>
		/// Runs when the search form closes. It clears WS_EX_APPWINDOW from this form's extended
		/// style and re-reads the hot-key preferences, so a shortcut change made in the meantime
		/// takes effect.
		/// </summary>
		private void keeper_FormClosingEvent(object sender, EventArgs e)
		{
			try
			{
				SetWindowLong(this.Handle, GWL_EXSTYLE, 
					GetWindowLong(this.Handle, GWL_EXSTYLE) & ~(WS_EX_APPWINDOW));
				this.RegisterAppropriateHotKeys();
			}
			catch
			{
			}
		}

		/// <summary>
		/// The search form asked for a settings refresh, so hot keys and the menu are re-applied
		/// without touching the icon.
		/// </summary>
		private void keeper_RefreshSettings(object sender, EventArgs e)
		{
			try
			{
				this.ApplyPreferenceSettings(false);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Uses the user preference file when it exists and parses, else the default path from
		/// InitializeDirectories, and then re-registers the hot key. With bApplyIcon set, the
		/// DefaultApplication element chooses icon and tooltip; if the element is missing they stay
		/// unchanged. The tray menu is rebuilt whenever nothing throws first.
		/// </summary>
		void ApplyPreferenceSettings(bool bApplyIcon)
		{
			try
			{
				string strFilePath = string.Empty;
				if (IsXmlFileExist(strXMLFilePath))
				{
					strFilePath = strXMLFilePath;
				}
				else
				{
					strFilePath = strDefaultXmlFilePath;
				}

				RegisterAppropriateHotKeys();

				if (bApplyIcon)
				{

					XmlReaderSettings sett = new XmlReaderSettings();
					sett.IgnoreWhitespace = true;
					XmlReader reader = null;
					reader = XmlReader.Create(strFilePath, sett);

					// Could not locate/read either xml file.
					if (reader == null)
					{
						SetIconForClient(@"WES");
						return;
					}

					XmlDocument doc = new XmlDocument();
					doc.Load(reader);

					XmlNodeList nodeList = doc.SelectNodes("/ClientPreferences//DefaultApplication");
					if (nodeList.Count > 0)
					{
						XmlNode nodeApplication = nodeList[0];
						if (nodeApplication != null)
						{
							SetIconForClient(nodeApplication.InnerText);
						}
					}

					reader.Close();

				}

				SetContextMenuForNotifyIcon();

			}
			catch
			{
			}
		}

		/// <summary>
		/// Switches between the disabled icon when offline and the WS_search icon otherwise; the
		/// tooltip text is left as it was.
		/// </summary>
		void SetNotifyIcon(bool bOffline)
		{
			try
			{
				if (bOffline)
				{
					Icon iconResource = Resource2.exprsearch_disabled_v2;
					searchNotifyIcon.Icon = iconResource;
				}
				else
				{
					Icon iconResource = Resource2.WS_search;
					searchNotifyIcon.Icon = iconResource;
				}
			}
			catch
			{
			}
		}


		/// <summary>
		/// Sets menu, icon and tooltip for an application name: "WES" selects Express Search, and
		/// any other value selects Miner.
		/// </summary>
		void SetIconForClient(string strApp)
		{
			try
			{
				if (strApp == "WES")
				{
					SetContextMenuForNotifyIcon();
					Icon iconResource = Resource2.WS_search;
					searchNotifyIcon.Icon = iconResource;
					searchNotifyIcon.Text = global::WESClient.Properties.LocalizableResources.IDS_WORKSITE_EXPRESS;
				}
				else
				{
					SetContextMenuForNotifyIcon();
					Icon iconResource = Resource2.WSminer_32;
					searchNotifyIcon.Icon = iconResource;
					searchNotifyIcon.Text = global::WESClient.Properties.LocalizableResources.IDS_WORKSITE_MINER;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Express Search counterpart of LaunchMiner. It follows the same initialize, update and
		/// execute-on-Status-0 sequence and the same keeper hand-over. It adds an empty search
		/// string and NewInstance true, passes the session without a wrapper and shows no wait
		/// cursor.
		/// </summary>
		void LaunchExpressSearch(ref Jaldenex.Worksite.Search.SearchFormKeeper keeper, IManObject obj)
		{
			try
			{
				ipcAllowed = false;
				NRTSession[] sessions = new NRTSession[] { (NRTSession)defaultSession };
				SetSessionTimeout();
				ICommand expressSearch = new ExpressSearchCmd();
				ContextItems searchItems = new ContextItemsClass();

				if (obj != null)
				{
					searchItems.Add("SelectedIManObject",
						new DispatchWrapper(obj));
				}
				searchItems.Add("IManExtSearch.SearchString", string.Empty);
				searchItems.Add("SelectedNRTSessions", sessions);
				searchItems.Add("NRTDMS", gIWOVDMS);
				searchItems.Add("NewInstance", true);

				IManSession session = (IManSession)defaultSession;
				searchItems.Add("SelectedIManSession", session);
				expressSearch.Initialize(searchItems);
				expressSearch.Update();

				if (expressSearch.Status == 0)
				{
					expressSearch.Execute();
				}

				keeper = (SearchFormKeeper)(searchItems.Item("IManExtSearch.SearchKeeper"));
				if (keeper != null)
				{
					keeper.LaunchExpressSearch += new EventHandler(keeper_LaunchExpressSearch);
					keeper.LaunchMinerSearch += new EventHandler(keeper_LaunchMinerSearch);
					keeper.RefreshSettings += new EventHandler(keeper_RefreshSettings);
					keeper.FormClosingEvent += new EventHandler(keeper_FormClosingEvent);
				}
				ipcAllowed = true;
			}
			catch
			{
				ipcAllowed = true;
			}
		}

		/// <summary>
		/// Copies the DWORD Timeout from the Advanced Options key to defaultSession. A missing key
		/// gives 30, as does a value that is absent or not an int, since the cast then throws. With
		/// no session nothing changes.
		/// </summary>
		void SetSessionTimeout()
		{
			try
			{
				if (defaultSession == null) return;

				Microsoft.Win32.RegistryKey strTimeout =
					Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strTimeoutPath);

				if (strTimeout == null)
				{
					defaultSession.Timeout = 30; // 30 min => 1,800,000 milliseconds
					return;
				}

				int nTimeout = (int)strTimeout.GetValue("Timeout");
				defaultSession.Timeout = nTimeout;

			}
			catch
			{
				defaultSession.Timeout = 30;
			}
		}

		/// <summary>
		/// Returns the DefaultApplication text from the user's ClientPreferences.xml when it is
		/// valid. Otherwise it reads the custom or plain default file under the install root, in
		/// the same fallback order as RegisterAppropriateHotKeys. Returns an empty string when path
		/// setup throws; ReadApplicationFromXmlFile supplies "WES" for a missing element.
		/// </summary>
		string ReadDefaultApplication()
		{
			string strApp = string.Empty;
			try
			{

				string strApplicationData = Environment.GetFolderPath(
					Environment.SpecialFolder.ApplicationData);

				if (strApplicationData.LastIndexOf(@"\") !=
					(strApplicationData.Length - 1))
				{
					strApplicationData += @"\Jaldenex";
				}
				else
				{
					strApplicationData += @"Jaldenex";
				}

				if (!System.IO.Directory.Exists(strApplicationData))
				{
					System.IO.Directory.CreateDirectory(strApplicationData);
				}

				strApplicationData += @"\QuickSearch\Config\";

				if (!System.IO.Directory.Exists(strApplicationData))
				{
					System.IO.Directory.CreateDirectory(strApplicationData);
				}

				string strPath = strApplicationData + @"ClientPreferences.xml";

				if (IsXmlFileExist(strPath))
				{
					strApp = ReadApplicationFromXmlFile(strPath);
				}
					// Read default xml file
				else
				{
					string strInstallPath = string.Empty;
					if (_ReadRegCustom != null)
					{
						strInstallPath = _ReadRegCustom.InstallRootPath;
					}
					string strCustomFileLocation = Path.Combine(strInstallPath,
						CustomConfigFileDirectory, "DefaultClientPreference.xml");

					if (IsXmlFileExist(strCustomFileLocation))
					{
						strInstallPath = strCustomFileLocation;
					}
					else
					{
						strInstallPath = Path.Combine(strInstallPath, "DefaultClientPreference.xml");
					}
					strApp = ReadApplicationFromXmlFile(strInstallPath);
				}
			}
			catch
			{
			}
			return strApp;		
		}

		/// <summary>
		/// Loads the file and returns the text of the first DefaultApplication element under
		/// ClientPreferences. A missing file, a parse error or an absent element gives "WES".
		/// </summary>
		string ReadApplicationFromXmlFile(string strInstallPath)
		{
			string strApp = @"WES";
			try
			{
				XmlReaderSettings sett = new XmlReaderSettings();
				sett.IgnoreWhitespace = true;
				XmlReader reader = XmlReader.Create(strInstallPath, sett);
				// Could not locate/read either xml file.
				if (reader == null)
				{
					return strApp;
				}

				XmlDocument doc = new XmlDocument();
				doc.Load(reader);

				string strPath = "/ClientPreferences//DefaultApplication";
				XmlNodeList nodeList = doc.SelectNodes(strPath);

				if (nodeList.Count == 0)
				{
					return strApp;
				}
				strApp = nodeList[0].InnerText;
				reader.Close();
			}
			catch
			{
			}
			return strApp;
		}

		/// <summary>
		/// True only when the file exists and loads as XML; with XmlResolver set to null, loading
		/// fetches no external resources. A corrupt file therefore counts as missing, and callers
		/// fall back to the default file.
		/// </summary>
		bool IsXmlFileExist(string strPath)
		{
			bool bFound = false;

			try
			{
				FileInfo f1 = new FileInfo(strPath);

				if (!f1.Exists)
				{
					return bFound;
				}

				XmlDocument xmlDoc = new System.Xml.XmlDocument();
				xmlDoc.XmlResolver = null;

				try
				{
					xmlDoc.Load(strPath);
					bFound = true;
				}
				catch
				{
					bFound = false;
				}
			}
			catch
			{
			}

			return bFound;
		}

		/// <summary>
		/// Chooses and logs in the session kept in defaultSession. When PreferredServerLogin is on
		/// and the SD search key exists, PreferredServer names the server. An empty name, or no
		/// sessions after the login attempt, falls back to LoginToAutoLoginServer. Otherwise the
		/// auto-login server is used and AllVersions is set from the registry. Returns false when
		/// no connected session results; exceptions leave the result true.
		/// </summary>
		bool LoginToAppropriateServer()
		{
			bool bLogin = true;

			try
			{
				Microsoft.Win32.RegistryKey rKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(SDSearchPath);

				if (ReadTrackKeyFromXmlFile() && (rKey != null))
				{
					string strPreferredServer = (string)rKey.GetValue("PreferredServer");
					if (strPreferredServer == null || strPreferredServer.Length == 0)
					{
						defaultSession = LoginToAutoLoginServer();
						if (defaultSession == null || !defaultSession.Connected)
						{
							bLogin = false;
						}
						return bLogin;
					}

					// Get session for server if exists, else login to server using utility command.
					NRTSession existingSession = null;
					try
					{
						existingSession = (NRTSession)(gIWOVDMS.Sessions.Item(strPreferredServer));
					}
					catch
					{
						// No Session found for the application, create a new session and try to login
					}

					// Only an unknown server triggers the login command; an existing but
					// disconnected session is left to the connected check below.
					if (existingSession == null)
					{
						bool login = LoginCmd(strPreferredServer);
					}

					// If user cancels login we exit out
					if (gIWOVDMS.Sessions.Count == 0)
					{
						defaultSession = LoginToAutoLoginServer();
						if (defaultSession == null || !defaultSession.Connected)
						{
							bLogin = false;
						}
						return bLogin;
					}

					NRTSessions sessions = this.gIWOVDMS.Sessions;

					// defaultSession becomes the connected session of the preferred server. If
					// there is none, login is reported as failed. This path returns before
					// SetAllVersionsFlag.
					INRTSession preferredSession = null;
					IEnumerator enumerator = sessions.GetEnumerator();
					while (enumerator.MoveNext())
					{
						INRTSession curSession = (INRTSession)enumerator.Current;
						if (curSession.ServerName.ToLower() == strPreferredServer.ToLower())
						{
							preferredSession = curSession;
							break;
						}
					}
					if (preferredSession == null || !preferredSession.Connected)
					{
						bLogin = false;
					}
					else
					{
						defaultSession = preferredSession;
					}
					return bLogin;
				}
				else
				{
					defaultSession = LoginToAutoLoginServer();

					if (defaultSession == null || !defaultSession.Connected)
					{
						bLogin = false;
						return bLogin;
					}

				}

				// Sets session around AllVersions flag.
				if ((defaultSession != null) && defaultSession.Connected)
				{
					SetAllVersionsFlag();
				}

			}
			catch { }
			return bLogin;
		}

		/// <summary>
		/// Sets AllVersions on defaultSession from the DWORD Versions value: exactly 1 means true,
		/// and any other number means false. A missing key leaves the session unchanged.
		/// </summary>
		void SetAllVersionsFlag()
		{
			try
			{
				Microsoft.Win32.RegistryKey strVersionRegistryKey =
					Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strVersionPath);

				if (strVersionRegistryKey == null) return;
				if (((int)strVersionRegistryKey.GetValue(strVersionsKey)) == 1)
				{
					defaultSession.AllVersions = true;
				}
				else
				{
					defaultSession.AllVersions = false;
				}
				strVersionRegistryKey.Close();
			}
			catch { }
		}

		/// <summary>
		/// Decides whether preferred-server login is on by reading the user's ClientPreferences.xml
		/// first. If that file opens, its answer stands even without a PreferredServerLogin
		/// element; otherwise the default file answers. Example: with no user file and
		/// PreferredServerLogin 1 in the default file, the result is true.
		/// </summary>
		private bool ReadTrackKeyFromXmlFile()
		{
			bool bUsePreferred = false;

			try
			{
				string strApplicationData = Environment.GetFolderPath(
					Environment.SpecialFolder.ApplicationData);

				if (strApplicationData.LastIndexOf(@"\") !=
					(strApplicationData.Length - 1))
				{
					strApplicationData += @"\Jaldenex";
				}
				else
				{
					strApplicationData += @"Jaldenex";
				}

				if (!System.IO.Directory.Exists(strApplicationData))
				{
					System.IO.Directory.CreateDirectory(strApplicationData);
				}

				strApplicationData += @"\QuickSearch\Config\";

				if (!System.IO.Directory.Exists(strApplicationData))
				{
					System.IO.Directory.CreateDirectory(strApplicationData);
				}

				string strPath = strApplicationData + @"ClientPreferences.xml";

				string strInstallPath = string.Empty;
				if (_ReadRegCustom != null)
				{
					strInstallPath = _ReadRegCustom.InstallRootPath;
				}
				string strCustomFileLocation = Path.Combine(strInstallPath,
					CustomConfigFileDirectory, "DefaultClientPreference.xml");

				if (IsXmlFileExist(strCustomFileLocation))
				{
					strInstallPath = strCustomFileLocation;
				}
				else
				{
					strInstallPath = Path.Combine(strInstallPath, "DefaultClientPreference.xml");
				}

				bool bFound = false;

				// Look for PreferredServerLogin key in user's directory first.

				bool bTemp = ProcessConfigXmlFile(strPath, ref bFound);

				if (!bFound)
				{
					// Look for default directory if item is not found in User's directory
					bUsePreferred = ProcessConfigXmlFile(strInstallPath, ref bFound);
				}
				else
				{
					bUsePreferred = bTemp;
				}

			}
			catch
			{
			}

			return bUsePreferred;
		}

		/// <summary>
		/// Returns true when any direct child of the first ClientPreferences element is
		/// PreferredServerLogin with text exactly "1". bFound becomes true once the file opens. If
		/// opening throws, bFound keeps the caller's value, so a missing file reads as not found.
		/// </summary>
		private bool ProcessConfigXmlFile(string strPath, ref bool bFound)
		{
			bool bUsePreferred = false;
			try
			{
				XmlReaderSettings sett = new XmlReaderSettings();
				sett.IgnoreWhitespace = true;
				XmlReader reader = XmlReader.Create(strPath, sett);
				if (reader == null)
				{
					bFound = false;
					return false;
				}

				bFound = true;
				XmlDocument doc = new XmlDocument();
				doc.Load(reader);

				string strPath2 = "/ClientPreferences";
				XmlNodeList nodeList = doc.SelectNodes(strPath2);

				foreach (XmlNode node1 in nodeList[0].ChildNodes)
				{
					if (node1.Name == "PreferredServerLogin")
					{
						if (node1.InnerText == "1")
						{
							bUsePreferred = true;
						}
					}
				}

				reader.Close();
			}
			catch
			{

			}

			return bUsePreferred;
		}

		/// <summary>
		/// Rebuilds the whole tray menu: an open item for the current default application, a
		/// separator, the server submenu, Preferences, a separator and Exit. Preferences is
		/// disabled without a connected session. Building the submenu also refreshes
		/// listExistingServers for MessageFromCommand.
		/// </summary>
		private void SetContextMenuForNotifyIcon()
		{
			try
			{
				string strDefaultApp = ReadDefaultApplication(); // Reread as it can change on the run.

				string strAppName = string.Empty;
				if (strDefaultApp == "WES")
				{
					strAppName = global::WESClient.Properties.LocalizableResources.IDS_OPEN_WORKSITE_EXPRES_SEARCH;
				}
				else
				{
					strAppName = global::WESClient.Properties.LocalizableResources.IDS_OPEN_WORKSITE_MINER;
				}

				searchNotifyIcon.ContextMenu = new ContextMenu();
				MenuItem item1 = new MenuItem(strAppName);
				item1.Click += new EventHandler(mnuOpen_Click);
				item1.DefaultItem = true;
				searchNotifyIcon.ContextMenu.MenuItems.Add(item1);

				MenuItem mnuItemHorizontalLine1 = new MenuItem("-");
				searchNotifyIcon.ContextMenu.MenuItems.Add(mnuItemHorizontalLine1);

				MenuItem mnuItemServers = new MenuItem(global::WESClient.Properties.LocalizableResources.IDS_CHANGE_SERVER);
				this.AddServerItems(mnuItemServers);
				searchNotifyIcon.ContextMenu.MenuItems.Add(mnuItemServers);

				MenuItem item2 = new MenuItem(global::WESClient.Properties.LocalizableResources.IDS_PREFERENCES);
				if ((defaultSession == null) || !defaultSession.Connected)
				{
					item2.Enabled = false;
				}

				item2.Click += new EventHandler(mnuItemConfigure_Click);
				searchNotifyIcon.ContextMenu.MenuItems.Add(item2);

				MenuItem mnuItemHorizontalLine = new MenuItem("-");
				searchNotifyIcon.ContextMenu.MenuItems.Add(mnuItemHorizontalLine);

				MenuItem item3 = new MenuItem(global::WESClient.Properties.LocalizableResources.IDS_EXIT);
				item3.Click += new EventHandler(mnuItemExit_Click);
				searchNotifyIcon.ContextMenu.MenuItems.Add(item3);

			}
			catch
			{
			}
		}

		/// <summary>
		/// The Open menu item does the same as double-clicking the tray icon.
		/// </summary>
		private void mnuOpen_Click(object sender, System.EventArgs e)
		{
			try
			{
				ipcAllowed = false;
				this.searchNotifyIcon_DoubleClick(sender, e);
				ipcAllowed = true;
			}
			catch
			{
			}

		}

		/// <summary>
		/// Adds one item per registry subkey name and tags it with that name for item_Click. The
		/// current session's server is checked, matched case-insensitively. If the submenu ends up
		/// empty, it gets a single disabled placeholder.
		/// </summary>
		private void AddServerItems(MenuItem mnuItemServers)
		{
			// Dynamically browse through list of registered servers and add menu items to show list with check box on current logged in server.

			try
			{
				listExistingServers.Clear();

				Microsoft.Win32.RegistryKey strRegisteredServers =
					Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegisteredServerPath);

				if (strRegisteredServers == null)
				{
					MenuItem itemEmpty = new MenuItem(global::WESClient.Properties.LocalizableResources.IDS_EMPTY);
					itemEmpty.Enabled = false;
					mnuItemServers.MenuItems.Add(itemEmpty);
				}
				string[] names = strRegisteredServers.GetSubKeyNames();

				foreach (string name in names)
				{
					MenuItem mnuServerItem = new MenuItem(name);

					if (defaultSession != null)
					{
						if (name.ToLower() == defaultSession.ServerName.ToLower())
						{
							mnuServerItem.Checked = true;
						}
					}
					listExistingServers.Add(name);
					mnuServerItem.Tag = name;
					mnuServerItem.Click += new EventHandler(item_Click);
					mnuItemServers.MenuItems.Add(mnuServerItem);
				}

				if (mnuItemServers.MenuItems.Count == 0)
				{
					MenuItem itemEmpty = new MenuItem(global::WESClient.Properties.LocalizableResources.IDS_EMPTY);
					itemEmpty.Enabled = false;
					mnuItemServers.MenuItems.Add(itemEmpty);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Switches to the server chosen in the submenu. Choosing the current server does nothing,
		/// and offline shows a warning. An open form must agree to shut down (its default databases
		/// are cleared first) or the switch is abandoned. Then the server is logged in if it has no
		/// session, becomes defaultSession, and the default application is relaunched with a
		/// rebuilt menu.
		/// </summary>
		private void item_Click(object sender, System.EventArgs e)
		{
			try
			{
				ipcAllowed = false;
				MenuItem mnuSelectedItem = (MenuItem)(sender);
				if (mnuSelectedItem == null) 
				{
					ipcAllowed = true;
					return;
				}

				string strServerName = (string)mnuSelectedItem.Tag;

				if ((defaultSession != null) && (strServerName.ToLower() == defaultSession.ServerName.ToLower()))
				{
					// If user selects the same server, simple return;
					ipcAllowed = true;
					return;
				}

				// Check connection state.
				if (!IsOffline() && IsServerConnected())
				{
					if ((defaultSession == null) || !defaultSession.Connected)
					{
						if (_conManager != null)
						{
							_conManager.ConnectionStateChanged -= new ConnectionStateChangedHandler(_conManager_ConnectionStateChanged);
							_conManager.ConnectionStateChanged += new ConnectionStateChangedHandler(_conManager_ConnectionStateChanged);
						}
					}
					this.SetNotifyIcon(false);
				}
				else
				{
					ErrorHandling.DisplayWarning(System.IntPtr.Zero, global::WESClient.Properties.LocalizableResources.IDS_OFFLINE_MODE);
					SetNotifyIcon(true);
					ipcAllowed = true;
					return;
				}

				if ((keeper != null) && !keeper.IsFormClosed)
				{
					if (keeper.m_keptForm.CanShutDown())
					{
						keeper.m_keptForm.ClearDefaultDatabases();
						keeper.m_keptForm.ShutDown();
						keeper = null;
					}
					else
					{
						ipcAllowed = true;
						return;
					}
				}

				NRTSession existingSession = null;
				try
				{
					existingSession = (NRTSession)(gIWOVDMS.Sessions.Item(strServerName));
				}
				catch
				{
				}

				if (existingSession == null)
				{
					bool bLogin = LoginCmd(strServerName);
				}

				// If user cancels login we exit out
				if (gIWOVDMS.Sessions.Count == 0)
				{
					ipcAllowed = true;
					return;
				}

				// Find the particular server.
				for (int nSessionCount = 1; nSessionCount <= gIWOVDMS.Sessions.Count; nSessionCount++)
				{
					// If no session matches, defaultSession keeps its previous value.
					INRTSession curSession = gIWOVDMS.Sessions.Item(nSessionCount);
					if (curSession.ServerName.ToLower() == strServerName.ToLower())
					{
						defaultSession = curSession;
						break;
					}
				}

				if (_conManager != null)
				{
					_conManager.ConnectionStateChanged -= new ConnectionStateChangedHandler(_conManager_ConnectionStateChanged);
					_conManager.ConnectionStateChanged += new ConnectionStateChangedHandler(_conManager_ConnectionStateChanged);
				}

				LaunchDefaultApplication(ref keeper);
				SetContextMenuForNotifyIcon();
				if (keeper != null) keeper.BringFormToFront();
				ipcAllowed = true;
			}
			catch
			{
				ipcAllowed = true;
			}
		}

		/// <summary>
		/// Logs out defaultSession when it is connected and removes it from the collection by its
		/// server name.
		/// </summary>
		void DisconnectSession(INRTSession nrtSession)
		{
			try
			{
				if ((defaultSession != null) && (defaultSession.Connected))
				{
					defaultSession.Logout();
					gIWOVDMS.Sessions.Remove(defaultSession.ServerName);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Opens the preferences dialog for the current session. It stops when there is no session,
		/// when the search form refuses to close, or when WSPreferencesForm.bInvoked shows the
		/// dialog is already up. After OK, settings are applied with the icon only when no search
		/// form is open; otherwise a preference message is shown.
		/// </summary>
		private void mnuItemConfigure_Click(object sender, System.EventArgs e)
		{
			try
			{
				ipcAllowed = false;
				if (defaultSession == null)
				{
					ipcAllowed = true;
					return;
				}
				// If search form is open, do not continue.
				if ((keeper != null) && (keeper.m_keptForm != null) && (!keeper.m_keptForm.CanShutDown()))
				{
					ipcAllowed = true;
					return;
				}

				if (Jaldenex.Worksite.Windows.WSPreferencesForm.bInvoked)
				{
					ipcAllowed = true;
					return;
				}

				WSPreferencesForm dlgPreferences =
					new WSPreferencesForm((IManSession)this.defaultSession);

				if (dlgPreferences.ShowDialog() == DialogResult.OK)
				{
					if ((keeper != null) && (!keeper.IsFormClosed))
					{
						ErrorHandling.DisplayWarning(this.Handle, global::WESClient.Properties.LocalizableResources.IDS_PREFERENCE_MESSAGE);
					}
					else
					{
						ApplyPreferenceSettings(true);
					}
				}
				ipcAllowed = true;
			}
			catch
			{
				ipcAllowed = true;
			}
		}

		/// <summary>
		/// Closes this form only when no search form is open or the open one agrees to shut down;
		/// otherwise Exit does nothing.
		/// </summary>
		private void mnuItemExit_Click(object sender, System.EventArgs e)
		{
			try
			{
				if ((keeper != null) && (!keeper.IsFormClosed))
				{
					if (keeper.m_keptForm.CanShutDown())
					{
						keeper.m_keptForm.ShutDown();
						Close();
					}
				}
				else
				{
					Close();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Raised by the search form to switch to Miner. Builds a Miner command for defaultSession
		/// with NewInstance false, scoped to the workspace in the event args or else to their
		/// search text. The keeper the command returns then replaces keeper and is re-subscribed.
		/// Offline shows a warning, and args that are null or of another type end the handler.
		/// </summary>
		void keeper_LaunchMinerSearch(object sender, System.EventArgs e)
		{
			try
			{
				// Check connection state.
				if (IsOffline())
				{
					ErrorHandling.DisplayWarning(System.IntPtr.Zero, global::WESClient.Properties.LocalizableResources.IDS_OFFLINE_MODE);
					return;
				}

				SearchKeeperArgs pargs = (SearchKeeperArgs)e;

				if (pargs == null)
				{
					return;
				}

				SDSearchCmd cmd = new SDSearchCmd();
				NRTSession[] sessions = new NRTSession[] { (NRTSession)defaultSession };
				SetSessionTimeout();
				ContextItems pitems = new ContextItemsClass();
				pitems.Add("NRTDMS", gIWOVDMS);
				pitems.Add("IManExtSearch.WESClient", true);
				pitems.Add("SelectedNRTSessions", sessions);
				pitems.Add("NRTSession", defaultSession);
				pitems.Add("NewInstance", false);
				IManSession session = (IManSession)defaultSession;

				pitems.Add("SelectedIManSession",
					new UnknownWrapper(session));

				if (pargs.SelectedWorkspace != null)
				{
					pitems.Add("SDSearchCmd.ScopeObject", pargs.SelectedWorkspace);
				}
				else
				{
					pitems.Add("IManExtSearch.SearchString", pargs.SearchText);
				}
				cmd.Initialize(pitems);
				cmd.Update();
				Cursor currentCursor = this.Cursor;
				this.Cursor = Cursors.WaitCursor;

				lock (keeper)
				{
					if (cmd.Status == 0)
					{
						cmd.Execute();
					}

					keeper = (SearchFormKeeper)(pitems.Item("IManExtSearch.SearchKeeper"));
					if (keeper != null)
					{
						keeper.LaunchExpressSearch += new EventHandler(keeper_LaunchExpressSearch);
						keeper.LaunchMinerSearch += new EventHandler(keeper_LaunchMinerSearch);
						keeper.RefreshSettings += new EventHandler(keeper_RefreshSettings);
						keeper.FormClosingEvent += new EventHandler(keeper_FormClosingEvent);
					}
				}

				this.Cursor = currentCursor;

			}
			catch
			{
			}
		}

		/// <summary>
		/// Express Search counterpart of keeper_LaunchMinerSearch; it carries only the search text
		/// from the args.
		/// </summary>
		void keeper_LaunchExpressSearch(object sender, System.EventArgs e)
		{
			try
			{
				// Check connection state.
				if (IsOffline())
				{
					ErrorHandling.DisplayWarning(System.IntPtr.Zero, global::WESClient.Properties.LocalizableResources.IDS_OFFLINE_MODE);
					return;
				}

				SearchKeeperArgs pargs = (SearchKeeperArgs)e;

				if (pargs == null)
				{
					return;
				}

				NRTSession[] sessions = new NRTSession[] { (NRTSession)defaultSession };
				SetSessionTimeout();
				ICommand expressSearch = new ExpressSearchCmd();
				ContextItems searchItems = new ContextItemsClass();
				IManSession session = (IManSession)defaultSession;
				searchItems.Add("IManExtSearch.SearchString",
					pargs.SearchText);
				searchItems.Add("SelectedNRTSessions", sessions);
				searchItems.Add("NRTDMS", gIWOVDMS);
				searchItems.Add("SelectedIManSession",
					new UnknownWrapper(session));
				searchItems.Add("NewInstance", false);
				expressSearch.Initialize(searchItems);
				expressSearch.Update();

				lock (keeper)
				{
					if (expressSearch.Status == 0)
					{
						expressSearch.Execute();
					}

					keeper = (SearchFormKeeper)(searchItems.Item("IManExtSearch.SearchKeeper"));
					if (keeper != null)
					{
						keeper.LaunchExpressSearch += new EventHandler(keeper_LaunchExpressSearch);
						keeper.LaunchMinerSearch += new EventHandler(keeper_LaunchMinerSearch);
						keeper.RefreshSettings += new EventHandler(keeper_RefreshSettings);
						keeper.FormClosingEvent += new EventHandler(keeper_FormClosingEvent);
					}
				}

			}
			catch
			{
			}
		}

		/// <summary>
		/// Finds a session when no preference names a server. With no sessions, the first
		/// registered server whose AutoLogin is Y is logged in. If there is no such server, or that
		/// login leaves no sessions, the register-server command runs and its first session is
		/// used. With sessions already present, the first one is used; if it is disconnected it is
		/// logged in and fetched again. Returns null when nothing is found, and callers check
		/// Connected.
		/// </summary>
		INRTSession LoginToAutoLoginServer()
		{
			INRTSession defSession = null;
			try
			{
				if (gIWOVDMS.Sessions.Count == 0)
				{
					string strAutoLoginServer = GetFirstAutoLoginServerName();
					if (strAutoLoginServer == string.Empty)
					{
						this.RegisterUnRegisterServerCmd();
						if (gIWOVDMS.Sessions.Count > 0)
						{
							IEnumerator enumerator = gIWOVDMS.Sessions.GetEnumerator();
							if (enumerator.MoveNext())
							{
								defSession = (INRTSession)enumerator.Current;
							}
						}
						return defSession;
					}
					else
					{
						NRTSession existingSession = null;
						try
						{
							existingSession = (NRTSession)(gIWOVDMS.Sessions.Item(strAutoLoginServer));
						}
						catch
						{

						}

						if (existingSession == null)
						{
							bool bLogin = LoginCmd(strAutoLoginServer);
						}

						// If user cancels login we exit out
						if (gIWOVDMS.Sessions.Count == 0)
						{
							this.RegisterUnRegisterServerCmd();
							if (gIWOVDMS.Sessions.Count > 0)
							{
								IEnumerator enumerator = gIWOVDMS.Sessions.GetEnumerator();
								if (enumerator.MoveNext())
								{
									defSession = (INRTSession)enumerator.Current;
								}
							}
						}
						else
						{
							IEnumerator enumerator = gIWOVDMS.Sessions.GetEnumerator();
							if (enumerator.MoveNext())
							{
								defSession = (INRTSession)enumerator.Current;
							}
						}
					}

				}
				else
				{
					IEnumerator enumerator = gIWOVDMS.Sessions.GetEnumerator();
					if (enumerator.MoveNext())
					{
						defSession = (INRTSession)enumerator.Current;
					}
					if (defSession == null)
					{
						return defSession;
					}
					if (!defSession.Connected)
					{
						LoginCmd(defSession.ServerName);
						defSession = gIWOVDMS.Sessions.Item(defSession.ServerName);
						if (!defSession.Connected)
						{
							return defSession;
						}
					}
				}

			}
			catch
			{
			}
			return defSession;
		}

		/// <summary>
		/// Looks up or adds a session for nrtServerName, passing null credentials from locals, and
		/// logs in with LoginCmd if it is not connected. Returns null when the collection is
		/// missing.
		/// </summary>
		INRTSession LoginToPreferredServer()
		{
			INRTSession defSession = null;
			try
			{
				NRTSessions sessions = gIWOVDMS.Sessions;
				if (sessions == null)
				{
					return defSession;
				}

				try
				{
					defSession = sessions.Item(nrtServerName);
				}
				catch
				{
				}


				if (defSession == null)
				{
					object nrtLoginId = null;
					object nrtPassword = null;
					defSession = sessions.Add(nrtServerName,
						nrtLoginId, nrtPassword);

				}

				if (defSession == null)
				{
					return defSession;
				}

				if (!defSession.Connected)
				{
					LoginCmd(nrtServerName);
					defSession = gIWOVDMS.Sessions.Item(nrtServerName);
				}


			}
			catch
			{
			}

			return defSession;
		}

		string GetFirstAutoLoginServerName()
		{
			// Read the preferred Login settings from the Registry.
			string strAutoLoginServerName = string.Empty;
			try
			{
				string pathRegisteredServers = RegisteredServerPath;
				Microsoft.Win32.RegistryKey strRegisteredServers =
					Microsoft.Win32.Registry.CurrentUser.OpenSubKey(pathRegisteredServers);
				// A missing RegisteredServers key throws here, and the method returns the empty
				// string.
				string[] subKeyNames = strRegisteredServers.GetSubKeyNames();
				strRegisteredServers.Close();
				// Returns the first registered server whose AutoLogin is "Y" in any letter case,
				// in the order the registry lists subkeys. A server without an AutoLogin value
				// is skipped.
				for (int i = 0; i < subKeyNames.GetLength(0); i++)
				{
					string regServer = pathRegisteredServers;
					regServer += @"\";
					regServer += subKeyNames[i];
					Microsoft.Win32.RegistryKey strRegiseteredServer =
						Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regServer);
					if (string.Compare((string)(strRegiseteredServer.GetValue("AutoLogin")), "Y", true) == 0)
					{
						strAutoLoginServerName = subKeyNames[i];
						break;
					}
					strRegiseteredServer.Close();
				}
			}
			catch
			{
			}
			return strAutoLoginServerName;
		}

		/// <summary>
		/// Runs the register-server command against the DMS root, executing it only when Status is
		/// 0; callers then check whether it added any session.
		/// </summary>
		void RegisterUnRegisterServerCmd()
		{
			try
			{
				ContextItems pitems = new ContextItemsClass();
				pitems.Add("NRTDMS", this.gIWOVDMS);

				RegisterServerCmd cmd = new RegisterServerCmdClass();
				(cmd as ICommand).Initialize(pitems);
				(cmd as ICommand).Update();

				if ((cmd as ICommand).Status == 0)
				{
					(cmd as ICommand).Execute();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Logs in to one server through the login command and returns the IManExt.Refresh value
		/// the command leaves in the context. The server's registry key is opened writable, and
		/// AutoLogin Y requests a silent login. After execution, ReturnedAutoLogin is written back
		/// as Y for "-1" and N otherwise. Returns false when Status is not 0 or anything throws,
		/// for example when the server has no registry key.
		/// </summary>
		bool LoginCmd(string strServerName)
		{
			bool bLogin = false;
			Microsoft.Win32.RegistryKey regKeyServer = null;
			try
			{
				string strRegServer = @"Software\Jaldenex\WorkSite\8.0\Common\Login\RegisteredServers\";
				strRegServer += strServerName;
				regKeyServer = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strRegServer, true);

				string staAutoLogin = (string)regKeyServer.GetValue("AutoLogin");

				ContextItems pitems = new ContextItemsClass();
				pitems.Add("NRTSessions", gIWOVDMS.Sessions);

				if (staAutoLogin == "Y")
				{
					pitems.Add("IManExt.SilentLogin", true);
				}
				string[] sessionNames = new string[] { strServerName };
				pitems.Add("SelectedNRTSessionNames", sessionNames);
				LoginCmd cmd = new LoginCmdClass();
				((ICommand)cmd).Initialize(pitems);
				((ICommand)cmd).Update();

				if (((ICommand)cmd).Status == 0)
				{
					((ICommand)cmd).Execute();
					bLogin = (bool)(pitems.Item("IManExt.Refresh"));
					if (((pitems.Item("ReturnedAutoLogin")).ToString()) == "-1")
					{
						if (regKeyServer != null)
							regKeyServer.SetValue("AutoLogin", "Y");
					}
					else
					{
						if (regKeyServer != null)
							regKeyServer.SetValue("AutoLogin", "N");
					}
					if (regKeyServer != null)
						regKeyServer.Close();
				}

			}
			catch
			{
				if (regKeyServer != null)
					regKeyServer.Close();
			}

			return bLogin;
		}

		/// <summary>
		/// True only when the server's AutoLogin value is exactly "Y". Unlike
		/// GetFirstAutoLoginServerName, this comparison is case-sensitive; a missing key gives
		/// false.
		/// </summary>
		bool GetAutoLoginForServer(string strServerName)
		{
			bool bAutoLogin = false;
			try
			{
				string regServer = RegisteredServerPath;
				regServer += @"\";
				regServer += strServerName;
				Microsoft.Win32.RegistryKey strRegisteredServer =
					Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regServer);
				if (((string)(strRegisteredServer.GetValue("AutoLogin"))) == "Y")
				{
					bAutoLogin = true;
				}
				strRegisteredServer.Close();
			}
			catch
			{
			}
			return bAutoLogin;
		}

		/// <summary>
		/// Reads the first DefaultServer element under Configuration/General of the user's
		/// preference file into nrtServerName. Returns false when the file cannot be read or
		/// parsed, or the element is missing.
		/// </summary>
		bool ReadLoginDetails()
		{
			bool bProfileLoadSuccessful = false;
			try
			{

				XmlReaderSettings sett = new XmlReaderSettings();
				sett.IgnoreWhitespace = true;
				XmlReader reader = XmlReader.Create(strXMLFilePath, sett);
				if (reader == null)
				{
					return bProfileLoadSuccessful;
				}

				XmlDocument doc = new XmlDocument();
				doc.Load(reader);

				XmlNodeList nodeList = doc.SelectNodes("/Configuration//General/DefaultServer");
				if (nodeList.Count == 0)
				{
					return bProfileLoadSuccessful;
				}

				XmlNode nodeServer = nodeList[0];
				nrtServerName = nodeServer.InnerText;

				bProfileLoadSuccessful = true;
			}
			catch
			{
			}

			return bProfileLoadSuccessful;
		}

		/// <summary>
		/// Shutdown sequence: disposes the connection manager, stops the pipe server, then shuts
		/// down an open search form.
		/// </summary>
		private void WESMainForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			try
			{
				{
					// Dispose connection manager.
					_conManager.Dispose();
					_conManager = null;

					if (ipcServer != null)
					{
						// this is required to break from the synchronous receive call
						ipcServer.SendMessage("ServerStop");
						ipcServer.Stop();
					}

					if ((keeper != null) && !keeper.IsFormClosed)
					{
						keeper.m_keptForm.ShutDown();
						keeper = null;
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Opens the search window if none is open, logging in first when needed; offline or a
		/// failed login shows the disabled icon and a warning. An already open window is only
		/// brought to the front.
		/// </summary>
		private void searchNotifyIcon_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				ipcAllowed = false;
				if ((keeper == null) || keeper.IsFormClosed)
				{
					bool bLogin = false;
					if (!IsOffline() && IsServerConnected())
					{
						if ((defaultSession == null) || !defaultSession.Connected)
						{
							bLogin = LoginToAppropriateServer();
						}
						else
						{
							bLogin = true;
						}

						if (bLogin && _conManager != null)
						{
							_conManager.ConnectionStateChanged -= new ConnectionStateChangedHandler(_conManager_ConnectionStateChanged);
							_conManager.ConnectionStateChanged += new ConnectionStateChangedHandler(_conManager_ConnectionStateChanged);
						}
					}
					else
					{
						bLogin = false;
					}

					if (bLogin)
					{
						LaunchDefaultApplication(ref keeper);
						if (keeper != null) keeper.BringFormToFront();
						SetNotifyIcon(false);
					}
					else
					{
						SetNotifyIcon(true);
						ErrorHandling.DisplayWarning(System.IntPtr.Zero, global::WESClient.Properties.LocalizableResources.IDS_OFFLINE_MODE);
					}
				}

				if (keeper != null)
				{
					keeper.BringFormToFront();
				}

				ipcAllowed = true;
			}
			catch
			{
				ipcAllowed = true;
			}

		}

		/// <summary>
		/// Ends the default-key double-press window, so the next Ctrl press starts a new pair. The
		/// timer is enabled at startup with a 2000 ms interval.
		/// </summary>
		private void shortcutTimer_Tick(object sender, System.EventArgs e)
		{
			try
			{
				iControlPressed = 0;
				shortcutTimer.Stop();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Activating the hidden main form passes focus on to the open search form.
		/// </summary>
		private void WESMainForm_Activated(object sender, System.EventArgs e)
		{
			try
			{
				if ((keeper != null) && !keeper.IsFormClosed && (keeper.m_keptForm != null))
				{
					Form frmKept = (Form)keeper.m_keptForm;
					if (frmKept != null)
					{
						frmKept.BringToFront();
						frmKept.Activate();
					}
				}
			}
			catch { }
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components, including the tray icon and the timer, are disposed with
			// the form.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WESMainForm));
			this.searchNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.shortcutTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// searchNotifyIcon
			// 
			resources.ApplyResources(this.searchNotifyIcon, "searchNotifyIcon");
			this.searchNotifyIcon.DoubleClick += new System.EventHandler(this.searchNotifyIcon_DoubleClick);
			// 
			// shortcutTimer
			// 
			this.shortcutTimer.Enabled = true;
			this.shortcutTimer.Interval = 2000;
			this.shortcutTimer.Tick += new System.EventHandler(this.shortcutTimer_Tick);
			// 
			// WESMainForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "WESMainForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.TransparencyKey = System.Drawing.SystemColors.Control;
			this.Activated += new System.EventHandler(this.WESMainForm_Activated);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WESMainForm_FormClosed);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
