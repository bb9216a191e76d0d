/*
 * Shows a call toast as soon as it is constructed, then closes it either from a button click or
 * once the base timer finds the duration elapsed while the toast is inactive.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using log4net;

namespace Quavanor.RightNow.Cti.UI
{
    /// <summary>
    /// Interaction logic for ToastCallView.xaml
    /// </summary>
    public partial class ToastCallView : ToastWindow
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ToastCallView));

        public ToastCallView(int duration) : base(duration)
        {
            InitializeComponent();
            this.Show();
        }

        protected override void m_DispatcherTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Truncates to whole seconds, so 4.9 elapsed seconds counts as 4.
                passedTime = (int)(DateTime.Now - startTime).TotalSeconds;
                
                if (passedTime >= duration && InactiveToast && LastActivity < DateTime.Now)
                {
                   // The close is queued on the application dispatcher instead of being run inside
                   // the tick.
                   Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                   {
                       Close();
                   }));
                }

            }
            catch (Exception exc)
            {
                // Errors from a tick are logged and not rethrown.
                log.Error("DispatcherTimer exception", exc);
            }
        }

        /// <summary>
        /// Answer and Reject both only close the toast.
        /// </summary>
        private void btnAnswer_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnReject_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
