/*
 * Base for view models, carrying a validity flag and error messages; IsValid starts false and both
 * dictionaries start empty rather than null.
 */
using System.Collections.Generic;

namespace WeldeVik.NoBrainer
{
  public class ModelBase
  {
    #region Public Class Fields

    public bool IsValid { get; set; }
    public string ErrorMessage { get; set; }
    public Dictionary<string, string> ErrorMessages { get; set; }
    /// <summary>
    /// Maps a key to a flag rather than to message text.
    /// </summary>
    public Dictionary<string, bool> CmsErrorMessages { get; set; }

    #endregion

    #region Constructor & Destructor

    public ModelBase()
    {
      this.IsValid = false;
      this.ErrorMessages = new Dictionary<string, string>();
      this.CmsErrorMessages = new Dictionary<string, bool>();
    }
    #endregion
  }
}
