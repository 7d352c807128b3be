/*
 * Fills one document's folder list from the local cache. Refresh clears the target collection,
 * fetches the project rows that getFoldersForDocument returns for the database name and document
 * number, and adds a folder for each row.
 */
using System;

using Com.Jaldenex.WorkSite.weldaVo;

using Com.Jaldenex.MobileMode.Db;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.WorkSite.DmsCOM;

using System.Collections.Generic;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode.Ops
{
    public partial class FoldersForDocumentOps
    {
        private Int32 m_Docnum;
        private Int32 m_Ver;

        /// <param name="folders">Desired FoldersForDocument Folders</param>
        /// <param name="db">Database</param>
        /// <param name="docnum">Docnum</param>
        /// <param name="ver">Version</param>
        public FoldersForDocumentOps(FoldersForDocument folders, Database db, Int32 docnum, Int32 ver)
        {
            m_Folders = folders;
            m_Database = db;
            m_Docnum = docnum;
            m_Ver = ver;
        }

        /// <summary>
        /// Add, Remove and Clear do nothing, so the list changes only through Refresh.
        /// </summary>
        internal void Add(OSFolder folder)
        {
        }

        internal void Remove(OSFolder folder)
        {
        }

        internal void Clear()
        {
        }

        internal void Refresh()
        {
            // workaround for clear() not being available
            m_Folders.InternalClear();

            IList<DORVIZO_PROJECTS> folders = Com.Jaldenex.MobileMode.OffSite.ImanDbUtils.getFoldersForDocument(m_Database.Name, m_Docnum);

			// A null result leaves the list empty; each folder is created with isSearchResult set
			// to true.
			if (folders != null)
			{
				foreach ( DORVIZO_PROJECTS p in folders ) {
					Boolean isSearchResult = true;
					OSFolder folder = OSFolder.GetFor(m_Database, p, isSearchResult);
					m_Folders.InternalAdd(folder);
				}
			}
        }
    }
}
