/*
 * Static helpers for the browser connector process, most of them built on per-product settings
 * read from the Windows registry. A LocalMachine profile value names a product key, and
 * GetCdcConfig looks settings up under it in CurrentUser first and then LocalMachine.
 * PrepareLogging and SetLoggingData use this to build the log folder, pick a log level and publish
 * the paths to the registry and the application settings. Repeated response failures restart the
 * HTTP listener, while OnConnectionError backs up the log, launches an external restart program
 * through ShellExecute and exits. Initialize must store the form and listener before
 * RestartListener or ExitApplication are used. Nested classes wrap registry reads, localized
 * texts, COM error texts, a buffering log wrapper and the ShellExecute import.
 */
#region Using Directives

    using System.Runtime.InteropServices;

    using System;
    using System.Collections.Specialized;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Resources;
    using System.Text;

    using System.Xml.Schema;


    using System.Windows.Forms;

    using Microsoft.Win32;

    using System.Configuration;
#endregion

namespace BrowserConnector.CDCSFE
{
	internal class CDCSFEExtensions
	{
		
	public const int MESSAGE_POLLTIMER = 1025;
	public const int MESSAGE_EXITSFCTI = 1026;

		/// <summary>
		/// Zero marks "not read yet": the getter below fills it from the registry on first use and
		/// keeps it for the rest of the process, since every value it stores is at least 1.
		/// </summary>
		private static int _iMaxDoResponseErrors = 0;
		private const int _iMaxDoResponseErrorsDefault = 10;
		/// <summary>
		/// A missing or empty setting makes Convert.ToInt32("") throw, so the default applies. "25"
		/// gives 25, while "abc", "0" or "-3" all give 10.
		/// </summary>
		public static int iMaxDoResponseErrors
		{
			get 
			{
				if (_iMaxDoResponseErrors == 0)
				{
					string sSetting = GetCdcConfig("MaxDoResponseErrors");
					try
					{
						_iMaxDoResponseErrors = Convert.ToInt32(sSetting);
					}
					catch (Exception)
					{
						_iMaxDoResponseErrors = _iMaxDoResponseErrorsDefault;
					}
					if (_iMaxDoResponseErrors <= 0)
					{
						_iMaxDoResponseErrors = _iMaxDoResponseErrorsDefault;
					}
				}
				return _iMaxDoResponseErrors;
			}
		}

		
		/// <summary>
		/// The message box is shown only when the current time has reached this value. Starting at
		/// MinValue lets the first call show it.
		/// </summary>
		private static DateTime dtEarliestTimeToShowMessageRestartAllToFixProblem = DateTime.MinValue;
		/// <summary>
		/// Minutes the restart message box stays suppressed after it has been shown.
		/// </summary>
		private static float dMinutesToWaitMessageRestartAllToFixProblem = 1F;

		/// <summary>
		/// Error count and window start used by OnDoResponseError. The window start begins at
		/// MinValue, so the first error always opens a new window.
		/// </summary>
		public static int iCountDoResponseErrors = 0;
		public static DateTime dtFirstDoResponseError = DateTime.MinValue;


		/// <summary>
		/// Returns false on every call.
		/// </summary>
		public static bool LogfilesABC()
		{
			bool bLogfiles = false;

			return bLogfiles;
		}

		/// <summary>
		/// Takes the part after the last backslash of the LocalMachine profile value "CDC". For
		/// example "A\B\Name" gives "Name". That text is used as the log folder name and as the
		/// message box caption.
		/// </summary>
		private static string GetCdcsfeProductName()
		{
			string sProduct = string.Empty;
			try
			{
				string basePath = string.Empty;
				basePath = "Software\\Mirage\\Profiles";

				if  (CDCSFERegTools.SubKeyExist(RegistryHive.LocalMachine,basePath))
				{
					RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(basePath);

					string sProductfolder = (string)rk.GetValue("CDC");
					rk.Close();

					// Without a backslash the result stays empty. If the value is missing,
					// sProductfolder is null, this line throws, and the catch returns empty.
					int iLastBackslash = sProductfolder.LastIndexOf('\\');

					if (iLastBackslash != (-1))
					{
						sProduct = sProductfolder.Substring(iLastBackslash + 1);
					}
				}
			}
			catch (Exception)
			{
				sProduct = string.Empty;
			}
			return sProduct;
		}

		/// <summary>
		/// Builds "&lt;Documents&gt;\&lt;product&gt;\logs\", creating each level if needed, then
		/// hands it to SetLoggingData. Returns false when no product name is found or when any step
		/// throws.
		/// </summary>
		public static bool PrepareLogging()
		{
			bool bReturn = true;

			try
			{
			  string product = GetCdcsfeProductName();
			    if (!string.IsNullOrEmpty(product))
			    {
			      string sLogDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			      sLogDirectory = sLogDirectory + "\\" + product + "\\";
			      if (!Directory.Exists(sLogDirectory))
			      {
			        Directory.CreateDirectory(sLogDirectory);
			      }
			      // The trailing backslash is required because SetLoggingData appends file names
			      // directly to this path.
			      sLogDirectory += @"logs\";
			      if (!Directory.Exists(sLogDirectory))
			      {
			        Directory.CreateDirectory(sLogDirectory);
			      }

			      bReturn = SetLoggingData(sLogDirectory);
			    }
			    else
			    {
			      bReturn = false;
			    }
			}
			catch (Exception)
			{
			  bReturn = false;
			}

			return bReturn;
		}

