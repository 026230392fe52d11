/*
 * Shows the post whose id comes from the query string. Membership.GetUser gives null for an
 * anonymous visitor, whose UserId becomes Guid.Empty.
 */
using System;
using System.Web.Security;
using WeldeVik.NoBrainer.Sample.Controllers;
using WeldeVik.NoBrainer.Sample.DataAccess;

namespace WeldeVik.NoBrainer.Sample.Views
{
    public class PostView : ViewBase<PostController, Post>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            var user = Membership.GetUser();
            Model.ID = Convert.ToInt32(Request.QueryString["id"]);
            Model.UserId = user == null ? Guid.Empty : (Guid)user.ProviderUserKey;

            InvokeController(Controller.View);
        }
    }
}
