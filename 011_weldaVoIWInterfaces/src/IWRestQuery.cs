using System.Collections.Generic;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWRestQuery : IEnumerable<KeyValuePair<string, string>>
#else
    public interface IWRestQuery : IEnumerable<KeyValuePair<string, string>>
#endif
    {
        IWRestQuery Add(string name, string value);
        IWRestQuery Add(string name, bool value);
        IWRestQuery Add(string name, int value);
    }
}
