/*
 * Wraps one bindable value. Prism's SetProperty raises change notification only when the value
 * differs.
 */
using Prism.Mvvm;

namespace Renlenia.Client.Wpf.Infrastructure.ViewModels
{
    public class BindableValue<T> : BindableBase
    {
        public T Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }

        private T _value;
    }
}
