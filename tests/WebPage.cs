using System;
using System.IO;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using Xunit;

namespace XFormDesigner.Framework.Tests
{
    /// <summary>
    /// Runs a page holding one control for a request with a given query string, the way the site
    /// serves it, and gives back what the page wrote.
    /// </summary>
    public static class WebPage
    {
        static WebPage()
        {
            // Mono reads the web configuration through the application's paths, which a hosted
            // site has and the test domain lacks.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            Environment.SetEnvironmentVariable("BPM_DATA", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json"));
        }

        // Lets the hidden field render without a server form around it.
        private class TestPage : Page
        {
            public override void VerifyRenderingInServerForm(Control control)
            {
            }
        }

        public static string Render(Control control, string query = "")
        {
            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new HttpRequest("Default.aspx", "http://localhost/Default.aspx", query), new HttpResponse(output));
            // The page's signed-in user.
            context.User = new GenericPrincipal(new GenericIdentity("tom"), new string[0]);
            HttpContext.Current = context;
            Page page = new TestPage();
            page.Controls.Add(control);
            page.ProcessRequest(context);
            context.Response.Flush();
            return output.ToString();
        }

        /// <summary>
        /// Asserts that the fragments appear in the markup in this order.
        /// </summary>
        public static void InOrder(string html, params string[] fragments)
        {
            Assert.Matches("(?s)" + String.Join(".*", Array.ConvertAll(fragments, Regex.Escape)), html);
        }
    }
}
