using System;
using System.Runtime.InteropServices;
using weldaVo.Worksite.Common.EmailAssist;
using System.Text;
using System.Collections.Generic;

namespace DalvaVel
{
	/// <summary>
	/// Summary description for WindowsHook.
	/// </summary>
   internal class WindowsHook
   {
      //
      //Global variables
      //
      public static List<Object> listFileSugg;
      /// <summary>
      /// Points at the toolbar that registered first; the hook itself is shared, so later toolbars
      /// are only added to listFileSugg.
      /// </summary>
      private FilingToolbar m_oFilingToolbar;
      private Debug m_oLog;
      /// <summary>
      /// Static so that one thread hook serves every WindowsHook instance; zero means no hook is
      /// installed.
      /// </summary>
      private static int m_hHook = 0;
      private int m_nInstallHook = 1;
      private int m_nOutlookVersion;
      private bool m_bCapture = true;
      private bool m_bEMailWindow = false;
		// Hook Types
		public const int WH_MOUSE        = 7;
		public const int WH_KEYBOARD     = 2;

      /// <summary>
      /// Bit 31 of the keyboard hook lParam is the transition state; it is set when the key is
      /// being released.
      /// </summary>
      private const int KF_UP = unchecked((int)0x80000000);
   	
		// Define variables used only when Control key is pressed along with other keys to send the Event.
		private bool m_bCtrl;
		private bool m_bShift;

		//Entry Point
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SetWindowsHookEx(
               int    idHook,           // SET_WINDOWS_HOOK_EX defines various types of Hooks
               HookProc handleFunction, // Handle to the window procedures
               IntPtr hInstance,        // Instance handle
               int    threadId);        // Id of the thread to which hook is installed

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool UnhookWindowsHookEx(
               int    idHook);           // SET_WINDOWS_HOOK_EX defines various types of Hooks

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int CallNextHookEx(
               int    idHook,           
               int nCode,	    // Call Next Hook       
               IntPtr wParam,       //Depends upon Message Passed
               IntPtr lParam);       //Depends upon message passed

		[DllImport("user32.dll")]
	  	public static extern bool ToAscii (
				int VirtualKey,       // virtual-key code
				int ScanCode,         // scan code
				byte[] lpKeyState,    // key-state array
				ref uint lpChar,      // buffer for translated key
				int uFlags            // active-menu flag
	  	);

		[DllImport("user32.dll")]
	public static extern int GetKeyboardState(
    byte[] lpKeyState   // address of key-state array
		);

		[DllImport("user32.dll")]
	public static extern short GetKeyState(
    int nVirtualKey   // virtual-key code
		);
		
		[DllImport("kernel32")]
		public static extern Int32 GetCurrentThreadId();

      [DllImport("user32.dll", CharSet = CharSet.Auto)]
      static extern IntPtr GetForegroundWindow();

