using System;
using System.Linq;
using WeldeVik.NoBrainer.Sample.DataAccess;
using Xunit;

namespace WeldeVik.NoBrainer.Sample.Tests
{
    public class SingleRepositoryTest
    {
        readonly SingleRepository _Repository = new SingleRepository();

        public SingleRepositoryTest()
        {
            TestDatabase.Create();
        }

        Post CreateWithTags(int blogId, string tagList)
        {
            var post = new Post { BlogId = blogId, UserId = Guid.NewGuid(), Title = "Title", Body = "Body", Status = 1, TagList = tagList };
            post.TagList = _Repository.CreateTags(post).TagList;
            return _Repository.CreatePost(post);
        }

        [Fact]
        public void APostCreatedWithTags_ComesBackThroughGetPostGetTagListAndGetPosts()
        {
            var created = CreateWithTags(3, " news, ,mono ");
            Assert.Equal("news,mono,", created.TagList);

            var stored = _Repository.GetPost(new Post { ID = created.ID });
            Assert.Equal(new object[] { 3, created.UserId, "Title", "Body", 1 }, new object[] { stored.BlogId, stored.UserId, stored.Title, stored.Body, stored.Status });
            Assert.Equal("news, mono", _Repository.GetTagList(created).TagList);
            Assert.Equal(new[] { created.ID }, _Repository.GetPosts(new Blog { ID = 3 }).Select(p => p.ID));
            Assert.Empty(_Repository.GetPosts(new Blog { ID = 4 }));
            Assert.Null(_Repository.GetPost(new Post { ID = created.ID + 1 }));
        }

        [Fact]
        public void ATagUsedByTwoPosts_IsStoredOnce()
        {
            var first = CreateWithTags(1, "news");
            var second = CreateWithTags(1, "mono, news");

            Assert.Equal("news", _Repository.GetTagList(first).TagList);
            Assert.Equal("mono, news", _Repository.GetTagList(second).TagList);
        }

        [Fact]
        public void GetUser_FindsTheSeededMemberAndNullForAnUnknownId()
        {
            Assert.Equal("demo", _Repository.GetUser(new Guid("3f125987-9ac4-4f0d-9756-087c06cae4b1")).UserName);
            Assert.Null(_Repository.GetUser(Guid.NewGuid()));
        }
    }
}
