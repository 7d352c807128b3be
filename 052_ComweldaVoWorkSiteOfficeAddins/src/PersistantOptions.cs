using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Visio;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Handles settings that are persisted between WorkSite Office Intergration
    /// sessions.
    /// </summary>
    internal class PersistantOptions
    {
        private string m_LocalPath;
        private RegMgr m_RegMgr;
        private WSOptions m_wsOptions;

        private const int ERROR_INTERNAL = 1001;
        private const int TEMPORARY_DIRECTORY_BUFFER_SIZE = 1025;

        /// <summary>
        /// Constructor for this object.  It determines the Application and
        /// Initializes the default values for this object.
        /// </summary>
        /// <param name="application">The current application object in a valid type.</param>
        /// <exception cref="Exception">Throws Exception if application is null.</exception>
        public PersistantOptions(object application)
        {
            m_LocalPath     = null;
            m_wsOptions     = null;
            m_RegMgr        = null;

            Microsoft.Office.Interop.Word._Application    wordApp         = null;
            Microsoft.Office.Interop.Excel._Application   excelApp        = null;
            Microsoft.Office.Interop.PowerPoint._Application    pptApp          = null;
            Microsoft.Office.Interop.Visio.Application    visioApp        = null;
            
            // A null application is rejected before the registry is read. An object of an
            // unrecognised type is accepted and simply leaves all four typed references null.
            if( application == null)
                throw new Exception("");
                
            if( application is Microsoft.Office.Interop.Word.Application )
                wordApp = application as Microsoft.Office.Interop.Word.Application;
            else if( application is Microsoft.Office.Interop.Excel.Application )
                excelApp = application as Microsoft.Office.Interop.Excel.Application;
            else if( application is Microsoft.Office.Interop.PowerPoint.Application )
                pptApp = application as Microsoft.Office.Interop.PowerPoint.Application;
            else if( application is Microsoft.Office.Interop.Visio.Application )
                visioApp = application as Microsoft.Office.Interop.Visio.Application;

            m_RegMgr = new RegMgr();    
            m_wsOptions = m_RegMgr.RegWSOptions;

            // The value read from the options collection wins. The host application's default
            // folder is consulted only when that value is null or empty, and the fallback is not
            // written back to the registry.
            m_LocalPath = GetLocalPath();
            if( String.IsNullOrEmpty( m_LocalPath ))
            {
                if( wordApp != null )
                {
                    m_LocalPath = wordApp.Options[WdDefaultFilePath.wdDocumentsPath];
                    return;
                }

                if( excelApp != null )
                {
                    m_LocalPath = excelApp.DefaultFilePath;
                    return;
                }

                if( pptApp != null )
                {
                    // PowerPoint's Path property is used as the fallback folder. Visio has no
                    // fallback branch, so for Visio, or for any other application type,
                    // m_LocalPath stays empty when no LocalPath option was read.
                    m_LocalPath = pptApp.Path;
                    return;
                }
            }
        }
        
        /// <summary>
        /// Gets the local path from the Options structure.
        /// </summary>
        /// <returns>A string representing the local path.</returns>
        private string GetLocalPath()
        {
            string path = GetOptionValue("INTEGRATION", "LocalPath", "");
            try
            {
                if ( !String.IsNullOrEmpty(path) )
                    return path;
            }
            catch (Exception e)
            {
                LogHelper.PublishException(ExceptionType.TRACE, e, String.Empty);
            }
            
            return String.Empty;
        }

        /// <summary>
        /// Get the value of a registry entry for a given Item Name and Option Key
        /// </summary>
        /// <param name="ItemName">The Item Name of the registry key</param>
        /// <param name="OptionKey">The Option Key of the registry entry</param>
        /// <returns>A string representation of the Value for the registry entry</returns>
        private string GetOptionValue( string ItemName, string OptionKey, string defaultValue )
        {
            // A null collection, item name or key yields the caller's default, so callers never
            // have to guard against a missing options collection.
            if( m_wsOptions == null || ItemName == null || OptionKey == null)
                return defaultValue;

            IWSOption option = m_wsOptions.ItemByName(ItemName);
            if (option != null)
            {
                if (option.OptionNameValueCollection != null)
                {
                    IWSOptionKeys keys = option.OptionNameValueCollection;
                    if( keys != null )
                    {
                        IWSItem item = keys.ItemByName(OptionKey);
                        if( item != null )
                            return item.Object.ToString();
                    }
                }
            }

            return defaultValue;
        }

        ///<summary>
        /// Write the local path to the registry
        /// return false if problem writing
        ///</summary>
        private bool WriteSetting(string sValue)
        {
            // The write goes only to the per-user hive. The HKLM value of the same name is left
            // untouched, and because RegMgr reads HKCU last, this user value can be reloaded on
            // the next construction.
            using (RegistryKey WorkSiteSubKey = Registry.CurrentUser.CreateSubKey("Software\\Jaldenex\\WorkSite\\8.0\\integration\\General\\", RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                if (WorkSiteSubKey == null)
                    return false;
                WorkSiteSubKey.SetValue("LocalPath", sValue);
            }
            return true;
        }

        /// <summary>
        /// Property to get / set the Local Path for WorkSite as a string
        /// </summary>
        public string LocalPath
        {
            get
            {
                return m_LocalPath;
            }
            set
            {
                // The field is updated before the write is attempted, so the in-memory path
                // changes even when persisting fails and only a warning is shown.
                m_LocalPath = value;
                if (!WriteSetting(value))
                    MessageBox.Show(Properties.LocalizableResources.IDS_FAILED_TO_WRITE, Properties.LocalizableResources.CAPTION_WORKSITE_OFFICE_INTEGRATION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
