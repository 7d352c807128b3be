// WorkSiteEmailManagement.CandidateList: the list of suggestions the shell's
// autocomplete reads (IEnumString) for the send-and-file dialog's custom-field boxes; the dialog replaces it as the
// user types.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace WorkSiteEmailManagement
{
    public class CandidateList : IEnumString
    {
        private string[] _candidates;
        private int _current;

        public CandidateList(string[] candidates)
        {
            _candidates = candidates ?? new string[0];
        }

        /// <summary>New suggestions; enumeration starts again from the first.</summary>
        public void ReplaceCandidateList(string[] candidates)
        {
            _candidates = candidates ?? new string[0];
            _current = 0;
        }

        public int Next(int celt, string[] rgelt, IntPtr pceltFetched)
        {
            int fetched = 0;
            while (fetched < celt && _current < _candidates.Length)
            {
                rgelt[fetched++] = _candidates[_current++];
            }
            if (pceltFetched != IntPtr.Zero)
                Marshal.WriteInt32(pceltFetched, fetched);
            return fetched == celt ? 0 : 1;
        }

        public int Skip(int celt)
        {
            _current += celt;
            if (_current > _candidates.Length)
            {
                _current = _candidates.Length;
                return 1;
            }
            return 0;
        }

        public void Reset()
        {
            _current = 0;
        }

        public void Clone(out IEnumString ppenum)
        {
            CandidateList copy = new CandidateList(_candidates);
            copy._current = _current;
            ppenum = copy;
        }
    }
}
