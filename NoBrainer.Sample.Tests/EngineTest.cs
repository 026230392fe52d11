/*
 * Tests Engine.Boot's argument checks and how it wraps a failing cache provider. It tests how an
 * EntLibCache-backed view picks up an edited view XML file, and how NoBrainerProcessor turns away
 * a file whose extension is not being stitched. Each test instance gets its own new temp directory
 * from the constructor. WriteTitle writes AccountController's view XML for Login.aspx there, and
 * ViewTitle reads the title back through the page class ASP.views_account_login_aspx after
 * BindContent.
 */
using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using WeldeVik.NoBrainer.Sample.Controllers;
using Xunit;

namespace WeldeVik.NoBrainer.Sample.Tests
{
    public class EngineTest
    {
        /// <summary>
        /// A new GUID per instance; xUnit builds one instance per test, so tests never share view
        /// files.
        /// </summary>
        readonly string _Directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public EngineTest()
        {
            Directory.CreateDirectory(_Directory);
        }

        [Fact]
        public void Boot_RefusesAMissingDirectoryFilterOrExtensions()
        {
            Func<ICacheProvider> cache = () => new NoCache();

            // The empty filter counts as missing just as null does: all three calls must throw
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => Engine.Boot(cache, null, "*.xml", "html"));
            Assert.Throws<ArgumentNullException>(() => Engine.Boot(cache, _Directory, "", "html"));
            Assert.Throws<ArgumentNullException>(() => Engine.Boot(cache, _Directory, "*.xml", null));
        }

        [Fact]
        public void Boot_WrapsACacheProviderThatThrows()
        {
            // The cache factory throws a TimeoutException, which Boot must rethrow as an
            // InvalidOperationException carrying the original as InnerException.
            var failure = Assert.Throws<InvalidOperationException>(() => Engine.Boot(() => { throw new TimeoutException(); }, _Directory, "*.xml", "html"));

            Assert.IsType<TimeoutException>(failure.InnerException);
        }

        void WriteTitle(string title)
        {
            File.WriteAllText(Path.Combine(_Directory, typeof(AccountController).FullName + ".xml"),
                @"<Views><XmlTagView PageName='Views\Account\Login.aspx'><XmlTagContent XmlTagId='Title'>" + title + "</XmlTagContent></XmlTagView></Views>");
        }

        static string ViewTitle()
        {
            var page = new ASP.views_account_login_aspx();
            page.BindContent();
            return page.Cms["Title"].Content;
        }

        [Fact]
        public void WithEntLibCache_TheNextViewReadsAChangedViewXmlFile()
        {
            WriteTitle("Before");
            Engine.Boot(() => new EntLibCache("EngineTest"), _Directory, "*.xml", "html");
            Assert.Equal("Before", ViewTitle());

            WriteTitle("After");
            // Polls up to 100 times, 100 ms apart (about 10 seconds), for the cache to drop the
            // old file contents; it stops as soon as "After" is read.
            for (var tries = 0; tries < 100 && ViewTitle() != "After"; tries++)
                Thread.Sleep(100);

            Assert.Equal("After", ViewTitle());
        }

        [Fact]
        public void Processor_RefusesAFileOutsideTheStitchingExtensions()
        {
            Engine.Boot(() => new NoCache(), _Directory, "*.xml", "html");
            // A real file that matches neither the "*.xml" filter nor the "html" extension.
            File.WriteAllText(Path.Combine(_Directory, "Web.config"), "<configuration />");
            // Under Mono, Request.PhysicalApplicationPath reads the AppDomain's ".appPath"
            AppDomain.CurrentDomain.SetData(".appPath", _Directory);
            var processor = new NoBrainerProcessor();
            // The Url query value names the file the processor is asked to stitch.
            var context = new HttpContext(new SimpleWorkerRequest("/", _Directory, "NoBrainerProcessor.aspx", "Url=/Web.config", TextWriter.Null));

            // ThrowsAny also accepts subclasses of HttpException; the 404 is expected as the inner
            // exception.
            var refusal = Assert.ThrowsAny<HttpException>(() => processor.ProcessRequest(context));
            AppDomain.CurrentDomain.SetData(".appPath", null);

            var notFound = Assert.IsType<HttpException>(refusal.InnerException);
            Assert.Equal(404, notFound.GetHttpCode());
        }
    }
}
