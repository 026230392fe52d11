/*
 * Moves values between an ASP.NET Web Forms control tree and a ModelBase view model.
 * BuildControlGraph walks the tree and records each control that carries a binding attribute as a
 * ViewControl. The other methods then read that graph as a lookup keyed by attribute name: Model,
 * ModelList, ModelError and CmsError. Bind copies control input into model properties, and
 * BindView writes model values or collections into controls. BindErrors shows error messages and
 * toggles the CMS error controls. GetViewCmsControls picks a page's CMS content out of XML, and
 * BindCmsInputControls fills list controls from that content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace WeldeVik.NoBrainer
{
    internal static class ViewUtilities
    {
        /// <summary>
        /// Wraps a CMS fragment in one root element so that several sibling ListItem elements parse
        /// as a single document.
        /// </summary>
        private const string XML_TEMPLATE = "<?xml version=\"1.0\" encoding=\"utf-8\" ?><Root>{0}</Root>";

        /// <summary>
        /// Static and shared: BuildControlGraph clears and refills this one instance and returns
        /// it, so a list returned earlier changes on the next call.
        /// </summary>
        private static readonly List<ViewControl> _ControlList = new List<ViewControl>();

        /// <summary>
        /// Attribute names that mark a control as bound; their order sets the order of a control's
        /// ViewControl entries.
        /// </summary>
        private static readonly string[] _ValidPropertyNames = new[]
        { Constants.ErrorMessage, Constants.Model, Constants.ModelList, Constants.ModelError, Constants.CmsError};
        private static readonly string[] _PropertiesForInternalUse = new[] { Constants.ErrorMessages, Constants.CmsErrorMessages, Constants.IsValid };

        /// <summary>
        /// Culture-invariant, case-sensitive comparison; it returns true when check equals any of
        /// the three internal names.
        /// </summary>
        public static readonly Func<string, bool> IsPropertyForInternalUse = check => _PropertiesForInternalUse.Any(item => string.Compare(item, check, StringComparison.InvariantCulture) == 0);

        /// <summary>
        /// The list is cleared first, so entries from an earlier walk never mix with this one.
        /// </summary>
        public static List<ViewControl> BuildControlGraph<V>(Control root, V viewModel) where V : ModelBase
        {
            _ControlList.Clear();
            BuildControlList(root);
            return _ControlList;
        }

        /// <summary>
        /// Fills the given model in place and returns the same instance.
        /// </summary>
        public static V Bind<V>(Control root, V viewModel, Lookup<string, ViewControl> controlGraph, PropertyInfo[] userProperties)
            where V : ModelBase
        {
            foreach (PropertyInfo property in userProperties)
                BuildViewModel(property, viewModel, controlGraph);
            return viewModel;
        }
        /// <summary>
        /// Walks every public property of the model's runtime type. A null value is skipped. A
        /// generic value, such as List&lt;Row&gt; where Row derives directly from
        /// ModelListItemBase, is handed to the control as a data source. A List&lt;string&gt;, or a
        /// list of a type two levels below ModelListItemBase, is skipped. Any other value is
        /// formatted as text.
        /// </summary>
        public static void BindView(Control root, ModelBase viewModel, Lookup<string, ViewControl> controlGraph,
                                    PropertyInfo[] userProperties)
        {

            var type = viewModel.GetType();
            var props = type.GetProperties();
            foreach (var property in props)
            {

                var propertyValue = property.GetValue(viewModel, null);

                if (propertyValue == null)
                    continue;

                // A non-generic runtime type yields an empty array, which selects the text branch
                // below.
                var genericArgs = propertyValue.GetType().GetGenericArguments();

                // Collects the Model and ModelList entries whose attribute value names this
                // property; empty groups are dropped before flattening.
                var matchingControls = new[] { Constants.Model, Constants.ModelList }
                    .Select(viewItem => controlGraph[viewItem])
                    .Where(controls => controls.Count() >= 1)
                    .SelectMany(controls => controls.Where(control => control.ModelPropertyValue.Equals(property.Name)));

                foreach (var modelControl in matchingControls)
                {
                    if (genericArgs.Count() > 0)
                    {
                        if (!typeof(ModelListItemBase).Equals(genericArgs[0].BaseType))
                            continue;

                        // The control is looked up again by ID from root, so if IDs repeat, the
                        // first match in depth-first order receives the data.
                        SetControlValueObject(FindControlRecursively(root, modelControl.ActualControl.ID),
                                              propertyValue);
                    }
                    else
                    {
                        // With no FormatWith attribute the value is written with "{0}". A format
                        // of "Total: {0}" and a value of 5 give "Total: 5".
                        SetControlValue(FindControlRecursively(root, modelControl.ActualControl.ID), string.Format(modelControl.ModelPropertyFormat ?? "{0}", propertyValue));
                    }
                }
            }
        }

        /// <summary>
        /// Works in a set order: hide every CmsError control, write ErrorMessage into its Model
        /// controls, blank every ModelError control, then fill the per-key messages and reveal the
        /// CMS controls flagged true.
        /// </summary>
        public static void BindErrors(Control root, ModelBase viewModel, Lookup<string, ViewControl> controlGraph)
        {
            var errorsControl = controlGraph[Constants.CmsError];
            var messagesControl = controlGraph[Constants.ModelError];
            var all = controlGraph[Constants.Model];

            foreach (var control in errorsControl)
            {
                // Hiding first means that only controls named by a true entry end up visible.
                control.ActualControl.Visible = false;
            }

            if (!string.IsNullOrEmpty(viewModel.ErrorMessage))
            {
                // Selects the controls whose Model attribute names the ErrorMessage property.
                var errorMessagesControl = all.Where(control => control.ModelProperty.Equals(Constants.Model) && control.ModelPropertyValue.Equals(Constants.ErrorMessage));
                foreach (var control in errorMessagesControl)
                {
                    SetControlValue(control.ActualControl, viewModel.ErrorMessage);
                }
            }

            // Runs before the early return, so messages left from an earlier binding are cleared
            // even when there are no errors now.
            ClearErrorControls(controlGraph);

            // Returns only when both collections are null or empty.
            if ((viewModel.ErrorMessages == null || viewModel.ErrorMessages.Count <= 0) && (viewModel.CmsErrorMessages == null || viewModel.CmsErrorMessages.Count <= 0))
                return;

            foreach (var message in viewModel.ErrorMessages)
            {
                // The key is compared with the attribute value by ordinal, case-sensitive
                // equality. Each matching ModelError control gets the message; a key with no
                // control is ignored.
                var matches = messagesControl.Where(control => control.ModelPropertyValue == message.Key);
                foreach (var match in matches)
                {
                    SetControlValue(match.ActualControl, message.Value);
                }
            }

            if (viewModel.CmsErrorMessages.Count > 0)
            {
                foreach (var errorMessage in viewModel.CmsErrorMessages)
                {
                    foreach (var cmsErrorControl in errorsControl.Where(cmsErrorControl => cmsErrorControl.ModelPropertyValue.Equals(errorMessage.Key)))
                    {
                        // The entry's boolean value becomes the control's visibility.
                        cmsErrorControl.ActualControl.Visible = errorMessage.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns CMS content for the page, keyed by the content id.
        /// </summary>
        public static Dictionary<string, ViewCmsControl> GetViewCmsControls(XElement xml, string malformedPagePath)
        {
            Dictionary<string, ViewCmsControl> dict = new Dictionary<string, ViewCmsControl>();

            // Turns a page type name into a relative path. For example, "ASP.shop_cart_aspx"
            // becomes "shop_cart_aspx" after the first four characters are dropped, then
            // "shop_cart.aspx", then "shop\cart.aspx". Underscores that were part of a real name
            // also become backslashes.
            string legalPath = malformedPagePath.Remove(0, 4).Replace("_aspx", ".aspx").Replace("_", @"\");
            XElement viewElements = null;

            var contentViews = xml.Elements(Constants.XmlTagView);

            // Matches View elements whose page-name attribute (name and value both compared
            // case-insensitively) equals the path; if several match, the last one is kept.
            foreach (var c in from contentView in contentViews
                              select
                                  new
                                  {
                                      contentView,
                                      attribs = contentView.Attributes()
                              }
                              into x
                              from attr in x.attribs.Where(
                                  attr => attr.Name.LocalName.Equals(Constants.XmlTagPageName, StringComparison.InvariantCultureIgnoreCase))
                              .Where(attr => attr.Value.Equals(legalPath, StringComparison.InvariantCultureIgnoreCase))
                              select x)
                viewElements = c.contentView;

            // No matching view, or an empty one, gives an empty dictionary.
            if (viewElements == null || viewElements.IsEmpty) return dict;

            // Each non-empty Content child becomes one entry. A missing id attribute throws
            // NullReferenceException, and a repeated id makes Add throw ArgumentException.
            foreach (var controls in viewElements.Elements(Constants.XmlTagContent).Where(content => content != null && !content.IsEmpty))
            {

                var vcms = new ViewCmsControl
                        {
                            ID = controls.Attribute(Constants.XmlTagId).Value,
                            Content = controls.InnerXml()
                        };

                // CssClass is set only when the attribute exists and is non-empty; otherwise it
                // keeps its default.
                if (controls.Attribute(Constants.XmlTagCssClass) != null && !string.IsNullOrEmpty(controls.Attribute(Constants.XmlTagCssClass).Value))
                    vcms.CssClass = controls.Attribute(Constants.XmlTagCssClass).Value;

                dict.Add(controls.Attribute(Constants.XmlTagId).Value, vcms);
            }

            return dict;
        }

        /// <summary>
        /// An entry whose control is not found yields null, which fails the type test and is
        /// skipped. Only ListControl subclasses have their items replaced.
        /// </summary>
        public static void BindCmsInputControls(Control root, Dictionary<string, ViewCmsControl> cms)
        {
            foreach (var ctrl in cms)
            {
                var foundControl = FindControlRecursively(root, ctrl.Value.ID);
                if (!(foundControl is ListControl)) continue;

                var dropDown = foundControl as ListControl;
                dropDown.Items.Clear();

                // Content such as <ListItem value="1">One</ListItem><ListItem
                // value="2">Two</ListItem> yields two items. A ListItem without a value attribute
                // throws NullReferenceException.
                var items = GetInnerContentXml(ctrl.Value.Content);
                foreach (var control in items)
                {
                    dropDown.Items.Add(new ListItem { Text = control.Value, Value = control.Attribute("value").Value });
                }
            }
        }

        /// <summary>
        /// Reads each control bound to the property and converts its value to the property's type.
        /// Display-only controls are skipped. An unlisted control type leaves the value empty, so
        /// an int property becomes 0. When several controls match, the last one processed wins.
        /// </summary>
        private static void BuildViewModel(PropertyInfo property, ModelBase viewModel, Lookup<string, ViewControl> controlGraph)
        {
            foreach (var items in new[] { Constants.Model, Constants.ModelList }.Select(viewItem => controlGraph[viewItem]).Where(items => items.Count() >= 1))
            {
                foreach (var control in items)
                {

                    if (!control.ModelPropertyValue.Equals(property.Name))
                        continue;

                    var newValue = string.Empty;

                    if (control.ActualControl is TextBox)
                    {
                        newValue = (control.ActualControl as TextBox).Text;
                    }
                    else if (control.ActualControl is HtmlInputText)
                    {
                        newValue = (control.ActualControl as HtmlInputText).Value;
                    }
                    else if (control.ActualControl is HtmlInputRadioButton)
                    {
                        // A radio button's value comes from the posted form field named after its
                        // group, giving the selected button's value. If nothing was posted, the
                        // result is null.
                        newValue = HttpContext.Current.Request[(control.ActualControl as HtmlInputRadioButton).Name];
                    }
                    else if (control.ActualControl is ListControl)
                    {
                        newValue = (control.ActualControl as ListControl).SelectedValue;
                    }
                    else if (control.ActualControl is CheckBox)
                    {
                        // Gives "True" or "False", which bool.Parse reads back.
                        newValue = (control.ActualControl as CheckBox).Checked.ToString();
                    }
                    else if (control.ActualControl is LiteralControl ||
                             control.ActualControl is Label || 
                             control.ActualControl is HtmlGenericControl)
                        continue;

                    // Empty input becomes 0 or false. "42" sets an int to 42, while "abc" makes
                    // Parse throw FormatException. double.Parse uses the current culture. Property
                    // types other than int, double, bool and string are left untouched.
                    if (property.PropertyType.Equals(typeof(int)))
                    {
                        property.SetValue(viewModel, !string.IsNullOrEmpty(newValue) ? int.Parse(newValue) : 0, null);
                    }
                    else if (property.PropertyType.Equals(typeof(Double)))
                    {
                        property.SetValue(viewModel, !string.IsNullOrEmpty(newValue) ? double.Parse(newValue) : 0, null);
                    }
                    else if (property.PropertyType.Equals(typeof(bool)))
                    {
                        property.SetValue(viewModel, !string.IsNullOrEmpty(newValue) ? bool.Parse(newValue) : false, null);
                    }
                    else if (property.PropertyType.Equals(typeof(string)))
                        property.SetValue(viewModel, newValue, null);
                }
            }
        }

        /// <summary>
        /// Only a GridView or a DropDownList is data-bound, and it is bound immediately; other
        /// control types and a null control are ignored.
        /// </summary>
        private static void SetControlValueObject(Control foundControl, object propertyValue)
        {
            if (foundControl == null) return;

            if (foundControl is GridView)
            {
                GridView grid = foundControl as GridView;
                grid.DataSource = propertyValue;
                grid.DataBind();
            }
            else if (foundControl is DropDownList)
            {
                DropDownList dropDown = foundControl as DropDownList;
                dropDown.DataSource = propertyValue;
                dropDown.DataBind();
            }
        }
        /// <summary>
        /// Blanks every ModelError control so that only current messages appear.
        /// </summary>
        private static void ClearErrorControls(ILookup<string, ViewControl> controlGraph)
        {
            foreach (var control in controlGraph[Constants.ModelError])
            {
                SetControlValue(control.ActualControl, string.Empty);
            }
        }

        /// <summary>
        /// Writes text according to the control type; a null control or any other control type is
        /// left unchanged.
        /// </summary>
        private static void SetControlValue(Control foundControl, string content)
        {
            if (foundControl == null)
                return;

            if (foundControl is LiteralControl)
            {
                (foundControl as LiteralControl).Text = content;
            }
            else if (foundControl is Label)
            {
                (foundControl as Label).Text = content;
            }
            else if (foundControl is HtmlGenericControl)
            {
                (foundControl as HtmlGenericControl).InnerText = content;
            }
            else if (foundControl is TextBox)
            {
                (foundControl as TextBox).Text = content;
            }
            else if (foundControl is ListControl)
            {
                (foundControl as ListControl).SelectedValue = content;
            }
        }

        /// <summary>
        /// Returns the valid attribute names present on the control, in _ValidPropertyNames order.
        /// </summary>
        private static List<string> GetBoundProperties(AttributeCollection attributes)
        {

            return _ValidPropertyNames
                .Where(validPropertyName => attributes[validPropertyName] != null)
                .ToList();
        }

        /// <summary>
        /// Depth-first, parent before children. A WebControl or HtmlControl gets one ViewControl
        /// for each binding attribute it carries, and all of those entries share its FormatWith
        /// value. Every call returns null: a leaf yields null, and each parent returns its first
        /// non-null child result. Because no result is ever non-null, FirstOrDefault evaluates
        /// every child, which is what makes the walk cover the whole tree.
        /// </summary>
        private static Control BuildControlList(Control root)
        {
            if (root is WebControl)
            {
                var c = root as WebControl;
                var props = GetBoundProperties(c.Attributes);
                if (props.Count > 0)
                {
                    foreach (var prop in props.Select(x => new
                                                        {
                                                            property = x,
                                                            value = c.Attributes[x]
                                                        }))
                    {
                        _ControlList.Add(new ViewControl
                        {
                            ActualControl = root,
                            ModelProperty = prop.property,
                            ModelPropertyValue = prop.value,
                            ModelPropertyFormat = c.Attributes[Constants.FormatWith]
                        });
                    }
                }
            }
            else if (root is HtmlControl)
            {
                var c = root as HtmlControl;
                var props = GetBoundProperties(c.Attributes);
                if (props.Count > 0)
                {
                    foreach (var prop in props.Select(x => new
                    {
                        property = x,
                        value = c.Attributes[x]
                    }))
                    {
                        _ControlList.Add(new ViewControl
                        {
                            ActualControl = root,
                            ModelProperty = prop.property,
                            ModelPropertyValue = prop.value,
                            ModelPropertyFormat = c.Attributes[Constants.FormatWith]
                        });
                    }
                }
            }

            var firstNotNull = root.Controls.Cast<Control>()
                .Select(control => BuildControlList(control)).FirstOrDefault(t => t != null);

            return firstNotNull;
        }

        /// <summary>
        /// Checks root before its children, depth-first, and returns the first control whose ID
        /// equals id by ordinal comparison, or null. A null id matches the first control that has
        /// no ID.
        /// </summary>
        private static Control FindControlRecursively(this Control root, string id)
        {
            return root.ID == id ? root : root.Controls.Cast<Control>().Select(control => control.FindControlRecursively(id))
                .FirstOrDefault(foundControl => foundControl != null);
        }

        /// <summary>
        /// Malformed content makes XElement.Parse throw XmlException. Only direct children named
        /// exactly "ListItem" are returned.
        /// </summary>
        private static IEnumerable<XElement> GetInnerContentXml(string content)
        {
            return XElement.Parse(string.Format(XML_TEMPLATE, content))
                .Elements("ListItem");
        }
    }
}
