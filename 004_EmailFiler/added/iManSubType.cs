// Destination sub-type values. Destination.DestinationSubType holds the
// imObjectType that GetDestinationSubType found; a folder shortcut is the one BatchManager resolves again.
using Com.Jaldenex.WorkSite.weldaVo;

namespace EmailFiler
{
    internal static class iManSubType
    {
        public const int imSubTypeShortcut = (int)imObjectType.imTypeFolderShortcut;
    }
}
