/*
 * Checks both sides of the loader's IPC link by starting ServerExtensions.exe under mono as a
 * separate process. The tests confirm that a client finds the loader and its install directory,
 * and that the socket is open to its owner only. Without a server, a fresh application domain gets
 * the same error on each try. A copy of the Default web application, hosted in-process by ASP.NET,
 * starts with the loader and shows its error page. Each server is killed when its test ends.
 */
namespace Tests {
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Web;
    using System.Web.Hosting;
    using LogicBase.Framework.Loader;
    using Xunit;

    [Collection("Loader")]
    public class LoaderServerTests {
        private static readonly string server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerExtensions.exe");

        private static Process StartServer() {
            Process process = Process.Start(new ProcessStartInfo("mono", "\"" + server + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // ReadLine blocks until the server prints its line, which it does only after
            // registering, so the channel is up before any client call.
            Assert.StartsWith("Loader served", process.StandardOutput.ReadLine());
            return process;
        }

        [Fact]
        public void TheWebApplicationReachesTheServersLoaderOverIpc() {
            using (Process process = StartServer()) {
                try {
                    LoaderBaseClass loader = LoaderBaseClass.InitializeLoader();
                    // The install directory is expected two levels above the server's file, so
                    // /a/b/ServerExtensions.exe would give /a.
                    Assert.Equal(Path.GetDirectoryName(Path.GetDirectoryName(server)), loader.LogicBaseInstallDirectory);
                    // Only the account that runs the server may reach it.
                    string socket = Path.Combine(Path.GetTempPath(), LoaderBaseClass.LogicBaseServerExtensionIpcName);
                    // stat -c %a prints the socket's mode in octal; 600 is read and write for the
                    // owner alone.
                    Process stat = Process.Start(new ProcessStartInfo("stat", "-c %a \"" + socket + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
                    Assert.Equal("600", stat.StandardOutput.ReadToEnd().Trim());
                } finally {
                    // The server sleeps forever, so without this it would outlive the test.
                    process.Kill();
                }
            }
        }

        [Fact]
        public void TheLoaderCannotBeFoundWhenNoServerRuns() {
            // A new application domain, so that no channel or loader of this one is reused.
            AppDomain domain = AppDomain.CreateDomain("Client", null, AppDomain.CurrentDomain.SetupInformation);
            try {
                // Asked again, as the web application does on its next request, the answer is the same.
                for (int call = 0; call < 2; call++) {
                    // DoCallBack runs the call inside the other domain. Throws demands exactly
                    // System.Exception, not a subclass.
                    Exception error = Assert.Throws<Exception>(() => domain.DoCallBack(() => LoaderBaseClass.InitializeLoader()));
                    Assert.Equal("Could not find the loader base class. Server extensions may not be started or installed", error.Message);
                }
            } finally {
                // Unloading in finally drops the domain even when an assertion fails.
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// CreateApplicationHost builds this object in the web application's own domain; as a
        /// MarshalByRefObject it is called from here through a proxy.
        /// </summary>
        public class WebHost : MarshalByRefObject {
            public string Get(string page) {
                StringWriter output = new StringWriter();
                // The request has an empty query string, and the whole response text is written
                // into output.
                HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, "", output));
                return output.ToString();
            }
        }

        [Fact]
        public void TheWebApplicationStartsWithTheLoaderAndShowsErrorsOnItsErrorPage() {
            string web = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(web, "bin"));
            foreach (string page in new[] { "Global.asax", "ErrorPage.aspx", "web.config" }) {
                // The site is built from the Default folder four levels above the test output: its
                // Global.asax, error page and web.config.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../Default", page), Path.Combine(web, page));
            }
            foreach (string assembly in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll")) {
                // The host type's assembly and its dependencies must be in the site's bin folder
                // for the new domain to load them.
                File.Copy(assembly, Path.Combine(web, "bin", Path.GetFileName(assembly)));
            }
            // The server runs first because the application is expected to start with the loader.
            using (Process process = StartServer()) {
                try {
                    WebHost host = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/workflow", web);
                    // A missing page has no session state.
                    string page = host.Get("Missing.aspx");
                    Assert.Contains("<h1>Error</h1>", page);
                    // The missing page must come back as the error page, with its heading and the
                    // HttpException type.
                    Assert.Contains("System.Web.HttpException", page);
                } finally {
                    process.Kill();
                }
            }
        }
    }
}
