/*
 * Adapts an Enterprise Library cache manager, looked up by name, to ICacheProvider by forwarding
 * each call to it.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Caching;

namespace WeldeVik.NoBrainer
{
  public class EntLibCache : ICacheProvider
  {
    /// <summary>
    /// Static, so every instance shares the manager chosen by the most recent constructor call.
    /// </summary>
    private static ICacheManager _CacheManager;

    public EntLibCache(string cacheManagerName)
    {
      _CacheManager = CacheFactory.GetCacheManager(cacheManagerName);
    }

    public object Get(string key)
    {
      return _CacheManager.GetData(key);
    }

    public void Set(string key, object value)
    {
      // Any existing entry is removed first, and then the new value is added.
      if (_CacheManager.Contains(key)) _CacheManager.Remove(key);

      this.Add(key, value);
    }

    public void Add(string key, object value)
    {
      _CacheManager.Add(key, value);
    }

    public bool Contains(string key)
    {
      return _CacheManager.Contains(key);
    }

    public void Flush()
    {
      _CacheManager.Flush();
    }

    public void Remove(string key)
    {
      _CacheManager.Remove(key);
    }
  }
}
