// Starts the program for the tests: a copy of the web root whose web.config points at the test
// database, served by fastcgi-mono-server4 behind nginx on free ports of 127.0.0.1.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Welririx.Billing.Tests
{
    /// <summary>
    /// One instance serves all tests in the "Web" collection; the constructor blocks until the
    /// start page answers, and Dispose stops both processes and deletes the copy.
    /// </summary>
    public class WebServer : IDisposable
    {
        /// <summary>
        /// Written into every connectionString attribute of the copied web.config.
        /// </summary>
        public const string TestDatabase = "Host=127.0.0.1;Port=5432;Database=welririx_test;Username=welririx;Password=welririx";
        private readonly Process fastCgi;
        private readonly Process nginx;
        private readonly string folder;

        /// <summary>
        /// The steps run in order: copy the web root, point its config at the test database, pick
        /// ports, write nginx.conf, start the FastCGI server and then nginx, and wait for the start
        /// page.
        /// </summary>
        public WebServer()
        {
            // The pages write dates and amounts as en-US (web.config); the tests read them the same way.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("en-US");
            string root = FindRoot();
            // The process id keeps this folder apart from any other test run going on at the same
            // time.
            folder = Path.Combine(Path.GetTempPath(), "welririx-tests-" + Process.GetCurrentProcess().Id);
            string web = Path.Combine(folder, "web");
            Copy(Path.Combine(root, "src"), web);
            string config = Path.Combine(web, "web.config");
            File.WriteAllText(config, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(config),
                "connectionString=\"[^\"]*\"", "connectionString=\"" + TestDatabase + "\""));
            int port = FreePort(), fcgiPort = FreePort();
            Directory.CreateDirectory(Path.Combine(folder, "tmp"));
            // The placeholders in nginx.conf.in take the copied web root, the run folder and both
            // ports; "daemon off;" keeps nginx in the foreground, so the started process is the
            // one Dispose kills.
            File.WriteAllText(Path.Combine(folder, "nginx.conf"), File.ReadAllText(Path.Combine(root, "nginx.conf.in"))
                .Replace("@ROOT@", web).Replace("@RUN@", folder).Replace("@PORT@", port.ToString()).Replace("@FCGI@", fcgiPort.ToString())
                .Replace("worker_processes 1;", "worker_processes 1;\ndaemon off;"));
            fastCgi = Process.Start(new ProcessStartInfo("fastcgi-mono-server4", "/applications=/:" + web + " /socket=tcp:127.0.0.1:" + fcgiPort)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            // Reading both redirected streams asynchronously keeps the pipes drained, so the
            // server cannot block on a full output buffer.
            fastCgi.BeginOutputReadLine();
            fastCgi.BeginErrorReadLine();
            nginx = Process.Start(new ProcessStartInfo("nginx", "-c " + Path.Combine(folder, "nginx.conf")) { UseShellExecute = false });
            BaseUrl = "http://127.0.0.1:" + port;
            WaitUntilServing();
        }

        public string BaseUrl { get; private set; }

        private void WaitUntilServing()
        {
            // Up to 120 tries a second apart, about two minutes; WebClient also throws
            // WebException on an error status, so the page must answer successfully, and other
            // exceptions are not caught.
            for (int i = 0; i < 120; i++)
            {
                try
                {
                    using (var client = new WebClient()) client.DownloadString(BaseUrl + "/Default.aspx");
                    return;
                }
                catch (WebException)
                {
                    Thread.Sleep(1000);
                }
            }
            throw new InvalidOperationException("The web server did not start.");
        }

        private static string FindRoot()
        {
            // Walks up from the test binaries until a folder holds the solution; GetDirectoryName
            // returns null above the root, which ends the loop.
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (folder != null && !File.Exists(Path.Combine(folder, "Welririx.Billing.sln"))) folder = Path.GetDirectoryName(folder);
            return folder ?? throw new InvalidOperationException("Welririx.Billing.sln not found above the tests.");
        }

        /// <summary>
        /// Copies the tree recursively, overwriting files, and skips every folder named obj at any
        /// depth.
        /// </summary>
        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(from))
            {
                if (Path.GetFileName(dir) != "obj") Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free loopback port, which is read and then released
            // for the servers to use.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // nginx is stopped before the FastCGI server behind it; an InvalidOperationException
            // is ignored, so the other process is still stopped and the folder still deleted.
            foreach (Process process in new[] { nginx, fastCgi })
            {
                try
                {
                    if (!process.HasExited) process.Kill();
                    process.WaitForExit(5000);
                }
                catch (InvalidOperationException)
                {
                }
            }
            try
            {
                // An IOException, such as a file still in use, leaves the folder behind instead of
                // failing the run.
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// xUnit creates one WebServer for all classes marked [Collection("Web")], passes it to their
    /// constructors and disposes it after the last one; tests in one collection do not run in
    /// parallel.
    /// </summary>
    [CollectionDefinition("Web")]
    public class WebCollection : ICollectionFixture<WebServer>
    {
    }
}
