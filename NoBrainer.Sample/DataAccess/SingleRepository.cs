/*
 * Reads and writes posts, tags and users with plain ADO.NET. Every public method opens its own
 * connection from the "NoBrainer" connection string, runs commands whose parameters are named @p0,
 * @p1 and so on in argument order, and closes the connection before returning. Tag names live in
 * their own table and reach posts through PostTags rows, so a tagged post needs CreateTags before
 * CreatePost; GetTagList reads the links back in the order they were made.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Linq;

namespace WeldeVik.NoBrainer.Sample.DataAccess
{
    /// <summary>
    /// The sample's data layer over the database of the "NoBrainer" connection string (App_Data/Schema.sql).
    /// </summary>
    public class SingleRepository : ISingleRepository
    {
        private const string ConnectionStringName = "NoBrainer";
        /// <summary>
        /// The trailing space lets a WHERE clause be appended directly.
        /// </summary>
        private const string PostColumns = "SELECT ID, BlogId, UserId, Title, Body, Status FROM Posts ";

        public IEnumerable<Post> GetPosts(Blog blog)
        {
            // Query buffers every row into a list, so the result stays usable after its connection
            // closes.
            return Query(PostColumns + "WHERE BlogId = @p0 ORDER BY ID", ReadPost, blog.ID);
        }

        public Post CreateTags(Post post)
        {
            // For example " news, ,mono " gives the names news and mono.
            var tags = SplitTags(post.TagList);
            using (var connection = Open())
                foreach (var tag in tags)
                    Command(connection, "INSERT OR IGNORE INTO Tags (Name) VALUES (@p0)", tag).ExecuteNonQuery();
            // Only TagList is set, each name followed by a comma, so news and mono become
            // "news,mono,".
            return new Post { TagList = String.Concat(tags.Select(tag => tag + ",")) };
        }

        public Post CreatePost(Post post)
        {
            using (var connection = Open())
            {
                Command(connection, "INSERT INTO Posts (BlogId, UserId, Title, Body, Status) VALUES (@p0, @p1, @p2, @p3, @p4)",
                        post.BlogId, post.UserId, post.Title, post.Body, post.Status).ExecuteNonQuery();
                // last_insert_rowid belongs to the connection, so it must run on this one right
                // after the insert.
                post.ID = Convert.ToInt32(Command(connection, "SELECT last_insert_rowid()").ExecuteScalar());
                foreach (var tag in SplitTags(post.TagList))
                    Command(connection, "INSERT INTO PostTags (PostId, TagId) SELECT @p0, ID FROM Tags WHERE Name = @p1", post.ID, tag).ExecuteNonQuery();
            }
            // The same object comes back, now carrying the new ID.
            return post;
        }

        public Post GetPost(Post post)
        {
            // No matching row gives null.
            return Query(PostColumns + "WHERE ID = @p0", ReadPost, post.ID).FirstOrDefault();
        }

        public Post GetTagList(Post post)
        {
            // Ordering by the PostTags rowid returns names in the order CreatePost linked them.
            var tags = Query("SELECT Name FROM Tags JOIN PostTags ON PostTags.TagId = Tags.ID WHERE PostTags.PostId = @p0 ORDER BY PostTags.rowid",
                             reader => reader.GetString(0), post.ID);
            // A post without tags gets an empty string.
            return new Post { ID = post.ID, TagList = String.Join(", ", tags) };
        }

        public aspnet_User GetUser(Guid userId)
        {
            // An unknown id gives null.
            return Query("SELECT pId, Username FROM Users WHERE pId = @p0",
                         reader => new aspnet_User { UserId = (Guid)reader["pId"], UserName = (string)reader["Username"] }, userId).FirstOrDefault();
        }

        private static List<string> SplitTags(string tagList)
        {
            // A null list is treated as empty; blank entries between commas are dropped.
            return (tagList ?? String.Empty).Split(',').Select(tag => tag.Trim()).Where(tag => tag.Length > 0).ToList();
        }

        private static Post ReadPost(DbDataReader reader)
        {
            // Convert.ToInt32 accepts whatever integer type the provider returns, where a cast
            // would demand exactly int.
            return new Post
            {
                ID = Convert.ToInt32(reader["ID"]),
                BlogId = Convert.ToInt32(reader["BlogId"]),
                UserId = (Guid)reader["UserId"],
                Title = (string)reader["Title"],
                Body = (string)reader["Body"],
                Status = Convert.ToInt32(reader["Status"])
            };
        }

        /// <summary>
        /// Runs the command and maps each row with read.
        /// </summary>
        private static List<T> Query<T>(string sql, Func<DbDataReader, T> read, params object[] values)
        {
            var list = new List<T>();
            // The reader is disposed before the connection that feeds it.
            using (var connection = Open())
            using (var reader = Command(connection, sql, values).ExecuteReader())
            {
                while (reader.Read())
                    list.Add(read(reader));
            }
            return list;
        }

        private static DbConnection Open()
        {
            var settings = ConfigurationManager.ConnectionStrings[ConnectionStringName];
            // The provider factory comes from the connection string's ProviderName.
            var connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            connection.Open();
            // Returned open; the caller disposes it.
            return connection;
        }

        private static DbCommand Command(DbConnection connection, string sql, params object[] values)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                var parameter = command.CreateParameter();
                // The i-th value becomes @pi, so CreatePost's five values fill @p0 to @p4.
                parameter.ParameterName = "@p" + i;
                parameter.Value = values[i];
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
