using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using weldaVo.IWInterfaces;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// Query parameters of a REST request, in the order added. ToString gives the encoded query
  /// string without the leading '?'.
  /// </summary>
  public class WRestApiQuery : IWRestQuery
  {
    private readonly List<KeyValuePair<string, string>> _items = new List<KeyValuePair<string, string>>();

    public IWRestQuery Add(string name, string value)
    {
      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException("name");
      }
      _items.Add(new KeyValuePair<string, string>(name, value ?? string.Empty));
      return this;
    }

    public IWRestQuery Add(string name, bool value)
    {
      return Add(name, value ? "true" : "false");
    }

    public IWRestQuery Add(string name, int value)
    {
      return Add(name, value.ToString());
    }

    /// <summary>
    /// Adds every parameter of another query; null adds nothing.
    /// </summary>
    public IWRestQuery Add(IWRestQuery query)
    {
      if (query != null)
      {
        foreach (KeyValuePair<string, string> kv in query)
        {
          Add(kv.Key, kv.Value);
        }
      }
      return this;
    }

    public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _items.GetEnumerator();
    }

    public override string ToString()
    {
      return string.Join("&", _items.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
    }
  }
}
