/*
 * Serves stitched pages: NoBrainerProcessor reads the path that Engine.Handle put in the query
 * string, resolves it under the application root, rejects paths outside it or without a stitching
 * extension, and parses the file as page markup. The helper classes turn message strings into
 * guard clauses and flatten control trees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Xml.Linq;

namespace WeldeVik.NoBrainer
{
  internal sealed class ViewControl
  {
    #region Public Class Fields

    /// <summary>
    /// Actual UI input control
    /// </summary>
    public Control ActualControl { get; set; }

    /// <summary>
    /// The Model Property on the ViewBase instance
    /// </summary>
    public string ModelProperty { get; set; }

    /// <summary>
    /// Value for the Model Property
    /// </summary>
    public string ModelPropertyValue { get; set; }

    /// <summary>
    /// Format object
    /// </summary>
    public string ModelPropertyFormat { get; set; }

    #endregion
  }

  public class NoBrainerProcessor : Page
  {
    private string _Url { get; set; }
    private string _PhysicalFile { get; set; }

    protected override void CreateChildControls()
    {
      var rawUrl = Request.QueryString[Constants.URL];

      String.Format("NoBrainer: QueryString was null for {0}", Request.RawUrl)
        .Null(rawUrl);

      // Drops the leading slash so Path.Combine keeps the application root, since a rooted second
      // path would replace it.
      this._Url = rawUrl.Remove(0, 1);

      String.Format("NoBrainer: QueryString was null for {0}", Request.RawUrl)
        .Null(this._Url);

      var applicationPath = Path.GetFullPath(Request.PhysicalApplicationPath);
      // The trailing separator keeps the StartsWith check below from matching a sibling folder
      // whose name merely begins the same way.
      if (!applicationPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
        applicationPath += Path.DirectorySeparatorChar;

      this._PhysicalFile = Path.GetFullPath(Path.Combine(applicationPath, this._Url));

      // GetFullPath has already collapsed any .. segments, so both a path leaving the root and an
      // unlisted extension end in a 404.
      if (!this._PhysicalFile.StartsWith(applicationPath, StringComparison.OrdinalIgnoreCase) ||
          !Engine.Extensions.Any(extension => Path.GetExtension(this._PhysicalFile).ToLowerInvariant().Contains(extension)))
        throw new HttpException(404, String.Format("NoBrainer: File not found for {0}", Request.RawUrl));

      using (StreamReader sr = new StreamReader(this._PhysicalFile))
      {
        var aspxToStitch = sr.ReadToEnd();
        this.Controls.Add(this.ParseControl(aspxToStitch));

        // Assign form action with an URL
        if (this.Form != null) this.Form.Action = Request.RawUrl;
      }
    }
  }

  public static class ExceptionExtensions
  {
    public static void InvalidOperation(this string message, Action action)
    {
      try
      {
        action();
      }
      catch (Exception innerEx)
      {
        throw new InvalidOperationException(message, innerEx);
      }
    }

    public static void Null(this string message, string text)
    {
      // Empty strings fail too, and the message becomes the exception's parameter name.
      if (String.IsNullOrEmpty(text)) throw new ArgumentNullException(message);
    }

    public static void Trace(this string message)
    {
      if (String.IsNullOrWhiteSpace(message)) return;

      System.Diagnostics.Trace.WriteLine(String.Format("NoBrainer >> {0}", message));
    }
  }

  internal static class ControlExtensions
  {
    public static IEnumerable<Control> All(this ControlCollection controls)
    {
      foreach (Control control in controls)
      {
        // Descendants are yielded before the control itself, giving a depth-first post-order walk.
        foreach (Control flattenChild in control.Controls.All())
        {
          yield return flattenChild;
        }

        yield return control;
      }
    }

    public static string InnerXml(this XElement rootNode)
    {
      // Joins each child node's ToString, so child markup is kept but the root's own tags are not.
      return rootNode.Nodes().Aggregate(String.Empty, (element, node) => element + node.ToString());
    }
  }
}
