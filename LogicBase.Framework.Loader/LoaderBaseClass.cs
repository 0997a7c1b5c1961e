namespace LogicBase.Framework.Loader
{
	using System;
    using System.Security.AccessControl;
    using System.Collections;
	using System.Security.Principal;
	using System.Runtime.Remoting;
	using System.Runtime.Remoting.Channels;
	using System.Runtime.Remoting.Channels.Ipc;
	using System.Runtime.Remoting.Channels.Tcp;
	using System.Runtime.Remoting.Activation;
    using System.Runtime.Remoting.Messaging;
    using System.Net.Sockets;
	using System.Security.Permissions;

	public class LoaderBaseClass : MarshalByRefObject
	{
		public static readonly string LogicBaseServerExtensionIpcName = "LogicBase_2006_Server_Extensions";
		private static bool runningInServer = false;
		private static LoaderBaseClass loader = null;

		public string LogicBaseInstallDirectory
		{
			get
			{
				return System.IO.Directory.GetParent(System.AppDomain.CurrentDomain.BaseDirectory).Parent.FullName;
			}
		}

        public static void RegisterServer()
        {
			runningInServer = true;

			// Setup the IpcChannel properties
			Hashtable properties = new Hashtable();
			properties["name"] = LogicBaseServerExtensionIpcName;
			properties["portName"] = LogicBaseServerExtensionIpcName;
			properties["exclusiveAddressUse"] = false;

            CommonSecurityDescriptor sd = null;
            
            // Default Value: only the owner of the channel (S-1-3-4), the account that runs the server extensions
            sd = new CommonSecurityDescriptor(false, false, "D:P(A;;GA;;;S-1-3-4)");

			// Mono has no constructor form that takes the PipeSecurity object; the properties define the channel
			IpcServerChannel port = new IpcServerChannel(properties, null);
			// Mono opens the channel's socket to every user: keep it to the same account as sd
			if (Environment.OSVersion.Platform == PlatformID.Unix)
				chmod(System.IO.Path.Combine(System.IO.Path.GetTempPath(), LogicBaseServerExtensionIpcName), 384); // 0600
			ChannelServices.RegisterChannel(port, false);

			RemotingConfiguration.RegisterWellKnownServiceType(typeof(LoaderBaseClass), typeof(LoaderBaseClass).FullName, WellKnownObjectMode.Singleton);

			// Now that the channel is registeered we can initialize the loader
			LoaderBaseClass.InitializeLoaderFast();
		}

		public static LoaderBaseClass InitializeLoaderFast()
		{
			if (loader != null)
				return loader;

			// Be sure the client channels are only created once
			if (ChannelServices.GetChannel("ipc") == null)
				ChannelServices.RegisterChannel(new IpcChannel(),false); // "ipc"
			if (ChannelServices.GetChannel("tcp") == null)
				ChannelServices.RegisterChannel(new TcpChannel(), false); // "tcp"

			if (runningInServer)
			{
				// running in server will use a local loader
				loader = new LoaderBaseClass();
			}
			else
			{
				// NOTE: No server extension here. We are a client.
				try
				{
					loader = GetRemoteLoader();
				}
				catch (Exception e)
				{
					throw new Exception("Could not find the loader base class. Server extensions may not be started or installed", e);
				}
			}

			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(LogicBase.Framework.Loader.AssemblyHandling.AssembyResolve);
			return loader;
		}

		private static LoaderBaseClass GetRemoteLoader()
		{
			LoaderBaseClass loader = null;
			string result = null;

			int count = 5;
			do
			{					
				loader = (LoaderBaseClass) Activator.GetObject(typeof(LoaderBaseClass), string.Format("ipc://{0}/{1}", LogicBaseServerExtensionIpcName, typeof(LoaderBaseClass).FullName));

				try
				{
					result = loader.LogicBaseInstallDirectory;
				}
				catch (Exception)
				{
					DependentProcessChecker.WaitForTheseServices(new string[] { LogicBaseServerProcess.ServerName } );
					System.Threading.Thread.Sleep(200);
				}
				count--;
			} while (string.IsNullOrEmpty(result) && count >= 0);

			if (string.IsNullOrEmpty(result))
				throw new Exception("Could not find the loader base class. Server extensions may not be started or installed");

			return loader;
		}

		public static LoaderBaseClass InitializeLoader() 
		{
			// Backward compatibility
			return InitializeLoaderFast();
		}

		public static LoaderBaseClass InitializeLoader(bool checkServerEx)
		{
			// Backward compatibility
			return InitializeLoaderFast();
		}

		[System.Runtime.InteropServices.DllImport("libc")]
		private static extern int chmod(string path, int mode);
	}
}
