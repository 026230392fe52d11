namespace WeldeVik.NoBrainer
{
  /// <summary>
  /// Used when caching is disabled: every lookup misses and every write is discarded.
  /// </summary>
  public class NoCache : ICacheProvider
  {
    public object Get(string key)
    {
      // Always tell the engine that cache does not contain this key.
      return null;
    }

    public void Set(string key, object value)
    {
      // Disabled
    }

    public bool Contains(string key)
    {
      // Disabled
      return false;
    }

    public void Remove(string key)
    {
      // Disabled
    }

    public void Flush()
    {
      // Disabled
    }
  }
}
