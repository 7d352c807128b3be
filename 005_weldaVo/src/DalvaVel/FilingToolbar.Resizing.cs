/*
 * Handles the sizing and layout of the filing toolbar inside its host window, and also its
 * window-message handling, popup collapsing, default filing options, database search scope and the
 * turning of keystrokes into edit-box text. ResizeToolbar and ShowHandles size the toolbar from
 * the host window's width, which GetWindowRect reads for m_hMainWindow. ResizeEdit creates a drag
 * label; its mouse handlers move the label, widen the edit box and re-lay the controls to its
 * right through UpdateButtonControls. WndProc calls HideHandles and CollapsePopupMenus on
 * deactivation and on a custom message, and records the active wrapper in static properties.
 * GetTaskPaneWindow caches window handles that ResetTaskPane clears.
 */
namespace DalvaVel
{
  using System;
  using System.Collections;
  using System.Diagnostics;
  using System.Drawing;
  using System.IO;
  using System.Runtime.InteropServices;
  using System.ServiceModel;
  using System.Windows.Forms;
  using BulkExport;
  using DevComponents.DotNetBar;
  using Microsoft.Office;
  using Microsoft.Office.Interop.Outlook; //Microsoft Outlook 14.0 Object Library
  using WorkSiteEmailManagement.Properties;

  using Com.Jaldenex.Worksite.NRTExchLib;
  using weldaVo.Worksite.Common;
  using WorkSiteEmailManagement.Library;

  using Strings = WorkSiteEmailManagement.Properties.Resources;
  using Com.Jaldenex.Worksite.iManExt;
  using Com.Jaldenex.WorkSite.weldaVo;
  using Microsoft.Office.Core;
  using System.IO.Compression;
  using WorkSiteEmailManagement;
  using System.Linq;
  using WeldaVoBulkLoader.HTML;
  using System.ServiceModel.Description;
  using Com.Jaldenex.Worksite.ExtBulkLoaderSupport;
  using System.Diagnostics.Eventing.Reader;
  using WorkSiteEmailManagement.Utils;

  /// <summary>
  /// Main Class for Filing windows
  /// </summary>
  public partial class FilingToolbar : UserControl
  {
    #region Public Member Variables

    #endregion

    #region Protected Member Variables

    #endregion

    #region Private Member Variables


    /// <summary>
    /// Collapse all open popup menus except the one that raised the event
    /// </summary>
    public void CollapsePopupMenus(object sender)
    {
      // Any exception is swallowed, so a failure partway through leaves the remaining menus in
      // their current expanded state.
      try
      {
        ICommand objCommand = null;
        // Stays empty when the sender is not a PopupItem, for example the null passed from
        // WndProc. Every later comparison is against this text, so with an empty string every menu
        // whose own text is non-empty is collapsed.
        string strClassName = "";
        PopupItem popup = sender as PopupItem;

        if (popup != null)
        {
          strClassName = popup.Text;
          objCommand = popup.Tag as ICommand;
        }

        // Opening the where-filed command leaves all other menus untouched.
        if (objCommand != null && objCommand.Name == s_strWhereFiled)
        {
          return;
        }

        // If the sender's text matches an entry of the save-attachments submenu, the method
        // returns without collapsing anything, so that submenu and its parents stay open while the
        // user works in it.
        if (m_oSaveAttachments != null && m_oSaveAttachments.SubItems.Count > 0)
        {
          for (int i = 0; i < m_oSaveAttachments.SubItems.Count - 1; i++)
          {
            ButtonItem item = (m_oSaveAttachments.SubItems[i] as ButtonItem);

            if (item != null)
            {
              if (item.Text == strClassName)
              {
                return;
              }
            }
          }
        }

        // The database popups are collapsed whenever their text differs from the sender's text,
        // even when their own text is empty, unlike the controls below.
        if (m_idDB2 != null && strClassName != m_idDB2.Text)
        {
          m_idDB2.Expanded = false;
        }

        if (m_idDB != null && strClassName != m_idDB.Text)
        {
          m_idDB.Expanded = false;
        }

        if (idDB != null && strClassName != idDB.Text)
        {
          idDB.Expanded = false;
        }

        // An empty menu text is treated as "no label" and is never collapsed by text comparison.
        if (m_Actions != null && (m_Actions.Text != "") && strClassName != m_Actions.Text)
        {
          m_Actions.Expanded = false;
        }

        if (m_oButtons != null)
        {
          // Each ButtonX in m_oButtons is collapsed unless it is the sender. Other control types
          // in the list are skipped.
          for (int i = 0; i < m_oButtons.Count; i++)
          {
            ButtonX button = m_oButtons[i] as ButtonX;

            if (button != null)
            {
              if ((button.Text != "") && strClassName != button.Text)
              {
                button.Expanded = false;
              }
            }
          }
        }

        if (m_oActiveButtonX != null && (m_oActiveButtonX.Text != "") && strClassName != m_oActiveButtonX.Text)
        {
          m_oActiveButtonX.Expanded = false;
        }

        if (m_oActiveButton != null && (m_oActiveButton.Text != "") && strClassName != m_oActiveButton.Text)
        {
          m_oActiveButton.Expanded = false;
        }

        if (m_oSaveAttachments != null && (m_oSaveAttachments.Text != "") && strClassName != m_oSaveAttachments.Text)
        {
          m_oSaveAttachments.Expanded = false;
        }

        if (m_help != null && (m_help.Text != "") && strClassName != m_help.Text)
        {
          m_help.Expanded = false;
        }
      }
      catch
      {
      }
    }


