/*
 * Runs the program end to end over HTTP. The shared ProgramFixture writes the settings, starts
 * SalesforceStub, wires the listener, form, CDCSFEExtensions and AdapterLink, and then listens on
 * localhost:11200. Each ProgramTests case sends requests through it and checks the replies or the
 * adapter XML. Most cases start with newSession, which ends any session an earlier case left and
 * connects again. Parallel runs are switched off for the assembly because the cases share static
 * settings, the Logger, the CDCSFEExtensions error counters, fixed ports and registry keys. The
 * other classes test the registry lookups under SOFTWARE\Mirage, and the COM event provider
 * against a connection point that the test class supplies itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using BrowserConnector;
using BrowserConnector.AdapterConnector;
using BrowserConnector.ConnectionListener;
using JalleZo;
using Stubs;
using Xunit;
using CDCSFEExtensions = BrowserConnector.CDCSFE.CDCSFEExtensions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrowserConnector.Tests
{
    /// <summary>
    /// Joins the program's parts as Program.Main does, with the stand-ins selected.
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        /// <summary>
        /// Url is both the AdapterUrl setting and the base that Get puts in front of each path, so
        /// every path passed to Get starts with a slash.
        /// </summary>
        public const string Url = "http://localhost:11200";
        public const string Sid = "test-session";
        public readonly BrowserHttpListener Listener;
        public readonly ZalleRiaForm Form;
        private readonly SalesforceStub salesforce = new SalesforceStub(11201, Sid);

        public ProgramFixture()
        {
            // The settings are written before anything is created below, so each component built
            // afterwards finds these values already in place.
            Properties.Settings.Default["AdapterType"] = typeof(CtiAdapterStub).AssemblyQualifiedName;
            Properties.Settings.Default["AdapterUrl"] = Url;
            Properties.Settings.Default["SalesforceOrigins"] = "http://localhost:11201";
            // AdapterExitWaitTime is a uint, hence the u suffix; the 1500 ms sleeps in the exit
            // tests are chosen to outlast this 500 ms wait.
            Properties.Settings.Default["AdapterExitWaitTime"] = 500u;
            Properties.Settings.Default.XhrTimeout = 500;
            // Salesforce starts before the listener, so a sid check on the first request already
            // has a server to reach.
            salesforce.Start();
            Logger.Initialize();
            Listener = new BrowserHttpListener();
            Form = new ZalleRiaForm(Listener);
            CDCSFEExtensions.Initialize(Form, Listener);
            AdapterLink.Initialize(Form);
            // The listener starts last, after the form, CDCSFEExtensions and AdapterLink are
            // wired, so no request arrives before they are ready.
            Listener.Start();
        }

        /// <summary>
        /// WebClient throws WebException for a non-success status, which is why the tests use
        /// Assert.Throws and read the status code from its Response.
        /// </summary>
        public string Get(string path)
        {
            using (WebClient client = new WebClient())
                return client.DownloadString(Url + path);
        }

        /// <summary>
        /// xUnit disposes a class fixture once, after the last test of the class that uses it.
        /// </summary>
        public void Dispose()
        {
            salesforce.Stop();
        }
    }

    /// <summary>
    /// IClassFixture gives every test in this class the same ProgramFixture, so port 11200 is bound
    /// only once per run.
    /// </summary>
    public class ProgramTests : IClassFixture<ProgramFixture>
    {
        private readonly ProgramFixture program;

        public ProgramTests(ProgramFixture program)
        {
            this.program = program;
        }

        /// <summary>
        /// Sending TESTEXITADAPTER first ends a session left by an earlier test, so the root
        /// request that follows makes a new connection; the callers expect it to answer
        /// "getCallCenterSettings".
        /// </summary>
        private string newSession(string instance)
        {
            program.Get("/TESTEXITADAPTER?sid=" + ProgramFixture.Sid);
            return program.Get("/?sessionId=" + ProgramFixture.Sid + "&instance=" + instance + "&sid=" + ProgramFixture.Sid);
        }

        [Fact]
        public void RoutesWithoutSessionAnswer()
        {
            Assert.Contains("Adapter System Information", program.Get("/diagnostic"));
            Assert.Contains("localStorage", program.Get("/printlocalstorage"));
            using (WebClient client = new WebClient())
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, client.DownloadData(ProgramFixture.Url + "/Warning.png").Take(4));
            // An unknown path sent without a sid is expected to answer 400.
            WebException invalid = Assert.Throws<WebException>(() => program.Get("/anything"));
            Assert.Equal(HttpStatusCode.BadRequest, ((HttpWebResponse)invalid.Response).StatusCode);
        }

        [Fact]
        public void SessionIsCheckedAgainstSalesforce()
        {
            Assert.Contains("<script", program.Get("/?sfdcFrameOrigin=http://localhost:11201&sid=" + ProgramFixture.Sid));
            // A sid that the Salesforce server does not know is expected to make the request fail.
            Assert.Throws<WebException>(() => program.Get("/?getXML=true&sid=unknown"));
            // Without a session, a page from another origin still has its sid checked by Salesforce.
            program.Get("/TESTEXITADAPTER?sid=" + ProgramFixture.Sid);
            Assert.Contains("<script", program.Get("/?sfdcFrameOrigin=http://localhost:11203&sid=" + ProgramFixture.Sid));
        }

        [Fact]
        public void SessionConnectsOnceAndCommandsReachTheAdapter()
        {
            // Until call center settings arrive, both a new connection and getXML answer only
            // "getCallCenterSettings".
            Assert.Equal("getCallCenterSettings", newSession("na1"));
            Assert.Equal("getCallCenterSettings", program.Get("/?getXML=true&sid=" + ProgramFixture.Sid));
            // %2B is the URL encoding of '+', so the prefix is stored as +49, as the check below
            // shows.
            program.Get("/getCallCenterSettings?server=pbx1&prefix=%2B49&sid=" + ProgramFixture.Sid);
            // A second settings call is expected to be ignored, so pbx2 never appears in the XML.
            program.Get("/getCallCenterSettings?server=pbx2&sid=" + ProgramFixture.Sid);
            program.Get("/DIAL?number=0815&sid=" + ProgramFixture.Sid);
            // The query "0817" is a bare item without "number=", so DIAL gets no number, and the
            // test expects a 500 error.
            WebException failed = Assert.Throws<WebException>(() => program.Get("/DIAL?0817&sid=" + ProgramFixture.Sid));
            Assert.Equal(HttpStatusCode.InternalServerError, ((HttpWebResponse)failed.Response).StatusCode);
            string xml = program.Get("/?getXML=true&sid=" + ProgramFixture.Sid);
            Assert.Contains("INSTANCE=\"na1\"", xml);
            Assert.Contains("VALUE=\"pbx1\"", xml);
            Assert.Contains("VALUE=\"+49\"", xml);
            Assert.DoesNotContain("pbx2", xml);
            Assert.Contains("<COMMAND ID=\"DIAL\"><PARAMETERS><PARAMETER NAME=\"number\" VALUE=\"0815\" />", xml);
            using (WebClient client = new WebClient())
            {
                // The POST sends its parameters, sid included, in a form-urlencoded body, which
                // shows that the body is read as well as the query string.
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                client.UploadString(ProgramFixture.Url + "/DIAL", "number=0816&sid=" + ProgramFixture.Sid);
            }
            Assert.Contains("VALUE=\"0816\"", program.Get("/?getXML=true&sid=" + ProgramFixture.Sid));
            // A request with a different sessionId on the live connection answers empty, and the
            // instance moves from na1 to na9.
            Assert.Equal(String.Empty, program.Get("/?sessionId=renewed&instance=na9&sid=" + ProgramFixture.Sid));
            Assert.Contains("INSTANCE=\"na9\"", program.Get("/?getXML=true&sid=" + ProgramFixture.Sid));
        }

        [Fact]
        public void KeepAliveGetsTheNextRefreshOrTimesOut()
        {
            newSession("na2");
            // Each KEEPALIVE takes one queued notification. Once the queue is empty, the next
            // KEEPALIVE waits for XhrTimeout (500 ms) and answers empty.
            while (program.Listener.UpdateNotificationSender.GetMessageQueueSize() > 0)
                program.Get("/KEEPALIVE?sid=" + ProgramFixture.Sid);
            Assert.Equal(String.Empty, program.Get("/KEEPALIVE?sid=" + ProgramFixture.Sid));
            // Changing the widget mode queues a refresh, which the next KEEPALIVE returns with the
            // new MODE.
            program.Get("/?isCtiWidgetMode=true&sid=" + ProgramFixture.Sid);
            Assert.Contains("MODE=\"widget\"", program.Get("/KEEPALIVE?sid=" + ProgramFixture.Sid));
            program.Get("/?isCtiWidgetMode=false&sid=" + ProgramFixture.Sid);
            Assert.Contains("MODE=\"app\"", program.Get("/KEEPALIVE?sid=" + ProgramFixture.Sid));
        }

        [Fact]
        public void ExitAdapterEndsTheSessionAfterTheWaitTime()
        {
            newSession("na4");
            program.Get("/getCallCenterSettings?server=pbx1&sid=" + ProgramFixture.Sid);
            // EXITADAPTER needs no sid and answers with a script that closes the window. The
            // session is still there straight after, and it is gone once 1500 ms have passed,
            // which is more than the 500 ms AdapterExitWaitTime.
            Assert.Equal("<script>self.close();</script>", program.Get("/EXITADAPTER"));
            Assert.Contains("INSTANCE=\"na4\"", program.Get("/?getXML=true&sid=" + ProgramFixture.Sid));
            Thread.Sleep(1500);
            Assert.Equal("getCallCenterSettings", program.Get("/?getXML=true&sid=" + ProgramFixture.Sid));
        }

        [Fact]
        public void TrayMenuFollowsTheAdapter()
        {
            newSession("na3");
            program.Get("/getCallCenterSettings?server=pbx1&sid=" + ProgramFixture.Sid);
            // The tray menu gets its items only after the adapter has its settings; clicking the
            // first item switches to widget mode, which is read straight from AdapterLink.
            Assert.Equal("Widget mode", program.Form.TrayMenu.Items[0].Text);
            program.Form.TrayMenu.Items[0].PerformClick();
            Assert.Contains("MODE=\"widget\"", AdapterLink.GetXML());
            program.Get("/TESTEXITADAPTER?sid=" + ProgramFixture.Sid);
            Assert.Empty(program.Form.TrayMenu.Items);
        }

        [Fact]
        public void InternetExplorerSessionEndsWhenNoWindowShowsSalesforce()
        {
            newSession("na5");
            program.Get("/getCallCenterSettings?server=pbx1&sid=" + ProgramFixture.Sid);
            using (WebClient client = new WebClient())
            {
                // The MSIE 8.0 user agent marks the request as Internet Explorer. The test expects
                // the session to end within 1500 ms, since no window in the test run shows
                // Salesforce.
                client.Headers[HttpRequestHeader.UserAgent] = "Mozilla/4.0 (compatible; MSIE 8.0)";
                client.DownloadString(ProgramFixture.Url + "/?sfdcFrameOrigin=http://localhost:11201&sid=" + ProgramFixture.Sid);
            }
            Thread.Sleep(1500);
            Assert.Equal("getCallCenterSettings", program.Get("/?getXML=true&sid=" + ProgramFixture.Sid));
        }

        [Fact]
        public void ResponseErrorsRestartTheListenerOncePerMinute()
        {
            // The response is already closed, so every Utils.DoResponse call on it fails and is
            // counted as a response error.
            HttpListenerResponse closed = closedResponse();
            int limit = CDCSFEExtensions.iMaxDoResponseErrors;
            // MinValue puts the last window far in the past, so the next error starts a new
            // one-minute window.
            CDCSFEExtensions.dtFirstDoResponseError = DateTime.MinValue;
            // The first error opens the minute and counts.
            for (int i = 0; i < limit - 1; i++)
                Utils.DoResponse(closed, "x");
            Assert.Equal(limit - 1, CDCSFEExtensions.iCountDoResponseErrors);
            Utils.DoResponse(closed, "x");
            // The error that reaches the limit clears the count to 0, and the /diagnostic request
            // shows the listener still answers after the restart.
            Assert.Equal(0, CDCSFEExtensions.iCountDoResponseErrors);
            Assert.Contains("Adapter System Information", program.Get("/diagnostic"));
        }

        [Fact]
        public void ExitMessageClosesTheProgram()
        {
            // A separate form and listener are used so that the exit message closes this form and
            // not the shared one.
            ZalleRiaForm form = new ZalleRiaForm(new BrowserHttpListener());
            bool closed = false;
            form.FormClosed += delegate { closed = true; };
            form.Show();
            CDCSFEExtensions.Initialize(form, form.Listener);
            try
            {
                object[] message = { Message.Create(form.Handle, CDCSFEExtensions.MESSAGE_EXITSFCTI, IntPtr.Zero, IntPtr.Zero) };
                // WndProc is protected, so it is called through reflection with the message inside
                // an object array, as MethodInfo.Invoke requires.
                typeof(ZalleRiaForm).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, message);
                Assert.True(closed);
            }
            finally
            {
                // These restore the shared wiring that the Initialize call above replaced, so the
                // later tests talk to the fixture's form and listener again.
                CDCSFEExtensions.Initialize(program.Form, program.Listener);
                Logger.Initialize();
            }
        }

        [Fact]
        public void LoggerWritesUpToItsLevelAndKeepsPasswordsOut()
        {
            string file = Path.GetTempFileName();
            // At the medium level, LOGLEVEL_LOW entries are written and LOGLEVEL_HIGH entries are
            // dropped. The entry containing "Password" is expected to leave no trace in the file
            // at all.
            Logger.SaveLogInfoToAppConfig(Logger.LOGLEVEL_MEDIUM, file, file + ".cti");
            Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "low entry");
            Logger.WriteLogEntry(Logger.LOGLEVEL_HIGH, "high entry");
            Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "the Password is x");
            Logger.LoadLogInfoFromAppConfig(out int level, out string browserFile, out string ctiFile);
            Assert.Equal(new object[] { Logger.LOGLEVEL_MEDIUM, file, file + ".cti" }, new object[] { level, browserFile, ctiFile });
            string log;
            // The file is opened with FileShare.ReadWrite so the read does not fail while the file
            // is still open for writing.
            using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                log = reader.ReadToEnd();
            Assert.Contains("low entry", log);
            Assert.DoesNotContain("high entry", log);
            Assert.DoesNotContain("Password", log);
        }

        /// <summary>
        /// Builds a response that can no longer be written to. A separate HttpListener on port
        /// 11202 starts waiting before the asynchronous request is sent, and EndGetContext blocks
        /// until that request arrives. The response and the listener are then closed before the
        /// response is returned.
        /// </summary>
        private static HttpListenerResponse closedResponse()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:11202/");
            listener.Start();
            IAsyncResult pending = listener.BeginGetContext(null, null);
            new WebClient().DownloadStringAsync(new Uri("http://localhost:11202/"));
            HttpListenerContext context = listener.EndGetContext(pending);
            context.Response.Close();
            listener.Close();
            return context.Response;
        }

        [Fact]
        public void ComErrorsAreDescribed()
        {
            // A known HRESULT gets its description, an unknown code such as 5 gets "Unknown error:
            // 5", and a null exception gets a fixed text.
            Assert.Contains("ClassFactory cannot supply requested class", CDCSFEExtensions.CDCSFEComErrors.GetMessage(new COMException("x", CDCSFEExtensions.CDCSFEComErrors.ERROR_80040111)));
            Assert.Contains("Unknown error: 5", CDCSFEExtensions.CDCSFEComErrors.GetMessage(new COMException("x", 5)));
            Assert.Equal("Unknown error. Exception reference is null.", CDCSFEExtensions.CDCSFEComErrors.GetMessage((COMException)null));
        }
    }

    /// <summary>
    /// The HKLM value Profiles\CDC holds the path of the product key, and each lookup reads values
    /// from that path. Creating keys under HKLM needs write access to the machine hive.
    /// </summary>
    public class CdcConfigTests : IDisposable
    {
        private const string profiles = @"SOFTWARE\Mirage\Profiles";
        private const string product = profiles + @"\TestsCdc";

        public CdcConfigTests()
        {
            // xUnit makes a new instance for every test, so each one starts with the CDC value set
            // and ends with SOFTWARE\Mirage removed from both hives; the false argument keeps the
            // delete from throwing when the tree is missing.
            Registry.LocalMachine.CreateSubKey(profiles).SetValue("CDC", product);
        }

        public void Dispose()
        {
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Mirage", false);
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Mirage", false);
        }

        /// <summary>
        /// CreateSubKey opens the key if it already exists, so the same product key is reused in
        /// either hive.
        /// </summary>
        private static void set(RegistryKey hive, string name, string value)
        {
            using (RegistryKey key = hive.CreateSubKey(product))
                key.SetValue(name, value);
        }

        [Fact]
        public void UserValueComesBeforeMachineValue()
        {
            set(Registry.LocalMachine, "Both", "machine");
            set(Registry.CurrentUser, "Both", "user");
            set(Registry.LocalMachine, "MachineOnly", "machine");
            // A value present in both hives is read from HKCU, one only in HKLM comes from there,
            // and a missing value gives an empty string.
            Assert.Equal("user", CDCSFEExtensions.GetCdcConfig("Both"));
            Assert.Equal("machine", CDCSFEExtensions.GetCdcConfig("MachineOnly"));
            Assert.Equal(String.Empty, CDCSFEExtensions.GetCdcConfig("Missing"));
            Registry.LocalMachine.OpenSubKey(profiles, true).DeleteValue("CDC");
            // Without the CDC value there is no product key to read from, so even "Both" comes
            // back empty.
            Assert.Equal(String.Empty, CDCSFEExtensions.GetCdcConfig("Both"));
        }

        [Fact]
        public void RefreshConfigDataTakesOnlyAPositiveXhrTimeout()
        {
            Properties.Settings.Default.XhrTimeout = 500;
            set(Registry.CurrentUser, "SalesforceAdapter.XhrTimeout", "1234");
            // The XhrTimeout read from the registry replaces the setting only when it parses to a
            // positive number: "0" and "soon" both leave 1234 in place.
            CDCSFEExtensions.RefreshConfigData();
            Assert.Equal(1234u, Properties.Settings.Default.XhrTimeout);
            foreach (string value in new[] { "0", "soon" })
            {
                set(Registry.CurrentUser, "SalesforceAdapter.XhrTimeout", value);
                CDCSFEExtensions.RefreshConfigData();
                Assert.Equal(1234u, Properties.Settings.Default.XhrTimeout);
            }
            // Restores the fixture's 500 ms, which the KEEPALIVE timeout test depends on.
            Properties.Settings.Default.XhrTimeout = 500;
        }

        [Fact]
        public void LoggingGoesToTheProductFolderAtTheLevelOfLogTapi()
        {
            set(Registry.CurrentUser, "LogTapi", "1");
            // LogTapi "1" gives LOGLEVEL_HIGH and "0" gives LOGLEVEL_LOW; the browser log goes to
            // logs\browser_connector.log under the product folder.
            Assert.True(CDCSFEExtensions.PrepareLogging());
            Assert.Equal(Logger.LOGLEVEL_HIGH, Properties.Settings.Default.LogLevel);
            Assert.EndsWith(@"TestsCdc\logs\browser_connector.log", Properties.Settings.Default.BrowserConnectorLogFile);
            set(Registry.CurrentUser, "LogTapi", "0");
            CDCSFEExtensions.PrepareLogging();
            Assert.Equal(Logger.LOGLEVEL_LOW, Properties.Settings.Default.LogLevel);
            Registry.LocalMachine.OpenSubKey(profiles, true).SetValue("CDC", "NoPath");
            // When CDC points to the path "NoPath", PrepareLogging is expected to report failure.
            Assert.False(CDCSFEExtensions.PrepareLogging());
        }
    }

    /// <summary>
    /// The class is its own connection point container, so the event provider advises its sinks
    /// into the sinks dictionary, which is keyed by cookie.
    /// </summary>
    public class EventProviderTests : IConnectionPointContainer, IConnectionPoint
    {
        private readonly Dictionary<int, object> sinks = new Dictionary<int, object>();

        [Fact]
        public void HandlersAreAdvisedAndUnadvised()
        {
            // The provider type is not public, so it is found by name and created with this
            // instance as its container.
            Type providerType = typeof(_IZalleRiaAdapterEvents_Event).Assembly.GetType("JalleZo._IZalleRiaAdapterEvents_EventProvider");
            _IZalleRiaAdapterEvents_Event provider = (_IZalleRiaAdapterEvents_Event)Activator.CreateInstance(providerType, new object[] { this });
            string received = null;
            _IZalleRiaAdapterEvents_UIRefreshEventHandler handler = xml => received = xml;
            provider.UIRefresh += handler;
            // Each added handler advises its own sink. This empty handler keeps the one removed
            // below from being the last, so exactly one sink should remain.
            provider.UIRefresh += delegate { };
            // Calling UIRefresh on every advised sink fires the event the way a COM source would,
            // so the first handler receives the XML.
            foreach (object sink in sinks.Values)
                ((_IZalleRiaAdapterEvents)sink).UIRefresh("<CTI/>");
            Assert.Equal("<CTI/>", received);
            // Removing the last handler releases the connection point, which only a COM object allows.
            provider.UIRefresh -= handler;
            Assert.Single(sinks);
        }

        /// <summary>
        /// Every interface id gets this same connection point.
        /// </summary>
        void IConnectionPointContainer.FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { ppCP = this; }
        void IConnectionPointContainer.EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
        void IConnectionPoint.GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
        void IConnectionPoint.GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = this; }
        /// <summary>
        /// Cookies run from Count + 1, so the first two Advise calls get cookies 1 and 2.
        /// </summary>
        void IConnectionPoint.Advise(object pUnkSink, out int pdwCookie) { pdwCookie = sinks.Count + 1; sinks[pdwCookie] = pUnkSink; }
        void IConnectionPoint.Unadvise(int dwCookie) { sinks.Remove(dwCookie); }
        void IConnectionPoint.EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
    }
}
