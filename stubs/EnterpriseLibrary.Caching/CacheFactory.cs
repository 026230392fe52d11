// Stand-in for the Enterprise Library Caching Application Block (NuGet's EnterpriseLibrary.Caching,
// not served here): only what WeldeVik.NoBrainer.EntLibCache calls, an in-memory cache per name.
using System.Collections.Concurrent;

namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
  public interface ICacheManager
  {
    void Add(string key, object value);
    bool Contains(string key);
    object GetData(string key);
    void Remove(string key);
    void Flush();
  }

  public static class CacheFactory
  {
    private static readonly ConcurrentDictionary<string, ICacheManager> _Managers = new ConcurrentDictionary<string, ICacheManager>();

    public static ICacheManager GetCacheManager(string cacheManagerName)
    {
      // Any name gets a new in-memory cache in this stub, whereas Enterprise Library looks the
      // name up in configuration and fails on an unconfigured one.
      return _Managers.GetOrAdd(cacheManagerName, name => new MemoryCacheManager());
    }

    private class MemoryCacheManager : ICacheManager
    {
      private readonly ConcurrentDictionary<string, object> _Items = new ConcurrentDictionary<string, object>();

      public void Add(string key, object value)
      {
        _Items[key] = value;
      }

      public bool Contains(string key)
      {
        return _Items.ContainsKey(key);
      }

      public object GetData(string key)
      {
        object value;
        return _Items.TryGetValue(key, out value) ? value : null;
      }

      public void Remove(string key)
      {
        object value;
        _Items.TryRemove(key, out value);
      }

      public void Flush()
      {
        _Items.Clear();
      }
    }
  }
}
