/*
 * Entry point: exits when another process already holds a machine-wide named mutex. Otherwise it
 * sets up logging, configuration, the HTTP listener, the form and the adapter link, and only then
 * starts listening and runs the message loop. The mutex is released after the loop ends or startup
 * fails.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Runtime.InteropServices;

using BrowserConnector.AdapterConnector;
using CDCSFEExtensions = BrowserConnector.CDCSFE.CDCSFEExtensions;
using BrowserConnector.ConnectionListener;
using BrowserConnector.WebConnector;

namespace BrowserConnector
{
    static class Program
    {
        /// <summary>
        /// The mutex name comes from the assembly's GuidAttribute under the Global prefix, so it
        /// spans user sessions, and Everyone gets full control so other accounts can open it.
        /// createdNew is false when the mutex already exists, which means another instance is
        /// running.
        /// </summary>
        private static bool adapterProcessExists()
        {
            string appGuid = ((GuidAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), false).GetValue(0)).Value;
            string mutexId = string.Format("Global\\{{{0}}}", appGuid);
            var allowEveryoneRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
            var securitySettings = new MutexSecurity();
            securitySettings.AddAccessRule(allowEveryoneRule);

            bool createdNew;
            adapterProcessMutex = new Mutex(true, mutexId, out createdNew, securitySettings);
            return !createdNew;
        }

        /// <summary>
        /// A static field keeps the mutex alive for the whole run, so it is not collected while the
        /// message loop runs.
        /// </summary>
        private static Mutex adapterProcessMutex = null;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // Do not run two Adapter instances at the same time
                if (adapterProcessExists())
                {
                    MessageBox.Show("The CTI adapter cannot run. Please make sure there is no other adapter process running on this machine.",
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Returning inside the try skips the release below, which is correct because
                    // this process does not own the mutex.
                    return;
                }
                // Logging is prepared before Logger.Initialize opens the file, and program info is
                // logged only after it.
                CDCSFEExtensions.PrepareLogging();
                Logger.Initialize();
                CDCSFEExtensions.LogProgramInfoAtStart();
                CDCSFEExtensions.RefreshConfigData();
                // The listener is built here but accepts requests only after Start, once the form,
                // extensions and adapter link exist.
                BrowserHttpListener browserHttpListener = new BrowserHttpListener();

                Application.SetCompatibleTextRenderingDefault(false);

                ZalleRiaForm form = new ZalleRiaForm(browserHttpListener);
                CDCSFEExtensions.Initialize(form, browserHttpListener);

                AdapterLink.Initialize(form);

                // call GetWebConnectorPage() to initialize our connector page
                WebConnectorProvider.GetWebConnectorPage();

                // BrowserHttpListener starts after everything is initialized
                browserHttpListener.Start();

                Application.EnableVisualStyles();
                Application.Run(form);
            }
            catch (Exception ex)
            {
                // Logged at LOW so it is written at every configured level.
                Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "ZalleRia.exe experienced a problem. Please see BrowserConnector logs for more details.", ex);
            }

            // Release the Mutex.
            if (adapterProcessMutex != null)
            {
                // Released on Main's thread, the thread that acquired it.
                adapterProcessMutex.ReleaseMutex();
            }
        }
    }
}
