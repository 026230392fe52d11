namespace WeldeVik.NoBrainer
{
  /// <summary>
  /// Contract with the engine to provide implementation to MVC Engine.
  /// </summary>
  public interface ICacheProvider
  {
    object Get(string key);
    /// <summary>
    /// Set replaces any existing entry; Get returns null on a miss.
    /// </summary>
    void Set(string key, object value);
    bool Contains(string key);
    void Flush();
    void Remove(string key);
  }
}