		/// <summary>
		/// The full "CDC" value from LocalMachine is used itself as a subkey path, so a per-user
		/// value under it overrides the machine-wide one. Registry keys are case-insensitive, so
		/// "SOFTWARE" and "Software" in this class name the same key. Registry errors are not
		/// caught here and reach the caller.
		/// </summary>
		public static string GetCdcConfig(string sSettingName)
		{
			string sReturn = string.Empty;

			string sCdcsProductName = string.Empty;

			string sBasePath = "SOFTWARE\\Mirage\\Profiles";

			sCdcsProductName = CDCSFERegTools.GetValue(RegistryHive.LocalMachine, sBasePath, "CDC");


			// Without a product key there is nowhere to look, so every setting reads as empty.
			if (string.IsNullOrEmpty(sCdcsProductName))
			{
				sReturn = string.Empty;
			}
			else
			{
				if (CDCSFERegTools.ValueExist(RegistryHive.CurrentUser, sCdcsProductName, sSettingName))
				{
					sReturn = CDCSFERegTools.GetValue(RegistryHive.CurrentUser, sCdcsProductName, sSettingName);
				}
				else if (CDCSFERegTools.ValueExist(RegistryHive.LocalMachine, sCdcsProductName, sSettingName))
				{
					sReturn = CDCSFERegTools.GetValue(RegistryHive.LocalMachine, sCdcsProductName, sSettingName);
				}
				else
				{
					sReturn = string.Empty;
				}
			}

			// The helper GetValue can return null, so callers always receive empty text instead.
			if (sReturn == null)
			{
				sReturn = string.Empty;
			}

			return sReturn;

		}

		/// <summary>
		/// LogTapi turns detailed logging on for any text other than empty or exactly "0". For
		/// example "1" or "00" enable it. A registry error counts as disabled.
		/// </summary>
		public static bool IsCdcLoggingEnabled()
		{
			string sCtiTpsLogLevel = null;
			bool bLoggingIsEnabled = false;

			try
			{
				sCtiTpsLogLevel = CDCSFEExtensions.GetCdcConfig("LogTapi");
				if (string.IsNullOrEmpty(sCtiTpsLogLevel))
				{
					bLoggingIsEnabled = false;
				}
				else
				{
					if (sCtiTpsLogLevel.Equals("0"))
					{
						bLoggingIsEnabled = false;
					}
					else
					{
						bLoggingIsEnabled = true;
					}
				}
			}
			catch (Exception)
			{
				bLoggingIsEnabled = false;
			}
			return bLoggingIsEnabled;
		}


		/// <summary>
		/// Chooses Logger's HIGH level when LogTapi is on, otherwise LOW. Stores the level and both
		/// file paths in the application settings and, if it already exists, in the CurrentUser CTI
		/// key. Then deletes existing log files so logging starts on empty files. An exception
		/// returns false and skips every later step.
		/// </summary>
		public static bool SetLoggingData(string sLogDirectory)
		{
			bool bReturn = true;
			try
			{
				int iLogLevel = Logger.LOGLEVEL_LOW;

				string sBrowserConnectorLogFile = sLogDirectory + @"browser_connector.log";
				string sCtiConnectorLogFile = sLogDirectory + @"cti_connector.log";

				if (IsCdcLoggingEnabled())
				{
					iLogLevel = Logger.LOGLEVEL_HIGH;
				}
				else
				{
					iLogLevel = Logger.LOGLEVEL_LOW;
				}

				string sRegPath = "Software\\Salesforce.com\\CTI";

				// The CTI key is only updated, never created. If it is absent, only the
				// application settings receive the values.
				if (CDCSFERegTools.SubKeyExist(RegistryHive.CurrentUser, sRegPath))
				{
					bool bWritable = true;
					// Opened writable because SetValue on a key opened read-only throws.
					RegistryKey rk = Registry.CurrentUser.OpenSubKey(sRegPath, bWritable);
					rk.SetValue("LogLevel", iLogLevel);
					rk.SetValue("BrowserConnectorLogFile", sBrowserConnectorLogFile);
					rk.SetValue("CtiConnectorLogFile", sCtiConnectorLogFile);
					rk.Close();
				}

				Properties.Settings.Default.LogLevel = iLogLevel;
				Properties.Settings.Default.BrowserConnectorLogFile = sLogDirectory + @"browser_connector.log";
				Properties.Settings.Default.CtiConnectorLogFile = sLogDirectory + @"cti_connector.log";
				// Saved before the old files are deleted, so the settings hold the new paths even
				// if a delete fails.
				Properties.Settings.Default.Save();

				if (System.IO.File.Exists(sLogDirectory + @"browser_connector.log"))
				{
					System.IO.File.Delete(sLogDirectory + @"browser_connector.log");
				}
				if (System.IO.File.Exists(sLogDirectory + @"cti_connector.log"))
				{
					System.IO.File.Delete(sLogDirectory + @"cti_connector.log");
				}

			}
			catch (Exception)
			{
				bReturn = false;
			}
			
			
			return bReturn;
			
		}

