/*
 * Runs SingleRepository against a new SQLite database for each test. The constructor points
 * DataDirectory at a fresh temp directory and runs Schema.sql over the "NoBrainer" connection, so
 * every test starts from the schema's seeded rows. CreateWithTags follows the two steps a tagged
 * post needs: CreateTags stores the names and returns the cleaned list, then CreatePost links the
 * post to those stored names.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using WeldeVik.NoBrainer.Sample.DataAccess;
using Xunit;

// Engine, CacheManager, ViewUtilities and the DataDirectory are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeldeVik.NoBrainer.Sample.Tests
{
    public class SingleRepositoryTest
    {
        readonly SingleRepository _Repository = new SingleRepository();

        /// <summary>
        /// A fresh SQLite file made from the sample's Schema.sql, where the "NoBrainer" connection string points.
        /// </summary>
        public SingleRepositoryTest()
        {
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(directory);
            // Set before any connection is opened, so the database file of this test lands in its
            // own directory.
            AppDomain.CurrentDomain.SetData("DataDirectory", directory);
            // Mono's System.Web, once used in a secondary AppDomain such as xunit's, sends ConfigurationManager to the
            // machine's web.config only: give it back the test assembly's own configuration.
            var clientConfiguration = Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true);
            // Must run before ConnectionStrings is read just below, or the "NoBrainer" entry is
            // not found.
            typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, clientConfiguration);
            var settings = ConfigurationManager.ConnectionStrings["NoBrainer"];
            using (var connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection())
            {
                connection.ConnectionString = settings.ConnectionString;
                connection.Open();
                var command = connection.CreateCommand();
                // Schema.sql is expected beside the test assembly; the whole script runs as one
                // command.
                command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql"));
                command.ExecuteNonQuery();
            }
        }

        Post CreateWithTags(int blogId, string tagList)
        {
            var post = new Post { BlogId = blogId, UserId = Guid.NewGuid(), Title = "Title", Body = "Body", Status = 1, TagList = tagList };
            // CreateTags returns a new Post holding only the cleaned list, which is copied back so
            // CreatePost links exactly those names.
            post.TagList = _Repository.CreateTags(post).TagList;
            return _Repository.CreatePost(post);
        }

        [Fact]
        public void APostCreatedWithTags_ComesBackThroughGetPostGetTagListAndGetPosts()
        {
            var created = CreateWithTags(3, " news, ,mono ");
            // " news, ,mono " splits into " news", " ", "mono ", trims to "news", "", "mono",
            // drops the empty entry, and each name gets a trailing comma.
            Assert.Equal("news,mono,", created.TagList);

            var stored = _Repository.GetPost(new Post { ID = created.ID });
            Assert.Equal(new object[] { 3, created.UserId, "Title", "Body", 1 }, new object[] { stored.BlogId, stored.UserId, stored.Title, stored.Body, stored.Status });
            // GetTagList joins the linked names with ", " in the order they were linked.
            Assert.Equal("news, mono", _Repository.GetTagList(created).TagList);
            Assert.Equal(new[] { created.ID }, _Repository.GetPosts(new Blog { ID = 3 }).Select(p => p.ID));
            Assert.Empty(_Repository.GetPosts(new Blog { ID = 4 }));
            // The database is new, so no post has the next ID and GetPost gives null.
            Assert.Null(_Repository.GetPost(new Post { ID = created.ID + 1 }));
        }

        [Fact]
        public void ATagUsedByTwoPosts_IsStoredOnce()
        {
            var first = CreateWithTags(1, "news");
            // The second CreateTags meets "news" already stored and ignores it; each post must
            // still read back its own list.
            var second = CreateWithTags(1, "mono, news");

            Assert.Equal("news", _Repository.GetTagList(first).TagList);
            Assert.Equal("mono, news", _Repository.GetTagList(second).TagList);
        }

        [Fact]
        public void GetUser_FindsTheSeededMemberAndNullForAnUnknownId()
        {
            // The member that Schema.sql seeds.
            Assert.Equal("demo", _Repository.GetUser(new Guid("3f125987-9ac4-4f0d-9756-087c06cae4b1")).UserName);
            Assert.Null(_Repository.GetUser(Guid.NewGuid()));
        }
    }
}
