// Called by Execute: the two ends of the link update for the document that is
// opened, closed or saved into a new file while other Word documents are open. The source is the link path the
// other open documents hold now, the target the path they take: on open (or a call with no event) the link copy
// of the document (the path an export as link gives it) is replaced by the file open in Word; on close and on
// save the open file is replaced by the document's link copy again (exported, so that it exists). UpdateLinks
// repoints the links of every other open Word document from source to target and writes their link records
// again (RewriteAllWordOLELinks), keeping the always-latest choice the container held for the link.
using Com.Jaldenex.WorkSite.weldaVo;
using Com.weldaVo.WorkSiteAddinInterfaces;
using Microsoft.Office.Interop.Word;
using System;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public partial class WSUpdateLinks
    {
        private bool GetSourceAndTargetLink(NRTDocument nRTDocument, ref string strSourceLink, ref string strTargetLink)
        {
            IManDocument document = nRTDocument as IManDocument;
            if (document == null)
            {
                return false;
            }
            if (this.m_CalledFrom == EnumUpdateFrom.Close || this.m_CalledFrom == EnumUpdateFrom.Save)
            {
                strSourceLink = this.m_wsFile.FullName;
                strTargetLink = this._miscUtil.ExportLink(document, false, false);
            }
            else
            {
                strSourceLink = new CLinkCollection().PredictLink(document);
                strTargetLink = this.m_wsFile.FullName;
            }
            return !string.IsNullOrEmpty(strSourceLink) && !string.IsNullOrEmpty(strTargetLink)
                && string.Compare(strSourceLink, strTargetLink, true) != 0;
        }

        private void UpdateLinks(string strSourceLink, string strTargetLink)
        {
            Application application = (Application)this.m_applicationObject;
            bool bIsNRTDoc = false;
            IManDocument targetDocument = MiscUtil.GetPrintingDocumentFromFilename(strTargetLink, ref bIsNRTDoc, false) as IManDocument;
            string strDocId = (targetDocument != null) ? targetDocument.ObjectID : string.Empty;

            foreach (Document objContainerDocument in application.Documents)
            {
                if (string.Compare(objContainerDocument.FullName, this.m_wsFile.FullName, true) == 0)
                {
                    continue;
                }
                bool bLinked = false;
                foreach (InlineShape shape in objContainerDocument.InlineShapes)
                {
                    if (shape.Type == WdInlineShapeType.wdInlineShapeLinkedOLEObject && shape.LinkFormat.SourceFullName.Equals(strSourceLink, StringComparison.OrdinalIgnoreCase))
                    {
                        bLinked = true;
                    }
                }
                foreach (Field field in objContainerDocument.Fields)
                {
                    if ((field.Type == WdFieldType.wdFieldLink || field.Type == WdFieldType.wdFieldIncludeText || field.Type == WdFieldType.wdFieldIncludePicture) && field.LinkFormat.SourceFullName.Equals(strSourceLink, StringComparison.OrdinalIgnoreCase))
                    {
                        bLinked = true;
                    }
                }
                foreach (Shape shape in objContainerDocument.Shapes)
                {
                    if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoLinkedOLEObject && shape.LinkFormat.SourceFullName.Equals(strSourceLink, StringComparison.OrdinalIgnoreCase))
                    {
                        bLinked = true;
                    }
                }
                if (!bLinked)
                {
                    continue;
                }

                // The container's record of the old link tells whether it follows the latest version.
                CLinkCollection linkCollection = new CLinkCollection();
                string strLinkDocId;
                bool bAlwaysLatest = false;
                if (linkCollection.InitializeCollection(objContainerDocument.FullName, string.Empty))
                {
                    linkCollection.GetLinkInfo(strSourceLink, out strLinkDocId, out bAlwaysLatest);
                }
                if (this._miscUtil.ChangeWordLinkSource(strSourceLink, strTargetLink, objContainerDocument))
                {
                    this.RewriteAllWordOLELinks(objContainerDocument, string.Empty, strDocId, bAlwaysLatest);
                }
            }
        }
    }
}
