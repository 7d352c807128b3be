namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Additional properties exposed through IWFormServerList
    /// </summary>
    public interface IWFormServerEx
    {
        string WebUrlPrefix { get; }
    }
}
