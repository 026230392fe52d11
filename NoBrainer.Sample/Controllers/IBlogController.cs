/*
 * Contract for a blog operation that takes and returns a blog model.
 */
using WeldeVik.NoBrainer.Sample.DataAccess;

namespace WeldeVik.NoBrainer.Sample.Controllers
{
    public interface IBlogController
    {
       Blog ManagePostsLoad(Blog blog);
    }
    
}
