/*
 * A mutable record of one pending file: its full name, flags that affect how it is handled, and a
 * count of close attempts. It implements Interfaces.IPendingFile, and every property simply reads
 * or writes its backing field.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    internal class PendingDoc : Interfaces.IPendingFile
    {
        private int _closeAttempts;
        /// <summary>
        /// Starts at 0. It has no limit or reset of its own, so whatever code increments it decides
        /// when to stop.
        /// </summary>
        internal int CloseAttempts
        {
            get
            {
                return _closeAttempts;
            } set
            {
                _closeAttempts = value;
            }
        }

        private string _fullName;
        /// <summary>
        /// Unset means null. No path check or normalization is done here.
        /// </summary>
        public string FullName
        {
            get
            {
                return _fullName;
            }

            set
            {
                _fullName = value;
            }
        }

        private bool _readOnly;
        /// <summary>
        /// All boolean flags start false until set.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
            }
        }

        private bool _undoCheckout;
        public bool UndoCheckout
        {
            get
            {
                return _undoCheckout;
            }
            set
            {
                _undoCheckout = value;
            }
        }

        private bool _syncFileModifyTime;
        public bool SyncFileModifyTime
        {
            get
            {
                return _syncFileModifyTime;
            }
            set
            {
                _syncFileModifyTime = value;
            }
        }

        private bool _forceAutoversionAfterClose;
        public bool ForceAutoversionAfterClose
        {
            get
            {
                return _forceAutoversionAfterClose;
            }
            set
            {
                _forceAutoversionAfterClose = value;
            }
        }

        private bool _newVersionOrDocument;
        public bool NewVersionOrDocument
        {
            get
            {
                return _newVersionOrDocument;
            }
            set
            {
                _newVersionOrDocument = value;
            }
        }

        private bool _resetClipboard;
        public bool ResetClipboard
        {
            get
            {
                return _resetClipboard;
            }
            set
            {
                _resetClipboard = value;
            }
        }
    }
}
