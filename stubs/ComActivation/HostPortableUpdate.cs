// Stand-in for the DMS desktop client's portable-copy updater (iManExt.PortableUpdateClass), created with `new` of the
// [ComImport] class declared in part 016: it makes the local (portable) copy of a DMS document with its profile.
using System;
using System.IO;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.WorkSite.weldaVo;

namespace ComActivation
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class PortableUpdateStandIn : IPortableUpdate, PortableUpdate
    {
        /// <summary>
        /// The local copy of pDoc at its checkout path (else the client's portable path): the folder, the profile beside it,
        /// and the file itself when none is there (the stored content, else an empty file). The echo tables are not kept.
        /// </summary>
        public void CreateLocalDocument(NRTDocument pDoc, bool bEcho)
        {
            var document = (IManDocument)pDoc;
            string path = string.IsNullOrEmpty(document.CheckoutPath) ? OpenCmdStandIn.PortablePath(document) : document.CheckoutPath;
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            OpenCmdStandIn.SaveProfile(document, path, bEcho);
            if (File.Exists(path))
                return;
            try
            {
                document.GetCopy(path, imGetCopyOptions.imNativeFormat);
            }
            catch (FileNotFoundException)
            {
                File.WriteAllBytes(path, new byte[0]);
            }
        }

        /// <summary>Checks pDoc out into the user's echo folder (&lt;EchoDir&gt;/&lt;database&gt;/&lt;user&gt;/&lt;number&gt;_&lt;version&gt;.&lt;ext&gt;).</summary>
        public void MoveToEcho(NRTDocument doc)
        {
            var document = (IManDocument)doc;
            string path = OpenCmdStandIn.PortablePath(document, new PortableDirStandIn().EchoDir);
            ((DocumentImpl)document).CheckOut(path, default(imCheckOutOptions), DateTime.MaxValue, null);
        }

        public void WriteCaptions(INRTDatabase db)
        {
            throw new NotImplementedException("PortableUpdate.WriteCaptions is not used by the project.");
        }

        public void WriteForms(INRTDatabase db)
        {
            throw new NotImplementedException("PortableUpdate.WriteForms is not used by the project.");
        }

        public NRTDocument GetDocumentFromPath(string docPath)
        {
            throw new NotImplementedException("PortableUpdate.GetDocumentFromPath is not used by the project.");
        }

        public bool AreDocumentsCheckedout(INRTDatabase pDatabase)
        {
            throw new NotImplementedException("PortableUpdate.AreDocumentsCheckedout is not used by the project.");
        }

        public void UpdateDocumentProfile(NRTDocument pDoc, bool bEcho)
        {
            throw new NotImplementedException("PortableUpdate.UpdateDocumentProfile is not used by the project.");
        }

        public object GetDocAttributeFromPath(string docPath, AttributeID attrID, out bool docExists)
        {
            throw new NotImplementedException("PortableUpdate.GetDocAttributeFromPath is not used by the project.");
        }
    }
}
