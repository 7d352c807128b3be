using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Security;
using System.Windows.Forms;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// .NET Framework UserCredentialsDialog API Wrapper
    /// </summary>
    public interface IfUserCredentialsDialog : System.IDisposable
    {
        /// <summary>
        /// .NET Framework UserCredentialsDialog API User property
        /// </summary>
        string User { get; set; }

        /// <summary>
        /// .NET Framework UserCredentialsDialog API Password property
        /// </summary>
        SecureString Password { get; set; }

        /// <summary>
        /// .NET Framework UserCredentialsDialog API Domain property
        /// </summary>
        string Domain { get; set; }

        /// <summary>
        /// .NET Framework UserCredentialsDialog API Target property
        /// </summary>
        string Target { get; set; }

        /// <summary>
        /// .NET Framework UserCredentialsDialog API Message property
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// .NET Framework UserCredentialsDialog API Caption property
        /// </summary>
        string Caption { get; set; }

        /// <summary>
        /// .NET Framework UserCredentialsDialog API Banner property
        /// </summary>
        Image Banner { get; set; }

        /// <summary>
        /// .NET Framework UserCredentialsDialog API SaveChecked property
        /// </summary>
        bool SaveChecked { get; set; }

        /// <summary>
        /// .NET Framework UserCredentialsDialog API Flags property
        /// </summary>
        UserCredentialsDialogFlags Flags { get; set; }

        /// <summary>
        /// .NET Framework UserCredentialsDialog API ShowDialog method
        /// </summary>
        /// <returns></returns>
        DialogResult ShowDialog();

        /// <summary>
        /// Converts the password object to string
        /// </summary>
        /// <returns></returns>
        string PasswordToString();
    }
}
