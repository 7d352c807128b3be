using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Default security and access list of a document.
    /// </summary>
    public class WDocumentSecurity : IWDocumentSecurity
    {
        public WSecurityType DefaultSecurity { get; set; }
        public IWACL[] ACLs { get; set; }
    }
}
