using System.Linq;
using WeldeVik.NoBrainer.Sample.DataAccess;

namespace WeldeVik.NoBrainer.Sample.Controllers
{
    public class BlogController : ControllerBase, IBlogController
    {
        private readonly ISingleRepository _Repository;

        /// <summary>
        /// Without an injected repository, this controller always falls back to SingleRepository.
        /// </summary>
        public BlogController()
        {
           if (_Repository == null) //Default if not injected
            {
                _Repository = new SingleRepository();
            }
        }

        /// <summary>
        /// This constructor is here for easy unit testing. I need to pull repository object into the controller from the outside.
        /// </summary>
        public BlogController(ISingleRepository repository)
        {
            _Repository = repository;
        }


        public Blog ManagePostsLoad(Blog blog)
        {
            // PostList is overwritten with the repository result, and the same blog instance is
            // returned.
            blog.PostList = _Repository.GetPosts(blog);
            return blog;
        }
    }
}
