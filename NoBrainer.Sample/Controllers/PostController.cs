/*
 * Creates and views posts through an ISingleRepository, which is either injected or defaults to
 * SingleRepository. Create checks the required fields, then stores the tags before the post and
 * copies the repository's tag string back onto the post. View loads the post, fills in its tags
 * and author name, and turns away deleted posts. Each method reports its results and errors on the
 * post model it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeldeVik.NoBrainer;
using WeldeVik.NoBrainer.Sample.DataAccess;

namespace WeldeVik.NoBrainer.Sample.Controllers
{
    public class PostController : ControllerBase, IPostController
    {
       private readonly ISingleRepository _Repository;

       public PostController()
        {
           // The readonly field is still null in this constructor, so the default repository is
           // always created here.
           if (_Repository == null) //Default if not injected
           {
               _Repository = new SingleRepository();
           }
        }

        /// <summary>
        /// This constructor is here for easy unit testing. I need to pull repository object into the controller from the outside.
        /// </summary>
        public PostController(ISingleRepository repository)
        {
            _Repository = repository;
        }

        public Post Create(Post post)
        {
            // Every missing field is flagged before the combined check, so the model reports all
            // of the missing fields at once.
            if(String.IsNullOrEmpty(post.Title))
                post.CmsErrorMessages["Title"] = true;
            if (String.IsNullOrEmpty(post.Body))
                post.CmsErrorMessages["Body"] = true;
            if (String.IsNullOrEmpty(post.TagList))
                post.CmsErrorMessages["TagList"] = true;
            if (!String.IsNullOrEmpty(post.Title) && !String.IsNullOrEmpty(post.Body) && !String.IsNullOrEmpty(post.TagList))
            {
                // CreateTags may return null, which leaves restoredTags empty, so TagList keeps
                // its submitted value.
                string restoredTags = String.Empty;
                Post tagsCreated = _Repository.CreateTags(post);
                if (tagsCreated != null)
                {
                    restoredTags = tagsCreated.TagList;
                }
                // For example, a returned "news,tech," becomes "news,tech" before the post is
                // stored.
                if (!String.IsNullOrWhiteSpace(restoredTags))
                    post.TagList = restoredTags.Remove(restoredTags.Length - 1, 1); //Remove the last comma

                // Tags are created first so the post is stored with the repository's tag string.
                // The returned post is used only for the trace message.
                Post postCreated = _Repository.CreatePost(post);
                if (postCreated != null)
                {
                    string.Format("Post created with ID={0}.", postCreated.ID).Trace();
                }

                // IsValid is set even when CreatePost returns null.
                post.IsValid = true;
            }
            return post;
        }

        public Post CreatePostLoad(Post post)
        {
            // Only the default status is set here; nothing is loaded from the repository.
            post.Status = (int)ePostStatus.Published;//For positive load
            return post;
        }

      
        public Post View(Post post)
        {
            var view = _Repository.GetPost(post); //Better not to send the whole object, but as of now that's not an issue
            if (view != null)
            {
                if (view.Status != (int)ePostStatus.Deleted)
                {
                    // Tags are looked up with the incoming post, not the loaded one.
                    var postTags =  _Repository.GetTagList(post);
                    if (postTags != null)
                    {
                        view.TagList = postTags.TagList;
                    }
                    var user = _Repository.GetUser(view.UserId);
                    if (user != null)
                    {
                        view.UserName = user.UserName;
                    }
                    // The loaded post replaces the incoming model, so values that exist only on
                    // the request model are not returned.
                    post = view;
                    post.IsValid = true;
                }
                else
                {
                    // The message depends on whether the requester's UserId matches the owner of
                    // the stored post.
                    post.ErrorMessage = view.UserId == post.UserId ? "The post is in deleted status. Please edit and it to Draft first." : "You are not allow to see this post.";
                }
            }
            else
            {
                post.ErrorMessage = "Post doesn't exist.";
            }
            return post;
        }

       
    }
}
