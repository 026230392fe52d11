using System;

namespace WeldeVik.NoBrainer
{
  /// <summary>
  /// <para>Declared as internal because it does not need to be used by client.</para>
  /// </summary>
  internal class ContentWatcherEventArgs : EventArgs
  {
    /// <summary>
    /// FileName to which the Watcher notification responds to
    /// </summary>
    public string FileName { get; set; }

    /// <summary>
    /// FilePath to which the Watcher notification responds to
    /// </summary>
    public string FilePath { get; set; }
  }
}
