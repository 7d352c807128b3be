// Stand-in for DevComponents.DotNetBar.Controls.TextBoxX: a Windows Forms text box with a border
// style and a watermark shown while it is empty and unfocused.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.Editors;

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox
    {
        private string _watermark = string.Empty;

        private readonly Button _custom = new Button { Dock = DockStyle.Right, Width = 18, Visible = false, FlatStyle = FlatStyle.Flat, TabStop = false, Cursor = Cursors.Default };
        private readonly Button _custom2 = new Button { Dock = DockStyle.Right, Width = 18, Visible = false, FlatStyle = FlatStyle.Flat, TabStop = false, Cursor = Cursors.Default };

        public TextBoxX()
        {
            Border = new ElementStyle();
            ButtonCustom = new InputButtonSettings(_custom);
            ButtonCustom2 = new InputButtonSettings(_custom2);
            _custom.FlatAppearance.BorderSize = 0;
            _custom2.FlatAppearance.BorderSize = 0;
            _custom.Click += (s, e) => ButtonCustomClick?.Invoke(this, e);
            _custom2.Click += (s, e) => ButtonCustom2Click?.Invoke(this, e);
            Controls.Add(_custom2);
            Controls.Add(_custom);
        }

        /// <summary>The first button shown inside the box at its right.</summary>
        public InputButtonSettings ButtonCustom { get; private set; }

        /// <summary>The second button shown inside the box at its right.</summary>
        public InputButtonSettings ButtonCustom2 { get; private set; }

        public event EventHandler ButtonCustomClick;
        public event EventHandler ButtonCustom2Click;

        public ElementStyle Border { get; private set; }

        public string WatermarkText
        {
            get { return _watermark; }
            set { _watermark = value ?? string.Empty; Invalidate(); }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            const int WM_PAINT = 0x000F;
            if (m.Msg == WM_PAINT && TextLength == 0 && !Focused && _watermark.Length > 0)
                using (Graphics g = CreateGraphics())
                    TextRenderer.DrawText(g, _watermark, Font, ClientRectangle, SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }
}

namespace DevComponents.Editors
{
    /// <summary>Settings of a button inside a text box.</summary>
    public class InputButtonSettings
    {
        private readonly Button _button;

        internal InputButtonSettings(Button button) { _button = button; }

        public bool Visible
        {
            get { return _button.Visible; }
            set { _button.Visible = value; }
        }

        public bool Enabled
        {
            get { return _button.Enabled; }
            set { _button.Enabled = value; }
        }

        public Image Image
        {
            get { return _button.Image; }
            set { _button.Image = value; if (value != null) _button.Width = value.Width + 4; }
        }

        public string Text
        {
            get { return _button.Text; }
            set { _button.Text = value; }
        }
    }
}
