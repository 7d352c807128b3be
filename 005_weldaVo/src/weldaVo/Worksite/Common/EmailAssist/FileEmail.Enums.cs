/*
 * Declares three private enumerations nested in the partial FileEmail form: an implicitly numbered
 * list that starts at -1, an explicitly numbered set of filing options, and a three-member tab
 * page set. None of them has behavior of its own, so their numeric values matter only where they
 * are compared or cast.
 */
#region Using directives

using weldaVo.Worksite.Common.EmailAssist.UIComponents.Misc.Controls;
using weldaVo.Worksite.Common.EmailAssist.Handles;
using weldaVo.Worksite.Common.EmailAssist.UIComponents.Browse.UserControl.Controls;
using weldaVo.Worksite.Common.EmailAssist.UIComponents.Recent.UserControl.Controls;
using weldaVo.Worksite.Common.EmailAssist.FileEmailUtils;
using System.ServiceModel;
using System.Windows.Forms;
using Microsoft.Win32;
using Os = Microsoft.Office.Interop.Outlook;
using DevComponents.DotNetBar;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.Net.GlobalAssembly;
using Outl = Microsoft.Office.Interop.Outlook;
using imExt = Com.Jaldenex.Worksite.iManExt;
using iManExt = Com.Jaldenex.Worksite.iManExt;
using MSXML2;
using EMMRes;
using weldaVo.Worksite.Common.EmailAssist.FileEmail;
using weldaVo.Worksite.Common.EmailAssist.LinkToWorksite;
using weldaVo.Worksite.Common.EmailAssist.UIComponents.OutlookAddInvocation;
#endregion

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>
    /// Displays the email status and set up filing defaults, such as destination and class
    /// </summary>
    public partial class FileEmail : Form
    {
        /// <summary>
        /// Only TYPE_INVALID and MY_IDB_SESSION have explicit values. Every later member takes the
        /// previous value plus one, so MY_IDB_MATTER_WORKLIST is 13, as its comment says, and
        /// MY_IDB_WS_SYNCH ends at 31. Inserting or reordering a member shifts every value after
        /// it.
        /// </summary>
        private enum IconsBitmapIndex
        {
            TYPE_INVALID = -1,
            MY_IDB_SESSION = 0,
            MY_IDB_DATABSE,
            MY_IDB_MY_WORKSPACES,
            MY_IDB_WORKSPACE,
            MY_IDB_MY_FOLDERS,
            MY_IDB_FOLDER,
            MY_IDB_WORKLIST,
            MY_IDB_CHECKOUT_DOCS,
            MY_IDB_SEARCH_HISTORY,
            MY_IDB_RECENT_SEARCH,
            MY_IDB_SEARCH_FOLDER,
            MY_IDB_MY_MATTERS,
            MY_IDB_MY_FAVORITES,
            MY_IDB_MATTER_WORKLIST,       /** 13  **/
            MY_IDB_EXPLORER,
            MY_IDB_MATTER_CATEGORY,
            MY_IDB_OTHER_MATTERS,
            MY_IDB_FAVORITE_CATEGORY,
            MY_IDB_SHORTCUT_WORKSPACE,
            MY_IDB_SHORTCUT_FOLDER,
            MY_IDB_TAB,
            MY_IDB_BROKEN_LINK,
            MY_IDB_OTHER_WORKSPACES,
            MY_IDB_OTHER_FOLDERS,
            MY_IDB_SHORTCUT_SEARCH_FOLDER,
            MY_IDB_JALDENEX_ROOT,
            MY_IDB_JALDENEX_OFFSITE_ROOT,
            MY_IDB_FOLDER_NI,
            MY_IDB_SHORTCUT_FOLDER_NI,
            MY_IDB_SEARCH_FOLDER_NI,
            MY_IDB_TAB_NI,
            MY_IDB_WS_SYNCH,
        }

        /// <summary>
        /// Every member has an explicit value, so reordering the members does not change them.
        /// Cancel through SendFileDeleteAndPrint run from 6000 to 6008 without gaps, while Docket
        /// stands apart at 5011.
        /// </summary>
        private enum enumFilingOptions
        {
            Cancel = 6000,
            SendOnlyAndSkipFiling = 6001,
            SendAndFile = 6002,
            DeleteAfterSending = 6003,
            FileAsPrivate = 6004,
            SendFileAndPrint = 6005,
            SendFileApprove = 6006,
            SendFileDeleteApprove = 6007,
            SendFileDeleteAndPrint = 6008,
            Docket = 5011
        }

        /// <summary>
        /// The values are fixed at 0, 1 and 2 rather than left to declaration order.
        /// </summary>
        private enum enumTabPage
        {
            SuggestRecent = 0,
            ClientMatter = 1,
            Browse = 2
        }
    }
}
