/*
 * Holds a progress snapshot for one group (status, done and total task counts, name, priority, ID
 * and object type) and exposes it to COM callers as read-only values. Each public getter returns a
 * matching internal auto-property, so code in the same assembly writes the state through the
 * internal setters while outside callers can only read it.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Com.Jaldenex.MobileMode.Interfaces;


namespace Com.Jaldenex.MobileMode.OffSite.Tasks
{
    /// <summary>
    /// AutoDispatch gives COM callers a late-bound, dispatch-only class interface, and Serializable
    /// lets instances be serialized along with their internal backing values.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [DefaultMember("Name"), Serializable]
    [ComVisible(true)]
    public class OSProgressGroup : IOSProgressGroup
    {
        public OSProgressStatus Status 
        {
            get
            {
                return InternalStatus;
            }
        }

        /// <summary>
        /// Done and total counts are returned as stored; nothing here keeps done within total.
        /// </summary>
        public int TasksDone
        {
            get
            {
                return InternalTasksDone;
            }
        }

        public int TasksTotal
        {
            get
            {
                return InternalTasksTotal;
            }
        }
        public string GroupName
        {
            get
            {
                return InternalGroupName;
            }
        }
        public int Priority
        {
            get {
                return InternalPriority;
            }
        }
        public int GroupID
        {
            get
            {
                return InternalGroupID;
            }
        }
        public int ObjectType
        {
            get
            {
                return InternalObjectType;
            }
        }
        public void MovePriorityUp()
        {
            throw new NotImplementedException();
        }
        public void MovePriorityDown()
        {
            throw new NotImplementedException();
        }
        public void Cancel()
        {
            throw new NotImplementedException();
        }

        #region Internals

        internal OSProgressStatus InternalStatus { get; set; }
        internal int InternalTasksDone { get; set; }
        internal int InternalTasksTotal { get; set; }
        internal string InternalGroupName { get; set; }
        internal int InternalPriority { get; set; }

        internal int InternalGroupID { get; set; }
        internal int InternalObjectType { get; set; }
        /// <summary>
        /// Item ID and database name have no public getter, so only same-assembly code can read
        /// them.
        /// </summary>
        internal int InternalItemID { get; set; }
        internal string InternalDatabaseName { get; set; }

        #endregion

        
    }
}
