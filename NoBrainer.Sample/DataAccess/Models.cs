/*
 * Models for the sample's pages. Blog and AccountModel are page models, Post serves both as a page
 * model and as a list item, and aspnet_User is the row GetUser reads.
 */
using System;
using System.Collections.Generic;

namespace WeldeVik.NoBrainer.Sample.DataAccess
{
    public enum ePostStatus
    {
        /// <summary>
        /// Post.Status stores these values as a plain int.
        /// </summary>
        Draft = 0,
        Published = 1,
        Deleted = 2
    }

    public class Post : ModelListItemBase
    {
        public int ID { get; set; }
        public Guid UserId { get; set; }
        public int BlogId { get; set; }
        public string UserName { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        /// <summary>
        /// Comma-separated names: CreateTags gives "news,mono," and GetTagList gives "news, mono".
        /// </summary>
        public string TagList { get; set; }
        public int Status { get; set; }
    }

    public class Blog : ModelBase
    {
        public int ID { get; set; }
        public Guid UserId { get; set; }
        public IEnumerable<Post> PostList { get; set; }
    }

    public class AccountModel : ModelBase
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool PersistentCookieEnabled { get; set; }
    }

    public class aspnet_User
    {
        public Guid UserId { get; set; }
        public string UserName { get; set; }
    }
}
