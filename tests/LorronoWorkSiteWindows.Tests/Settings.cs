using Com.Jaldenex.WorkSite.weldaVo;

namespace LorronoWorkSiteWindows.Tests
{
    /// <summary>Column settings files as the options read them.</summary>
    internal static class Settings
    {
        public static string Property(imProfileAttributeID id, int width = 100, bool sorted = false, bool ascending = true)
        {
            return string.Format("<property attributeid=\"{0}\" width=\"{1}\" Sort=\"{2}\" Sorted=\"{3}\" />",
                (int)id, width, ascending ? 1 : 0, sorted ? 1 : 0);
        }

        public static string Columns(string selected, string available)
        {
            return "<Columns><Selected>" + selected + "</Selected><Available>" + available + "</Available></Columns>";
        }

        public static string GroupBy(string document)
        {
            return "<Columns><Document>" + document + "</Document></Columns>";
        }
    }
}
