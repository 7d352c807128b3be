/*
 * COM-visible option with a name, an apply-to-all flag and a key collection that starts as an
 * empty WOptionKeys and can be replaced through its setter.
 */
using weldaVo.IWInterfaces;
using System;
using System.Runtime.InteropServices;

namespace weldaVo.iwObjects
{
    [Serializable()]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("B4D35ED6-849C-41AA-B1BC-14099A503F51")]
    [ComVisible(true)]
    [ProgId("weldaVo.iwObjects.WOption")]
    public sealed class WOption : IWOption
    {
        IWOptionKeys _wSOptionKeys;

        public WOption()
        {
            _wSOptionKeys = new WOptionKeys();
        }

        #region IWOption Members

        public string Name
        {
            set;
            get;
        }

        public bool ApplyToAll
        {
            set;
            get;
        }

        public IWOptionKeys OptionNameValueCollection
        {
            // Any value is accepted here, including null, and it replaces the collection created
            // in the constructor.
            set { _wSOptionKeys = value; }
            get { return _wSOptionKeys; }
        }

        #endregion
    }
}
