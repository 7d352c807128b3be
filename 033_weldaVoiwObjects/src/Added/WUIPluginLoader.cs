namespace weldaVo.iwObjects
{
    /// <summary>
    /// Finds a UI plug-in that replaces one of this part's forms. No plug-in is installed with
    /// this build, so Load gives null and callers use their built-in forms.
    /// </summary>
    public static class WUIPluginLoader
    {
        public static T Load<T>() where T : class
        {
            return null;
        }
    }
}
