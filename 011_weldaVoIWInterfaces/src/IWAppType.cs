using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Document type record; App_Extension is the key used by IWAppTypes lookups.
    /// </summary>
    [GuidAttribute("CDC14BE9-F1B1-4703-8759-2AF6C620B7DF"), ComVisible(true)]
    public interface IWAppType
    {
        /// <summary>
        /// Application extension list database.
        /// </summary>
        string App_Extension { get; set; }

        /// <summary>
        /// Auto detect flag.
        /// </summary>
        bool Auto_Detect { get; set; }

        /// <summary>
        /// Database name.
        /// </summary>
        string Database { get; set; }
        string Description { get; set; }
        /// <summary>
        /// DMS extension, as distinct from App_Extension.
        /// </summary>
        string DMS_Extension { get; set; }
        /// <summary>
        /// Flags for HIPAA handling and for whether the type is indexable.
        /// </summary>
        bool Hipaa { get; set; }
        string ID { get; set; }
        bool Indexable { get; set; }

    }
}
