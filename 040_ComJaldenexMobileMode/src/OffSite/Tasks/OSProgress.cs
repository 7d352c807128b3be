using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Com.Jaldenex.MobileMode.Interfaces;

namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    /// <summary>
    /// Collects information about the offsite/online process taking place.
    /// </summary>
    [DefaultMember("Name"), ClassInterface(ClassInterfaceType.AutoDispatch), ComVisible(true), Serializable]
    public class OSProgress : IOSProgress
    {
        #region IOSProgress Members

        /// <summary>Gets the status.</summary>
        public OSProgressStatus Status
        {
            get
            {
                return InternalStatus;
            }
        }

        /// <summary>Gets the tasks done.</summary>
        public int TasksDone
        {
            get
            {
                // Nothing here keeps TasksDone at or below TasksTotal. For example, 3 done of 12
                // is 25%. Both are 0 after Clear, so a caller working out a ratio must handle a
                // zero total.
                return InternalTasksDone;
            }
        }

        /// <summary>Gets the tasks total.</summary>
        public int TasksTotal
        {
            get
            {
                return InternalTasksTotal;
            }
        }

        /// <summary>
        /// Gets the group id.
        /// </summary>
        public int GroupID
        {
            get
            {
                return InternalGroupID;
            }
        }

        /// <summary>
        /// Gets the name of the current group.
        /// </summary>
        public string CurrentGroupName
        {
            get
            {
                return InternalCurrentGroupName;
            }
        }

        /// <summary>
        /// Gets group with specified group id.
        /// </summary>
        /// <param name="GroupID_">The group id.</param>
        /// <returns>Group with specified group id</returns>
        public IOSProgressGroup GetGroupByID(int GroupID_)
        {
            // Groups stays null until it is assigned after construction or Clear, so this check
            // returns null instead of letting Where throw on a null source.
            if (Groups == null)
            {
                return null;
            }
            else
            {
                // An unknown id gives null. If two groups share an id, the first one in list order
                // is returned.
                return Groups.Where(x => x.GroupID == GroupID_).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns an enumerable of all associated progress groups.
        /// </summary>
        /// <returns>Collection of progress groups</returns>
        public IEnumerable GetProgressGroups()
        {
            // This returns the Groups list itself, not a copy, and it is null after construction
            // or Clear, so callers must check for null.
            return Groups;
        }

        #endregion

        #region Internal members

        /// <summary>Internal status property</summary>
        internal OSProgressStatus InternalStatus { get; set; }

        /// <summary>Internal tasks done property</summary>
        internal int InternalTasksDone { get; set; }

        /// <summary>Internal tasks total property</summary>
        internal int InternalTasksTotal { get; set; }

        /// <summary>Internal group id property</summary>
        internal int InternalGroupID { get; set; }

        /// <summary>
        /// Internal individual progress groups
        /// </summary>
        internal IList<IOSProgressGroup> Groups { get; set; }

        /// <summary>
        /// Internal current group name property.
        /// </summary>
        internal string InternalCurrentGroupName { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="OSProgress"/> with default/empty values.
        /// </summary>
        public OSProgress() { Clear(); }

        /// <summary>
        /// Sets the value of <see cref="TasksDone"/> to 0, <see cref="TasksTotal"/> to 0, <see cref="GroupID"/> to 1, <see cref="Groups"/> to null, and <see cref="Status"/> to <code>OSProgressStatus.Starting</code>.
        /// </summary>
        internal void Clear()
        {
            InternalStatus = OSProgressStatus.Starting;
            InternalTasksDone = 0;
            InternalTasksTotal = 0;
            // Group numbering starts at 1. Clear leaves InternalCurrentGroupName unchanged, so it
            // keeps the previous group's name.
            InternalGroupID = 1;
            Groups = null;
        }
    }
}
