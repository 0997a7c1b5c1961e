/*
 * Reads the server's service name from the local machine registry once and caches it, falling back
 * to a fixed default name when the value is absent.
 */
namespace LogicBase.Framework.Loader
{
	using Microsoft.Win32;

    public class LogicBaseServerProcess
    {
        #region Fields (2) 

        public static readonly string ServerNameRegKey = @"SOFTWARE\GarreNia.com\LogicBase Server Extensions\ServerName";
        private static string serverName;

        #endregion Fields 

        #region Properties (1) 

        /// <summary>
        /// Gets the name of the server.
        /// </summary>
        /// <value>The name of the server.</value>
        public static string ServerName
        {
            get
            {
                if (string.IsNullOrEmpty(serverName))
                {
                    // Splits the constant at its last backslash into the key path and the value
                    // name ServerName. An empty or null cached name is looked up again on the next
                    // read.
                    int keyEnd = ServerNameRegKey.LastIndexOf('\\');
                    serverName = (string)(Registry.GetValue(Registry.LocalMachine.Name + "\\" + ServerNameRegKey.Substring(0, keyEnd), ServerNameRegKey.Substring(keyEnd + 1), null) ?? "LogicBase 2006 Server Extensions");
                }
                return serverName;
            }
        }

        #endregion Properties 
  }   
}
