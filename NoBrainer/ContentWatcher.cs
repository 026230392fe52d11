using System.IO;
using System.Web;
using System.Web.Caching;

using WeldeVik.NoBrainer;

namespace WeldeVik.NoBrainer
{
  /// <summary>
  /// <para>Declared as internal because it does not need to be used by client.</para>
  /// </summary>
  internal class ContentWatcher
  {
    // Declaration
    private readonly FileSystemWatcher _Watcher;
    public delegate void ChangeNotify(ContentWatcher sender, ContentWatcherEventArgs e);
    public event ChangeNotify OnChangeNotify;

    private readonly string _Directory = string.Empty;
    private readonly string _FileFilter = string.Empty;

    /// <summary>
    /// Default constructor
    /// </summary>
    /// <param name="cmsXmlDirectory"></param>
    /// <param name="fileFilter"></param>
    public ContentWatcher(string cmsXmlDirectory, string fileFilter)
    {
      _Directory = cmsXmlDirectory;
      _FileFilter = fileFilter;

      // Make a reference to a directory
      _Watcher = new FileSystemWatcher(_Directory, _FileFilter);

      // Watch for changes in LastAccess and LastWrite times, and
      // the renaming of files or directories.
      _Watcher.NotifyFilter = NotifyFilters.FileName
                                 | NotifyFilters.DirectoryName
                                 | NotifyFilters.Attributes
                                 | NotifyFilters.Size 
                                 | NotifyFilters.LastWrite
                                 | NotifyFilters.LastAccess
                                 | NotifyFilters.CreationTime;

      // Watch all
      _Watcher.IncludeSubdirectories = true;

      // OK
      _Watcher.EnableRaisingEvents = true;

      // Add event handlers.
      _Watcher.Changed += new FileSystemEventHandler(_Watcher_Changed);
    }

    /// <summary>
    /// Only Changed is subscribed, so files that are created, deleted or renamed raise no
    /// notification.
    /// </summary>
    private void _Watcher_Changed(object sender, FileSystemEventArgs e)
    {
      // With no subscriber, the change is dropped.
      if (OnChangeNotify != null)
      {
        // FullPath is passed on because cache keys are built from the full path.
        OnChangeNotify(this, new ContentWatcherEventArgs() { FilePath = e.FullPath, FileName = e.Name});
      }
    }
  }
}
