/*
 * Unit-tests the blog controller against a Moq mock of the single repository: the test arranges
 * the expected repository call, runs one controller method and then verifies which repository
 * calls were made.
 */
using System.Collections.Generic;
using Moq;
using WeldeVik.NoBrainer.Sample.Controllers;
using WeldeVik.NoBrainer.Sample.DataAccess;
using Xunit;

namespace WeldeVik.NoBrainer.Sample.Tests
{
    public class BlogControllerTest
    {
        readonly Blog _Blog;
        readonly Mock<ISingleRepository> _MockRepository = new Mock<ISingleRepository>();
        readonly IBlogController _Controller;

        /// <summary>
        /// xUnit builds a fresh instance for each test, so every test gets its own mock with no
        /// setups or recorded calls left over from another test.
        /// </summary>
        public BlogControllerTest()
        {
            _Blog = new Blog { ID = 1, UserId = new System.Guid( "419C54A4-0E7B-4566-B2C3-39EE5A0C52D9" ) };
            _Controller = new BlogController( _MockRepository.Object );
        }

        [Fact]
        public void GivenAnExistingBlog_ManagePostsLoad_ReturnAListOfBlogPosts()
        {
            //ARRANGE
            _MockRepository.Setup( r => r.GetPosts( It.IsAny<Blog>() ) )
                .Returns( It.IsAny<IEnumerable<Post>>() )
                .Verifiable();

            //ACT
            _Controller.ManagePostsLoad( _Blog );

            //ASSERT
            _MockRepository.Verify( r => r.GetPosts( It.IsAny<Blog>() ), Times.Once() );
            _MockRepository.VerifyAll();
        }
    }
}
