using System;


using System.ComponentModel;

using System.Linq.Expressions;


using System.Collections.Generic;
using A;




namespace Helpers
{
    /// <summary>
    /// Implements the Observer pattern for a property path.
    /// Static properties are not supported, and the top-level property owner
    /// must implement "INotifyPropertyChanged".
    /// </summary>
    internal class PropertyPathWatcher
    {
        private readonly ActionHolder _actionRef;



        private PropertyPathWatcher(Expression expression, ActionHolder actionRef)
        {
            _actionRef = actionRef;
            this.SetupPropertyChangedHooksRecursive(expression);
        }



        private void SetupPropertyChangedHooksRecursive(Expression expression)
        {
            Stack<String> propertyNames = new Stack<string>();
            // Walks from the leaf to the root. For () => this.Account.Name the stack pops as
            // Account, then Name.
            while (expression is MemberExpression memberExpression)
            {
                expression = memberExpression.Expression;
                propertyNames.Push(memberExpression.Member.Name);
            }

            // The path must start at a captured instance. A static member or method call ends the
            // walk on something else and throws here.
            ConstantExpression constantExpression = expression as ConstantExpression;
            if (constantExpression == null)
            {
                throw new NotSupportedException("Static properties are not supported.");
            }

            // A body that isn't a member access leaves the stack empty, and Pop throws.
            PropertyChainObserver headObserver = new PropertyChainObserver(propertyNames.Pop(), _actionRef);
            var currentObserver = headObserver;
            // After the Pop, enumeration runs from root to leaf, so each link observes the next
            // member down the path.
            foreach (var s in propertyNames)
            {
                var e = new PropertyChainObserver(s, _actionRef);
                currentObserver.Next = e;
                currentObserver = e;
            }
            // The owner has to have a PropertyChanged implementation. 
            INotifyPropertyChanged owner = constantExpression.Value as INotifyPropertyChanged;
            if (owner == null)
            {
                throw new InvalidOperationException(
                    "The top-level property owner of the PropertyChanged expression " +
                    $"must implement the NotifyPropertyChanged interface. {headObserver.PropertyName} is failed.");
            }

            headObserver.Subscribe(owner);
        }



        /// <summary>
        /// Starts monitoring specified property path for changes.
        /// </summary>

        /// <typeparam name="T">Type of the property to monitor.</typeparam>
        /// <param name="propertyExpression">Expression naming the property path to monitor.</param>
        /// <param name="actionRef">Holder of the action to execute when the monitored path changes.</param>
        /// <returns>Returns new watcher instance.</returns>
        public static PropertyPathWatcher Watch<T>(
            Expression<Func<T>> propertyExpression,
            ActionHolder actionRef)
        {
            // The lambda's Body is passed, because the walk expects a member access at the top.
            return new PropertyPathWatcher(propertyExpression.Body, actionRef);
        }
    }
}
