using System;
using System.Windows;
using System.Windows.Threading;

namespace Quavanor.RightNow.Cti.UI
{
    /// <summary>
    /// Base window of a toast: a one-second timer ticks m_DispatcherTimer_Tick, where the derived
    /// toast decides from the time passed and the mouse activity whether to close.
    /// </summary>
    public class ToastWindow : Window
    {
        protected int passedTime;
        protected DateTime startTime;
        protected int duration;

        /// <summary>
        /// True while the mouse is not over the toast.
        /// </summary>
        protected bool InactiveToast = true;

        /// <summary>
        /// When the mouse last left the toast, or the start while it never was over it.
        /// </summary>
        protected DateTime LastActivity;

        private readonly DispatcherTimer m_DispatcherTimer;

        public ToastWindow(int duration)
        {
            this.duration = duration;
            startTime = DateTime.Now;
            LastActivity = startTime;
            MouseEnter += delegate { InactiveToast = false; };
            MouseLeave += delegate { InactiveToast = true; LastActivity = DateTime.Now; };
            m_DispatcherTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            m_DispatcherTimer.Tick += m_DispatcherTimer_Tick;
            m_DispatcherTimer.Start();
            Closed += delegate { m_DispatcherTimer.Stop(); };
        }

        protected virtual void m_DispatcherTimer_Tick(object sender, EventArgs e)
        {
        }
    }
}
