namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWSaveFormProperties : IWBaseSaveFormProperties, IWBaseFormProperties
#else
    public interface IWSaveFormProperties : IWBaseSaveFormProperties, IWBaseFormProperties
#endif
    {
        string LocalFileName { get; set; }
        string SaveFileName { get; set; }
        string NewButton { get; set; }
    }
}
