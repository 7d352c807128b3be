/*
 * Footer text row that shows its text through a WinForms LinkLabel placed on the grid control,
 * instead of painting the text itself. The row re-raises the label's clicks as its own LinkClicked
 * event, with the label as sender. Every constructor, including the clone path, hooks the click
 * handler to the row's own label.
 */
using Xceed.Grid;
namespace Lorrono.weldaVo.WorkSite.Windows {
    public class WSCustomFooterRow : TextRow {
        public WSCustomFooterRow() {
            _linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
        }
        public WSCustomFooterRow(string text) : base(text) {
            _linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
        }
        protected WSCustomFooterRow(WSCustomFooterRow template) :base(template) {
            _linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
        }
        protected override Row CreateInstance() {
            return new WSCustomFooterRow( this );
        }
        /// <summary>
        /// Returns zero borders on every side, as a new object on each read.
        /// </summary>
        public override Borders Borders {
            get { return new Borders( 0, 0, 0, 0 ); }
        }
        /// <summary>
        /// The label's visibility follows the row's visibility.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e) {
            base.OnVisibleChanged (e);
            _linkLabel.Visible = Visible;
        }
        /// <summary>
        /// Each paint re-parents the label to the grid, sizes it to the measured text, and centres
        /// it vertically in the row. For example, a 30-pixel row with a 14-pixel label places it 8
        /// pixels down.
        /// </summary>
        protected override void PaintForeground(Xceed.Grid.GridPaintEventArgs e) {
            System.Drawing.SizeF szTitle = e.Graphics.MeasureString( Text, _linkLabel.Font );
            _linkLabel.Parent = GridControl;
            _linkLabel.Text = Text;
            _linkLabel.Size = new System.Drawing.Size((int)szTitle.Width, (int)szTitle.Height);
            _linkLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _linkLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            System.Drawing.Point loc = ClientRectangleToGrid(e.ClientRectangle).Location;
            _linkLabel.Location = new System.Drawing.Point(loc.X, loc.Y + (Height - _linkLabel.Height) / 2);
        }
        public event System.Windows.Forms.LinkLabelLinkClickedEventHandler LinkClicked;
        protected virtual void OnLinkClicked(System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            if (LinkClicked != null)
                LinkClicked(_linkLabel, e);
        }
        /// <summary>
        /// Each row instance owns its own label.
        /// </summary>
        private System.Windows.Forms.LinkLabel _linkLabel = new System.Windows.Forms.LinkLabel();
        private void linkLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            OnLinkClicked(e);
        }
    }
}
