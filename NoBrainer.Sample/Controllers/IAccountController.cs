/*
 * Contract for login: takes an account model and returns it updated.
 */
using WeldeVik.NoBrainer.Sample.DataAccess;

namespace WeldeVik.NoBrainer.Sample.Controllers
{
    public interface IAccountController
    {
       AccountModel Login(AccountModel user);
    }
    
}
