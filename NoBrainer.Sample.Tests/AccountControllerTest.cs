/*
 * Checks that logging in with an empty user name and password fails, giving a model error text for
 * the user name, a CMS error flag for the password and one overall message.
 */
using WeldeVik.NoBrainer.Sample.Controllers;
using WeldeVik.NoBrainer.Sample.DataAccess;
using Xunit;

namespace WeldeVik.NoBrainer.Sample.Tests
{
    public class AccountControllerTest
    {
        [Fact]
        public void GivenAnEmptyUserNameAndPassword_Login_SetsEachError()
        {
            var user = new AccountController().Login( new AccountModel { UserName = "", Password = "" } );

            Assert.Equal( "UserName cannot be empty.", user.ErrorMessages["UserName"] );
            Assert.True( user.CmsErrorMessages["Password"] );
            Assert.Equal( "There are errors. Please fix them and try again.", user.ErrorMessage );
            Assert.False( user.IsValid );
        }
    }
}
