using System;
using System.Collections.Generic;

using weldaVo.IWInterfaces;
using weldaVo.Utilities;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// WRest API query settings
    /// </summary>
    public class WRestQuery : IWRestQuery, IEnumerable<KeyValuePair<string, string>>
    {
        #region iWRestQuery

        private Dictionary<string, string> QueryBuilder { get; set; }

        /// <summary>
        /// Internal method will add new parameter with new value
        /// </summary>
        /// <param name="name">query name</param>
        /// <param name="value">query value</param>
        /// <returns>query data</returns>
        public IWRestQuery Add(string name, string value)
        {
            // Null or empty names and values are rejected, so no parameter without a value is ever
            // added.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }

            if (QueryBuilder == null)
            {
                // Created lazily on the first Add. Enumerating before any Add yields an empty
                // sequence.
                QueryBuilder = new Dictionary<string, string>();
            }
            // Dictionary.Add throws ArgumentException on a duplicate name, so each parameter can
            // be added only once.
            QueryBuilder.Add(name, value);
            return this;
        }

        /// <summary> 
        /// Internal method will add new parameter with new value 
        /// </summary> 
        /// <param name="name">query name</param> 
        /// <param name="value">query value</param> 
        /// <returns>query data</returns> 
        public IWRestQuery Add(string name, bool value)
        {
            // Bools are sent as lowercase "true" or "false", not as bool.ToString() which gives
            // "True" or "False".
            return this.Add(name, value ? "true" : "false");
        }

        /// <summary>
        /// Internal method will add new parameter with new value
        /// </summary>
        /// <param name="name">query name</param>
        /// <param name="value">query value</param>
        /// <returns>query data</returns>
        public IWRestQuery Add(string name, int value)
        {
            // Uses the current culture's formatting.
            return this.Add(name, value.ToString());
        }        

        /// <summary>
        /// Return enumerator for all query object.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return (QueryBuilder ?? new Dictionary<string, string>()).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (QueryBuilder ?? new Dictionary<string, string>()).GetEnumerator();
        }
        #endregion
    }
}
