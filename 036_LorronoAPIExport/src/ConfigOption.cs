// Own type of Lorrono.API.Export, written from its callers (Export.SetConfigOption, ApplyConfigOptions).
namespace Lorrono.API.Export
{
    /// <summary>
    /// One configuration option: a KVCFG_* type, an on/off value (0 or 1; the PDF logical order and
    /// opacity options carry their number here) and, for string and array options, a payload.
    /// </summary>
    public class ConfigOption
    {
        private int m_type;
        private int m_value;
        private object m_data;

        public ConfigOption(int type, int value)
            : this(type, value, null)
        {
        }

        public ConfigOption(int type, int value, object data)
        {
            m_type = type;
            m_value = value;
            m_data = data;
        }

        public int ConfigOptionType
        {
            get { return m_type; }
        }

        public int ConfigOptionValue
        {
            get { return m_value; }
        }

        /// <summary>String (temp directory, password, toggle) or XMLConfigSet[] payload.</summary>
        public object ConfigOptionData
        {
            get { return m_data; }
        }
    }
}
