using System;
using System.Linq;
using System.Web;

namespace WeldeVik.NoBrainer
{
  /// <summary>
  /// Static state set by Boot and read on every request; Boot must run before Handle.
  /// </summary>
  public class Engine
  {
    #region Public Class Fields
    /// <summary>
    /// Directory location for the XML files containing data that will be injected in the UI.
    /// </summary>
    public static string CmsXmlDirectory { get; private set; }

    /// <summary>
    /// The extension for xml files that will be parsed inside CmsXmlDirectory. Example: *.xml
    /// </summary>
    internal static string XmlFileFilters { get; private set; }

    /// <summary>
    /// The extension for files that are going to be stitched with Cms data. Example: *.html
    /// </summary>
    internal static string ExtensionsForStitching { get; private set; }

    #endregion

    #region Private Class Fields

    /// <summary>
    /// The parsed extensions
    /// </summary>
    internal static string[] Extensions { get; private set; }

    #endregion

    #region Public API

    /// <summary>
    /// Boot for fully managed caching framework
    /// </summary>
    /// <param name="cacheProvider"></param>
    /// <param name="cmsXmlDirectory"></param>
    /// <param name="xmlFileFilters"></param>
    /// <param name="extensionsForStitching"></param>
    public static void Boot(Func<ICacheProvider> cacheProvider, string cmsXmlDirectory, string xmlFileFilters, string extensionsForStitching)
    {
      // Supply the ICacheProvider implementation to CacheManager
      "NoBrainer: The ICacheProvider implementation was failed to initialize at Engine.Boot()"
        .InvalidOperation(() =>
          {
            // Build ICacheProvider
            CacheManager.Instance = cacheProvider();
          });
      
      // The cache provider is installed before the arguments are checked, so a refused Boot still
      // leaves the new provider in CacheManager.
      Boot(cmsXmlDirectory, xmlFileFilters, extensionsForStitching);
    }

    /// <summary>
    /// Common boot routine for NoBrainer. This is the default technique for bootstraping Engine
    /// </summary>
    /// <param name="cmsXmlDirectory"></param>
    /// <param name="xmlFileFilters"></param>
    /// <param name="extensionsForStitching"></param>
    private static void Boot(string cmsXmlDirectory, string xmlFileFilters, string extensionsForStitching)
    {
      "NoBrainer: Directory location for CMS XML must be specified at Engine.Boot()"
        .Null(cmsXmlDirectory);

      "NoBrainer: File extension to parse inside CMS XML directory must be specified at Engine.Boot(). Specify onle one extension. Example: xml"
        .Null(xmlFileFilters);

      "NoBrainer: Specify extensions for HTML Stitching at Engine.Boot(). Use something random if you do not intend to use this feature. Example: html, htm"
        .Null(extensionsForStitching);

      // Supply the logic for reading the XML files from the disk or any other persistence store
      CmsXmlDirectory = cmsXmlDirectory;

      // The filter for the content files inside the CmsXmlDirectory. Example: *.xml
      XmlFileFilters = xmlFileFilters;

      // The are the original extensions (filters) which will be parsed and then stitched with XML content.
      ExtensionsForStitching = extensionsForStitching;

      // "html, htm" gives ["html", "htm"], trimmed and lower-cased so Handle can match without
      // regard to case.
      string[] rawExtensions = ExtensionsForStitching.Split(',');
      int s = 0;
      Extensions = new string[rawExtensions.Length];

      foreach (string rawext in rawExtensions)
      {
        Extensions[s++] = rawext.Trim().ToLowerInvariant();
      }

      // Start Watching..
      ContentSentinel.Watch(CmsXmlDirectory, XmlFileFilters);

      "Engine initialized.".Trace();
    }

    /// <summary>
    /// Entry point for every request flow.
    /// </summary>
    public static void Handle()
    {
      HttpContext context = HttpContext.Current;
      var url = context.Request.Url;
      // The match is a substring test on the lower-cased path, so "html" matches "/Page.HTML" and
      // also a folder named "html".
      var urlAbsolutePath = url.AbsolutePath;
      var query = url.Query;
      
      // If the request does not contain one of the extensions then discard.
      foreach (var extension in Extensions.Where(extension => urlAbsolutePath.ToLowerInvariant().Contains(extension)))
      {
        const string urlParameterFormat = "~/NoBrainerProcessor.aspx?{0}={1}";
        const string urlParameterFormatWithExistingQueryString = "~/NoBrainerProcessor.aspx{0}&{1}={2}";

        // An existing query is kept first: "/a.html?x=1" becomes "~/NoBrainerProcessor.aspx?x=1&"
        // followed by the URL parameter set to "/a.html". Without a query, the local path becomes
        // the only parameter.
        context.RewritePath(String.IsNullOrEmpty(query) ?
          String.Format(urlParameterFormat, Constants.URL, url.LocalPath) :
          String.Format(urlParameterFormatWithExistingQueryString, query, Constants.URL, url.LocalPath));

        String.Format("Handling request: {0}", url).Trace();
      }
    }

    #endregion
  }
}
