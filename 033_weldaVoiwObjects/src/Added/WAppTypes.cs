using System.Collections.Generic;
using Newtonsoft.Json;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// The type mapping list as the server's typeMapping.config holds it: { "data": [ ... ] }.
    /// </summary>
    public class WAppTypes
    {
        public List<WAppType> data { get; set; }
    }

    /// <summary>
    /// One application type of the type mapping list.
    /// </summary>
    public class WAppType : IWAppType
    {
        [JsonProperty("app_extension")]
        public string App_Extension { get; set; }

        [JsonProperty("auto_detect")]
        public bool Auto_Detect { get; set; }

        [JsonProperty("database")]
        public string Database { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("dms_extension")]
        public string DMS_Extension { get; set; }

        [JsonProperty("hipaa")]
        public bool Hipaa { get; set; }

        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("indexable")]
        public bool Indexable { get; set; }
    }
}
