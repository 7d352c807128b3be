/*
 * Holds a named option with an ApplyToAll flag and a collection of name/value keys; a new option
 * starts with an empty name, ApplyToAll true and an empty WSOptionKeys.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using WeldaVo;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    [Serializable]
    [ComVisible(true),
    ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSOption"),
    ClassInterface(ClassInterfaceType.None),
    DefaultMember("Name"),
    Guid("690BA61E-8F83-41e6-9F85-A2E7092AE558")]
    public sealed class WSOption : IWSOption
    {
        private string _sName;
        private bool _applyToAll;
        private IWSOptionKeys _wSOptionKeys;

        //===================================================================
        public WSOption()
        {
            _sName="";
            _applyToAll = true;
            _wSOptionKeys = new WSOptionKeys();
        }

        //===================================================================
        public string Name 
        { 
            get{ return _sName;} 
            // Null is ignored and the previous name kept; other values are trimmed, e.g. " Save "
            // becomes "Save".
            set{ if (value != null) _sName = value.Trim();} 
        }

        //===================================================================
        public bool ApplyToAll
        {
            get { return _applyToAll; }
            set { _applyToAll = value; }
        }

        //===================================================================
        public IWSOptionKeys OptionNameValueCollection
        { 
            get{return _wSOptionKeys;} 
            // Replaces the collection created by the constructor; a null value is stored as given.
            set{_wSOptionKeys=value;} 
        }
    }
}
