namespace LogicBase.Framework.Loader
{
    using System;
    using System.Management;
    using System.Threading;

    public class  DependentProcessChecker 
	{   
		// param [ServicesName]: 'Service1#Service2#...'
		public static void StartServices(string[] strServices)
        {
			LogDebug("Checking for these services by name: " + strServices.ToString());

            try
            {
                //This is the object we will use to query the system using WMI
                System.Management.ConnectionOptions theConnection = new System.Management.ConnectionOptions();
                System.Management.ManagementScope theScope = new
                System.Management.ManagementScope("\\\\.\\",
                theConnection);

                for (int i = 0; i < strServices.Length; i++)
                {
                    int tries = 0;
                    while (true)
                    {
                        //This query will search for all services whose name is the one in our params
                        System.Management.ObjectQuery theQuery = new
                        System.Management.ObjectQuery("select * from Win32_Service where Name=" + "\"" +
                        EscapeWql(strServices[i]) + "\"");

                        //The ManagementObjectSearcher is the object that will tell us wether the service
                        //exists or not.
                        System.Management.ManagementObjectSearcher theSearcher = new
                        System.Management.ManagementObjectSearcher(theScope, theQuery);


                        //this collection will contain all the services; if there are more than
                        //one then there is a bigg problem ;-)        
                        ManagementObjectCollection theServiceCollection = theSearcher.Get();
                        //if collection count == 0 then there is no such service.;-)

                        if (theServiceCollection.Count == 0)
                        {
							LogDebug("Service [" + strServices[i] + "] wasn't found.  Throwing an exception as LBS can't start.");
							throw new Exception("\"" + strServices[i] + "\" is not installed.");
						}
                        //there is only one service with this name so we will enumerate and we
                        //will find the only service in the collection
                        ManagementObjectCollection.ManagementObjectEnumerator theEnumerator =
                        theServiceCollection.GetEnumerator();

                        bool notRunning = false;
                        try
                        {
                            while (theEnumerator.MoveNext())
                            {
                                //Get the object on which the method will be invoked
                                ManagementObject theService = (ManagementObject)theEnumerator.Current;

                                if (theService["StartMode"].ToString().CompareTo("Disabled") == 0)
                                {
								    LogDebug("Service [" + strServices[i] + "] is installed but is 'Disabled'.  Throwing an exception as LBS can't start.");
								    throw new Exception("Service [" + strServices[i] + "] is installed but is 'Disabled'.  Please enable it before running LogicBase Studio.");
							    }
								

                                LogDebug("Service [" + strServices[i] + "] was found, checking state.");

                                if (theService["State"].ToString().CompareTo("Stopped") == 0)
                                {
								    LogDebug("Service [" + strServices[i] + "] was stopped.  Trying to start automatically.");
								    //Invoke the method on the object.
								    theService.InvokeMethod("startService", null);
							    }

							    if(theService["State"].ToString().CompareTo("Running") != 0)
							    {
								    LogDebug("Service [" + strServices[i] + "] is not running yet.");
								    if (tries++ >= 60)
									    throw new Exception("Service [" + strServices[i] + "] did not start in 30 seconds.");
								    System.Threading.Thread.Sleep(500);
								    notRunning = true;
								    break;
							    }

							    LogDebug(strServices[i] + " is " + theService["State"].ToString());
                            }
                        }
                        finally
                        {
                            theEnumerator.Dispose();
                        }

                        if (notRunning)
                            continue;

                        break;
                    }
                }//for
            }
            catch (Exception e)
            {
                throw e;
            }
        }

		private static string EscapeWql(string value)
		{
			if (value == null)
				return null;
			return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
		}

		private static void LogDebug(string msg)
		{	
		}


		// param [processName]: 'process Name'
        public static void WaitTillExplorerStart(String strShellName)
        {
			LogDebug("Waiting until Explorer has started fully..");
			try
            {
                //This is the object we will use to query the system using WMI
                System.Management.ConnectionOptions theConnection = new System.Management.ConnectionOptions();
                System.Management.ManagementScope theScope = new
                System.Management.ManagementScope("\\\\.\\",
                theConnection);

                int i = 0;

                while (true)
                {
                    //This query will search for all processes whose name is the one in our params
                    System.Management.ObjectQuery theQuery = new
                    System.Management.ObjectQuery("select * from Win32_Process where Name=" + "\"" +
                    EscapeWql(strShellName) + "\"");

                    //The ManagementObjectSearcher is the object that will tell us wether the process
                    //exists or not.
                    System.Management.ManagementObjectSearcher theSearcher = new
                    System.Management.ManagementObjectSearcher(theScope, theQuery);


                    ManagementObjectCollection theProcessCollection = theSearcher.Get();
                    //if collection count == 0 then the process is not running

                    if (theProcessCollection.Count == 0)
                    {
                        LogDebug("\"" + strShellName + "\" is not running.");
						Thread.Sleep(500);
                        if (i++ >= 90)
                        {
							LogDebug("Can't tell if explorer has started.  Going to try to allow Logic Base Studio to continue loading.");
							break;
                        }
                        continue;
                    }
                    else
                    {
						LogDebug("Explorer is running.");
					}
					break;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }


		// params [ServicesName]: 'Service1#Service2#...'
        public static void WaitForTheseServices(string[] servicesToCheck)
        {
			if (servicesToCheck == null || servicesToCheck.Length == 0)
				servicesToCheck = new string[] { LogicBaseServerProcess.ServerName };

			try
            {
				StartServices(servicesToCheck);
				WaitTillExplorerStart("explorer.exe");
			}
			catch (ManagementException e)
			{
				LogDebug("Error occurred in DependentProcessChecker: " + e.Message);
			}
            catch (Exception e)
            {
				LogDebug("Error occurred in DependentProcessChecker: " + e.Message);
				throw new Exception("Could not check dependent processes", e);
            }
        }

    }
}
