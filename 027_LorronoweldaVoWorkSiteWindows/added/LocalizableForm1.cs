// Designer half of Form1 (the code-page conversion dialog): its controls and layout. The
// controls are the ones Form1 reads and wires. The title must hold " - "
// (Form1 keeps what follows it after the document number).
using System.Drawing;
using System.Windows.Forms;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    public class LocalizableForm1 : Form
    {
        protected Label labelFrom;
        protected Label labelTo;
        protected ComboBox comboBox1;
        protected ComboBox comboBox2;
        protected Label labelDescription;
        protected Label labelComments;
        protected Label label13;
        protected Label label14;
        protected Label label15;
        protected Label label16;
        protected TextBox textBox1;
        protected TextBox textBox2;
        protected TextBox textBox13;
        protected TextBox textBox14;
        protected TextBox textBox15;
        protected TextBox textBox16;
        protected Button buttonPrev;
        protected Button buttonNext;
        protected Button buttonSave;
        protected Button buttonClose;

        public LocalizableForm1()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            labelFrom = NewLabel("Stored in:", 12, 15);
            comboBox1 = NewCombo(130, 12);
            labelTo = NewLabel("Show as:", 12, 42);
            comboBox2 = NewCombo(130, 39);

            labelDescription = NewLabel("Description:", 12, 80);
            textBox1 = NewText(130, 77);
            labelComments = NewLabel("Comments:", 12, 107);
            textBox2 = NewText(130, 104);
            label13 = NewLabel("Custom 13:", 12, 134);
            textBox13 = NewText(130, 131);
            label14 = NewLabel("Custom 14:", 12, 161);
            textBox14 = NewText(130, 158);
            label15 = NewLabel("Custom 15:", 12, 188);
            textBox15 = NewText(130, 185);
            label16 = NewLabel("Custom 16:", 12, 215);
            textBox16 = NewText(130, 212);

            buttonPrev = NewButton("< &Previous", 12, 250);
            buttonNext = NewButton("&Next >", 98, 250);
            buttonSave = NewButton("&Save", 260, 250);
            buttonClose = NewButton("Close", 346, 250);
            buttonClose.DialogResult = DialogResult.Cancel;

            CancelButton = buttonClose;
            ClientSize = new Size(434, 285);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Document - CodePage Conversion";
            Name = "Form1";
            ResumeLayout(false);
            PerformLayout();
        }

        private Label NewLabel(string text, int x, int y)
        {
            var label = new Label { Text = text, Location = new Point(x, y), AutoSize = true };
            Controls.Add(label);
            return label;
        }

        private ComboBox NewCombo(int x, int y)
        {
            var combo = new ComboBox { Location = new Point(x, y), Size = new Size(292, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            Controls.Add(combo);
            return combo;
        }

        private TextBox NewText(int x, int y)
        {
            var text = new TextBox { Location = new Point(x, y), Size = new Size(292, 20), ReadOnly = true };
            Controls.Add(text);
            return text;
        }

        private Button NewButton(string text, int x, int y)
        {
            var button = new Button { Text = text, Location = new Point(x, y), Size = new Size(80, 23), UseVisualStyleBackColor = true };
            Controls.Add(button);
            return button;
        }
    }
}
