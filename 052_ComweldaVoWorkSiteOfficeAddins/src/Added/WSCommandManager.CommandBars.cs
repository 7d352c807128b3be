// Members of WSCommandManager that its callers use and neither copy of the class holds: building the legacy
// (pre-ribbon) menus and toolbars from the command groups of the add-in's configuration.
using System;
using System.Collections;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Microsoft.Office.Core;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        /// <summary>
        /// Adds the WorkSite menus and toolbars the configuration's command groups describe. Under the ribbon the
        /// ribbon XML carries them, so nothing is built.
        /// </summary>
        internal virtual void SetupCommandMenuItemsFromConfigSettings()
        {
            if (_applicationHelper.IsRibbonControl() || _cmdBarHelper == null)
                return;

            if (_wsCombarGroups != null)
                SetupCommandbarGroups(null, _wsCombarGroups);
        }

        /// <summary>Places the buttons of a toolbar group on its toolbar.</summary>
        protected virtual bool SetupToolbarButtonGroup(CommandBar cmdBar, WSCommandButtons wsButtons)
        {
            if (cmdBar == null || wsButtons == null)
                return false;

            foreach (IWSCommandButton wsButton in wsButtons)
                SetupCommandButton(null, wsButton);
            return true;
        }

        /// <summary>Places the buttons of a menu group in its popup.</summary>
        protected virtual bool SetupCommandBarButtons(CommandBarPopup cmdBarPopup, WSCommandButtons wsButtons)
        {
            if (cmdBarPopup == null || wsButtons == null)
                return false;

            foreach (IWSCommandButton wsButton in wsButtons)
                SetupCommandButton(cmdBarPopup, wsButton);
            return true;
        }

        /// <summary>
        /// Gets or creates one button, records it (by Id, or by IdMso for a built-in button) for the status updates,
        /// the click handler and the clean-up, and routes its clicks to oBtn_Click.
        /// </summary>
        private void SetupCommandButton(CommandBarPopup cmdBarPopup, IWSCommandButton wsButton)
        {
            CommandBarButton oBtn = _cmdBarHelper.GetorCreateCommandButton(cmdBarPopup, wsButton);
            if (oBtn == null)
                return;

            string key = String.IsNullOrEmpty(wsButton.Id) ? wsButton.IdMso : wsButton.Id;
            if (String.IsNullOrEmpty(key))
                return;

            if (m_wsCombarButtons.ItemByName(key) == null)
                m_wsCombarButtons.Add(wsButton);
            if (!m_OffCmdButtons.Contains(key))
                m_OffCmdButtons.Add(key);
            if (!m_OffWSAddinsButtonsCache.ContainsKey(key))
            {
                m_OffWSAddinsButtonsCache[key] = oBtn;
                oBtn.Click += new _CommandBarButtonEvents_ClickEventHandler(oBtn_Click);
            }
        }
    }
}

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public partial class WSCommandManager
    {
        /// <summary>
        /// The command manager declares IRibbonExtensibility but is no ribbon host of its own: Office asks the add-in's
        /// Connect for the ribbon XML (Connect.GetCustomUI), so the command manager hands back no custom UI.
        /// </summary>
        public string GetCustomUI(string RibbonID)
        {
            return string.Empty;
        }
    }
}
