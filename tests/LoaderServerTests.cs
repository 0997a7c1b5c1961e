namespace Tests {
    using System;
    using System.Diagnostics;
    using System.IO;
    using LogicBase.Framework.Loader;
    using Xunit;

    [Collection("Loader")]
    public class LoaderServerTests {
        [Fact]
        public void TheWebApplicationReachesTheServersLoaderOverIpc() {
            string server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerExtensions.exe");
            using (Process process = Process.Start(new ProcessStartInfo("mono", "\"" + server + "\"") { UseShellExecute = false, RedirectStandardOutput = true })) {
                try {
                    Assert.StartsWith("Loader served", process.StandardOutput.ReadLine());
                    LoaderBaseClass loader = LoaderBaseClass.InitializeLoader();
                    Assert.Equal(Path.GetDirectoryName(Path.GetDirectoryName(server)), loader.LogicBaseInstallDirectory);
                } finally {
                    process.Kill();
                }
            }
        }

        [Fact]
        public void TheLoaderCannotBeFoundWhenNoServerRuns() {
            // A new application domain, so that no channel or loader of this one is reused.
            AppDomain domain = AppDomain.CreateDomain("Client", null, AppDomain.CurrentDomain.SetupInformation);
            try {
                Exception error = Assert.Throws<Exception>(() => domain.DoCallBack(() => LoaderBaseClass.InitializeLoader()));
                Assert.Equal("Could not find the loader base class. Server extensions may not be started or installed", error.Message);
            } finally {
                AppDomain.Unload(domain);
            }
        }
    }
}
