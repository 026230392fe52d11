/*
 * Boots Engine at application start over the site's ViewXml folder with an EntLibCache, then hands
 * each request to Engine.Handle.
 */
using System;
using System.Web;

namespace WeldeVik.NoBrainer.Sample
{
    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            Engine.Boot(() => new EntLibCache("NoBrainer"), Server.MapPath("~/ViewXml"), "*.xml", "html");
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            Engine.Handle();
        }
    }
}
