// Stand-in for Ookii.Dialogs.Wpf.ProgressBarStyle: how the progress dialog draws its bar.
namespace Ookii.Dialogs.Wpf
{
    public enum ProgressBarStyle
    {
        ProgressBar
    }
}
