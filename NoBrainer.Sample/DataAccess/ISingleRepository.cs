/*
 * Declares the sample's data operations, letting BlogController take a mock instead of
 * SingleRepository, as ViewBaseTest does.
 */
using System;
using System.Collections.Generic;

namespace WeldeVik.NoBrainer.Sample.DataAccess
{
    public interface ISingleRepository
    {
        IEnumerable<Post> GetPosts(Blog blog);
        Post CreateTags(Post post);
        Post CreatePost(Post post);
        Post GetPost(Post post);
        Post GetTagList(Post post);
        aspnet_User GetUser(Guid userId);
    }
}
