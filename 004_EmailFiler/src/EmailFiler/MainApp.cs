/*
 * Entry point that allows only one running instance, sets the thread culture and then keeps
 * processing batches until none remain. A named mutex detects a second instance, which exits at
 * once. The loader's DLL locations come from the install path. The culture comes either from the
 * recorded install language or from the session culture, and a new ProcessManager runs each pass
 * of the batch loop. Any exception shows an error box, and every path returns 0.
 */
using System;
using Microsoft.Win32;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace EmailFiler
{
    public class MainApp
    {
        static Mutex s_mutex;

        [STAThread]
        public static int Main()
        {
            string strProcessArgument = string.Empty;

            LogManager LogManager = LogManager.GetInstance();
            try
            {

                // Mutex used to ensure only single instance of EF/AF

                LogManager.Add(0, "Creating Mutex EmailFiler_ElbeNex", "EmailFiler.Main");
                // result is createdNew, so false means another process already created a mutex of
                // this name. The mutex sits in a static field so it stays open for the whole run.
                s_mutex = new Mutex(false, "EmailFiler_ElbeNex", out var result);                

                if (!result)
                {
                    LogManager.Add(0, $"Process is already running. bCreatedMutex: {result}, Exit.", "EmailFiler.Main");
                    return 0; // do nothing if we are trying to start second instance
                }

                LogManager.Add(4, "Begin EmailFiler....", "MainApp");

                RedemptionLoader.DllLocation32Bit = RegistryManager.GetInstance().GetInstallPath2() + "Redemption.dll";
                RedemptionLoader.DllLocation64Bit = RegistryManager.GetInstance().GetInstallPath2() + "Redemption64.dll";

                // Retrieve the culture settings from registry
                if (string.IsNullOrEmpty(Localization.GetInstallLanguage()))
                {
                    string strCurCulture = CultureInfo.CurrentCulture.Name; 
                    int nUseCulture = 0;
                    string strCurInstallLanguage;

                    try
                    {
                        // A UseCulture value that is not a DWORD makes the int cast throw, and the
                        // empty catch then leaves nUseCulture at 0.
                        RegistryKey regValue = Registry.CurrentUser.OpenSubKey(@"Software\Jaldenex\WorkSite\8.0\FileSite");
                        if (regValue != null)
                        {
                            nUseCulture = (int)regValue.GetValue("UseCulture", 0); //UseCulture
                            regValue.Close();
                        }
                    }
                    catch { }

                    //set the culture to current System session's UI 
                    strCurInstallLanguage = (nUseCulture == 0 ? CultureInfo.CurrentUICulture.Name : strCurCulture);

                    LogManager.Add(0, "Current Culture: " + strCurCulture, "EmailFiler.Main");
                    LogManager.Add(0, "Current CultureUI: " + strCurInstallLanguage, "EmailFiler.Main");

                    // With UseCulture 0 the UI culture follows the session UI culture and
                    // formatting keeps the current culture; with any other value both become the
                    // current culture.
                    Localization.SetCulture(strCurInstallLanguage, strCurCulture, LogManager);
                }
                else
                {
                    Localization.SetCultureByInstall();
                }

                bool bFileExist = true;
                // Each pass builds a fresh ProcessManager, fills and runs its batches, and the
                // loop ends when ProcessBatches returns false.
                do
                {
                    LogManager.Add(0, "Any file to process", "MainApp::ProcessManager");
                    ProcessManager objProcessManager = null;
                    objProcessManager = new ProcessManager();
                    if (objProcessManager != null)
                    {
                        objProcessManager.PopulateBatch();
                        bFileExist = objProcessManager.ProcessBatches();
                        objProcessManager = null;
                    }
                }
                while (bFileExist); // If there is file loop again to process all the files, If no file execution of file completes.
                
                LogManager.Add(0, "*****End of EmailFiler*****", "");
                return 0;
            }
            catch (Exception)
            {
                // Any exception from the steps above ends the run after one message box, and the
                // exit code is still 0.
                MessageBox.Show(Properties.Resources.EMailFilerError, Properties.Resources.ErrorTitle, MessageBoxButtons.OK);
                return 0;
            }
        }
    }
}
