/*
 * Wraps a WindowsIdentity behind IfIWorkWindowsIdentity, exposing its groups and user SID, and
 * owns it: Dispose disposes the identity and clears the reference. The user wrapper is built
 * lazily and cached, so a User read before Dispose is still returned afterward, while Groups
 * becomes null.
 */
#region Using Directives

using System;
using System.Security.Principal;

#endregion
namespace weldaVo.Utilities
{
    public class WorkWindowsIdentity : IfIWorkWindowsIdentity, IDisposable
    {
        private WindowsIdentity _identity;
        private WorkSecurityIdentifier _userIdentifer;

        public WorkWindowsIdentity(WindowsIdentity windowsIdentity)
        {

            _identity = windowsIdentity;
        }

        #region Implementation of IfIWorkWindowsIdentity

        public IdentityReferenceCollection Groups
        {
            get
            {
                return _identity?.Groups;
            }
        }

        public IfIWorkSecurityIdentifier User
        {
            get
            {
                // Built once, on the first read; it stays null while no identity is held.
                if ((_userIdentifer == null) && (_identity != null))
                {
                    _userIdentifer = new WorkSecurityIdentifier(_identity.User);
                }

                return _userIdentifer;
            }
        }

        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_identity != null)
                {
                    _identity.Dispose();
                }

                _identity = null;
            }
        }
        #endregion

        /// <summary>
        /// A reassignable delegate field rather than a method; each call returns a new wrapper that
        /// the caller must dispose.
        /// </summary>
        public static Func<IfIWorkWindowsIdentity> GetCurrent = () =>
        {
            return new WorkWindowsIdentity(WindowsIdentity.GetCurrent());
        };
    }
}
