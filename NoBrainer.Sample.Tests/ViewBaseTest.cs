/*
 * Drives ViewBase.InvokeController on page classes named as compiled views, with controls added by
 * hand and bound by attributes. "Model" ties a control to a model property. "Model_Error" ties it
 * to that property's error text, and "Cms_Error" to a CMS error flag. "ModelList" binds a list,
 * and "FormatWith" gives a format string. The constructor writes BlogController's view XML for
 * ManagePosts.aspx into a new temp directory and boots Engine over it with NoCache, so the page's
 * CMS content comes from that file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Moq;
using WeldeVik.NoBrainer.Sample.Controllers;
using WeldeVik.NoBrainer.Sample.DataAccess;
using Xunit;

// Named as ASP.NET names the classes compiled from ~/Views/Account/Login.aspx and ~/Views/Blog/ManagePosts.aspx,
// from which ViewBase finds the page's content in the controller's XML.
namespace ASP
{
    public class views_account_login_aspx : WeldeVik.NoBrainer.ViewBase<AccountController, AccountModel> { }

    public class views_blog_manageposts_aspx : WeldeVik.NoBrainer.ViewBase<BlogController, Blog> { }
}

namespace WeldeVik.NoBrainer.Sample.Tests
{
    public class ViewBaseTest
    {
        public ViewBaseTest()
        {
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            File.WriteAllText(Path.Combine(directory, typeof(BlogController).FullName + ".xml"),
                @"<Views><XmlTagView PageName='Views\Blog\ManagePosts.aspx'>
                    <XmlTagContent XmlTagId='Heading' CssClass='title'>Posts</XmlTagContent>
                    <XmlTagContent XmlTagId='Status'><ListItem value='0'>Draft</ListItem><ListItem value='1'>Published</ListItem></XmlTagContent>
                  </XmlTagView></Views>");
            // Engine is static, and each test instance boots it again over its own directory.
            Engine.Boot(() => new NoCache(), directory, "*.xml", "html");
        }

        /// <summary>
        /// Builds a control with an ID and one binding attribute, adds it to the page, and returns
        /// it so the test can set more on it.
        /// </summary>
        static T Add<T>(Page page, string id, string attribute, string value) where T : WebControl, new()
        {
            var control = new T { ID = id };
            control.Attributes[attribute] = value;
            page.Controls.Add(control);
            return control;
        }

        [Fact]
        public void InvokeController_ReadsTheControlsCallsTheControllerAndShowsItsErrors()
        {
            var page = new ASP.views_account_login_aspx();
            var userName = Add<TextBox>(page, "UserName", "Model", "UserName");
            var remember = Add<CheckBox>(page, "Remember", "Model", "PersistentCookieEnabled");
            // Read into the model before Login runs, so PersistentCookieEnabled must come out
            // true.
            remember.Checked = true;
            var userNameError = Add<Label>(page, "UserNameError", "Model_Error", "UserName");
            var passwordError = Add<Label>(page, "PasswordError", "Cms_Error", "Password");
            var otherError = Add<Label>(page, "OtherError", "Cms_Error", "Other");
            var message = Add<Label>(page, "Message", "Model", "ErrorMessage");

            // Login fails on the empty user name and password, as in AccountControllerTest, so
            // every error control gets filled.
            page.InvokeController(page.Controller.Login);

            Assert.True(page.Model.PersistentCookieEnabled);
            Assert.Equal("", page.Model.UserName);
            Assert.Equal("UserName cannot be empty.", userNameError.Text);
            Assert.True(passwordError.Visible);
            // Only "Password" is flagged, so the label bound to "Other" stays hidden.
            Assert.False(otherError.Visible);
            Assert.Equal("There are errors. Please fix them and try again.", message.Text);
        }

        [Fact]
        public void InvokeController_WritesTheModelBackBindsTheListAndFillsTheCmsContent()
        {
            var repository = new Mock<ISingleRepository>();
            // The mock answers only for blog ID 7, so the posts appear only if the "7" typed into
            // the ID box reached Model.ID before the controller ran.
            repository.Setup(r => r.GetPosts(It.Is<Blog>(b => b.ID == 7))).Returns(new List<Post> { new Post { Title = "One" }, new Post { Title = "Two" } });
            var page = new ASP.views_blog_manageposts_aspx { Controller = new BlogController(repository.Object) };
            Add<TextBox>(page, "ID", "Model", "ID").Text = "7";
            var idLabel = Add<Label>(page, "IdLabel", "Model", "ID");
            // With ID 7, "Blog {0}" gives "Blog 7".
            idLabel.Attributes["FormatWith"] = "Blog {0}";
            var grid = Add<GridView>(page, "PostList", "ModelList", "PostList");
            var status = Add<DropDownList>(page, "Status", "Model", "Status");

            page.InvokeController(page.Controller.ManagePostsLoad);

            Assert.Equal("Blog 7", idLabel.Text);
            Assert.Equal(new[] { "One", "Two" }, ((IEnumerable<Post>)grid.DataSource).Select(post => post.Title));
            // Two rows shows the grid was data-bound, not only given a DataSource.
            Assert.Equal(2, grid.Rows.Count);
            // The items come from the ListItem elements of the Status content in the view XML.
            Assert.Equal(new[] { "Draft", "Published" }, status.Items.Cast<ListItem>().Select(item => item.Text));
            Assert.Equal(new[] { "Posts", "title" }, new[] { page.Cms["Heading"].Content, page.Cms["Heading"].CssClass });
        }
    }
}