      [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
      static extern int GetWindowTextLength(IntPtr hWnd);

      [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
      static extern int GetWindowText(IntPtr hWnd,
                                      StringBuilder lpString,
                                      int nMaxCount);
      /// <summary>
      /// Kept in a static field so the delegate handed to SetWindowsHookEx is not garbage collected
      /// while the native hook still calls it.
      /// </summary>
      static HookProc KeyboardHookProc;
      //
      // delegate
      //
      public delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);

      /// <summary>
      /// Every toolbar is added to listFileSugg, but setup runs only while no hook is installed, so
      /// the first caller's toolbar and log are the ones kept.
      /// </summary>
      public void InstallHook(object oFileSugg, Debug oLog)
		{
			if (listFileSugg == null)
				listFileSugg = new List<Object>();

			listFileSugg.Add(oFileSugg);

			if (m_hHook != 0)
				return;

			m_oFilingToolbar = (FilingToolbar)oFileSugg;
			m_oLog = oLog;

			m_nInstallHook = RegistryHandler.InstallHook;
			// A setting of 3 installs the hook but passes every key straight on without looking
			// for shortcuts.
			if (m_nInstallHook == 3)
				m_bCapture = false;

			string strOutlookVersion = RegistryHandler.OutlookVersion;
			// Keeps the major version from a dotted string, e.g. "12.0.4518" gives 12; a string
			// without a '.' makes Substring throw.
			m_nOutlookVersion = int.Parse(strOutlookVersion.Substring(0, strOutlookVersion.IndexOf('.')));

         if (m_nInstallHook > 0 && m_hHook == 0)
			{
				if (KeyboardHookProc == null)
					KeyboardHookProc = new HookProc(KeyboardProc);

				// The hook is thread-local, bound to the thread that calls InstallHook, so only
				// keys sent to that thread's windows reach KeyboardProc.
				int threadId = GetCurrentThreadId();

				MailItemWrapper oMailItemWrapper = null;
				oMailItemWrapper = m_oFilingToolbar.MailItemWrapper;

				if (oMailItemWrapper != null)
				{
					try
					{
						m_bEMailWindow = true;
						if (m_nOutlookVersion < 12)
						{
							if (oMailItemWrapper.NewEmail && oMailItemWrapper.WordEditor)
							{
								m_oLog.Add(LogType.Info, "SetWindowsHookEx WordEditor", "InstallHook");
							}
						}
					}
					catch(System.Exception e1)
					{
						m_oLog.Add(LogType.Info, "SetWindowsHookEx WordEditor failed - " + e1.Message, "InstallHook");
					}
				}

				// With setting 2, no hook is installed for a mail item window.
				if (m_bEMailWindow && m_nInstallHook == 2)
				{
					// Our default work around
					// dont' hook, if email window.
				}
				else
				{
					m_hHook = SetWindowsHookEx(WH_KEYBOARD, KeyboardHookProc, IntPtr.Zero, threadId);
					if (m_hHook == 0)
					{
						m_oLog.Add(LogType.Info,"SetWindowsHookEx Failed","InstallHook");
						return;
					}
				}
			}
      }
      

      /// <summary>
      /// The hook is removed only when the last registered toolbar has gone; if listFileSugg is
      /// null or already empty, nCount stays -1 and nothing is torn down.
      /// </summary>
      public void UnInstallHook(object oFileSugg)
      {
			int nCount = -1;
			if (listFileSugg != null && listFileSugg.Count != 0 )
			{
				try
				{
					listFileSugg.Remove(oFileSugg);
				}
				catch(Exception e)
				{
				}

				nCount = listFileSugg.Count;
			}

			if (nCount == 0) 
			{

				if (m_nInstallHook > 0 && m_hHook != 0)
				{
					bool bRetVal = UnhookWindowsHookEx(m_hHook);
      
					if(!bRetVal)
					{
						m_oLog.Add(LogType.Info,"UnhookWindowsHookEx Failed","InstallHook");
						// On failure the handle and references are kept, so a later call can try
						// again.
						return;
					}
				}

				m_hHook = 0;
				m_oFilingToolbar = null;
				m_oLog = null;  
			}
      }

      public string GetText(IntPtr hWnd)
      {
         int len = GetWindowTextLength(hWnd);
         // One extra char leaves room for the terminating null that GetWindowText writes, e.g. a
         // 10-char title needs 11.
         StringBuilder sb = new StringBuilder(len + 1);
         GetWindowText(hWnd, sb, sb.Capacity);

         return sb.ToString();
      }
		
		//
		// The Hook procedure
		//
      public int KeyboardProc(int nCode, IntPtr wParam, IntPtr lParam)
		{
         int result = 0;
         try
         {
            bool released;
		   
		   char chTemp;
			int lParamTemp;
		   
		   // Only the low 32 bits of lParam hold the key flags; unchecked keeps the cast from
		   // throwing on 64-bit pointers.
		   lParamTemp =  unchecked((Int32)(Int64)(System.IntPtr)lParam);
		   // For WH_KEYBOARD, wParam is the virtual-key code, so digits and capital letters match
		   // their characters: '9' is 0x39 and 'L' is 0x4C.
		   chTemp     =   (char)((Int32)(System.IntPtr)wParam);
		   	
			// A negative code means the message must be passed on untouched, as the hook contract
			// requires.
			if(nCode < 0)
			{
            return CallNextHookEx(m_hHook, nCode, wParam, lParam);
			}


		   lock(this)
			{
				// Initialize all modifiers to false.
				m_bCtrl = m_bShift = false;

				if (m_bCapture)
				{
					released = (lParamTemp & KF_UP) != 0;

					// convert VktoChar
					char chTemp1 =   GetAsciiCharacter((Int32)(System.IntPtr)wParam, lParamTemp);
			   		
               // Acts on key release, so one press gives one action, not one per auto-repeat.
               if (m_bCtrl && released)
	               switch (chTemp)
	               {
                     case '9':
                     case 'L':
                     case 'l':
                        {
                           result = FindActiveWindow(chTemp);
                        }

                        break;

                     default:
                        break;
	               }

               // A nonzero result swallows the key, so the shortcut is not passed on to the mail
               // window.
               if (result == 0)
                  result = CallNextHookEx(m_hHook, nCode,wParam, lParam);
				}
				else
					result = CallNextHookEx(m_hHook, nCode,wParam, lParam);
			}
         }
         catch (Exception ex)
         {
            // Returns 0 after an exception, so the key still reaches the window even though
            // CallNextHookEx may have been skipped.
            m_oLog.Add(Debug.Trace, "Exception: " + ex.Message + ex.StackTrace, "WindowsHook.KeyboardProc");
         }

			return(result);
		   
		}

        int FindActiveWindow(char chKeyCode)
        {
            int result = 0;
            try
            {
                IntPtr hWnd = GetForegroundWindow();
                if (hWnd != IntPtr.Zero)
                {
                    string sWindowText = GetText(hWnd);

                    // Only the toolbar whose top window is in the foreground handles the shortcut.
                    foreach (object objFile in listFileSugg)
                    {
                        FilingToolbar oFileSugg = (FilingToolbar)objFile;
                        if (oFileSugg.TopWindow == hWnd)
                        {
                            if (chKeyCode == '9')
                            {
                                oFileSugg.SetFocusToEdit();
                            }
                            else if (chKeyCode == 76 || chKeyCode == 108)
                            {
                                oFileSugg.SetFocusToFilingActions();
                            }

                            result = 1;
                            break;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
            }

            return result;
        }


        char GetAsciiCharacter(int iKeyCode, int iFlags)
      {
	      uint	chDest = 0;
	      byte[]	lpKeyState = new byte[256];

         GetKeyboardState(lpKeyState);
         // 17 is VK_CONTROL and 16 is VK_SHIFT; the high bit 0x8000 of GetKeyState means the key
         // is down.
         m_bCtrl = Convert.ToBoolean(GetKeyState(17) & 0x8000);
         m_bShift = Convert.ToBoolean(GetKeyState(16) & 0x8000);

         ToAscii(iKeyCode,iFlags,lpKeyState,ref chDest,0);

	      return (char)chDest;
      }

      public void SetCapture(bool bCapture)
      {
         lock(this)
         {
            m_bCapture = bCapture;
         }
      }
   }
}
