using System;

using System.Collections.Generic;

using System.Linq.Expressions;


using Helpers;


namespace Renlenia.Client.Wpf.Infrastructure.PropertyObservers
{
    /// <summary>
    /// Runs one action when any observed path changes. Every watcher shares the same holder.
    /// </summary>
    public class ObserverAction
    {
        /// <summary>
        /// Wraps an instance of <see cref="Action"/> to pass by reference.
        /// </summary>
        private readonly ActionHolder _actionRef;

        /// <summary>
        /// Stores names of observed properties to prevent duplicate registration.
        /// </summary>
        private readonly HashSet<string> _registeredHandlers = new HashSet<string>();

        public ObserverAction(Action action)
        {
            _actionRef = new ActionHolder(action);
        }

        public ObserverAction Observe<T>(Expression<Func<T>> propertyExpression)
        {
            // The key is the expression's text, so the same path observed twice throws instead of
            // firing twice.
            if (_registeredHandlers.Contains(propertyExpression.ToString()))
            {
                throw new ArgumentException($@"{propertyExpression} has been registered", nameof(propertyExpression));
            }

            _registeredHandlers.Add(propertyExpression.ToString());
            PropertyPathWatcher.Watch(propertyExpression, _actionRef);
            return this;
        }

        /// <param name="predicate">If return <c>true</c>, goes for observer action.</param>
        public void When(Func<bool> predicate)
        {
            // Wraps the current action for watchers already registered. Calling When twice
            // requires both predicates, and a null predicate blocks the action.
            var action = _actionRef.Action;
            _actionRef.Action = () => { if (predicate?.Invoke() is true) action?.Invoke(); };
        }
    }
}
