using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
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
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            AppDomain.CurrentDomain.SetData("DataDirectory", directory);
            var settings = ConfigurationManager.ConnectionStrings["NoBrainer"];
            using (var connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection())
            {
                connection.ConnectionString = settings.ConnectionString;
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql"));
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void APostCreatedWithTags_ComesBackThroughGetPostGetTagListAndGetPosts()
        {
            var post = new Post { BlogId = 3, UserId = Guid.NewGuid(), Title = "Title", Body = "Body", Status = 1, TagList = " news, ,mono " };
            post.TagList = _Repository.CreateTags(post).TagList;
            Assert.Equal("news,mono,", post.TagList);

            var created = _Repository.CreatePost(post);

            var stored = _Repository.GetPost(new Post { ID = created.ID });
            Assert.Equal(new object[] { 3, post.UserId, "Title", "Body", 1 }, new object[] { stored.BlogId, stored.UserId, stored.Title, stored.Body, stored.Status });
            Assert.Equal("news, mono", _Repository.GetTagList(created).TagList);
            Assert.Equal(new[] { created.ID }, _Repository.GetPosts(new Blog { ID = 3 }).Select(p => p.ID));
            Assert.Empty(_Repository.GetPosts(new Blog { ID = 4 }));
            Assert.Null(_Repository.GetPost(new Post { ID = created.ID + 1 }));
        }
    }
}
