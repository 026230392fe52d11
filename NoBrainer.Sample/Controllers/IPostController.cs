/*
 * Contract for three post operations, each taking and returning a post model.
 */
using WeldeVik.NoBrainer.Sample.DataAccess;
namespace WeldeVik.NoBrainer.Sample.Controllers
{
    public interface IPostController
    {
        Post Create(Post post);
        Post CreatePostLoad(Post post);
        Post View(Post post);
    }
    
}
