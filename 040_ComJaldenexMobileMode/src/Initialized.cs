using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode
{
    /// <summary>
    /// Life state of an IManObjectBase: built, initialized (usable), disposed. AssertInitialized guards every member
    /// that reads the object's data.
    /// </summary>
    internal class Initialized
    {
        enum State { Created, Initialized, Disposed }

        volatile State m_State = State.Created;

        internal bool IsInitialized
        {
            get { return m_State == State.Initialized; }
        }

        internal void SetInitialized()
        {
            m_State = State.Initialized;
        }

        internal void SetDisposed()
        {
            m_State = State.Disposed;
        }

        internal void AssertInitialized()
        {
            if (m_State != State.Initialized)
            {
                throw new ApplicationStateException(ApplicationStateException.AppStates.ObjectNotInitialized);
            }
        }
    }

    public partial class ContentsBase
    {
        /// <summary>Which collection a ContentsBase stands for; chooses how it is filled.</summary>
        public enum ContentsType
        {
            DocumentContents,
            Versions,
            RelatedDocuments,
            Search,
            WorkAreaWorklist,
            WorkAreaCheckedOutList,
            WorkAreaModifiedDocuments
        }
    }
}
