/*
 * Carries two per-version flags together with an expiry time set 60 seconds after construction,
 * and moves them through JSON using the nested Data contract. ToString writes the three values,
 * and FromJson rebuilds an instance only when the stored expiry is still in the future; otherwise
 * it returns null.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;
using System.IO.Pipes;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;

namespace weldaVo.iwObjects
{
    public class WDocumentInteropContext : IWDocumentInteropContext
    {
        private const int CONTEXT_MAX_AGE = 60; // seconds

        public WDocumentInteropContext()
        {
            OpenThisVersion = false;
            PrintedThisVersion = false;
            // The expiry uses local time, and FromJson compares it against DateTime.Now.
            ContextExpiry = DateTime.Now.AddSeconds(CONTEXT_MAX_AGE);
        }

        public bool OpenThisVersion { get; set; }
        public bool PrintedThisVersion { get; set; }
        public DateTime ContextExpiry { get; set; }

        public override string ToString()
        {
            // The values are copied into Data so that the JSON uses the camel-case member names
            // from the DataMember attributes.
            return WJsonConvert.ToJsonString(new WDocumentInteropContext.Data() 
                { 
                    OpenThisVersion = OpenThisVersion, 
                    PrintedThisVersion = PrintedThisVersion, 
                    ContextExpiry = ContextExpiry 
                });
        }

        public static IWDocumentInteropContext FromJson(string jsonInput)
        {
            WDocumentInteropContext result = null;

            WDocumentInteropContext.Data data = WJsonConvert.FromJsonString<WDocumentInteropContext.Data>(jsonInput);

            // only return the context if it hasn't expired
            if (data != null && DateTime.Now < data.ContextExpiry)
            {
                // The object initializer runs after the constructor, so the stored expiry replaces
                // the fresh 60-second one; reading a context back does not extend its life.
                result = new WDocumentInteropContext()
                {
                    OpenThisVersion = data.OpenThisVersion,
                    PrintedThisVersion = data.PrintedThisVersion,
                    ContextExpiry = data.ContextExpiry
                };
            }

            return result;
        }

        /// <summary>
        /// Serialization shape only: openThisVersion, printedThisVersion and contextExpiry.
        /// </summary>
        [DataContract]
        public class Data
        {
            [DataMember(Name = "openThisVersion")]
            public bool OpenThisVersion { get; set; }

            [DataMember(Name = "printedThisVersion")]
            public bool PrintedThisVersion { get; set; }

            [DataMember(Name = "contextExpiry")]
            public DateTime ContextExpiry { get; set; }
        }
    }
}
