using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// JSON conversion of the data contracts ([DataContract]/[DataMember]) the REST service sends and
  /// receives. Dictionaries are plain JSON objects; members a contract does not declare are kept in
  /// its ExtensionData. Dates travel as ISO 8601 UTC strings.
  /// </summary>
  public static class WRestJsonConvert
  {
    /// <summary>
    /// Date format on the wire, e.g. 2017-04-10T17:19:04Z.
    /// </summary>
    private const string DATE_FORMAT = "yyyy-MM-ddTHH:mm:ssZ";

    private static DataContractJsonSerializer CreateSerializer(Type t)
    {
      return new DataContractJsonSerializer(t, new DataContractJsonSerializerSettings
      {
        UseSimpleDictionaryFormat = true
      });
    }

    /// <summary>
    /// Serializes a data contract to a JSON string.
    /// </summary>
    public static string ToJsonString<T>(T obj)
    {
      using (MemoryStream ms = new MemoryStream())
      {
        CreateSerializer(typeof(T)).WriteObject(ms, obj);
        return Encoding.UTF8.GetString(ms.ToArray());
      }
    }

    /// <summary>
    /// Reads a data contract from a JSON string; an empty string gives default(T).
    /// </summary>
    public static T FromJsonString<T>(string json)
    {
      if (string.IsNullOrEmpty(json))
      {
        return default(T);
      }

      using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
      {
        return (T)CreateSerializer(typeof(T)).ReadObject(ms);
      }
    }

    /// <summary>
    /// Wire form of a date (UTC); null for null.
    /// </summary>
    public static string SerializeDateTime(DateTime? dt)
    {
      if (!dt.HasValue)
      {
        return null;
      }
      return dt.Value.ToUniversalTime().ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Date from its wire form (as UTC); DateTime.MinValue for an empty or unreadable value.
    /// </summary>
    public static DateTime DeserializeDateTime(string s)
    {
      DateTime dt;
      if (!string.IsNullOrEmpty(s) &&
        DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dt))
      {
        return dt;
      }
      return DateTime.MinValue;
    }
  }
}
