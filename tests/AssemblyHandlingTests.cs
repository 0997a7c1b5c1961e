/*
 * Checks how AssemblyHandling finds, loads and cleans up assemblies, using a shared folder made
 * once for the whole "Loader" collection. SharedFolder builds a temporary tree with logicbaselib
 * and customlib folders and compiles a small plug-in into customlib, so the plug-in can only be
 * found there. It then points LOGICBASE_SHARED_DIRECTORY at the tree. The tests resolve and load
 * that plug-in, tell plug-in assemblies from others, and move and clean up files under the shared
 * folder.
 */
namespace Tests {
    using System;
    using System.CodeDom.Compiler;
    using System.IO;
    using System.Reflection;
    using Generated.Comite;
    using LogicBase.Framework.Loader;
    using Microsoft.CSharp;
    using Xunit;

    // A shared folder as the framework lays it out, named by LOGICBASE_SHARED_DIRECTORY before
    // the loader first looks for it; it holds a plug-in that is not beside the tests.
    public class SharedFolder {
        public readonly string Directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public SharedFolder() {
            System.IO.Directory.CreateDirectory(Path.Combine(Directory, "logicbaselib"));
            System.IO.Directory.CreateDirectory(Path.Combine(Directory, "customlib"));
            File.Copy(typeof(LogicBase.Framework.WebMethodTarget).Assembly.Location, Path.Combine(Directory, "logicbaselib/LogicBase.Core.dll"));
            // The compiled source declares its own AbstractPluginConfiguration with a subclass;
            // IsExchangeAssembly is expected to say true for this assembly, while the CAM
            // assembly, which has no such class, gives false.
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { OutputAssembly = Path.Combine(Directory, "customlib/SamplePlugin.dll") },
                "public abstract class AbstractPluginConfiguration {} public class SampleConfiguration : AbstractPluginConfiguration {}");
            // A failed compile would otherwise show up later, and less clearly, as a plug-in that
            // cannot be resolved.
            Assert.False(results.Errors.HasErrors);
            Environment.SetEnvironmentVariable("LOGICBASE_SHARED_DIRECTORY", Directory);
        }
    }

    /// <summary>
    /// Both classes marked with the "Loader" collection share one SharedFolder, built before the
    /// first of their tests, and xUnit does not run tests of one collection in parallel; this
    /// matters because the environment variable is process-wide.
    /// </summary>
    [CollectionDefinition("Loader")]
    public class LoaderCollection : ICollectionFixture<SharedFolder> {
    }

    [Collection("Loader")]
    public class AssemblyHandlingTests {
        private readonly SharedFolder shared;

        public AssemblyHandlingTests(SharedFolder shared) {
            this.shared = shared;
        }

        [Fact]
        public void AnAssemblyThatIsNotBesideTheApplicationIsLoadedFromTheSharedFolder() {
            Assert.Equal(shared.Directory, AssemblyHandling.SharedDirectoryBase);
            // The plug-in is not beside the tests, so only the customlib folder of the shared tree
            // can supply it; no sender is needed.
            Assembly plugin = AssemblyHandling.AssembyResolve(null, new ResolveEventArgs("SamplePlugin, Version=0.0.0.0"));
            Assert.Equal(Path.Combine(shared.Directory, "customlib/SamplePlugin.dll"), plugin.Location);
            // Asked again by file name, the loader must hand back the very assembly object already
            // loaded, not a second copy.
            Assert.Same(plugin, AssemblyHandling.TryLoad("SamplePlugin.dll"));
            Assert.True(AssemblyHandling.IsAssemblyLoaded(plugin.GetName()));
            // An unknown name gives null rather than an exception, and the assembly is not
            // reported as loaded.
            Assert.Null(AssemblyHandling.TryLoad("NoSuchAssembly"));
            Assert.False(AssemblyHandling.IsAssemblyLoaded(new AssemblyName("NoSuchAssembly")));
            // Translating to the shared location keeps the file name unchanged.
            Assert.Equal("SamplePlugin.dll", AssemblyHandling.TranslateToSharedLocation("SamplePlugin.dll").Name);
        }

        [Fact]
        public void IsExchangeAssemblyLooksForAPluginOrExchangeConfiguration() {
            Assert.True(AssemblyHandling.IsExchangeAssembly(new AssemblyName("SamplePlugin")));
            Assert.False(AssemblyHandling.IsExchangeAssembly(typeof(CAM).Assembly.GetName()));
        }

        [Fact]
        public void MoveFileRemovesAFileAndDoCleanupEmptiesTheSharedTmpFolder() {
            string file = Path.GetTempFileName();
            AssemblyHandling.MoveFile(file);
            Assert.False(File.Exists(file));
            string tmp = Path.Combine(shared.Directory, "tmp");
            // Nothing in this test creates the shared tmp folder, so the write relies on it
            // existing by now; DoCleanup must then leave it with no files.
            File.WriteAllText(Path.Combine(tmp, "left.tmp"), "");
            AssemblyHandling.DoCleanup();
            Assert.Empty(Directory.GetFiles(tmp));
        }
    }
}
