/*
 * Unit-tests the post controller against a Moq mock of the single repository, covering creation,
 * the create form's default status and viewing. A filled-in fixture post covers success paths, and
 * an empty post checks that failed validation stores nothing. Assertions cover repository calls,
 * by count and argument, and the returned post's validity, error messages, status, tags and author
 * name.
 */
using System;
using System.Linq;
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
            // Title, Body and TagList are filled here, the three fields whose emptiness the
            // empty-post test shows Create rejecting.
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
            // CreateTags has no setup in this test, so the loose mock simply accepts the call, and
            // this check only bounds its count to zero through ten inclusive.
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

            // GetPost is set up for the fixture post argument itself, whereas GetUser accepts any
            // id.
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

        [Fact]
        public void GivenEmptyFields_Create_SetsTheThreeCmsErrorsAndStoresNothing()
        {
            // A default Post leaves Title, Body and TagList empty.
            var post = _Controller.Create( new Post() );

            // The error map pairs field names with a flag; only keys flagged true are compared,
            // element by element and in order, so all three fields must be flagged in this order.
            Assert.Equal( new[] { "Title", "Body", "TagList" }, post.CmsErrorMessages.Where( e => e.Value ).Select( e => e.Key ) );
            Assert.False( post.IsValid );
            // When validation fails, neither tags nor the post may reach the repository.
            _MockRepository.Verify( r => r.CreateTags( It.IsAny<Post>() ), Times.Never() );
            _MockRepository.Verify( r => r.CreatePost( It.IsAny<Post>() ), Times.Never() );
        }

        [Fact]
        public void Create_HandsCreatePostTheRestoredTagsLessTheLastComma()
        {
            // The Post that CreateTags returns carries a tag list ending in a comma, and
            // CreatePost must then receive that list without it: "new,post," becomes "new,post".
            _MockRepository.Setup( r => r.CreateTags( _Post ) ).Returns( new Post { TagList = "new,post," } );

            _Controller.Create( _Post );

            _MockRepository.Verify( r => r.CreatePost( It.Is<Post>( p => p.TagList == "new,post" ) ), Times.Once() );
        }

        [Theory]
        [InlineData( false, false, "Post doesn't exist." )]
        [InlineData( true, true, "The post is in deleted status. Please edit and it to Draft first." )]
        [InlineData( true, false, "You are not allow to see this post." )]
        public void View_GivesTheMessageOfAMissingOrDeletedPost( bool exists, bool seenByAuthor, string message )
        {
            // The stored post is always in Deleted status, and seenByAuthor picks whether its
            // owner is the fixture's user or a random one; with exists false GetPost returns null,
            // and the message is "doesn't exist" whatever seenByAuthor is.
            var stored = new Post { UserId = seenByAuthor ? _Post.UserId : Guid.NewGuid(), Status = (int)ePostStatus.Deleted };
            _MockRepository.Setup( r => r.GetPost( _Post ) ).Returns( exists ? stored : null );

            var post = _Controller.View( _Post );

            Assert.Equal( message, post.ErrorMessage );
            Assert.False( post.IsValid );
            // No error case goes on to load the tag list.
            _MockRepository.Verify( r => r.GetTagList( It.IsAny<Post>() ), Times.Never() );
        }

        [Fact]
        public void View_NamesThePostsAuthorNotItsReader()
        {
            var author = Guid.NewGuid();
            // The stored post's author differs from the requesting post's user, so the expected
            // name can only come from looking up the stored author.
            _MockRepository.Setup( r => r.GetPost( _Post ) ).Returns( new Post { UserId = author, Status = (int)ePostStatus.Published } );
            _MockRepository.Setup( r => r.GetUser( author ) ).Returns( new aspnet_User { UserId = author, UserName = "author" } );

            Assert.Equal( "author", _Controller.View( _Post ).UserName );
        }
    }
}
