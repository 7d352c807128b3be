namespace weldaVo.IWInterfaces
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Sender details used to match filed mail by email domain.
    /// </summary>
    [ComVisible(true)]
    [Guid("DC2501D9-CB69-4F22-B39F-8F20D3D71288")]
    public interface IWMailFileProperties
    {
        string DocumentId { get; set; }

        string SenderId { get; set; }

        string SenderEmail { get; set; }

        DateTime LastModified { get; set; }

        string Database { get; set; }

        // Serialize properties into XML
        string ToXml();

        /// <summary>
        /// Returns true if the email domains of the stored sender email matched with the given email address's domain.
        /// 
        /// The matching is exact only if both email addresses contain '@' symbol; otherwise
        /// we assume that the other one is simply a domain name without the local part.
        /// 
        /// This structure currently considers only @ as separator between local and domain parts. Note
        /// that there could be escaped @ symbol in the local part and some special cases could not
        /// be accounted for.
        /// </summary>
        /// <param name="matchingEmail">email or email domain to be matched</param>
        /// <returns></returns>
        bool IsEmailDomainMatched(string matchingEmail);
    }
}