		/// <summary>
		/// Copies the current log to a ".OnConnectionError.bak" file, starts CDCTerminate.exe with
		/// "/restartsfcti" from the parent of the assembly folder, then exits the application. Any
		/// exception is logged and skips the remaining steps, including the exit.
		/// </summary>
		public static void OnConnectionError()
		{
			try
			{
				bool RespawnSFCTI = true;
				CDCSFELogger.LogInformation("CDCSFEExtensions.OnConnectionError: Calling ShellExecute with ...");
				if (RespawnSFCTI)
				{
					CDCSFELogger.LogInformation("CDCSFEExtensions.OnConnectionError: The Application will be closed after the ShellExecute command.");
				}
				else
				{
					CDCSFELogger.LogInformation("CDCSFEExtensions.OnConnectionError: The Application will not be closed after the ShellExecute command.");
				}

				// Copy the logfile before leaving the SFCTI. The new SFCTI should start with a new (clean) logfile so that the important loglines
				// are not flooded after starting the new instance.
				CDCSFELogger.LogInformation("CDCSFEExtensions.OnConnectionError: Backup logfile before calling the ShellExecute command.");
				string sSFCTILogFile = Properties.Settings.Default.BrowserConnectorLogFile;
				// File.Copy without the overwrite flag throws when the target exists, so an older
				// backup is removed first.
				if (File.Exists(sSFCTILogFile + ".OnConnectionError.bak"))
				{
					File.Delete(sSFCTILogFile + ".OnConnectionError.bak");
				}
				// A missing log file makes this throw, which skips the restart call and the exit.
				File.Copy(sSFCTILogFile, sSFCTILogFile + ".OnConnectionError.bak");

				string sInstallDir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
				if ( sInstallDir.StartsWith("file:\\") )
				{
					sInstallDir = sInstallDir.Substring(6);
				}
				DirectoryInfo diInstall = new DirectoryInfo(sInstallDir);
				// The restart program is expected one folder above the assembly. In the example
				// above that is "C:\app\CDCTerminate.exe".
				sInstallDir = diInstall.Parent.FullName;

				IntPtr hwnd = IntPtr.Zero;
				String lpOperation = String.Empty;
				String CDCTerminateExe = sInstallDir + @"\CDCTerminate.exe";
				String CDCTerminateExeParameter = "/restartsfcti";
				String lpDirectory = sInstallDir;
				WinApi.ShowCommands sShowCommands = WinApi.ShowCommands.SW_SHOWDEFAULT;

				CDCSFEExtensions.CDCSFELogger.LogInformation("CDCSFEExtensions.OnConnectionError: restart cti with call " + CDCTerminateExe + " with params " + CDCTerminateExeParameter + ".");
				// By the Win32 convention, a return value above 32 means the program was started.
				// The result is only logged, and the exit below follows either way.
				IntPtr CDCTerminateExeCallReturn = WinApi.ShellExecute(hwnd, lpOperation, CDCTerminateExe, CDCTerminateExeParameter, lpDirectory, sShowCommands);

				CDCSFEExtensions.CDCSFELogger.LogInformation("CDCSFEExtensions.OnConnectionError: restart cti call returns " + Convert.ToString(CDCTerminateExeCallReturn));

				if (RespawnSFCTI)
				{
					CDCSFEExtensions.ExitApplication();
				}
			}
			catch (Exception Exc)
			{
				try
				{
					CDCSFEExtensions.CDCSFELogger.LogError("Error in CDCSFEExtensions.OnConnectionError (" + Exc.GetType().Name + "): " + Exc.Message + ".", Exc);
				}
				catch (System.Exception )
				{
					CDCSFEExtensions.CDCSFELogger.LogError("Error in CDCSFEExtensions.OnConnectionError in catch block:", Exc);
				}
			}
		}

		/// <summary>
		/// Counts failed response sends and restarts the HTTP listener when the count reaches
		/// iMaxDoResponseErrors within one window. Errors of its own, including a failed restart,
		/// are logged and not passed on.
		/// </summary>
		public static void OnDoResponseError()
		{
			try
			{
				iCountDoResponseErrors++;
				// The window is fixed, not sliding: once a minute has passed since the first
				// counted error, the counter restarts with the error just counted and the
				// timestamp moves to now. With the default limit of 10, ten errors within one
				// minute of the first trigger a restart.
				if (dtFirstDoResponseError.AddMinutes(1) < DateTime.Now)
				{
					iCountDoResponseErrors = 1;
					dtFirstDoResponseError = DateTime.Now;
				}

				if (iCountDoResponseErrors >= iMaxDoResponseErrors)
				{
					// Cleared before restarting, while the window start is kept. Errors later in
					// the same window therefore count again from 1.
					iCountDoResponseErrors = 0;

					RestartListener();
				}
				else
				{
					CDCSFELogger.LogInformation("Utils:DoResponse: There were already " + Convert.ToString(iCountDoResponseErrors) + " Exceptions trying to send the response, since the start of the application.");
				}
			}
			catch (System.Exception Exc)
			{
				try
				{
					CDCSFEExtensions.CDCSFELogger.LogError("Error in CDCSFEExtensions.OnDoResponseError (" + Exc.GetType().Name + "): " + Exc.Message + ".", Exc);
				}
				catch (System.Exception )
				{
				}
			}

		}
		
		/// <summary>
		/// Set only by Initialize and null until then. RestartListener calls _listener.Restart
		/// without a null check.
		/// </summary>
		private static ZalleRiaForm _ctiForm = null;
		private static BrowserConnector.ConnectionListener.BrowserHttpListener _listener = null;

		/// <summary>
		/// Set while a restart runs so that a nested RestartListener call only logs. It is cleared
		/// in finally, so an exception from Restart does not leave it set.
		/// </summary>
		public static bool RestartHTTPListenerInProgress = false;

		public static void RestartListener()
		{
			if (! RestartHTTPListenerInProgress)
			{
				try
				{
					CDCSFEExtensions.CDCSFELogger.LogInformation("CDCSFEExtensions.RestartListener: start restarting.");
					RestartHTTPListenerInProgress = true;
					_listener.Restart();
				}
				finally
				{
					RestartHTTPListenerInProgress = false;
					CDCSFEExtensions.CDCSFELogger.LogInformation("CDCSFEExtensions.RestartListener: restarting ended.");
				}
			}
			else
			{
				CDCSFEExtensions.CDCSFELogger.LogInformation("CDCSFEExtensions:RestartListener: Restart HTTPListener is in progress!");
			}
		}

