/*
 * Fills the Blog model from the query string and the current member's key, then has
 * BlogController.ManagePostsLoad load its posts.
 */
using System;
using System.Web.Security;
using WeldeVik.NoBrainer.Sample.Controllers;
using WeldeVik.NoBrainer.Sample.DataAccess;

namespace WeldeVik.NoBrainer.Sample.Views
{
    public class BlogManagePosts : ViewBase<BlogController, Blog>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing id becomes 0.
            Model.ID = Convert.ToInt32(Request.QueryString["id"]);
            Model.UserId = (Guid)Membership.GetUser().ProviderUserKey;

            InvokeController(Controller.ManagePostsLoad);
        }
    }
}