    /// <summary>
    /// display resizable control to the user
    /// </summary>
    private void ResizeEdit()
    {
      // Tag and TabIndex are set to 10 here. Nothing in this method reads them back.
      m_lblResize.Tag = 10;
      m_lblResize.TabIndex = 10;
      m_lblResize.FlatStyle = FlatStyle.Flat;
      m_lblResize.BorderStyle = BorderStyle.None;
      m_lblResize.Cursor = System.Windows.Forms.Cursors.SizeWE;
      m_lblResize.Text = "";
      Size sz = new Size();

      // The grip image is half as wide as a small icon; for example, a 16x16 small icon gives an
      // 8x16 image.
      sz.Height = SystemInformation.SmallIconSize.Height;
      sz.Width = SystemInformation.SmallIconSize.Width / 2;
      m_lblResize.Image = new Icon(Resources.Resize1, sz).ToBitmap();
      m_lblResize.BringToFront();

      // Mouse down, move and up together form the drag. Down sets m_bDrag, move resizes only while
      // it is set, and up clears it.
      m_lblResize.MouseDown += ResizeToolbar_MouseDown;
      m_lblResize.MouseMove += ResizeToolbar_MouseMove;
      m_lblResize.MouseUp += ResizeToolbar_MouseUp;
      m_lblResize.MouseHover += m_lblResize_MouseHover;
      // The label is placed in the edit box's parent so that it sits beside the edit box in the
      // same container, and BringToFront keeps it above overlapping controls.
      m_oTextBoxX1.Parent.Controls.Add(m_lblResize);
      m_lblResize.Visible = true;
      m_lblResize.BringToFront();
    }

    private void m_lblResize_MouseHover(object sender, EventArgs e)
    {
      // The tooltip text is assigned at hover time rather than once at creation.
      formsToolTip.SetToolTip(m_lblResize, Strings.tooltipResizeToolbar);
    }

    /// <summary>
    /// Show search result window with appropriate size
    /// </summary>
    private void ShowHandles()
    {
      EmailAssist.RECT rect = new EmailAssist.RECT();

      // The width comes from the native window rectangle of m_hMainWindow, minus a 5-pixel margin.
      EmailAssist.UnManagedMethods.GetWindowRect(m_hMainWindow, ref rect);
      int nSize = rect.Right - rect.Left - 5;

      // Example: with a 600-pixel-wide window, nSize is 595 and becomes the width. If nSize is at
      // or below MIN_SIZE, the fixed TOOLBAR_SIZE is used instead.
      if (nSize <= MIN_SIZE)
      {
        Width = TOOLBAR_SIZE;
      }
      else
      {
        Width = nSize;
      }

      // The height is fixed at 500 pixels, whatever the window size, before the results are
      // displayed.
      Height = 500;
      DisplaySearchResults();
      // HideHandles clears this flag again, and WndProc checks it when the window is deactivated.
      m_bTreeDisplayed = true;
    }

