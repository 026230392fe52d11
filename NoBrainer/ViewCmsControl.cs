using System.Linq;

namespace WeldeVik.NoBrainer
{
  /// <summary>
  /// Plain data holder; no property is defaulted or checked, so each may be null.
  /// </summary>
  public class ViewCmsControl
  {
    #region Public Class Fields

    /// <summary>
    /// ID of the control when rendered to the browser to posted to the server
    /// </summary>
    public string ID { get; set; }

    /// <summary>
    /// The style class applied to the UI control
    /// </summary>
    public string CssClass { get; set; }

    /// <summary>
    /// The content to render from Xml
    /// </summary>
    public string Content { get; set; }

    #endregion
  }
}