		/// <summary>
		/// Creates CallOptions when the binding has none, so the client value is never written to a
		/// null object. A null binding is only logged.
		/// </summary>
		public static void SetClientId(BrowserConnector.SFDCServiceReference.SforceService sForceBinding)
		{
			if (sForceBinding == null)
			{
				CDCSFEExtensions.CDCSFELogger.LogInformation("CDCSFEExtensions.SetClientId: sForceBinding is null. ClientId can not be set.");
			}
			else
			{
				if( sForceBinding.CallOptionsValue == null )
				{
					sForceBinding.CallOptionsValue = new BrowserConnector.SFDCServiceReference.CallOptions();
				}
				sForceBinding.CallOptionsValue.client = "YOUR_CLIENT_ID";
			}
		}



		/// <summary>
		/// Writes a start-up summary: log level as name and number, for example "High (n)", or the
		/// bare number for an unknown level. Then the log paths, the assembly and file versions,
		/// key settings, and the configuration file path with its existence for three user levels.
		/// </summary>
		public static void LogProgramInfoAtStart()
		{
			string sLogLevel = string.Empty;
			switch (Properties.Settings.Default.LogLevel)
			{
				case Logger.LOGLEVEL_LOW:
					sLogLevel = "Low";
					break;
				case Logger.LOGLEVEL_MEDIUM:
					sLogLevel = "Medium";
					break;
				case Logger.LOGLEVEL_HIGH:
					sLogLevel = "High";
					break;
				default:
					sLogLevel = string.Empty;
					break;
			}
			// A level matching no known constant is shown as its number alone.
			if (string.IsNullOrEmpty(sLogLevel))
			{
				sLogLevel = Convert.ToString(Properties.Settings.Default.LogLevel);
			}
			else
			{
				sLogLevel = sLogLevel + " (" + Convert.ToString(Properties.Settings.Default.LogLevel) + ")";
			}

			Assembly ass = Assembly.GetExecutingAssembly();
			object[] cusVers = null;

			CDCSFELogger.LogInfoImportant("Logging data:");
			CDCSFELogger.LogInfoImportant("  Loglevel: " + sLogLevel);
			CDCSFELogger.LogInfoImportant("  Cti connector log file: " + Properties.Settings.Default.CtiConnectorLogFile);
			CDCSFELogger.LogInfoImportant("  Browser connector log file: " + Properties.Settings.Default.BrowserConnectorLogFile);

			string SoftwareVers = string.Empty;

			// The assembly version is no custom attribute; it is read from the assembly's name.
			SoftwareVers = ass.GetName().Version.ToString();

			string FileVers = string.Empty;

			 // Returns an empty array when the assembly carries no file version attribute, and the
			 // file version is then logged as empty.
			 cusVers = ass.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true);
			if ((cusVers != null) && (cusVers.Length > 0) && (cusVers[0] != null))
			{
				System.Reflection.AssemblyFileVersionAttribute thisAttr = cusVers[0] as System.Reflection.AssemblyFileVersionAttribute;
				FileVers = thisAttr.Version;
			}
			else
			{
				FileVers = string.Empty;
			}

			CDCSFELogger.LogInfoImportant("Version data:");
			CDCSFELogger.LogInfoImportant("  Assembly version: " + SoftwareVers);
			CDCSFELogger.LogInfoImportant("  File version: " + FileVers);

			CDCSFELogger.LogInfoImportant("Settings:");
			CDCSFELogger.LogInfoImportant("  Read from: " + AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
			CDCSFELogger.LogInfoImportant("  XhrTimeout: " + Convert.ToString(Properties.Settings.Default.XhrTimeout) + " (evtl. erst beim nächsten Start aktuell)");
			// Reading this property performs the first registry lookup of the limit if it has not
			// happened yet.
			CDCSFELogger.LogInfoImportant("  Number of exception per minute until restart : " + Convert.ToString(iMaxDoResponseErrors));
			CDCSFELogger.LogInfoImportant("  Listening on: " + BrowserConnector.ConnectionListener.Utils.MakeValidUriPrefix(Properties.Settings.Default.AdapterUrl));

			// The three blocks below differ only in the user level. Each finds the configuration
			// path and checks whether that file exists.
			System.Configuration.ConfigurationUserLevel level = System.Configuration.ConfigurationUserLevel.None;
			string sConfigPath = "";
			try
			{
				System.Configuration.Configuration cfg = ConfigurationManager.OpenExeConfiguration(level);
				sConfigPath = cfg.FilePath;
			}
			catch (System.Configuration.ConfigurationException ex)
			{
				// A configuration file that fails to load still reports its path through the
				// exception, so the path can be logged.
				sConfigPath = ex.Filename;
			}
			bool bConfigExists = false;
			try
			{
				bConfigExists = System.IO.File.Exists(sConfigPath);
			}
			catch (Exception)
			{
				bConfigExists = false;
			}
			CDCSFELogger.LogInformation("Config File for User level None: " + sConfigPath + "; Exists: " + bConfigExists);

			level = System.Configuration.ConfigurationUserLevel.PerUserRoaming;
			sConfigPath = "";
			try
			{
				System.Configuration.Configuration cfg = ConfigurationManager.OpenExeConfiguration(level);
				sConfigPath = cfg.FilePath;
			}
			catch (System.Configuration.ConfigurationException ex)
			{
				sConfigPath = ex.Filename;
			}
			try
			{
				bConfigExists = System.IO.File.Exists(sConfigPath);
			}
			catch (Exception)
			{
				bConfigExists = false;
			}
			CDCSFELogger.LogInformation("Config File for User level PerUserRoaming: " + sConfigPath + "; Exists: " + bConfigExists);

			level = System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal;
			sConfigPath = "";
			try
			{
				System.Configuration.Configuration cfg = ConfigurationManager.OpenExeConfiguration(level);
				sConfigPath = cfg.FilePath;
			}
			catch (System.Configuration.ConfigurationException ex)
			{
				sConfigPath = ex.Filename;
			}
			try
			{
				bConfigExists = System.IO.File.Exists(sConfigPath);
			}
			catch (Exception)
			{
				bConfigExists = false;
			}
			CDCSFELogger.LogInformation("Config File for User level PerUserRoamingAndLocal: " + sConfigPath + "; Exists: " + bConfigExists);
		}

