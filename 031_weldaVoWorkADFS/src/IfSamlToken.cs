using Microsoft.Win32;

namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Interface for SAML Token
    /// </summary>
    public interface IfSamlToken
    {
        /// <summary>
        /// Saves the Saml Token information
        /// </summary>
        /// <param name="saml">The Saml token</param>
        /// <returns>True for success</returns>
        bool Save(string saml);

        /// <summary>
        /// Determines whether the Saml Token has expired
        /// </summary>
        /// <param name="expirerationMarginInMinutes">Expiration time</param>
        /// <returns>True if expired</returns>
        bool IsExpired(int expirerationMarginInMinutes);

        /// <summary>
        /// Gets the SAML Token
        /// </summary>
        /// <returns>The Saml Token string</returns>
        string GetToken();
    }
}
