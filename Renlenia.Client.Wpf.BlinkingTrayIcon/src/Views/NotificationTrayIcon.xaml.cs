namespace Renlenia.Client.Wpf.BlinkingTrayIcon.Views
{
    /// <summary>
    /// The tray icon with its menu; its view model is made in the XAML.
    /// </summary>
    public partial class NotificationTrayIcon
    {
        public NotificationTrayIcon()
        {
            InitializeComponent();
        }
    }
}