		/// <summary>
		/// Copies the adapter XhrTimeout registry setting into the application settings when it
		/// differs. Example with a current value of 30: "45" stores and saves 45. "0" falls back to
		/// 30. "-5" makes Convert.ToUInt32 throw, so it also stays 30. An empty setting changes
		/// nothing.
		/// </summary>
		public static void RefreshConfigData()
		{
			string sTimeoutSetting = null;
			uint iSetting = 0;
			try
			{
				sTimeoutSetting = GetCdcConfig("SalesforceAdapter.XhrTimeout");
				if (!string.IsNullOrEmpty(sTimeoutSetting))
				{
					try
					{
						iSetting = Convert.ToUInt32(sTimeoutSetting);
						if (iSetting == 0)
						{
							iSetting = Properties.Settings.Default.XhrTimeout;
						}
					}
					catch (Exception)
					{
						iSetting = Properties.Settings.Default.XhrTimeout;
					}
					if (iSetting != Properties.Settings.Default.XhrTimeout)
					{
						CDCSFELogger.LogInformation("The value of XhrTimeout has changed. Old value: " + Convert.ToString(Properties.Settings.Default.XhrTimeout) + "; New value: " + Convert.ToString(iSetting) + ".");
						// The in-memory value changes even when Save fails below, so the new
						// timeout is still used for this run.
						Properties.Settings.Default.XhrTimeout = iSetting;
						try
						{
							Properties.Settings.Default.Save();
						}
						catch (Exception)
						{
							CDCSFELogger.LogInformation("Saving the XhrTimeout setting has failed.");
						}
					}
				}
			}

			catch (Exception )
			{
				CDCSFEExtensions.CDCSFELogger.LogError( "CDCSFEExtensions.RefreshConfigData: Error refreshing config data.");
			}

		}
		
	/// <summary>
	/// Debug dump of a response and the values about to be sent. Failures while reading the
	/// response are logged, not thrown.
	/// </summary>
	public static void OnDoResponse(HttpListenerResponse response, string responseString, HttpStatusCode code, string statusDesc)
	{
		try
		{
			CDCSFELogger.LogDebug("CDCSFEExtensions.OnDoResponse: Response Info.");
			CDCSFELogger.LogDebug("  ContentEncoding: " + Convert.ToString(response.ContentEncoding));
			CDCSFELogger.LogDebug("  ContentLength64: " + Convert.ToString(response.ContentLength64));
			CDCSFELogger.LogDebug("  ContentType: " + response.ContentType);
			CDCSFELogger.LogDebug("  Cookies: " + Convert.ToString(response.Cookies));
			CDCSFELogger.LogDebug("  GetHashCode: " + Convert.ToString(response.GetHashCode()));
			CDCSFELogger.LogDebug("  Headers: " + Convert.ToString(response.Headers.Count));
			foreach (string headerName in response.Headers)
			{
				CDCSFELogger.LogDebug("    " + headerName + ": " + response.Headers[headerName]);
			}
			CDCSFELogger.LogDebug("  KeepAlive: " + Convert.ToString(response.KeepAlive));
			CDCSFELogger.LogDebug("  OutputStream: " + Convert.ToString(response.OutputStream));
			CDCSFELogger.LogDebug("  ProtocolVersion: " + Convert.ToString(response.ProtocolVersion));
			CDCSFELogger.LogDebug("  RedirectLocation: " + response.RedirectLocation);
			CDCSFELogger.LogDebug("  SendChunked: " + Convert.ToString(response.SendChunked));
			CDCSFELogger.LogDebug("  StatusCode: " + Convert.ToString(response.StatusCode));
			CDCSFELogger.LogDebug("  StatusDescription: " + Convert.ToString(response.StatusDescription));
			CDCSFELogger.LogDebug("Further Info:");
			CDCSFELogger.LogDebug("  responseString: " + responseString);
			CDCSFELogger.LogDebug("  code: " + Convert.ToString(code));
			CDCSFELogger.LogDebug("  statusDesc: " + statusDesc);
		}
		catch (System.Exception Exc)
		{
			CDCSFELogger.LogError("Unexpected Error in CDCSFEExtensions.OnDoResponse: " + Exc.Message, Exc);
		}

	}
		
