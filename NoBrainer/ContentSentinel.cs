using System.Collections.Generic;

namespace WeldeVik.NoBrainer
{
  internal class ContentSentinel
  {
    private static ContentWatcher _Watcher;

    /// <summary>
    /// A second call replaces the static watcher.
    /// </summary>
    public static void Watch(string cmsXmlDirectory, string fileFilter)
    {
      // Create the Watcher
      _Watcher = new ContentWatcher(cmsXmlDirectory, fileFilter);

      // Attach custom event handler
      _Watcher.OnChangeNotify += _Watcher_OnChangeNotify;
    }

    static void _Watcher_OnChangeNotify(ContentWatcher sender, ContentWatcherEventArgs e)
    {
      // Remove the CmsMvcXml for ViewBase now
      CacheManager.Instance.Remove(CacheManager.CmsMvcXml(e.FilePath));
    }
  }
}
