/*
 * Starts BPMServer.exe under mono once per application domain, on a loopback port found free, and
 * points both that process and this one at the data file through the BPM_DATA variable. The single
 * instance lives in Identity, so the first test touching it pays for the start and later ones
 * reuse the running process and its WebsiteRootUrl.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BPM;

namespace XFormDesigner.Framework.Tests
{
    /// <summary>
    /// Starts the stand-in workflow web server (stubs/Server) once, on a free loopback port, over
    /// the tests' own data file, which BPMConnection reads too.
    /// </summary>
    public class StandInServer : IXFormDesignerWebServerIdentity
    {
        public static readonly string DataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");
        public static readonly StandInServer Identity = new StandInServer();

        private StandInServer()
        {
            Environment.SetEnvironmentVariable("BPM_DATA", DataFile);
            // Port 0 lets the system choose a free port; the listener is stopped at once so the
            // server can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            WebsiteRootUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();

            ProcessStartInfo start = new ProcessStartInfo("mono", "BPMServer.exe " + WebsiteRootUrl);
            start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            Process server = Process.Start(start);
            // The server is killed when the domain unloads or the process exits, unless it has
            // already exited.
            EventHandler stop = (s, e) => { if (!server.HasExited) server.Kill(); };
            AppDomain.CurrentDomain.DomainUnload += stop;
            AppDomain.CurrentDomain.ProcessExit += stop;
            // Blocks until the server writes its first line, so no test sends a request before
            // then.
            server.StandardOutput.ReadLine();
        }

        public string RequestState { get { return ""; } }
        public string WebsiteRootUrl { get; private set; }
    }
}
