// Stand-in for WMI (System.Management), which Mono lacks: it answers the two queries that the
// dependent services check writes from this machine. Win32_Service objects are the init scripts
// of INIT_SCRIPT_DIRECTORY (default /etc/init.d); Win32_Process objects are running processes.
namespace System.Management {
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;

    public class ManagementException : Exception {
        public ManagementException(string message) : base(message) {
        }
    }

    public class ConnectionOptions {
    }

    public class ManagementScope {
        /// <summary>
        /// The path and options are ignored here, unlike WMI, which connects to the namespace the
        /// path names; every query runs on this machine.
        /// </summary>
        public ManagementScope(string path, ConnectionOptions options) {
        }
    }

    public class ObjectQuery {
        public readonly string QueryString;

        public ObjectQuery(string queryString) {
            this.QueryString = queryString;
        }
    }

    public class ManagementObjectSearcher {
        private static readonly Regex wql = new Regex("^select \\* from (Win32_Service|Win32_Process) where Name=\"((?:[^\"\\\\]|\\\\.)*)\"$", RegexOptions.IgnoreCase);
        private readonly ObjectQuery theQuery;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) {
            this.theQuery = query;
        }

        public ManagementObjectCollection Get() {
            Match match = wql.Match(theQuery.QueryString);
            if (!match.Success) {
                // Any other query throws here, whereas WMI accepts other classes and conditions in
                // WQL.
                throw new ManagementException("Invalid query: " + theQuery.QueryString);
            }
            string name = Regex.Replace(match.Groups[2].Value, "\\\\(.)", "$1");
            List<ManagementObject> found = new List<ManagementObject>();
            if (match.Groups[1].Value.Equals("Win32_Service", StringComparison.OrdinalIgnoreCase)) {
                string directory = Environment.GetEnvironmentVariable("INIT_SCRIPT_DIRECTORY") ?? "/etc/init.d";
                string script = Path.Combine(directory, name);
                if (name.Length > 0 && File.Exists(script)) {
                    found.Add(new ManagementObject(script));
                }
            } else {
                string process = name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 4) : name;
                foreach (Process running in Process.GetProcessesByName(process)) {
                    // A process found here gets no properties, so reading any of them throws
                    // KeyNotFoundException, unlike WMI, whose Win32_Process objects carry Name and
                    // others.
                    found.Add(new ManagementObject(null));
                }
            }
            return new ManagementObjectCollection(found);
        }
    }

    public class ManagementObjectCollection {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects) {
            this.objects = objects;
        }

        public int Count {
            get { return objects.Count; }
        }

        public ManagementObjectEnumerator GetEnumerator() {
            return new ManagementObjectEnumerator(objects.GetEnumerator());
        }

        public class ManagementObjectEnumerator {
            private List<ManagementObject>.Enumerator inner;

            internal ManagementObjectEnumerator(List<ManagementObject>.Enumerator inner) {
                this.inner = inner;
            }

            public ManagementObject Current {
                get { return inner.Current; }
            }

            public bool MoveNext() {
                return inner.MoveNext();
            }

            public void Dispose() {
                inner.Dispose();
            }
        }
    }

    /// <summary>
    /// One service (its init script) or process, with the properties read when it was found.
    /// </summary>
    public class ManagementObject {
        private readonly string script;
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        internal ManagementObject(string script) {
            this.script = script;
            if (script != null) {
                bool executable = access(script, 1) == 0;
                properties["StartMode"] = executable ? "Auto" : "Disabled";
                properties["State"] = executable && Run("status") == 0 ? "Running" : "Stopped";
            }
        }

        public object this[string propertyName] {
            get { return properties[propertyName]; }
        }

        public object InvokeMethod(string methodName, object[] args) {
            if (script == null || methodName != "startService") {
                throw new ManagementException("Invalid method: " + methodName);
            }
            return Run("start");
        }

        private int Run(string command) {
            using (Process process = Process.Start(new ProcessStartInfo(script, command) { UseShellExecute = false })) {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int access(string path, int mode);
    }
}
