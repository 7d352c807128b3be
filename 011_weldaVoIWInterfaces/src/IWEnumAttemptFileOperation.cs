using System.Collections;
using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// This enum would enable us to support user events on individual attempts for different operations
    /// on the file.
    /// How to add new operations:
    /// 1. Make sure the specific operation is not already implemented but available on a different overload. In that case, the user can use that attempt.
    /// 2. Review the overrides where there is a relevant Attempt ID. i.e. If the operation is an attempt to open a file, review IWUtility.FileOpenType2AttemptId() and add there.
    /// 3. Provide the ScenarioID mappings in WETaldeTix.dll\EventScenarios.xml
    /// 4. Review Document.ToString and WurlList.ToString() and update the attempt id to string method there.
    /// 5. Add the string representation of the new operation in the below mentioned ArrayList (in IWUtility class) strIWEnumAttemptFileOperation object at the index of the attempt id.
    /// </summary>
	[ComVisible(true)]
    public enum IWEnumAttemptFileOperation : int
    {
        /// <summary>
        /// Each value's position is also its index into the string list that the summary describes.
        /// Reordering or inserting breaks that mapping and the scenario mappings, so new operations
        /// go before iwAttemptOpsCanceled, or at the end with the list updated to match.
        /// </summary>
        iwAttemptOpsUnknown = 0,    //::PURPOSE:DO NOT USE, This is for error-checking only.
        /// <summary>
        /// Implicitly 1. The scenario numbers are start/end pairs, which are usually the same
        /// number.
        /// </summary>
        iwAttemptSaveAsAutoVersion,//::SCENARIO: 2901:start, 2901:end  
        iwAttemptCheckout, //::SCENARIO: 4101:start, 4101:end
        iwAttemptClose,//::SCENARIO: 17901:start, 17901:end
        iwAttemptCompareFile,//::SCENARIO: 9601:start, 9601:end
        /// <summary>
        /// Start and end scenarios differ here, 13701 and 13702.
        /// </summary>
        iwAttemptDownload, //::SCENARIO: 13701:start, 13702:end
        iwAttemptDownloadLatestVersion,//::SCENARIO: 10601:start, 10601:end
        iwAttemptDownloadThisVersion,//::SCENARIO: 10701:start, 10701:end
        iwAttemptEditImportLinks,//::SCENARIO: 12301:start, 12301:end
        /// <summary>
        /// Start and end scenarios differ here, 12101 and 12102.
        /// </summary>
        iwAttemptEditLinks,//::SCENARIO: 12101:start, 12102:end
        iwAttemptEditReplaceLinks,//::SCENARIO: 13101:start, 13101:end
        iwAttemptEditProfile,//::SCENARIO: 12201:start, 12201:end
        iwAttemptFilePrint,//::SCENARIO: 23301:start, 23301:end
        iwAttemptInsertText,//::SCENARIO: 17301:start, 17301:end
        iwAttemptInsertField,//::SCENARIO: 17302:start, 17302:end
        iwAttemptInsertFile,//::SCENARIO: 17303:start, 17303:end
        iwAttemptInsertFooter,//::SCENARIO: 17305:start, 17305:end
        iwAttemptInsertLink,//::SCENARIO: 16702:start, 16702:end
        iwAttemptInsertLink2ThisVersion,//::SCENARIO: 16701:start, 16701:end
        iwAttemptInsertLink2Latest,//::SCENARIO: 16901:start, 16901:end
        iwAttemptInsertLinkAsIcon,//::SCENARIO: 17401:start, 17401:end
        /// <summary>
        /// Scenario numbers in this group have six digits, unlike the five-digit ones around them.
        /// </summary>
        iwAttemptInsertHyperlink,//::SCENARIO: 167001:start, 167001:end
        iwAttemptInsertBoth,//::SCENARIO: 167002:start, 167002:end
        iwAttemptInsertWRLink,//::SCENARIO: 171001:start, 171001:end
        iwAttemptInsertLinkToPicture,//::SCENARIO: 172001:start, 172001:end
        iwAttemptInsertAndLinkToPicture,//::SCENARIO: 172002:start, 172002:end
        iwAttemptInsertPicture,//::SCENARIO: 9801:start, 9801:end
        iwAttemptMergeTargetCurrent,//::SCENARIO: 18801:start, 18801:end
        iwAttemptMergeTargetNew,//::SCENARIO: 18802:start, 18802:end
        iwAttemptMergeTargetSelected,//::SCENARIO: 18803:start, 18803:end
        iwAttemptOpen,//::SCENARIO: 19101:start, 19101:end
        iwAttemptOpenasCopy,//::SCENARIO: 19301:start, 19301:end
        iwAttemptOpenNewVersion,//::SCENARIO: 19501:start, 19501:end
        iwAttemptOpenReadOnly,//::SCENARIO: 19601:start, 19601:end
        iwAttemptOpeninBrowser,//::SCENARIO: 19701:start, 19701:end
        iwAttemptOpenwithTransform,//::SCENARIO: 19801:start, 19801:end
        iwAttemptOpeninProtected,//::SCENARIO: 19901:start, 19901:end
        iwAttemptOpenNRepair, //::SCENARIO: 3401:start, 3401:end
        iwAttemptSave,//::SCENARIO: 26201:start, 26201:end
        iwAttemptSaveAsNewDocument,//::SCENARIO: 26301:start, 26301:end
        iwAttemptSaveAsNewVersion,//::SCENARIO: 26401:start, 26401:end
        iwAttemptSendAsPDF,//::SCENARIO: 27201:start, 27201:end
        iwAttemptSavenSync,//::SCENARIO: 27301:start, 27301:end
        iwAttemptSelectObject,//::SCENARIO: 27501:start, 27501:end
        iwAttemptSendWorkSiteCopy,//::SCENARIO: 27801:start, 27801:end
        iwAttemptSendMail,//::SCENARIO: 27901:start, 27901:end
        iwAttemptSendWorkSiteLink,//::SCENARIO: 28001:start, 28001:end
        iwAttemptShowVersions,//::SCENARIO: 28101:start, 28101:end
        iwAttemptUnlockDocument,//::SCENARIO: 28301:start, 28301:end
        iwAttemptWebDownload, //::SCENARIO: 13901:start, 13901:end
        iwAttemptGetDocInfo, //::SCENARIO: 14301:start, 14301:end
        iwAttemptGetDocLatest, //::SCENARIO: 14401:start, 14401:end 
        /// <summary>
        /// Cancellation records only a start scenario. No end event is expected.
        /// </summary>
        iwAttemptOpsCanceled   //::SCENARIO: 9999:start, 9999:end, This is special case that has the start only
    }
}
