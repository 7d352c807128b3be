namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWVersionFormProperties : IWBaseSaveFormProperties, IWBaseFormProperties
#else
    public interface IWVersionFormProperties : IWBaseSaveFormProperties, IWBaseFormProperties
#endif
    {
        string DocID { get; set; }
    }
}