	/// <summary>
	/// Debug dump of the request and context, for example URL, remote end point and user agent. A
	/// failure while reading them is logged only.
	/// </summary>
	public static void OnProcessRequest(System.Net.HttpListenerContext context)
	{
		try
		{
			CDCSFELogger.LogDebug("CDCSFEExtensions.OnProcessRequest: Context:");
			CDCSFELogger.LogDebug("  HashCode:" + Convert.ToString(context.GetHashCode()));
			CDCSFELogger.LogDebug("  User:" + Convert.ToString(context.User));
			HttpListenerRequest request = context.Request;
			CDCSFELogger.LogDebug("CDCSFEExtensions.OnProcessRequest: Request:");
			CDCSFELogger.LogDebug("  HashCode:" + Convert.ToString(request.GetHashCode()));
			CDCSFELogger.LogDebug("  RawUrl:" + request.RawUrl);
			CDCSFELogger.LogDebug("  RemoteEndPoint:" + Convert.ToString(request.RemoteEndPoint));
			CDCSFELogger.LogDebug("  Url:" + Convert.ToString(request.Url));
			CDCSFELogger.LogDebug("  UrlReferrer:" + Convert.ToString(request.UrlReferrer));
			CDCSFELogger.LogDebug("  UserAgent:" + request.UserAgent);
			CDCSFELogger.LogDebug("  HasUserHostAddress:" + request.UserHostAddress);
			CDCSFELogger.LogDebug("  UserHostName:" + request.UserHostName);
			HttpListenerResponse response = context.Response;
			CDCSFELogger.LogDebug("CDCSFEExtensions.OnProcessRequest: Response:");
			CDCSFELogger.LogDebug("  HashCode:" + Convert.ToString(response.GetHashCode()));
		}
		catch (System.Exception Exc)
		{
			CDCSFELogger.LogError("Unexpected Error in CDCSFEExtensions.OnProcessRequest: " + Exc.Message, Exc);
		}
	}
		
		
		public static void OnExitSFCTIEvent()
		{
			CDCSFELogger.LogDebug("Error in CDCSFEExtensions.OnExitSFCTIEvent: The Application will be closed.");
			// Skips the restart program entirely and goes straight to shutdown.
			CDCSFEExtensions.ExitApplication();
		}

		/// <summary>
		/// Stores the passed in form and listener for later use.
		/// </summary>
		public static void Initialize(ZalleRiaForm ctiForm, BrowserConnector.ConnectionListener.BrowserHttpListener listener)
		{
			_ctiForm = ctiForm;
			_listener = listener;
		
		}

