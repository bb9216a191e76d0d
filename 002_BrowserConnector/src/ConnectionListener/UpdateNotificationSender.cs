/*
 * Long polling for the browser: the listener hands over each held request through
 * UpdateTargetContext, adapter refreshes arrive through SendUpdatedXML, and a background thread
 * started in the constructor answers the held request with the oldest queued message. All state
 * sits under syncLock, and each change pulses it so the sender thread re-checks whether it has a
 * request plus either a message or an expired wait. Each request is answered once and dropped, so
 * the browser must ask again for the next message.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace BrowserConnector.ConnectionListener
{
    /// <summary>
    /// Holds the browser's /KEEPALIVE request and answers it with the next queued XML, or with an
    /// empty answer once XhrTimeout milliseconds have passed, so the browser asks again.
    /// </summary>
    public class UpdateNotificationSender
    {
        private const string adapterNotAvailable = "adapterNotAvailable";

        private readonly object syncLock = new object();
        private readonly Queue<string> messageQueue = new Queue<string>();
        private HttpListenerContext targetContext;
        /// <summary>
        /// Start of the current request's wait; remainingWait counts XhrTimeout from here.
        /// </summary>
        private DateTime targetContextSince;
        private bool cancelled = false;

        public UpdateNotificationSender()
        {
            Thread msgSenderThread = new Thread(sendMessages);
            msgSenderThread.Name = "SFDC_msgSenderThread";
            msgSenderThread.IsBackground = true;
            msgSenderThread.Start();
        }

        public bool IsClientIe { get; set; }

        /// <summary>
        /// The last XML accepted, used to drop duplicates; it is set even if no browser ever
        /// receives it.
        /// </summary>
        public string LastMessage { get; set; }

        public void UpdateTargetContext(HttpListenerContext context)
        {
            lock (syncLock)
            {
                // Only one request is held; an older one is answered empty.
                if (targetContext != null)
                    Utils.DoResponse(targetContext.Response, String.Empty);
                targetContext = context;
                targetContextSince = DateTime.Now;
                Monitor.PulseAll(syncLock);
            }
        }

        public void SendUpdatedXML(string xml)
        {
            lock (syncLock)
            {
                // A repeat of the previous XML is not queued, so identical refreshes in a row
                // reach the browser once.
                if (xml == LastMessage)
                    return;
                LastMessage = xml;
                messageQueue.Enqueue(xml);
                Monitor.PulseAll(syncLock);
            }
        }

        /// <summary>
        /// A held request is answered at once, bypassing the queue; with no request held, the
        /// notice waits in the queue behind earlier messages.
        /// </summary>
        public void SendAdapterNotAvailable()
        {
            lock (syncLock)
            {
                if (targetContext != null)
                {
                    Utils.DoResponse(targetContext.Response, adapterNotAvailable);
                    targetContext = null;
                }
                else
                    messageQueue.Enqueue(adapterNotAvailable);
            }
        }

        /// <summary>
        /// The sender thread exits at its next check without answering a request it holds.
        /// </summary>
        public void CancelMsgSenderThread()
        {
            lock (syncLock)
            {
                cancelled = true;
                Monitor.PulseAll(syncLock);
            }
        }

        public int GetMessageQueueSize()
        {
            lock (syncLock)
            {
                return messageQueue.Count;
            }
        }

        private void sendMessages()
        {
            while (true)
            {
                HttpListenerContext context;
                string message;
                lock (syncLock)
                {
                    // Waits while no request is held, or while the queue is empty and time
                    // remains. Example: XhrTimeout 30000 and a request held for 12000 ms waits at
                    // most 18000 ms more, then answers with an empty string.
                    while (!cancelled && (targetContext == null || (messageQueue.Count == 0 && remainingWait() > 0)))
                        Monitor.Wait(syncLock, targetContext == null ? Timeout.Infinite : remainingWait());
                    if (cancelled)
                        return;

                    context = targetContext;
                    targetContext = null;
                    message = messageQueue.Count > 0 ? messageQueue.Dequeue() : String.Empty;
                }
                // The response is written outside the lock, so a slow client does not block the
                // listener or the adapter's events.
                Utils.DoResponse(context.Response, message);
            }
        }

        private int remainingWait()
        {
            // Clamped to 0..int.MaxValue so Monitor.Wait gets a valid timeout; 0 means the wait
            // has expired.
            double elapsed = (DateTime.Now - targetContextSince).TotalMilliseconds;
            return (int)Math.Max(0, Math.Min(Properties.Settings.Default.XhrTimeout - elapsed, int.MaxValue));
        }
    }
}
