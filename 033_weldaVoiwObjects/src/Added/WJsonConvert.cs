using weldaVo.Work.RestServices;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// JSON text of the objects of this part, written and read as the REST contracts are.
    /// </summary>
    public static class WJsonConvert
    {
        public static string ToJsonString<T>(T obj)
        {
            return WRestJsonConvert.ToJsonString(obj);
        }

        public static T FromJsonString<T>(string json)
        {
            return WRestJsonConvert.FromJsonString<T>(json);
        }
    }
}