		/// <summary>
		/// Sends "EXIT" to the adapter, waits two seconds, and disposes the listener, logging any
		/// failure. It then disposes Logger and closes the form.
		/// </summary>
		public static void ExitApplication()
		{
			try
			{

				string sSFCTIExe = System.IO.Path.GetFileName(System.Windows.Forms.Application.ExecutablePath);
				CDCSFELogger.LogDebug("Error in CDCSFEExtensions.ExitApplication: " + sSFCTIExe + " will be closed.");

				// tell adapter to close
				BrowserConnector.AdapterConnector.AdapterLink.SendCommand("EXIT");

				//give adapter 2 seconds to exit, should be enough
				System.Threading.Thread.Sleep(2000);

				if (_listener != null)
				{
					_listener.Dispose();
				}
			}
			catch (System.Exception Exc)
			{
				CDCSFELogger.LogError("Error in CDCSFEExtensions.ExitApplication: " + Exc.Message, Exc);
			}
			// Errors in this block are swallowed because Logger is disposed first, so it can no
			// longer record them.
			try
			{
				// Close Logger
				Logger.Dispose();

				// Close Form
				if (_ctiForm != null)
				{
					_ctiForm.Close();
				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// The request and query string are ignored; the only effect is the rate-limited message
		/// box.
		/// </summary>
		public static void OnRequestNotValid(System.Net.HttpListenerRequest request, System.Collections.Specialized.NameValueCollection sQueryString)
		{
			ShowMessageRestartAllToFixProblem();
		}

		/// <summary>
		/// Example: a box shown and dismissed at 10:00:00 moves the gate to 10:01:00. A call at
		/// 10:00:30 only logs, and one at 10:01:00 shows the box again. MessageBox.Show blocks
		/// until OK is clicked, so the minute counts from dismissal.
		/// </summary>
		private static void ShowMessageRestartAllToFixProblem()
		{
			string sMessageRestartAllToFixProblem = CDCSFELanguage.GetText(CDCSFELanguage.s0001);
			if (dtEarliestTimeToShowMessageRestartAllToFixProblem <= DateTime.Now)
			{
				CDCSFEExtensions.CDCSFELogger.LogInformation("CDCSFEExtensions.ShowMessageRestartAllToFixProblem: A message box with following message will be shown to the user. " + sMessageRestartAllToFixProblem);
				System.Windows.Forms.MessageBox.Show(sMessageRestartAllToFixProblem, GetCdcsfeProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
				dtEarliestTimeToShowMessageRestartAllToFixProblem = DateTime.Now.AddMinutes(dMinutesToWaitMessageRestartAllToFixProblem);
			}
			else
			{
				CDCSFEExtensions.CDCSFELogger.LogInformation("CDCSFEExtensions.ShowMessageRestartAllToFixProblem: The following message will not be shown to the user because there is a time span of " + Convert.ToString(dMinutesToWaitMessageRestartAllToFixProblem) + " Minutes defined for showing the mesage again. Message: " + sMessageRestartAllToFixProblem);
			}
		}

		#region Class CDCSFERegTools
		private class CDCSFERegTools
		{


			/// <summary>
			/// Maps a hive to its root key. An unlisted hive falls back to CurrentUser. The root
			/// keys returned are not closed by the helpers.
			/// </summary>
			public static RegistryKey GetRegistryKeyForHive(RegistryHive hk)
			{
				RegistryKey rk = null;

				switch (hk)
				{
					case RegistryHive.ClassesRoot:
						{
							rk = Microsoft.Win32.Registry.ClassesRoot;
							break;
						}
					case RegistryHive.CurrentConfig:
						{
							rk = Microsoft.Win32.Registry.CurrentConfig;
							break;
						}
					case RegistryHive.CurrentUser:
						{
							rk = Microsoft.Win32.Registry.CurrentUser;
							break;
						}
					case RegistryHive.DynData:
						{
							rk = Microsoft.Win32.Registry.DynData;
							break;
						}
					case RegistryHive.LocalMachine:
						{
							rk = Microsoft.Win32.Registry.LocalMachine;
							break;
						}
					case RegistryHive.PerformanceData:
						{
							rk = Microsoft.Win32.Registry.PerformanceData;
							break;
						}
					case RegistryHive.Users:
						{
							rk = Microsoft.Win32.Registry.Users;
							break;
						}
					default:
						{
							rk = Microsoft.Win32.Registry.CurrentUser;
							break;
						}
				}
				return rk;
			}


			/// <summary>
			/// Keys opened here are closed again by these helpers.
			/// </summary>
			public static bool SubKeyExist(RegistryHive hk, string sSubkey)
			{
				// An empty key still counts as existing; only its presence is checked.
				RegistryKey rkBase = GetRegistryKeyForHive(hk);

				RegistryKey rk = rkBase.OpenSubKey(sSubkey);
				if (rk == null)
					return false;
				else
				{
					rk.Close();
					return true;
				}
			}

			/// <summary>
			/// True only when the key opens and the value is not null.
			/// </summary>
			public static bool ValueExist(RegistryHive hk, string sRegPath, String sSettingName)
			{
				bool bReturn = false;
				RegistryKey rkBase = GetRegistryKeyForHive(hk);

				RegistryKey rk = rkBase.OpenSubKey(sRegPath);
				if (rk == null)
				{
					bReturn = false;
				}
				else
				{
					if (null != rk.GetValue(sSettingName))
					{
						bReturn = true;
					}
					else
					{
						bReturn = false;
					}
					rk.Close();
				}
				return bReturn;
			}

			/// <summary>
			/// Returns null when the key or the value is missing. Otherwise it returns text: a
			/// DWORD of 25 comes back as "25".
			/// </summary>
			public static string GetValue(RegistryHive hk, string sRegPath, String sSettingName)
			{
				string sReturn = null;
				RegistryKey rkBase = GetRegistryKeyForHive(hk);

				RegistryKey rk = rkBase.OpenSubKey(sRegPath);
				if (rk == null)
				{
					sReturn = null;
				}
				else
				{
					if (null != rk.GetValue(sSettingName))
					{
						sReturn = Convert.ToString(rk.GetValue(sSettingName));
					}
					else
					{
						sReturn = null;
					}
					rk.Close();
				}
				return sReturn;
			}


		}
		#endregion Class CDCSFERegTools
		#region class CDCSFELanguage
		/// <summary>
		/// Localized texts, loaded from one of two embedded resource sets chosen by the Language
		/// setting.
		/// </summary>
		private class CDCSFELanguage
		{
			/// <summary>
			/// Resource key of the "restart everything to fix the problem" message shown by
			/// ShowMessageRestartAllToFixProblem.
			/// </summary>
			public const string s0001 = "s0001";

			/// <summary>
			/// Created once on the first GetText call. A later change to Language has no effect
			/// until the process restarts.
			/// </summary>
			private static ResourceManager _rm = null;
			private static object _lockObj = new object();

			public static string GetText(string sTextCode)
			{
				string sText = string.Empty;

				// Checked once without the lock and again inside it, so concurrent first calls
				// create only one ResourceManager.
				if (_rm == null)
				{
					lock (_lockObj)
					{
						if (_rm == null)
						{
							string sLanguageResource = string.Empty;
							string sLanguage = CDCSFEExtensions.GetCdcConfig("Language");
							// "1000" selects the resource set ending in DE, and any other value,
							// including empty, selects the one ending in EN.
							if ("1000".Equals(sLanguage))
							{
								sLanguageResource = "BrowserConnector.CDCSFE.CDCSFELanguageDE";
							}
							else
							{
								sLanguageResource = "BrowserConnector.CDCSFE.CDCSFELanguageEN";
							}
							_rm = new ResourceManager(sLanguageResource, Assembly.GetExecutingAssembly());
						}
					}
				}

				try
				{
					// ResourceManager.GetString returns null for an unknown code. Exceptions leave
					// the empty default in place after logging.
					sText = _rm.GetString(sTextCode);
				}
				catch (ArgumentNullException e)
				{
					Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "There was a ArgumentNullException getting text " + sTextCode + " from resource. Message. " + e.Message, e);
				}
				catch (InvalidOperationException e)
				{
					Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "There was a InvalidOperationException getting text " + sTextCode + " from resource. Message. " + e.Message, e);
				}
				catch (MissingManifestResourceException e)
				{
					Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "There was a MissingManifestResourceException getting text " + sTextCode + " from resource. Message. " + e.Message, e);
				}
				catch (Exception e)
				{
					Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "Unexpected error getting text " + sTextCode + " from resource. Message. " + e.Message, e);
				}
				return sText;
			}

		}

		#endregion class CDCSFELanguage

		#region Class CDCSFEComErrors
		public class CDCSFEComErrors
		{

			#region COM Exceptions
			/// <summary>
			/// COMException.ErrorCode is a signed int, so the HRESULT 0x80040111 arrives as this
			/// negative value.
			/// </summary>
			public const int ERROR_80040111 = -2147221231;

			#endregion // COM Exceptions

			/// <summary>
			/// Known codes map to fixed text. Any other code gives "Unknown error: " followed by
			/// the number.
			/// </summary>
			public static string GetMessage(int errorCode)
			{
				string returnString = "";
				switch (errorCode)
				{
					case ERROR_80040111:
						{
							returnString = "Run-time error '-2147221231 (80040111)': Automation error - ClassFactory cannot supply requested class";
							break;
						}
					default:
						{
							returnString = "Unknown error: " + Convert.ToString(errorCode);
							break;
						}
				}


				return returnString;
			}

