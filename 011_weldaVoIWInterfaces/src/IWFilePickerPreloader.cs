namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Interface for creating server component with web server preloaded
    /// </summary>
    public interface IWFilePickerPreloader
    {
        /// <summary>
        /// Load web server with parameters, WebServer and AppTypeMapping
        /// </summary>
        /// <param name="server"></param>
        void Load(IWWeldaVoServer server);
    }
}
