/*
 * Finds and loads assemblies for the current AppDomain from a shared install folder, and manages
 * files in that folder's tmp subfolder. AssembyResolve is the AssemblyResolve handler: it answers
 * from a per-name cache, then from assemblies already loaded, then from TryLoad. TryLoad probes
 * fixed subfolders of a shared base that LoadShared finds lazily. The shared base is kept in a
 * static field after the first lookup, so later calls reuse it. MoveFile parks files it cannot
 * delete in tmp, and DoCleanup empties that folder; TryLoad starts DoCleanup on a background
 * thread. IsExchangeAssembly inspects an assembly inside a throwaway AppDomain through
 * InDomainClass.
 */
namespace LogicBase.Framework.Loader
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Reflection;
	using Microsoft.Win32;
	using System.Security.Policy;

	public class AssemblyHandling
	{
        /// <summary>
        /// Set by the first TryLoad call; a miss more than 60 seconds after it starts the
        /// background cleanup.
        /// </summary>
        private static DateTime firstCall = DateTime.MinValue;
        /// <summary>
        /// Set once the cleanup thread is started, so later misses do not start it again.
        /// </summary>
        private static bool cleanupStarted = false;
		/// <summary>
		/// Keyed by the full requested name. Holds either the resolved Assembly or a plain object
		/// that marks a name which could not be found, so that name is not searched again.
		/// </summary>
		private static Hashtable assemblyMap = Hashtable.Synchronized(new Hashtable());
		/// <summary>
		/// Used both as the registry value name and as the environment variable name in LoadShared.
		/// </summary>
		private static readonly string SHARED_DIRECTORY_NAME = "LOGICBASE_SHARED_DIRECTORY";

		public static Assembly AssembyResolve(object sender, ResolveEventArgs args) {

			// A cached plain object means an earlier search failed, so null is returned without
			// searching again.
			if (assemblyMap.ContainsKey(args.Name)) {
				object o = assemblyMap[args.Name];
				if (o is Assembly) {
					return (Assembly) o;
				} else {
					return null;
				}
			}

			string partialAssemblyName= args.Name.Split(',')[0];
			Assembly[] allAssemblies = System.AppDomain.CurrentDomain.GetAssemblies();
			for(int i = 0; i < allAssemblies.Length;i++) {
				Assembly loaded = allAssemblies[i];
				string loadedName = loaded.FullName.Split(',')[0];
				if(loadedName.Equals(partialAssemblyName)) {
					assemblyMap[args.Name] = loaded;
					return loaded;
				}
			}
			
			Assembly lib = TryLoad(partialAssemblyName);
			if (lib != null) {
				assemblyMap[args.Name] = lib;
			} else {
				// Stores the miss marker so repeated requests for this name return null at once.
				assemblyMap[args.Name] = new object();
			}
			return lib;
		}

		public static Assembly TryLoad(string assembyName) {
			return TryLoad(assembyName, false);
		}

		private static string sharedDirectoryBase = null;

        /// <summary>
        /// Runs LoadShared on the first read.
        /// </summary>
        public static string SharedDirectoryBase
        {
            get
            {
                if (sharedDirectoryBase == null)
                    LoadShared();

                return sharedDirectoryBase;
            }
        }

		/// <summary>
		/// Returns an assembly already in the domain whose simple name matches case-insensitively.
		/// It returns null when the file sits in the application base or its bin folder. Otherwise
		/// it returns the first match found in the shared folders, or null.
		/// </summary>
		public static Assembly TryLoad(string assembyName, bool storeToLocal) {
			if(firstCall == DateTime.MinValue)
				firstCall = DateTime.Now;

			// The check is case-sensitive: "Foo.dll" becomes "Foo", while "Foo.DLL" is kept, and
			// because the check below ignores case it is also used unchanged as the file name.
			if(assembyName.EndsWith(".dll"))
			{
				assembyName = assembyName.Substring(0,assembyName.Length - 4);
			}

			Assembly[] allAssemblies = System.AppDomain.CurrentDomain.GetAssemblies();
			for(int i = 0; i < allAssemblies.Length;i++) {
				Assembly loaded = allAssemblies[i];
				string loadedName = loaded.FullName.Split(',')[0];
				if(loadedName.ToLower().Equals(assembyName.ToLower()))
					return loaded;
			}

			string fname =  assembyName.ToLower().EndsWith(".dll") ? assembyName : assembyName + ".dll";

			Assembly lib = null;

			if(null == System.AppDomain.CurrentDomain.BaseDirectory)
				throw new Exception("application base directory is not found") ;

            // A copy next to the application or in its bin folder returns null without being
            // loaded here.
            if (File.Exists(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, fname)))
                return null;

            if (File.Exists(Path.Combine(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "bin"), fname)))
                return null;

			LoadShared();

			if(null == sharedDirectoryBase)
				throw new Exception("shared base directory is not found");

			// Probe order is the shared base itself, then lib, logicbaselib, libweb, components
			// and customlib; the first existing file wins.
			try 
			{
				lib = TryFileLoad(Path.Combine(sharedDirectoryBase, fname));
				if (lib != null) return lib;

				lib = TryFileLoad(Path.Combine(Path.Combine(sharedDirectoryBase, "lib"), fname));
				if (lib != null) return lib;

				lib = TryFileLoad(Path.Combine(Path.Combine(sharedDirectoryBase, "logicbaselib"), fname));
				if (lib != null) return lib;

				lib = TryFileLoad(Path.Combine(Path.Combine(sharedDirectoryBase, "libweb"), fname));
				if (lib != null) return lib;

				lib = TryFileLoad(Path.Combine(Path.Combine(sharedDirectoryBase, "components"), fname));
				if (lib != null) return lib;

				lib = TryFileLoad(Path.Combine(Path.Combine(sharedDirectoryBase, "customlib"), fname));
				if (lib != null) return lib;

                // Reached only when no folder had the file. Starts cleanup once the first TryLoad
                // call is over 60 seconds old and no cleanup has been started.
                if (!cleanupStarted && firstCall.AddSeconds(60) < DateTime.Now)
                {
                    cleanupStarted = true;
                    new System.Threading.Thread(new System.Threading.ThreadStart(DoCleanup)).Start();
                }
			} 
			catch(Exception e) 
			{
				// Wraps any load failure, including those raised by TryFileLoad, and names the
				// shared Cache folder and the current user in the message.
				throw new Exception("Error loading DLL - Make sure ASPNET and Network Service user have write rights to:  " + Path.Combine(sharedDirectoryBase, "Cache") + " (user: " + System.Environment.UserName + ")", e);
			}

			return null;
		}

		/// <summary>
		/// Fills sharedDirectoryBase once and accepts the first candidate that contains
		/// logicbaselib\LogicBase.Core.dll. Candidates are tried in this order: the registry value,
		/// Program Files folders on the current directory's drive, fixed folders on drive C, then
		/// the environment variable.
		/// </summary>
		private static void LoadShared() 
		{
			if(sharedDirectoryBase == null) 
			{
				RegistryKey sharedKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\GarreNia.com\\LogicBase Shared");

				string shared = "";
				string curDir = Directory.GetCurrentDirectory();

				//try from registry
				if(sharedKey != null) 
				{
					object sd = sharedKey.GetValue(SHARED_DIRECTORY_NAME);
					if(sd != null) 
					{
						shared = sd as string;
						if(shared != null && shared != "" && File.Exists(Path.Combine(shared, "logicbaselib\\LogicBase.Core.dll"))) 
						{
							sharedDirectoryBase = shared;
							return;
						}
					}
				}

				//Try Program Files on the current drive
				if( null != curDir && curDir.Contains(":") )
				{
					// Takes the text before the first colon as the drive: a current directory of
					// D:\apps\x gives D:\Program Files\....
					string t = curDir.Substring(0, curDir.IndexOf(":"));
					shared = t + ":\\Program Files\\GarreNia\\LogicBase 2007\\Shared";
					if(File.Exists(Path.Combine(shared, "logicbaselib\\LogicBase.Core.dll"))) 
					{
						sharedDirectoryBase = shared;
						return;
					}
				}

				//Try current location
				if( null != curDir && curDir.Contains(":") )
				{
					string t = curDir.Substring(0, curDir.IndexOf(":"));
					shared = t + ":\\Program Files\\GarreNia\\LogicBase 2007\\Shared";
					if(File.Exists(Path.Combine(shared, "logicbaselib\\LogicBase.Core.dll"))) 
					{
						sharedDirectoryBase = shared;
						return;
					}
				}

				//Try current location
				if( null != curDir && curDir.Contains(":") )
				{
					string t = curDir.Substring(0, curDir.IndexOf(":"));
					shared = t + ":\\Program Files (x86)\\GarreNia\\LogicBase 2007\\Shared";
					if(File.Exists(Path.Combine(shared, "logicbaselib\\LogicBase.Core.dll"))) 
					{
						sharedDirectoryBase = shared;
						return;
					}
				}

				//Try current location
				if( null != curDir && curDir.Contains(":") )
				{
					string t = curDir.Substring(0, curDir.IndexOf(":"));
					shared = t + ":\\Program Files\\GarreNia\\LogicBase 2006\\Shared";
					if(File.Exists(Path.Combine(shared, "logicbaselib\\LogicBase.Core.dll"))) 
					{
						sharedDirectoryBase = shared;
						return;
					}
				}

				//Fixed directory
				shared = "c:\\Program Files\\GarreNia\\LogicBase 2007\\Shared";
				if(File.Exists(Path.Combine(shared, "logicbaselib\\LogicBase.Core.dll"))) 
				{
					sharedDirectoryBase = shared;
				}
				else 
				{
					//Fixed Directory
					shared = "c:\\Program Files (x86)\\GarreNia\\LogicBase 2007\\Shared";
					if(File.Exists(Path.Combine(shared, "logicbaselib\\LogicBase.Core.dll"))) 
					{
						sharedDirectoryBase = shared;
					}
					else 
					{
						shared = "c:\\Program Files\\GarreNia\\LogicBase 2006\\Shared";
						if(File.Exists(Path.Combine(shared, "logicbaselib\\LogicBase.Core.dll"))) 
						{
							sharedDirectoryBase = shared;
						}
						else 
						{
							shared = "c:\\Program Files (x86)\\GarreNia\\LogicBase 2006\\Shared";
							if(File.Exists(Path.Combine(shared, "logicbaselib\\LogicBase.Core.dll"))) 
							{
								sharedDirectoryBase = shared;
							}
							else 
							{
								shared = "c:\\Program Files\\Brareza\\Workflow Designer\\Shared";
								if(File.Exists(Path.Combine(shared, "logicbaselib\\LogicBase.Core.dll"))) 
								{
									sharedDirectoryBase = shared;
								}
								else 
								{
									shared = "c:\\Program Files (x86)\\Brareza\\Workflow Designer\\Shared";
									if(File.Exists(Path.Combine(shared, "logicbaselib\\LogicBase.Core.dll"))) 
									{
										sharedDirectoryBase = shared;
									}
									else 
									{
										shared = System.Environment.GetEnvironmentVariable(SHARED_DIRECTORY_NAME);
										// If the environment variable also fails, the loader's
										// install directory plus Shared is used without checking
										// for the marker file; getting that directory goes through
										// LoaderBaseClass.InitializeLoader.
										if(shared != null && shared != "" && File.Exists(Path.Combine(shared, "logicbaselib\\LogicBase.Core.dll"))) 
										{
											sharedDirectoryBase = shared;
										}
										else
											sharedDirectoryBase = Path.Combine(LoaderBaseClass.InitializeLoader().LogicBaseInstallDirectory, "Shared");
									}
								}
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Returns null when the file does not exist. A file that exists but fails to load raises
		/// an exception carrying the path. Assembly.LoadFile loads from that exact path.
		/// </summary>
		private static Assembly TryFileLoad(string fileName) 
        {
			try 
			{
				if (File.Exists(fileName)) 
                {
					return Assembly.LoadFile(fileName);
				}
			} 
			catch(Exception e) 
			{
				throw new Exception("error trying to load " + fileName, e);
			}
			return null;
		}
		
		/// <summary>
		/// Names that do not end in .dll come back unchanged. For a .dll, the location of the
		/// assembly TryLoad finds is returned, or the given name when TryLoad returns null. TryLoad
		/// may load the assembly into the domain and may throw.
		/// </summary>
		public static FileInfo TranslateToSharedLocation(string fileName) 
		{

            if (!fileName.ToLower().EndsWith(".dll")) return new FileInfo(fileName);

			string partialAssemblyName = System.IO.Path.GetFileNameWithoutExtension(fileName);
			Assembly lib = TryLoad(partialAssemblyName);

			return new FileInfo(lib != null ? lib.Location : fileName);
		}

        /// <summary>
        /// Deletes only the files directly in the directory, not its subfolders. Files that cannot
        /// be deleted, such as ones still in use, are skipped silently.
        /// </summary>
        public static void DoCleanup(string directory)
        {
            if (!Directory.Exists(directory)) return;
            string[] files = Directory.GetFiles(directory);
            foreach (string item in files)
            {
                try { File.Delete(item); }
                catch { }
            }
        }

        public static void DoCleanup()
        {
            DoCleanup(Path.Combine(SharedDirectoryBase, "tmp"));
        }

        /// <summary>
        /// Creates the tmp folder under the shared base when it is missing.
        /// </summary>
        public static void MoveFile(string fileName)
        {
            string tmpDir = Path.Combine(SharedDirectoryBase, "tmp");
            if (!Directory.Exists(tmpDir)) Directory.CreateDirectory(tmpDir);
            MoveFile(fileName, tmpDir);
        }

        /// <summary>
        /// Deletes the file when it can. Otherwise it renames the file into tmpDir under a GUID,
        /// which frees the original path and lets DoCleanup remove it later. For Foo.dll the target
        /// is Foo.&lt;guid&gt;..dll, because GetExtension keeps the leading dot. A failing move is
        /// not caught.
        /// </summary>
        public static void MoveFile(string fileName, string tmpDir)
        {
            if (File.Exists(fileName))
            {
                try
                {
                    File.Delete(fileName);
                }
                catch
                {
                    string name = Path.GetFileNameWithoutExtension(fileName);
                    string ext = Path.GetExtension(fileName);
                    string target = Path.Combine(tmpDir, name + "." + Guid.NewGuid().ToString() + "." + ext);
                    File.Move(fileName, target);
                }
            }
        }

        /// <summary>
        /// Compares full display names, so version, culture and public key token must all match.
        /// </summary>
        public static bool IsAssemblyLoaded(AssemblyName asmName)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < assemblies.Length; i++)
            {
                if (assemblies[i].FullName.Equals(asmName.FullName))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Loads the assembly in a temporary AppDomain that has the current evidence, base
        /// directory and search path, with shadow copying on, so the assembly is not left loaded
        /// here. The domain is unloaded even when the check throws. Returns true when an exported
        /// type's direct base class name contains either configuration class name.
        /// </summary>
        public static bool IsExchangeAssembly(AssemblyName asmName)
        {
            Evidence ev = AppDomain.CurrentDomain.Evidence;
            AppDomain testDomain = AppDomain.CreateDomain("TempDomain", ev, AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.RelativeSearchPath, true);


            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public |
                          System.Reflection.BindingFlags.Instance |
                          System.Reflection.BindingFlags.CreateInstance;
            try
            {
                // The instance lives in the temporary domain; calls on idc go through a remoting
                // proxy.
                InDomainClass idc = (InDomainClass)testDomain.CreateInstanceAndUnwrap(Assembly.GetExecutingAssembly().FullName, typeof(AssemblyHandling).Namespace + ".InDomainClass", false, flags, null, new object[] { asmName }, null, null, null);

                return idc.AssemblyContainsTypeDerivedFrom("AbstractPluginConfiguration") || idc.AssemblyContainsTypeDerivedFrom("AbstractExchangeConfiguration");
            }
            finally
            {
                AppDomain.Unload(testDomain);
            }
        }
    }

    class InDomainClass : MarshalByRefObject
    {
        private Assembly asm;

        public InDomainClass(AssemblyName asmName)
        {
            // Hooks the resolver in this domain before loading, so dependencies can come from the
            // shared folders.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyHandling.AssembyResolve);
            asm = Assembly.Load(asmName);
        }

        public bool AssemblyContainsTypeDerivedFrom(string className)
        {
            if (asm != null)
            {
                Type[] types = asm.GetExportedTypes();
                foreach (Type type in types)
                {
                    // Only the direct base type is checked, by substring of its simple name, so
                    // deeper ancestors are not seen.
                    if (type.BaseType != null && type.BaseType.Name.Contains(className))
                        return true;
                }
            }
            return false;
        }
    }
}
