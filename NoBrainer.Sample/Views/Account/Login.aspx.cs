/*
 * On first load the login page only binds its CMS content. On postback it runs
 * AccountController.Login through InvokeController and, if the model is valid, redirects.
 */
using System;
using System.Web.Security;
using WeldeVik.NoBrainer.Sample.Controllers;
using WeldeVik.NoBrainer.Sample.DataAccess;

namespace WeldeVik.NoBrainer.Sample.Views
{
    public class AccountLogin : ViewBase<AccountController, AccountModel>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindContent();
                return;
            }

            InvokeController(Controller.Login);

            if (Model.IsValid)
                Response.Redirect(Request.QueryString["ReturnUrl"] != null
                    ? FormsAuthentication.GetRedirectUrl(Model.UserName, Model.PersistentCookieEnabled)
                    : FormsAuthentication.DefaultUrl);
        }
    }
}
