/*
 * Rebuilds the local project folder trees for the My Favorites and My Matters folders, and for the
 * matters those folders subscribe to, so that the stored folders are those leading to
 * offline-included projects or to shortcut targets that are available offline. InternalPerform
 * fetches each tree from the DMS with getProjects and gathers its shortcut targets with
 * AggregateWorkspaceShortcuts. It then checks which targets are marked offline in the local
 * databases and uses MarkValidFolders to flag every ancestor of a valid shortcut or inclusion.
 * Next it deletes the old unmarked and parent rows of every touched tree and writes the flagged
 * rows back through InsertProjects. TaskGroupUtils.FinishTask reports progress between stages, and
 * a stop check runs between most steps, setting Success to false on an abort or a failure.
 */
using Com.Jaldenex.MobileMode.Db;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using Com.Jaldenex.WorkSite.DmsCOM;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
   
    internal class PostHocPathsTask : SyncTask
    {
        /// <summary>
        /// Equals the number of TaskGroupUtils.FinishTask calls on a run of InternalPerform that
        /// reaches the end. The if/else pairs around the My Matters stages call it once on either
        /// side, so the count stays 14 whether or not that folder exists.
        /// </summary>
        internal static int StartCount
        {
            get { return 14; }
        }

       /// <summary>
       /// Copy of the fields of a DORVIZO_PROJECTS row that MarkValidFolders and the shortcut
       /// filters need. MarkValidFolders treats LEFT_VISIT and RIGHT_VISIT as bounds, so one row
       /// lies inside another when its pair falls within the other's pair.
       /// </summary>
       internal class ReferenceInfo {
           internal double PRJ_ID { get; set; }
           internal int? LEFT_VISIT { get; set; }
           internal int? RIGHT_VISIT { get; set; }
           internal int? TYPE { get; set; }
           internal string SUBTYPE { get; set; }
       }

       /// <summary>
       /// One fetched folder row. ShouldKeep starts false in getProjects and is set only by
       /// MarkValidFolders, and InsertProjects writes only rows that have it set.
       /// </summary>
       internal class ProjectInfo {
           internal DORVIZO_PROJECTS Project { get; set; }
           internal bool ShouldKeep { get; set; }
       }

       /// <summary>
       /// Working state for one folder tree: its root PRJ_ID and TREE_ID, the fetched rows, the
       /// shortcut targets grouped by upper-cased database name, and the two lists of rows whose
       /// subtrees must be kept.
       /// </summary>
       internal class ProjectsAndWorkspaces {
           internal double PRJ_ID { get; set; }
           internal int TREE_ID { get; set; }
           internal IList<ProjectInfo> Projects { get; set; }
           internal IDictionary<string,IList<double>> Workspaces { get; set; }
           internal IList<ReferenceInfo> ValidShortcuts { get; set; }
           internal IList<ReferenceInfo> OfflineInclusions { get; set; }
       }

       protected override void InternalPerform([NotNull] Func<bool> shouldStop_)
       {
           // Used for every stop check in this run and, through the stop field, by the helpers. It
           // pumps the Windows Forms message queue first, and on a stop request it sets Success to
           // false, so each early return leaves the task marked failed.
           Func<bool> abortCheck = () =>
           {
               System.Windows.Forms.Application.DoEvents();
             
               if (shouldStop_())
               {
                   if (log.IsDebugEnabled) log.Debug("PostHocPathsTask.InternalPerform() aborted");
                   Success = false;
                   return true;
               }
               return false;
           };
            
           if(log.IsDebugEnabled)
           {
               log.Debug("PostHocPathsTask.InternalPerform() begin");
           }
           // Must be set before getProjects and the other helpers are given stop, or they would
           // see the default that never stops.
           this.stop = abortCheck;
           
           TaskGroupUtils.FinishTask(TaskDesc.Group_id);

           if (abortCheck()) return;
           // Subscribed tree IDs are recorded again below for each tree found in this run.
           OffSiteMainDbUtils.ClearSubscribedTreeIDs(TaskDesc.Item_db);
           if (abortCheck()) return;
           IDictionary<string,IList<double>> AllWorkspaces = new Dictionary<string,IList<double>>();
           // Tree IDs touched in this run, keyed by database name; the cleanup DELETE further down
           // covers only these trees.
           IDictionary<string, IList<int>> Trees = new Dictionary<string, IList<int>>(); 

           // Get MyFavorites projects/trees and save IDs to Item DB so I can subscribe to the right trees
           NRFolderEx myFavoritesFolder = null;
           DmsComUtils.Call(log, "GetMyFavoritesFolder", () => OnlineDMS.Dms.GetMyFavoritesFolder(TaskDesc.Item_db, out myFavoritesFolder));
           ProjectsAndWorkspaces MyFavorites = null;
           if (myFavoritesFolder != null)
           {
               MyFavorites = new ProjectsAndWorkspaces();
               // The folder ID is parsed as a double to match PRJ_ID everywhere else, while the
               // tree ID is an int; Int32.Parse throws on a non-numeric value.
               MyFavorites.PRJ_ID = DmsConnectionPool.dmsDoubleParse(myFavoritesFolder.GetByID(NRFolderExValue.NRFOLDEREX_ID));
               MyFavorites.TREE_ID = Int32.Parse(myFavoritesFolder.GetByID(NRFolderExValue.NRFOLDEREX_TREE_ID));
               if (!Trees.ContainsKey(TaskDesc.Item_db))
               {
                   Trees[TaskDesc.Item_db] = new List<int>();
               }
               Trees[TaskDesc.Item_db].Add(MyFavorites.TREE_ID);
               OffSiteMainDbUtils.RecordSubscriptionTreeID(TaskDesc.Item_db, MyFavorites.TREE_ID, OffSiteMainDbUtils.TreeType.MyFavoritesTree);
               MyFavorites.Projects = getProjects(MyFavorites.PRJ_ID, TaskDesc.Item_db, stop);
               // A null from getProjects (failed call, stop request or empty tree) fails the whole
               // task for this top-level folder.
               if (MyFavorites.Projects == null)
                {
                	Success = false;
                	return;
                }
               // Rows already marked INCLUDED locally in this tree. Only those also present in the
               // fresh DMS tree become OfflineInclusions: for example, local IDs {5, 9} against
               // fetched rows {5, 7} give just 5.
               IList<double> OfflineInclusionIDs = DBManager.GetData(TaskDesc.Item_db, db => db.ExecuteQuery<double>(ms_offlineinclusions, new object[] { MyFavorites.TREE_ID }));
               MyFavorites.OfflineInclusions = MyFavorites.Projects.Where(x => OfflineInclusionIDs.Contains(x.Project.PRJ_ID)).Select(x => makeReferenceInfo(x.Project)).ToList();
               // Also adds this tree's shortcut targets to AllWorkspaces, so a single lookup per
               // database later covers every tree.
               MyFavorites.Workspaces = AggregateWorkspaceShortcuts(MyFavorites.Projects, ref AllWorkspaces, stop);
           }
           TaskGroupUtils.FinishTask(TaskDesc.Group_id);
           if (abortCheck()) return;
           
           NRFolderEx myMattersFolder = null;
           DmsComUtils.Call(log, "GetMyMattersFolder", () => OnlineDMS.Dms.GetMyMattersFolder(TaskDesc.Item_db, out myMattersFolder));
           ProjectsAndWorkspaces MyMatters = null;
           IDictionary<string, IList<ProjectsAndWorkspaces>> SubscribedMatters = null;
           
           if(myMattersFolder != null)
           {
               MyMatters = new ProjectsAndWorkspaces();
               MyMatters.PRJ_ID = DmsConnectionPool.dmsDoubleParse(myMattersFolder.GetByID(NRFolderExValue.NRFOLDEREX_ID));
               MyMatters.TREE_ID = Int32.Parse(myMattersFolder.GetByID(NRFolderExValue.NRFOLDEREX_TREE_ID));
               if (!Trees.ContainsKey(TaskDesc.Item_db))
               {
                   Trees[TaskDesc.Item_db] = new List<int>();
               }
               Trees[TaskDesc.Item_db].Add(MyMatters.TREE_ID);
               OffSiteMainDbUtils.RecordSubscriptionTreeID(TaskDesc.Item_db, MyMatters.TREE_ID, OffSiteMainDbUtils.TreeType.MyMattersTree);
               MyMatters.Projects = getProjects(MyMatters.PRJ_ID, TaskDesc.Item_db, stop);
               if (MyMatters.Projects == null) {
                   Success = false;
                   return;
               }
               IList<double> OfflineInclusionIDs = DBManager.GetData(TaskDesc.Item_db, db => db.ExecuteQuery<double>(ms_offlineinclusions, new object[] { MyMatters.TREE_ID }));
               MyMatters.OfflineInclusions = MyMatters.Projects.Where(x => OfflineInclusionIDs.Contains(x.Project.PRJ_ID)).Select(x => makeReferenceInfo(x.Project)).ToList();
               MyMatters.Workspaces = AggregateWorkspaceShortcuts(MyMatters.Projects, ref AllWorkspaces, stop);
               TaskGroupUtils.FinishTask(TaskDesc.Group_id);
               if (abortCheck()) return;
               

               SubscribedMatters = new Dictionary<string, IList<ProjectsAndWorkspaces>>();
               // Reference rows with REFERENCE_TYPE 0 and subtype S that carry a target are
               // treated as subscribed matters. Each target folder's own tree is fetched from the
               // target database, whose name is upper-cased to match the keys used elsewhere.
               foreach(var subTree in MyMatters.Projects.Select(x => x.Project).Where(x => x.REFERENCE_TYPE == 0 && x.REFERENCE_SUBTYPE == "S" && x.REFERENCE_PRJ_ID.HasValue && x.REFERENCE_DATABASE != null).Select(x => new { PRJ_ID = x.REFERENCE_PRJ_ID.Value, DBNAME = x.REFERENCE_DATABASE.ToUpper() }))
               {
                   if (abortCheck()) return;
                   var SubscribedMatter = new ProjectsAndWorkspaces();
                   SubscribedMatter.PRJ_ID = subTree.PRJ_ID;
                   // The list for a database is created even when the fetch below yields nothing,
                   // so a key may map to an empty list.
                   if (!SubscribedMatters.ContainsKey(subTree.DBNAME)) {
                       SubscribedMatters[subTree.DBNAME] = new List<ProjectsAndWorkspaces>();
                   }
                   SubscribedMatter.Projects = getProjects(subTree.PRJ_ID, subTree.DBNAME, stop);
                   // Unlike the top-level folders, a null or empty result here skips this
                   // subscription instead of failing the task.
                   if (SubscribedMatter.Projects != null && SubscribedMatter.Projects.Any()) {
                       // The tree ID comes from the first fetched row; .Value throws if that row
                       // has no TREE_ID.
                       SubscribedMatter.TREE_ID = SubscribedMatter.Projects.First().Project.TREE_ID.Value;
                       IList<double> OfflineInclusionIDs_ = DBManager.GetData(subTree.DBNAME, db => db.ExecuteQuery<double>(ms_offlineinclusions, new object[] { SubscribedMatter.TREE_ID }));
                       SubscribedMatter.OfflineInclusions = SubscribedMatter.Projects.Where(x => OfflineInclusionIDs_.Contains(x.Project.PRJ_ID)).Select(x => makeReferenceInfo(x.Project)).ToList();
                       if (!Trees.ContainsKey(subTree.DBNAME))
                       {
                           Trees[subTree.DBNAME] = new List<int>();
                       }
                       Trees[subTree.DBNAME].Add(SubscribedMatter.TREE_ID);
                       if (abortCheck()) return;
                       OffSiteMainDbUtils.RecordSubscriptionTreeID(subTree.DBNAME, SubscribedMatter.TREE_ID, OffSiteMainDbUtils.TreeType.SubscribedMyMattersTree);
                       if (abortCheck()) return;
                       SubscribedMatter.Workspaces = AggregateWorkspaceShortcuts(SubscribedMatter.Projects, ref AllWorkspaces, stop);
                       SubscribedMatters[subTree.DBNAME].Add(SubscribedMatter);
                   }
               }
           }
           else
           {
               TaskGroupUtils.FinishTask(TaskDesc.Group_id);
           }

           TaskGroupUtils.FinishTask(TaskDesc.Group_id);
           if (abortCheck()) return;
           // Per database, the subset of shortcut target IDs whose local row is in any state other
           // than UNMARKED.
           IDictionary<string,IList<double>> OfflineWorkspaceIDs = new Dictionary<string,IList<double>>();
           foreach (string dbname in AllWorkspaces.Keys)
           {
               if (abortCheck()) return;
               // Distinct removes targets shared by several trees. The ID list is split into
               // however many IN-clause statements BuildStatementsWithNumericInClauses returns,
               // and their results are joined into one list.
               OfflineWorkspaceIDs[dbname] = DBManager.BuildStatementsWithNumericInClauses("SELECT PRJ_ID FROM DORVIZO_PROJECTS WHERE SELECTION_STATE <> 'UNMARKED' AND PRJ_ID IN ", AllWorkspaces[dbname].Distinct()).SelectMany(statement => DBManager.GetData(dbname, db => db.ExecuteQuery<double>(statement))).ToList();
           }
           TaskGroupUtils.FinishTask(TaskDesc.Group_id);
           if (abortCheck()) return;


           if(MyFavorites != null)
           {
               // A shortcut is valid when its target's database has an entry in
               // OfflineWorkspaceIDs that contains the target ID; the database name is upper-cased
               // to match those keys.
               MyFavorites.ValidShortcuts = MyFavorites.Projects.Select(x => x.Project).Where(x => x.REFERENCE_DATABASE != null && x.REFERENCE_DATABASE.Length > 0 && x.REFERENCE_PRJ_ID.HasValue && OfflineWorkspaceIDs.ContainsKey(x.REFERENCE_DATABASE.ToUpper()) && OfflineWorkspaceIDs[x.REFERENCE_DATABASE.ToUpper()] != null && OfflineWorkspaceIDs[x.REFERENCE_DATABASE.ToUpper()].Contains(x.REFERENCE_PRJ_ID.Value)).Select(x => makeReferenceInfo(x)).ToList();
           }
           if(MyMatters != null)
           {
               // Subscribed matters get their ValidShortcuts first, because the My Matters filter
               // below reads them.
               foreach (var dbname in SubscribedMatters.Keys)
               {
                   foreach (var subscribedMatter in SubscribedMatters[dbname])
                   {
                       if (abortCheck()) return;
                       subscribedMatter.ValidShortcuts = subscribedMatter.Projects.Select(x => x.Project).Where(x => x.REFERENCE_DATABASE != null && x.REFERENCE_DATABASE.Length > 0 && x.REFERENCE_PRJ_ID.HasValue && OfflineWorkspaceIDs.ContainsKey(x.REFERENCE_DATABASE.ToUpper()) && OfflineWorkspaceIDs[x.REFERENCE_DATABASE.ToUpper()] != null && OfflineWorkspaceIDs[x.REFERENCE_DATABASE.ToUpper()].Contains(x.REFERENCE_PRJ_ID.Value)).Select(x => makeReferenceInfo(x)).ToList();
                   }
               }
               TaskGroupUtils.FinishTask(TaskDesc.Group_id);
               if (abortCheck()) return;
               // My Matters applies the same offline-target test, and also accepts a subscription
               // row whose subscribed matter has at least one valid shortcut. A subscription whose
               // tree was skipped has no list entry, so FirstOrDefault returns null and the row is
               // rejected.
               MyMatters.ValidShortcuts = MyMatters.Projects.Select(x => x.Project).Where(x =>
               {
                   if (x.REFERENCE_DATABASE == null)
                   {
                       return false;
                   }
                   var referenceDb = x.REFERENCE_DATABASE.ToUpper();
                   if (referenceDb.Length < 1)
                   {
                       return false;
                   }
                   if (OfflineWorkspaceIDs.ContainsKey(referenceDb) && OfflineWorkspaceIDs[referenceDb] != null && x.REFERENCE_PRJ_ID.HasValue && OfflineWorkspaceIDs[referenceDb].Contains(x.REFERENCE_PRJ_ID.Value))
                   {
                       return true;
                   }
                   if (SubscribedMatters.ContainsKey(referenceDb) && SubscribedMatters[referenceDb] != null)
                   {
                       var subscribedMatter = SubscribedMatters[referenceDb].FirstOrDefault(y => y.PRJ_ID == x.REFERENCE_PRJ_ID);
                       if (subscribedMatter != null && subscribedMatter.ValidShortcuts.Any())
                       {
                           return true;
                       }
                   }
                   return false;
               }).Select(x => makeReferenceInfo(x)).ToList();
           }
           else
           {
               TaskGroupUtils.FinishTask(TaskDesc.Group_id);
           }
           TaskGroupUtils.FinishTask(TaskDesc.Group_id);
           if (abortCheck()) return;
           if(MyFavorites != null)
           {
               // Flags the ancestors of each valid shortcut and offline inclusion, so it must run
               // after ValidShortcuts and OfflineInclusions are filled.
               MyFavorites = MarkValidFolders(MyFavorites, stop);
           }
           TaskGroupUtils.FinishTask(TaskDesc.Group_id);
           if (abortCheck()) return;
           if (MyMatters != null)
           {
               MyMatters = MarkValidFolders(MyMatters, stop);
           }
           TaskGroupUtils.FinishTask(TaskDesc.Group_id);
           if (abortCheck()) return;
           if (MyMatters != null)
           {
               foreach (var dbname in SubscribedMatters.Keys)
               {
                   var SubscribedMattersInThatDB = SubscribedMatters[dbname];
                   for (int i = 0; i < SubscribedMattersInThatDB.Count; i++) {
                       if (abortCheck()) return;
                       // The list slot is reassigned, though MarkValidFolders returns the same
                       // object it was given.
                       SubscribedMattersInThatDB[i] = MarkValidFolders(SubscribedMattersInThatDB[i], stop);
                   }
               }
           }
           TaskGroupUtils.FinishTask(TaskDesc.Group_id);
           if (abortCheck()) return;
           foreach(var dbname in Trees.Keys) {
        	  if(Trees[dbname].Any()) {
                  // Removes the old PARENT_OF_INCLUDED and UNMARKED rows of every tree touched in
                  // this run and leaves INCLUDED rows in place. Each batched statement runs in its
                  // own transaction, and the first one that fails ends the task as failed.
                  foreach(var statement in DBManager.BuildStatementsWithNumericInClauses("DELETE FROM DORVIZO_PROJECTS WHERE (SELECTION_STATE = 'PARENT_OF_INCLUDED' OR SELECTION_STATE = 'UNMARKED') AND TREE_ID IN ", Trees[dbname].Distinct()))
                  {
                     var command = statement;
                     if (!DBManager.RunTrans(dbname, db => {
                        db.ExecuteCommand(command);
                        return true;
                     })) {
                     	Success = false;
                     	return;
                     }
                  }
        	  }
           }
           TaskGroupUtils.FinishTask(TaskDesc.Group_id);
           if (abortCheck()) return;
           if(MyFavorites != null) {
               // My Favorites and My Matters rows go to the item database, while each subscribed
               // tree goes to the database it was fetched from.
               if (!InsertProjects(MyFavorites, TaskDesc.Item_db, stop)) {
               	Success = false;
               	return;
               }
            }
           TaskGroupUtils.FinishTask(TaskDesc.Group_id);
           if (abortCheck()) return;
           if(MyMatters != null) {
               if (!InsertProjects(MyMatters, TaskDesc.Item_db, stop)) {
               	Success = false;
               	return;
               }
               TaskGroupUtils.FinishTask(TaskDesc.Group_id);
               if (abortCheck()) return;
               foreach (var dbname in SubscribedMatters.Keys) {
                   foreach (var subtree in SubscribedMatters[dbname])
                   {
                       if (!InsertProjects(subtree, dbname, stop))
                       {
                       	Success = false;
                       	return;
                       }
                   }
               }
           } else {
              TaskGroupUtils.FinishTask(TaskDesc.Group_id);
           }
           TaskGroupUtils.FinishTask(TaskDesc.Group_id);
           Success = true;

           if(log.IsDebugEnabled)
           {
               log.Debug("PostHocPathsTask.InternalPerform() end");
           }
       }

       /// <summary>
       /// Writes one tree's kept rows to dbname_: rows with ShouldKeep set, except offline
       /// inclusions, whose existing INCLUDED rows are left as they are. Existing project items and
       /// rows with the same PRJ_IDs are deleted first, inside the same transaction, so the new
       /// rows do not clash with them. Returns false only when RunTrans reports failure.
       /// </summary>
       internal bool InsertProjects(ProjectsAndWorkspaces Tree_, string dbname_, [NotNull] Func<bool> shouldStop_) {
           var InsertableProjects = Tree_.Projects.Where(x => x.ShouldKeep && !(Tree_.OfflineInclusions.Any(y => y.PRJ_ID == x.Project.PRJ_ID))).Select(x => x.Project).ToList();
           IEnumerable<string> deleteProjectItemsCommands = DBManager.BuildStatementsWithNumericInClauses("DELETE FROM DORVIZO_PROJECT_ITEMS WHERE PRJ_ID IN ", InsertableProjects.Select(x => x.PRJ_ID).Distinct());
           IEnumerable<string> deleteProjectsCommands =  DBManager.BuildStatementsWithNumericInClauses("DELETE FROM DORVIZO_PROJECTS WHERE PRJ_ID IN ", InsertableProjects.Select(x => x.PRJ_ID).Distinct());
           if (!DBManager.RunTrans(dbname_, db => {
               foreach(var command in deleteProjectItemsCommands) {
                   db.ExecuteCommand(command);
               }
               foreach(var command in deleteProjectsCommands) {
                   db.ExecuteCommand(command);
               }
               db.SubmitChanges();
               db.DORVIZO_PROJECTS.InsertAllOnSubmit(InsertableProjects);
               return true;
           })) {
           	return false;
           }
           return true;
       }

       /// <summary>
       /// Marks a row to keep when its LEFT_VISIT..RIGHT_VISIT range encloses that of any valid
       /// shortcut or offline inclusion, so the row is that entry or one of its ancestors. Example:
       /// a row at 1..10 encloses a shortcut at 3..4 (1 &lt;= 3 and 10 &gt;= 4) and is kept, while
       /// a row at 5..6 is not. A null bound makes the lifted comparison false. A stop request
       /// returns at once and leaves later rows unmarked.
       /// </summary>
       internal ProjectsAndWorkspaces MarkValidFolders(ProjectsAndWorkspaces Tree_, [NotNull] Func<bool> shouldStop_) {
           foreach(var Project in Tree_.Projects) {
               foreach(var Shortcut in Tree_.ValidShortcuts.Concat(Tree_.OfflineInclusions).Distinct()) {
                   if(shouldStop_()) {
                       return Tree_;
                   }
                   if(Project.Project.LEFT_VISIT <= Shortcut.LEFT_VISIT && Project.Project.RIGHT_VISIT >= Shortcut.RIGHT_VISIT) {
                       Project.ShouldKeep = true;
                       break;
                   }
               }
           }
           return Tree_;
       }


       /// <summary>
       /// Copies the fields the containment and ID checks use; PRJ_ID is the row's own ID, not its
       /// reference target.
       /// </summary>
       internal ReferenceInfo makeReferenceInfo([NotNull] DORVIZO_PROJECTS x) {
           return new ReferenceInfo{PRJ_ID=x.PRJ_ID,LEFT_VISIT=x.LEFT_VISIT,RIGHT_VISIT=x.RIGHT_VISIT,TYPE=x.TYPE,SUBTYPE=x.SUBTYPE};
       }

       /// <summary>
       /// Collects a tree's shortcut targets (rows with a reference database and a target ID)
       /// grouped by upper-cased database name. Subscription rows (type 0, subtype S) are left out
       /// because those trees are fetched and checked separately. Each target goes into both the
       /// returned map and the shared AllWorkspaces_; duplicates are kept here and removed later
       /// with Distinct. On a stop request the partial map is returned.
       /// </summary>
       internal IDictionary<string, IList<double>> AggregateWorkspaceShortcuts(IList<ProjectInfo> projects_, ref IDictionary<string, IList<double>> AllWorkspaces_, [NotNull] Func<bool> shouldStop_) {
           Dictionary<string,IList<double>> WorkspaceShortcuts = new Dictionary<string,IList<double>>();
           foreach (var workspaceShortcut in projects_.Select(x => x.Project).Where(x => x.REFERENCE_DATABASE != null && x.REFERENCE_PRJ_ID.HasValue).Where(x => !(x.REFERENCE_TYPE == 0 && x.REFERENCE_SUBTYPE == "S")).Select(x => new { PRJ_ID = x.REFERENCE_PRJ_ID, DBNAME = x.REFERENCE_DATABASE.ToUpper() }))
           {
               if (shouldStop_())
               {
                   return WorkspaceShortcuts;
               }
               if (!WorkspaceShortcuts.ContainsKey(workspaceShortcut.DBNAME))
               {
                   WorkspaceShortcuts[workspaceShortcut.DBNAME] = new List<double>();
               }
               WorkspaceShortcuts[workspaceShortcut.DBNAME].Add(workspaceShortcut.PRJ_ID.Value);
               if(!AllWorkspaces_.ContainsKey(workspaceShortcut.DBNAME)) {
                   AllWorkspaces_[workspaceShortcut.DBNAME] = new List<double>();
               }
               AllWorkspaces_[workspaceShortcut.DBNAME].Add(workspaceShortcut.PRJ_ID.Value);
           }
           return WorkspaceShortcuts;
       }

       static private object m_locker = new object();
       private readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(SyncTask));

       /// <summary>
       /// {0} is filled from the parameter array passed with ExecuteQuery; the query returns the
       /// IDs of rows already marked INCLUDED in one tree.
       /// </summary>
       private static readonly string ms_offlineinclusions = "SELECT PRJ_ID FROM DORVIZO_PROJECTS WHERE TREE_ID = {0} AND SELECTION_STATE = 'INCLUDED' ";
       /// <summary>
       /// Default that never stops; InternalPerform replaces it with its abort check before any
       /// helper reads it.
       /// </summary>
       private Func<bool> stop = () => { return false;};


       
       /// <summary>
       /// Fetches the folder tree under nRootFolderID_ from the named DMS database and turns each
       /// folder into a DORVIZO_PROJECTS row with selection state PARENT_OF_INCLUDED and ShouldKeep
       /// false. Returns null when the DMS call fails, the list is null, a stop is requested or the
       /// tree is empty. In the empty case the root's local project and project item rows are
       /// deleted first.
       /// </summary>
       [CanBeNull]
       internal IList<ProjectInfo> getProjects(double nRootFolderID_, [NotNull] string strDatabaseName_, [NotNull] Func<bool> shouldStop_)
       {
           Func<NRLongList> getLongList = () =>
                                {
                                    NRLongList NRLongList = new NRLongListClass();

                                    // The root ID is a double elsewhere but is cast to int here
                                    // for the COM list.
                                    NRLongList.Push(new NRLongClass { Value = (int)nRootFolderID_ });

                                    return NRLongList;
                                };
           NRFolderExList nrFolderExList = null;
           // BeginningOfTime is passed as the starting point of the delta request.
           if(!DmsComUtils.Call(log, "SelectDeltaFolderTreeFolderList", () => OnlineDMS.Dms.SelectDeltaFolderTreeFolderList(strDatabaseName_, getLongList(), DataComparisonUtils.BeginningOfTime, out nrFolderExList))) {
               if(log.IsDebugEnabled) {
                   log.WarnFormat("Could not run SelectDeltaFolderTreeFolderList for {0} on {1}", nRootFolderID_, strDatabaseName_);
               }
               return null;
           }
           if(nrFolderExList == null || shouldStop_()) {
               return null;
           }
           if (nrFolderExList.Count < 1)
           {
               var deleteCommandProjects = new StringBuilder()
                  .Append("DELETE FROM DORVIZO_PROJECTS")
                  .Append(" WHERE ")
                  .Append("PRJ_ID = ")
                  .Append(nRootFolderID_).ToString();

               var deleteCommandProjectItems = new StringBuilder()
                  .Append("DELETE FROM DORVIZO_PROJECT_ITEMS")
                  .Append(" WHERE ")
                  .Append("PRJ_ID = ")
                  .Append(nRootFolderID_).ToString();
               
               DBManager.RunTrans(strDatabaseName_, delegate(Iman db)
               {
                  db.ExecuteCommand(deleteCommandProjects);
                  db.ExecuteCommand(deleteCommandProjectItems);
                  return true;
               });

               return null;
           }
            
           return DmsComUtils.ToEnum(nrFolderExList).Select(p => new ProjectInfo { Project=DmsComTranslation.ToDb(p, "PARENT_OF_INCLUDED"), ShouldKeep = false }).ToList();
       }
    }
}
