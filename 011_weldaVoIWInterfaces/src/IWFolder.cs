namespace weldaVo.IWInterfaces
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("172AF184-55E1-44B8-8817-C0BF3FDD316D")]
    public interface IWFolder : IWObject
    {
        /// <summary>
        /// Setters change only local state until Update is called.
        /// </summary>
        DateTime ActivityDate { get; set; }

        string DefaultSecurity { get; set; }

        DateTime EditDate { get; set; }

        bool Is_External_as_normal { get; set; }

        string Folder_Type { get; set; }

        bool Has_SubFolders { get; set; }

        bool Has_Documents { get; set; }

        /// <summary>
        /// ID of this folder; Parent_ID links it to the containing folder.
        /// </summary>
        string ID { get; set; }

        bool Is_Container_Saved_Search { get; set; }

        bool Is_Content_Saved_Search { get; set; }

        bool Is_Hidden { get; set; }

        string Owner { get; set; }

        string Owner_Description { get; set; }

        string Parent_ID { get; set; }

        /// <summary>
        /// Get the Parent Folder if it has any
        /// </summary>
        IWFolder Parent { get; }

        string SubType { get; }

        string View_Type { get; }

        /// <summary>
        /// Object type of the folder; shortcuts report their target type separately.
        /// </summary>
        WSTypes WSType { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        // IDL helpstring("The email address for the share folder"),]
        string FullEmail { get; set; }

        /// <summary>
        /// Gets the workspace in which this folder resides
        /// </summary>
        IWWorkspace Workspace { get; }

        /// <summary>
        /// Return the children items ie folders and subfolders
        /// </summary>
        IWObjects SubFolders { get; }

        /// <summary>
        /// Delegate method that returns the Contents Wobjects
        /// </summary>
        IWObjects Contents { get; }

        // IDL helpstring("Refreshes properties of this folder"),]
        void Refresh();

        // IDL helpstring("Update this folder"),]
        void Update();

        // IDL helpstring("Set an enumerated attribute by ID"),]
        void SetAttributeByID(WSProfileAttributeID Attribute, object pVal);

        // IDL helpstring("Get an enumerated attribute by ID"),]
        object GetAttributeValueByID(WSProfileAttributeID Attribute);

        /// <summary>
        /// Extra properties beyond the fixed profile fields.
        /// </summary>
        IWAdditionalProperties AdditionalProperties { get; set; }
    }
}
