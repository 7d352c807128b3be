/*
 * Copies document-management objects into rows of a grid data table, and later refreshes or
 * removes those rows. Each row keeps the object's ObjectID in the "moniker" column. Every other
 * column is named by the integer value of a profile attribute ID, and each Update overload turns
 * that name back into an ID to pick the value. An instance holds either a contents collection or a
 * folders collection: Fill inserts rows for the contents first, then for the workspaces, and the
 * null source returns at once. The static Update(table, objects, ...) finds existing rows by
 * moniker, deletes rows whose object no longer refreshes and rewrites the rest. Long loops stop
 * early on cancellation, but only on background threads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using System.Threading;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Lorrono.weldaVo.WorkSite.Windows
{
    /// <summary>
    /// Class for adapting the various WSDataStore items to the data table
    /// </summary>
    public class WSDataAdapter
    {
        # region Protected data members

        /// <summary>
        /// Set only by the contents constructor; FillContents returns without work while it is
        /// null.
        /// </summary>
        private IManContents _contents;
        /// <summary>
        /// Set only by the folders constructor and enumerated as workspaces by FillWorkspaces; null
        /// on instances built from contents.
        /// </summary>
        private IManFolders _workspaces;

        # endregion Protected data members

        #region Constructors

        /// <summary>
        /// Builds an adapter whose Fill produces only content rows (documents and shortcuts),
        /// because the workspace field stays null.
        /// </summary>
        public WSDataAdapter(IManContents contents)
        {
            _contents   = contents;
        }

        /// <summary>
        /// Builds an adapter whose Fill produces only workspace rows, because the contents field
        /// stays null.
        /// </summary>
        public WSDataAdapter(IManFolders workspaces)
        {
            _workspaces = workspaces;
        }

        # endregion

        # region Public interface

        /// <summary>
        /// Public fill routine for the adapter
        /// </summary>
        /// <param name="table">WSMinerDataTable.  Will be populated on return</param>
        /// <param name="list">List of profile attributes.  Can be set to null to retrieve all profile attributes</param>
        public void Fill(WorkSiteDataSet.WSMinerDataTable table, List<imProfileAttributeID> list, BackgroundWorker backgroundWorker, bool doNotRefreshContent = false)
        {
            // Both fills add to the same table, so content rows come before workspace rows; for
            // any instance one of the two calls does nothing.
            FillContents(ref table, list,backgroundWorker, doNotRefreshContent);
            // Runs even after FillContents stopped on cancellation, but it checks the same pending
            // flag first and returns.
            FillWorkspaces(ref table, backgroundWorker);
        }

        /// <summary>
        /// The opposite of the fill
        /// Given a worksite object, it will update the WSMinerData table, or delete row from the table (if refereced object has been deleted)
        /// </summary>
        /// <param name="table">WSMinerDataTable.  Will be populated on return</param>
        /// <param name="objects">The iManObject to update or delete from the table</param>
        public static void Update(ref WorkSiteDataSet.WSMinerDataTable table, object objects, BackgroundWorker _backgroundWorker)
        {
            // Anything that is not an object array is ignored silently, so passing a single object
            // updates nothing.
            object []objs = objects as object[];
            if (objs != null)
            {
                foreach(object obj in objs)
                {
                    // Cancellation is honoured only on background threads; on a foreground thread
                    // the loop finishes even when cancellation is pending.
                    if (Thread.CurrentThread.IsBackground == true && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                    {
                        break;
                    }

                    if (obj != null)
                    {
                        IManObject imObj = obj as IManObject;
                        if (imObj != null)
                        {
                            string objectID = imObj.ObjectID;
                            // Single quotes are doubled so that the ID is a valid DataTable filter
                            // literal; for example an ID of a'b becomes the filter moniker =
                            // 'a''b'. A null ID concatenates as empty and gives moniker = ''.
                            DataRow[] rows = table.Select("moniker = '" + (objectID == null ? objectID : objectID.Replace("'", "''")) + "'");

                            // Objects with no matching row are skipped; this method never inserts,
                            // and only the first matching row is used.
                            if (rows.Length > 0)
                            {
                                DataRow row = rows[0];
                                // Documents and folders are checked for deletion; any other object
                                // type goes straight to the row rewrite.
                                IManDocument doc = imObj as IManDocument;
                                if (doc != null)
                                {
                                    bool bDeleted = false;
                                    try
                                    {
                                        // Any exception from Refresh is taken to mean the document
                                        // is gone, so the row is deleted instead of rewritten.
                                        doc.Refresh();
                                    }
                                    catch
                                    {
                                        bDeleted = true;
                                    }

                                    if (bDeleted == true)
                                    {
                                        // Delete marks the row for removal, and continue skips the
                                        // rewrite, which would otherwise write into a deleted row.
                                        row.Delete();
                                        continue;
                                    }
                                }
                                else
                                {
                                    // Folders get the same refresh-or-delete test as documents.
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

                                        if (bDeleted == true)
                                        {
                                             row.Delete();
                                             continue;                                           
                                        }
                                    }
                        
                                }
                                // The object-typed overload chooses content or workspace handling;
                                // a folder that is neither is left unchanged.
                                Update(ref row, imObj, _backgroundWorker);
                            }
                        }
                    }
                }
            }
        }


        # endregion Public interface

        #region Static Methods

        /// <summary>
        /// Factory method for creating the adapters
        /// </summary>
        /// <param name="imanObject">The iManObject to bind to</param>
        /// <returns>A new WSDataAdapter for the imanObject or null if it is not valid</returns>
        public static WSDataAdapter WSDataAdapterFactory(IManObject imanObject)
        {
            // Any object exposing a contents collection is wrapped directly.
            IManContents contents = imanObject as IManContents;
            if (contents != null)
            {
                return new WSDataAdapter(contents);
            }
            else
            {
                // Either a shortcut's resolved target or the object itself must turn out to be a
                // document folder for an adapter to be built.
                IManDocumentFolder folder = null;
                IManFolderShortcut shortcut = imanObject as IManFolderShortcut;
                if (shortcut != null)
                {
                    // Shortcuts are inspected through their target type before resolving, so
                    // non-folder shortcuts are rejected without a Resolve call.
                    IManObjectType targetType         = shortcut.TargetType;
                    IManObjectTypes supportedTypes    = targetType.SupportedTypes;
                    // A shortcut whose target type does not list the folder object type yields no
                    // adapter.
                    if (supportedTypes.Contains(imObjectType.imObjectTypeFolder) == false)
                    {
                        // Not targeting a Folder then ignore.
                        return null;
                    }

                    // If the resolved target is not a document folder, the cast gives null and the
                    // method falls through to return null.
                    folder = shortcut.Resolve() as IManDocumentFolder;
                }
                else
                {
                    folder = imanObject as IManDocumentFolder;
                }

                if (folder != null)
                {
                    // Folders are adapted through their contents, so filling lists the folder's
                    // documents and shortcuts, not the folder itself.
                    return new WSDataAdapter(folder.Contents);
                }
            }

            // Reached for workspaces and every other type not handled above; callers must handle a
            // null adapter.
            return null;
        }

        #endregion Static Methods

        /// <summary>
        /// Fill with IManContents
        /// </summary>
        /// <param name="table">WSMinerDataTable.  Will be populated on return</param>
        /// <param name="list">List of profile attributes.  Can be set to null to retrieve all profile attributes</param>
        private void FillContents(ref WorkSiteDataSet.WSMinerDataTable table, List<imProfileAttributeID> list, BackgroundWorker _backgroundWorker, bool doNotRefreshContent = false)
        {
            // A folders-based adapter has no contents, so it contributes no content rows.
            if (_contents == null)
            {
                return;
            }

            // Checked before the optional Refresh, so a pending cancellation also avoids the
            // refresh round trip.
            if (Thread.CurrentThread.IsBackground == true && _backgroundWorker != null && _backgroundWorker.CancellationPending)
            {
                return;
            }

            // Refresh() is optional because callers may already have refreshed the contents.
            if (!doNotRefreshContent)
            _contents.Refresh();
            

            // fill!
            foreach (IManContent content in _contents)
            {
                // Insert swallows and traces its own exceptions, so one bad item does not stop the
                // loop.
                Insert(ref table, content, list, _backgroundWorker);
                // Checked after each insert, so at most the current item is processed once
                // cancellation is pending.
                if (Thread.CurrentThread.IsBackground == true && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Insert a new IManContent into the table
        /// </summary>
        /// <param name="table">WSMinerDataTable.  Will be populated on return</param>
        /// <param name="content">The IManContent to insert</param>
        /// <param name="list">List of profile attributes.  Can be set to null to retrieve all profile attributes</param>
        private static void Insert(ref WorkSiteDataSet.WSMinerDataTable table, IManContent content, List<imProfileAttributeID> list, BackgroundWorker _backgroundWorker)
        {
            try
            {
                // NewRow gives a detached row with the table's columns, which the fill-all path
                // enumerates through row.Table before the row is added.
                DataRow row = table.NewRow();
                Update(ref row, content, list, _backgroundWorker);
                // When cancellation arrives during the fill, the partly filled row is dropped
                // instead of added.
                if (Thread.CurrentThread.IsBackground == true && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                {
                    return;
                }
                // A duplicate moniker can raise an exception here if the table enforces a key on
                // it; the catch below would then trace the message and skip the item.
                table.Rows.Add(row);
            }
            catch (Exception e)
            {
                // Only the message is traced; the item is left out of the table and filling
                // continues.
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// This function will update a row specified by an IManContent
        /// </summary>
        /// <param name="row">The row to be updated</param>
        /// <param name="content">The IManContent</param>
        /// <param name="list">List of profile attributes.  Can be set to null to retrieve all profile attributes</param>
        private static void Update(ref DataRow row, IManContent content, List<imProfileAttributeID> list, BackgroundWorker _backgroundWorker)
        {
            // Returns before any column is written, leaving the row as it was.
            if (Thread.CurrentThread.IsBackground == true && _backgroundWorker != null && _backgroundWorker.CancellationPending)
            {
                return;
            }

            IManDocument   doc      = content as IManDocument;
            IManContentShortcut sc  = content as IManContentShortcut;

            // With an explicit list only the listed columns are written; with null every column of
            // the table is visited.
            if (list != null)
            {
                // Set here because the list normally holds attribute IDs only, not the moniker, so
                // the row would otherwise have no key.
                row["moniker"] = content.ObjectID;
                foreach (imProfileAttributeID id in list)
                {
                    if (Thread.CurrentThread.IsBackground == true && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                    {
                        return;
                    }

                    // Turns an ID into its column name by the enum's integer value, for example an
                    // ID whose value is 25 maps to column "25"; a column with that name must exist
                    // or the indexer throws.
                    string columnName = ((int)(id)).ToString();
                    if (doc != null)
                    {
                        WSDataAdapter.Update(ref row, columnName, doc);
                    }
                    else if (sc != null)
                    {
                       WSDataAdapter.Update(ref row, columnName, sc);
                    }
                }
            }
            else // fill all
            {
                // The moniker column is visited here too and handled by the per-column overloads.
                foreach (DataColumn col in row.Table.Columns)
                {
                    if (Thread.CurrentThread.IsBackground == true && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                    {
                        return;
                    }

                    string columnName = col.ColumnName;
                    if (doc != null)
                    {
                       WSDataAdapter.Update(ref row, columnName, doc);
                    }
                    else if (sc != null)
                    {
                       WSDataAdapter.Update(ref row, columnName, sc);
                    }
                }
            }
        }

        /// <summary>
        /// Update a IManDocument in a row
        /// </summary>
        /// <param name="row">The row to update</param>
        /// <param name="colName">Column name is the profile ID in string format</param>
        /// <param name="doc">THe IManDocument</param>
        private static void Update(ref DataRow row, string colName, IManDocument doc)
        {
            // The moniker is handled before parsing because it is the only column name that is not
            // a number.
            if (colName.CompareTo("moniker") == 0)
            {
                row[colName] = doc.ObjectID;
                return;
            }

            int attributeID = 0;

            // Other non-numeric column names are skipped silently, leaving the column unchanged.
            if (int.TryParse(colName, out attributeID) == false)
            {
                return;
            }

            imProfileAttributeID profileAttributeID = (imProfileAttributeID) attributeID;
            // Object-valued attributes are reduced to display names; cases whose lookup returns
            // null leave the column unchanged instead of writing DBNull.
            switch (profileAttributeID)
            {
                case imProfileAttributeID.imProfileDatabaseID:
                    {
                        // Assumes the document always has a database; a null here throws and is
                        // handled by the caller.
                        IManDatabase database = doc.Database;
                        row[colName] = database.Name;
                        break;
                    }
                case imProfileAttributeID.imProfileAuthor:
                case imProfileAttributeID.imProfileAssignedTo:
                case imProfileAttributeID.imProfileCheckOutUserID:
                case imProfileAttributeID.imProfileOwner:
                    {
                        // Any of these four attributes is shown as the user's Name when it
                        // resolves to a user object.
                        IManUser user = doc.GetAttributeByID(profileAttributeID) as IManUser;
                        if (user != null)
                        {
                            row[colName] = user.Name;
                        }
                        break;
                    }
                case imProfileAttributeID.imProfileClass:
                case imProfileAttributeID.imProfileClassId:
                    {
                        IManDocumentClass documentClass = doc.GetAttributeByID(profileAttributeID) as IManDocumentClass;
                        if (documentClass != null)
                        {
                            row[colName] = documentClass.Name;
                        }
                        break;
                    }
                case imProfileAttributeID.imProfileDocumentTypeID:
                    {
                        IManDocumentType documentType = doc.Type;
                        if (documentType != null)
                        {
                            row[colName] = documentType.Name;
                        }
                        break;
                    }
                case imProfileAttributeID.imProfileDocumentSubType:
                    {
                        row[colName] = doc.SubType;
                        break;
                    }
                case imProfileAttributeID.imProfileModifyDate:
                    {
                        try
                        {
                            // The global flag chooses between the profile modify date plus modify
                            // time and the object's own modify timestamp.
                            if (GridCommon.m_bUseSystemDates == true)
                            {
                                DateTime   created   = (DateTime) doc.GetAttributeByID(imProfileAttributeID.imProfileModifyDate);
                                DateTime   createdTime = (DateTime) doc.GetAttributeByID(imProfileAttributeID.imProfileModifyTime);
                                // Adds only the time of day from the time attribute, for example a
                                // date at midnight plus a time attribute at 14:30 gives that same
                                // date at 14:30.
                                created += createdTime.TimeOfDay;
                                row[colName] = created;
                            }
                            else
                            {
                                // A cast failure or any other exception in either branch is caught
                                // below, and the column keeps its previous value.
                                DateTime   objModifyDate = (DateTime)doc.GetAttributeByID(imProfileAttributeID.imProfileObjectModifyDate);
                                row[colName] = objModifyDate;
                            }
                        }
                        catch (Exception)
                        {
                            // Occasional exceptions while reading the dates are ignored.
                        }
                        break;
                    }
                case imProfileAttributeID.imProfileCreationDate:
                    {
                        // Unlike the modify date, these casts have no catch, so a failure
                        // propagates to the caller; during Insert it is traced and the row is not
                        // added.
                        if (GridCommon.m_bUseSystemDates == true)
                        {
                            DateTime createdDate = (DateTime)doc.GetAttributeByID(imProfileAttributeID.imProfileCreationDate);
                            row[colName] = createdDate;
                        }
                        else
                        {
                            DateTime objCreationDate = (DateTime)doc.GetAttributeByID(imProfileAttributeID.imProfileObjectCreationDate);
                            row[colName] = objCreationDate;
                        }
                        break;
                    }
                case imProfileAttributeID.imProfileOperator:
                    {
                        // The operator column shows the document's Extension, which matches the
                        // shortcut overload that puts an application extension or marker text
                        // there.
                        row[colName] = doc.Extension;
                        break;
                    }
                case imProfileAttributeID.imProfileSecurityType:
                    {
                        // Visibility values other than private, public or view leave the column
                        // unchanged.
                        if (doc.Security != null)
                        {
                            if (doc.Security.DefaultVisibility == imSecurityType.imSecurityPrivate)
                            {
                                row[colName] = WSMLocalizableResources.IDS_PRIVATE;
                            }
                            else if (doc.Security.DefaultVisibility == imSecurityType.imSecurityPublic)
                            {
                                row[colName] = WSMLocalizableResources.IDS_PUBLIC;
                            }
                            else if (doc.Security.DefaultVisibility == imSecurityType.imSecurityView)
                            {
                                row[colName] = WSMLocalizableResources.IDS_VIEW;
                            }
                        }
                        break;
                    }
                case imProfileAttributeID.imProfileCustomAttribute1:
                case imProfileAttributeID.imProfileCustomAttribute2:
                case imProfileAttributeID.imProfileCustomAttribute3:
                case imProfileAttributeID.imProfileCustomAttribute4:
                case imProfileAttributeID.imProfileCustomAttribute5:
                case imProfileAttributeID.imProfileCustomAttribute6:
                case imProfileAttributeID.imProfileCustomAttribute7:
                case imProfileAttributeID.imProfileCustomAttribute8:
                case imProfileAttributeID.imProfileCustomAttribute9:
                case imProfileAttributeID.imProfileCustomAttribute10:
                case imProfileAttributeID.imProfileCustomAttribute11:
                case imProfileAttributeID.imProfileCustomAttribute12:
                case imProfileAttributeID.imProfileMatter:
                case imProfileAttributeID.imProfileClient:
                    {
                        // Custom, matter and client attributes are shown by the lookup entry's
                        // Name; a value that is not a custom attribute object leaves the column
                        // unchanged.
                        IManCustomAttribute customAttribute = doc.GetAttributeByID(profileAttributeID) as IManCustomAttribute;
                        if (customAttribute != null)
                        {
                            row[colName] = customAttribute.Name;
                        }
                        break;
                    }
                case imProfileAttributeID.imProfileCustomNumericAttribute1:
                case imProfileAttributeID.imProfileCustomNumericAttribute2:
                case imProfileAttributeID.imProfileCustomNumericAttribute3:
                case imProfileAttributeID.imProfileCustomNumericAttribute4:
                    {
                        object numericResult = doc.GetAttributeByID(profileAttributeID);
                        if (numericResult != null)
                        {
                            // Numeric custom attributes are stored as their string form, so the
                            // column sorts as text.
                            row[colName] = numericResult.ToString();
                        }
                        break;
                    }
                // Set any other attribute with its value
                default:
                    {
                        object result               = doc.GetAttributeByID(profileAttributeID);
                        // Null is turned into DBNull because a DataRow column holds DBNull, not
                        // null, for a missing value.
                        row[colName]                = (result == null) ? System.DBNull.Value : result;
                    }
                    break;
            }
        }

        /// <summary>
        /// Update the shortcut item in the table
        /// </summary>
        /// <param name="row">DataRow to update</param>
        /// <param name="colName">The profile ID in string format</param>
        /// <param name="shortcut">The IManContent shortcut</param>
        private static void Update(ref DataRow row, string colName, IManContentShortcut shortcut)
        {
            // Same moniker handling as the document overload, so shortcut rows are found by the
            // shortcut's own ObjectID.
            if (colName.CompareTo("moniker") == 0)
            {
                row[colName] = shortcut.ObjectID;
                return;
            }

            int attributeID = 0;
            if (int.TryParse(colName, out attributeID) == false)
            {
                return;
            }

            // Shortcuts supply only a few target properties; every other numeric column is cleared
            // to DBNull.
            switch ((imProfileAttributeID)attributeID)
            {
                case imProfileAttributeID.imProfileDescription:
                    {
                        row[colName] = shortcut.Description;
                        break;
                    }
                case imProfileAttributeID.imProfileDatabaseID:
                    {
                        row[colName] = shortcut.TargetDatabaseName;
                        break;
                    }
                case imProfileAttributeID.imProfileOperator:
                    {
                        // Offline shortcuts get the marker text "DOCBROKENLINK", and a missing
                        // target type gets "UNKNOWN", so this column always gets a value.
                        if (shortcut.Offline == true)
                        {
                            row[colName] = "DOCBROKENLINK";
                        }
                        else if (shortcut.TargetDocumentType != null)
                        {
                            row[colName] = shortcut.TargetDocumentType.ApplicationExtension;
                        }
                        else 
                        {
                            row[colName] = "UNKNOWN";
                        }
                        break;
                    }
                case imProfileAttributeID.imProfileDocNum:
                    {
                        row[colName] = shortcut.TargetNumber;
                        break;
                    }
                case imProfileAttributeID.imProfileVersion:
                    {
                        row[colName] = shortcut.TargetVersion;
                        break;
                    }
                default:
                    // This also overwrites any earlier value in an existing row when the shortcut
                    // is updated again.
                    row[colName] = System.DBNull.Value;
                    break;
            }
        }

        /// <summary>
        /// Fill the table with IManWorkspaces
        /// </summary>
        /// <param name="table">WSMinerDataTable.  Will be populated on return</param>

        private void FillWorkspaces(ref WorkSiteDataSet.WSMinerDataTable table, BackgroundWorker _backgroundWorker)
        {
            // Cancellation is checked before the null test, so the method returns early either
            // way.
            if (Thread.CurrentThread.IsBackground == true && _backgroundWorker != null && _backgroundWorker.CancellationPending)
            {
                return;
            }

            if (_workspaces == null)
            {
                return;
            }

            // Each element is cast to a workspace by the foreach; a failed cast throws outside the
            // try below and is not caught here.
            foreach (IManWorkspace workspace in _workspaces)
            {
                try
                {
                    Insert(ref table, workspace, _backgroundWorker);
                    if (Thread.CurrentThread.IsBackground == true && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                    {
                        return;
                    }
                }
                catch
                {
                    // Any failure for one workspace, including a column name that does not parse,
                    // skips that workspace and goes on to the next.
                    continue;
                }
            }
        }

        /// <summary>
        /// Insert a IManWorkspace into the datatable
        /// </summary>
        /// <param name="table">WSMinerDataTable.  Will be populated on return</param>
        /// <param name="ws">The IManWorkspace object</param>
        private static void Insert(ref WorkSiteDataSet.WSMinerDataTable table, IManWorkspace ws, BackgroundWorker _backgroundWorker)
        {
            // This insert has no own catch; FillWorkspaces catches its failures instead.
            DataRow row = table.NewRow();
            WSDataAdapter.Update(ref row, ws, _backgroundWorker);
            // As with content rows, a cancelled fill leaves the half-built row out of the table.
            if (Thread.CurrentThread.IsBackground == true && _backgroundWorker != null && _backgroundWorker.CancellationPending)
            {
                return;
            }
            table.Rows.Add(row);
        }

        /// <summary>
        /// Update a row in the table with a given IManWorkspace
        /// </summary>
        /// <param name="row">The row in the table to update</param>
        /// <param name="ws">The IManWorkspace</param>
        private static void Update(ref DataRow row, IManWorkspace ws, BackgroundWorker _backgroundWorker)
        {
            if (Thread.CurrentThread.IsBackground == true && _backgroundWorker != null && _backgroundWorker.CancellationPending)
            {
                return;
            }

            // Every column of the table is visited; workspaces have no attribute list to narrow
            // it.
            foreach (DataColumn col in row.Table.Columns)
            {
                if (Thread.CurrentThread.IsBackground == true && _backgroundWorker != null && _backgroundWorker.CancellationPending)
                {
                    return;
                }

                string s = col.ColumnName;
                if (s.CompareTo("moniker") == 0)
                {
                    row[s] = ws.ObjectID;
                    continue;
                }

                // Uses int.Parse rather than TryParse, so any non-numeric column name other than
                // moniker throws and stops this workspace's row.
                imProfileAttributeID id = (imProfileAttributeID)int.Parse(col.ColumnName);
                switch (id)
                {
                    // Document number and version do not apply to workspaces and are left unset.
                    case imProfileAttributeID.imProfileDocNum: //ignore
                    case imProfileAttributeID.imProfileVersion: //ignore
                        continue;
                    case imProfileAttributeID.imProfileName:
                        row[s] = ws.Name;
                        continue;
                    case imProfileAttributeID.imProfileDescription:
                        row[s] = ws.Description;
                        continue;
                    case imProfileAttributeID.imProfileDatabaseID:
                        // Assumes a database is present; a null here throws and the workspace is
                        // skipped by FillWorkspaces.
                        row[s] = ws.Database.Name;
                        continue;
                    case imProfileAttributeID.imProfileAuthor:
                        {
                            // The author column is filled from the workspace owner.
                            IManUser user = ws.Owner;
                            if (user != null)
                            {
                                row[s] = user.Name;
                            }
                        }
                        continue;
                    case imProfileAttributeID.imProfileCustomAttribute1:
                    case imProfileAttributeID.imProfileCustomAttribute2:
                        {
                            IManCustomAttribute customAttribute = ws.GetAttributeByID(id) as IManCustomAttribute;
                            if (customAttribute != null)
                            {
                                row[s] = customAttribute.Name;
                            }
                        }
                        // Inside this switch, break and continue both move on to the next column,
                        // since nothing follows the switch in the loop body.
                        break;
                    default:
                        // Unhandled attributes keep whatever the row already holds, which is the
                        // column default for a new row.
                        continue;
                }
            }
        }
        
        /// <summary>
        /// Update the row for IManObject types
        /// </summary>
        /// <param name="row">DataRow in the table that should be updated</param>
        /// <param name="obj">The object to fill to.  Only IManContent and IManWorkspace are considered valid</param>
        private static void Update(ref DataRow row, object obj, BackgroundWorker _backgroundWorker)
        {
            // Content is filled with a null list, so every table column is rewritten for documents
            // and shortcuts.
            IManContent doc = obj as IManContent;
            if (doc != null)
            {
                WSDataAdapter.Update(ref row, doc, null, _backgroundWorker);
                return;
            }
            // Workspaces are tested only after content; any other object type leaves the row
            // unchanged.
            IManWorkspace ws = obj as IManWorkspace;
            if (ws != null)
            {
                WSDataAdapter.Update(ref row, ws, _backgroundWorker);
            }
        }
    }
}
