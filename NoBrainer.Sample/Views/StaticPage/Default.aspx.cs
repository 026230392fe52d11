/*
 * Runs StaticPageController.Default on each load, with a plain ModelBase as model.
 */
using System;
using WeldeVik.NoBrainer.Sample.Controllers;

namespace WeldeVik.NoBrainer.Sample.Views
{
    public class StaticPageDefault : ViewBase<StaticPageController, ModelBase>
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            InvokeController(Controller.Default);
        }
    }
}
