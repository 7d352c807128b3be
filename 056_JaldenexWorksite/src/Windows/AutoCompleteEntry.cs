/*
 * Serializable auto-complete item: a display name plus the strings it matches on. When no match
 * list is stored, the list falls back to a one-element array holding the display name.
 */
using System;

namespace Jaldenex.Worksite.Windows
{
    [Serializable]
    public class AutoCompleteEntry : IAutoCompleteEntry
    {
        public string[] MatchStrings
        {
            get
            {
                // The fallback is stored on first read, so later DisplayName changes do not update
                // it. Passing an explicit null list triggers this fallback, but calling the
                // constructor with no extra arguments stores an empty array instead.
                if (matchStrings == null)
                {
                    matchStrings = new string[] { DisplayName };
                }
                return matchStrings;
            }
        }

        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }
        }

        private string displayName = string.Empty;

        private string[] matchStrings = null;

        public AutoCompleteEntry()
        {
        }

        public AutoCompleteEntry(string name, params string[] matchList)
        {
            displayName = name;
            matchStrings = matchList;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
