namespace Com.weldaVo.WorkSiteOfficeAddins
{
    /// <summary>
    /// Values are implicit (0, 1, 2 in declaration order), so reordering or inserting members
    /// changes any stored or compared numbers.
    /// </summary>
    internal enum EnumIntegrationMode
    {
        wsActiveMode,
        wsPassiveMode,
        wsMixedMode,
        // names other callers use: the active-document mode is the active mode; no integration at all
        IM_ACTIVEDOC_MODE = wsActiveMode,
        INTEGRATE_NONE = 3
    }
}
