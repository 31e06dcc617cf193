// Stand-in for the maker's workflow web server. It serves the two designer-time handlers that
// XFormDesigner.Framework's DesigntimeCommunication posts to:
//   <root>JalvaRen.Services.REST/BPM/DataSource.ashx
//   <root>JalvaRen.Services.REST/BPM/XFormControlDesigntimeService.ashx
// and answers from the JSON data file named by the environment variable BPM_DATA (read anew per request).
// Usage: BPMServer.exe http://127.0.0.1:8765/
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BPMServer
{
    public static class Program
    {
        private const string DataSourceHandler = "JalvaRen.Services.REST/BPM/DataSource.ashx";
        private const string DesigntimeHandler = "JalvaRen.Services.REST/BPM/XFormControlDesigntimeService.ashx";

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: BPMServer.exe <prefix>   e.g. BPMServer.exe http://127.0.0.1:8765/");
                return 2;
            }

            string prefix = args[0];
            if (!prefix.EndsWith("/"))
                prefix += "/";

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            try
            {
                listener.Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Cannot listen on " + prefix + ": " + e.Message);
                return 1;
            }

            Console.WriteLine("BPM stand-in server listening on " + prefix + " (data file: " + (Environment.GetEnvironmentVariable("BPM_DATA") ?? "BPM_DATA not set") + ")");
            Console.Out.Flush();

            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Listener stopped: " + e.Message);
                    return 1;
                }

                try
                {
                    Serve(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Request failed: " + e.Message);
                    try { context.Response.Abort(); } catch { }
                }
            }
        }

        private static void Serve(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            NameValueCollection fields = ReadFields(context.Request);
            string method = fields["method"];

            JToken reply;
            int status = 200;
            try
            {
                if (path.EndsWith("/" + DataSourceHandler, StringComparison.OrdinalIgnoreCase))
                {
                    reply = Handlers.DataSource(method, fields);
                }
                else if (path.EndsWith("/" + DesigntimeHandler, StringComparison.OrdinalIgnoreCase))
                {
                    reply = Handlers.Designtime(method, fields);
                }
                else
                {
                    status = 404;
                    reply = Handlers.Error("No handler at " + path + ".");
                }
            }
            catch (ServerException e)
            {
                reply = Handlers.Error(e.Message);
            }
            catch (Exception e)
            {
                reply = Handlers.Error(e.GetType().Name + ": " + e.Message);
            }

            byte[] body = new UTF8Encoding(false).GetBytes(reply.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.OutputStream.Close();

            Console.WriteLine(context.Request.HttpMethod + " " + path + " method=" + method + " -> " + (reply is JObject o && o["success"] != null && !(bool)o["success"] ? "error" : "ok"));
        }

        /// <summary>The form fields of a POST, together with the query string fields.</summary>
        private static NameValueCollection ReadFields(HttpListenerRequest request)
        {
            NameValueCollection fields = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            fields.Add(HttpUtility.ParseQueryString(request.Url.Query, Encoding.UTF8));

            if (request.HasEntityBody)
            {
                string body;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                NameValueCollection form = HttpUtility.ParseQueryString(body, Encoding.UTF8);
                foreach (string key in form.AllKeys)
                {
                    if (key != null)
                        fields[key] = form[key];
                }
            }
            return fields;
        }
    }

    /// <summary>A request the server answers with a failure reply.</summary>
    public class ServerException : Exception
    {
        public ServerException(string message)
            : base(message)
        {
        }
    }
}
