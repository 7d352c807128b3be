/*
 * A borderless grid text row that shows its text through a WinForms LinkLabel laid over the grid
 * control, and passes the label's clicks on as its own LinkClicked event. The label is given its
 * parent, text, size and position on every foreground paint, centred vertically in the row, and
 * its visibility follows the row's. Every constructor, including the template constructor that
 * CreateInstance uses, wires the label's click handler, so each clone has its own working label.
 */
using System;
using Xceed.Grid;
using System.Windows.Forms;
using System.Drawing;

namespace Jaldenex.Worksite.Windows
{
    public class WSCustomFooterRow : TextRow
    {
        #region Events
        // event delegate implementation from MSDN
        // http://msdn2.microsoft.com/en-us/library/17sde2xt(VS.80).aspx
        public event LinkLabelLinkClickedEventHandler LinkClicked;

        // Invoke the LinkClicked event; called whenever link is clicked
        protected virtual void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            // The sender passed on is the LinkLabel, not the row.
            if (LinkClicked != null) LinkClicked(_linkLabel, e);
        }
        #endregion

        /// <summary>
        /// Each row instance owns one label, and the label joins the grid only on the first
        /// foreground paint.
        /// </summary>
        private LinkLabel _linkLabel = new LinkLabel();

        public WSCustomFooterRow()
        {
            _linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
        }

        public WSCustomFooterRow(string text)
            : base(text)
        {
            _linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
        }

        protected WSCustomFooterRow(WSCustomFooterRow template)
            : base(template)
        {
            _linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
        }

        /// <summary>
        /// Xceed clones rows from a template through this method, so returning the template
        /// constructor keeps clones of this subclass type.
        /// </summary>
        protected override Xceed.Grid.Row CreateInstance()
        {
            return new WSCustomFooterRow(this);
        }

        /// <summary>
        /// Always returns zero widths on all four sides, whatever borders are set.
        /// </summary>
        public override Borders Borders
        {
            get{
                return new Borders(0, 0, 0, 0);
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The label is a separate child control, so without this it would stay on screen over
            // the grid after the row is hidden.
            _linkLabel.Visible = this.Visible;
        }

        protected override void PaintForeground(GridPaintEventArgs e)
        {
            // base.PaintForeground is not called, so the row's text is shown only through the
            // label, which is sized to the measured text with fractions dropped.
            SizeF sizeF = e.Graphics.MeasureString(this.Text, _linkLabel.Font);
            _linkLabel.Parent = this.GridControl;
            _linkLabel.Text = this.Text;
            _linkLabel.Size = new Size((int)sizeF.Width, (int)sizeF.Height);
            _linkLabel.BorderStyle = BorderStyle.None;
            _linkLabel.TextAlign = ContentAlignment.MiddleCenter;
            Point pTemp = this.ClientRectangleToGrid(e.ClientRectangle).Location;
            // Vertical centring uses integer division: for a row 20 px tall and a label 13 px
            // tall, the label sits (20 - 13) / 2 = 3 px below the row's top.
            _linkLabel.Location = new Point(pTemp.X, pTemp.Y + ((this.Height - _linkLabel.Height) / 2));
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnLinkClicked(e);
        }
    }
}
