// Stand-in for the framework's server extensions, a host program that cannot be had: it serves the
// loader over IPC, as the server does, until it is stopped.
namespace ServerExtensions {
    using System;
    using System.Threading;
    using LogicBase.Framework.Loader;

    public class Program {
        public static void Main() {
            LoaderBaseClass.RegisterServer();
            Console.WriteLine("Loader served at ipc://" + LoaderBaseClass.LogicBaseServerExtensionIpcName);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
