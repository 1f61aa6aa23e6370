/*
 * Prism base class whose NotifyPropertyChanged is public, so code outside the view model can raise
 * change notifications.
 */
using Prism.Mvvm;

namespace Renlenia.Client.Wpf.Infrastructure.ViewModels
{
    public abstract class BindableBaseEx : BindableBase
    {
        protected BindableBaseEx()
        {
        }

        public virtual void NotifyPropertyChanged(string propertyName)
        {
            base.RaisePropertyChanged(propertyName);
        }
    }
}
