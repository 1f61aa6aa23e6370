/*
 * Holds a list of value providers and a setter compiled from a property expression. GetValue runs
 * every provider in turn, writes each result into the target property and returns the last one.
 * SetProvider and ForProperty return the same instance so they can be chained.
 */
using System;

using System.Collections.Generic;

using System.Linq.Expressions;

using System.Threading.Tasks;


namespace Renlenia.Client.Wpf.Infrastructure.PropertyObservers
{
    public class PriorityProperty<T>
    {
        private Action<T> action = null;



        private readonly List<Func<T>> propertyProviders = new List<Func<T>>();



        public PriorityProperty<T> SetProvider(Func<T> provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }
            propertyProviders.Add(provider);
            return this;
        }



        public PriorityProperty<T> ForProperty(Expression<Func<T>> property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }
            // The setter is compiled once here; calling ForProperty again replaces the previous
            // target.
            action = GetPropertySetter(property);
            return this;
        }



        /// <summary>
        /// With no providers the fallback is returned and the setter never runs; with any provider
        /// registered, ForProperty must have been called first, because action starts out null.
        /// </summary>
        public T GetValue(T fallbackValue = default(T))
        {
            // Providers run in registration order, and each result is passed to the
            // setter, so the last registered provider takes priority.
            T value = fallbackValue;
            foreach (var func in propertyProviders)
            {
                value = func();
                action(value);
            }
            return value;
        }



        private static Action<T> GetPropertySetter(Expression<Func<T>> propertyExp)
        {
            var pe = Expression.Parameter(typeof(T));
            // The expression body must be writable, so () => Name turns into (T p) => Name = p;
            // Expression.Assign rejects a read-only target.
            var assExp = Expression.Assign(propertyExp.Body, pe);
            var lambdaExp = Expression.Lambda<Action<T>>(assExp, pe);
            return lambdaExp.Compile();
        }
    }
}
