/*
 * Reads settings for this connector from the Windows registry and reacts to connection failures. A
 * value under a profiles key in HKLM gives a registry path, and each setting is looked up at that
 * path under the current user first, then under the local machine. PrepareLogging takes the last
 * segment of that path as a folder name under the user's Documents. SetLoggingData writes the log
 * level and file names to the registry and to the app settings, then deletes the old log files.
 * OnDoResponseError counts failures per minute in shared static fields and, at the limit, calls
 * OnConnectionError, which restarts through an external program and exits.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Microsoft.Win32;
using System.Configuration;

namespace BrowserConnector.AdapterConnector
{
    class CDCSFEExtensions
    {
        /// <summary>
        /// Native interop for launching the restart program through the shell.
        /// </summary>
        private static class WinApi
        {
            [DllImport("shell32.dll")]
            public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd);

            /// <summary>
            /// Mirrors the Win32 SW_ show-window constants; aliases share a value, so SW_NORMAL
            /// equals SW_SHOWNORMAL (1) and SW_MAX equals SW_FORCEMINIMIZE (11).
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
        }

        /// <summary>
        /// Zero means "not yet read"; the getter loads and caches the limit on first use, and since
        /// a stored value is never zero it is read only once.
        /// </summary>
        private static int _iMaxDoResponseErrors = 0;
        private const int _iMaxDoResponseErrorsDefault = 10;

        /// <summary>
        /// Gets its value from the "MaxDoResponseErrors" setting. Empty or non-numeric text makes
        /// Convert.ToInt32 throw, which falls back to 10; zero or a negative number also becomes
        /// 10. For example "25" gives 25, "0" gives 10 and "" gives 10.
        /// </summary>
        public static int iMaxDoResponseErrors
        {
            get
            {
                if (_iMaxDoResponseErrors==0)
                {
                    string sMaxDoResponseErrors = GetCdcConfig("MaxDoResponseErrors");
                    try
                    {
                        _iMaxDoResponseErrors = Convert.ToInt32(sMaxDoResponseErrors);
                    }
                    catch (Exception)
                    {
                        _iMaxDoResponseErrors = _iMaxDoResponseErrorsDefault;
                    }

                    // This catches parsed values such as "0" or "-3", which convert without error
                    // but are not usable as a limit.
                    if (_iMaxDoResponseErrors<=0)
                    {
                        _iMaxDoResponseErrors=_iMaxDoResponseErrorsDefault;
                    }

                    try
                    {
                        // The message reads the property again. The field is already non-zero at
                        // this point, so that read returns the cached value and does not load it
                        // again.
                        Logger.WriteLogEntry(TraceLevel.Info, "iMaxDoResponseErrors is " + Convert.ToString(iMaxDoResponseErrors) + ".");
                    }
                    catch (Exception)
                    {                        
                    }
                }
                return _iMaxDoResponseErrors;
            }
        }

        /// <summary>
        /// Shared state for OnDoResponseError: the number of errors in the current window and when
        /// that window started.
        /// </summary>
        public static int iCountDoResponseErrors = 0;
        public static DateTime dtFirstDoResponseError = DateTime.MinValue;

        /// <summary>
        /// Always returns false and has no other effect.
        /// </summary>
        public static bool LogfilesABC()
        {
            return false;
        }

        /// <summary>
        /// Returns the text after the last backslash of the "CDC" value under the HKLM profiles
        /// key. For example, "Software\A\B" gives "B". It returns empty when the key is missing or
        /// the value has no backslash. If the value itself is missing, the null path throws and the
        /// catch also returns empty.
        /// </summary>
        private static string GetCdcsfeProductName()
        {
            string sCdcsfeProductName = string.Empty;
            try
            {
                //1. Get cdcbase path
                string sCdcBaseKeyPath = string.Empty;
                sCdcBaseKeyPath = @"Software\Mirage\Profiles";

                if (CDCSFERegTools.SubKeyExist(RegistryHive.LocalMachine, sCdcBaseKeyPath))
                {
                    RegistryKey k = Registry.LocalMachine.OpenSubKey(sCdcBaseKeyPath);
                    string sCdcPath = (string)k.GetValue("CDC");
                    k.Close();
                    int iLastSlash = sCdcPath.LastIndexOf('\\');
                    if (iLastSlash != -1)
                    {
                        sCdcsfeProductName = sCdcPath.Substring(iLastSlash+1);
                    }
                    else
                    {
                    }
                }
                else
                {
                }
            }
            catch (Exception)
            {
                sCdcsfeProductName = string.Empty;
            }

            return sCdcsfeProductName;
        }

        /// <summary>
        /// Builds "&lt;Documents&gt;\&lt;name&gt;\logs\" with the name from GetCdcsfeProductName,
        /// creating each level in order because the logs folder sits inside the name folder. It
        /// then passes the path, with its trailing backslash, to SetLoggingData. It returns false
        /// when the name is empty, a folder cannot be created, or SetLoggingData fails.
        /// </summary>
        public static bool PrepareLogging()
        {
            bool result = true;
            try
            {
                string sCdcsfeProductName = GetCdcsfeProductName();

                if (!string.IsNullOrEmpty(sCdcsfeProductName))
                {
                    string sBaseLogDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    sBaseLogDirectory = sBaseLogDirectory + "\\" + sCdcsfeProductName + "\\";

                    if (!System.IO.Directory.Exists(sBaseLogDirectory))
                    {
                        System.IO.Directory.CreateDirectory(sBaseLogDirectory);
                    }
                    else
                    {
                    }

                    sBaseLogDirectory = sBaseLogDirectory + "logs\\";
                    if (!System.IO.Directory.Exists(sBaseLogDirectory))
                    {
                        System.IO.Directory.CreateDirectory(sBaseLogDirectory);
                    }
                    else
                    {
                    }

                    result = SetLoggingData(sBaseLogDirectory);
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Uses the "CDC" value under HKLM as the registry path for settings. A value under the
        /// current user overrides the same value under the local machine. It returns empty, never
        /// null, when the path is unknown or the setting exists in neither hive.
        /// </summary>
        public static string GetCdcConfig(string sSettingName)
        {
            string sGetCdcConfig = string.Empty;
            string sCdcBasePath = string.Empty;
            string sCdcBaseKeyPath = "SOFTWARE\\Mirage\\Profiles";

            //1. Get cdcbase path
            sCdcBasePath = CDCSFERegTools.GetValue(RegistryHive.LocalMachine, sCdcBaseKeyPath, "CDC");

            if (!string.IsNullOrEmpty(sCdcBasePath))
            {
                if (CDCSFERegTools.ValueExist(RegistryHive.CurrentUser, sCdcBasePath, sSettingName))
                {
                    sGetCdcConfig = CDCSFERegTools.GetValue(RegistryHive.CurrentUser, sCdcBasePath, sSettingName);
                }
                else if (CDCSFERegTools.ValueExist(RegistryHive.LocalMachine, sCdcBasePath, sSettingName))
                {
                    sGetCdcConfig = CDCSFERegTools.GetValue(RegistryHive.LocalMachine, sCdcBasePath, sSettingName);
                }
                else
                {
                    sGetCdcConfig = string.Empty;
                }
            }
            else
            {
                sGetCdcConfig = string.Empty;
            }

            // CDCSFERegTools.GetValue returns null when the key disappears between the existence
            // check and the read, so null is turned into empty here as well.
            if (sGetCdcConfig == null)
            {
                sGetCdcConfig = string.Empty;
            }

            return sGetCdcConfig;
        }

        /// <summary>
        /// Turns the "LogTapi" setting into a flag: missing, empty or exactly "0" means off. Any
        /// other text, such as "1", "00" or "no", means on.
        /// </summary>
        public static bool IsCdcLoggingEnabled()
        {
            string sLogEnabled = null;
            bool bCdcLogEnabled = false;

            try
            {
                sLogEnabled = GetCdcConfig("LogTapi");

                if (string.IsNullOrEmpty(sLogEnabled))
                {
                    bCdcLogEnabled = false;
                }
                else if (sLogEnabled.Equals("0"))
                {
                    bCdcLogEnabled = false;
                }
                else
                {
                    bCdcLogEnabled = true;
                }
            }
            catch (Exception)
            {
                bCdcLogEnabled = false;
            }
            return bCdcLogEnabled;
        }

        /// <summary>
        /// Expects sLogDirectory to end with a backslash, because the file names are appended
        /// directly. The level is high when CDC logging is enabled, otherwise low.
        /// </summary>
        public static bool SetLoggingData(string sLogDirectory)
        {
            bool result = true;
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

                string sKeyPath = @"Software\Salesforce.com\CTI";
                // The CTI key is updated only if it already exists under the current user; it is
                // never created here. The application settings below are written in either case.
                if (CDCSFERegTools.SubKeyExist(RegistryHive.CurrentUser, sKeyPath))
                {
                    bool writable = true;
                    RegistryKey cdckey = Registry.CurrentUser.OpenSubKey(sKeyPath, writable);
                    // Values are written as DWORD and string; then the key is closed.
                    cdckey.SetValue("LogLevel", iLogLevel);
                    cdckey.SetValue("BrowserConnectorLogFile", sBrowserConnectorLogFile);
                    cdckey.SetValue("CtiConnectorLogFile", sCtiConnectorLogFile);                    
                    cdckey.Close();
                }
                else
                {
                }



                // The settings are saved before the old logs are deleted. A failure to save skips
                // the deletion and makes the method return false.
                BrowserConnector.Properties.Settings.Default.LogLevel = iLogLevel;
                BrowserConnector.Properties.Settings.Default.BrowserConnectorLogFile = sLogDirectory + @"browser_connector.log";
                BrowserConnector.Properties.Settings.Default.CtiConnectorLogFile = sLogDirectory + @"cti_connector.log";
                BrowserConnector.Properties.Settings.Default.Save();

                // Deleting any existing log files makes each run that prepares logging start with
                // empty logs.
                if (System.IO.File.Exists(sLogDirectory + @"browser_connector.log"))
                {
                    System.IO.File.Delete(sLogDirectory + @"browser_connector.log");
                }
                else
                {
                }
                if (System.IO.File.Exists(sLogDirectory + @"cti_connector.log"))
                {
                    System.IO.File.Delete(sLogDirectory + @"cti_connector.log");
                }
                else
                {
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Copies the current browser connector log to "&lt;log&gt;.OnConnectionError.bak",
        /// replacing an older copy. It then launches the restart program and exits the application.
        /// If the copy throws, for example because the log file does not exist, the launch and the
        /// exit are skipped and the error is only logged.
        /// </summary>
        public static void OnConnectionError()
        {
            try
            {
                bool bCloseAfterwards = true;

                Logger.WriteLogEntry(TraceLevel.Info, "CDCSFEExtensions.OnConnectionError: Calling ShellExecute with ...");
                if (bCloseAfterwards)
                {
                    Logger.WriteLogEntry(TraceLevel.Info, "CDCSFEExtensions.OnConnectionError: The Application will be closed after the ShellExecute command.");
                }
                else
                {
                    Logger.WriteLogEntry(TraceLevel.Info, "CDCSFEExtensions.OnConnectionError: The Application will not be closed after the ShellExecute command.");
                }

                Logger.WriteLogEntry(TraceLevel.Info, "CDCSFEExtensions.OnConnectionError: Backup logfile before calling the ShellExecute command.");

                string _lastLogFile = BrowserConnector.Properties.Settings.Default.BrowserConnectorLogFile;

                System.IO.File.Copy(_lastLogFile, _lastLogFile + ".OnConnectionError.bak", true);


                IntPtr hwnd = IntPtr.Zero;
                string lpOperation = string.Empty;
                // These paths are relative, so they resolve against the process's current working
                // directory, not against the folder of the executable.
                string lpFile = @"..\CDCTerminate.exe";
                string lpParameters = @"/restartsfcti";
                string lpDirectory = @"..\";
                CDCSFEExtensions.WinApi.ShowCommands nShowCmd = CDCSFEExtensions.WinApi.ShowCommands.SW_SHOWDEFAULT;

                IntPtr retval = WinApi.ShellExecute(hwnd, lpOperation, lpFile, lpParameters, lpDirectory, nShowCmd);

                if (bCloseAfterwards)
                {
                    // Application.Exit asks the message loops to close; it returns to the caller
                    // rather than ending the process at once.
                    Application.Exit();
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                try
                {
                    Logger.WriteLogEntry(TraceLevel.Info, "Error in CDCSFEExtensions.OnConnectionError (" + ex.GetType().Name + "): " + ex.Message + ".", ex);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Called once for each failed attempt to send a response. When the count within the
        /// current one-minute window reaches iMaxDoResponseErrors, control passes to
        /// OnConnectionError; otherwise the running count is logged.
        /// </summary>
        public static void OnDoResponseError()
        {
            try
            {
                iCountDoResponseErrors = iCountDoResponseErrors + 1;
                // The window is one minute from the first error. Since dtFirstDoResponseError
                // starts at DateTime.MinValue, the very first call always resets the window and
                // the count to 1.
                if (dtFirstDoResponseError.AddMinutes(1) < DateTime.Now)
                {
                    // The error that opens a new window is its first. With the default of 10, a
                    // restart needs ten errors within that minute.
                    iCountDoResponseErrors = 1;
                    dtFirstDoResponseError = DateTime.Now;
                }


                // Reading iMaxDoResponseErrors here can be the first read, so the limit may be
                // loaded from the registry at this point.
                if (iCountDoResponseErrors >= iMaxDoResponseErrors)
                {
                    OnConnectionError();
                }
                else
                {
                    Logger.WriteLogEntry(TraceLevel.Info, @"Utils:DoResponse: There were already " + Convert.ToString(iCountDoResponseErrors) + " Exceptions trying to send the response, since the start of the application.");
                }
            }
            catch (Exception ex)
            {
                try
                {
                    Logger.WriteLogEntry(TraceLevel.Info, "Error in CDCSFEExtensions.OnConnectionError (" + ex.GetType().Name + "): " + ex.Message + ".", ex);
                }
                catch (Exception)
                {
                }
            }
        }

        #region AttribsAndMethotsForCTI
        /// <summary>
        /// Makes sure the binding has CallOptions before setting its client field, so an existing
        /// CallOptions object is kept and only its client is overwritten. A null binding is logged
        /// and left alone.
        /// </summary>
        public static void SetClientId(BrowserConnector.SFDCServiceReference.SforceService sForceBinding)
        {
            if (sForceBinding == null)
            {
                Logger.WriteLogEntry(TraceLevel.Info, "CDCSFEExtensions.SetClientId: sForceBinding is null. ClientId can not be set.");
                return;
            }

            if (sForceBinding.CallOptionsValue == null)
            {
                sForceBinding.CallOptionsValue = new BrowserConnector.SFDCServiceReference.CallOptions();
            }
            else
            {
            }


            sForceBinding.CallOptionsValue.client = "YOUR_CLIENT_ID";
        }
        #endregion
        #region CallMethodsInLoad
        /// <summary>
        /// Writes the effective logging setup, the assembly versions, the listening URL and the
        /// three configuration file locations to the log.
        /// </summary>
        public static void LogProgramInfoAtStart()
        {
            string sLogLevel = string.Empty;

            // Known levels are written as a name with the number after it, for example "High (n)".
            // Any other value is written as the number alone.
            switch (BrowserConnector.Properties.Settings.Default.LogLevel)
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

            if (string.IsNullOrEmpty(sLogLevel))
            {
                sLogLevel = Convert.ToString(BrowserConnector.Properties.Settings.Default.LogLevel);
            }
            else
            {
                sLogLevel = sLogLevel + " (" + Convert.ToString(BrowserConnector.Properties.Settings.Default.LogLevel) + ")";
            }

            Logger.WriteLogEntry(TraceLevel.Error, "Logging data:");
            Logger.WriteLogEntry(TraceLevel.Error, string.Format("  Loglevel: {0}", sLogLevel));
            Logger.WriteLogEntry(TraceLevel.Error, string.Format("  Cti connector log file: {0}", BrowserConnector.Properties.Settings.Default.CtiConnectorLogFile));
            Logger.WriteLogEntry(TraceLevel.Error, string.Format("  Browser connector log file: {0}", BrowserConnector.Properties.Settings.Default.BrowserConnectorLogFile));

            // Get the version information
            System.Reflection.Assembly thisExe;
            thisExe = System.Reflection.Assembly.GetExecutingAssembly();

            object[] customAttributes = null;
            string sAssemblyVersion = string.Empty;
            string sAssemblyFileVersion = string.Empty;

            // The assembly version is no custom attribute; it is read from the assembly's name.
            sAssemblyVersion = thisExe.GetName().Version.ToString();

            // A missing AssemblyFileVersionAttribute leaves the file version empty instead of
            // throwing.
            customAttributes = thisExe.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true);
            if (customAttributes != null && customAttributes.Length > 0 && customAttributes[0] != null)
            {
                sAssemblyFileVersion = (customAttributes[0] as System.Reflection.AssemblyFileVersionAttribute).Version;
            }
            else
            {
                sAssemblyFileVersion = string.Empty;
            }

            Logger.WriteLogEntry(TraceLevel.Error, "Version data:");
            Logger.WriteLogEntry(TraceLevel.Error, string.Format("  Assembly version: {0}", sAssemblyVersion));
            Logger.WriteLogEntry(TraceLevel.Error, string.Format("  File version: {0}", sAssemblyFileVersion));

            // MakeValidUriPrefix normalises the AdapterUrl setting before it is logged.
            Logger.WriteLogEntry(TraceLevel.Info, string.Format("Listening on: {0}", BrowserConnector.ConnectionListener.Utils.MakeValidUriPrefix(BrowserConnector.Properties.Settings.Default.AdapterUrl)));


            ConfigurationUserLevel userLevel = ConfigurationUserLevel.None;
            string exePath = "";
            try
            {
                // When the configuration cannot be opened, the file name is taken from the
                // ConfigurationException instead. Other exception types are not caught and leave
                // this method.
                System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(userLevel);
                exePath = config.FilePath;
            }
            catch (ConfigurationException e)
            {
                exePath = e.Filename;
            }
            Logger.WriteLogEntry(TraceLevel.Info, "Config File for User level None: " + exePath);


            // Each user level is probed separately, so one level that fails does not stop the
            // others from being logged.
            userLevel = ConfigurationUserLevel.PerUserRoaming;
            exePath = "";
            try
            {
                System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(userLevel);
                exePath = config.FilePath;
            }
            catch (ConfigurationException e)
            {
                exePath = e.Filename;
            }
            Logger.WriteLogEntry(TraceLevel.Info, "Config File for User level PerUserRoaming: " + exePath);


            userLevel = ConfigurationUserLevel.PerUserRoamingAndLocal;
            exePath = "";
            try
            {
                System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(userLevel);
                exePath = config.FilePath;
            }
            catch (ConfigurationException e)
            {
                exePath = e.Filename;
            }
            Logger.WriteLogEntry(TraceLevel.Info, "Config File for User level PerUserRoamingAndLocal: " + exePath);
        }

        /// <summary>
        /// The hive helpers open subkeys read-only and close them again. A null result from
        /// OpenSubKey means "missing".
        /// </summary>
        private class CDCSFERegTools
        {
            /// <summary>
            /// Maps a hive enum to its root key. Any value not listed falls back to CurrentUser.
            /// </summary>
            public static RegistryKey GetRegistryKeyForHive(RegistryHive hk)
            {
                RegistryKey key = null;
                switch (hk)
                {
                    case RegistryHive.ClassesRoot:
                        key = Registry.ClassesRoot;
                        break;
                    case RegistryHive.CurrentConfig:
                        key = Registry.CurrentConfig;
                        break;
                    case RegistryHive.CurrentUser:
                        key = Registry.CurrentUser;
                        break;
                    case RegistryHive.DynData:
                        key = Registry.DynData;
                        break;
                    case RegistryHive.LocalMachine:
                        key = Registry.LocalMachine;
                        break;
                    case RegistryHive.PerformanceData:
                        key = Registry.PerformanceData;
                        break;
                    case RegistryHive.Users:
                        key = Registry.Users;
                        break;
                    default:
                        key = Registry.CurrentUser;
                        break;
                }

                return key;
            }

            /// <summary>
            /// Opens the subkey read-only only to test whether it exists, and closes it right away
            /// when it does.
            /// </summary>
            public static bool SubKeyExist(RegistryHive hk, string sSubkey)
            {
                RegistryKey key = GetRegistryKeyForHive(hk);
                RegistryKey kk = key.OpenSubKey(sSubkey);
                if (kk == null)
                    return false;
                kk.Close();
                return true;
            }

            /// <summary>
            /// A value counts as present when GetValue returns non-null. A missing subkey and a
            /// missing value both give false.
            /// </summary>
            public static bool ValueExist(RegistryHive hk, string sRegPath, string sSettingName)
            {
                bool bValueExist = false;

                RegistryKey key = GetRegistryKeyForHive(hk);

                RegistryKey k = key.OpenSubKey(sRegPath);
                if (k == null)
                {
                    bValueExist = false;
                }
                else
                {
                    object oValue = k.GetValue(sSettingName);
                    if (oValue != null)
                    {
                        bValueExist = true;
                    }
                    else
                    {
                        bValueExist = false;
                    }
                    k.Close();
                }

                return bValueExist;
            }

            /// <summary>
            /// Converts a value of any registry type to a string with Convert.ToString. It returns
            /// null when the subkey or the value is missing, so callers must handle null, as
            /// GetCdcConfig does.
            /// </summary>
            public static string GetValue(RegistryHive hk, string sRegPath, string sSettingName)
            {
                string sValue = null;

                RegistryKey key = GetRegistryKeyForHive(hk);

                RegistryKey k = key.OpenSubKey(sRegPath);
                if (k == null)
                {
                    sValue = null;
                }
                else
                {
                    object oValue = k.GetValue(sSettingName);
                    if (oValue != null)
                    {
                        sValue = Convert.ToString(k.GetValue(sSettingName));
                    }
                    else
                    {
                        sValue = null;
                    }
                    k.Close();
                }

                return sValue;
            }
        }
        #endregion
    }
}
