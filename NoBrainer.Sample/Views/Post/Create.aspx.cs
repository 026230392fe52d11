/*
 * Sets the author and blog on the Post model for each request. First load runs CreatePostLoad; a
 * postback runs Create and, if valid, redirects to View.aspx with the new post's ID.
 */
using System;
using System.Web.Security;
using WeldeVik.NoBrainer.Sample.Controllers;
using WeldeVik.NoBrainer.Sample.DataAccess;

namespace WeldeVik.NoBrainer.Sample.Views
{
    public class PostCreate : ViewBase<PostController, Post>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Model.UserId = (Guid)Membership.GetUser().ProviderUserKey;
            Model.BlogId = Convert.ToInt32(Request.QueryString["blog"]);

            if (!IsPostBack)
            {
                InvokeController(Controller.CreatePostLoad);
                return;
            }

            InvokeController(Controller.Create);

            if (Model.IsValid)
                Response.Redirect("View.aspx?id=" + Model.ID);
        }
    }
}
