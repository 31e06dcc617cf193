// Stand-in for the maker's workflow client library (BPM.dll): only what XFormDesigner.Framework uses.
// Basic types of namespace BPM: the designer identity, object state and the library's exception.
using System;
using System.Windows.Forms;

namespace BPM
{
    /// <summary>
    /// What the hosting form designer tells the editors about the workflow web server:
    /// the login cookie to send and the root address of the site.
    /// </summary>
    public interface IXFormDesignerWebServerIdentity
    {
        string RequestState { get; }
        string WebsiteRootUrl { get; }
    }

    public enum BPMObjectState
    {
        Unchanged,
        Changed
    }

    public class BPMException : Exception
    {
        public BPMException(string message)
            : base(message)
        {
        }

        /// <summary>Shows the message of the exception to the user.</summary>
        public static void Report(Exception e)
        {
            if (e == null)
                return;

            MessageBox.Show(e.Message);
        }
    }
}
