// The rest of Debug: the named levels callers pass to Add (0 is always written).
namespace BulkLoader
{
    public partial class Debug
    {
        public const int TC_LEVEL_0 = 0;

        public static class LevelValues
        {
            public const int ERROR = 0;
            public const int INFORMATION = 4;
        }

        public static class eState
        {
            public const int BAD = 0;
        }
    }
}
