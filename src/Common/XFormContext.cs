using System;
using System.Web;
using BPM.Client;
using ProcessInfo = BPM.Client.ProcessInfo;

namespace XFormDesigner.Framework.Common
{
    /// <summary>
    /// The form's situation in this request, read from the query string: "tid" opens a task, "pid"
    /// processes a step (process model) and "pn" starts a task of a process (post model).
    /// </summary>
    public class XFormContext
    {
        private ProcessInfo _processInfo;
        private PostInfo _postInfo;

        public int TaskID { get; private set; }
        public int StepID { get; private set; }
        public string ProcessName { get; private set; }
        // The query string names no version, so the newest version of the process is used.
        public string ProcessVersion { get; private set; }

        /// <summary>
        /// Built once per request and kept in the request's items; null outside a request, as in a
        /// form designer.
        /// </summary>
        public static XFormContext Current
        {
            get
            {
                HttpContext httpContext = HttpContext.Current;
                if (httpContext == null)
                    return null;
                XFormContext context = httpContext.Items[typeof(XFormContext)] as XFormContext;
                if (context == null)
                {
                    context = new XFormContext(httpContext.Request);
                    httpContext.Items[typeof(XFormContext)] = context;
                }
                return context;
            }
        }

        public XFormContext(HttpRequest request)
        {
            int id;
            if (Int32.TryParse(request.QueryString["tid"], out id))
                TaskID = id;
            if (Int32.TryParse(request.QueryString["pid"], out id))
                StepID = id;
            ProcessName = request.QueryString["pn"];
        }

        public bool IsProcessModel
        {
            get { return StepID > 0; }
        }

        public bool IsPostModel
        {
            get { return !IsProcessModel && !String.IsNullOrEmpty(ProcessName); }
        }

        /// <summary>
        /// The links out of the step being processed, read on first use.
        /// </summary>
        public ProcessInfo ProcessInfo
        {
            get
            {
                if (_processInfo == null)
                {
                    using (BPMConnection connection = new BPMConnection())
                    {
                        connection.WebOpen();
                        _processInfo = connection.GetProcessInfo(StepID);
                    }
                }
                return _processInfo;
            }
        }

        /// <summary>
        /// The links out of the start node of the process being posted, read on first use.
        /// </summary>
        public PostInfo PostInfo
        {
            get
            {
                if (_postInfo == null)
                {
                    using (BPMConnection connection = new BPMConnection())
                    {
                        connection.WebOpen();
                        _postInfo = connection.GetPostInfo(ProcessName, ProcessVersion);
                    }
                }
                return _postInfo;
            }
        }
    }
}
