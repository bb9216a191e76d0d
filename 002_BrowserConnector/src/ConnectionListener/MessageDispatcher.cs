/*
 * MessagePump blocks its calling thread in a Windows Forms message loop until
 * StopMessagePumpThread, called from another thread, posts ExitThread to that loop through a
 * hidden control. The lock lets the stopper find the running loop; the finally block clears the
 * fields only if no newer pump has replaced them, then disposes the control.
 */
using System;
using System.Windows.Forms;

namespace BrowserConnector.ConnectionListener
{
    /// <summary>
    /// Runs a message loop on the adapter's thread, so the adapter's events are delivered there.
    /// </summary>
    public static class MessageDispatcher
    {
        private static readonly object pumpLock = new object();
        private static ApplicationContext pumpContext;
        private static Control pumpControl;

        public static void MessagePump()
        {
            ApplicationContext context = new ApplicationContext();
            Control control = new Control();
            // Reading Handle creates the window now, so a BeginInvoke from another thread works
            // even before Application.Run starts handling messages.
            IntPtr handle = control.Handle;
            lock (pumpLock)
            {
                pumpContext = context;
                pumpControl = control;
            }
            try
            {
                Application.Run(context);
            }
            finally
            {
                lock (pumpLock)
                {
                    if (pumpContext == context)
                    {
                        pumpContext = null;
                        pumpControl = null;
                    }
                }
                control.Dispose();
            }
        }

        public static void StopMessagePumpThread()
        {
            lock (pumpLock)
            {
                if (pumpControl != null)
                {
                    // BeginInvoke posts to the pump thread, so ExitThread runs there; clearing the
                    // fields makes a second stop call do nothing.
                    pumpControl.BeginInvoke(new MethodInvoker(pumpContext.ExitThread));
                    pumpContext = null;
                    pumpControl = null;
                }
            }
        }
    }
}
