using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Xml.Linq;

namespace WeldeVik.NoBrainer
{
  #region ViewBase Class

  /// <summary>
  /// C and M are created through Activator, so both need a public parameterless constructor.
  /// </summary>
  public class ViewBase<C, M> : Page where M : ModelBase
  {
    #region Private Class Fields

    private string _FullName;
    private XElement _CmsMvcXml;
    private string _CmsMvcXmlFilePath;

    #endregion

    #region Public Class Fields

    /// <summary>
    /// The instance of Controller associated with this view
    /// </summary>
    public C Controller { get; set; }

    /// <summary>
    /// The instance of Model associated with this view
    /// </summary>
    public M Model { get; set; }

    /// <summary>
    /// <para>Caching the output of Reflection. </para>
    /// <para>This caches all UI elements and Model Properties.</para>
    /// <para>This lookup table has a key as Model Property Name and value as the control that 
    /// represents the UI view for a specific Model Property.</para>
    /// </summary>
    private Lookup<string, ViewControl> ControlGraph { get; set; }

    /// <summary>
    /// <para>Caching the output of Reflection. </para>
    /// <para>This caches all UI elements and Model Properties.</para>
    /// <para>The list to build the lookup table</para>
    /// </summary>
    private List<ViewControl> ControlList { get; set; }

    /// <summary>
    /// Cache for user defined properties
    /// </summary>
    private PropertyInfo[] UserProperties { get; set; }
    
    /// <summary>
    /// Return the CmsMvcXml if it exists else try to fetch it from cache
    /// </summary>
    public XElement CmsMvcXml
    {
      get
      {
        // The field is reused only when it has content. An empty element falls back to the shared
        // cache.
        if (_CmsMvcXml != null && !_CmsMvcXml.IsEmpty) return _CmsMvcXml;

        _CmsMvcXml = (XElement)CacheManager.Instance.Get(CacheManager.CmsMvcXml(this.CmsMvcXmlFilePath));

        return _CmsMvcXml;
      }
      set
      {
        _CmsMvcXml = value;

        // Writing through to the cache lets later instances for the same controller reuse the
        // parsed XML instead of reading the file again.
        CacheManager.Instance.Set(CacheManager.CmsMvcXml(this.CmsMvcXmlFilePath), _CmsMvcXml);
      }
    }

    /// <summary>
    /// Get the full path of the CmsMvcXml file
    /// </summary>
    public string CmsMvcXmlFilePath
    {
      get
      {
        if (!String.IsNullOrEmpty(_CmsMvcXmlFilePath)) return _CmsMvcXmlFilePath;

        // The file is named after the controller type, for example controller
        // "Shop.CartController" gives "Shop.CartController.xml" under Engine.CmsXmlDirectory.
        _CmsMvcXmlFilePath = Path.Combine(Engine.CmsXmlDirectory, this.Controller.GetType().FullName + ".xml");
        
        return _CmsMvcXmlFilePath;
      }
    }


    /// <summary>
    /// Return full qualified name of this class
    /// </summary>
    private string FullName
    {
      get
      {
        // Return the fullname if we have one
        if (!String.IsNullOrEmpty(this._FullName)) return _FullName;

        // This is the runtime page type, not ViewBase. GetViewCmsControls turns it into the page
        // path used to match the XML.
        _FullName = this.GetType().FullName;
        

        return _FullName;
      }
    }

    #endregion

    #region Public Data Members

    /// <summary>
    /// The CmsMvcXml content elements anchored under this View
    /// </summary>
    public Dictionary<string, ViewCmsControl> Cms = new Dictionary<string, ViewCmsControl>();

    #endregion

    #region Constructor & Destructor

    /// <summary>
    /// Default constructor
    /// </summary>
    public ViewBase()
    {
      this.Controller = (C)Activator.CreateInstance(typeof(C));
      this.Model = (M)Activator.CreateInstance(typeof(M));

      // Both dictionaries start empty so BindErrors can enumerate them even when the controller
      // adds nothing.
      this.Model.ErrorMessages = new Dictionary<string, string>();
      this.Model.CmsErrorMessages = new Dictionary<string, bool>();
    }

    #endregion

    #region Compiled Query

