// The constructor and clean-up of MarkedFolders: a marked folder is an Outlook folder
// linked to a DMS folder (a folder mapping); new items in it raise a dirty-filing request for the mapping.
using Com.Jaldenex.WorkSite.weldaVo;
using Microsoft.Office.Interop.Outlook;

namespace weldaVo.Worksite.Common.EmailAssist
{
    internal partial class MarkedFolders
    {
        internal MarkedFolders(MAPIFolder outlookFolder, IEMFolderMapping folderMap, Connect connect)
        {
            _outlookFolder = outlookFolder;
            _FolderMap = folderMap;
            _connect = connect;
            _name = outlookFolder.Name;
            _entryID = outlookFolder.EntryID;
            nID = ProfileFields();
            _items = outlookFolder.Items;
            _items.ItemAdd += new ItemsEvents_ItemAddEventHandler(_items_ItemAdd);
        }

        /// <summary>Stops watching the folder.</summary>
        internal void CleanUp()
        {
            if (_items != null)
            {
                _items.ItemAdd -= new ItemsEvents_ItemAddEventHandler(_items_ItemAdd);
                _items = null;
            }
            _outlookFolder = null;
            _FolderMap = null;
            _connect = null;
        }

        /// <summary>
        /// The profile fields a mapping's profile carries onto its filing requests, with the kind of value each holds.
        /// Entry 0 is not copied (LoadFolderMapProfile starts at 1).
        /// </summary>
        private static XItem[] ProfileFields()
        {
            System.Collections.Generic.List<XItem> items = new System.Collections.Generic.List<XItem>();
            items.Add(Item(0, imProfileAttributeID.imProfileDescription, CtrlType.nrtText));
            items.Add(Item(DlgResources.IDDESCRIPT_CAPTION, imProfileAttributeID.imProfileDescription, CtrlType.nrtText));
            items.Add(Item(DlgResources.IDAUTHOR_CAPTION, imProfileAttributeID.imProfileAuthor, CtrlType.nrtText));
            items.Add(Item(DlgResources.IDOPERATOR_CAPTION, imProfileAttributeID.imProfileOperator, CtrlType.nrtText));
            items.Add(Item(DlgResources.IDCLASS_CAPTION, imProfileAttributeID.imProfileClass, CtrlType.nrtText));
            for (int i = 1; i <= 30; i++)
            {
                // custom 1-16 and 29-30 hold text, 17-20 numbers, 21-24 dates, 25-28 yes/no
                CtrlType kind = (i >= 17 && i <= 20) ? CtrlType.nrtLong
                    : (i >= 21 && i <= 24) ? CtrlType.nrtDate
                    : (i >= 25 && i <= 28) ? CtrlType.nrtBool
                    : CtrlType.nrtText;
                imProfileAttributeID attr = (imProfileAttributeID)((int)imProfileAttributeID.imProfileCustom1 + i - 1);
                items.Add(Item(DlgResources.ID_CUS1CAP + i - 1, attr, kind));
            }
            return items.ToArray();
        }

        private static XItem Item(long ctrlID, imProfileAttributeID attrID, CtrlType kind)
        {
            XItem item = new XItem();
            item.ctrlID = ctrlID;
            item.attrID = attrID;
            item.ctrlType = kind;
            item.enableFlag = true;
            return item;
        }
    }
}
