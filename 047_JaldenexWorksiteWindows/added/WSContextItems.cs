// WSMinerForm names the host-context wrapper in its own namespace (Jaldenex.Worksite.Windows.WSContextItems);
// the class is 019's Jaldenex.Worksite.Common.WSContextItems, joined here under that name.
using Com.Jaldenex.Worksite.iManExt;

namespace Jaldenex.Worksite.Windows
{
    public class WSContextItems : Jaldenex.Worksite.Common.WSContextItems
    {
        public const string g_bstrSearchTerms = "SearchTerms";
        public const string g_bstrRemovedIManObjectIDs = "IManExt.RemovedIManObjectIDs";

        public WSContextItems(ContextItems contexts) : base(contexts)
        {
        }
    }
}
