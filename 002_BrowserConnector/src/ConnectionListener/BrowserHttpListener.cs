/*
 * Runs a local HTTP endpoint that a browser page calls, and passes the page's requests on to the
 * CTI adapter through AdapterLink. ProcessRequest reads the parameters from the query string or
 * from a form-encoded POST body, and while no session exists it may point the SOAP binding at the
 * page's origin. It then checks that the caller is on the loopback address and holds a session id
 * the SOAP service accepts. Callers that fail the check can reach only a few fixed paths, and
 * valid requests are dispatched by path and query key. Two timers end the session through
 * exitAdapter, so the session id, the connection flag and the accepted-sid cache are shared
 * between the listener callback and timer threads.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Timers;
using Microsoft.Win32;

using Timer = System.Timers.Timer;

using BrowserConnector.AdapterConnector;
using CDCSFEExtensions = BrowserConnector.CDCSFE.CDCSFEExtensions;
using BrowserConnector.SFDCServiceReference;
using BrowserConnector.WebConnector;

namespace BrowserConnector.ConnectionListener
{
    /// <summary>
    /// Owns the listener, the SOAP binding used to verify session ids and both exit timers; Dispose
    /// releases them and first tells the browser side that the adapter is gone.
    /// </summary>
    public class BrowserHttpListener : IDisposable
    {
        /// <summary>
        /// Sent back for /EXITADAPTER so the window that asked to exit closes itself.
        /// </summary>
        private const string exitAdapterPageHtml = "<script>self.close();</script>";

        private HttpListener httpListener;
        private UpdateNotificationSender updateNotificationSender;
        /// <summary>
        /// Kept in one field so Start and every ProcessRequest re-arm the listener with the same
        /// delegate.
        /// </summary>
        private AsyncCallback processRequestCallback;
        /// <summary>
        /// One-shot timer that calls exitAdapter unless a /KEEPALIVE stops it within the interval.
        /// </summary>
        private Timer adapterExitTimer;
        /// <summary>
        /// Repeating timer started only for IE clients; it checks every interval whether the
        /// session should end.
        /// </summary>
        private Timer ieInstanceMonitorTimer;

        /// <summary>
        /// Its Url may be set from the page's origin, and its session header is replaced for every
        /// sid it verifies.
        /// </summary>
        private SforceService sForceBinding;
        /// <summary>
        /// Session ids the SOAP call has already accepted, so each id is verified over the network
        /// once until exitAdapter clears the set.
        /// </summary>
        private HashSet<string> validSids;
        /// <summary>
        /// Empty means no session yet: while empty, sfdcFrameOrigin may set the binding URL, and
        /// the next sessionId request starts the message pump thread.
        /// </summary>
        private String sessionId = String.Empty;
        /// <summary>
        /// Set by connect once CONNECT has been sent; until then a getXML request gets the
        /// "getCallCenterSettings" signal instead of adapter XML.
        /// </summary>
        private bool isConnectedWithAdapterDll = false;
        /// <summary>
        /// Static, so the handlers for rejected requests run one at a time on pool threads across
        /// every instance.
        /// </summary>
        private static readonly object requestNotValidLock = new object();

        public BrowserHttpListener()
        {
            // Checked before any state is built, so an unsupported system gets no half-made
            // listener.
            if (!HttpListener.IsSupported)
                throw new NotSupportedException("Windows XP SP2 or Server 2003 is required to use the HttpListener class.");

            httpListener = new HttpListener();

            updateNotificationSender = new UpdateNotificationSender();
            sForceBinding = new SforceService();
            // Set Soap webservice calling timeout as 60 seconds to avoid long-time calling problems.
            sForceBinding.Timeout = 60000;
            validSids = new HashSet<string>();

            // Both timers take their interval in milliseconds from AdapterExitWaitTime; with the
            // default of 5000 the exit fires five seconds after /EXITADAPTER unless a keep-alive
            // arrives.
            adapterExitTimer = new Timer(BrowserConnector.Properties.Settings.Default.AdapterExitWaitTime);
            adapterExitTimer.Elapsed += new ElapsedEventHandler(adapterExitTimerElaspedEventHandler);
            adapterExitTimer.AutoReset = false;

            // AutoReset true makes the monitor check again every interval until exitAdapter stops
            // it.
            ieInstanceMonitorTimer = new Timer(BrowserConnector.Properties.Settings.Default.AdapterExitWaitTime);
            ieInstanceMonitorTimer.Elapsed += new ElapsedEventHandler(ieMonitorTimerElaspedEventHandler);
            ieInstanceMonitorTimer.AutoReset = true;

            processRequestCallback = new AsyncCallback(ProcessRequest);

            // The listener answers only on the prefix built from the AdapterUrl setting.
            httpListener.Prefixes.Add(Utils.MakeValidUriPrefix(BrowserConnector.Properties.Settings.Default.AdapterUrl));
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization; it
        /// still sends the not-available notice.
        /// </summary>
        ~BrowserHttpListener()
        {
            Dispose();
        }

        public void Start()
        {
            try
            {
                // Only one BeginGetContext is pending at a time, and ProcessRequest queues the
                // next one in its finally, so requests are handled one after another.
                httpListener.Start();
                httpListener.BeginGetContext(processRequestCallback, null);
                Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "BrowserHttpListener.Start: BrowserHttpListener has started listening.");
            }
            catch (HttpListenerException hle)
            {
                // Start failures are logged, not thrown, so the application keeps running without
                // listening.
                Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "BrowserHttpListener.Start: Cannot start due to error " + hle.ErrorCode.ToString(), hle);
            }
            catch (InvalidOperationException ioe)
            {
                Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "BrowserHttpListener.Start: This httpListener has not been started or is currently stopped.", ioe);
            }
        }

        public UpdateNotificationSender UpdateNotificationSender
        {
            get { return updateNotificationSender; }
        }

        public void Restart()
        {
            // Stop keeps the registered prefix, so Start can listen again on the same URL.
            httpListener.Stop();
            Start();
        }

        public void Dispose()
        {
            // Notifies the browser side before the sender thread is cancelled, then stops the
            // message pump before the listener is closed.
            updateNotificationSender.SendAdapterNotAvailable();
            updateNotificationSender.CancelMsgSenderThread();

            MessageDispatcher.StopMessagePumpThread();

            adapterExitTimer.Dispose();
            ieInstanceMonitorTimer.Dispose();
            httpListener.Close();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Handles one accepted request: parse parameters, maybe set the SOAP endpoint, validate,
        /// then dispatch by path; the finally always queues the next accept, even after the early
        /// returns inside the try.
        /// </summary>
        private void ProcessRequest(IAsyncResult result)
        {
            HttpListenerResponse response = null;
            try
            {
                // Throws once the listener has been closed; the catch logs this with response
                // still null, and the finally's re-arm attempt is logged too.
                HttpListenerContext context = httpListener.EndGetContext(result);
                // The extension hook sees every request before any check.
                CDCSFEExtensions.OnProcessRequest(context);
                HttpListenerRequest request = context.Request;
                response = context.Response;

                NameValueCollection queryString = getQueryStringFromRequest(request);
                string uri = request.RawUrl;
                string agent = request.UserAgent;

                // "MSIE" appears in Internet Explorer user agents; the flag goes to the
                // notification sender and decides below whether the IE monitor starts.
                bool isIe = (agent != null && agent.Contains("MSIE"));
                updateNotificationSender.IsClientIe = isIe;

                // This runs before validation, so the sid check below uses the endpoint chosen
                // here; once a session exists, later sfdcFrameOrigin values no longer move the
                // binding.
                if (sessionId == String.Empty && queryString.Get("sfdcFrameOrigin") != null)
                {
                    // The sfdcFrameOrigin may be REALLY weird and throw exception while creating URL, so we use TryCreate() to avoid it.
                    string origin = queryString.Get("sfdcFrameOrigin") + "/services/Soap/u/23.0";
                    Uri uriResult;
                    if (Uri.TryCreate(origin, UriKind.Absolute, out uriResult) && isSalesforceOrigin(uriResult))
                    {
                        sForceBinding.Url = origin;
                        Logger.WriteLogEntry(Logger.LOGLEVEL_HIGH, getDiagnostic(request, true));
                    }
                }

                // Valid requests fall through to the dispatch after this block; invalid ones can
                // reach only the fixed paths below, and anything else gets 400.
                if (isValidRequest(request, queryString))
                {
                    // Delete sid to make sure it never appears in any command string even with bug.
                    queryString.Remove("sid");
                }
                else
                {
                    // Prefix match, so "/diagnostic" and any longer path here return the full
                    // report, including the latest XML and the connector page.
                    if (uri.StartsWith("/diagnostic"))
                    {
                        response.ContentType = "text/plain";
                        Utils.DoResponse(response, getDiagnostic(request, false));
                        return;
                    }
                    else if (uri.StartsWith("/printlocalstorage"))
                    {
                        response.ContentType = "text/html";
                        Utils.DoResponse(response, printLocalStorage());
                        return;
                    }
                    else if (uri.Equals("/Warning.png"))
                    {
                        try
                        {
                            response.ContentType = "image/png";
                            // The image is re-encoded on every request, so the 2592000-second
                            // (30-day) cache header lets the browser keep it instead of asking
                            // again.
                            response.Headers.Add("Last-Modified: " + DateTime.Now.ToUniversalTime() + " GMT");
                            response.Headers.Add("Cache-Control: max-age=2592000");

                            System.Drawing.Bitmap bmp = BrowserConnector.Properties.Resources.Warning;
                            MemoryStream ms = new MemoryStream();
                            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                            ms.WriteTo(response.OutputStream);
                            response.Close();
                            bmp.Dispose();
                        }
                        catch (Exception saveImageException)
                        {
                            // An empty answer still closes the request when encoding or writing
                            // the image fails.
                            Utils.DoResponse(response, String.Empty);
                            Logger.WriteLogEntry(Logger.LOGLEVEL_HIGH, "Error loading warning image\n" + saveImageException.Message);
                        }
                        return;
                    }
                    else if (uri.Equals("/EXITADAPTER"))
                    {
                        // Exit is delayed rather than run at once, so a /KEEPALIVE arriving within
                        // the timer interval cancels it.
                        adapterExitTimer.Start();
                        Utils.DoResponse(response, exitAdapterPageHtml);
                        return;
                    }
                    else
                    {
                        // The request is answered with 400 before the handler is queued, so the
                        // browser is not kept waiting by the handler.
                        Logger.WriteLogEntry(Logger.LOGLEVEL_HIGH, "BrowserHttpListener.ProcessRequest: Ignore an invalid request from " + request.RemoteEndPoint);
                        Utils.DoResponse(response, String.Empty, HttpStatusCode.BadRequest, "Invalid Request");
                        // The message box waits for the user, so it must not hold up the listener; one
                        // box at a time, so the next one knows whether a minute has passed.
                        ThreadPool.QueueUserWorkItem(delegate { lock (requestNotValidLock) CDCSFEExtensions.OnRequestNotValid(request, queryString); });
                        return;
                    }
                }

                // A keep-alive cancels any pending exit and hands its context to the notification
                // sender; no response is written on this path.
                if (uri.StartsWith("/KEEPALIVE"))
                {
                    adapterExitTimer.Stop();
                    updateNotificationSender.UpdateTargetContext(context);
                }
                else if (uri.StartsWith("/getCallCenterSettings"))
                {
                    // connect sends CONNECT only once per session, but the page gets an empty
                    // answer every time.
                    connect(queryString);
                    Utils.DoResponse(response, String.Empty);
                }
                else if (uri.StartsWith("/TESTEXITADAPTER"))
                {
                    // Ends the session at once, without waiting for the exit timer.
                    exitAdapter();
                    Utils.DoResponse(response, String.Empty);
                }
                else
                {
                    // The query keys are tried in this order: sfdcFrameOrigin, sessionId,
                    // isCtiWidgetMode, getXML; a request carrying several keys takes the first
                    // branch that matches.
                    String responseString = String.Empty;
                    if (queryString.Get("sfdcFrameOrigin") != null)
                    {
                        // Returns the connector page; for IE clients the monitor starts here and
                        // keeps running until exitAdapter.
                        responseString = WebConnectorProvider.GetWebConnectorPage();
                        if (isIe)
                        {
                            ieInstanceMonitorTimer.Start();
                        }
                    }
                    else if (queryString.Get("sessionId") != null)
                        responseString = updateSid(queryString);
                    else if (queryString.Get("isCtiWidgetMode") != null)
                    {
                        // Any value other than "true", including "TRUE", selects app mode.
                        if (queryString.Get("isCtiWidgetMode") == "true")
                            AdapterLink.SendCommand("SetCtiWidgetMode");
                        else
                            AdapterLink.SendCommand("SetCtiAppMode");
                    }
                    else if (queryString.Get("getXML") != null)
                    {
                        // Try to get callCenterSettings before service team finish correspond connect method in Adapter dll
                        if (this.isConnectedWithAdapterDll)
                        {
                            // Refresh data on the Salesforce  side
                            AdapterLink.SendCommand("UPDATE_XML");
                            // The XML fetched after UPDATE_XML is also kept as the sender's
                            // LastMessage.
                            responseString = AdapterLink.GetXML();
                            updateNotificationSender.LastMessage = responseString;
                        }
                        else
                        {
                            // Before CONNECT the page gets the same signal that updateSid returns
                            // for a first session.
                            responseString = "getCallCenterSettings";
                        }
                    }
                    else
                        sendCommand(request, queryString);
                    // The mode-switch and generic-command branches leave responseString empty, so
                    // they answer with an empty body.
                    Utils.DoResponse(response, responseString);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLogEntry(Logger.LOGLEVEL_HIGH, "BrowserHttpListener.ProcessRequest: ", ex);
                // response is null only when EndGetContext itself failed, so there is nothing to
                // answer; otherwise the caller gets 500.
                if (response != null)
                    Utils.DoResponse(response, String.Empty, HttpStatusCode.InternalServerError, "Internal Server Error");
            }
            finally
            {
                try
                {
                    // Re-arming sits in finally because an accept that is never queued would leave
                    // the listener deaf; if the listener is closed, the failure is only logged.
                    httpListener.BeginGetContext(processRequestCallback, null);
                }
                catch (Exception e)
                {
                    Logger.WriteLogEntry(Logger.LOGLEVEL_HIGH, "BrowserHttpListener.ProcessRequest: ", e);
                }
            }
        }

        /// <summary>
        /// GET uses the request's own query collection, and a form-encoded POST body is parsed with
        /// the request's encoding. Any other method or content type yields an empty collection,
        /// which has no sid and so fails validation.
        /// </summary>
        private NameValueCollection getQueryStringFromRequest(HttpListenerRequest request)
        {
            NameValueCollection queryString = new NameValueCollection();
            if (request.HttpMethod == "GET")
            {
                queryString = request.QueryString;
            }
            else if (request.HttpMethod == "POST")
            {
                if (request.HasEntityBody && request.ContentType.IndexOf("application/x-www-form-urlencoded") != -1)
                {
                    Stream body = request.InputStream;
                    Encoding encoding = request.ContentEncoding;
                    StreamReader reader = new StreamReader(body, encoding);

                    string postBody = reader.ReadToEnd();
                    queryString = System.Web.HttpUtility.ParseQueryString(postBody, encoding);

                    reader.Close();
                    body.Close();
                }
            }

            return queryString;
        }

        /// <summary>
        /// Checks run from cheapest to costliest: textual loopback address, then presence of sid,
        /// then the cache, and only then a network call.
        /// </summary>
        private bool isValidRequest(HttpListenerRequest request, NameValueCollection queryString)
        {
            // Check RemoteEndPoint is localhost to increase security.
            if (!request.RemoteEndPoint.Address.ToString().StartsWith("127.0.0.1") &&
                !request.RemoteEndPoint.Address.ToString().StartsWith("::1"))
                return false;

            // Check SID
            string sid = queryString.Get("sid");
            if (sid == null)
                return false;

            // The exit timers clear the set on another thread.
            lock (validSids)
            {
                // A cached sid skips the SOAP call; the lock guards against exitAdapter clearing
                // the set on a timer thread.
                if (validSids.Contains(sid))
                    return true;
            }

            // Verify whether the SID is valid or not by calling a standard API.
            sForceBinding.SessionHeaderValue = new SessionHeader { sessionId = sid };
            // The binding is shared, but requests are handled one at a time, so the headers set
            // here belong to this check.
            sForceBinding.CallOptionsValue = new CallOptions() { client="CTI/4" };
            GetServerTimestampResult result = null;
            try
            {
                // Any SoapException rejects the sid; other failures, such as a timeout after the
                // 60-second limit, are not caught here and end in ProcessRequest's 500 response.
                result = sForceBinding.getServerTimestamp();
            }
            catch (System.Web.Services.Protocols.SoapException se)
            {
                Logger.WriteLogEntry(Logger.LOGLEVEL_HIGH, "BrowserHttpListener.isValidRequest: API call failed due to " + se.Code, se);
                Logger.WriteLogEntry(Logger.LOGLEVEL_HIGH, "BrowserHttpListener.isValidRequest: API call failed while using this service binding URL: " + sForceBinding.Url);
                // If exception is caught, the sid is invalid.
                return false;
            }

            lock (validSids)
            {
                // Added only after a successful call; the HashSet ignores a sid that is already
                // present.
                validSids.Add(sid);
            }
            return true;
        }

        // Only a Salesforce page may choose where session ids are checked: its origin must be one of
        // the setting SalesforceOrigins, or a subdomain of one, with the same scheme and port.
        private static bool isSalesforceOrigin(Uri origin)
        {
            foreach (string allowed in BrowserConnector.Properties.Settings.Default.SalesforceOrigins.Split(' '))
            {
                Uri allowedUri;
                if (Uri.TryCreate(allowed, UriKind.Absolute, out allowedUri) && origin.Scheme == allowedUri.Scheme && origin.Port == allowedUri.Port &&
                    (origin.Host == allowedUri.Host || origin.Host.EndsWith("." + allowedUri.Host)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The path minus its leading slash becomes the command name, for example
        /// "/MAKECALL?number=1" sends "MAKECALL" with number=1; sid was already removed, so it is
        /// never forwarded.
        /// </summary>
        private void sendCommand(HttpListenerRequest request, NameValueCollection queryString)
        {
            var parameters = new Dictionary<string, string>();
            foreach (string key in queryString.AllKeys)
            {
                parameters.Add(key, queryString.Get(key));
            }
            AdapterLink.SendCommand(request.Url.AbsolutePath.Substring(1), parameters);
        }

        /// <summary>
        /// The sessionId parameter is compared with the stored id: an unchanged id returns an empty
        /// string and sends nothing. The first id starts the pump thread and returns
        /// "getCallCenterSettings", and a later change sends UPDATE_SID directly.
        /// </summary>
        private string updateSid(NameValueCollection queryString)
        {
            string signal = String.Empty;

            string sid = queryString.Get("sessionId");
            var parameters = new Dictionary<string, string>();

            // We don't want to send update sid for every update; we only want to update sid when it has changed
            if (sessionId != sid)
            {
                bool initialize = (sessionId == String.Empty);
                sessionId = sid;
                parameters.Add("SID", sessionId);
                // instance is forwarded as null when the page does not send it.
                parameters.Add("INSTANCE", queryString.Get("instance"));

                if (initialize)
                {
                    // Create a new thread to run Adapter.dll:MessagePump() method to increase concurrent performance
                    Thread thread = new Thread(new ParameterizedThreadStart(this.initialize));
                    thread.Name = "SFDC_messagePumpThread";
                    // The dictionary goes to the thread as an object and is cast back in
                    // initialize.
                    thread.Start(parameters);

                    signal = "getCallCenterSettings";
                }
                else
                    AdapterLink.SendCommand("UPDATE_SID", parameters);
            }

            return signal;
        }

        /// <summary>
        /// Runs on the named thread: the first UPDATE_SID is sent there, and then that thread
        /// enters MessageDispatcher.MessagePump.
        /// </summary>
        private void initialize(Object mapQueryString)
        {
            AdapterLink.SendCommand("UPDATE_SID", (Dictionary<string, string>)mapQueryString);
            MessageDispatcher.MessagePump();
        }

        /// <summary>
        /// Resets every piece of session state, so the next sessionId request counts as first again
        /// and restarts the pump, and each sid must be verified anew. It is called from timer
        /// threads and from /TESTEXITADAPTER on the listener thread.
        /// </summary>
        private void exitAdapter()
        {
            this.adapterExitTimer.Stop();
            this.ieInstanceMonitorTimer.Stop();
            this.sessionId = String.Empty;
            this.isConnectedWithAdapterDll = false;
            lock (validSids)
            {
                validSids.Clear();
            }
            AdapterLink.SendCommand("EXIT");
            AdapterLink.UpdateTrayMenu(String.Empty);
            AdapterLink.SetAdapterLink();

            MessageDispatcher.StopMessagePumpThread();
        }

        private void adapterExitTimerElaspedEventHandler(object source, ElapsedEventArgs e)
        {
            exitAdapter();
            // After the reset, the browser side is sent "initialize".
            updateNotificationSender.SendUpdatedXML("initialize");
        }

        private void ieMonitorTimerElaspedEventHandler(object source, ElapsedEventArgs e)
        {
            // Does nothing while no session exists or while Utils still reports a valid IE
            // instance; the session ends only when one exists with no such instance.
            if (String.IsNullOrEmpty(this.sessionId) || Utils.ValidSfdcIeInstanceExists())
                return;

            exitAdapter();
            updateNotificationSender.SendUpdatedXML("initialize");
        }

        /// <summary>
        /// Forwards all parameters with CONNECT once per session; exitAdapter clears the flag so
        /// the next session connects again.
        /// </summary>
        private void connect(NameValueCollection queryString)
        {
            if (!isConnectedWithAdapterDll)
            {
                var parameters = new Dictionary<string, string>();
                foreach (string key in queryString.AllKeys)
                {
                    parameters.Add(key, queryString.Get(key));
                }
                AdapterLink.SendCommand("CONNECT", parameters);
                this.isConnectedWithAdapterDll = true;
            }
        }

        /// <summary>
        /// Returns the short system block for the log line written when the binding URL is set, and
        /// the full report with the latest XML and connector page for /diagnostic. The origin is
        /// read from the request's own query string, so an origin sent only in a POST body does not
        /// appear.
        /// </summary>
        private String getDiagnostic(HttpListenerRequest request, bool systemInfoOnly)
        {
            StringBuilder diagnostic = new StringBuilder();
            diagnostic.AppendLine("\n=====Adapter System Information Starts=====");
            diagnostic.AppendLine("Operating System / Platform: " + Environment.OSVersion + " / " + Environment.OSVersion.Platform);
            diagnostic.AppendLine(".Net CLR Version: " + Environment.Version);
            diagnostic.AppendLine("User Agent: " + request.UserAgent);
            String orginURL;
            if ((orginURL = request.QueryString.Get("sfdcFrameOrigin")) != null)
            {
                diagnostic.AppendLine("Org Instance URL: " + orginURL);
            }
            diagnostic.AppendLine("Adapter URL: " + BrowserConnector.Properties.Settings.Default.AdapterUrl);
            diagnostic.AppendLine("API Service Binding URL: " + this.sForceBinding.Url);
            diagnostic.AppendLine("Message Queue Size: " + updateNotificationSender.GetMessageQueueSize());
            diagnostic.AppendLine("CTI Adapter Name: " + AdapterLink.adapterName);
            diagnostic.AppendLine("CTI Adapter Version: " + AdapterLink.adapterVersion);
            diagnostic.AppendLine("=====Adapter System Information Ends=====");

            if (! systemInfoOnly)
            {
                diagnostic.AppendLine("Latest XML: ");
                diagnostic.AppendLine(AdapterLink.GetXML());
                diagnostic.AppendLine("ConnectorPage: ");
                diagnostic.AppendLine(WebConnectorProvider.GetWebConnectorPage());
            }
            return diagnostic.ToString();
        }

        /// <summary>
        /// Returns a page whose script lists each localStorage key with its escaped value; it runs
        /// in the browser, so it shows the storage of the adapter URL's origin.
        /// </summary>
        private String printLocalStorage()
        {
            StringBuilder printlocalstorage = new StringBuilder();
            printlocalstorage.AppendLine(@"<script type=""text/javascript"">");
            printlocalstorage.AppendLine("if (localStorage) {");
            printlocalstorage.AppendLine("var key;");
            printlocalstorage.AppendLine("var value;");
            printlocalstorage.AppendLine("var result = '';");
            printlocalstorage.AppendLine("for (var i = 0; i < localStorage.length; i++) {");
            printlocalstorage.AppendLine("key = localStorage.key(i);");
            printlocalstorage.AppendLine("value = localStorage.getItem(key);");
            printlocalstorage.AppendLine("result += key + ' => ' + escape(value) + '<br />';");
            printlocalstorage.AppendLine("}");
            printlocalstorage.AppendLine("document.write(result);");
            printlocalstorage.AppendLine("}");
            printlocalstorage.AppendLine("</script>");
            return printlocalstorage.ToString();
        }
    }
}
