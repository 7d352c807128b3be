namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Reflection;

    #region Command explorer buttons
    /// <summary>
    /// Creates the command buttons for the WorkSite Explorer.
    /// Click on "Worksite" button to expand the menu
    /// </summary>
    [Serializable,
       ClassInterface(ClassInterfaceType.None),
       ComVisible(true),
       ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSCommandButtons"),
       Guid("D9DB983C-63F9-4df2-A0B6-B06C490BEC2C"),
       DefaultMember("Count")]
    public sealed class WSCommandButtons : IWSCommandButtons, IEnumerable
    {
        public WSCommandButtons()
        {
            m_aWSButton = new ArrayList();
            m_aWSButtonHash = new Hashtable();
        }

        /// <summary>
        /// The Count property returns the total number of Command Buttons
        /// </summary>
        public int Count
        {
            get
            {
                // Returns 0 if the list was never created.
                return m_aWSButton?.Count ?? 0;
            }
        }

        /// <summary>
        /// Method for getting Command Button by Index 
        /// </summary>
        public IWSCommandButton ItemByIndex(int index)
        {

            // Only the upper bound is checked here.
            if (index >= m_aWSButton.Count)
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);

            return (IWSCommandButton)m_aWSButton[index];
        }

        /// <summary>
        /// Method for getting Command Button by Name
        /// </summary>
        public IWSCommandButton ItemByName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            string combinedKey = name.Trim().ToLowerInvariant();

            if (m_aWSButtonHash.Contains(combinedKey))
            {
                return (IWSCommandButton)m_aWSButtonHash[combinedKey];
            }

            return null;
        }

        /// <summary>
        /// Method for adding Command Button to Command Buttons
        /// </summary>
        public void Add(IWSCommandButton oWSButton)
        {
            // A button is indexed by Id, or by IdMso when Id is empty. Buttons with neither are
            // silently not added.
            string combinedKey = String.IsNullOrEmpty(oWSButton.Id) ? oWSButton.IdMso : oWSButton.Id;

            if (string.IsNullOrEmpty(combinedKey))
                return;
            combinedKey = combinedKey.ToLowerInvariant();

            // Keys are unique ignoring case, so a duplicate Id throws instead of replacing the
            // existing button.
            if (m_aWSButtonHash.ContainsKey(combinedKey))
                throw new CollectionException(CollectionException.CollectionErrors.ObjectAlreadyExists);

            m_aWSButton.Add(oWSButton);
            m_aWSButtonHash.Add(combinedKey, oWSButton);
        }

        /// <summary>
        /// Method for removing Command Button by Name
        /// </summary>
        public void RemoveByName(string name)
        {
            if (name == null)
                return;

            // Lookup uses the same lower-cased key Add stored. Add does not trim, but the setters
            // on WSCommandButton already trim Id.
            string combinedKey = name.Trim().ToLowerInvariant();

            if (m_aWSButtonHash.ContainsKey(combinedKey))
            {
                IWSCommandButton oWSButton = (IWSCommandButton)m_aWSButtonHash[combinedKey];

                if (m_aWSButton.Contains(oWSButton))
                {
                    m_aWSButton.Remove(oWSButton);
                }

                m_aWSButtonHash.Remove(combinedKey);
            }
        }

        /// <summary>
        /// Method for removing Command Button by Object
        /// </summary>
        public void RemoveByObject(object element)
        {
            if (element == null)
                return;

            if (m_aWSButton.Contains(element))
            {
                IWSCommandButton wSButton = element as IWSCommandButton;
                if (wSButton == null)
                    return;

                // The key is rebuilt from the button's current Id. If Id changed after Add, the
                // hash entry is not found and the list entry is kept.
                string combinedKey = String.IsNullOrEmpty(wSButton.Id) ? wSButton.IdMso : wSButton.Id;
                if (!string.IsNullOrEmpty(combinedKey))
                {
                    m_aWSButtonHash.Remove(combinedKey.ToLowerInvariant());
                    m_aWSButton.Remove(element);
                }
            }
        }

        /// <summary>
        /// Method for removing Command Button by Index
        /// </summary>
        public void RemoveByIndex(int index)
        {
            if (index >= m_aWSButton.Count)
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);

            IWSCommandButton wSButton = m_aWSButton[index] as IWSCommandButton;
            if (wSButton != null)
            {
                string combinedKey = String.IsNullOrEmpty(wSButton.Id) ? wSButton.IdMso : wSButton.Id;
                if (!string.IsNullOrEmpty(combinedKey))
                    m_aWSButtonHash.Remove(combinedKey.ToLowerInvariant());
                // The list entry is removed even when no key could be rebuilt, which can leave a
                // hash entry behind.
                m_aWSButton.RemoveAt(index);
            }
        }

        /// <summary>
        /// Method for clearing Command Button
        /// </summary>
        public void Clear()
        {
            if (m_aWSButton != null)
                m_aWSButton.Clear();
            if (m_aWSButtonHash != null)
                m_aWSButtonHash.Clear();
        }

        // Methods on ArrayList
        // 
        //
        // Description:
        // Routine to expose to the interface (for enumeration) the underlying interface
        // of the ArrayList.
        public IEnumerator GetEnumerator()
        {
            return m_aWSButton.GetEnumerator();
        }

        // manage the list of WS Buttons
        private ArrayList m_aWSButton;
        private Hashtable m_aWSButtonHash;  //provide the access with name
    }
    #endregion

}
