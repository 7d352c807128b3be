/*
 * Wraps a document after check-in as a COM-visible result that reports success: error code 0, no
 * error list or message, and the document as Result. GetFor builds a new instance on every call,
 * with a null moniker and no cache lookup, unlike the cached object types.
 */
using System;

using Com.Jaldenex.WorkSite.weldaVo;

namespace Com.Jaldenex.MobileMode
{
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Reflection.DefaultMember("Caption")]
    public partial class CheckinResult :
        IManObjectBase,
        IManCheckinResult,
        IManObject
    {
        static CheckinResult()
        {
            s_Types = new IManObjectTypeClass(Com.Jaldenex.WorkSite.weldaVo.imObjectType.imCheckinResult);
        }

        /// <summary>
        /// Marked initialized at once, since every member returns a fixed value or the document
        /// passed in.
        /// </summary>
        private CheckinResult(Database db, Document doc)
            : base(s_Types, null)
        {
            m_Document = doc;
            m_Databased = new Com.Jaldenex.MobileMode.Mixins.Databased(db);
            SetInitialized();
        }

        internal static CheckinResult GetFor(Database db, Document d)
        {
            return(new CheckinResult(db, d));
        }


        #region IManCheckinResult Members

        public int ErrorCode
        {
            get { return 0; }
        }

        public IManProfileErrors ErrorList
        {
            get { return null; }
        }

        public IManDocument Result
        {
            get { return m_Document; }
        }

        public string ErrorMessage
        {
            get { return null; }
        }

        public bool Succeeded
        {
            get { return true; }
        }

        #endregion
    }
}
