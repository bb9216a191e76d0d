/*
 * Holds one CTI adapter for the whole process and routes traffic both ways. SendCommand wraps a
 * command and its parameters in one MESSAGE element and passes it to the adapter's UIAction. The
 * adapter's UIRefresh and UpdateTrayMenu events go to the tray form's listener and menu.
 * Initialize must run first so the form is set, and SetAdapterLink can be called again to drop the
 * current adapter and create a new one. Creation falls back to the older coclass after a COM
 * failure; if both attempts fail, commands are only logged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

using JalleZo;

namespace BrowserConnector.AdapterConnector
{
    /// <summary>
    /// The link to the CTI adapter: commands go to its UIAction as one XML message, its events
    /// come back to the listener and the tray form.
    /// </summary>
    public static class AdapterLink
    {
        /// <summary>
        /// Set from the adapter after each successful creation; a failed creation leaves the
        /// previous values in place.
        /// </summary>
        public static string adapterName = String.Empty;
        public static string adapterVersion = String.Empty;

        /// <summary>
        /// Serializes SetAdapterLink, so only one call at a time swaps the adapter and its event
        /// subscriptions.
        /// </summary>
        private static readonly object adapterLock = new object();
        /// <summary>
        /// Typed object because it may be the newer interface, the older one, or a managed type
        /// from settings; callers try IZalleRiaAdapter400 first and fall back to IZalleRiaAdapter.
        /// </summary>
        private static object adapter;
        private static ZalleRiaForm form;
        /// <summary>
        /// XML of the latest UIRefresh, returned by GetXML; cleared whenever the adapter is
        /// replaced, so the old adapter's state is not served.
        /// </summary>
        private static string lastXml = String.Empty;

        /// <summary>
        /// The form is set before the adapter is created, so events raised right after creation
        /// already reach the form.
        /// </summary>
        public static void Initialize(ZalleRiaForm ctiForm)
        {
            form = ctiForm;
            SetAdapterLink();
        }

        public static void SetAdapterLink()
        {
            lock (adapterLock)
            {
                // The old adapter's handlers are unhooked first, so a replaced adapter can no
                // longer push refreshes or menus into the form.
                _IZalleRiaAdapterEvents_Event events = adapter as _IZalleRiaAdapterEvents_Event;
                if (events != null)
                {
                    events.UIRefresh -= onUIRefresh;
                    events.UpdateTrayMenu -= UpdateTrayMenu;
                }
                lastXml = String.Empty;
                adapter = null;

                try
                {
                    adapter = createAdapter();
                }
                catch (COMException ex)
                {
                    // A COMException from the first attempt, including from a type named by
                    // AdapterType, leads to one attempt with the older coclass; if that also
                    // fails, adapter stays null and no events are wired.
                    Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "AdapterLink.SetAdapterLink: Cannot create the adapter. " + CDCSFE.CDCSFEExtensions.CDCSFEComErrors.GetMessage(ex));
                    try
                    {
                        adapter = createOlderAdapter();
                    }
                    catch (Exception olderEx)
                    {
                        Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "AdapterLink.SetAdapterLink: Cannot create the older adapter.", olderEx);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // COM is missing (not Windows) or the configured type cannot be loaded: the
                    // program runs on without an adapter.
                    Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "AdapterLink.SetAdapterLink: Cannot create the adapter.", ex);
                    return;
                }

                // The cast is unguarded, so a type named by AdapterType must also implement
                // _IZalleRiaAdapterEvents_Event.
                events = (_IZalleRiaAdapterEvents_Event)adapter;
                events.UIRefresh += onUIRefresh;
                events.UpdateTrayMenu += UpdateTrayMenu;

                // Prefers the newer interface; an object that has only the older one is asked
                // through IZalleRiaAdapter.
                IZalleRiaAdapter400 adapter400 = adapter as IZalleRiaAdapter400;
                adapterName = adapter400 != null ? adapter400.GetAdapterName() : ((IZalleRiaAdapter)adapter).GetAdapterName();
                adapterVersion = adapter400 != null ? adapter400.GetAdapterVersion() : ((IZalleRiaAdapter)adapter).GetAdapterVersion();
            }
        }

        /// <summary>
        /// The managed type named by setting AdapterType, else the COM coclass.
        /// </summary>
        private static object createAdapter()
        {
            // Type.GetType with throwOnError true throws TypeLoadException for a wrong name; that
            // is not a COMException, so it skips the older-adapter fallback and goes to the
            // general catch.
            string adapterType = Properties.Settings.Default.AdapterType;
            if (!String.IsNullOrEmpty(adapterType))
                return Activator.CreateInstance(Type.GetType(adapterType, true));
            return createComAdapter();
        }

        /// <summary>
        /// NoInlining keeps the coclass reference in a method of its own, so the interop type is
        /// resolved only when this method runs, which does not happen when AdapterType is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static object createComAdapter()
        {
            return new CAdapterBase400Class();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static object createOlderAdapter()
        {
            return new CAdapterBaseClass();
        }

        public static void SendCommand(string command)
        {
            SendCommand(command, new Dictionary<string, string>());
        }

        /// <summary>
        /// Example: "CONNECT" with {"A":"1"} gives &lt;MESSAGE ID="CONNECT"&gt;&lt;PARAMETER
        /// NAME="A" VALUE="1" /&gt;&lt;/MESSAGE&gt;; XmlWriter escapes quotes and angle brackets in
        /// the values.
        /// </summary>
        public static void SendCommand(string command, Dictionary<string, string> parameters)
        {
            StringBuilder message = new StringBuilder();
            // The using block must close before message is read, because disposing the writer
            // flushes the closing tags into the builder.
            using (XmlWriter writer = XmlWriter.Create(message, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("MESSAGE");
                writer.WriteAttributeString("ID", command);
                foreach (KeyValuePair<string, string> parameter in parameters)
                {
                    writer.WriteStartElement("PARAMETER");
                    writer.WriteAttributeString("NAME", parameter.Key);
                    writer.WriteAttributeString("VALUE", parameter.Value);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            Logger.WriteLogEntry(Logger.LOGLEVEL_HIGH, "AdapterLink.SendCommand: " + command);
            try
            {
                // With no adapter, the command is dropped after being logged; adapter exceptions
                // are logged, not rethrown, so callers such as tray menu clicks never see them.
                IZalleRiaAdapter400 adapter400 = adapter as IZalleRiaAdapter400;
                if (adapter400 != null)
                    adapter400.UIAction(message.ToString());
                else if (adapter != null)
                    ((IZalleRiaAdapter)adapter).UIAction(message.ToString());
            }
            catch (Exception ex)
            {
                Logger.WriteLogEntry(Logger.LOGLEVEL_LOW, "AdapterLink.SendCommand: The adapter failed on " + command, ex);
            }
        }

        /// <summary>
        /// Gives a new request the current state without waiting for the next UIRefresh; empty
        /// until the adapter raises one.
        /// </summary>
        public static string GetXML()
        {
            return lastXml;
        }

        /// <summary>
        /// Handler for the adapter's UpdateTrayMenu; before Initialize sets the form, the menu XML
        /// is dropped.
        /// </summary>
        public static void UpdateTrayMenu(string xml)
        {
            if (form != null)
                form.UpdateTrayMenu(xml);
        }

        /// <summary>
        /// Called for the form's poll-timer message; only the newer interface has OnTimerEvent, so
        /// an older adapter ignores the tick.
        /// </summary>
        internal static void OnTimerEvent()
        {
            IZalleRiaAdapter400 adapter400 = adapter as IZalleRiaAdapter400;
            if (adapter400 != null)
                adapter400.OnTimerEvent();
        }

        /// <summary>
        /// The XML is stored before forwarding, so GetXML returns it even when no form is set.
        /// </summary>
        private static void onUIRefresh(string xml)
        {
            lastXml = xml;
            if (form != null)
                form.Listener.UpdateNotificationSender.SendUpdatedXML(xml);
        }
    }
}