			/// <summary>
			/// Joins the exception message and the code text, for example "Message: X. Run-time
			/// error ...". A null exception gives a fixed message.
			/// </summary>
			public static string GetMessage(System.Runtime.InteropServices.COMException ex)
			{
				string returnString = "";
				if (ex == null)
				{
					returnString = "Unknown error. Exception reference is null.";
				}
				else
				{
					StringBuilder sb = new StringBuilder();
					sb.Append("Message: ");
					sb.Append(ex.Message);
					sb.Append(". ");
					sb.Append(GetMessage(ex.ErrorCode));
					returnString = sb.ToString();
				}

				return returnString;
			}



		}
		#endregion Class CDCSFEComErrors

		#region Class CDCSFELogger
		/// <summary>
		/// Wrapper to Log for SFE
		/// </summary>
		private class CDCSFELogger
		{
			#region Constants
			/// <summary>
			/// Debug and information lines use Logger's HIGH level. Important, warning and error
			/// lines use LOW.
			/// </summary>
			private const int LOGLEVEL_DEBUG = Logger.LOGLEVEL_HIGH;

			private const int LOGLEVEL_INFORMATION = Logger.LOGLEVEL_HIGH;

			private const int LOGLEVEL_INFORMATION_IMPORTANT = Logger.LOGLEVEL_LOW;

			private const int LOGLEVEL_WARNING = Logger.LOGLEVEL_LOW;
			private const int LOGLEVEL_ERROR = Logger.LOGLEVEL_LOW;

			#endregion Constants

			#region Members
			/// <summary>
			/// Holds lines whose write failed. The next Log call writes them first as one LOW
			/// entry.
			/// </summary>
			private static System.Text.StringBuilder _sbLogBuffer = new System.Text.StringBuilder();
			#endregion Members
			public CDCSFELogger()
			{

			}
			private static void Log(int iLogLevel, string sLogLevel, string sMessage)
			{
				Log(iLogLevel, sLogLevel, sMessage, null);
			}

			/// <summary>
			/// Formats each line as "[threadId] LEVEL: message", for example "[7] INFO: text". A
			/// line that cannot be written is appended to the buffer. The exception argument is
			/// passed to Logger only together with buffered text.
			/// </summary>
			private static void Log(int iLogLevel, string sLogLevel, string sMessage, System.Exception e)
			{

				try
				{
					// firstly write the log buffer
					if (_sbLogBuffer.ToString().Length > 0)
					{
						if (e == null)
						{
							Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, _sbLogBuffer.ToString());
						}
						else
						{
							Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, _sbLogBuffer.ToString(), e);
						}
						// Replaced only after a successful write, so a failed flush keeps the
						// buffered lines for the next call.
						_sbLogBuffer = new System.Text.StringBuilder();
					}
				}
				catch (Exception)
				{
				}

				StringBuilder sb = new StringBuilder();
				sb.Append("[").Append(System.Threading.Thread.CurrentThread.ManagedThreadId).Append("] ");
				sb.Append(sLogLevel).Append(": ");
				sb.Append(sMessage);

				// secondly write the message to the log (or the buffer, if a failure happens)
				try
				{
					Logger.WriteLogEntry(iLogLevel, sb.ToString());
				}
				catch (System.Exception)
				{
					_sbLogBuffer.Append("\n").Append(sb.ToString());
				}

			}

			public static void LogDebug(string sMessage)
			{
				Log(LOGLEVEL_DEBUG, "DEBUG", sMessage);
			}

			public static void LogInformation(string sMessage)
			{
				Log(LOGLEVEL_INFORMATION, "INFO", sMessage);
			}

			public static void LogInfoImportant(string sMessage)
			{
				Log(LOGLEVEL_INFORMATION_IMPORTANT, "IMPORTANT", sMessage);
			}

			public static void LogWarning(string sMessage)
			{
				Log(LOGLEVEL_WARNING, "WARN", sMessage);
			}

			public static void LogError(string sMessage)
			{
				Log(LOGLEVEL_ERROR, "ERROR", sMessage);
			}

			public static void LogError(string sMessage, Exception ex)
			{
				Log(LOGLEVEL_ERROR, "ERROR", sMessage, ex);
			}





		}
		#endregion Class CDCSFELogger

		public void OnMessageBoxHelpRequested(object sender, System.Windows.Forms.HelpEventArgs args)
		{
		}
		
		private static class WinApi
		{
			/// <summary>
			/// The values follow the Win32 SW_ show-window constants; the aliases share a number,
			/// for example SW_NORMAL and SW_SHOWNORMAL are both 1.
			/// </summary>
			public enum ShowCommands : int
			{
				SW_HIDE = 0,
				SW_SHOWNORMAL = 1,
				SW_NORMAL = 1,
				SW_SHOWMINIMIZED = 2,
				SW_SHOWMAXIMIZED = 3,
				SW_MAXIMIZE = 3,
				SW_SHOWNOACTIVATE = 4,
				SW_SHOW = 5,
				SW_MINIMIZE = 6,
				SW_SHOWMINNOACTIVE = 7,
				SW_SHOWNA = 8,
				SW_RESTORE = 9,
				SW_SHOWDEFAULT = 10,
				SW_FORCEMINIMIZE = 11,
				SW_MAX = 11
			}

			/// <summary>
			/// No CharSet is given, so strings are marshaled as ANSI and the runtime binds the ANSI
			/// export ShellExecuteA.
			/// </summary>
			[System.Runtime.InteropServices.DllImportAttribute("shell32.dll", EntryPoint = "ShellExecute")]
			public static extern IntPtr ShellExecute(IntPtr hwnd, String lpOperation, String lpFile, String lpParameters, String lpDirectory, ShowCommands nShowCmd);

		}
	}
}
