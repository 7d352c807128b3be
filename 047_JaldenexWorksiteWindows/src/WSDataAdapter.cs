/*
 * Mirrors document-management objects into rows of a typed data table, with one row per document
 * or workspace, keyed by a "moniker" column that holds the object's ID. Every other column is
 * named with the decimal number of a profile attribute ID, and its value is read from the object
 * through a switch on that ID. An instance wraps either a contents collection or a workspace
 * collection, and Fill appends a row for each item. The static Update refreshes existing rows and
 * drops those whose object can no longer be refreshed, while Delete removes rows by moniker. Every
 * loop checks the BackgroundWorker for cancellation, but only when running on a background thread,
 * and COM references are released as each object is finished.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using System.ComponentModel;

namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Only one of the two sources is set by a given constructor, so an instance fills from
    /// contents or from workspaces, never both.
    /// </summary>
    public class WSDataAdapter
    {
        /// <summary>
        /// Inclusive range of workspace attribute IDs that are read from the workspace profile when
        /// no explicit case handles them; an ID outside 60..73 leaves its column untouched.
        /// </summary>
        private const int FirstProfileAttributeID = 60;
        private const int LastProfileAttributeID = 73;

        /// <summary>
        /// Set only by the contents constructor; while null, FillContents does nothing.
        /// </summary>
        private IManContents _contents = null;
        private IManFolders _workspaces = null;

        /// <summary>
        /// Leaves _workspaces null, so Fill adds only content rows.
        /// </summary>
        public WSDataAdapter(IManContents contents)
        {
            _contents = contents;
        }
        /// <summary>
        /// Leaves _contents null, so Fill adds only workspace rows.
        /// </summary>
        public WSDataAdapter(IManFolders workspaces)
        {
            _workspaces = workspaces;
        }
        
        /// <summary>
        /// Contents are appended before workspaces; because one source is always null, only one of
        /// the two calls adds rows. A null list fills every column the table defines instead of a
        /// chosen subset.
        /// </summary>
        public void Fill(WorkSiteDataSet.WSMinerDataTable table, List<imProfileAttributeID> list, BackgroundWorker backgroundWorker)
        {
            FillContents(ref table, list, backgroundWorker);
            FillWorkspaces(ref table, list, backgroundWorker);
        }
        /// <summary>
        /// Refreshes rows that already exist for the given objects, matching each object to its row
        /// by moniker; objects with no row are skipped rather than inserted. Anything that is not
        /// an object[] makes the call a no-op.
        /// </summary>
        public static void Update(ref WorkSiteDataSet.WSMinerDataTable table, object objects, BackgroundWorker _backgroundWorker)
        {
            object[] objs = objects as object[];
            if (objs == null) return;

            foreach (object obj in objs)
            {
                // The cancellation test is honoured only on a background thread, so the same code
                // run on a foreground thread processes every object regardless of
                // CancellationPending.
                if (System.Threading.Thread.CurrentThread.IsBackground && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                    break;

                if (obj == null) continue;
                IManObject imObj = obj as IManObject;
                if (imObj == null) continue;

                // Single quotes are doubled so the ID is a valid string literal in the DataTable
                // filter expression; an ID a'b becomes the filter moniker = 'a''b'. Only the first
                // matching row is used.
                DataRow[] rows = table.Select("moniker = '" + imObj.ObjectID.Replace("'", "''") + "'");
                if (rows.Length == 0) continue;

                DataRow row = rows[0];

                // On delete or update failure, remove the row from the table
                IManDocument doc = imObj as IManDocument;
                // A document or folder whose Refresh throws is treated as gone from the server,
                // and its row is deleted instead of being updated.
                if (doc != null)
                {
                    bool bDeleted = false;
                    try
                    {
                        doc.Refresh();
                    }
                    catch
                    {
                        bDeleted = true;
                    }
                    if (bDeleted)
                    {
                        // DataRow.Delete removes a newly added row outright and otherwise marks it
                        // Deleted until AcceptChanges; continue skips the update, since a deleted
                        // row's values cannot be written.
                        row.Delete();
                        continue;
                    }
                }
                else
                {
                    IManFolder folder = imObj as IManFolder;
                    if (folder != null)
                    {
                        bool bDeleted = false;
                        try
                        {
                            folder.Refresh();
                        }
                        catch
                        {
                            bDeleted = true;
                        }
                        if (bDeleted)
                        {
                            row.Delete();
                            continue;
                        }
                    }
                }

                // Dispatches on the object's type with a null attribute list, so every column of
                // the row is re-read, not only a subset.
                Update(ref row, imObj, _backgroundWorker);
                // Release happens only after a successful update; on the deleted path and the skip
                // paths above, the object is not released here. A content document is already
                // released by the inner update.
                if (doc == null || !(imObj is IManContent))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(imObj);
            }
        }
        /// <summary>
        /// Stops before the first item if cancellation is already pending, and again after any item
        /// once cancellation is pending; the row being built at that moment is discarded by Insert.
        /// </summary>
        private void FillContents(ref WorkSiteDataSet.WSMinerDataTable table, List<imProfileAttributeID> list, BackgroundWorker _backgroundWorker)
        {
            if (_contents == null) return;            

            if (System.Threading.Thread.CurrentThread.IsBackground && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                return;

            // The foreach casts each element to IManContent, so the collection is expected to
            // yield only such objects.
            foreach (IManContent content in _contents)
            {
                // Insert uses the content and then releases its document reference, so the
                // release just below applies only to content that is not a document.
                Insert(ref table, content, list, _backgroundWorker);

                if (!(content is IManDocument))
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(content);
                if (System.Threading.Thread.CurrentThread.IsBackground && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                    return;
            }
        }
        /// <summary>
        /// The row is added to the table only after all its columns are written; if cancellation
        /// arrives while filling, the half-filled row is dropped.
        /// </summary>
        private static void Insert(ref WorkSiteDataSet.WSMinerDataTable table, IManContent content, List<imProfileAttributeID> list, BackgroundWorker _backgroundWorker)
        {
            DataRow row = table.NewRow();
            Update(ref row, content, list, _backgroundWorker);
            if (System.Threading.Thread.CurrentThread.IsBackground && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                return;

            table.Rows.Add(row);
        }
        /// <summary>
        /// Fills one row from a content item and finally releases the document reference, so a
        /// caller must not release a document again after this returns. A non-null list writes the
        /// moniker plus the listed attributes; a null list walks every column, including moniker.
        /// </summary>
        private static void Update(ref DataRow row, IManContent content, List<imProfileAttributeID> list, BackgroundWorker _backgroundWorker)
        {
            if (System.Threading.Thread.CurrentThread.IsBackground && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                return;

            IManDocument doc = content as IManDocument;
            // An empty but non-null list writes only the moniker, unlike the workspace path, which
            // treats an empty list like null.
            if (list != null)
            {
                row["moniker"] = doc.ObjectID;
                foreach (imProfileAttributeID id in list)
                {
                    if (System.Threading.Thread.CurrentThread.IsBackground && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                        break;

                    // The column name is the attribute's numeric value as text, for example an ID
                    // of 65 targets column "65"; the table must define a column with that name.
                    string column = ((int)id).ToString();
                    Update(ref row, column, doc);
                }
            }
            else
            {
                // Here column names drive the lookup, so any extra column whose name is neither
                // moniker nor a number is skipped by the per-column Update.
                foreach (DataColumn col in row.Table.Columns)
                {
                    if (System.Threading.Thread.CurrentThread.IsBackground && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                        break;

                    string column = col.ColumnName;
                    Update(ref row, column, doc);
                }
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(doc);
        }
		/// <summary>
		/// Writes a single column of a document row. Names are compared ordinally, so only the
		/// exact lowercase "moniker" takes the ID; other non-numeric names return without writing,
		/// and numeric names are cast to an attribute ID and routed through the switch below.
		/// </summary>
		private static void Update(ref DataRow row, string colName, IManDocument doc)
        {
            if (colName.CompareTo("moniker") == 0)
            {
                row[colName] = doc.ObjectID;
                return;
            }
            
            int iColName = 0;
            if (!int.TryParse(colName, out iColName)) return;
            
            imProfileAttributeID nAttribID = (imProfileAttributeID)(iColName);
			switch (nAttribID)
			{
				// The database column shows the database's name rather than the raw attribute
				// value, and the database object is released right after its name is read.
				case (imProfileAttributeID.imPrAttrNrDBNo):
					IManDatabase db = doc.Database;
					row[colName] = db.Name;
					System.Runtime.InteropServices.Marshal.ReleaseComObject(db);
					break;

				case imProfileAttributeID.imPrAttrNrAuthor:
				case imProfileAttributeID.imPrAttrNrOperator:
				case imProfileAttributeID.imPrAttrNrTypist:
				case imProfileAttributeID.imPrAttrNrCheckInUser:
					// User-valued attributes are stored as the user's name; if the attribute is
					// not a user object the cell keeps its previous value.
					IManUser user = doc.GetAttributeByID(nAttribID) as IManUser;
					if (user != null)
					{
						row[colName] = user.Name;
						System.Runtime.InteropServices.Marshal.ReleaseComObject(user);
					}
					break;

				case (imProfileAttributeID.imPrAttrNrClass):
				case (imProfileAttributeID.imPrAttrNrReference):
					// Class and reference attributes both store the class object's name.
					IManDocumentClass dc = doc.GetAttributeByID(nAttribID) as IManDocumentClass;
					if (dc != null)
					{
						row[colName] = dc.Name;
						System.Runtime.InteropServices.Marshal.ReleaseComObject(dc);
					}
					break;

				case (imProfileAttributeID.imPrAttrNrType):
					IManDocumentType dt = doc.Type;
					if (dt != null)
					{
						row[colName] = dt.Name;
						System.Runtime.InteropServices.Marshal.ReleaseComObject(dt);
					}
					break;

				// SubType
				case imProfileAttributeID.imPrAttrSubType:
					// The subtype is written as returned, even if null, unlike the default case,
					// which maps null to DBNull.
					row[colName] = doc.SubType;
					break;

				case (imProfileAttributeID.imPrAttrNrCreationDate):

					// With system dates on, the local creation date and the separate creation-time
					// attribute are merged: a date at midnight plus a time of 14:30 yields that
					// day at 14:30. Otherwise the GMT creation date is stored directly under the
					// creation-date column.
					if (Common.m_bUseSystemDates)
					{
						DateTime creDate = (DateTime)doc.GetAttributeByID(nAttribID);
						DateTime creTime = (DateTime)doc.GetAttributeByID(imProfileAttributeID.imPrAttrCreationTime);
						creDate = creDate + creTime.TimeOfDay;

						row[colName] = creDate;
						break;
					}
					else
					{
						DateTime creDate = (DateTime)doc.GetAttributeByID(imProfileAttributeID.imPrAttrNrCreationDateGmt);
						row[colName] = creDate;
						break;
					}
				// Modification date comes from the local attribute or its GMT counterpart
				// depending on the same setting; no separate time attribute is added here.
				case imProfileAttributeID.imPrAttrNrModificationDate:
					if (Common.m_bUseSystemDates)
					{
						DateTime modDate = (DateTime)doc.GetAttributeByID(nAttribID);
						row[colName] = modDate;
						break;
					}
					else
					{
						DateTime modDate = (DateTime)doc.GetAttributeByID(imProfileAttributeID.imPrAttrNrModificationDateGmt);
						row[colName] = modDate;
						break;
					}
                // Doc#-Extension
                case imProfileAttributeID.imPrAttrBcsFileId:
                    // The column for this attribute is filled from the document's file extension,
                    // not from the attribute itself.
                    row[colName] = doc.Extension;
				break;

				// Default Visibility
				case (imProfileAttributeID.imPrAttrNrDefaultSecurity):
					// The visibility is turned into a localized label; a value other than private,
					// public or view leaves the cell unchanged.
					if (doc.Security.DefaultVisibility == imSecurityType.imSecurityTypePrivate)
                        row[colName] = Properties.MinerLocalizableResources.IDS_PRIVATE;
                    else if (doc.Security.DefaultVisibility == imSecurityType.imSecurityTypePublic)
                        row[colName] = Properties.MinerLocalizableResources.IDS_PUBLIC;
                    else if (doc.Security.DefaultVisibility == imSecurityType.imSecurityTypeView)
                        row[colName] = Properties.MinerLocalizableResources.IDS_VIEW;
					break;

				case imProfileAttributeID.imPrAttrSTGI:
				case imProfileAttributeID.imPrAttrSTGII:
				case (imProfileAttributeID.imPrAttrSTGIII):
				case (imProfileAttributeID.imPrAttrSTGIV):
				case (imProfileAttributeID.imPrAttrSTGV):
				case (imProfileAttributeID.imPrAttrSTGVI):
				case (imProfileAttributeID.imPrAttrSTGVII):
				case (imProfileAttributeID.imPrAttrSTGVIII):
				case (imProfileAttributeID.imPrAttrSTGIX):
				case (imProfileAttributeID.imPrAttrSTGX):
				case (imProfileAttributeID.imPrAttrSTGXI):
				case (imProfileAttributeID.imPrAttrSTGXII):
				case (imProfileAttributeID.imPrAttrBcsStgXIII):
                case (imProfileAttributeID.imPrAttrBcsStgXIV):	
					// These custom attributes are stored by name; a value that is not a
					// custom-attribute object leaves the cell unchanged.
					IManCustomAttribute cstAttr = doc.GetAttributeByID(nAttribID) as IManCustomAttribute;
					if (cstAttr != null)
					{
						row[colName] = cstAttr.Name;
						System.Runtime.InteropServices.Marshal.ReleaseComObject(cstAttr);
					}
					break;

				case imProfileAttributeID.imPrAttrBcsStgXV:
				case imProfileAttributeID.imPrAttrBcsStgXVI:
				case (imProfileAttributeID.imPrAttrBcsStgXVII):
				case (imProfileAttributeID.imPrAttrBcsStgXVIII):
					// These attributes are stored as their string form; a null value leaves the
					// cell unchanged rather than writing DBNull.
					object profItem = doc.GetAttributeByID(nAttribID);
					if (profItem != null)
						row[colName] = profItem.ToString();
					break;
				// Any other ID is read straight from the document, with null stored as DBNull so
				// typed columns accept it.
				default:
					object value = doc.GetAttributeByID(nAttribID);
					row[colName] = value == null ? DBNull.Value : value ;
					break;
			}
        }
        /// <summary>
        /// Each workspace is processed inside its own try block, so a failure on one workspace is
        /// swallowed and the loop moves on to the next.
        /// </summary>
        private void FillWorkspaces(ref WorkSiteDataSet.WSMinerDataTable table, List<imProfileAttributeID> list, BackgroundWorker _backgroundWorker)
        {
            if (System.Threading.Thread.CurrentThread.IsBackground && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                return;

            if (_workspaces == null) return;
            foreach (IManWorkspace ws in _workspaces)
            {
                try
                {
                    Insert(ref table, list, ws, _backgroundWorker);

                    // Released only when Insert returns normally; an exception skips this call.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(ws);
                
                    if (System.Threading.Thread.CurrentThread.IsBackground && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                        return;
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Same add-after-fill rule as the content Insert: a cancelled row is never added.
        /// </summary>
        private static void Insert(ref WorkSiteDataSet.WSMinerDataTable table, List<imProfileAttributeID> list, IManWorkspace ws, BackgroundWorker _backgroundWorker)
        {
            DataRow row = table.NewRow();
            Update(ref row, list, ws, _backgroundWorker);
            if (System.Threading.Thread.CurrentThread.IsBackground && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                return;

            table.Rows.Add(row);
        }
        /// <summary>
        /// Fills one row from a workspace. A non-empty list writes the moniker plus the listed IDs;
        /// a null or empty list walks every column. Each attribute sits in its own try, so one
        /// unreadable attribute leaves only that cell unset, and an outer try guards the whole
        /// fill.
        /// </summary>
        private static void Update(ref DataRow row, List<imProfileAttributeID> list, IManWorkspace ws, BackgroundWorker _backgroundWorker)
        {
            try {
                if (System.Threading.Thread.CurrentThread.IsBackground && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                    return;

                // The profile is fetched once and shared by every profile-range attribute below; a
                // null profile turns those cells into DBNull.
                IManProfile profile = ws.Profile;
                if (list != null && list.Count > 0)
                {
                    row["moniker"] = ws.ObjectID;
                    foreach (imProfileAttributeID id in list)
                    {
                        if (System.Threading.Thread.CurrentThread.IsBackground && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                            break;

                        try
                        {
                            string column = ((int)id).ToString();
                            // Description, name, database, owner and the custom fields come from
                            // workspace members; every other ID goes to the profile range check in
                            // the default case.
                            switch (id)
                            {
                                case (imProfileAttributeID.imPrAttrNrDescription):
                                    row[column] = ws.Description;
                                    break;

                                case (imProfileAttributeID.imPrAttrNrName):
                                    row[column] = ws.Name;
                                    break;

                                case (imProfileAttributeID.imPrAttrNrDBNo):
                                    // The database name is read through the property without
                                    // releasing the database object, unlike the document path.
                                    row[column] = ws.Database.Name;
                                    break;

                                case (imProfileAttributeID.imPrAttrNrOwner):
                                    IManUser owner = ws.Owner;
                                    if (owner != null)
                                    {
                                        row[column] = owner.Name;
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(owner);
                                    }
                                    break;

                                case (imProfileAttributeID.imPrAttrSTGI):
                                case (imProfileAttributeID.imPrAttrSTGII):
                                case (imProfileAttributeID.imPrAttrSTGIII):
                                case (imProfileAttributeID.imPrAttrSTGIV):
                                case (imProfileAttributeID.imPrAttrSTGV):
                                case (imProfileAttributeID.imPrAttrSTGVI):
                                case (imProfileAttributeID.imPrAttrSTGVII):
                                case (imProfileAttributeID.imPrAttrSTGVIII):
                                case (imProfileAttributeID.imPrAttrSTGIX):
                                case (imProfileAttributeID.imPrAttrSTGX):
                                case (imProfileAttributeID.imPrAttrSTGXI):
                                case (imProfileAttributeID.imPrAttrSTGXII):
                                case (imProfileAttributeID.imPrAttrBcsStgXIII):
                                case (imProfileAttributeID.imPrAttrBcsStgXIV):
                                    IManCustomAttribute cstAttr = ws.GetAttributeByID(id) as IManCustomAttribute;
                                    if (cstAttr != null)
                                    {
                                        row[column] = cstAttr.Name;
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(cstAttr);
                                    }
                                    break;

                                default:
                                    // For example ID 65 is in 60..73 and is read from the profile,
                                    // while ID 74 falls outside and its column is left as it was.
                                    if ((int)id >= FirstProfileAttributeID && (int)id <= LastProfileAttributeID)
                                    {
                                        if (profile != null)
                                        {
                                            object value = profile.GetAttributeByID(id);
                                            row[column] = value == null ? DBNull.Value : value;
                                        }
                                        else
                                            row[column] = DBNull.Value;
                                    }
                                    break;
                            }                            
                        }
                        catch (Exception e) { }
                    }
                }
                else
                {
                    // Column names drive the lookup here; int.Parse throws on any name other than
                    // moniker that is not a number, and the per-column catch then skips that
                    // column.
                    foreach (DataColumn col in row.Table.Columns)
                    {
                        if (System.Threading.Thread.CurrentThread.IsBackground && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                            break;

                        try {
                            string column = col.ColumnName;
                            if (column.CompareTo("moniker") == 0)
                            {
                                row[column] = ws.ObjectID;
                            }
                            else
                            {
                                imProfileAttributeID id = (imProfileAttributeID)int.Parse(col.ColumnName);
                                switch (id)
                                {
                                    case (imProfileAttributeID.imPrAttrNrDescription):
                                        row[column] = ws.Description;
                                        break;

                                    case (imProfileAttributeID.imPrAttrNrName):
                                        row[column] = ws.Name;
                                        break;

                                    case (imProfileAttributeID.imPrAttrNrDBNo):
                                        row[column] = ws.Database.Name;
                                        break;

                                    case (imProfileAttributeID.imPrAttrNrOwner):
                                        IManUser owner = ws.Owner;
                                        if (owner != null)
                                        {
                                            row[column] = owner.Name;
                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(owner);
                                        }
                                        break;

                                    case (imProfileAttributeID.imPrAttrSTGI):
                                    case (imProfileAttributeID.imPrAttrSTGII):
                                    case (imProfileAttributeID.imPrAttrSTGIII):
                                    case (imProfileAttributeID.imPrAttrSTGIV):
                                    case (imProfileAttributeID.imPrAttrSTGV):
                                    case (imProfileAttributeID.imPrAttrSTGVI):
                                    case (imProfileAttributeID.imPrAttrSTGVII):
                                    case (imProfileAttributeID.imPrAttrSTGVIII):
                                    case (imProfileAttributeID.imPrAttrSTGIX):
                                    case (imProfileAttributeID.imPrAttrSTGX):
                                    case (imProfileAttributeID.imPrAttrSTGXI):
                                    case (imProfileAttributeID.imPrAttrSTGXII):
                                    case (imProfileAttributeID.imPrAttrBcsStgXIII):
                                    case (imProfileAttributeID.imPrAttrBcsStgXIV):
                                        IManCustomAttribute cstAttr = ws.GetAttributeByID(id) as IManCustomAttribute;
                                        if (cstAttr != null)
                                        {
                                            row[column] = cstAttr.Name;
                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(cstAttr);
                                        }
                                        break;

                                    default:
                                        if ((int)id >= FirstProfileAttributeID && (int)id <= LastProfileAttributeID)
                                        {
                                            if (profile != null)
                                            {
                                                object value = profile.GetAttributeByID(id);
                                                row[column] = value == null ? DBNull.Value : value;
                                            }
                                            else
                                                row[column] = DBNull.Value;
                                        }
                                        break;
                                }
                            }
                        }
                        catch (Exception e) { }
                    } 
                }
            }
            catch (Exception e) { }
        }
        /// <summary>
        /// An object that is content is always handled as content, even if it is also a workspace;
        /// anything that is neither leaves the row unchanged.
        /// </summary>
        private static void Update(ref DataRow row, object obj, BackgroundWorker _backgroundWorker)
        {
            IManContent content = obj as IManContent;
            if (content != null) Update(ref row, content, null, _backgroundWorker);
            else
            {
                IManWorkspace ws = obj as IManWorkspace;
                if (ws != null) Update(ref row, null, ws, _backgroundWorker);
            }
        }

        /// <summary>
        /// Deletes the first row matching each moniker, with quotes escaped as in Update.
        /// Everything runs in one catch-all block, so an exception, including one from a null array
        /// or null moniker, ends the loop and leaves later monikers' rows in place.
        /// </summary>
        internal static void Delete(ref WorkSiteDataSet.WSMinerDataTable table, string[] strDeletedMonikers)
        {
            try
            {
                foreach (string moniker in strDeletedMonikers)
                {
                    // A moniker with no row is ignored, and duplicate monikers in the array delete
                    // one matching row per occurrence, because the filter skips rows already
                    // marked Deleted.
                    DataRow[] rows = table.Select("moniker = '" + moniker.Replace("'", "''") + "'");
                    if(rows.Length > 0)
                        rows[0].Delete();
                }
            }
            catch { }
        }
    }
}
