using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;

namespace weldaVo.Work.SPM
{
    /// <summary>
    /// Result JSON from the dialog, mapped onto these fields by property name.
    /// </summary>
    public class OutputParameters
    {
        public String action = string.Empty;
        public String selected { get; set; } = string.Empty; // Selected groups and users.
        public String filename { get; set; } = string.Empty; // Name of the object
        public String filter { get; set; } = string.Empty;
        public String loc { get; set; } = string.Empty; // Parent where the object will be saved.
        public String message { get; set; } = string.Empty; // Any messages to be displayed to the user.
        public String default_security { get; set; } = string.Empty; // What is the default security to be applied for the object that will be created?
        public bool inherit { get; set; } = true; // Should the security be inherited for the object being created.
        public JObject output_data { get; set; }
        public JObject security { get; set; }
        private string _outputParams { get; set; } = string.Empty;
        public String selected_objects { get; set; } = string.Empty;
        public String profile { get; set; } = string.Empty;
        public String location_object { get; set; } = string.Empty;

        internal Trustees NewUserTrustees = new Trustees();
        internal Trustees NewGroupTrustees = new Trustees();
        /// <summary>
        /// PopulateObject throws on malformed JSON, and the constructor does not catch it.
        /// </summary>
        public OutputParameters(string jsonData)
        {      
            NativeMethods.OutputDebugString("jsonData:" + jsonData);

            // This is the fall back to ensure that we have a handle to the data that the user wants to return.
            Newtonsoft.Json.JsonConvert.PopulateObject(jsonData, this);
            NativeMethods.OutputDebugString("object populated");
            // Keeps the raw JSON so callers can read fields this class does not map.
            _outputParams = jsonData;
            // Trustee lists stay empty, not null, when the security block or its entries are
            // missing.
            if(security != null && security.HasValues)
            {
                JToken defaultSecurity = null;
                if(security.TryGetValue(Constants.DefaultSecurityParam, out defaultSecurity))
                {
                    // Read only when present, so default_security keeps any value PopulateObject
                    // gave it when the key is absent.
                    default_security = Convert.ToString(security[Constants.DefaultSecurityParam]);
                }
                string userTrusteess = getAttributeAsString(security, "user_trustees");
                if(!string.IsNullOrEmpty(userTrusteess))
                {
                    NewUserTrustees = Trustees.Parse(userTrusteess);
                }

                string groupTrustees = getAttributeAsString(security, "group_trustees");
                if (!string.IsNullOrEmpty(groupTrustees))
                {
                    NewGroupTrustees = Trustees.Parse(groupTrustees);
                }
            }
        }

        /// <summary>
        /// Returns an empty string for a null object, a missing attribute, or a conversion error;
        /// errors go only to debug output.
        /// </summary>
        string getAttributeAsString(JObject obj, string attributeName)
        {
            string value = string.Empty;
            if (obj != null)
            {
                try
                {
                    Object o = obj.Value<object>(attributeName);
                    if (o != null)
                        value = o.ToString();
                }
                catch(Exception ex)
                {
                    NativeMethods.OutputDebugString("OutputParameters.getAttributeAsString: " + ex);
                }
            }
            return value;
        }
        public String outputParams
        {
            get{
                return _outputParams;
            }
        }
    }

}
