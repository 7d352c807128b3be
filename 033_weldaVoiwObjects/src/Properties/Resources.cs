namespace weldaVo.iwObjects.Properties
{
    /// <summary>
    /// Resources of this assembly (weldaVo.iwObjects.Properties.Resources.resources).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("weldaVo.iwObjects.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Icon weldaVo
        {
            get
            {
                object obj = ResourceManager.GetObject("weldaVo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
