using System;
using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Server address and sign-in token of a connection; OnURLChanged is raised when the address
    /// changes.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class WConnector : IWConnector
    {
        private string _url;

        public virtual string Url
        {
            get { return _url; }
            set
            {
                bool changed = string.Compare(_url?.TrimEnd('/'), value?.TrimEnd('/'), StringComparison.OrdinalIgnoreCase) != 0;
                _url = value;
                if (changed)
                    OnURLChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual string RestUrl { get; set; }

        public virtual string CustomerRestEndPoint { get; set; }

        public virtual object Token { get; set; }

        public virtual DateTime TokenExpiry { get; set; }

        /// <summary>
        /// A token is expired once its expiry time has passed; no expiry time counts as expired.
        /// </summary>
        public virtual bool IsTokenExpired
        {
            get { return TokenExpiry <= DateTime.Now; }
        }

        public event EventHandler OnURLChanged;
    }
}
