/*
 * A panel that paints its background with the themed tab-page body when visual styles are
 * available. Otherwise it shows only the ordinary panel background.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Security;


using Jaldenex.WorkSite.FileSite.EmailFilingFolders.FilingFolderDataSetTableAdapters;

using Com.Jaldenex.WorkSite.weldaVo;

using DevComponents.DotNetBar;
using DevComponents.Editors;

using iMLib = Com.Jaldenex.WorkSite.weldaVo;
using iMLibC = Com.Jaldenex.WorkSite.weldaVo.WeldaVoConstants;

using Jaldenex.WorkSite.Common;
using Jaldenex.WorkSite.Common.UI;
using Jaldenex.WorkSite.Common.UI.Widgets;
using Jaldenex.WorkSite.Common.Logging;
using Jaldenex.WorkSite.DB.Services;

using Jaldenex.WorkSite.FileSite.FileCabinets;

namespace Jaldenex.WorkSite.FileSite.EmailFilingFolders
{
    internal class FileToWorkSiteTabPageBackgroundPanel : Panel
    {
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            // Without visual styles the renderer cannot be used, so the plain background drawn by
            // the base call is all that remains.
            if (VisualStyleRenderer.IsSupported)
            {
                VisualStyleRenderer vsr = new VisualStyleRenderer(VisualStyleElement.Tab.Body.Normal);
                vsr.DrawBackground(e.Graphics, this.ClientRectangle);
            }
        }

        /// <summary>
        /// Sets a 9 point Segoe UI font, with layout suspended while the font changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.Font = new Font("Segoe UI", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            
            this.ResumeLayout(false);
        }
    }
}
