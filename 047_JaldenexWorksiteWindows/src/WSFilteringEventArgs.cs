/*
 * Carries filter values keyed by profile attribute ID, plus a SearchWithin flag, as event data;
 * filters start as an empty dictionary that Add fills or the Filters setter replaces.
 */
using System;
using System.Collections.Generic;
using Com.Jaldenex.WorkSite.weldaVo;

namespace Jaldenex.Worksite.Windows
{
    public class WSFilteringEventArgs : EventArgs
    {
        private Dictionary<imProfileAttributeID, object> _filters;
        private bool _bSearchWithin;

        public WSFilteringEventArgs()
        {
            _filters = new Dictionary<imProfileAttributeID, object>();
        }

        public Dictionary<imProfileAttributeID, object> Filters
        {
            get { return _filters; }
            set { _filters = value; }
        }

        public bool SearchWithin
        {
            get { return _bSearchWithin; }
            set { _bSearchWithin = value; }
        }

        public void Add(imProfileAttributeID key, object value)
        {
            // Dictionary.Add throws ArgumentException when the key is already present, so each
            // attribute takes one value here; Filters[key] = value overwrites instead.
            _filters.Add(key, value);
        }
    }
}
