using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Native prompt for user name and password.
    /// </summary>
    public class WUserCredentialsForm : Form, IfWUserCredentialsForm
    {
        private readonly TextBox _userId;
        private readonly TextBox _password;

        public WUserCredentialsForm()
        {
            Text = "weldaVo Work";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ClientSize = new Size(320, 110);

            _userId = new TextBox { Name = "userId", Location = new Point(100, 10), Width = 210 };
            _password = new TextBox { Name = "password", Location = new Point(100, 40), Width = 210, UseSystemPasswordChar = true };
            var ok = new Button { Name = "ok", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, 75) };
            var cancel = new Button { Name = "cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 75) };
            Controls.AddRange(new Control[] {
                new Label { Text = "User name", Location = new Point(10, 13), AutoSize = true }, _userId,
                new Label { Text = "Password", Location = new Point(10, 43), AutoSize = true }, _password, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string UserId
        {
            get { return _userId.Text; }
            set { _userId.Text = value; }
        }

        public SecureString Password
        {
            get
            {
                var secure = new SecureString();
                foreach (char c in _password.Text)
                {
                    secure.AppendChar(c);
                }
                secure.MakeReadOnly();
                return secure;
            }
        }

        public DialogResult ShowForm()
        {
            return ShowDialog();
        }

        public string PasswordToString()
        {
            IntPtr ptr = Marshal.SecureStringToGlobalAllocUnicode(Password);
            try
            {
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }

        public static Func<IfWUserCredentialsForm> CreateInstance { get; set; } = () => new WUserCredentialsForm();
    }
}
