/*
 * Gives integer codes to the document attributes a selection can use, with int as the base type so
 * each member converts to and from a plain number through a cast. Codes 0 through 54 run with no
 * gaps, 55 to 59 are unused, and 60 through 90 run with no gaps again. Casting any int yields a
 * SelectAttribID even when no member has that value, so numbers read from outside should be
 * checked with Enum.IsDefined before they are trusted to name a member.
 */
namespace Com.Jaldenex.Worksite.iManExt {
    
    
    public enum SelectAttribID : int {
        
        /// <summary>
        /// Zero is the default value of every unset SelectAttribID field or array slot, so a
        /// variable that was never assigned reads as nrSelAttrDatabase.
        /// </summary>
        nrSelAttrDatabase = 0,
        
        nrSelAttrDocNum = 1,
        
        nrSelAttrVersion = 2,
        
        nrSelAttrDescription = 3,
        
        nrSelAttrName = 4,
        
        nrSelAttrAuthor = 5,
        
        nrSelAttrOperator = 6,
        
        nrSelAttrType = 7,
        
        nrSelAttrClass = 8,
        
        nrSelAttrSubClass = 9,
        
        nrSelAttrEditDate = 10,
        
        nrSelAttrCreateDate = 11,
        
        nrSelAttrRetainDays = 12,
        
        nrSelAttrSize = 13,
        
        nrSelAttrIndexable = 14,
        
        nrSelAttrIsRelated = 15,
        
        nrSelAttrLocation = 16,
        
        nrSelAttrDefaultSecurity = 17,
        
        nrSelAttrLastUser = 18,
        
        nrSelAttrInUseBy = 19,
        
        nrSelAttrNetNode = 20,
        
        nrSelAttrInUse = 21,
        
        nrSelAttrCheckedOut = 22,
        
        nrSelAttrArchived = 23,
        
        nrSelAttrComments = 24,
        
        /// <summary>
        /// The thirty custom codes follow value = 24 + n: nrSelAttrCustom5 is 24 + 5 = 29, and
        /// nrSelAttrCustom30 is 24 + 30 = 54.
        /// </summary>
        nrSelAttrCustom1 = 25,
        
        nrSelAttrCustom2 = 26,
        
        nrSelAttrCustom3 = 27,
        
        nrSelAttrCustom4 = 28,
        
        nrSelAttrCustom5 = 29,
        
        nrSelAttrCustom6 = 30,
        
        nrSelAttrCustom7 = 31,
        
        nrSelAttrCustom8 = 32,
        
        nrSelAttrCustom9 = 33,
        
        nrSelAttrCustom10 = 34,
        
        nrSelAttrCustom11 = 35,
        
        nrSelAttrCustom12 = 36,
        
        nrSelAttrCustom13 = 37,
        
        nrSelAttrCustom14 = 38,
        
        nrSelAttrCustom15 = 39,
        
        nrSelAttrCustom16 = 40,
        
        nrSelAttrCustom17 = 41,
        
        nrSelAttrCustom18 = 42,
        
        nrSelAttrCustom19 = 43,
        
        nrSelAttrCustom20 = 44,
        
        nrSelAttrCustom21 = 45,
        
        nrSelAttrCustom22 = 46,
        
        nrSelAttrCustom23 = 47,
        
        nrSelAttrCustom24 = 48,
        
        nrSelAttrCustom25 = 49,
        
        nrSelAttrCustom26 = 50,
        
        nrSelAttrCustom27 = 51,
        
        nrSelAttrCustom28 = 52,
        
        nrSelAttrCustom29 = 53,
        
        nrSelAttrCustom30 = 54,
        
        /// <summary>
        /// Description codes for Custom1 to Custom12 follow value = 59 + n, so
        /// nrSelAttrCustom12Description is 59 + 12 = 71; no member exists for Custom13Description
        /// through Custom28Description.
        /// </summary>
        nrSelAttrCustom1Description = 60,
        
        nrSelAttrCustom2Description = 61,
        
        nrSelAttrCustom3Description = 62,
        
        nrSelAttrCustom4Description = 63,
        
        nrSelAttrCustom5Description = 64,
        
        nrSelAttrCustom6Description = 65,
        
        nrSelAttrCustom7Description = 66,
        
        nrSelAttrCustom8Description = 67,
        
        nrSelAttrCustom9Description = 68,
        
        nrSelAttrCustom10Description = 69,
        
        nrSelAttrCustom11Description = 70,
        
        nrSelAttrCustom12Description = 71,
        
        /// <summary>
        /// The rule stops here: Custom29Description takes 72, right after Custom12Description, so
        /// the custom number of a description code cannot be found by subtracting 59.
        /// </summary>
        nrSelAttrCustom29Description = 72,
        
        nrSelAttrCustom30Description = 73,
        
        /// <summary>
        /// Codes 74 to 80 give descriptions of fields that are not custom, Author through InUseBy,
        /// in the same order those fields appear among codes 5 to 19.
        /// </summary>
        nrSelAttrAuthorDescription = 74,
        
        nrSelAttrOperatorDescription = 75,
        
        nrSelAttrTypeDescription = 76,
        
        nrSelAttrClassDescription = 77,
        
        nrSelAttrSubClassDescription = 78,
        
        nrSelAttrLastUserDescription = 79,
        
        nrSelAttrInUseByDescription = 80,

        /// <summary>
        /// Codes 81 to 90 continue with no gap after the description block.
        /// </summary>
        nrSelAttrEditTime = 81,

        nrSelAttrAppExtension = 82,

        nrSelAttrFullText = 83,
        
        nrSelAttrImportApp = 84,
        
        nrSelAttrGroup = 85,
        
        nrSelAttrExternalUser = 86,
        
        nrSelAttrLocalUser = 87,
        
        nrSelAttrAllUser = 88,
        
        nrSelAttrExternalGroup = 89,
        
        nrSelAttrLocalGroup = 90,
    }
}
