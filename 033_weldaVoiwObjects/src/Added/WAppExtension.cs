using weldaVo.IWInterfaces;
using weldaVo.Work.RestServices;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// An application extension the server lists.
    /// </summary>
    public class WAppExtension : IWAppExtension
    {
        public WAppExtension(WRestAppExtensions.AppExtension item)
        {
            Id = item.Id;
            Name = item.Name;
            LastFileUpdatedDate = item.LastFileUpdatedDate;
            PublisherOrganization = item.PublisherOrganization;
            PublisherWebsite = item.PublisherWebsite;
            LinksPackageHref = item.LinksPackageHref;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public string LastFileUpdatedDate { get; private set; }
        public string PublisherOrganization { get; private set; }
        public string PublisherWebsite { get; private set; }
        public string LinksPackageHref { get; private set; }
    }
}
