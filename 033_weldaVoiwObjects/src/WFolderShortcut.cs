/*
 * Represents a folder shortcut: the WFolder base parses the shortcut's own fields, and the fields
 * of the folder it points to are read from the JSON "target" object into the Target* properties.
 * Resolve then builds a WFolder from those properties on its first successful call and caches it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace weldaVo.iwObjects
{
    #region ClassWFolderShortcut

    [Serializable]
    [ExcludeFromCodeCoverage]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("78A48EF7-EBAD-4D88-9B15-3B3B2B747527")]
    [ProgId("weldaVo.iwObjects.WFolderShortcut")]
    public class WFolderShortcut : WFolder, IWFolderShortcut
    {
        #region Private fields

        private WFolder _targetFolder;
        #endregion

        #region Constructors

        /// <summary>
        ///  Default Constructor
        /// </summary>
        public WFolderShortcut()
        {
            // Runs after the base WFolder() constructor has set up the shared fields, so the type
            // set here replaces the base default of wstypeFolder.
            InitializeMembers();
        }

        /// <summary>
        /// Constructor create WFolderShortcut object from Json string
        /// </summary>
        /// <param name="json"></param>
        public WFolderShortcut(string json, string url = null)
        {
            // Initialize WFolderShortcut members
            InitializeMembers();

            // Create WFolderShortcut object using json string
            CreateFolderShortcutObjectFromJToken(json, url);
        }
        #endregion

        #region private methods

        private void InitializeMembers()
        {
            WSType = WSTypes.wstypeFolderShortcut;
            _targetFolder = null;
            // Base parsing reads _util to compute InternalID from the id, so it must be set before
            // the JSON is parsed.
            _util = new InternalUtil();
        }

        #endregion

        #region IWFolderShortcut Interface Implmentation 

        public IWFolder Resolve()
        {
            // Return Parent shortcut else resolve and return the folder
            if (_targetFolder != null)
                return (_targetFolder);

            // With no target ID nothing is cached and null is returned, so a later call after
            // TargetID is set can still resolve. Once a folder is cached, later changes to the
            // Target* properties are not seen.
            if (!string.IsNullOrEmpty(TargetID))
            {

                _targetFolder = new WFolder();
                _targetFolder.ID = TargetID;
                // Setting Database on WFolder also creates its parent WWorkspace and copies the
                // database into it.
                _targetFolder.Database = TargetDatabase;
                _targetFolder.WSType = TargetWStype;
                _targetFolder.Folder_Type = TargetFolder_Type;
                _targetFolder.SubType = TargetSubType;
                return (_targetFolder);
            }

            return (null);
        }

        #endregion

        #region IWFolderShortcut Properties
        /// <summary>
        /// Database of target folder.
        /// </summary>
        public String TargetDatabase { get; set; }

        /// <summary>
        /// Target folder type.
        /// </summary>
        public String TargetFolder_Type { get; set; }

        /// <summary>
        /// Target object ID.
        /// </summary>
        public String TargetID { get; set; }

        /// <summary>
        /// Target subtype.
        /// </summary>
        public String TargetSubType { get; set; }

        /// <summary>
        /// Document, folder or workspace.
        /// </summary>
        public WSTypes TargetWStype { get; set; }

        #endregion

        internal void CreateFolderShortcutObjectFromJToken(String json, string url = null)
        {
          // Returns the parsed token, or null only when parsing fails. The base fills WSType from
          // "wstype", so a value other than folder_shortcut replaces the type set in
          // InitializeMembers. A missing "wstype" leaves all base fields unset, but the target is
          // still read.
          JToken jToken =  CreateFolderObjectFromJToken(json, url); 

            if (jToken == null)
                return;


            // Folder Shortcut Target
            JToken jsTarget = jToken["target"];
            if (jsTarget != null)
            {
                // Target Database
                TargetDatabase = jsTarget.SelectToken("database")?.ToString();

                // Target Folder Type
                TargetFolder_Type = jsTarget.SelectToken("folder_type")?.ToString() ;

                // Target ID
                if (jsTarget.SelectToken("id") != null)
                    TargetID = jsTarget.SelectToken("id").ToString();

                // Target Subtype
                TargetSubType = jsTarget.SelectToken("subtype")?.ToString() ;
                // Only folder, workspace, tab and documentSearchFolder are mapped; any other or
                // missing wstype leaves TargetWStype unchanged, so "folder_shortcut" keeps its
                // earlier value.
                string wsTarget = jsTarget.SelectToken("wstype")?.ToString();

                // Target Ws Type
                if (wsTarget == TYPE_FOLDER)
                    TargetWStype = WSTypes.wstypeFolder;
                else if (wsTarget == TYPE_WORKSPACE)
                    TargetWStype = WSTypes.wstypeWorkspace;
                else if (wsTarget == TYPE_TAB)
                    TargetWStype = WSTypes.wstypeTab;
                else if (wsTarget == TYPE_DOCUMENT_SEARCH_FOLDER)
                    TargetWStype = WSTypes.wstypeDocSearchFolder;
            }

        }
    }
    #endregion
}
