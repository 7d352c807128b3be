namespace Jaldenex.Worksite.Windows
{
    /// <summary>
    /// Customized Accessibility Object
    /// </summary>
    internal class WSGridControlAccessibleObject :
                        System.Windows.Forms.Control.ControlAccessibleObject
    {
        /// <summary>
        ///  Value holder
        /// </summary>
        private string m_strVal = string.Empty;

        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="owner">Owner WSGridControl</param>
        public WSGridControlAccessibleObject(WSGridControl owner) :
              base((System.Windows.Forms.Control)owner)
        {
        }

        /// <summary>
        ///  Value
        /// </summary>
        public override string Value
        {
            // The base Value is replaced by a stored string, so accessibility clients read back
            // whatever was last assigned, starting as an empty string.
            get { return m_strVal; }
            set { m_strVal = value; }
        }
    }
}
