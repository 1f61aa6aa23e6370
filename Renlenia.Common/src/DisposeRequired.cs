/*
 * Pairs a value with a cleanup action so the value can be held in a using block; each Dispose call
 * runs the action again whenever one was given.
 */
using System;

namespace Renlenia.Common
{
    public sealed class DisposeRequired<T> : IDisposable
    {
        public DisposeRequired(T value, Action disposeAction)
        {
            _disposeAction = disposeAction;
            _value = value;
        }

        public T Value
        {
            get { return _value; }
        }

        public void Dispose()
        {
            _disposeAction?.Invoke();
        }

        readonly Action _disposeAction;
        readonly T      _value;
    }
}