    /// <summary>
    /// Internal properties (error dictionaries, IsValid) are excluded, so posted values never
    /// overwrite them. The result is computed once per page instance.
    /// </summary>
    private static readonly Func<ModelBase, PropertyInfo[]> GetUserProperties =
      model =>
        (from property in model.GetType().GetProperties()
        where !ViewUtilities.IsPropertyForInternalUse(property.Name)
        select property).ToArray();

    #endregion

    #region Public Method(s)

    /// <summary>
    /// <para>Invoke a Controller action with this ViewBase instance.</para>
    /// </summary>
    /// <param name="func"></param>
    public void InvokeController(Func<M, M> func)
    {
      // Order matters: the graph must exist, then posted control values fill the model, then the
      // controller runs. Only after that does BindModel render the model it returned.
      this.BindModel(preBindModel:
        () =>
        {
          this.EnsureControlGraph();

          // Build the ViewModel from ViewControls
          this.Model = ViewUtilities.Bind(this, this.Model, this.ControlGraph, this.UserProperties);

          // Invoke the bound action on the Controller itself
          this.Model = func(this.Model);
        });
    }

    /// <summary>
    /// When the View initialize itself bind its all Model Properties to their actual 
    /// User Interface elements.
    /// </summary>
    public void BindModel(Action preBindModel)
    {
      // Pre work if any
      preBindModel();

      // Build the Cms content for this ViewBase
      this.BindContent();

      // Build the ViewModel from ViewControls
      ViewUtilities.BindView(this, this.Model, this.ControlGraph, this.UserProperties);

      // Bind error messages to their appropriate controls
      ViewUtilities.BindErrors(this, this.Model, this.ControlGraph);
    }

    /// <summary>
    /// Build all the content associated with this View. Content are rendered from Xml. 
    /// This method is generally used when you do a page initialize and Load, that is why it is public 
    /// so that client can explicitly call it if they want the view content to appear. 
    /// NOTE: When Model properties are rendered using the BindModel() method, 
    /// this method is aut-automatically executed so in that case it is unncessary to call this method.
    /// </summary>
    public void BindContent()
    {
      // Build the control graph
      this.EnsureControlGraph();

      // Build the CMS content for this view ViewBase
      ViewUtilities.BindCmsInputControls(this, this.Cms);

      // Bind it.
      this.DataBind();
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// The graph is built only after the base class has created the child controls it scans.
    /// </summary>
    protected override void CreateChildControls()
    {
      base.CreateChildControls();

      this.EnsureControlGraph();
    }

    #endregion

    #region Private Utility Method(s)

    /// <summary>
    /// This method will collect all UI controls into a list of ViewControl. This is then later 
    /// used to build a lookup table which then will be used as a cache. 
    /// 
    /// Once the ModelState is built, the same lookup will be used to set the UI control values as in 
    /// the standard MVC View (i.e. the .aspx).
    /// </summary>
    private void EnsureControlGraph()
    {
      // Cache the user defined properties
      if (this.UserProperties == null)
        this.UserProperties = ViewBase<C, M>.GetUserProperties(this.Model);

      // Already built
      if (this.ControlGraph != null && this.ControlList != null && this.ControlList.Count >= 1) return;

      // Reset the control lookup graph
      this.ControlList = ViewUtilities.BuildControlGraph<M>(this, this.Model);
      // ToLookup returns the concrete Lookup type, which this cast relies on.
      this.ControlGraph = (Lookup<string, ViewControl>)
        this.ControlList.ToLookup(c => c.ModelProperty, c => c);

      // Ignore if the CmsMvcXml file path is invalid
      if (!File.Exists(this.CmsMvcXmlFilePath)) return;

      // Read the Cms View
      using (StreamReader sr = new StreamReader(this.CmsMvcXmlFilePath))
      {
        // Reset the XML graph only if was never initialized
        if (this.CmsMvcXml == null)
        {
          // Parsed only when neither the field nor the cache holds the XML. The setter also stores
          // it in the cache.
          this.CmsMvcXml = XElement.Parse(sr.ReadToEnd());
        }

        // Build the CMS view content associated for this view/pageview
        this.Cms = ViewUtilities.GetViewCmsControls(this.CmsMvcXml, this.FullName);
      }
    }

    #endregion
  }

  #endregion
}
