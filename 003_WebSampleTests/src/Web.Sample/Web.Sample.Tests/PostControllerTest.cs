using Moq;
using WeldeVik.NoBrainer.Sample.Controllers;
using WeldeVik.NoBrainer.Sample.DataAccess;
using Xunit;

namespace WeldeVik.NoBrainer.Sample.Tests
{
    public class PostControllerTest
    {
        readonly Post _Post;
        readonly Mock<ISingleRepository> _MockRepository = new Mock<ISingleRepository>();
        readonly IPostController _Controller;

        public PostControllerTest()
        {
            _Post = new Post { ID = 1, UserId = new System.Guid( "419C54A4-0E7B-4566-B2C3-39EE5A0C52D9" ), BlogId = 1, UserName = "jdoe", Title = "New post", Body = "Body of the post", TagList = "new, post" };
            _Controller = new PostController( _MockRepository.Object );
        }

        [Fact]
        public void CreateTest()
        {
            //ARRANGE
            _MockRepository.Setup( r => r.CreatePost( It.IsAny<Post>() ) )
                .Returns( It.IsAny<Post>() )
                .Verifiable();

            //ACT
            var post = _Controller.Create( _Post );

            //ASSERT
            _MockRepository.Verify( r => r.CreatePost( It.IsAny<Post>() ), Times.Once() );
            _MockRepository.Verify( r => r.CreateTags( It.IsAny<Post>() ), Times.Between( 0, 10, Moq.Range.Inclusive ) );
            _MockRepository.VerifyAll();

            Assert.True( post.IsValid );
        }

        [Fact]
        public void GivenAPostId_CreatePostLoad_ShouldPopulateNewPostDefaultStatusAsPublished()
        {
            //ACT
            var post = _Controller.CreatePostLoad( _Post );

            Assert.True( post.Status == (int)ePostStatus.Published );
        }

        [Fact]
        public void GivenAPostId_View_ReturnsAPopulatedValidPostToDisplay()
        {
            //ARRANGE
            _MockRepository.Setup( r => r.GetPost( _Post ) )
                .Returns( _Post )
                .Verifiable();

            _MockRepository.Setup( r => r.GetUser( It.IsAny<System.Guid>() ) )
                .Returns( It.IsAny<aspnet_User>() )
                .Verifiable();

            //ACT
            var post = _Controller.View( _Post );

            //ASSERT
            _MockRepository.Verify( r => r.GetPost( It.IsAny<Post>() ), Times.Once() );
            _MockRepository.Verify( r => r.GetTagList( It.IsAny<Post>() ), Times.Once() );
            _MockRepository.Verify( r => r.GetUser( It.IsAny<System.Guid>() ), Times.Once() );
            _MockRepository.VerifyAll();

            Assert.True( post.IsValid );
        }
    }
}
