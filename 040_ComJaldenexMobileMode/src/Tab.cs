/*
 * Exposes a tab folder through several COM-visible folder interfaces and builds it from a project
 * row in the offsite database. Callers go through GetFor. The folder-id overload looks the row up
 * and throws when it is missing. The row overload then derives a moniker of the form <database
 * moniker>!Tab:<id>: and asks the DMS cache for it. A cached Tab is returned as it is; otherwise a
 * new one is built with SIDedFolderOps and filled from the row through SetTo. Most interface
 * members forward to the Internal* members of the OSFolder base, cast to the type each interface
 * expects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using Com.Jaldenex.WorkSite.weldaVo;  
using Com.Jaldenex.Exceptions;
using RhinoLog;

namespace Com.Jaldenex.MobileMode
{
    [System.Serializable]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [DefaultMemberAttribute("Name")]
    [ComVisibleAttribute(true)]
    public partial class Tab : OSFolder, INRTFolder, IManFolder, IManObject, Interfaces.IOSFolder, NRTFolder, INRTFolder2, INRTFolder3, IManHasLocation, IManTab
    {
        /// <summary>
        /// Private, so instances come only from GetFor. SetInitialized runs only after the base
        /// constructor has stored the type, database, moniker, folder id and ops.
        /// </summary>
        private Tab(Database db, int folderid, string mk, Interfaces.FolderOpsBase ops)
            : base(s_Type, db, mk, folderid, ops)
        {
            this.SetInitialized();
        }

        static Tab() 
        {
            // Builds the shared type descriptor once for all Tab instances, pairing the tab-folder
            // type with an array holding imGROUP.
            s_Type = new IManObjectTypeClass(
                    imObjectType.imTABFOLDER,
                    new imObjectType[] { Com.Jaldenex.WorkSite.weldaVo.imObjectType.imGROUP }
                );
        }

        public static IManObjectTypeClass ObjectTypeClass { get { return s_Type; } }

        public static string GetMonikerFor(Database db, int folderid)
        {
            StringBuilder monikerBuilder = new StringBuilder();


            // Example: a database moniker M and folderid 42 give M!Tab:42:, which is the cache key
            // used in GetFor. The trailing colon is part of the key, so code that builds the key
            // by hand must include it.
            monikerBuilder.AppendFormat("{0}!Tab:{1}:", db.Moniker, folderid);

            return monikerBuilder.ToString();
        }

        public static Tab GetFor(Database database, int folderid)
        {
            // The folder row is looked up by database name and id; a null row means the project is
            // not in that database.
            Db.DORVIZO_PROJECTS tab = OffSite.ImanDbUtils.getFolder(database.Name, folderid);

            // The message joins the resource text, the id, a space and the database name.
            if (tab == null)
                throw new System.Exception(MobileMode.MMR.CantFindTabInDatabase + folderid + " " + database.Name);

            bool forceRefresh = false;
            // A lookup by id never forces a refresh, so an already cached Tab is returned without
            // rereading the row fetched above.
            return GetFor(database, tab, forceRefresh);
        }

        public static Tab GetFor(Database database, Db.DORVIZO_PROJECTS offsiteProject, bool forceRefresh)
        {
            // PRJ_ID is turned into an int through its string form. A value that is not a whole
            // number in int range throws FormatException or OverflowException before any cache
            // access.
            String monikerstring = GetMonikerFor(database, int.Parse(offsiteProject.PRJ_ID.ToString()));

            // Dropping the cached entry makes the Request below miss, so a fresh Tab is built from
            // offsiteProject. Without forceRefresh, a cached Tab is returned and offsiteProject is
            // not read.
            if (forceRefresh)
                database.Sessioned.DMS.Cache.Remove(monikerstring);

            var dms = database.InternalSession.InternalDMS;

            // The cast assumes that anything cached under a Tab moniker is a Tab; a null result is
            // a cache miss.
            Tab tab = (Tab)(database.Sessioned.DMS.Cache.Request(monikerstring));

            if (tab == null)
            {
                // Only on this path does the Tab get its data, through SetTo after construction. A
                // cache hit keeps whatever the earlier SetTo stored.
                tab = new Tab(database, int.Parse(offsiteProject.PRJ_ID.ToString()), monikerstring, new MobileMode.Interfaces.SIDedFolderOps());
                tab.SetTo(offsiteProject);
            }
            return tab;
        }

        //
        // Methods
        //
        void IManTab.LogEvent(IManRuleEventType evntType, string customData)
        {
            ((IManFolder)this).LogEvent(evntType, customData);
        }

        /// <summary>
        /// LogEvent and MoveTo on IManTab reuse the IManFolder implementations, so a tab logs
        /// events and moves exactly as a folder does.
        /// </summary>
        void IManTab.MoveTo(IManFolders pDestinationFoldersCollection)
        {
            ((IManFolder)this).MoveTo(pDestinationFoldersCollection);
        }

        IManUser IManTab.Owner
        {
            get
            {
                return this.InternalOwner;
            }
            set
            {
                // The cast to User means that assigning any IManUser which is not this library's
                // User throws InvalidCastException.
                this.InternalOwner = (User)value;
            }
        }
        IManSecurity IManTab.Security
        {
            get { return ((IManFolder)this).Security; }
        }
        IManDatabase IManTab.Database
        {
            get { return InternalDatabase; }
        }
        IManFolder IManTab.Parent
        {
            // This cast, and the Parent casts below, assume that InternalParent implements the
            // requested interface; otherwise InvalidCastException is thrown.
            get { return (IManFolder)InternalParent; }
        }

        public IManNoteFolders NoteFolders
        {
            get { throw new NotImplementedException(); }
        }

        public IManEventFolders EventFolders
        {
            get { throw new NotImplementedException(); }
        }

        public IManLinkListFolders LinkListFolders
        {
            get { throw new NotImplementedException(); }
        }

        public IManMessageFolders MessageFolders
        {
            get { throw new NotImplementedException(); }
        }

        public IManTaskFolders TaskFolders
        {
            get { throw new NotImplementedException(); }
        }

        public IManConnectorFolders ConnectorFolders
        {
            get { throw new NotImplementedException(); }
        }

        public IManDocumentFolders DocumentFolders
        {
            // Document folders are produced by DocumentFolders.GetFor with this tab as their
            // owner.
            get { return Com.Jaldenex.MobileMode.DocumentFolders.GetFor(this); }
        }

        public Interfaces.IOSContents Contents
        {
            // The cast assumes that the base's InternalContents implements IOSContents.
            get { return (Interfaces.IOSContents)InternalContents; }
        }

        public Interfaces.IOSFolders SubFolders
        {
            get { return InternalSubfolders; }
        }

        Interfaces.IOSWorkspace Com.Jaldenex.MobileMode.Interfaces.IOSFolder.Workspace
        {
            get { return base.InternalPage; }
        }
        /// <summary>
        /// INRTFolder, INRTFolder2 and INRTFolder3 each declare their own Database, Parent, Owner,
        /// Security, Rules and AdditionalProperties, so each needs an explicit member. All of them
        /// resolve to the same base value, whichever interface the caller holds.
        /// </summary>
        INRTDatabase INRTFolder.Database
        {
            get { return base.InternalDatabase; }
        }

        INRTDatabase INRTFolder2.Database
        {
            get { return base.InternalDatabase; }
        }

        INRTDatabase INRTFolder3.Database
        {
            get { return base.InternalDatabase; }
        }

        Interfaces.IOSDatabase Com.Jaldenex.MobileMode.Interfaces.IOSFolder.Database
        {
            get { return base.InternalDatabase; }
        }
        INRTFolder INRTFolder3.Parent
        {
            get { return (INRTFolder)base.InternalParent; }
        }

        INRTFolder INRTFolder2.Parent
        {
            get { return (INRTFolder)base.InternalParent; }
        }

        INRTFolder INRTFolder.Parent
        {
            get { return (INRTFolder)base.InternalParent; }
        }

        Interfaces.IOSFolder Interfaces.IOSFolder.Parent
        {
            get { return (Interfaces.IOSFolder)base.InternalParent; }
        }
        Com.Jaldenex.WorkSite.weldaVo.NRTUser INRTFolder.Owner
        {
            get { return base.InternalOwner; }
        }

        Com.Jaldenex.WorkSite.weldaVo.NRTUser INRTFolder2.Owner
        {
            get { return base.InternalOwner; }
        }

        Com.Jaldenex.WorkSite.weldaVo.NRTUser INRTFolder3.Owner
        {
            get { return base.InternalOwner; }
        }

        Interfaces.IOSUser Com.Jaldenex.MobileMode.Interfaces.IOSFolder.Owner
        {
            get { return base.InternalOwner; }
            // Setting the owner through IOSFolder also casts to User, so any other IOSUser
            // implementation throws InvalidCastException.
            set { base.InternalOwner = (User)value; }
        }
        Interfaces.EffectiveAccess Com.Jaldenex.MobileMode.Interfaces.IOSFolder.EffectiveAccess
        {
            get { return base.InternalEffectiveAccess; }
        }
        string Interfaces.IOSFolder.Path
        {
            get { return base.InternalPath; }
        }
        INRTSecurity INRTFolder.Security
        {
            // Security, Rules and AdditionalProperties are cast from the base's internal objects
            // to the NRT types, so the base must create objects that implement those types.
            get { return (INRTSecurity)(this.InternalSecurity); }
        }

        INRTSecurity INRTFolder2.Security
        {
            get { return (INRTSecurity)(this.InternalSecurity); }
        }

        INRTSecurity INRTFolder3.Security
        {
            get { return (INRTSecurity)(this.InternalSecurity); }
        }
        NRTRules INRTFolder3.Rules
        {
            get { return (NRTRules)(this.InternalRules); }
        }

        NRTRules INRTFolder2.Rules
        {
            get { return (NRTRules)(this.InternalRules); }
        }

        NRTRules INRTFolder.Rules
        {
            get { return (NRTRules)(this.InternalRules); }
        }
        NRTAdditionalProperties INRTFolder3.AdditionalProperties
        {
            get { return (NRTAdditionalProperties)(this.InternalAdditionalProperties); }
        }

        NRTAdditionalProperties INRTFolder2.AdditionalProperties
        {
            get { return (NRTAdditionalProperties)(this.InternalAdditionalProperties); }
        }

        NRTAdditionalProperties INRTFolder.AdditionalProperties
        {
            get { return (NRTAdditionalProperties)(this.InternalAdditionalProperties); }
        }
    } //Tab
} //Com.Jaldenex.MobileMode
