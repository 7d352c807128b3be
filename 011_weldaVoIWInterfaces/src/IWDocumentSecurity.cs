/*
 * Pairs a default WSecurityType with an array of ACL entries.
 */
namespace weldaVo.IWInterfaces
{
    public interface IWDocumentSecurity
    {
        WSecurityType DefaultSecurity { get; set; }
        IWACL[] ACLs { get; set; }
    }
}
