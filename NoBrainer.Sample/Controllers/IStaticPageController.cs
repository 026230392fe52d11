/*
 * Contract for a static page operation that takes and returns a base model.
 */
namespace WeldeVik.NoBrainer.Sample.Controllers
{
    public interface IStaticPageController
    {
        ModelBase Default(ModelBase model);
    }
    
}
