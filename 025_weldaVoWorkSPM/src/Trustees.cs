using System.Collections.Generic;
using Newtonsoft.Json;

namespace weldaVo.Work.SPM
{
    /// <summary>
    /// The trustees the editor page returned for one list (users or groups).
    /// </summary>
    public class Trustees : List<Trustee>
    {
        /// <summary>
        /// Reads a JSON array of trustees; malformed JSON throws.
        /// </summary>
        public static Trustees Parse(string json)
        {
            return JsonConvert.DeserializeObject<Trustees>(json) ?? new Trustees();
        }
    }
}
