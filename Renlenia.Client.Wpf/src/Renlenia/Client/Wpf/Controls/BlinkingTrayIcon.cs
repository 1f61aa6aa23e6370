using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using H.NotifyIcon;

namespace Renlenia.Client.Wpf.Controls
{
    /// <summary>
    /// A tray icon that shows SteadyIconSource, and alternates it with BlinkingIconSource while
    /// EnableBlinking is true. Dispose removes it from the tray.
    /// </summary>
    public class BlinkingTrayIcon : TaskbarIcon
    {
        /// <summary>
        /// Binds two-way by default. All three properties share OnIconStateChanged, so any change
        /// starts or stops the timer and redraws.
        /// </summary>
        public static readonly DependencyProperty EnableBlinkingProperty =
            DependencyProperty.Register(nameof(EnableBlinking), typeof(bool), typeof(BlinkingTrayIcon),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnIconStateChanged));

        public static readonly DependencyProperty SteadyIconSourceProperty =
            DependencyProperty.Register(nameof(SteadyIconSource), typeof(ImageSource), typeof(BlinkingTrayIcon),
                new PropertyMetadata(null, OnIconStateChanged));

        public static readonly DependencyProperty BlinkingIconSourceProperty =
            DependencyProperty.Register(nameof(BlinkingIconSource), typeof(ImageSource), typeof(BlinkingTrayIcon),
                new PropertyMetadata(null, OnIconStateChanged));

        /// <summary>
        /// Each frame lasts 500 ms, so one steady-then-blinking cycle takes 1 s.
        /// </summary>
        public static readonly TimeSpan BlinkInterval = TimeSpan.FromMilliseconds(500);

        private readonly DispatcherTimer _blinkTimer;
        private bool _showBlinkingFrame;

        public BlinkingTrayIcon()
        {
            // DispatcherTimer ticks on the dispatcher thread, so the tick handler may set
            // IconSource directly.
            _blinkTimer = new DispatcherTimer { Interval = BlinkInterval };
            _blinkTimer.Tick += (sender, e) =>
            {
                _showBlinkingFrame = !_showBlinkingFrame;
                UpdateIcon();
            };
            // The icon is made in code, outside any window, so it is put in the tray at once.
            ForceCreate(false);
        }

        public bool EnableBlinking
        {
            get { return (bool)GetValue(EnableBlinkingProperty); }
            set { SetValue(EnableBlinkingProperty, value); }
        }

        public ImageSource SteadyIconSource
        {
            get { return (ImageSource)GetValue(SteadyIconSourceProperty); }
            set { SetValue(SteadyIconSourceProperty, value); }
        }

        public ImageSource BlinkingIconSource
        {
            get { return (ImageSource)GetValue(BlinkingIconSourceProperty); }
            set { SetValue(BlinkingIconSourceProperty, value); }
        }

        private static void OnIconStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trayIcon = (BlinkingTrayIcon)d;
            if (trayIcon.EnableBlinking)
            {
                trayIcon._blinkTimer.Start();
            }
            else
            {
                trayIcon._blinkTimer.Stop();
                // Reset so that turning blinking off always leaves the steady icon showing.
                trayIcon._showBlinkingFrame = false;
            }

            trayIcon.UpdateIcon();
        }

        private void UpdateIcon()
        {
            // Whichever source is selected is shown as is, including null.
            IconSource = _showBlinkingFrame ? BlinkingIconSource : SteadyIconSource;
        }

        protected override void Dispose(bool disposing)
        {
            // Stopped before the base dispose so no later tick sets IconSource on a removed icon.
            _blinkTimer.Stop();
            base.Dispose(disposing);
        }
    }
}
