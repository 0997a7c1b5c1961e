/*
 * Checks DependentProcessChecker against init scripts in a fresh temporary directory, which
 * INIT_SCRIPT_DIRECTORY names for the WMI lookups. xUnit builds a new instance for each test, so
 * each test gets its own directory. AddService writes an sh script whose status succeeds only once
 * its flag file exists. Its start either makes that flag or fails. Whether the script is
 * executable decides if the service counts as enabled.
 */
namespace Tests {
    using System;
    using System.Diagnostics;
    using System.IO;
    using LogicBase.Framework.Loader;
    using Xunit;

    public class DependentProcessCheckerTests {
        private readonly string scripts = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public DependentProcessCheckerTests() {
            Directory.CreateDirectory(scripts);
            Environment.SetEnvironmentVariable("INIT_SCRIPT_DIRECTORY", scripts);
        }

        // An init script whose service runs once its flag file exists; start makes it, where the service starts.
        private string AddService(string name, bool enabled, bool starts = true) {
            string script = Path.Combine(scripts, name);
            // "$0.flag" is the script's own path plus ".flag"; with starts false, start runs false
            // and exits with 1, so no flag ever appears.
            File.WriteAllText(script, "#!/bin/sh\ncase \"$1\" in status) test -f \"$0.flag\";; start) " + (starts ? "touch \"$0.flag\"" : "false") + ";; esac\n");
            if (enabled) {
                // Without the execute bit the service is reported as Disabled and its status is
                // never run.
                Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
            }
            return script;
        }

        [Fact]
        public void StartServicesStartsAStoppedService() {
            string script = AddService("change-db", true);
            // No flag exists yet, so the service begins stopped; StartServices must run its start,
            // which makes the flag.
            DependentProcessChecker.StartServices(new[] { "change-db" });
            Assert.True(File.Exists(script + ".flag"));
        }

        [Fact]
        public void WaitForTheseServicesRefusesAMissingDisabledOrFailingService() {
            Exception missing = Assert.Throws<Exception>(() => DependentProcessChecker.WaitForTheseServices(new[] { "no-such-service" }));
            // The outer message stays generic, and the specific reason travels as the inner
            // exception.
            Assert.Equal("Could not check dependent processes", missing.Message);
            Assert.Equal("\"no-such-service\" is not installed.", missing.InnerException.Message);
            AddService("disabled-db", false);
            Exception disabled = Assert.Throws<Exception>(() => DependentProcessChecker.WaitForTheseServices(new[] { "disabled-db" }));
            Assert.Contains("is installed but is 'Disabled'", disabled.InnerException.Message);
            AddService("failing-db", true, false);
            Exception failing = Assert.Throws<Exception>(() => DependentProcessChecker.WaitForTheseServices(new[] { "failing-db" }));
            // The script never makes its flag, so the service cannot become Running however it is
            // started.
            Assert.Equal("Service [failing-db] did not start in 30 seconds.", failing.InnerException.Message);
        }

        [Fact]
        public void WaitTillExplorerStartReturnsAtOnceForARunningProcess() {
            Stopwatch watch = Stopwatch.StartNew();
            // The test's own process is running, with ".exe" added to its name as a Windows
            // process name would have; the wait must therefore end at once, well under 500 ms.
            DependentProcessChecker.WaitTillExplorerStart(Process.GetCurrentProcess().ProcessName + ".exe");
            Assert.True(watch.ElapsedMilliseconds < 500);
        }
    }
}
