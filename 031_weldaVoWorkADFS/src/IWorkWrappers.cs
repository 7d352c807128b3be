using System;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Net;
using System.Security.Principal;
using System.Windows.Forms;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Process API wrapper.
    /// </summary>
    public class IWorkProcess : IfIWorkProcess
    {
        public IWorkProcess(Process process)
        {
            Object = process;
        }

        public Process Object { get; private set; }

        public IfIWorkProcessModule MainModule
        {
            get { return Object.MainModule == null ? null : new IWorkProcessModule(Object.MainModule); }
        }

        public int Id
        {
            get { return Object.Id; }
        }

        public string ProcessName
        {
            get { return Object.ProcessName; }
        }

        public IntPtr MainWindowHandle
        {
            get { return Object.MainWindowHandle; }
        }

        /// <summary>
        /// Null when no process has the ID.
        /// </summary>
        public static Func<int, IfIWorkProcess> GetProcessById { get; set; } = (id) =>
        {
            try
            {
                return new IWorkProcess(Process.GetProcessById(id));
            }
            catch (ArgumentException)
            {
                return null;
            }
        };

        public static Func<IfIWorkProcess> GetCurrentProcess { get; set; } = () => new IWorkProcess(Process.GetCurrentProcess());
    }

    /// <summary>
    /// ProcessModule API wrapper.
    /// </summary>
    public class IWorkProcessModule : IfIWorkProcessModule
    {
        public IWorkProcessModule(ProcessModule module)
        {
            Object = module;
        }

        public ProcessModule Object { get; private set; }

        public string FileName
        {
            get { return Object.FileName; }
        }
    }

    /// <summary>
    /// UserPrincipal API wrapper.
    /// </summary>
    public class IWorkUserPrincipal : IfIWorkUserPrincipal
    {
        public IWorkUserPrincipal(UserPrincipal principal)
        {
            Object = principal;
        }

        public UserPrincipal Object { get; private set; }

        public string EmailAddress
        {
            get { return Object.EmailAddress; }
        }

        public static Func<IfIWorkUserPrincipal> Current { get; set; } = () => new IWorkUserPrincipal(UserPrincipal.Current);
    }

    /// <summary>
    /// KerberosSecurityTokenProvider API wrapper.
    /// </summary>
    public class IWorkKerberosSecurityTokenProvider : IfIWorkKerberosSecurityTokenProvider
    {
        public IWorkKerberosSecurityTokenProvider(KerberosSecurityTokenProvider provider)
        {
            Object = provider;
        }

        public KerberosSecurityTokenProvider Object { get; private set; }

        public SecurityToken GetToken(TimeSpan timeout)
        {
            return Object.GetToken(timeout);
        }

        public static Func<string, TokenImpersonationLevel, NetworkCredential, IfIWorkKerberosSecurityTokenProvider> CreateInstance { get; set; } =
            (servicePrincipalName, impersonationLevel, credential) =>
                new IWorkKerberosSecurityTokenProvider(new KerberosSecurityTokenProvider(servicePrincipalName, impersonationLevel, credential));
    }

    /// <summary>
    /// HtmlElement API wrapper.
    /// </summary>
    public interface IfIWorkHtmlElement
    {
        HtmlElement Object { get; }
    }

    /// <summary>
    /// Options of the Windows credentials dialog (CREDUI_FLAGS).
    /// </summary>
    [Flags]
    public enum UserCredentialsDialogFlags
    {
        Default = 0
    }
}
