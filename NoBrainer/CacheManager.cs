using System.Configuration;

namespace WeldeVik.NoBrainer
{
  public class CacheManager
  {
    #region Private Class Methods

    /// <summary>
    /// Represents the Instance of CacheManager
    /// </summary>
    private static ICacheProvider _Cache;

    #endregion

    #region Public Class Methods

    public static ICacheProvider Instance
    {
      get
      {
        return _Cache;
      }
      // Instance stays null until this setter runs.
      internal set
      {
        // Is caching enabled?
        bool isCachingEnabled;
        // Only a setting that parses as false gives NoCache; a missing or unparsable value keeps
        // the given provider. For example, "False" disables caching.
        _Cache = bool.TryParse(ConfigurationManager.AppSettings[Constants.CachingEnabled], out isCachingEnabled) && !isCachingEnabled
          ? new NoCache()
          : value;
      }
    }

    /// <summary>
    /// Returns a cache key for the control list of a page
    /// </summary>
    /// <returns></returns>
    public static string ControlList(string pageName)
    {
      // The prefix keeps page keys apart from CmsMvcXml keys, e.g. "ControlList=Home".
      return "ControlList=" + pageName;
    }

    /// <summary>
    /// Returns a cache key for the CmsMvcXml file
    /// </summary>
    /// <returns></returns>
    public static string CmsMvcXml(string fullPath)
    {
      return "CmsMvcXml=" + fullPath;
    }

    #endregion
  }
}
