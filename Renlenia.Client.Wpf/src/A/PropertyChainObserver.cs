/*
 * Watches a chain of nested properties, one observer per link. Each link listens to
 * PropertyChanged on its source object. If it has a Next link, it also passes the object held in
 * its own property on to that link. When the watched property changes, the link runs the shared
 * action and moves the rest of the chain onto the new value. Next must be set before Subscribe is
 * called on the head.
 */
using System;
using System.ComponentModel;
using Helpers;

namespace A
{
    internal class PropertyChainObserver
    {
        private readonly Action _onChanged;
        private INotifyPropertyChanged _source;

        public PropertyChainObserver(string propertyName, ActionHolder actionSource)
        {
            PropertyName = propertyName;
            // The action is read from actionSource on each change, so replacing it later takes
            // effect. For a chain A.B.C, a change of B detaches the C link from the old B and
            // attaches it to the new one.
            _onChanged = () =>
            {
                actionSource.Action?.Invoke();
                if (Next == null)
                    return;

                Next.Unsubscribe();
                SubscribeNext();
            };
        }

        public string PropertyName { get; }

        public PropertyChainObserver Next { get; set; }

        public void Subscribe(INotifyPropertyChanged source)
        {
            _source = source;
            _source.PropertyChanged += OnPropertyChanged;
            if (Next != null)
            {
                SubscribeNext();
            }
        }

        private void SubscribeNext()
        {
            // If the value is null, the rest of the chain stays detached until this property
            // changes again.
            var value = _source.GetType().GetProperty(PropertyName).GetValue(_source, null);
            if (value == null)
                return;

            var notifier = value as INotifyPropertyChanged;
            if (notifier == null)
            {
                throw new InvalidOperationException(
                    StringTable.c6d4d1f299ca90f68fbf7c78f9e4928c8(1289) + Next.PropertyName +
                    StringTable.c6d4d1f299ca90f68fbf7c78f9e4928c8(1423));
            }

            Next.Subscribe(notifier);
        }

        private void Unsubscribe()
        {
            if (_source != null)
            {
                _source.PropertyChanged -= OnPropertyChanged;
            }

            Next?.Unsubscribe();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Args that are null, or that carry a null property name, count as a change of this
            // property.
            if (e?.PropertyName == PropertyName || e == null || e.PropertyName == null)
            {
                _onChanged?.Invoke();
            }
        }
    }
}
