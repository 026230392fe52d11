/*
 * Checks a login model: empty fields are flagged on the model, and non-empty credentials are
 * checked with ASP.NET Membership. On success a forms authentication cookie is issued, and the
 * same model is returned marked valid.
 */
using System;
using System.Web;
using WeldeVik.NoBrainer.Sample.DataAccess;
using WeldeVik.NoBrainer;
using System.Web.Security;

namespace WeldeVik.NoBrainer.Sample.Controllers
{
    public class AccountController : ControllerBase, IAccountController
    {
       public AccountModel Login(AccountModel user)
       {
            if (String.IsNullOrEmpty(user.UserName))
                user.ErrorMessages["UserName"] = "UserName cannot be empty.";
            // An empty password only sets a flag in CmsErrorMessages, while an empty user name
            // gets a text message in ErrorMessages.
            if (String.IsNullOrEmpty(user.Password))
                user.CmsErrorMessages["Password"] = true;

            if (!String.IsNullOrEmpty(user.UserName) && !String.IsNullOrEmpty(user.Password))
            {
                bool validated = Membership.ValidateUser(user.UserName, user.Password);
                if (!validated)
                {
                    user.ErrorMessage = "UserName/Password combination is incorrect.";
                }
                else
                {
                    // Whether the cookie persists follows PersistentCookieEnabled.
                    FormsAuthentication.SetAuthCookie(user.UserName, user.PersistentCookieEnabled);
                    user.IsValid = true;
                }
            }
            else
            {
                user.ErrorMessage = "There are errors. Please fix them and try again.";
            }
            return user;
       }
    }
}
