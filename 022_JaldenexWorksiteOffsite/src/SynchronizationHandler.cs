/*
 * Declares a handler class whose constructor takes a DMS object but keeps nothing, and
 * CSyncProgressGroup, a record of one sync group's ID, name, status, percentage and object type
 * that the progress form lists and updates.
 */
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode.Interfaces; //iMobileMode Interfaces


namespace Jaldenex.Worksite.Offsite
	{
	/// <summary>
	/// Sample implementation of ISynchronizationHandler
	/// </summary>
	public partial class SynchronizationHandler : ISynchronizationHandler
		{
		/// <summary>
		/// Public constructor
		/// </summary>
		public SynchronizationHandler(IManDMS dms)
			{			
			}
		}
	/// <summary>
	/// SyncProgressGroup class implementation
	/// </summary>
    public class CSyncProgressGroup
    {
        private int _groupID;
        private string _groupName;
        private OSProgressStatus _progressStatus;
        private int _percent;
        /// <summary>
        /// Stays OBJ_NULL until set; the progress form has no icon case for it, so such a row gets
        /// no ImageIndex.
        /// </summary>
        private OSObjectType _type = OSObjectType.OBJ_NULL;

        public CSyncProgressGroup(int id, string name)
        {
            _groupID = id;
            _groupName = name;
        }

        public int GroupID { get { return _groupID; } }

        public string GroupName { get { return _groupName; } }

        /// <summary>
        /// Can be changed after creation; the progress form reads it again when asked to refresh a
        /// group's row.
        /// </summary>
        public OSProgressStatus ProgressStaus
        {
            set { _progressStatus = value; }

            get { return _progressStatus; }
        }

        public int Percentage
        {
            get { return _percent; }

            set { _percent = value; }
        }

        public OSObjectType ObjectType
        {
            get { return _type; }

            set { _type = value; }
        }
    }
}
