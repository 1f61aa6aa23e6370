/*
 * Base for view models. It creates a logger named after the concrete type and a child Unity
 * container that it owns and disposes. It also resolves an event aggregator from the container it
 * is given. Every property-change notification is routed through Dispatcher.Invoke, so Dispatcher
 * must be set before any property raises a notification. Make connects ObserverAction to
 * NotifyPropertyChanged, so a watched property path can raise another property's change.
 */
using System;

using System.Windows;

using Unity;

using Renlenia.Client.Wpf.Infrastructure.PropertyObservers;

using Prism.Mvvm;

using log4net;

using System.Runtime.CompilerServices;



using Prism.Events;

using System.Windows.Threading;

namespace Renlenia.Client.Wpf.Infrastructure.ViewModels
{
    public abstract class ViewModelBase : BindableBaseEx, IDisposable
    {
        #region Fields

        private readonly ILog _logger;

        private readonly IUnityContainer _container;

        private readonly IEventAggregator _eventAggregator;

        private Dispatcher _dispatcher;

        #endregion

        #region Constructor

        protected ViewModelBase(IUnityContainer container)
        {
            // GetType returns the runtime type, so log entries carry the derived view model's
            // name.
            _logger = LogManager.GetLogger(GetType());
            // The child container is disposed in Dispose(true); the parent passed in is left
            // alone.
            _container = container.CreateChildContainer();
            // Resolved from the container passed in, not from the child container.
            _eventAggregator = container.Resolve<IEventAggregator>();
        }

        #endregion

        #region Properties

        protected ILog Logger => _logger;

        protected IUnityContainer Container => _container;

        protected IEventAggregator EventAggregator => _eventAggregator;

        /// <summary>
        /// No null check is made, so this must be assigned before any UI-thread call or
        /// notification.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get => _dispatcher;
            set => _dispatcher = value;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// For example, Make("Total").Observe(() =&gt; Price) raises Total whenever Price changes;
        /// When can then add a condition.
        /// </summary>
        protected ObserverAction Make(string propertyName)
        {
            return new ObserverAction(() => NotifyPropertyChanged(propertyName));
        }

        /// <summary>
        /// Invokes specified action on the UI thread.
        /// </summary>
        /// <param name="action">Action to be invoked.</param>

        protected virtual void InvokeOnUiThread(Action action)
        {
            // Dispatcher.Invoke blocks the caller until the action has run; on the UI thread
            // itself it runs directly.
            Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Invokes specified function on the UI thread.
        /// </summary>
        /// <param name="func">Function to be invoked.</param>
        protected virtual T InvokeOnUiThread<T>(Func<T> func)
        {
            return Dispatcher.Invoke(func);
        }

        /// <summary>
        /// Invokes specified action on the UI thread asynchronously.
        /// </summary>
        /// <param name="action">Action to be invoked.</param>
        protected virtual void BeginInvokeOnUiThread(Action action)
        {
            // The returned operation is not awaited, so the caller continues at once.
            var task = Dispatcher.BeginInvoke(action);
        }

        #endregion

        public override void NotifyPropertyChanged(string propertyName)
        {
            // Notifications are raised synchronously on the UI thread, whatever thread the
            // property was set on.
            InvokeOnUiThread(() => RaisePropertyChanged(propertyName));
        }

        protected virtual void Dispose(bool disposing)
        {
            // The finalizer path passes false and skips this, since other managed objects may
            // already be finalized.
            if (disposing)
            {
                (Container as IDisposable)?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Cleanup is already done, so finalization is not needed.
            GC.SuppressFinalize(this);
        }

        ~ViewModelBase()
        {
            Dispose(false);
        }
    }
}
