/*
 * A form that never shows and owns the tray icon. UpdateTrayMenu rebuilds the icon's menu from the
 * adapter's XML, and each item sends its command back through AdapterLink. WndProc turns two
 * custom window messages into the exit hook and the adapter's poll tick. The listener passed in is
 * exposed so AdapterLink can push refreshes to the browser.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using BrowserConnector.AdapterConnector;
using CDCSFEExtensions = BrowserConnector.CDCSFE.CDCSFEExtensions;
using BrowserConnector.ConnectionListener;

namespace BrowserConnector
{
    /// <summary>
    /// The hidden tray form: its icon's menu comes from the adapter, its window receives the
    /// adapter's messages.
    /// </summary>
    public class ZalleRiaForm : Form
    {
        private readonly BrowserHttpListener listener;
        private readonly NotifyIcon notifyIcon;
        internal readonly ContextMenuStrip TrayMenu = new ContextMenuStrip();

        public ZalleRiaForm(BrowserHttpListener listener)
        {
            this.listener = listener;
            ShowInTaskbar = false;
            notifyIcon = new NotifyIcon();
            notifyIcon.Icon = SystemIcons.Application;
            notifyIcon.Text = "ZalleRia";
            notifyIcon.ContextMenuStrip = TrayMenu;
            notifyIcon.Visible = true;
            // Removes the icon from the tray when the form closes.
            FormClosed += delegate { notifyIcon.Dispose(); };
        }

        public BrowserHttpListener Listener
        {
            get { return listener; }
        }

        /// <summary>
        /// Items come as &lt;MENU&gt;&lt;ITEM LABEL="..." COMMAND="..."/&gt;&lt;/MENU&gt;; an empty menu clears it.
        /// </summary>
        public void UpdateTrayMenu(string xml)
        {
            // The adapter may raise this on another thread; BeginInvoke reposts it to the form's
            // thread, which needs the handle that SetVisibleCore creates.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(UpdateTrayMenu), xml);
                return;
            }

            TrayMenu.Items.Clear();
            if (String.IsNullOrEmpty(xml))
                return;

            XmlDocument menu = new XmlDocument();
            // Malformed XML throws XmlException here, after the old items have already been
            // cleared.
            menu.LoadXml(xml);
            foreach (XmlElement item in menu.SelectNodes("//ITEM"))
            {
                // Each item's delegate captures its own local, so a click sends that item's
                // command.
                string command = item.GetAttribute("COMMAND");
                TrayMenu.Items.Add(item.GetAttribute("LABEL"), null, delegate { AdapterLink.SendCommand(command); });
            }
        }

        protected override void SetVisibleCore(bool value)
        {
            // Stays hidden; the handle still receives the adapter's window messages.
            if (!IsHandleCreated)
                CreateHandle();
            base.SetVisibleCore(false);
        }

        protected override void WndProc(ref Message m)
        {
            // Both message ids come from CDCSFEExtensions; every message, handled or not, still
            // goes on to the base WndProc.
            if (m.Msg == CDCSFEExtensions.MESSAGE_EXITSFCTI)
                CDCSFEExtensions.OnExitSFCTIEvent();
            else if (m.Msg == CDCSFEExtensions.MESSAGE_POLLTIMER)
                AdapterLink.OnTimerEvent();
            base.WndProc(ref m);
        }
    }
}
