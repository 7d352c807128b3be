/*
 * Opens a WorkSite document by id through the WorkSite view command, passing an optional
 * application path in the command's context.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;
using Com.weldaVo.WorkSiteOfficeAddinExt.Properties;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    class ViewWSDocument : IViewWSDocument
    {        
        IWSFile _wsFile;
        MiscUtil _miscUtil;
        string _applicationpath = "";

        public ViewWSDocument() 
        {
            _wsFile = null;
            _miscUtil = new MiscUtil();
        }


        #region IViewWSDocument Members

        public IWSFile File
        {
            get
            {
                return _wsFile;
            }
            set
            {
                _wsFile = value;
            }
        }

        /// <summary>
        /// Always returns true: lookup or command failures are logged and shown in a message box
        /// rather than reported to the caller. When no document is found for the id, the command
        /// still runs without an NRTDocument entry.
        /// </summary>
        public bool OpenDocument(string strDocId)
        {
            try
            {
                Com.Jaldenex.Worksite.iManExt.ViewCmdClass cmd = new Com.Jaldenex.Worksite.iManExt.ViewCmdClass();
                Com.Jaldenex.Worksite.iManExt.ContextItems ci = new Com.Jaldenex.Worksite.iManExt.ContextItemsClass();
                // Only a non-empty path is passed, so the default empty string adds no
                // ApplicationPath entry.
                if (_applicationpath.Length > 0)
                {
                    SetContextItem(ci, "IManExt.ViewCmd.ApplicationPath", _applicationpath);
                }
                Com.Jaldenex.WorkSite.weldaVo.IManDocument doc = null;
                doc = (Com.Jaldenex.WorkSite.weldaVo.IManDocument)_miscUtil.GetObjectByID(strDocId);
                if (doc != null)
                    SetContextItem(ci, "NRTDocument", doc);

                cmd.Initialize(ci);
                cmd.Execute();
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Unmanaged, ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }
            
            return true;
        }

        public string ApplicationPath
        {
            get
            {
                return _applicationpath;
            }
            set
            {
                _applicationpath = value;
            }
        }

        #endregion

        /// <summary>
        /// Set ContextItem
        /// </summary>
        /// <param name="contextItems"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        private void SetContextItem(Com.Jaldenex.Worksite.iManExt.ContextItems contextItems, string name, object value)
        {
            // Replaces any entry of the same name. Remove is tried first and its failure is
            // ignored, so only a failing Add is logged and shown.
            try
            {
                try
                {
                    contextItems.Remove(name);
                }
                catch { }
                contextItems.Add(name, value);
            }
            catch (Exception ex)
            {
                LogHelper.PublishException(ExceptionType.Unmanaged, ex, string.Empty);
                WSMessageBox.Show(ex.GetType().ToString(), ex.Message, ExceptionHelper.GetCompleteStackTrace(ex));
            }
        }
         
    }
}
