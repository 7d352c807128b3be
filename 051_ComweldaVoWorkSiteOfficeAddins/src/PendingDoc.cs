/*
 * Holds the state of one pending file: its full path and flags for read-only, undo checkout,
 * modify-time sync, forced autoversioning after close, new version or document, and clipboard
 * reset. It also holds a close-attempt counter. All properties are plain get/set with no
 * validation, so they hold whatever callers assign. Flags start false, the counter starts at 0 and
 * the path starts null.
 */
using System;

namespace Com.weldaVo.WorkSiteOfficeAddins
{
    class PendingDoc : Interfaces.IPendingFile
    {
        /// <summary>
        /// Only code in the same assembly can read or change this counter through CloseAttempts,
        /// since that property is internal. It starts at 0 and never changes on its own; callers
        /// increment or reset it.
        /// </summary>
        private Int32 _closeAttempts = 0;
        private String _fullName;
        private Boolean _readOnly;
        private Boolean _undoCheckout;
        private Boolean _syncFileModifyTime;
        private Boolean _forceAutoversionAfterClose;
        private Boolean _newVersionOrDocument;
        private Boolean _resetClipboard;

        internal Int32 CloseAttempts
        {
            get
            {
                return _closeAttempts;
            }
            set
            {
                _closeAttempts = value;
            }
        }

        /// <summary>
        /// May be null until assigned; no check is made on the path's form.
        /// </summary>
        public String FullName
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

        public Boolean ReadOnly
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

        public Boolean UndoCheckout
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

        public Boolean SyncFileModifyTime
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

        public Boolean ForceAutoversionAfterClose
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

        public Boolean NewVersionOrDocument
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

        public Boolean ResetClipboard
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
