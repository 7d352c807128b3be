using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWRestAgentStatus
#else
    public interface IWRestAgentStatus
#endif
    {
        int LastReturnCode { get; }
        string LastRequestError { get; }
        Exception LastRequestException { get; }
        string LastResponse { get; }
    }
}