        /// <summary>
        /// Hide search result window when application loses focus
        /// </summary>
        public void HideHandles()
        {
            try
            {
                // Stopping the timer first keeps it from acting on the tree while it is being
                // hidden.
                m_oTimer.Stop();
                // The drop-down arrow image goes back on the custom button, and its Tag of 2 marks
                // that state on the image.
                m_oTextBoxX1.ButtonCustom.Image = new Icon(Resources.drop,
                SystemInformation.SmallIconSize).ToBitmap();
                m_oTextBoxX1.ButtonCustom.Image.Tag = 2;


                if ((m_oFilingTree != null))
                {
                    m_oFilingTree.Visible = false;
                }

                m_bTreeDisplayed = false;

                // Database menu items are cleared only while that menu is visible.
                if (m_oCMDatabase.Visible)
                {
                    m_oCMDatabase.Items.Clear();
                }

                // The recent-search submenu is emptied only if RecentSearch_PopupOpen has set the
                // flag.
                if (m_bRecentSearchOpen)
                {
                    m_idRecentSearch.SubItems.Clear();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged under the method name and not rethrown, so callers such as
                // WndProc carry on.
                m_Log.Add(iManLogLevel.iManLogAlways, "Exception - " + ex.Message, "HideHandles");
            }
        }


    /// <summary>
    /// Reset window handles of search result window
    /// </summary>
    public void ResetTaskPane()
    {
      // Both handles are zeroed together. GetTaskPaneWindow re-derives them from m_hwndExplorer on
      // its next call, and the mouse-move handler calls it when m_hMainWindow is zero.
      m_hMainWindow = m_hwndTaskPane = System.IntPtr.Zero;

      if (m_oFilingTree != null)
      {
        m_oFilingTree.Visible = false;
      }
    }
    
    /// <summary>
    /// Resize editbox upon resizing the main frame
    /// </summary>
    public void ResizeToolbar()
    {
      EmailAssist.RECT rect = new EmailAssist.RECT();

      // Width is the native window width minus 5. A negative result means the rectangle could not
      // be read meaningfully, so the method logs and leaves the layout unchanged.
      EmailAssist.UnManagedMethods.GetWindowRect(m_hMainWindow, ref rect);
      int nSize = rect.Right - rect.Left - 5;
      if (nSize < 0)
      {
        m_Log.Add(iManLogLevel.iManLogTrace, "Resizetoolbar window width is " + nSize, "FilingToolbar.cs");
        return;
      }

      //MM-12174 : Resizing subcontrols of emm as per new size of main emm control
      if (m_oFilingControl == null)
      {
        // Both branches store the same value, so m_nToolbarSize always follows the host width
        // whether or not a filing control exists.
        m_nToolbarSize = nSize;
      }
      else
      {
        m_nToolbarSize = nSize;
      }

      // When the window is narrower than the minimum toolbar size, the edit box grows to fill it.
      // The next check shrinks the edit box whenever it is wider than the window. Example: an edit
      // box of 300 in a window whose nSize is 250 becomes 250, and the grip is placed at 250 minus
      // its own width.
      if ((nSize < m_nMinTBSize && nSize > m_nEditboxWidth))
      {
        m_nEditboxWidth = nSize;
        m_lblResize.Left = m_nEditboxWidth - m_lblResize.Width;
      }

      if ((nSize > 0 && m_nEditboxWidth > nSize))
      {
        m_nEditboxWidth = nSize;
        m_lblResize.Left = m_nEditboxWidth - m_lblResize.Width;
      }

      if (m_oFilingControl != null)
      {
        // The filing control is kept 6 pixels wider than the edit-box width.
        m_oFilingControl.Width = m_nEditboxWidth + 6;
      }

      // nn is the space reserved at the right end of the text box: the widths of both custom
      // button images plus maxAttachmentsCount.
      var nn = m_oTextBoxX1.ButtonCustom.Image.Width + m_oTextBoxX1.ButtonCustom2.Image.Width + maxAttachmentsCount;
      // A width of 0 means the control has not been laid out yet, so the image width is used
      // instead. Example: with Right 400, nn 36 and a 16-pixel-wide suggestion icon, the icon goes
      // to x 348.
      int suggestionx = m_oTextBoxX1.Right - nn - ((m_picSuggestion.Width != 0) ? m_picSuggestion.Width : m_picSuggestion.Image.Width);
      int clearx = m_oTextBoxX1.Right - nn - ((m_oclearbutton.Width != 0) ? m_oclearbutton.Width : m_oclearbutton.Image.Width);

      m_picSuggestion.Location = new Point(suggestionx, m_oTextBoxX1.Top + 2);
      m_oclearbutton.Location = new Point(clearx, m_oTextBoxX1.Top + 2);

      m_picSuggestion.SizeMode = PictureBoxSizeMode.StretchImage;
      // Both overlays are 4 pixels shorter than the text box and sit 2 pixels below its top, so
      // they are centred vertically inside it.
      m_oclearbutton.Height = m_oTextBoxX1.Height - 4;
      m_picSuggestion.Height = m_oTextBoxX1.Height - 4;
      // The tree is hidden because its placement no longer matches the new layout.
      if (m_oFilingTree != null)
      {
        m_oFilingTree.Visible = false;
      }
      // The languages button sits 2 pixels to the right of the text box.
      buttonXLanguages.Location = new Point(m_oTextBoxX1.Right + 2, m_oTextBoxX1.ClientRectangle.Y + 1);
    }

    /// <summary>
    /// Stop resizing at this moment
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ResizeToolbar_MouseUp(object sender, MouseEventArgs e)
    {
      // Clearing the flag ends the drag; later mouse moves then do nothing.
      m_bDrag = false;
    }

    /// <summary>
    /// Resize the control while mouse moving
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ResizeToolbar_MouseMove(object sender, MouseEventArgs e)
    {
      try
      {
        if (m_bDrag)
        {
          // The main window handle may have been zeroed by ResetTaskPane, so it is re-derived
          // before its width is measured.
          if (m_hMainWindow == IntPtr.Zero)
          {
            m_hMainWindow = GetTaskPaneWindow();
          }

          EmailAssist.RECT rect = new EmailAssist.RECT();

          EmailAssist.UnManagedMethods.GetWindowRect(m_hMainWindow, ref rect);
          int nSize = rect.Right - rect.Left - 5;

          if (nSize < 0)
          {
            m_Log.Add(iManLogLevel.iManLogAlways, "ResizeToolbar_MouseMove window width is " + nSize, "FilingToolbar");
            return; // bail!
          }

          Label lbl = (Label)sender;
          // e.X is relative to the grip label, so the label's Left plus e.X is the new grip
          // position within the parent.
          int nnSize = m_lblResize.Left + e.X;

          // The drag is accepted only between MIN_SIZE and the window width minus the grip width.
          // Example: with Left 200, e.X 8 and nSize 595, position 208 is accepted and both the
          // grip and the text box move by 8.
          if ((nnSize > MIN_SIZE) && (nnSize < (nSize - m_lblResize.Width)))
          {
            //MM-12174 : Resizing subcontrols of emm as per new size of main emm control
            m_lblResize.Left += e.X;
            m_oTextBoxX1.Width += e.X;

            // The stored edit-box width runs from the left edge of m_idDB to the grip's right
            // edge. ResizeToolbar later compares it with the window width.
            m_nEditboxWidth = m_lblResize.Right - m_idDB.Left;

            // The buttons right of the grip are re-laid before the overlay icons are placed again
            // with the same arithmetic as ResizeToolbar.
            UpdateButtonControls();
            var nn = m_oTextBoxX1.ButtonCustom.Image.Width + m_oTextBoxX1.ButtonCustom2.Image.Width + maxAttachmentsCount;
            m_picSuggestion.Left = m_oTextBoxX1.Right - nn - ((m_picSuggestion.Width != 0) ? m_picSuggestion.Width : m_picSuggestion.Image.Width);
            m_oclearbutton.Left = m_oTextBoxX1.Right - nn - ((m_oclearbutton.Width != 0) ? m_oclearbutton.Width : m_oclearbutton.Image.Width);

            if (m_oFilingTree != null)
            {
              m_oFilingTree.Visible = false;
            }
            buttonXLanguages.Location = new Point(m_oTextBoxX1.Right + 2, m_oTextBoxX1.ClientRectangle.Y + 1);
          }
        }
      }
      catch (Exception ex)
      {
        m_Log.Add(iManLogLevel.iManLogAlways, "Exception: - " + ex.ToString(), "FilingToolbar.ResizeToolbar_MouseMove");
      }
    }


    private void UpdateButtonControls()
    {
      // Controls are packed left to right from the grip's right edge, with a 6-pixel gap before
      // each. Example: grip Right 300 and a 50-wide visible button give Left 306, and the next
      // control starts at 362.
      int nLeft = m_lblResize.Right;
      for (int i = 0; i < m_oButtons.Count; i++)
      {
        try
        {
          // ButtonX and CheckBox entries take space only when they are visible. ItemPanel and
          // Label entries are always placed.
          if (m_oButtons[i] is ButtonX)
          {
            ButtonX b = (ButtonX)m_oButtons[i];
            if (b.Visible)
            {
              nLeft += 6;
              b.Left = nLeft;
              nLeft += b.Width;
            }
          }
          else if (m_oButtons[i] is CheckBox)
          {
            CheckBox chk = (CheckBox)m_oButtons[i];
            if (chk.Visible)
            {
              nLeft += 6;
              chk.Left = nLeft;
              nLeft += chk.Width;
            }
          }
          else if (m_oButtons[i] is ItemPanel)
          {
            ItemPanel chk = (ItemPanel)m_oButtons[i];
            {
              nLeft += 6;
              chk.Left = nLeft;
              nLeft += chk.Width;
            }
          }

          else if (m_oButtons[i] is Label)
          {
            Label chk = (Label)m_oButtons[i];
            {
              nLeft += 6;
              chk.Left = nLeft;
              nLeft += chk.Width;
            }
          }
        }
        catch (Exception)
        {
        }
      }
    }


    /// <summary>
    /// Update location of buttons on webbar
    /// </summary>
    private void UpdateFilingOptions()
    {
      // The filing options start at the text box's right edge, with an extra 6-pixel offset for a
      // new email, and have a 6-pixel gap after each.
      int nLeft = m_oTextBoxX1.Right;
      if (m_bNewEmail)
      {
        nLeft += 6;
      }

      // Only ButtonX and CheckBox entries are positioned, and visibility is not checked, so hidden
      // options still take space.
      for (int i = 0; i < m_oFilingOptions.Count; i++)
      {
        if (m_oFilingOptions[i] is ButtonX)
        {
          ButtonX b = null;
          b = (ButtonX)m_oFilingOptions[i];
          b.Left = nLeft;
          nLeft += b.Width + 6;
        }
        else if (m_oFilingOptions[i] is CheckBox)
        {
          CheckBox chk = (CheckBox)m_oFilingOptions[i];
          chk.Left = nLeft;
          nLeft += chk.Width + 6;
        }
      }
    }

    /// <summary>
    /// Enable or disable all filing options controls
    /// </summary>
    private void EnableFilingOptions(bool bEnable)
    {
      try
      {
        // Only ButtonItem and ButtonX entries are switched. Other kinds of controls in the list
        // keep their enabled state.
        for (int i = 0; i < m_oFilingOptions.Count; i++)
        {
          if (m_oFilingOptions[i] is ButtonItem)
          {
            ButtonItem b = (ButtonItem)m_oFilingOptions[i];
            b.Enabled = bEnable;
          }
          else if (m_oFilingOptions[i] is ButtonX)
          {
            ButtonX b = (ButtonX)m_oFilingOptions[i];
            b.Enabled = bEnable;
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception stops the loop, so entries after the failing one keep their previous
        // state.
        m_Log.Add(iManLogLevel.iManLogTrace, "Exception - " + ex.Message, "EnableFilingOptions");
      }
    }

    /// <summary>
    /// nFilingOptions is a bit mask: 1 delete, 2 file as private, 4 print, 8 approve. Example: 10
    /// has bits 8 and 2 set, so approve and private are applied and the other two are left alone.
    /// </summary>
    private void SetDefaultFilingOptions(bool bEnable, int nFilingOptions)
    {
      //check the default settings and see if enabled
      int nDELETE = nFilingOptions & 1;
      int nFILEASPRIVATE = nFilingOptions & 2;
      int nPRINTDOCUMENTSREMAIN = nFilingOptions & 4;
      int nAPPROVE = nFilingOptions & 8;

      // When the checkbox exists it takes the value of bEnable. Otherwise, for a new email with a
      // wrapper, the wrapper flag is set to true regardless of bEnable.
      if ((nAPPROVE > 0) && (m_oApprove != null))
      {
        m_oApprove.Checked = bEnable;
      }
      else if ((nAPPROVE > 0) && m_bNewEmail && m_oMailItemWrapper != null)
      {
        m_oMailItemWrapper.ApproveEMail = true;
      }

      if ((nPRINTDOCUMENTSREMAIN > 0) && (m_oFilePrint != null))
      {
        m_oFilePrint.Checked = bEnable;
      }
      else if ((nPRINTDOCUMENTSREMAIN > 0) && m_bNewEmail && m_oMailItemWrapper != null)
      {
        m_oMailItemWrapper.PRINT = true;
      }

      // The off-site disabling below is applied whenever the private control exists, even when bit
      // 2 is not set.
      if (m_oFileAsPrivate != null)
      {
        if (m_bOffSite)
        {
          // When filing off site, the private option is disabled for explorer windows and for mail
          // that has already been sent.
          if (m_oExplorerWrapper != null || (m_oMailItem != null && m_oMailItem.Sent))
          {
            m_oFileAsPrivate.Enabled = false; //CQ:WSEMMINS-6606[Disable private option when file offsite]
          }
        }

        if (nFILEASPRIVATE > 0)
        {
          m_oFileAsPrivate.Checked = bEnable;
        }
      }
      else if ((nFILEASPRIVATE > 0) && m_bNewEmail && m_oMailItemWrapper != null)
      {
        m_oMailItemWrapper.FileAsPrivate = true;
      }

      if ((nDELETE > 0) && (m_oFileDelete != null))
      {
        m_oFileDelete.Checked = bEnable;
      }
      else if ((nDELETE > 0) && m_bNewEmail && m_oMailItemWrapper != null)
      {
        // For the delete bit, the wrapper fallback sets Move rather than a delete flag.
        m_oMailItemWrapper.Move = true;
      }
    }

    private void ResizeToolbar_MouseDown(object sender, MouseEventArgs e)
    {
      // Starts a drag that ResizeToolbar_MouseMove acts on until ResizeToolbar_MouseUp clears the
      // flag.
      m_bDrag = true;
    }
    #endregion

    #region Properties

    #region Public Properties

    #region Active Properties


    /// <summary>
    /// Id of the active explorer window, 0 if none
    /// </summary>
    public static int ActiveExplorerId
    {
      // Reads the static wrapper that WndProc sets on WM_NCHITTEST, so it reflects the toolbar
      // instance the mouse was last over.
      get
      {
        if (ActiveExplorerWrapper != null)
        {
          return ActiveExplorerWrapper.ID;
        }
        else
        {
          return 0;
        }
      }
    }

    #endregion

    #region Protected Properties

    #endregion

    #endregion

    #endregion

    #region Event Handlers

    /// <summary>
    /// Window procedure to intercept messages
    /// </summary>
    /// <param name="m"></param>
    protected override void WndProc(ref Message m)
    {
      // Exceptions in the handling are logged, if a log exists, and base.WndProc still runs at the
      // end for every message.
      try
      {
        switch (m.Msg)
        {
          //WM_ACTIVATE
          case iManWinMsgs.WM_ACTIVATE:
            // Only the low word of WParam carries the activation state. The rest of the block runs
            // only when the window becomes inactive.
            if (EmailAssist.WindowMessages.LoWord((int)m.WParam) == iManWinMsgs.WA_INACTIVE)
            {
              m_bTextBoxSelect = false;
              // When a new email loses focus while the tree is shown and a folder or node is
              // selected, the file-new-email button is checked, if enabled, before the tree is
              // hidden.
              if (m_bNewEmail && m_oMailItem != null && m_bTreeDisplayed)
              {
                if (m_oSelectedFolder != null || m_oSelNode != null)
                {
                  if (m_bFileNewEMail.Enabled)
                  {
                    m_bFileNewEMail.Checked = true;
                  }
                }
              }

              HideHandles();
              m_Log.Add(iManLogLevel.iManLogTrace, "WndProc - WM_INACTIVE", "FilingToolbar.cs");

              // The timer is stopped again here after HideHandles has already stopped it.
              m_oTimer.Stop();
            }

            break;
          //WM_PAINT
          case 15:
          //WM_WINDOWPOSCHANGING
          case 70:
          //WM_WINDOWPOSCHANGED
          case 71:
            //Dirty Hack
            this.BackColor = EMMPanel.OutlookThemes.OutlookThemeColor;
            // Any move or size change collapses an expanded languages dropdown, which would
            // otherwise stay at its old position.
            if (m.Msg == 71 || m.Msg == 70)
            {
              if (buttonXLanguages != null && buttonXLanguages.Expanded == true)
              {
                buttonXLanguages.Expanded = false;
              }
            }

            break;
          //WM_DESTROY	  
          case iManWinMsgs.WM_DESTROY:
            //shutdown
            m_oFilingTree.Close();
            break;
          //WM_HANDLE_MESSAGE	  
          case 1040:
            // This message hides the results, collapses every popup by passing a null sender, and
            // makes sure the task pane handle is cached.
            HideHandles();
            CollapsePopupMenus(null);
            if (System.IntPtr.Zero == m_hwndTaskPane)
            {
              GetTaskPaneWindow();
            }

            break;
          //WM_NCHITTEST
          case 132:
            // Both statics are reset first so that only one of them is non-null afterwards, with
            // the explorer wrapper preferred over the mail item wrapper.
            ActiveExplorerWrapper = null;
            ActiveMailItemWrapper = null;

            if (m_oExplorerWrapper != null)
            {
              ActiveExplorerWrapper = m_oExplorerWrapper;
            }
            else if (m_oMailItemWrapper != null)
            {
              ActiveMailItemWrapper = m_oMailItemWrapper;
            }

            break;
        }
      }
      catch (Exception ex)
      {
        if (m_Log != null)
        {
          m_Log.Add(iManLogLevel.iManLogTrace, "Exception - " + ex.Message + " - " + ex.StackTrace, "WndProc");
        }
      }

      // If not handled, process it.
      base.WndProc(ref m);
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Called back from DMTreeControl to make sure the TaskPane Hwnd doesn't get lost till shutdown
    /// </summary>
    /// <returns></returns>
    public System.IntPtr GetTaskPaneWindow()
    {
      // The cached handle is returned once it is set. Only ResetTaskPane zeroes it again.
      if (m_hwndTaskPane != System.IntPtr.Zero)
      {
        return m_hwndTaskPane;
      }

      // if we are docked in the TaskPane, m_hwndExplorer is really the TaskPane's HWND
      m_hwndTaskPane = m_hwndExplorer;

      // We get the same two windows hwnds all over the place, m_hMainWindow is the mail item 	
      // while m_hwndTaskPane is the Explorer -- MIP15640
      m_hMainWindow = m_hwndExplorer;

      // After this first call, the task pane handle and the main window handle both hold the
      // explorer handle.
      return m_hwndTaskPane;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// intializes events within MSO
    /// </summary>
    /// <param name="hWndEdit"></param>
    /// <param name="hMainWindow"></param>
    public void InitializeEx(System.IntPtr hWndEdit, System.IntPtr hMainWindow)
    {
      try
      {
        // The handles are stored before AddFilingControl and the hook install, which follow and
        // may rely on them.
        m_hWndEdit = hWndEdit;
        m_hMainWindow = hMainWindow;

        AddFilingControl();

        idFile.PopupOpen += File_PopupOpen;
        //IISSUE: File popup item continue to be displayed when mouse goes out of popup area
        idFile.LostFocus += File_LostFocus;

        // The windows hook receives this control and the log.
        m_oWindowsHook.InstallHook(this, m_Log);
        // There are three ways to build the search scope. With the default scope on an email
        // window, every database except the select-all entry is used and the choice is written
        // back. Otherwise, a registry list that contains the select-all entry expands to every
        // database. Any other list is resolved name by name through GetDBName.
        string[] dbs = EmailAssist.RegistryHandler.ReadSelectedDatabases();

        m_strDBs.Clear();

        if(dbs != null)
        {
          // GetDMS is called before GetDatabases so that the DMS exists when databases are
          // enumerated.
          if(m_oDms == null)
          {
            GetDMS();
          }
          if (EmailAssist.RegistryHandler.SearchScopeDefault && m_windowType == WindowType.Email) 
          {
            m_strDBs.Clear();
            ArrayList allDBs = GetDatabases();
            for (int k=0; k < allDBs.Count; k++)
            {
              if(allDBs[k].ToString() != m_strSelectAll)
			  {
                m_strDBs.Add(allDBs[k].ToString());
              }
            }
            // The select-all action is recorded in the registry so that the default scope
            // persists.
            EmailAssist.RegistryHandler.WriteALLAction(1);
          }
          
          else if (dbs.Contains(m_strSelectAll))
          {
            m_strDBs.Clear();
            ArrayList allDBs = GetDatabases();
            for (int k=0; k<allDBs.Count; k++)
            {
              if(allDBs[k].ToString() != m_strSelectAll)
              {
                m_strDBs.Add(allDBs[k].ToString());
              }
            }
          }
          else
          {
            foreach(string s in dbs)
            {
                string strDB2 = GetDBName(s);
              // GetDBName returns an empty string for a name it cannot match, so unknown databases
              // are dropped from the scope.
              if (strDB2.Length > 0)
              {
                m_strDBs.Add(strDB2);
              }
            }
          }
        }
        else if(EmailAssist.RegistryHandler.SearchScopeDefault && m_windowType == WindowType.Email)
        {
          if(m_oDms == null)
          {
            GetDMS();
          }
          m_strDBs.Clear();
          ArrayList allDBs = GetDatabases();
          for (int k=0; k < allDBs.Count; k++)
          {
            if (allDBs[k].ToString() != m_strSelectAll)
            {
                  m_strDBs.Add(allDBs[k].ToString());
            }
          }
          EmailAssist.RegistryHandler.WriteALLAction(1);
        }
        ShowDBToolTip();
        // Both tooltips are owned by the designer's components container.
        toolTipFileTo = new System.Windows.Forms.ToolTip(components);
        toolTipFileTo.SetToolTip(m_bFileNewEMail, Strings.FilingToolbarFileToTooltip);
        toolTipDelete = new System.Windows.Forms.ToolTip(components);
        m_idRecentSearch.Tooltip = Strings.FilingToolbarRecentSearchesTooltip;
        m_bFileNewEMail.MouseHover += m_bFileNewEMail_MouseHover;
        m_oclearbutton.MouseClick += m_oclearbutton_MouseClick;
        m_oclearbutton.Tooltip = Strings.tooltipClear;

      }
      catch (Exception e1)
      {
        m_Log.Add(iManLogLevel.iManLogFatal, "Exception - " + e1.Message, "Initialize");
      }
    }

    private void File_LostFocus(object sender, EventArgs e)
    {
      // Losing focus collapses the File popup and flags that a toolbar option was clicked.
      idFile.Expanded = false;
      ToolbarOptionsClicked = true;
    }

    private void m_bFileNewEMail_MouseHover(object sender, EventArgs e)
    {
      toolTipFileTo.ShowAlways = true;
    }

    /// <summary>
    /// Resolves a stored database name against the sessions of the DMS. It returns the input
    /// unchanged when no DMS is available, an empty string when nothing matches, and otherwise the
    /// matched name, with the session alias appended when more than one session exists.
    /// </summary>
    private string GetDBName(string strDB)
    {
      string strNewDb = string.Empty;
      string strDBServer = "";
      try
      {
        if (m_oDms == null)
        {
          GetDMS();
        }

        if (m_oDms == null)
        {
          return strDB;
        }

        bool bDBsearched = false;
        foreach (IManSession oSession in m_oDms.Sessions)
        {
          try
          {
            //CQ:WSEMMINS-8350[Handle parsing of db appended with alias]
            string strDb = strDB;
            // A name with an alias suffix is split into the database and server parts. Example:
            // "Db1 (Srv)" has the parenthesis at 4, so the database is "Db1" and the server is
            // "Srv" after the trailing ')' is trimmed.
            if (strDB.IndexOf("(") != -1)
            {
              int nNegface = strDB.IndexOf("(");
              if (nNegface > 0)
              {
                strDb = strDB.Substring(0, nNegface - 1).Trim();
                strDBServer = strDB.Substring(nNegface + 1).Trim(new char[] { ')' });
              }
            }

            string strServer = strDBServer;
            foreach (IManDatabase oDatabase in oSession.Databases)
            {
              if (oDatabase != null)
              {
                // With no server in the name, the current session's server is used, so a bare name
                // matches in whichever session has it first.
                if (string.IsNullOrEmpty(strServer))
                {
                  strServer = oSession.ServerName;
                }

                // Both the database name and the server name are compared case-insensitively.
                if ((oDatabase.Name.ToLower().CompareTo(strDb.ToLower()) == 0) && (strServer.ToLower() == oDatabase.Session.ServerName.ToLower()))
                {
                  bDBsearched = true;
                  break;
                }
              }
            }

            if (bDBsearched)
            {
              strNewDb = strDb;
              if (m_oDms.Sessions.Count > 1)
              {
                // Example: "Db1" found in session alias "Main" while two sessions exist gives "Db1
                // (Main)".
                strNewDb = strNewDb + " (" + oSession.Alias + ")";
              }

              break;
            }
          }
          catch
          {
          }
        }
      }
      catch
      {
      }

      return strNewDb;
    }

    /// <summary>
    /// hide webbar right before the popup item opens
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void File_PopupOpen(object sender, EventArgs e)
    {
      m_oLog.Add(iManLogLevel.iManLogTrace, "File PopupOpen - enter", "FilingToolbar");
      // The results tree is hidden only when it is showing, so that it does not overlap the
      // opening File popup.
      if (m_oFilingTree.Visible)
      {
        HideHandles();
      }
    }

    public void RecentSearch_PopupOpen(object sender, EventArgs e)
    {
      // HideHandles checks this flag to decide whether to clear the recent-search submenu.
      m_bRecentSearchOpen = true;
    }


    /// <summary>
    /// Appends the character for a key event to the search text box. Keys that match no branch are
    /// ignored, and exceptions are swallowed.
    /// </summary>
    private void ProcessEventArgs(KeyEventArgs eventArgs)
    {

      try
      {
        // Letters use IsCapital to choose case. The key names A to Z are upper-case, so ToLower
        // gives the small letter.
        if (eventArgs.KeyCode >= Keys.A && eventArgs.KeyCode <= Keys.Z)
        {
          bool isCapital = IsCapital(eventArgs);

          if (isCapital)
          {
            m_oTextBoxX1.Text += eventArgs.KeyCode.ToString();
          }
          else
          {
            m_oTextBoxX1.Text += eventArgs.KeyCode.ToString().ToLower();
          }

        }
        else if (eventArgs.KeyCode >= Keys.D0 && eventArgs.KeyCode <= Keys.D9)
        {
          var numStr = getKeyStringFromCode(eventArgs.KeyCode);
          m_oTextBoxX1.Text += numStr;
        }
        else if (eventArgs.KeyValue == 191 || eventArgs.KeyCode == Keys.Divide)
        {
          // Symbol keys test the high bit 0x80 of the key state of virtual key 0x10, the Shift key
          // in Win32. When it is set, the shifted character of the pair is appended.
          bool isCapital = (EmailAssist.UnManagedMethods.GetKeyState(0x10) & 0x80) == 0x80;

          if (isCapital)
          {
            m_oTextBoxX1.Text += "?";
          }
          else
          {
            m_oTextBoxX1.Text += "/";
          }
        }
        else if (eventArgs.KeyCode == Keys.OemBackslash || eventArgs.KeyValue == 220)
        {
          bool isCapital = (EmailAssist.UnManagedMethods.GetKeyState(0x10) & 0x80) == 0x80;

          if (isCapital)
          {
            m_oTextBoxX1.Text += "|";
          }
          else
          {
            m_oTextBoxX1.Text += "\\";
          }
        }
        else if (eventArgs.KeyValue == 189)
        {
          bool isCapital = (EmailAssist.UnManagedMethods.GetKeyState(0x10) & 0x80) == 0x80;

          if (isCapital)
          {
            m_oTextBoxX1.Text += "_";
          }
          else
          {
            m_oTextBoxX1.Text += "-";
          }
        }
        else if (eventArgs.KeyValue == 187)
        {
          bool isCapital = (EmailAssist.UnManagedMethods.GetKeyState(0x10) & 0x80) == 0x80;

          // This branch tests the negated flag, so unshifted gives "=" and shifted gives "+".
          if (!isCapital)
          {
            m_oTextBoxX1.Text += "=";
          }
          else
          {
            m_oTextBoxX1.Text += "+";
          }
        }
        else if (eventArgs.KeyCode == Keys.OemOpenBrackets)
        {
          bool isCapital = (EmailAssist.UnManagedMethods.GetKeyState(0x10) & 0x80) == 0x80;

          if (isCapital)
          {
            m_oTextBoxX1.Text += "{";
          }
          else
          {
            m_oTextBoxX1.Text += "[";
          }
        }
        else if (eventArgs.KeyCode == Keys.OemCloseBrackets)
        {
          bool isCapital = (EmailAssist.UnManagedMethods.GetKeyState(0x10) & 0x80) == 0x80;

          if (isCapital)
          {
            m_oTextBoxX1.Text += "}";
          }
          else
          {
            m_oTextBoxX1.Text += "]";
          }
        }
        else if (eventArgs.KeyValue == 188)
        {
          bool isCapital = (EmailAssist.UnManagedMethods.GetKeyState(0x10) & 0x80) == 0x80;

          if (isCapital)
          {
            m_oTextBoxX1.Text += "<";
          }
          else
          {
            m_oTextBoxX1.Text += ",";
          }
        }
        else if (eventArgs.KeyValue == 190)
        {
          bool isCapital = (EmailAssist.UnManagedMethods.GetKeyState(0x10) & 0x80) == 0x80;

          if (isCapital)
          {
            m_oTextBoxX1.Text += ">";
          }
          else
          {
            m_oTextBoxX1.Text += ".";
          }
        }
        else if (eventArgs.KeyValue == 186)
        {
          bool isCapital = (EmailAssist.UnManagedMethods.GetKeyState(0x10) & 0x80) == 0x80;

          if (isCapital)
          {
            m_oTextBoxX1.Text += ":";
          }
          else
          {
            m_oTextBoxX1.Text += ";";
          }
        }
        else if (eventArgs.KeyCode == Keys.OemQuotes)
        {
          bool isCapital = (EmailAssist.UnManagedMethods.GetKeyState(0x10) & 0x80) == 0x80;

          if (isCapital)
          {
            m_oTextBoxX1.Text += "\"";
          }
          else
          {
            m_oTextBoxX1.Text += "'";
          }
        }
        else if (eventArgs.KeyCode == Keys.Oemtilde)
        {
          bool isCapital = (EmailAssist.UnManagedMethods.GetKeyState(0x10) & 0x80) == 0x80;

          if (isCapital)
          {
            m_oTextBoxX1.Text += "~";
          }
          else
          {
            m_oTextBoxX1.Text += "`";
          }
        }
        else if (eventArgs.KeyCode >= Keys.NumPad0 && eventArgs.KeyCode <= Keys.NumPad9)
        {
          // Numpad digits go through a separate helper from the top-row digits.
          var numStr = getKeyStringFromNumpadCode(eventArgs.KeyCode);
          m_oTextBoxX1.Text += numStr;
        }
      }
      catch
      {
      }
      return;
    }
    #endregion
  }
}
