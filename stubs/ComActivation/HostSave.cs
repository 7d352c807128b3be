// Stand-ins for the DMS desktop client's "save as new document" command (iManExt2 IManFileSaveCmd) and its
// "new version" command (iManExt NewVersionCmd), created with `new` of the [ComImport] classes of part 016. What
// the user picks in their dialogs comes from host settings; the documents are the DMS stand-in's (stubs/weldaVo).
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.iManExt;
using Com.Jaldenex.Worksite.iManExt2;
using Com.Jaldenex.WorkSite.weldaVo;

namespace ComActivation
{
    /// <summary>
    /// IManFileSaveCmd: the "save as new document" dialog. The user saves into the folder whose id is the host
    /// setting FileSaveDlg.Folder, else into the preferred database of a logged-in session of NRTDMS, or cancels
    /// with FileSaveDlg.Cancel=true (nothing is reported). The new document, not stored yet, is a virtual document
    /// (its number reserved, filed in the folder at check-in) when IManExt.NoZeroByteCreation is set, else a new
    /// document of the database stored at once as an empty file and checked out to the user at the portable path; it
    /// gets the profile of IManExt.Import.OriginalDocument, else the description IManExt.Import.DocDescription, and the
    /// type picked (IManExt2.FileSaveCmd.ApplicationTypesArray), else IManExt.Import.DocType. Reports ImportedDocument, the file type
    /// picked (IManExt.SaveAsOptionCmd.SaveAsTypesIndex as given and SaveAsTypesString, its entry of
    /// SaveAsTypesArray), IManExt2.DocOpenLocation (the folder's ObjectID, else the database's) and IManExt.Refresh.
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class FileSaveCmdStandIn : CommandStandIn, IManFileSaveCmd
    {
        public FileSaveCmdStandIn() : base("IManExt2.IManFileSaveCmd")
        {
        }

        public override void Execute()
        {
            object description = ContextValues.Get(Context, "IManExt.Import.DocDescription");
            if (bool.Parse(HostSettings.Get("FileSaveDlg.Cancel") ?? "false"))
            {
                HostSettings.Output.WriteLine("FileSaveCmd [" + description + "] -> Cancel");
                return;
            }
            IManSession session = HostChoice.Session(new object[0], ContextValues.Get(Context, "NRTDMS"));
            IManFolder folder = HostChoice.Folder(session, "FileSaveDlg.Folder");
            IManDatabase database = folder != null ? folder.Database : session?.PreferredDatabase;
            if (database == null)
                throw new InvalidOperationException("FileSaveCmd: no folder and no logged-in session to save into.");

            bool noZeroByte = ContextValues.Flag(Context, "IManExt.NoZeroByteCreation");
            IManDocument document = noZeroByte ? (IManDocument)((IManVirtualDocDatabase)database).CreateVirtualDocument() : database.CreateDocument();
            if (folder != null)
                ((IManVirtualDocument)document).TargetFolder = folder;
            IManDocument original = ContextValues.Get(Context, "IManExt.Import.OriginalDocument") as IManDocument;
            if (original != null)
                ImportCmdStandIn.CopyProfile(original, document);
            else if (description != null)
                document.SetAttributeByID(imProfileAttributeID.imProfileDescription, description);

            object index = ContextValues.Get(Context, "IManExt.SaveAsOptionCmd.SaveAsTypesIndex");
            string[] types = ContextValues.List(Context, "IManExt.SaveAsOptionCmd.SaveAsTypesArray").Select(t => t.ToString()).ToArray();
            int picked = index != null ? Convert.ToInt32(index) : 0;
            // The DMS type of the save-as type picked, else the caller's document type.
            string[] applicationTypes = ContextValues.List(Context, "IManExt2.FileSaveCmd.ApplicationTypesArray").Select(t => t?.ToString()).ToArray();
            object type = picked < applicationTypes.Length && !string.IsNullOrEmpty(applicationTypes[picked])
                ? applicationTypes[picked] : ContextValues.Get(Context, "IManExt.Import.DocType");
            if (type != null)
                document.SetAttributeByID(imProfileAttributeID.imProfileType, type);
            if (!noZeroByte)
                document = StoreEmptyAndCheckOut(document, folder);
            HostSettings.Output.WriteLine("FileSaveCmd [" + (description ?? original?.Description) + "] -> " + (folder != null ? folder.Name : database.Name));
            Context.Add("ImportedDocument", document);
            Context.Add("IManExt.SaveAsOptionCmd.SaveAsTypesIndex", picked);
            Context.Add("IManExt.SaveAsOptionCmd.SaveAsTypesString", picked < types.Length ? types[picked] : "");
            Context.Add("IManExt2.DocOpenLocation", folder != null ? folder.ObjectID : database.ObjectID);
            Context.Add("IManExt.Refresh", true);
        }

        /// <summary>
        /// Without NoZeroByteCreation the client stores the new document at once as an empty file and checks it out to the
        /// user at the portable path (profile beside it), for the caller to fill.
        /// </summary>
        private static IManDocument StoreEmptyAndCheckOut(IManDocument document, IManFolder folder)
        {
            string extension = string.IsNullOrEmpty(document.Extension) ? "tmp" : document.Extension.ToLowerInvariant();
            string empty = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + extension);
            File.WriteAllBytes(empty, new byte[0]);
            IManCheckinResult result = ((DocumentImpl)document).CheckInExToFolderAsNewDocumentWithResults(empty, imCheckinOptions.imCheckinOptionDefault,
                folder, imHistEvent.imHistEvCheckInNew, null, null, null);
            File.Delete(empty);
            IManDocument stored = result.Result;
            if (!result.Succeeded || stored == null)
                throw new InvalidOperationException("FileSaveCmd: the new document was not stored: " + result.ErrorMessage);
            string path = OpenCmdStandIn.PortablePath(stored);
            ((DocumentImpl)stored).CheckOut(path, default(imCheckOutOptions), DateTime.MaxValue, null);
            OpenCmdStandIn.SaveProfile(stored, path);
            return stored;
        }
    }

    /// <summary>
    /// NewVersionCmd: makes a new version of IManExt.NewVersion.Document, or nothing when the user cancels its
    /// dialog (host setting NewVersionDlg.Cancel=true). With IManExt.NoZeroByteCreation the version is virtual (not
    /// stored until checked in); otherwise the document's content is checked in as a new version, which is checked
    /// out to the folder the OpenCmd stand-in uses; it takes the type IManExt.Import.DocType when given. Reports
    /// IManExt.NewVersionCmd.Document, and for a stored version
    /// IManExt.NewVer.FileLocation (its checkout path).
    /// </summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class NewVersionCmdStandIn : OpenCmdStandIn, NewVersionCmd
    {
        public NewVersionCmdStandIn() : base("IManExt.NewVersionCmd")
        {
        }

        public override void Execute()
        {
            IManDocument document = ContextValues.Get(Context, "IManExt.NewVersion.Document") as IManDocument;
            if (document == null)
                throw new InvalidOperationException("NewVersionCmd needs IManExt.NewVersion.Document in its context.");
            if (bool.Parse(HostSettings.Get("NewVersionDlg.Cancel") ?? "false"))
            {
                HostSettings.Output.WriteLine("NewVersionDlg [" + document.Number + "] -> Cancel");
                return;
            }
            if (ContextValues.Flag(Context, "IManExt.NoZeroByteCreation"))
            {
                IManVirtualDocument version = ((IManVirtualDocument)document).CreateNextVirtualVersion();
                HostSettings.Output.WriteLine("NewVersionDlg [" + document.Number + "] -> virtual version");
                Context.Add("IManExt.NewVersionCmd.Document", version);
                return;
            }
            // The version gets the document type the caller hands over, and its file that type's extension (as the
            // database names a new document of the type).
            object type = ContextValues.Get(Context, "IManExt.Import.DocType");
            string extension = document.Extension;
            if (type != null)
            {
                IManDocument typed = document.Database.CreateDocument();
                typed.SetAttributeByID(imProfileAttributeID.imProfileType, type);
                extension = typed.Extension;
            }
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + extension);
            document.GetCopy(copy, imGetCopyOptions.imNativeFormat);
            object errors = null;
            IManDocument stored = document.CheckIn(copy, imCheckinDisposition.imCheckinNewVersion, imCheckinOptions.imCheckinOptionDefault, ref errors);
            File.Delete(copy);
            if (stored == null)
                throw new InvalidOperationException("NewVersionCmd: no new version of " + document.Number + ": " + errors);
            if (type != null)
            {
                stored.SetAttributeByID(imProfileAttributeID.imProfileType, type);
                stored.Update();
            }
            HostSettings.Output.WriteLine("NewVersionDlg [" + document.Number + "] -> version " + stored.Version);
            Open(new System.Collections.Generic.List<object> { stored });
            Context.Add("IManExt.NewVersionCmd.Document", stored);
            Context.Add("IManExt.NewVer.FileLocation", ContextValues.Get(Context, "IManExt.OpenCmd.ING.FileLocation"));
        }
    }
}
