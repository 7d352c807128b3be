using System;
using System.CodeDom.Compiler;
using System.Security;
using System.Windows.Forms;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// .NET Framework UserCredentialsForm API Wrapper
    /// </summary>
    public interface IfWUserCredentialsForm : System.IDisposable
    {
        /// <summary>
        /// .NET Framework UserCredentialsForm API UserId property
        /// </summary>
        string UserId { get; set; }

        /// <summary>
        /// .NET Framework UserCredentialsForm API Password property
        /// </summary>
        SecureString Password { get; }

        /// <summary>
        /// .NET Framework UserCredentialsForm API ShowForm method
        /// </summary>
        /// <returns></returns>
        DialogResult ShowForm();

        /// <summary>
        /// Converts the password object to string
        /// </summary>
        /// <returns></returns>
        string PasswordToString();
    }
}
