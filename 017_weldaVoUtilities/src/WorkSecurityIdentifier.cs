/*
 * Wraps a SecurityIdentifier and exposes it together with its string form, which begins with S-1-.
 * Value is null when the wrapper holds no identifier.
 */
namespace weldaVo.Utilities
{
    using System.Security.Principal;

    public class WorkSecurityIdentifier : IfIWorkSecurityIdentifier
    {
        readonly SecurityIdentifier _securityIdentifier;

        public WorkSecurityIdentifier(SecurityIdentifier securityIdentifier)
        {
            _securityIdentifier = securityIdentifier;
        }

        #region IfIWorkSecurityIdentifier Members

        public SecurityIdentifier Identifier => _securityIdentifier;

        public string Value => _securityIdentifier?.Value;

        #endregion
    }
}
