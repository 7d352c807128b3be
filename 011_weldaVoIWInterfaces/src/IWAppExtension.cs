/*
 * Read-only description of an app extension: its id, name, last update date as a string, publisher
 * and package link.
 */
namespace weldaVo.IWInterfaces
{
    public interface IWAppExtension
    {
        string Id { get; }
        string Name { get; }
        string LastFileUpdatedDate { get; }
        string PublisherOrganization { get; }
        string PublisherWebsite { get; }
        string LinksPackageHref { get; }
    }
}
