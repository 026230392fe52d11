using WeldeVik.NoBrainer;

namespace WeldeVik.NoBrainer.Sample.Controllers
{
    public class StaticPageController : ControllerBase, IStaticPageController
    {
        /// <summary>
        /// Nothing is loaded or validated, so any ModelBase reaches the view unchanged.
        /// </summary>
        public ModelBase Default(ModelBase model)
        {
            //Go, in your Views folder, create a subFolder called StaticPage and add views as required
            //Name them same as the operations here :)
            return model;
        }
    }
}
