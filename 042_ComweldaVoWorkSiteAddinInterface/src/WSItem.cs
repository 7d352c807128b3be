/*
 * Holds a name/value pair used as an option key, with an optional lookup key, a caption and a
 * caching option; Name and Key are trimmed on set with null kept as null, while Caption is stored
 * as given.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using WeldaVo;

namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    [Serializable]
    [ComVisible(true),
    ProgId("Com.weldaVo.WorkSiteAddinInterfaces.WSItem"),
    ClassInterface(ClassInterfaceType.None),
    DefaultMember("Name"),
    Guid("B65D736C-9F95-48bc-A5AB-29C9047667FC")
    ]
    public sealed class WSItem : IWSItem
    {
        private string m_sName;
        private string m_sKey;
        private object m_oObject;
        private EnumCachingOption m_enumCacheOption;
        private string m_strCaption;

        //===================================================================
        public WSItem()
        {
            // Empty rather than null, so a default item has a non-null but empty Name, which
            // WSOptionKeys.Add still skips.
            m_sName = "";
            m_oObject = null;
            m_enumCacheOption = Com.weldaVo.WorkSiteAddinInterfaces.EnumCachingOption.Default;
        }

        //===================================================================
        public WSItem(string name, object obj)
        {
            // Goes through the setters, so the name is trimmed; this constructor does not chain to
            // the parameterless one, so the caching option keeps the enum's zero value and a null
            // name stays null.
            this.Name = name;
            this.Object = obj;
        }

        //===================================================================
        public string Name
        {
            get { return m_sName; }
            set { m_sName = (value == null) ? value : value.Trim(); }
        }

        //===================================================================
        public object Object
        {
            get { return m_oObject; }
            set { m_oObject = value; }
        }

        //===================================================================
        public EnumCachingOption EnumCachingOption
        {
            get { return this.m_enumCacheOption; }
            set { m_enumCacheOption = value; }
        }

        //===================================================================
        public string Key
        {
            get { return this.m_sKey; }
            set { m_sKey = (value == null) ? value : value.Trim(); }
        }

        //===================================================================
        public string Caption
        {
            get
            {
                return m_strCaption;
            }
            set
            {
                // Stored without trimming.
                m_strCaption = value;
            }
        }
    }
}
